/*
 * Gathers site-wide constants and static helpers shared by the web pages and the grading program.
 * GetXmlClient builds a data client from a server root by appending the fixed select and update
 * page paths, and its two shorter overloads fill in the Web database name and IsGet set to false.
 * IsInGrade and GetUrlServer read values stored as attributes on enum fields through the attribute
 * classes, so a new enum member needs its attribute before these helpers can handle it.
 * GetValidDateForComhwalWp keeps a run counter in the registry between calls, and GetValidIp
 * fetches an address from a remote page and matches it against fixed ranges.
 */
using JalbeZa;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;

namespace PrisaRio
{
    /// <summary>
    /// Holds only static members, so callers use Const and the helpers without creating an
    /// instance.
    /// </summary>
    public class CPrisaRio
    {
        /// <summary>
        /// All members are compile-time constants, so referencing assemblies embed the values when
        /// they build and must be rebuilt to pick up a change.
        /// </summary>
        public struct Const
        {
            /// <summary>
            /// Database names passed as the DbName argument of GetXmlClient; DbNameWeb is the value
            /// the shorter overloads fill in.
            /// </summary>
            public const string DbNameDic = "Dic";
            public const string DbNameWeb = "Web";
            public const string DbNameWp = "Wp";

            public const string SilverlightMinimumVersion = "4.0.50401.0";
            //Ole Format이 입력되지 않도록 한다.
            public const char DelimCol = '─';
            /// <summary>
            /// Row separators paired with DelimCol; the three are distinct characters, so splitting
            /// on one never consumes another.
            /// </summary>
            public const char DelimRow = '━';
            public const char DelimRow2 = '│';

            /// <summary>
            /// Stored procedure names passed as plain text, so a rename on the database side must
            /// be matched here by hand.
            /// </summary>
            public const string SpName_uspCheckMemberPassword = "uspCheckMemberPassword";
            public const string SpName_uspCheckMemberFriend = "uspCheckMemberFriend";
            public const string SpName_uspUpdateExam = "uspUpdateExam";

            /// <summary>
            /// Display strings in Korean; NoSelection and Select are wrapped in parentheses, which
            /// sets them apart from real option text in a list.
            /// </summary>
            public const string NoSelection = "(선택 안함)";
            public const string Reviewing = "승인 대기 중인 글입니다.";
            public const string Select = "(선택하세요)";

            /// <summary>
            /// Cookie lifetime in days; the numeric suffix in the name repeats the value, so
            /// changing one without the other misleads readers.
            /// </summary>
            public const int ValueDaysForCookie30 = 30;

            public const string ValueOnLineConfirmTime1Hour = "1시간";

            /// <summary>
            /// User-facing messages in Korean. MsgCantDoBecause_NotSaved holds a {0} placeholder
            /// and must go through string.Format with the item's name before it is shown.
            /// </summary>
            public const string MsgCancelled = "취소되었습니다.";
            public const string MsgCantCopyBecauseNotSaved = "저장되지 않았으므로 복사할 수 없습니다.";
            public const string MsgCantDeleteBecauseNotSaved = "저장되지 않았으므로 삭제할 수 없습니다.";
            public const string MsgCantDoBecause_NotSaved = "{0}이(가) 저장되지 않았으므로 작업할 수 없습니다.";
            public const string MsgCantUpdateBecauseNotSaved = "저장되지 않았으므로 수정할 수 없습니다.";
            public const string MsgFileNotExists = "파일이 존재하지 않습니다.";
            public const string MsgLess0 = "0보다 작은 값입니다.";
            public const string MsgLessEqual0 = "0보다 작거나 같은 값입니다.";
            public const string MsgLogInNeeded = "로그인이 필요합니다.";
            public const string MsgNoAuthority = "권한이 없습니다.";
            public const string MsgNotAllowed = "허용하지 않습니다.";
            public const string MsgNotBoughtGood = "구매하지 않은 상품입니다.";
            public const string MsgNotEnteredOrLessEqual0 = "입력하지 않았거나 0보다 작거나 같은 값입니다.";
            public const string MsgNotEnteredOrLess0 = "입력하지 않았거나 0보다 작은 값입니다.";
            public const string MsgNotEnteredOrNotDateType = "입력하지 않았거나 날짜 형식이 아닙니다.";
            public const string MsgNotEntered = "입력하지 않았습니다.";
            public const string MsgNotSelected = "선택하지 않았습니다.";
            public const string MsgValueNotExists = "값이 없습니다.";
            public const string MsgParameterNotExists = "파라미터가 없습니다.";
            public const string MsgParameterOrValueNotExists = "파라미터 또는 파라미터의 값이 없습니다.";
            public const string MsgParameterIsWrongFormat = "파라미터 형식이 잘못되었습니다.";
            public const string MsgReserved = "예매 신청이 완료되었습니다.";
            public const string MsgSucceeded = "성공적으로 완료되었습니다.";
            public const string MsgNoDataForCriteria = "조건에 해당하는 데이터가 없습니다.";

