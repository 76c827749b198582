namespace JalbeZa
{
    public class CPath
    {
        /// <summary>
        /// 두 경로 사이에 Separator가 꼭 하나만 오도록 잇는다.
        /// </summary>
        public static string Combine(string Path1, string Path2, char Separator)
        {
            return Path1.TrimEnd(Separator) + Separator + Path2.TrimStart(Separator);
        }

        /// <summary>
        /// 스킴(http://, https:// 등)이 없으면 앞에 http://를 붙인다.
        /// </summary>
        public static string PrefixHttp(string Url)
        {
            return Url.Contains("://") ? Url : "http://" + Url;
        }
    }
}
