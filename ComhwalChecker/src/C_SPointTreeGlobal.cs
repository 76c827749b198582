namespace ComhwalChecker
{
    // 데이터베이스 종류
    public enum DBTypes
    {
        Excel = 0,
        Access = 1
    }

    // SPointTree 관련 글로벌 정보
    public struct SPointTreeGlobal
    {
        public int SeriesSeq;                       // 세부 종류 번호 (PT1, PT2 등의 숫자 만 사용)
        public int DBType;                          // 0 : 엑셀 기반 시퀀스, 1 : 엑세스 기반 시퀀스
        public string Grade;                        // PT1, PT2, PT3, PT4, ERP, CarWash, Boost
        public string Type;                         // 버전 확인을 위한 기반 DB이름
        public string DisplayName;                  // 표시이름
        public string PathFileOri;                  // 원본파일경로 (확인용)
        public string AppVersion;                   // 기반 DB 엑셀버전
        public int ExcelVersion;                    // MS Office 엑셀버전
        public int AccessVersion;                   // MS Office 엑세스버전
        public string OfficeVersionName;            // MS Office 버전 이름
        public string HomeFriend;                   // 홈피의 베스트 품명
        public string QuestionUrl;                  // 질문 주소
        public bool EnableObjection;                // 이의신청 여부 (true : 이의신청 가능, false : 이의신청 불가능)
    }
}
