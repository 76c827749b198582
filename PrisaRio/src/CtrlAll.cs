/*
 * Attributes attached to enum fields carry fixed data for each member, and each class reads its
 * own attribute back by reflection. ResultHtmlItemAttribute gives a WpResultHtmlItem member a
 * description, a group and the grade range that IsInGrade tests. SiteKindsAttribute gives a
 * SiteKinds member its addresses, contact details and feature switches, which GetUrlServer among
 * others reads. Both are immutable: every value is set in the constructor and exposed only through
 * getters.
 */
using System;
using System.Reflection;


namespace PrisaRio
{
    /// <summary>
    /// ...Field에 추가적인 정보를 입력하는 Attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ResultHtmlItemAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor, which runs with the arguments written in the attribute
        /// usage on an enum field.
        /// </summary>
        private string mDescription;
        private WpGroup mGroup;
        private WpInGradeType mInGradeType;

        public ResultHtmlItemAttribute(string Description, WpGroup Group, WpInGradeType InGradeType)
        {
            mDescription = Description;
            mGroup = Group;
            mInGradeType = InGradeType;
        }

        public string Description
        {
            get { return mDescription; }
        }

        public WpGroup Group
        {
            get { return mGroup; }
        }

        public WpInGradeType InGradeType
        {
            get { return mInGradeType; }
        }