            /// <summary>
            /// Sequence keys of fixed rows; the trailing digits of each name repeat the value, and
            /// the trailing comment gives the row's label.
            /// </summary>
            public const int SeqBoardTypeWpVideo61 = 61;//인터넷 동영상
            public const int SeqBoardTypeWpQuestion50 = 50;//학습질문
            public const int SeqGoodWpVideoAdvanced713 = 713;//국가공인 워드프로세서 - 1급
            public const int SeqBoardWpVideoSample9812 = 9812;//샘플 동영상
            public const int SeqExamPaperCategoryEnglish2913 = 2913;//영어
            public const int SeqExamPaperCategoryLicense2769 = 2769;//전산직 공무원 - 일반
            public const int SeqExamPaperCategoryLicenseAndLanguage2919 = 2919;//토익

            /// <summary>
            /// Query-string parameter name under which a redirect target is passed.
            /// </summary>
            public const string ParamNameForRedirectUrl = "RedirectUrl";

            /// <summary>
            /// Root-relative paths that are joined to a server root; GetXmlClient, for one, joins
            /// UrlSelect and UrlUpdate this way.
            /// </summary>
            public const string UrlAdultCheck = @"/member/adult_check.aspx";
            public const string UrlBeforeRegister = @"/member/before_register.aspx";
            public const string UrlBtnGuestOrder = @"/images/good/btn_guest_order.gif";
            public const string UrlBtnGuestExam = @"/images/exam/btn_guest_exam.gif";
            public const string UrlBoardCache = @"/board/cache.aspx";
            public const string UrlBoardList = @"/board/list.aspx";
            public const string UrlBoardView = @"/board/view.aspx";
            public const string UrlBoardWrite = @"/board/write.aspx";
            public const string UrlCacheDependencyFolder = @"/PublicData/CacheDependency";
            public const string UrlCacheToAccess = @"/App_Data/CacheToAccess/Cache.mdb";
            public const string UrlCart = @"/good/cart.aspx";
            public const string UrlCopyUploaded = @"/tool/CopyUploaded.aspx";
            public const string UrlExam = @"/exam/exam.aspx";
            public const string UrlExamList = @"/exam/list.aspx";
            public const string UrlExcelOutput = @"/tool/ExcelOutput.aspx";
            public const string UrlFindId = @"/member/find_id.aspx";
            public const string UrlGoodDetail = @"/good/detail.aspx";
            public const string UrlGoodList = @"/good/list.aspx";
            public const string UrlGoodOrderConfirm = @"/good/good_order_confirm.aspx";
            public const string UrlGoodOrderList = @"/member/good_order_list.aspx";
            public const string UrlGoodOrderResult = @"/member/good_order_result.aspx";
            public const string UrlGoodTemplate = @"/good/template";
            public const string UrlHanja = @"/hanja/default.aspx";
            public const string UrlHttpWwwTestinterNet = "http://www.exam-site.example";
            public const string UrlHttpWwwGoodinterNetPopPg = @"http://www.shop-site.example/tool/pop_pg.aspx";
            public const string UrlIcoDownloadRed = @"/images/common/ico_download_red.gif";
            public const string UrlIcoExamRightGif = @"/images/exam/ico_exam_right.gif";
            public const string UrlIcoExamWrongGif = @"/images/exam/ico_exam_wrong.gif";
            public const string UrlIcoPreviewRed = @"/images/common/ico_preview_red.gif";
            public const string UrlIcoSyncRed = @"/images/common/ico_sync_red.gif";
            public const string UrlIcoUploadRed = @"/images/common/ico_upload_red.gif";
            public const string UrlIcoXRed = @"/images/common/ico_x_red.gif";
            /// <summary>
            /// Format strings: {0} must be filled through string.Format before the path can be
            /// used.
            /// </summary>
            public const string UrlImagesExamIcoNExam = @"/images/exam/ico_{0}_exam.png";
            public const string UrlImagesExamIcoNExamCheck = @"/images/exam/ico_{0}_exam_check.png";
            public const string UrlInvitation = @"/member/invitation.aspx";
            public const string UrlLogFolder = @"/App_Data/Log";
            public const string UrlLogIn = @"/member/log_in.aspx";
            public const string UrlLogOut = @"/member/log_out.aspx";
            public const string UrlMailTemplate = @"/mail/template";
            public const string UrlMakeImage_Images = @"/make_image/images";
            public const string UrlMember = @"/member/member.aspx";
            public const string UrlMemberCancel = @"/member/member_cancel.aspx";
            public const string UrlMemoList = @"/memo/list.aspx";
            public const string UrlMemoSend = @"/memo/send.aspx";
            public const string UrlOrder = @"/good/order.aspx";
            public const string UrlOrderAddress = @"/good/order_address.aspx";
            public const string UrlPointLogList = @"/member/point_log_list.aspx";
            public const string UrlPointRecharge = @"/good/point_recharge.aspx";
            public const string UrlPointRechargeConfirm = @"/good/point_recharge_confirm.aspx";
            public const string UrlPopCoupon = @"/tool/pop_coupon.aspx";
            public const string UrlPopFindZipCode = @"/tool/pop_find_zip_code.aspx";
            public const string UrlPopPrint = @"/tool/pop_print.aspx";
            public const string UrlPopSms = @"/tool/pop_sms.aspx";
            public const string UrlReservation = @"/reservation/reservation.aspx";
            public const string UrlReservationList = @"/reservation/list.aspx";
            public const string UrlRoundedBoxFolder = @"/PublicData/RoundedBox";
            public const string UrlSelect = @"/tool/Select.aspx";
            public const string UrlUpdate = @"/tool/Update.aspx";
            public const string UrlUpload = @"/tool/Upload.aspx";
            public const string UrlWpDefault = @"/wp/default.aspx";
            public const string UrlWpLog = @"/wp/log.aspx";
            public const string UrlWpManagerLog = @"/wp/manager/log.aspx";
            public const string UrlWpPlayer = @"/tool/pop_wp_player.aspx";
        }

