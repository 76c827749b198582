/*
 * Runs the start-up steps of a grading program. It reads the last "not today" date from the
 * per-user registry and shows the notice popup, and it stores today's date if the user asked not
 * to see the popup again today. Unless the popup reports expiry, it then checks the reader's book:
 * a pass returns 0, and otherwise the unauthorized window opens and 1 is returned.
 */
using System;
using System.Windows.Forms;
using JalbeZa;
using MiraRa;

namespace MiraRaExample {
    /// <summary>
    /// 채점 프로그램이 시작할 때 하는 일: 공지 팝업, 독자 인증, 실패하면 안내 창.
    /// CheckByBook.exe와 Publisher.xml이 있는 폴더에서 실행한다.
    /// </summary>
    static class Program {
        [STAThread]
        static int Main() {
            Application.EnableVisualStyles();
            DateTime CurrentDateTime;
            bool NotToday, IsExpired;
            // If the setting is missing, the default is DateTime.MinValue, which GetSetting turns
            // into text and Convert.ToDateTime parses back.
            DateTime DateForNotToday = Convert.ToDateTime(CRegistry.GetSetting(Application.ProductName, "DateForNotToday", DateTime.MinValue));
            CComhwalWp.ShowDesignPopup(CPublisherXml.SiteKind, (int)CPublisherXml.Series, DateForNotToday, out CurrentDateTime, out NotToday, out IsExpired);
            if (NotToday) {
                // Only the date part is saved, so the comparison on the next start works by day.
                CRegistry.SaveSetting(Application.ProductName, "DateForNotToday", CurrentDateTime.Date);
            }
            Console.WriteLine("ShowDesignPopup: CurrentDateTime={0}, NotToday={1}, IsExpired={2}", CurrentDateTime, NotToday, IsExpired);

            frmUnauthorized Fu = new frmUnauthorized();
            // When the popup reports expiry, the book check is skipped and frmUnauthorized opens
            // without a Msg.
            if (!IsExpired) {
                string ErrMsg;
                bool IsValid = CComhwalWp.GetIsValidBook(CurrentDateTime, out ErrMsg);
                Console.WriteLine("GetIsValidBook: {0} {1}", IsValid, ErrMsg);
                if (IsValid) {
                    return 0;
                }
                Fu.Msg = ErrMsg;
            }
            Fu.ShowDialog();
            return 1;
        }
    }
}
