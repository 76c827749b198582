/*
 * Exercises the grading program's client side against a local web site reached through a proxy:
 * the notice-of-the-day popup, the book check answered in an external window, the Publisher.xml
 * settings, the upload client and the unauthorized-message form. Every test joins the "Site"
 * collection, so one fixture starts the site and the tests run one after another. Each test first
 * calls Site.Up or Site.Down, because the default proxy is process-wide state that the previous
 * test may have changed. Popups and uploads are driven from the WinForms message loop through Ui.
 * The book check runs on a worker task so that Reader and Desktop can answer its window from the
 * test thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JalbeZa;
using Microsoft.Win32;
using MiraRa;
using PrisaRio;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Sharing the collection gives these tests the single SiteFixture, so Site.Url, Site.Store and
    /// the proxy set by Site.Up all point at the one running server.
    /// </summary>
    [Collection("Site")]
    public class MiraRaTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the test class after every test, so a book-check window that a failed
        /// test left waiting is ended before the next test opens its own.
        /// </summary>
        public void Dispose()
        {
            Desktop.EndCheckByBook();
        }

        /// <summary>
        /// Passed as the site kind to every popup call in this class.
        /// </summary>
        const int SiteKindBrirovel = 4;

        // The notice of the day, from the grading site.
        class Popup
        {
            /// <summary>
            /// Counts the timer ticks that found a frmDesignPopup open, so 0 means the dialog never
            /// appeared.
            /// </summary>
            public int Shown;
            /// <summary>
            /// Now, NotToday and IsExpired are filled directly by the out arguments of
            /// CComhwalWp.ShowDesignPopup.
            /// </summary>
            public DateTime Now;
            public bool NotToday, IsExpired;
        }

        /// <summary>
        /// Runs the popup call while a WhenShown timer hands every open frmDesignPopup to OnShown
        /// from inside the dialog's own message loop, and disposes the timer once the call returns
        /// so it cannot fire into later tests; because the timer ticks every 300 ms, a callback
        /// that leaves the form open is counted again on each tick.
        /// </summary>
        static Popup ShowDesignPopup(ComhwalWpSeriesKind Series, DateTime DateForNotToday, Action<frmDesignPopup> OnShown)
        {
            Popup Result = new Popup();
            using (Ui.WhenShown<frmDesignPopup>(F => { Result.Shown++; OnShown(F); }))
                CComhwalWp.ShowDesignPopup(SiteKindBrirovel, (int)Series, DateForNotToday, out Result.Now, out Result.NotToday, out Result.IsExpired);
            return Result;
        }

        /// <summary>
        /// DateTime.MinValue as the not-today date leaves the notice due, and the callback ticks
        /// the box before closing, so the test expects exactly one showing with NotToday reported
        /// back.
        /// </summary>
        [Fact]
        public void ShowDesignPopup_ShowsTheNotice_AndNotTodayWhenTicked()
        {
            Site.Up();
            Popup Result = ShowDesignPopup(ComhwalWpSeriesKind.WpBrirovel2011_14, DateTime.MinValue, F =>
            {
                ((CheckBox)F.Controls.Find("chkNotToday", true)[0]).Checked = true;
                ((Button)F.Controls.Find("btnClose", true)[0]).PerformClick();
            });

            Assert.Equal(1, Result.Shown);
            Assert.True(Result.NotToday);
            Assert.False(Result.IsExpired);
            // The one-minute window only allows for the time between the call and this assert.
            Assert.InRange(Result.Now, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        /// <summary>
        /// The notice was dismissed with today's date, so the form must never open (Shown stays 0),
        /// yet the other series still reports IsExpired.
        /// </summary>
        [Fact]
        public void ShowDesignPopup_DismissedTodayShowsNothing_ButAnEndingNoticeStillExpires()
        {
            Site.Up();
            Popup Result = ShowDesignPopup(ComhwalWpSeriesKind.WpElvilio2011_15, DateTime.Now, F => F.Close());

            Assert.Equal(0, Result.Shown);
            Assert.False(Result.NotToday);
            Assert.True(Result.IsExpired);
        }

        [Fact]
        public void ShowDesignPopup_WithTheSiteDown_WritesTheFailureToTheLog()
        {
            // The log is deleted first so that the Contains check below sees only what this run
            // wrote.
            string Log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Error.log");
            File.Delete(Log);
            // Site.Down points the proxy at a free port where nothing listens, so the site request
            // fails with a WebException and every out value keeps its false default.
            Site.Down();
            Popup Result = ShowDesignPopup(ComhwalWpSeriesKind.WpBrirovel2011_14, DateTime.MinValue, F => F.Close());

            Assert.Contains("WebException", File.ReadAllText(Log));
            Assert.Equal(0, Result.Shown);
            Assert.False(Result.NotToday);
            Assert.False(Result.IsExpired);
        }

        // The book check, through CheckByBook.exe beside the program. Under the test host, Mono
        // names the program after the assembly that asks for Application.ProductName.
        static readonly string ProgramName = typeof(CComhwalWp).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

        /// <summary>
        /// The registry value name is the numeric series followed by "Wp"; with Series at 0, as the
        /// Publisher.xml test below expects when no file is present, the name is "0Wp".
        /// </summary>
        static string StoredKey()
        {
            return ((int)CPublisherXml.Series).ToString() + "Wp";
        }

        /// <summary>
        /// Opens HKCU\Software\&lt;ProgramName&gt; for writing; a missing key returns null and
        /// DeleteValue with false ignores a missing value, so this can run before and after a test
        /// whatever state it finds.
        /// </summary>
        static void ForgetStoredDate()
        {
            using (RegistryKey Rk = Registry.CurrentUser.OpenSubKey(@"Software\" + ProgramName, true))
            {
                if (Rk != null)
                    Rk.DeleteValue(StoredKey(), false);
            }
        }

        /// <summary>
        /// The check runs on a pool thread so that the test thread stays free to answer the
        /// CheckByBook window through Reader and Desktop while the call is still running.
        /// </summary>
        static Task<Tuple<bool, string>> CheckBook(DateTime Now)
        {
            // Set before the task starts, so any relative path the check uses resolves against the
            // test output directory.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return Task.Run(() =>
            {
                string ErrMsg;
                bool IsValid = CComhwalWp.GetIsValidBook(Now, out ErrMsg);
                return Tuple.Create(IsValid, ErrMsg);
            });
        }

        /// <summary>
        /// A right answer must store Now.ToString() under StoredKey; a second check 29 days later,
        /// inside the 30 days, must then succeed within 5 seconds with nobody answering, so it must
        /// pass without a window.
        /// </summary>
        [Fact]
        public void GetIsValidBook_RightAnswersStoreTheDate_AndSkipTheCheckFor30Days()
        {
            ForgetStoredDate();
            try
            {
                DateTime Now = DateTime.Now;
                Task<Tuple<bool, string>> Check = CheckBook(Now);
                Reader.AnswerRightly();
                // 30 seconds covers the window opening, settling in WaitFor and the typing delays
                // in Reader.AnswerRightly.
                Assert.True(Check.Wait(30000));
                Assert.True(Check.Result.Item1);
                Assert.Equal(Now.ToString(), CRegistry.GetSetting(ProgramName, StoredKey(), ""));

                Check = CheckBook(Now.AddDays(29));
                Assert.True(Check.Wait(5000));
                Assert.True(Check.Result.Item1);
            }
            finally
            {
                // Cleared in finally so that a failing assert cannot leave a stored date that
                // would skip the window in the next book-check test.
                ForgetStoredDate();
            }
        }

        [Fact]
        public void GetIsValidBook_CancelFails()
        {
            ForgetStoredDate();
            Task<Tuple<bool, string>> Check = CheckBook(DateTime.Now);
            // ReadTheWindow is called only to wait until the window is open and placed, so the
            // click below lands on a button that has stopped moving.
            Reader.ReadTheWindow();
            Desktop.Click(Desktop.WaitFor(N => N == "취소"));
            Assert.True(Check.Wait(30000));
            Assert.False(Check.Result.Item1);
            Assert.Equal("인증에 실패했습니다.", Check.Result.Item2);
            // Nothing may be stored after a failed check; the empty default shows the value is
            // absent.
            Assert.Equal("", CRegistry.GetSetting(ProgramName, StoredKey(), ""));
        }

        // Publisher.xml beside the running program (here the test host, which has none).
        [Fact]
        public void PublisherXml_SettingsAreReadByName_WithDefaultsWhenMissing()
        {
            // A temp file gives CXmlConfig a document with only SeriesSeq, so one setting is
            // present and one is missing.
            string Xml = Path.GetTempFileName();
            File.WriteAllText(Xml, "<Publisher><SeriesSeq>15</SeriesSeq></Publisher>");
            CXmlConfig Conf = new CXmlConfig(Xml);
            Assert.Equal("15", Conf.GetSetting("SeriesSeq", 0));
            // A missing element yields the default passed in, turned into its text, here "0".
            Assert.Equal("0", Conf.GetSetting("SiteKind", 0));

            // The static properties fall back to zero, false and the empty string for every
            // setting.
            Assert.Equal(0, CPublisherXml.SiteKind);
            Assert.Equal((ComhwalWpSeriesKind)0, CPublisherXml.Series);
            Assert.False(CPublisherXml.EnableObjection);
            Assert.Equal("", CPublisherXml.HomeUrl);
        }

        // The upload client against the site's upload pages.
        static List<CUploadClientEventArgs> Completed;

        /// <summary>
        /// Installs a WindowsFormsSynchronizationContext on the test thread, so that work posted
        /// through the current context runs during Ui.PumpUntil's DoEvents; Completed is replaced
        /// for each new client so that indexes start at 0 in every test.
        /// </summary>
        static CUploadClient NewUploadClient()
        {
            Site.Up();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Completed = new List<CUploadClientEventArgs>();
            return new CUploadClient { OnUploadCompleted = State => Completed.Add((CUploadClientEventArgs)State) };
        }

        [Fact]
        public void UploadFile_StoresTheBytes_AndReportsEachUpload()
        {
            CUploadClient Client = NewUploadClient();
            // The second payload includes the bytes 0 and 255, so any text conversion of the body
            // would show up as a mismatch.
            byte[] First = Encoding.UTF8.GetBytes("첫 번째 파일"), Second = new byte[] { 0, 1, 2, 255 };

            // Each upload waits for its own completion before the next starts, so Completed[1]
            // belongs to the second upload.
            Client.UploadFile(Site.Url, UploadTypes.Memo_FileName, 7, "a.txt", First, "tag 1");
            Ui.PumpUntil(() => Completed.Count == 1);
            Client.UploadFile(Site.Url, UploadTypes.Memo_FileName, 8, "b.bin", Second, "tag 2");
            Ui.PumpUntil(() => Completed.Count == 2);

            Assert.Equal(First, File.ReadAllBytes(Path.Combine(Site.Store, "Memo_FileName", "7", "a.txt")));
            Assert.Equal(Second, File.ReadAllBytes(Path.Combine(Site.Store, "Memo_FileName", "8", "b.bin")));
            CUploadClientEventArgs Last = Completed[1];
            Assert.True(Last.IsSuccess);
            Assert.Equal("8", Last.Key);
            Assert.Equal("b.bin", Last.FileName);
            // The path without the host follows the same type/key/name layout as the stored file.
            Assert.Equal("/Memo_FileName/8/b.bin", Last.FileUrlWithNoDomain);
            Assert.Equal("tag 2", Last.Tag);
            // FileContentOld is expected to return the bytes of the most recent upload.
            Assert.Equal(Second, Client.FileContentOld());
        }

        [Fact]
        public void CopyUploaded_CopiesAStoredFile_AndReportsTheSitesError()
        {
            CUploadClient Client = NewUploadClient();
            byte[] Content = { 1, 2, 3 };
            Client.UploadFile(Site.Url, UploadTypes.Temp, 31, "c.bin", Content);
            Ui.PumpUntil(() => Completed.Count == 1);

            // Copies the Temp file under key 31 to Board_Content under key 32, keeping its file
            // name c.bin, with "copy" passed back as the Tag.
            Client.CopyUploaded(Site.Url, UploadTypes.Temp, UploadTypes.Board_Content, 31, 32, "copy");
            Ui.PumpUntil(() => Completed.Count == 2);
            Assert.True(Completed[1].IsSuccess);
            Assert.Equal("copy", Completed[1].Tag);
            Assert.Equal(Content, File.ReadAllBytes(Path.Combine(Site.Store, "Board_Content", "32", "c.bin")));

            // This overload passes no target type and no tag; key 30 was never uploaded, so the
            // site answers with its own error text in ErrMsg and IsSuccess is false.
            Client.CopyUploaded(Site.Url, UploadTypes.Temp, 30, 33);
            Ui.PumpUntil(() => Completed.Count == 3);
            Assert.False(Completed[2].IsSuccess);
            Assert.Equal("원본 파일이 없습니다.", Completed[2].ErrMsg);
        }

        // An error status or a refused connection comes to OnErrorRaised, not down the program, and the
        // next upload still goes.
        [Fact]
        public void UploadAndCopy_ReportAnErrorStatusOrARefusedConnection_AndTheNextUploadStillGoes()
        {
            CUploadClient Client = NewUploadClient();
            List<Exception> Errors = new List<Exception>();
            Client.OnErrorRaised = State => Errors.Add(((CErrorRaisedEventArgs)State).ex);
            // The "/none" path makes the site answer with an error status, which is expected to
            // come back as ProtocolError through OnErrorRaised rather than as a thrown exception.
            Client.UploadFile(Site.Url + "/none", UploadTypes.Temp, 40, "d.bin", new byte[] { 1 });
            Ui.PumpUntil(() => Errors.Count == 1);
            Client.CopyUploaded(Site.Url + "/none", UploadTypes.Temp, 40, 41);
            Ui.PumpUntil(() => Errors.Count == 2);
            // A third failure after the copy shows that the client accepts new requests after each
            // error.
            Client.UploadFile(Site.Url + "/none", UploadTypes.Temp, 40, "d.bin", new byte[] { 1 });
            Ui.PumpUntil(() => Errors.Count == 3);
            Assert.All(Errors, E => Assert.Equal(WebExceptionStatus.ProtocolError, ((WebException)E).Status));

            // With the proxy on an unused port the same upload fails earlier, with ConnectFailure
            // instead of ProtocolError.
            Site.Down();
            Client.UploadFile(Site.Url, UploadTypes.Temp, 40, "d.bin", new byte[] { 1 });
            Ui.PumpUntil(() => Errors.Count == 4);
            Assert.Equal(WebExceptionStatus.ConnectFailure, ((WebException)Errors[3]).Status);

            Site.Up();
            Client.UploadFile(Site.Url, UploadTypes.Temp, 40, "d.bin", new byte[] { 1 });
            // Completed[0] is used because none of the earlier calls succeeded, so this is the
            // client's first completion.
            Ui.PumpUntil(() => Completed.Count == 1);
            Assert.True(Completed[0].IsSuccess);
        }

        // The message, and the link that opens the site for this kind of program. Mono here cannot
        // open an address with Process.Start (no browser, and its shell launcher fails), so the click is
        // followed to Process.Start, and the address it is handed is built as the handler builds it.
        [Fact]
        public void Unauthorized_ShowsTheMessage_AndItsLinkOpensTheSiteForComhwalWp()
        {
            using (frmUnauthorized F = new frmUnauthorized { Msg = "인증에 실패했습니다." })
            {
                F.Show();
                Assert.Equal("인증에 실패했습니다.", F.Controls.Find("lblMsg", true)[0].Text);
                LinkLabel Link = (LinkLabel)F.Controls.Find("lnkTestInternet", true)[0];
                // OnLinkClicked is protected, so it is invoked through reflection to raise
                // LinkClicked as a click would; reflection wraps the handler's exception in a
                // TargetInvocationException, which is why the next line reads InnerException.
                Exception Opening = Assert.ThrowsAny<Exception>(() => typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Link, new object[] { new LinkLabelLinkClickedEventArgs(Link.Links[0]) }));
                // The stack trace must show a Process.Start frame directly followed by the
                // handler's frame, proving the click reached Process.Start from
                // lnkTestInternet_LinkClicked.
                Assert.Matches("Process.Start[^\\n]*\\n.*lnkTestInternet_LinkClicked", Opening.InnerException.StackTrace);

                // The expected address is the link text with the http prefix and an AppType query
                // carrying the program kind.
                CQueryString Qs = new CQueryString(CPath.PrefixHttp(Link.Text));
                Qs["AppType"] = ClientAppType.ComhwalWp.ToString();
                Assert.Equal("http://www.gradingsite.example?AppType=ComhwalWp", Qs.PathAndQuery);

                ((Button)F.Controls.Find("btnOk", true)[0]).PerformClick();
                Assert.False(F.Visible);
            }

            // An address that already has a query keeps its other pairs, and AppType is replaced
            // in place rather than appended a second time.
            CQueryString Other = new CQueryString("https://a.example/p.aspx?x=1&AppType=Wp");
            Other["AppType"] = "ComhwalWp";
            Assert.Equal("https://a.example/p.aspx?x=1&AppType=ComhwalWp", Other.PathAndQuery);
        }
    }
}
