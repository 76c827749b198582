/*
 * Tests helper routines over a local site and server: the XML data client that runs stored
 * procedures through the site, grade ranges of result items, the expiry counter kept in the
 * registry, the address-range check, numeric version comparison, site addresses, navigation HTML,
 * daily log files and SQL Server connections. Tests in the "Site" collection set the shared proxy
 * themselves with Site.Up or Site.Down. The connection test starts its own server script and kills
 * it in finally, so its port is free again for later tests.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using JalbeZa;
using Microsoft.Win32;
using PrisaRio;
using Xunit;

namespace Backend.Tests
{
    [Collection("Site")]
    public class PrisaRioTests
    {
        // The data client for the site's Select page.
        [Fact]
        public void GetXmlClient_RunsAProcedureOnTheSite_AndThrowsTheSitesError()
        {
            Site.Up();
            CXmlClient Client = CPrisaRio.GetXmlClient(Site.Url);
            // Input parameters go by value; the DateTime output parameter is passed by ref and is
            // expected to be filled from the site's answer.
            SqlParameter[] Params = { new SqlParameter("@SiteKind", 4), new SqlParameter("@SeriesSeq", 15) };
            SqlParameter[] ParamsOut = { new SqlParameter("@CurrentDateTimeIs", SqlDbType.DateTime) };

            DataTable Table = Client.ExecDataTable("uspGetDesignPopupCurrentWp", Params, ref ParamsOut);
            Assert.Equal(1, Table.Rows.Count);
            Assert.Equal("서비스 종료", Table.Rows[0]["Caption"]);
            // The output value must be the current time within one minute.
            Assert.InRange((DateTime)ParamsOut[0].Value, DateTime.Now.AddMinutes(-1), DateTime.Now);

            // An unknown procedure is expected to surface as an exception whose message names that
            // procedure.
            Exception Error = Assert.ThrowsAny<Exception>(() => Client.ExecDataTable("uspNoSuchProcedure", Params, ref ParamsOut));
            Assert.Contains("uspNoSuchProcedure", Error.Message);
        }

        /// <summary>
        /// Each row gives, as digits, the grades in which the item counts; for CharShape with "23"
        /// the loop expects false for grade 1 and true for grades 2 and 3.
        /// </summary>
        [Theory]
        [InlineData(WpResultHtmlItem.FootNote, "1")]          // OneOnly
        [InlineData(WpResultHtmlItem.Bookmark, "12")]         // OneOrTwo
        [InlineData(WpResultHtmlItem.Table, "123")]           // OneOrTwoOrThree
        [InlineData(WpResultHtmlItem.CharShape, "23")]        // TwoOrThree
        public void IsInGrade_FollowsTheItemsRange(WpResultHtmlItem Item, string Grades)
        {
            // Each grade is checked both ways, so an extra grade fails the test as surely as a
            // missing one.
            for (int Grade = 1; Grade <= 3; Grade++)
                Assert.Equal(Grades.Contains(Grade.ToString()), CPrisaRio.IsInGrade(Grade, Item));
        }

        // The expiry check stays in force.
        [Fact]
        public void GetValidDateForComhwalWp_AnExpiredBookPassesMaxCountTimes_ThenFails()
        {
            // A fresh GUID section keeps this test's registry values apart from any earlier run,
            // and the whole section is deleted in finally.
            string Section = "Backend.Tests." + Guid.NewGuid().ToString("N");
            try
            {
                string ErrMsg;
                // A date inside the two-year limit passes and leaves no count stored.
                DateTime WithinTwoYears = new DateTime(2012, 9, 30);
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", WithinTwoYears, out ErrMsg));
                Assert.Equal("", CRegistry.GetSetting(Section, "Expired", ""));

                // With a maximum count of 2, an expired date passes twice while the stored count
                // climbs to "2".
                DateTime Expired = new DateTime(2012, 10, 2);
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Expired, out ErrMsg));
                Assert.True(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", Expired, out ErrMsg));
                Assert.Equal("2", CRegistry.GetSetting(Section, "Expired", ""));
                // Once the count has reached the maximum, the check fails even with a date inside
                // the limit, and ErrMsg carries the exact message.
                Assert.False(CPrisaRio.GetValidDateForComhwalWp(ComhwalWpSeriesKind.WpBrirovel2011_14, Section, 2, "Expired", WithinTwoYears, out ErrMsg));
                Assert.Equal("처음 출판일로부터 2년이 넘은 교재이므로 채점 프로그램을 종료합니다.", ErrMsg);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKey(@"Software\" + Section, false);
            }
        }

        [Fact]
        public void GetValidIp_ThisMachineIsNotInTheRanges_AndNoAnswerFails()
        {
            Site.Up();
            // The test machine lies outside the allowed ranges with the site up, and with no
            // answer from the site the result is false as well.
            Assert.False(CPrisaRio.GetValidIp());
            Site.Down();
            Assert.False(CPrisaRio.GetValidIp());
        }

        [Fact]
        public void AddressesAndVersionsCompareAsNumbersInTheirPartsOrder()
        {
            // Between includes its upper end: a last part of 60 with the range ending at 60 is
            // inside, while 61 is outside.
            Assert.True(CLang.Between(CFindRep.GetNumberFromVersionInfo("203.0.113.60"), CFindRep.GetNumberFromVersionInfo("203.0.113.1"), CFindRep.GetNumberFromVersionInfo("203.0.113.60")));
            Assert.False(CLang.Between(CFindRep.GetNumberFromVersionInfo("203.0.113.61"), CFindRep.GetNumberFromVersionInfo("203.0.113.1"), CFindRep.GetNumberFromVersionInfo("203.0.113.60")));
            // Parts compare as numbers, not as text: 50401 in the third part beats 9999, and a
            // first part of 10 beats 9 whatever follows.
            Assert.True(CFindRep.GetNumberFromVersionInfo("4.0.50401.0") > CFindRep.GetNumberFromVersionInfo("4.0.9999.9999"));
            Assert.True(CFindRep.GetNumberFromVersionInfo("10.0") > CFindRep.GetNumberFromVersionInfo("9.255.255.255"));
        }

        // The 15-argument attribute (TestInternet) and the full one (ObsanorMedia).
        [Fact]
        public void GetUrlServer_GivesTheSitesAddressWithHttp()
        {
            // GetUrlServer adds the http prefix to the site address taken from the kind's
            // attribute.
            Assert.Equal("http://www.testinter.example", CPrisaRio.GetUrlServer(SiteKinds.TestInternet));
            Assert.Equal("http://saamedia.testinter.example", CPrisaRio.GetUrlServer(SiteKinds.ObsanorMedia));
            // The shorter attribute form leaves FriendUrlLogIn empty.
            Assert.Equal("", SiteKindsAttribute.GetAttribute(SiteKinds.TestInternet).FriendUrlLogIn);
        }

        [Fact]
        public void GetFullPath_JoinsTheStepsWithSeparators_AndListsTheChildren()
        {
            // IsLeftAlign turns into float:left on the outer list; each parent becomes a headlink
            // item and its Child list a nested list.
            CInfoPathRoot Root = new CInfoPathRoot { IsLeftAlign = true };
            CInfoPathParent Home = new CInfoPathParent { Title = "홈", Url = "/", NewWindow = true };
            Home.Child.Add(new CInfoPathChild { Title = "공지", Url = "/board/list.aspx" });
            CInfoPathParent Wp = new CInfoPathParent { Title = "워드", Url = "/wp/default.aspx", IsCurrent = true };
            Wp.Child.Add(new CInfoPathChild { Title = "기록", Url = "/wp/log.aspx" });
            Root.Parent.Add(Home);
            Root.Parent.Add(Wp);

            string Html = CScriptNavigation.GetFullPath(Root);
            // Line endings are brought to \r\n first so that the prefix check does not depend on
            // the platform's newline.
            Assert.StartsWith("<ul style=\"float:left\" id=\"cssdropdown\">\r\n<li class=\"headlink\"", Html.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            // Two parents give exactly one separator, placed between them.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Html, "class=\"separator\""));
            // NewWindow gives target="_blank", while the current item (IsCurrent) is written as a
            // span with no link.
            Assert.Contains("<a title=\"\" href=\"/\" target=\"_blank\">홈</a>", Html);
            Assert.Contains("<span title=\"\">워드</span>", Html);
            Assert.Contains("<ul><li><a title=\"\" href=\"/wp/log.aspx\" target=\"\">기록</a></li>", Html);
        }

        [Fact]
        public void WriteLog_AppendsADatedEntryToTheDaysFile()
        {
            // The log file sits in a Log folder beside the assembly, named by today's date
            // followed by the log type and the service.
            string LogFile = Path.Combine(Path.GetDirectoryName(typeof(CService).Assembly.Location), "Log", DateTime.Now.ToString("yyyyMMdd") + "ErrorWpLog.log");
            File.Delete(LogFile);
            CService.WriteLog(ServiceTypes.WpLog, ServiceLogTypes.Error, "첫째");
            CService.WriteLog(ServiceTypes.WpLog, ServiceLogTypes.Error, "둘째");
            string[] Lines = File.ReadAllText(LogFile).Replace("\r\n", "\n").Split('\n');
            // Each entry starts with a separator row and then a timestamp line; only its date part
            // is compared so that the test does not depend on the second.
            Assert.Equal(new[] { "===============================================", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Substring(0, 10) }, new[] { Lines[0], Lines[1].Substring(0, 10) });
            Assert.Equal("첫째", Lines[2]);
            // The second message is at index 5, so each entry takes three lines: separator,
            // timestamp and message.
            Assert.Equal("둘째", Lines[5]);
        }

        // CConnection on the stand-in SQL Server (stubs/sql_server.py) at localhost's default port.
        [Fact]
        public void GetConnection_OpensOnLocalhost_AndIsRefusedAWrongPassword()
        {
            // The server script is started with the password it accepts.
            Process Server = Site.StartStub("sql_server.py", "Password1");
            try
            {
                using (SqlConnection Conn = CConnection.GetConnection("Exam", "Password1"))
                    Assert.Equal(new object[] { ConnectionState.Open, "Exam" }, new object[] { Conn.State, Conn.Database });
                // The single-argument overload with another password must be refused with a
                // SqlException reporting a failed login.
                Assert.Contains("Login failed", Assert.Throws<SqlException>(() => CConnection.GetConnection("Password2")).Message);
            }
            finally
            {
                // Kill and WaitForExit run in finally so that the port is released even when an
                // assert fails.
                Server.Kill();
                Server.WaitForExit();
            }
        }
    }
}
