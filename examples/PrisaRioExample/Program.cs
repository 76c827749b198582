/*
 * Calls each PrisaRio entry point once with fixed arguments and prints the results. These are the
 * server URLs for two sites, the type of the XML client, two grade checks, the date check for
 * series 21 and the valid IP. It also prints a navigation path built from a two-level CInfoPath
 * tree and writes a log entry through CService.WriteLog.
 */
using System;
using System.Collections.Generic;
using PrisaRio;

namespace PrisaRioExample
{
    /// <summary>
    /// 사이트나 서비스가 PrisaRio를 부르는 방식대로 부르고 결과를 출력한다.
    /// GetValidIp는 http_proxy로 stubs/grading_site.py를 가리킬 때 응답을 받는다.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("GetUrlServer(TestInternet) = " + CPrisaRio.GetUrlServer(SiteKinds.TestInternet));
            Console.WriteLine("GetUrlServer(Brirovel) = " + CPrisaRio.GetUrlServer(SiteKinds.Brirovel));
            Console.WriteLine("GetXmlClient: " + CPrisaRio.GetXmlClient(CPrisaRio.GetUrlServer(SiteKinds.Brirovel)).GetType().Name);

            // The same grade, 1, is checked against two different result items, so the output
            // shows how the item alone changes the answer.
            Console.WriteLine("IsInGrade(1, FootNote) = " + CPrisaRio.IsInGrade(1, WpResultHtmlItem.FootNote));
            Console.WriteLine("IsInGrade(1, CharShape) = " + CPrisaRio.IsInGrade(1, WpResultHtmlItem.CharShape));

            string ErrMsg;
            // The printout is the boolean, followed by ErrMsg when the check fails.
            bool IsValid = CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpElvilio2012_21, "PrisaRioExample", 3, "Expired21", DateTime.Now, out ErrMsg);
            Console.WriteLine("GetValidDateForComhwalWp(WpElvilio2012_21) = " + IsValid + (IsValid ? "" : " " + ErrMsg));

            Console.WriteLine("GetValidIp() = " + CPrisaRio.GetValidIp());

            // The tree has two parents. The second is marked IsCurrent and has one child, and
            // GetFullPath builds its text from this tree.
            CInfoPathRoot Root = new CInfoPathRoot();
            Root.Parent.Add(new CInfoPathParent { Title = "홈", Url = "/" });
            CInfoPathParent Wp = new CInfoPathParent { Title = "워드", Url = CPrisaRio.Const.UrlWpDefault, IsCurrent = true };
            Wp.Child.Add(new CInfoPathChild { Title = "채점 기록", Url = CPrisaRio.Const.UrlWpLog });
            Root.Parent.Add(Wp);
            Console.WriteLine("GetFullPath = " + CScriptNavigation.GetFullPath(Root));

            CService.WriteLog(ServiceTypes.WpLog, ServiceLogTypes.Test, "PrisaRioExample");
            // Prints the name that CService.GetLogFullPath builds: the yyyyMMdd date, then the log
            // type, then the service type, inside the Log folder beside the executing assembly.
            Console.WriteLine("WriteLog: Log/" + DateTime.Now.ToString("yyyyMMdd") + ServiceLogTypes.Test + ServiceTypes.WpLog + ".log");
        }
    }
}
