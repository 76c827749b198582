using System.Net;
using System.Text;

namespace JalbeZa
{
    public class CNet
    {
        /// <summary>
        /// Url의 내용을 UTF-8 텍스트로 받아 온다. 실패하면 WebException이 발생한다.
        /// </summary>
        public static string GetTextFromUrl(string Url)
        {
            using (WebClient Client = new WebClient())
            {
                Client.Encoding = Encoding.UTF8;
                return Client.DownloadString(Url);
            }
        }
    }
}
