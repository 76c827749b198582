namespace PrisaRio
{
	using System.ComponentModel;
	using System.Web;
	using System.Security.Principal;
	using System.Security.AccessControl;
	using Microsoft.Win32;
	using System.Data.SqlClient;
	using System.Web.UI;
	using JalbeZa;

	/// <summary>
	/// 타자 연습 문단 종류
	/// </summary>
	public enum TajaDataType
	{
		Normal = 0,
		Bible = 1
	}

	/// <summary>
	/// 워드프로세서 결과 html 항목
	/// </summary>
	public enum WpResultHtmlItem
	{
		/// <summary>
		/// 입력(글자)
		/// </summary>
		[ResultHtmlItem("입력(글자)", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
		DictationChar = 0,

		/// <summary>
		/// 입력(단어)
		/// </summary>
		[ResultHtmlItem("입력(단어)", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
		DictationWord = 1,

		/// <summary>
		/// 글상자
		/// </summary>
		[ResultHtmlItem("글상자", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
		Rectangle = 2,

		/// <summary>
		/// 제목
		/// </summary>
		[ResultHtmlItem("제목", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
		Title = 3,

		/// <summary>
		/// 책갈피
		/// </summary>
		[ResultHtmlItem("책갈피", WpGroup.Input, WpInGradeType.OneOrTwo)]
		Bookmark = 4,

		/// <summary>
		/// 그림
		/// </summary>
		[ResultHtmlItem("그림", WpGroup.Input, WpInGradeType.OneOrTwo)]
		Picture = 5,

		/// <summary>
		/// 각주
		/// </summary>
		[ResultHtmlItem("각주", WpGroup.Input, WpInGradeType.OneOnly)]
		FootNote = 6,

		/// <summary>
		/// 하이퍼링크
		/// </summary>
		[ResultHtmlItem("하이퍼링크", WpGroup.Input, WpInGradeType.OneOrTwo)]
		Hyperlink = 7,

		/// <summary>
		/// 편집 용지
		/// </summary>
		[ResultHtmlItem("편집 용지", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		PageDef = 8,

		/// <summary>
		/// 단 설정
		/// </summary>
		[ResultHtmlItem("단 설정", WpGroup.Shape, WpInGradeType.OneOnly)]
		ColDef = 9,

		/// <summary>
		/// 쪽 테두리
		/// </summary>
		[ResultHtmlItem("쪽 테두리", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		PageBorder = 10,

		/// <summary>
		/// 글자 모양
		/// </summary>
		[ResultHtmlItem("글자 모양", WpGroup.Shape, WpInGradeType.TwoOrThree)]
		CharShape = 11,

		/// <summary>
		/// 문단 정렬
		/// </summary>
		[ResultHtmlItem("문단 정렬", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		ParagraphAlign = 12,

		/// <summary>
		/// 문단 첫 글자 장식
		/// </summary>
		[ResultHtmlItem("문단 첫 글자 장식", WpGroup.Shape, WpInGradeType.OneOrTwo)]
		FirstChar = 13,

		/// <summary>
		/// 문단 번호
		/// </summary>
		[ResultHtmlItem("문단 번호", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		NumberHeadingType = 14,

		/// <summary>
		/// 글머리표
		/// </summary>
		[ResultHtmlItem("글머리표", WpGroup.Shape, WpInGradeType.TwoOrThree)]
		BulletHeadingType = 15,

		/// <summary>
		/// 스타일
		/// </summary>
		[ResultHtmlItem("스타일", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		Style = 16,

		/// <summary>
		/// 머리말
		/// </summary>
		[ResultHtmlItem("머리말", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		Header = 17,

		/// <summary>
		/// 꼬리말
		/// </summary>
		[ResultHtmlItem("꼬리말", WpGroup.Shape, WpInGradeType.OneOrTwo)]
		Footer = 18,

		/// <summary>
		/// 쪽 번호
		/// </summary>
		[ResultHtmlItem("쪽 번호", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
		PageNum = 19,

		/// <summary>
		/// 표
		/// </summary>
		[ResultHtmlItem("표", WpGroup.Table, WpInGradeType.OneOrTwoOrThree)]
		Table = 20,

		/// <summary>
		/// 블록 계산식
		/// </summary>
		[ResultHtmlItem("블록 계산식", WpGroup.Table, WpInGradeType.OneOnly)]
		BlockFormula = 21,

		/// <summary>
		/// 캡션
		/// </summary>
		[ResultHtmlItem("캡션", WpGroup.Table, WpInGradeType.OneOnly)]
		TableCaption = 22,

		/// <summary>
		/// 차트
		/// </summary>
		[ResultHtmlItem("차트", WpGroup.Chart, WpInGradeType.OneOnly)]
		Chart = 23
	}

	/// <summary>
	/// 워드프로세서 그룹
	/// </summary>
	public enum WpGroup
	{
		/// <summary>
		/// 입력
		/// </summary>
		[Description("입력")]
		Input = 0,

		/// <summary>
		/// 모양
		/// </summary>
		[Description("모양")]
		Shape = 1,

		/// <summary>
		/// 표
		/// </summary>
		[Description("표")]
		Table = 2,

		/// <summary>
		/// 차트
		/// </summary>
		[Description("차트")]
		Chart = 3
	}

	public enum WpInGradeType
	{
		OneOnly,
		TwoOnly,
		OneOrTwo,
		OneOrTwoOrThree,
		TwoOrThree
	}

	/// <summary>
	/// 업로드 종류에 대한 열거체
	/// </summary>
	public enum UploadTypes
	{
		/// <summary>
		/// 게시판에 첨부되는 파일 1
		/// </summary>
		[UploadTypesAttribute("/App_Data/Board_AttachFileName1")]
		Board_AttachFileName1 = 0,

		/// <summary>
		/// 게시판에 첨부되는 파일 2
		/// </summary>
		[UploadTypesAttribute("/App_Data/Board_AttachFileName2")]
		Board_AttachFileName2 = 1,

		/// <summary>
		/// 상품 옵션 상세
		/// </summary>
		[UploadTypesAttribute("/App_Data/GoodCartOptionDetail_ImageName")]
		GoodCartOptionDetail_ImageName = 2,

		/// <summary>
		/// 첨부파일
		/// </summary>
		[UploadTypesAttribute("/App_Data/Memo_FileName")]
		Memo_FileName = 3,

		/// <summary>
		/// HWP 원본 파일
		/// </summary>
		[UploadTypesAttribute("/App_Data/WpLogInfo_HwpNameSrc")]
		WpLogInfo_HwpNameSrc = 4,

		/// <summary>
		/// HWP 결과 파일
		/// </summary>
		[UploadTypesAttribute("/App_Data/WpLogInfo_HwpNameDest")]
		WpLogInfo_HwpNameDest = 5,

		/// <summary>
		/// 게시글 내용
		/// </summary>
		[UploadTypesAttribute("/PublicData/Board_Content")]
		Board_Content = 6,

		/// <summary>
		/// 게시판의 타이틀 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/BoardType_TitleImage")]
		BoardType_TitleImage = 7,

		/// <summary>
		/// 이벤트의 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/Event_ImageName")]
		Event_ImageName = 8,

		/// <summary>
		/// 시험 설정의 상단 로고
		/// </summary>
		[UploadTypesAttribute("/PublicData/ExamConfig_TopLogoImageName")]
		ExamConfig_TopLogoImageName = 9,

		/// <summary>
		/// 디자인 설정의 로고
		/// </summary>
		[UploadTypesAttribute("/PublicData/DesignLayout_LogoImageName")]
		DesignLayout_LogoImageName = 10,

		/// <summary>
		/// 디자인 설정의 상단 로고
		/// </summary>
		[UploadTypesAttribute("/PublicData/DesignLayout_TopLogoImageName")]
		DesignLayout_TopLogoImageName = 11,

		/// <summary>
		/// 디자인 설정의 하단 로고
		/// </summary>
		[UploadTypesAttribute("/PublicData/DesignLayout_BottomLogoImageName")]
		DesignLayout_BottomLogoImageName = 12,

		/// <summary>
		/// 디자인 설정의 하단 카피라이트
		/// </summary>
		[UploadTypesAttribute("/PublicData/DesignLayout_BottomCopyrightImageName")]
		DesignLayout_BottomCopyrightImageName = 13,

		/// <summary>
		/// 시험 본문
		/// </summary>
		[UploadTypesAttribute("/PublicData/Exam_Content")]
		Exam_Content = 14,

		/// <summary>
		/// FAQ 답변
		/// </summary>
		[UploadTypesAttribute("/PublicData/Faq_Answer")]
		Faq_Answer = 15,

		/// <summary>
		/// 상품 설명
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_Description")]
		Good_Description = 16,

		/// <summary>
		/// 상품 리스트 크기 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageNamePreview")]
		Good_ImageNamePreview = 17,

		/// <summary>
		/// 상품 본문 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageNameMain")]
		Good_ImageNameMain = 18,

		/// <summary>
		/// 상품 추가 이미지 1
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageName1")]
		Good_ImageName1 = 19,

		/// <summary>
		/// 상품 추가 이미지 2
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageName2")]
		Good_ImageName2 = 20,

		/// <summary>
		/// 상품 추가 이미지 3
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageName3")]
		Good_ImageName3 = 21,

		/// <summary>
		/// 상품 추가 이미지 4
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageName4")]
		Good_ImageName4 = 22,

		/// <summary>
		/// 상품 추가 이미지 5
		/// </summary>
		[UploadTypesAttribute("/PublicData/Good_ImageName5")]
		Good_ImageName5 = 23,

		/// <summary>
		/// 상품 첨부 파일 1
		/// </summary>
		[UploadTypesAttribute("/App_Data/Good_AttachFileName1")]
		Good_AttachFileName1 = 24,

		/// <summary>
		/// 상품 첨부 파일 2
		/// </summary>
		[UploadTypesAttribute("/App_Data/Good_AttachFileName2")]
		Good_AttachFileName2 = 25,

		/// <summary>
		/// 옵션 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/GoodOrderDetailOption_ImageName")]
		GoodOrderDetailOption_ImageName = 26,

		/// <summary>
		/// 회원 캐릭터 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/MemberCharacter_ImageName")]
		MemberCharacter_ImageName = 27,

		/// <summary>
		/// 예약 설정의 상단 로고
		/// </summary>
		[UploadTypesAttribute("/PublicData/ReservationConfig_TopLogoImageName")]
		ReservationConfig_TopLogoImageName = 28,

		/// <summary>
		/// 예약 설정의 목록에서 리스트 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/ReservationConfig_ListImageName")]
		ReservationConfig_ListImageName = 29,

		/// <summary>
		/// 예약 좌석의 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/ReservationTable_TableImageName")]
		ReservationTable_TableImageName = 30,

		/// <summary>
		/// 예약 좌석의 배치도
		/// </summary>
		[UploadTypesAttribute("/PublicData/ReservationTable_MapImageName")]
		ReservationTable_MapImageName = 31,

		/// <summary>
		/// 예약 차단의 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/ReservationTableBlock_ImageName")]
		ReservationTableBlock_ImageName = 32,

		/// <summary>
		/// 리사이징 추가 셋팅의 이미지 없음 이미지
		/// </summary>
		[UploadTypesAttribute("/PublicData/ResizeImageConfig_NoImageName")]
		ResizeImageConfig_NoImageName = 33,

		/// <summary>
		/// 임시 공간
		/// </summary>
		[UploadTypesAttribute("/PublicData/Temp")]
		Temp = 34
	}

	/// <summary>
	/// 판정 보고서의 상태 정보
	/// </summary>
	public enum StateInfo
	{
		[Description("업로드중")]
		Uploading = 1,

		[Description("업로드됨")]
		Uploaded = 2,

		[Description("채점중")]
		Checking = 3,

		[Description("성공")]
		Success = 4,

		[Description("에러")]
		Error = 5
	}
}
