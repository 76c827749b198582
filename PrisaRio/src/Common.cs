namespace PrisaRio
{
	using Microsoft.Win32;
	using System.Data.SqlClient;
	using System.Security.Principal;
	using System.Security.AccessControl;
	using System.Web;

	/// <summary>
	/// 로그 유형
	/// </summary>
	public enum ServiceLogTypes
	{
		Error = 0,
		Success = 1,
		Task = 2,
		Test = 3
	}

	/// <summary>
	/// 사이트 종류
	/// </summary>
	public enum SiteKinds
	{
		/// <summary>
		/// 시스템
		/// </summary>
		[SiteKindsAttribute(
			0, "시스템", "system", "", "", "", "", "",
			false, false, false, false, false, false, false)]
		System = 0,

		/// <summary>
		/// Test! 인터닷넷
		/// </summary>
		[SiteKindsAttribute(
			1, "Test! 인터닷넷", "www.testinter.example", "203.0.113.239:1", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			true, true, false, false, false, false, false)]
		TestInternet = 1,

		/// <summary>
		/// Test! 인터닷넷 with 가나북스
		/// </summary>
		[SiteKindsAttribute(
			2, "Test! 인터닷넷 with 가나북스", "ganabooks.testinter.example", "localhost:2", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			false, false, false, false, false, false, true)]
		ElviLio = 2,

		/// <summary>
		/// Test! 인터닷넷 with 다라미디어
		/// </summary>
		[SiteKindsAttribute(
			3, "Test! 인터닷넷 with 다라미디어", "daramedia.testinter.example", "localhost:3", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			false, false, false, false, false, false, true)]
		SolmeVo = 3,

		/// <summary>
		/// Test! 인터닷넷 with 마바출판
		/// </summary>
		[SiteKindsAttribute(
			4, "Test! 인터닷넷 with 마바출판", "mabapub.testinter.example", "localhost:4", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			false, false, false, false, false, false, true)]
		Brirovel = 4,

		/// <summary>
		/// Test! 인터닷넷 with 사아미디어
		/// </summary>
		[SiteKindsAttribute(
			5, "Test! 인터닷넷 with 사아미디어", "saamedia.testinter.example", "localhost:5", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			false, false, false, false, false, false, true, "https://www.saamedia.example/account/login.php", "", true, false, "458", "문제 풀기")]
		ObsanorMedia = 5,

		/// <summary>
		/// 네이트 앱스토어
		/// </summary>
		[SiteKindsAttribute(
			6, "네이트 앱스토어", "nateappstore.testinter.example", "localhost:6", "203.0.113.249", "홍길동", "helper@testinter.example", "010-0000-0001",
			false, false, false, false, false, false, true)]
		NateAppStore = 6,

		/// <summary>
		/// 네이버 앱스 블로그
		/// </summary>
		[SiteKindsAttribute(
			121, "네이버 앱스 블로그", "naverappsblog.testinter.example", "localhost:121", "203.0.113.249", "홍길동", "dev@testinter.example", "070-0000-0002",
			false, false, false, false, false, false, true)]
		NaverAppsBlog = 121,

		/// <summary>
		/// 네이버 앱스 카페
		/// </summary>
		[SiteKindsAttribute(
			122, "네이버 앱스 카페", "naverappscafe.testinter.example", "localhost:122", "203.0.113.249", "홍길동", "dev@testinter.example", "070-0000-0002",
			false, false, false, false, false, false, true)]
		NaverAppsCafe = 122,

		/// <summary>
		/// 네이버 앱스 미투데이
		/// </summary>
		[SiteKindsAttribute(
			123, "네이버 앱스 미투데이", "naverappsme2day.testinter.example", "localhost:123", "203.0.113.249", "홍길동", "dev@testinter.example", "070-0000-0002",
			false, false, false, false, false, false, true)]
		NaverAppsMe2day = 123,

		/// <summary>
		/// 개발자 사이트
		/// </summary>
		[SiteKindsAttribute(
			201, "개발자 사이트", "www.devsite.example", "localhost:201", "203.0.113.249", "홍길동", "owner@devsite.example", "010-0000-0001",
			true, false, false, false, false, false, false)]
		JalbeZa = 201,

		/// <summary>
		/// 누리
		/// </summary>
		[SiteKindsAttribute(
			301, "누리", "www.nuri.example", "localhost:301", "203.0.113.249", "홍길동", "helper@nuri.example", "070-0000-0002",
			true, false, false, false, false, false, false)]
		Zalvomex = 301,

		/// <summary>
		/// 러브인터넷
		/// </summary>
		[SiteKindsAttribute(
			304, "러브인터넷", "www.loveinter.example", "localhost:304", "203.0.113.249", "홍길동", "helper@loveinter.example", "010-0000-0001",
			true, false, false, false, false, false, false)]
		LoveInternet = 304,

		/// <summary>
		/// 샘플샵
		/// </summary>
		[SiteKindsAttribute(
			305, "샘플샵", "www.sampleshop.example", "localhost:305", "203.0.113.67", "John Doe", "owner@sampleshop.example", "011-111-1111",
			true, false, false, false, false, false, false)]
		PriraTiaUSA = 305,

		/// <summary>
		/// Show! 인터닷넷
		/// </summary>
		[SiteKindsAttribute(
			306, "Show! 인터닷넷", "www.showinter.example", "localhost:306", "203.0.113.249", "홍길동", "gildong@mail.example", "010-0000-0001",
			true, false, false, true, false, false, false)]
		ShowInternet = 306,

		/// <summary>
		/// UCC! 인터닷넷
		/// </summary>
		[SiteKindsAttribute(
			307, "UCC! 인터닷넷", "www.uccinter.example", "localhost:307", "203.0.113.249", "홍길동", "helper@uccinter.example", "010-0000-0001",
			true, false, false, true, false, false, false)]
		UccInternet = 307,

		/// <summary>
		/// 하늘상사
		/// </summary>
		[SiteKindsAttribute(
			309, "하늘상사", "www.haneul.example", "localhost:309", "203.0.113.249", "김철수", "helper@haneul.example", "031-000-0003",
			true, false, false, false, false, false, false)]
		Waterloo = 309,

		/// <summary>
		/// 소망
		/// </summary>
		[SiteKindsAttribute(
			310, "소망", "www.somang.example", "localhost:310", "203.0.113.249", "소망", "helper@somang.example", "010-0000-0001",
			true, false, false, false, false, false, false)]
		Prirovia = 310,

		/// <summary>
		/// 굿인터넷
		/// </summary>
		[SiteKindsAttribute(
			311, "굿인터넷", "www.goodinter.example", "localhost:311", "203.0.113.249", "홍길동", "helper@goodinter.example", "070-0000-0002",
			true, false, false, false, false, false, false)]
		GoodInternet = 311,

		/// <summary>
		/// 편한마을
		/// </summary>
		[SiteKindsAttribute(
			315, "편한마을", "pyeonhan.testinter.example", "localhost:315", "203.0.113.249", "홍길동", "gildong@mail.example", "010-0000-0001",
			true, false, false, false, false, false, false)]
		FendaTec = 315,

		/// <summary>
		/// 산들
		/// </summary>
		[SiteKindsAttribute(
			601, "산들", "sandeul.showinter.example", "localhost:601", "203.0.113.249", "이영희", "younghee@mail.example", "010-0000-0004",
			true, false, false, false, false, false, false)]
		Yak = 601
	}

	/// <summary>
	/// 서비스 유형
	/// </summary>
	public enum ServiceTypes
	{
		/// <summary>
		/// 기타
		/// </summary>
		Commmon = 0,

		/// <summary>
		/// 캐쉬 저장
		/// </summary>
		CacheToAccess = 1,

		/// <summary>
		/// SMS 전송
		/// </summary>
		Sms = 2,

		/// <summary>
		/// 이메일 전송
		/// </summary>
		Email = 3,

		/// <summary>
		/// 실명확인
		/// </summary>
		RealName = 4,

		/// <summary>
		/// WP 로깅
		/// </summary>
		WpLog = 5,

		/// <summary>
		/// WP 원본 파일 지우기
		/// </summary>
		DeleteWpFile = 6
	}

	/// <summary>
	/// Sms 정보 구조체
	/// </summary>
	public struct SInfoSms
	{
		/// <summary>
		/// 회원 시퀀스, 0은 사이트임
		/// </summary>
		public int MemberSeq;

		/// <summary>
		/// 보내는 사람
		/// </summary>
		public string SmsFrom;

		/// <summary>
		/// 받는 사람
		/// </summary>
		public string SmsTo;

		/// <summary>
		/// 내용
		/// </summary>
		public string Content;

		/// <summary>
		/// 엠엠스 사용 여부
		/// </summary>
		public bool UseMms;
	}

	/// <summary>
	/// 포인트 종류
	/// </summary>
	public enum PointKind
	{
		/// <summary>
		/// 회원 가입
		/// </summary>
		[System.ComponentModel.Description("회원 가입")]
		MemberRegister = 1,

		/// <summary>
		/// 결제 후 포인트 적립
		/// </summary>
		[System.ComponentModel.Description("결제 후 포인트 적립")]
		PlusByGoodBuy = 2,

		/// <summary>
		/// 결제 취소로 인한 포인트 적립분 취소
		/// </summary>
		[System.ComponentModel.Description("결제 취소로 인한 포인트 적립분 취소")]
		MinusByGoodRefund = 3,

		/// <summary>
		/// 결제할 때 포인트 사용
		/// </summary>
		[System.ComponentModel.Description("결제할 때 포인트 사용")]
		MinusByGoodBuy = 4,

		/// <summary>
		/// 결제 취소로 인한 포인트 사용분 환급
		/// </summary>
		[System.ComponentModel.Description("결제 취소로 인한 포인트 사용분 환급")]
		PlusByGoodRefund = 5,

		/// <summary>
		/// 관리자에 의한 입금
		/// </summary>
		[System.ComponentModel.Description("관리자에 의한 입금")]
		PlusByAdmin = 6,

		/// <summary>
		/// 관리자에 의한 지급
		/// </summary>
		[System.ComponentModel.Description("관리자에 의한 지급")]
		MinusByAdmin = 7,

		/// <summary>
		/// 포인트 충전
		/// </summary>
		[System.ComponentModel.Description("포인트 충전")]
		PlusByRecharge = 8,

		/// <summary>
		/// 분류에서 100점 달성 보너스
		/// </summary>
		[System.ComponentModel.Description("분류에서 100점 달성 보너스")]
		PlusBy100PointInCategory = 9,

		/// <summary>
		/// 입금 확인중
		/// </summary>
		[System.ComponentModel.Description("입금 확인중")]
		OnLineWaiting = 101,

		/// <summary>
		/// 입금 완료
		/// </summary>
		[System.ComponentModel.Description("입금 완료")]
		OnLineConfirm = 102,

		/// <summary>
		/// 입금 취소
		/// </summary>
		[System.ComponentModel.Description("입금 취소")]
		OnLineCancel = 103
	}
}
