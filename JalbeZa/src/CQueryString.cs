using System.Collections.Specialized;
using System.Web;

namespace JalbeZa
{
    /// <summary>
    /// 주소의 쿼리 문자열을 고친다.
    /// </summary>
    public class CQueryString
    {
        private string mPath;
        private NameValueCollection mQuery;

        public CQueryString(string Url)
        {
            int Pos = Url.IndexOf('?');
            mPath = Pos < 0 ? Url : Url.Substring(0, Pos);
            mQuery = HttpUtility.ParseQueryString(Pos < 0 ? "" : Url.Substring(Pos + 1));
        }

        /// <summary>
        /// 파라미터 값을 설정한다 (있으면 바꾸고, 없으면 추가).
        /// </summary>
        public string this[string Name]
        {
            set { mQuery[Name] = value; }
        }

        /// <summary>
        /// 쿼리 문자열을 포함한 전체 주소
        /// </summary>
        public string PathAndQuery
        {
            get { return mQuery.Count == 0 ? mPath : mPath + "?" + mQuery.ToString(); }
        }
    }
}
