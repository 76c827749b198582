/*
 * Shows a server-supplied notice popup and decides whether the current book may still be used.
 * ShowDesignPopup sends site kind, series and the highest installed HWP version to a stored
 * procedure through an XML client. It takes the server's clock from an output parameter and shows
 * the first returned row in frmDesignPopup, unless the user has already hidden it today. It
 * reports the "not today" choice, the expiry marker and the server time through out parameters.
 * GetIsValidBook runs an external checking program at most once per 30 days and stores the date of
 * the last successful check in the registry.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using JalbeZa;
using PrisaRio;

namespace MiraRa {
    public class CComhwalWp {
        /// <summary>
        /// The out values start as the local clock, false and false. Any exception is logged and
        /// leaves whatever had already been assigned, so callers always get usable values.
        /// DateForNotToday is the date on which the user last asked to hide the popup.
        /// </summary>
        static public void ShowDesignPopup(int SiteKind, int SeriesSeq, DateTime DateForNotToday, out DateTime CurrentDateTimeIs, out bool NotTodayIs, out bool IsExpiredIs) {
            CurrentDateTimeIs = DateTime.Now;
            NotTodayIs = false;
            IsExpiredIs = false;
            try {
                HwpVersion HwpVerHighest = CRegistry.GetHwpVersionHighest();
                CXmlClient xcNoticeBoard = CPrisaRio.GetXmlClient("http://www.gradingsite.example", true);
                SqlParameter[] Params = new SqlParameter[]{
                    new SqlParameter("@SiteKind", SiteKind),
                    new SqlParameter("@SeriesSeq", SeriesSeq),
                    new SqlParameter("@HwpVersion", (int)HwpVerHighest)
                };
                SqlParameter[] ParamsOut = new SqlParameter[] { 
                    new SqlParameter("@CurrentDateTimeIs", SqlDbType.DateTime)
                };
                System.Data.DataTable dtDesignPopup = xcNoticeBoard.ExecDataTable("uspGetDesignPopupCurrentWp", Params, ref ParamsOut);
                // From here on, "today" means the server's date, not the local machine's, so a
                // wrong PC clock does not affect hiding.
                CurrentDateTimeIs = (DateTime)ParamsOut[0].Value;
                // With no row, the method returns with both flags false, but CurrentDateTimeIs
                // already holds the server time.
                if (dtDesignPopup.Rows.Count == 0) {
                    return;
                }
                System.Data.DataRow dr1 = dtDesignPopup.Rows[0];
                string Caption = (string)dr1["Caption"];
                string Content = (string)dr1["Content"];
                // Only the date parts are compared. For example, DateForNotToday at 09:00 and a
                // server time of 23:30 on the same day hides the popup, while 00:10 the next day
                // shows it again.
                bool IsHiddenToday = DateForNotToday.Date == CurrentDateTimeIs.Date;
                if (!IsHiddenToday) {
                    frmDesignPopup Fdp = new frmDesignPopup(Caption, Content);
                    DialogResult dr = Fdp.ShowDialog();
                    Fdp.Dispose();
                    // The form returns Yes only when its close button is pressed with the checkbox
                    // ticked. Closing it any other way gives a different result, and NotTodayIs
                    // stays false.
                    if (dr == DialogResult.Yes) {
                        NotTodayIs = true;
                    }
                }

                // The expiry check reads the content whether or not the popup was shown, so a
                // popup hidden for today still reports expiry.
                if (Content.IndexOf("종료합니다") != -1) {
                    IsExpiredIs = true;
                }
            } catch (Exception ex) {
                new CLog().WriteLog(ex);
            }
        }
        /// <summary>
        /// Returns true unless the check actually runs and fails; ErrMsgIs stays empty on success.
        /// </summary>
        static public bool GetIsValidBook(DateTime CurrentDateTime, out string ErrMsgIs) {
            ErrMsgIs = "";

            // The registry key is the series number plus "Wp"; for example, series 3 gives "3Wp".
            string sKeyName = ((int)CPublisherXml.Series).ToString() + "Wp";
            // The default lies exactly 30 days back, so a missing setting triggers the check. An
            // unparsable stored value is swallowed by the empty catch, keeps this default, and
            // also triggers it.
            DateTime CheckedDate = CurrentDateTime.AddDays(-30);
            try {
                CheckedDate = Convert.ToDateTime(CRegistry.GetSetting(Application.ProductName, sKeyName, CheckedDate.ToString()));
            } catch (Exception) {
            }

            // For example, a check 29.9 days ago is skipped, while 30.0 days or more runs it. The
            // call blocks until the program exits, and only exit code 1 counts as success.
            if (CurrentDateTime.Subtract(CheckedDate).TotalDays >= 30) {
                System.Diagnostics.Process p = System.Diagnostics.Process.Start("CheckByBook.exe");
                p.WaitForExit();
                if (p.ExitCode != 1) {
                    ErrMsgIs = "인증에 실패했습니다.";
                    return false;
                }

                // The date is saved only after success, so a failed check is retried on the next
                // call.
                CRegistry.SaveSetting(Application.ProductName, sKeyName, CurrentDateTime);
            }
            return true;
        }
    }
}