        /// <summary>
        /// Builds a client whose select and update endpoints are UrlServer joined with the fixed
        /// tool pages; for a server root R this gives R/tool/Select.aspx and R/tool/Update.aspx,
        /// with CPath.Combine given '/' as the separator. DbName and IsGet are passed through
        /// unchanged.
        /// </summary>
        public static CXmlClient GetXmlClient(string DbName, string UrlServer, bool IsGet)
        {
            string UrlSelect = CPath.Combine(UrlServer, Const.UrlSelect, '/');
            string UrlUpdate = CPath.Combine(UrlServer, Const.UrlUpdate, '/');

            return new CXmlClient(UrlSelect, UrlUpdate, DbName, IsGet);
        }

        /// <summary>
        /// Same as the full overload, with DbName fixed to DbNameWeb.
        /// </summary>
        public static CXmlClient GetXmlClient(string UrlServer, bool IsGet)
        {
            return GetXmlClient(Const.DbNameWeb, UrlServer, IsGet);
        }

        /// <summary>
        /// Uses DbNameWeb and IsGet = false.
        /// </summary>
        public static CXmlClient GetXmlClient(string UrlServer)
        {
            return GetXmlClient(Const.DbNameWeb, UrlServer, false);
        }

        /// <summary>
        /// Looks up the grade range stored in the ResultHtmlItemAttribute on Item's enum field and
        /// tests Grade against it. For example, an item marked TwoOrThree gives true for 2 and 3
        /// and false for 1. GetAttribute itself throws if the field has no attribute.
        /// </summary>
        public static bool IsInGrade(int Grade, WpResultHtmlItem Item)
        {
            ResultHtmlItemAttribute Attribute = ResultHtmlItemAttribute.GetAttribute(Item);
            WpInGradeType InGrade = Attribute.InGradeType;
            switch (InGrade)
            {
                case WpInGradeType.OneOnly:
                    return Grade == 1;
                case WpInGradeType.TwoOnly:
                    return Grade == 2;
                case WpInGradeType.OneOrTwo:
                    return Grade == 1 || Grade == 2;
                case WpInGradeType.OneOrTwoOrThree:
                    return Grade == 1 || Grade == 2 || Grade == 3;
                case WpInGradeType.TwoOrThree:
                    return Grade == 2 || Grade == 3;
                // Reached for any InGradeType without a case, so a new range value needs a case
                // above; Grade itself is only compared, never range-checked.
                default:
                    throw new Exception("1, 2, 3 외의 값");
            }
        }