        /// <summary>
        /// Finds the enum field whose name equals Item.ToString() and returns its first
        /// ResultHtmlItemAttribute. A value with no named field, such as a cast integer, makes
        /// GetField return null and the call throws; a named field without the attribute throws on
        /// Attributes[0].
        /// </summary>
        public static ResultHtmlItemAttribute GetAttribute(WpResultHtmlItem Item)
        {
            FieldInfo FieldInfo = Item.GetType().GetField(Item.ToString());
            ResultHtmlItemAttribute[] Attributes = (ResultHtmlItemAttribute[])FieldInfo.GetCustomAttributes(typeof(ResultHtmlItemAttribute), false);
            return Attributes[0];
        }
    }

    /// <summary>
    /// Describes one site; attribute arguments must be compile-time constants, so every URL and
    /// flag for a site is fixed at build time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SiteKindsAttribute : Attribute
    {
        private int mSeq;
        private string mDescription;
        /// <summary>
        /// SiteUrl is the root GetUrlServer returns normally, and SiteUrlTest the one it returns in
        /// debug mode.
        /// </summary>
        private string mSiteUrl, mSiteUrlTest, mSiteIp, mContactName, mContactEmail, mContactTel;
        private bool mUseEmailAuth, mUseInvitation;
        private bool mUseJumin, mCheckLess14, mCheckRealName, mAllowAdultOnly;
        private bool mFriendOnlySite;
        private string mFriendUrlLogIn, mFriendParamNameForRedirectUrl;
        private bool mFriendUseNewWindow;
        private bool mUseRemoteData;
        /// <summary>
        /// Both lists are stored as single strings, so any splitting into items happens in the code
        /// that reads them.
        /// </summary>
        private string mSiteMapSeqListForChildOfHome, mSiteMapTitleListForChildOfHome;

        /// <summary>
        /// Takes every setting by position; because many arguments share the types bool or string,
        /// a swapped pair in an enum field's attribute still compiles.
        /// </summary>
        public SiteKindsAttribute(int Seq, string Description, string SiteUrl, string SiteUrlTest, string SiteIp, string ContactName, string ContactEmail, string ContactTel, bool UseEmailAuth, bool UseInvitation, bool UseJumin, bool CheckLess14, bool CheckRealName, bool AllowAdultOnly, bool FriendOnlySite, string FriendUrlLogIn, string FriendParamNameForRedirectUrl, bool FriendUseNewWindow, bool UseRemoteData, string SiteMapSeqListForChildOfHome, string SiteMapTitleListForChildOfHome)
        {
            mSeq = Seq;
            mDescription = Description;
            mSiteUrl = SiteUrl;
            mSiteUrlTest = SiteUrlTest;
            mSiteIp = SiteIp;
            mContactName = ContactName;
            mContactEmail = ContactEmail;
            mContactTel = ContactTel;
            mUseEmailAuth = UseEmailAuth;
            mUseInvitation = UseInvitation;
            mUseJumin = UseJumin;
            mCheckLess14 = CheckLess14;
            mCheckRealName = CheckRealName;
            mAllowAdultOnly = AllowAdultOnly;
            mFriendOnlySite = FriendOnlySite;
            mFriendUrlLogIn = FriendUrlLogIn;
            mFriendParamNameForRedirectUrl = FriendParamNameForRedirectUrl;
            mFriendUseNewWindow = FriendUseNewWindow;
            mUseRemoteData = UseRemoteData;

            mSiteMapSeqListForChildOfHome = SiteMapSeqListForChildOfHome;
            mSiteMapTitleListForChildOfHome = SiteMapTitleListForChildOfHome;
        }

        /// <summary>
        /// For sites without friend-login, remote data or home site map settings: those six are
        /// left empty.
        /// </summary>
        public SiteKindsAttribute(int Seq, string Description, string SiteUrl, string SiteUrlTest, string SiteIp, string ContactName, string ContactEmail, string ContactTel, bool UseEmailAuth, bool UseInvitation, bool UseJumin, bool CheckLess14, bool CheckRealName, bool AllowAdultOnly, bool FriendOnlySite)
            : this(Seq, Description, SiteUrl, SiteUrlTest, SiteIp, ContactName, ContactEmail, ContactTel, UseEmailAuth, UseInvitation, UseJumin, CheckLess14, CheckRealName, AllowAdultOnly, FriendOnlySite, "", "", false, false, "", "")
        {
        }

        public int Seq
        {
            get { return mSeq; }
        }

        public string Description
        {
            get { return mDescription; }
        }

        public string SiteUrl
        {
            get { return mSiteUrl; }
        }

        public string SiteUrlTest
        {
            get { return mSiteUrlTest; }
        }

        public string SiteIp
        {
            get { return mSiteIp; }
        }

        public string ContactName
        {
            get { return mContactName; }
        }

        public string ContactEmail
        {
            get { return mContactEmail; }
        }

        public string ContactTel
        {
            get { return mContactTel; }
        }

        /// <summary>
        /// true면 이메일 본인인증
        /// </summary>
        public bool UseEmailAuth
        {
            get { return mUseEmailAuth; }
        }

        /// <summary>
        /// true면 아이핀을 통한 초대 수락
        /// </summary>
        public bool UseInvitation
        {
            get { return mUseInvitation; }
        }

        /// <summary>
        /// true면 아이핀을 통한 주민번호 제공
        /// </summary>
        public bool UseJumin
        {
            get { return mUseJumin; }
        }

        /// <summary>
        /// true면 만 14세 미만 가입시 보호자동의 기능
        /// </summary>
        public bool CheckLess14
        {
            get { return mCheckLess14; }
        }

        /// <summary>
        /// true면 주민번호를 통한 실명확인 기능
        /// </summary>
        public bool CheckRealName
        {
            get { return mCheckRealName; }
        }

        /// <summary>
        /// true면 만 19세 이상 사이트에서 로그인시 성인여부 확인
        /// </summary>
        public bool AllowAdultOnly
        {
            get { return mAllowAdultOnly; }
        }

        /// <summary>
        /// true면 회원 가입/로그인을 발췌해서 사용
        /// </summary>
        public bool FriendOnlySite
        {
            get { return mFriendOnlySite; }
        }

        public string FriendUrlLogIn
        {
            get { return mFriendUrlLogIn; }
        }

        public string FriendParamNameForRedirectUrl
        {
            get { return mFriendParamNameForRedirectUrl; }
        }

        /// <summary>
        /// true면 새 창에서 열도록
        /// </summary>
        public bool FriendUseNewWindow
        {
            get { return mFriendUseNewWindow; }
        }

        /// <summary>
        /// true면 Server에 상관없이 Cookie에 기록된 UserId 이용
        /// </summary>
        public bool UseRemoteData
        {
            get { return mUseRemoteData; }
        }

        /// <summary>
        /// 홈선(집으로)의 SiteMap의 순서번호
        /// </summary>
        public string SiteMapSeqListForChildOfHome
        {
            get { return mSiteMapSeqListForChildOfHome; }
        }

        /// <summary>
        /// 홈선(집으로)의 SiteMap의 순서번호에 상용하는 제목
        /// </summary>
        public string SiteMapTitleListForChildOfHome
        {
            get { return mSiteMapTitleListForChildOfHome; }
        }

        /// <summary>
        /// Same reflection lookup as ResultHtmlItemAttribute.GetAttribute: each SiteKinds member
        /// must carry this attribute or the call throws, and only the first one found is returned.
        /// </summary>
        public static SiteKindsAttribute GetAttribute(SiteKinds Item)
        {
            FieldInfo FieldInfo = Item.GetType().GetField(Item.ToString());
            SiteKindsAttribute[] Attributes = (SiteKindsAttribute[])FieldInfo.GetCustomAttributes(typeof(SiteKindsAttribute), false);
            return Attributes[0];
        }
    }
}