        /// <summary>
        /// 유효한 날짜인지
        /// </summary>
        /// <param name="Series">시리즈</param>
        /// <param name="Section">섹션</param>
        /// <param name="MaxCountExpire">만료횟수</param>
        /// <param name="ExpiredKey">만료키</param>
        /// <param name="DateCur">현재 날짜</param>
        /// <param name="ErrMsgIs">오류메세지</param>
        public static bool GetValidDateForComhwalWp(ComhwalWpSeriesKind Series, string Section, int MaxCountExpire, string ExpiredKey, DateTime DateCur, out string ErrMsgIs)
        {
            // The message is assigned before any check, so the out value holds the same text
            // whether true or false is returned; only a false result means the limit was reached.
            ErrMsgIs = "처음 출판일로부터 2년이 넘은 교재이므로 채점 프로그램을 종료합니다.";
            // Reads the stored counter from the registry under Section and ExpiredKey, with 0 as
            // the default; a missing or non-numeric value becomes 0 through IfNotNumberThen0.
            int CountExpire = CFindRep.IfNotNumberThen0(CRegistry.GetSetting(Section, ExpiredKey, 0));

            // A negative stored value is treated as no runs counted yet.
            if (CountExpire < 0)
            {
                CountExpire = 0;
            }

            // The counter only grows, so once it reaches MaxCountExpire every later call returns
            // false without looking at the date. For example, with MaxCountExpire 3 and a stored 3
            // the check fails at once, and with MaxCountExpire 0 it always fails.
            bool IsPassed = CountExpire >= MaxCountExpire;
            if (IsPassed)
            {
                return false;
            }

            // Base date for the age check, chosen per series below. A series without a case keeps
            // the current time, so its age is measured from now to DateCur.
            DateTime DateLastEdit = DateTime.Now;
            switch (Series)
            {
                case ComhwalWpSeriesKind.ComhwalTestInternet_1:
                    DateLastEdit = new DateTime(2010, 8, 1);
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2011_14:
                    DateLastEdit = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpElvilio2011_15:
                    DateLastEdit = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_16:
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17:
                    DateLastEdit = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2012_18:
                case ComhwalWpSeriesKind.ComhwalBrirovel2012_19:
                    DateLastEdit = new DateTime(2011, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2012_20:
                    DateLastEdit = new DateTime(2011, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpElvilio2012_21:
                    DateLastEdit = new DateTime(2012, 12, 31);
                    break;
            }

            // More than 730 days between the series date and DateCur adds one to the registry
            // counter but still returns true, so an expired book gets MaxCountExpire more passing
            // calls. For example, with MaxCountExpire 3 and a counter starting at 0, three calls
            // past the limit store 1, 2 and 3, and the fourth returns false at the check above.
            // Exactly 730 days does not count.
            if (CDateTime.DateDiff(DateInterval.Day, DateLastEdit, DateCur) > (365 * 2))
            {
                CRegistry.SaveSetting(Section, ExpiredKey, CountExpire + 1);
            }

            return true;
        }

        /// <summary>
        /// 고시텔의 IP인지
        /// </summary>
        public static bool GetValidIp()
        {
            // Returns true only when the address text from the remote page falls inside one of the
            // ranges below; any failure while fetching the page returns false.
            string Text = "";
            try
            {
                string Url = "http://www.exam-site.example/tool/UserHostAddress.aspx";
                Text = CNet.GetTextFromUrl(Url);
            }
            catch (Exception)
            {
                return false;
            }

            // The fetched text and every range bound go through the same GetNumberFromVersionInfo
            // conversion, so the comparison is made between numbers of the same form rather than
            // between strings.
            long IpUser = CFindRep.GetNumberFromVersionInfo(Text);
            // Keys are range starts and values are range ends; a duplicate start would make Add
            // throw. The last entry uses the same bound twice to admit a single address.
            Dictionary<long, long> DicIp = new Dictionary<long, long>();
            DicIp.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.1"), CFindRep.GetNumberFromVersionInfo("203.0.113.60"));
            DicIp.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.61"), CFindRep.GetNumberFromVersionInfo("203.0.113.120"));
            DicIp.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.121"), CFindRep.GetNumberFromVersionInfo("203.0.113.130"));
            DicIp.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.141"), CFindRep.GetNumberFromVersionInfo("203.0.113.141"));

            foreach (KeyValuePair<long, long> Item in DicIp)
            {
                long Min = Item.Key;
                long Max = Item.Value;
                // The first range that contains the number ends the search, and the order of the
                // entries does not change the result.
                if (CLang.Between(IpUser, Min, Max))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Url을 디버그 서버로 리턴할지 기본 서버로 리턴할지
        /// </summary>
        public static string GetUrlServer(SiteKinds SiteKind)
        {
            // Chooses SiteUrlTest in debug mode and SiteUrl otherwise, both taken from the
            // SiteKindsAttribute on SiteKind's field, and passes the result through
            // CPath.PrefixHttp.
            if (CInfo.IsDebugMode)
            {
                return CPath.PrefixHttp(SiteKindsAttribute.GetAttribute(SiteKind).SiteUrlTest);
            }
            return CPath.PrefixHttp(SiteKindsAttribute.GetAttribute(SiteKind).SiteUrl);
        }
    }
}
