/*
 * Shows a dialog that asks the user to prove they hold a printed book: they choose a book from a
 * list tied to the current series, type its ISBN and fill in one hidden word quoted from a given
 * page and line. The constructor builds a fixed table of SBookInfo entries, each pairing a series
 * and a book-type number with an ISBN and a list of Prev/Value/Next passages. On Load,
 * CPublisherXml.Series picks which book-type enum fills the combo box. Each selection change finds
 * the matching entry, picks one passage through GetIndex and stores the expected ISBN and word in
 * the Tag of the two text boxes. btnOk_Click checks the typed answers against those Tags through
 * IsValid and sets DialogResult.OK only when both match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JalbeZa;

using PrisaRio;
using MiraRa;

namespace CheckByBook
{
    public partial class frmCheckByBook : Form
    {
        /// <summary>
        /// Book choices for the WpElvilio2011_15 series. The Description text is what the combo box
        /// shows. The member's numeric value, implicitly 0, 1, 2 in declaration order, is what
        /// SBookInfo.BookType stores for the matching entry in _aInfo.
        /// </summary>
        enum BookTypeWpElvilio2011
        {
            [Description("2011년 1급")]
            _2011_1,
            [Description("2011년 2급")]
            _2011_2,
            [Description("2011년 3급")]
            _2011_3,
        }

        /// <summary>
        /// Each of these enums numbers its members from 0, so the same BookType number appears in
        /// several enums. For example, _2012_1 here and _2011_1_Hangul2002 below are both 0. For
        /// that reason the lookup in cboBookType_SelectedIndexChanged also matches on Series.
        /// </summary>
        enum BookTypeWpElvilio2012
        {
            [Description("2012년 1급")]
            _2012_1,
        }

        /// <summary>
        /// Five members, and the constructor adds exactly one SBookInfo for each under
        /// WpBrirovel2011_14. The blank line only groups the members visually and does not affect
        /// their values, which run from 0 to 4.
        /// </summary>
        enum BookTypeWpBrirovel2011
        {
            [Description("2011년 1급 한글2002")]
            _2011_1_Hangul2002,
            [Description("2011년 1급 한글2005")]
            _2011_1_Hangul2005,
            [Description("2011년 1급 한글2007")]
            _2011_1_Hangul2007,

            [Description("2011년 2급 한글2005")]
            _2011_2_Hangul2005,
            [Description("2011년 2급 한글2007")]
            _2011_2_Hangul2007
        }

        enum BookTypeWpBrirovel2012
        {
            [Description("2012년 1급 한글2005")]
            _2012_1_Hangul2005,
            [Description("2012년 1급 한글2007")]
            _2012_1_Hangul2007
        }

        enum BookTypeComhwalBrirovel2011
        {
            [Description("2011년 1급 오피스2003")]
            _2011_1_Office2003,
            [Description("2011년 2급 오피스2003")]
            _2011_2_Office2003,
        }

        /// <summary>
        /// A separate enum for the Office2007 books, because they belong to their own series value,
        /// ComhwalBrirovel2011_2007_17, and Load chooses one enum per series.
        /// </summary>
        enum BookTypeComhwalBrirovel2011_2007
        {
            [Description("2011년 1급 오피스2007")]
            _2011_1_Office2007,
            [Description("2011년 2급 오피스2007")]
            _2011_2_Office2007,
        }

        /// <summary>
        /// This enum and BookTypeComhwalElvilio2012 below have the same member names, values and
        /// descriptions. They are still distinct types, so each series case in Load binds its own
        /// type.
        /// </summary>
        enum BookTypeComhwalBrirovel2012
        {
            [Description("2012년 1급")]
            _2012_1,
            [Description("2012년 2급")]
            _2012_2,
        }

        enum BookTypeComhwalElvilio2012
        {
            [Description("2012년 1급")]
            _2012_1,
            [Description("2012년 2급")]
            _2012_2,
        }

        /// <summary>
        /// Fills _aInfo once per form instance, with 19 entries. Every member of the eight enums
        /// above has exactly one entry with the matching Series and BookType.
        /// cboBookType_SelectedIndexChanged uses First, which throws if no entry matches, so a new
        /// enum member needs its entry added here.
        /// </summary>
        public frmCheckByBook()
        {
            // Creates the designer controls. The list built below is only read later, from the
            // Load and selection handlers.
            InitializeComponent();

            _aInfo = new List<SBookInfo>();

            //wpgilbut2011
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                    BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2002,
                    ISBN = "978-89-7560-945-9",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(40,  1,  "\"용지 여백에 따라 쪽",               "테두리의",  "위치가\""),
                    GetPrevValueNext(56,  1,  "\"'글자 모양' 대화상자에서 글자 색이", "변경된",   " 것을\""),
                    GetPrevValueNext(72,  1,  " \"한자로 변환할 글자 뒤",             "여기서는",  "'가격'의\"")
                }
                }
            );

            // Each GetPrevValueNext row gives the page, the line, the words shown before the
            // blank, the hidden word and the words shown after. For example, the second row here
            // yields Prev "104쪽 1번째 줄: 표 안의", Value "내용이" and Next "두 줄로", because the leading
            // space of " 두 줄로" is trimmed.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                    BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2005,
                    ISBN = "978-89-7560-962-6",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(72,  1,  "한자로 변환할 글자 뒤,",  "여기서는",  "'가격'의"),
                    GetPrevValueNext(104,  1,  "표 안의",  "내용이",  " 두 줄로"),
                    GetPrevValueNext(134,  1,  "문제와 같이 '저는",  "각주가",  " 필요한"),
                    GetPrevValueNext(172,  1,  "\"그러나~\"",  "부분",  " 들여쓰기")
                }
                }
            );

            // This row list repeats rows from the previous Hangul2005 entry but with different
            // page numbers, such as 135 versus 134 and 186 versus 172. Because of this, each
            // BookType keeps its own passage list rather than sharing one.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                    BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2007,
                    ISBN = "978-89-7560-946-6",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(72,  1,  "한자로 변환할 글자 뒤,",  "여기서는",  " '가격'의"),
                    GetPrevValueNext(104,  1,  "표 안의",  "내용이",  " 두 줄로"),
                    GetPrevValueNext(135,  1,  "문제와 같이 '저는",  "각주가",  " 필요한"),
                    GetPrevValueNext(186,  1,  "이어서 문단에",  "대한",  " 스타일을")
                }
                }
            );

            // Quote marks and apostrophes inside Prev and Next, such as "같은 방법으로 '", are part of
            // the displayed text. Trim removes only leading and trailing whitespace, never those
            // characters.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                    BookType = (int)BookTypeWpBrirovel2011._2011_2_Hangul2005,
                    ISBN = "978-89-7560-963-3",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(60,  1,  "1번 문장에",            "밑줄",      " 속성"),
                    GetPrevValueNext(90,  1,  "이어서",               "문단에",    " 대한 스타일을"),
                    GetPrevValueNext(148,  1,  "행의",                "처음",       " 위치에서"),
                    GetPrevValueNext(163,  1,  "같은 방법으로 '",  "교육비",    "' 열의")
                }
                }
            );

            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                    BookType = (int)BookTypeWpBrirovel2011._2011_2_Hangul2007,
                    ISBN = "978-89-7560-947-3",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(76,  1,  "문단 첫 글자 장식",              "기능을",        " 이용해서는"),
                    GetPrevValueNext(90,  1,  "이제",                            "문단",          " 번호를"),
                    GetPrevValueNext(150,  1,  "행의 처음 위치에서",            "들여쓰기를",    " 하지"),
                    GetPrevValueNext(186,  1,  "'등록'을 '",                    "접수",          "'로")
                }
                }
            );

            //wpelvilio2011
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                    BookType = (int)BookTypeWpElvilio2011._2011_1,
                    ISBN = "978-89-01-11038-7",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("I-053",  1,  "글상자를",     "만들",          " 공간을"),
                    GetPrevValueNext("I-054",  1,  "문제지와",     "동일하게",    " 들여쓰기"),
                    GetPrevValueNext("I-083",  1,  "입력된",      "각주의",      " 내용을"),
                    GetPrevValueNext("I-124",  1,  "기본",          "차트가",     " 만들어진")
                }
                }
            );

            // Page and Line are typed object in GetPrevValueNext. So rows can pass int pages like
            // these or string pages such as "I-053" in the previous entry, and string.Format
            // writes either form into the Prev label unchanged.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                    BookType = (int)BookTypeWpElvilio2011._2011_2,
                    ISBN = "978-89-01-11597-9",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(28,  1,  "'스타일 목록'에서 '",   "아래",         "'를 선택하고"),
                    GetPrevValueNext(30,  1,  "표가",                   "만들어지면",   " 표 안에"),
                    GetPrevValueNext(38,  1,  "글머리표의",              "모양을",      " 변경하기"),
                    GetPrevValueNext(42,  1,  "문서에",                   "그림을",      " 삽입하기")
                }
                }
            );

            // Two rows in this list share a hidden word ("만들어지면") but on different pages. Only one
            // row is picked per selection, so duplicates across rows do not affect checking.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                    BookType = (int)BookTypeWpElvilio2011._2011_3,
                    ISBN = "978-89-01-11598-6",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(20,  1,  "글상자가",     "만들어지면",  " 글상자"),
                    GetPrevValueNext(23,  1,  "머리말",        "입력",        " 영역이"),
                    GetPrevValueNext(30,  1,  "표가",           "만들어지면",  " 표 안에"),
                    GetPrevValueNext(34,  1,  "대각선을",        "지정하기",   " 위해")
                }
                }
            );

            //comhwalgilbut2011
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_16,
                    BookType = (int)BookTypeComhwalBrirovel2011._2011_1_Office2003,
                    ISBN = "978-89-7560-964-0",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("1편 37",  "전문가의 조언 첫번째",  "\"1급에 어울리지 않게",               "내용",     "이 쉬워\""),
                    GetPrevValueNext("1편 43",  "1",                      "\"표시 ",                      "형식",     "의 '사용자 지정'\""),
                    GetPrevValueNext("1편 158", "전문가의 조언 첫번째",  "\"",                           "이름 지정", "에 대한 자세한 설명은\""),
                    GetPrevValueNext("1편 204", "1",                      "\"도형에 가려진",        "데이터",    "가 화면에 표시됩니다.\""),
                    GetPrevValueNext("1편 219", "1",                      "\"'판매자료입력' 폼이", "코드 창",    "에 표시됩니다.\""),
                    GetPrevValueNext("1편 234", "1",                      "\"워크시트의 ",                "Change",  " 이벤트에 기능 설정하기\""),
                    GetPrevValueNext("1편 262", "1",                      "\"[C5] 셀을 클릭한 후 ",    "수식 입력줄", "의 수식을 블록으로\""),
                    GetPrevValueNext("1편 305", "1",                      "\"차트의 ",             "제목",     "은 '정보처리과 성적표'로\""),
                    GetPrevValueNext("1편 379", "1",                      "\"그림과 같이 거래처명별로",           "그룹",    "을 작성하시오.\""),
                    GetPrevValueNext("1편 436", "1",                      "\"[표1]에서 근무팀별로",               "기본급",  "이 가장 큰 값과\"")
                }
                }
            );

            // Here Line is passed as a string, either "1" or a phrase such as "전문가의 조언 첫번째". The
            // string is placed where the line number goes in the "{1}번째 줄" part of the Prev label.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_16,
                    BookType = (int)BookTypeComhwalBrirovel2011._2011_2_Office2003,
                    ISBN = "978-89-7560-965-7",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("34",  "전문가의 조언 첫번째",  "\"마우스로 드래그하여", "열 너비",       "를 변경할 수도 있습니다.\""),
                    GetPrevValueNext("43",  "1",                      "\"숫자 ",            "서식 코드",   " 사용하기\""),
                    GetPrevValueNext("69",  "1",                      "\"퇴직금이 50,000원 이하인",         "조건",     "을 지정하기 위해\""),
                    GetPrevValueNext("80",  "1",                      "\"[E12] 셀의 ",            "채우기 핸들", "을 [G12] 셀까지 드래그하여\""),
                    GetPrevValueNext("110", "1",                      "\"나머지 셀에",         "수식",       "을 복사하기 위해\""),
                    GetPrevValueNext("148", "전문가의 조언 첫번째",  "\"",            "통합",       "에서 사용할 수 있는 함수로\""),
                    GetPrevValueNext("170", "1",                      "\"같은 방법으로 보조 Y(값) ",           "축 제목",  "도 세로 방향 '0'도로 지정하세요.\""),
                    GetPrevValueNext("198", "전문가의 조언 첫번째",  "\"선택할 수 있는",          "피벗 테이블",  "의 위치는 '새 워크시트'와\""),
                    GetPrevValueNext("237", "1",                      "\"[B2:J2] 영역의",           "바탕색",   "을 '연한 녹색'으로 채우는\""),
                    GetPrevValueNext("287", "전문가의 조언 첫번째",  "\"데이터 ",           "계열",     "에 표시된 값에 천\""),
                    GetPrevValueNext("295", "1",                      "\"[표1]의 '수출 내역' ",           "표",       "에서 다음과 같은 기능을\"")
                }
                }
            );

            //comhwalgilbut2011_2007
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17,
                    BookType = (int)BookTypeComhwalBrirovel2011_2007._2011_1_Office2007,
                    ISBN = "978-89-7560-966-4",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("1편 37",  "전문가의 조언 첫번째",   "\"1급에 어울리지 않게",         "내용",       "이 쉬워\""),
                    GetPrevValueNext("1편 42",  "전문가의 조언 첫번째",   "\"",           "미니 도구 모음", "은 워크시트에서\""),
                    GetPrevValueNext("1편 145", "전문가의 조언 첫번째",   "\"보고서 또는 ",          "서식",       "이 지정된 피벗\""),
                    GetPrevValueNext("1편 204", "1",                       "\"차트 제목을 입력하기 위해",           "차트",      "를 선택하고\""),
                    GetPrevValueNext("1편 228", "1",                       "\"UserForm_Click() ",           "프로시저",    "가 자동으로 표시됩니다.\""),
                    GetPrevValueNext("1편 235", "1",                       "\"워크시트의 ",          "Change",   " 이벤트에 기능 설정하기\""),
                    GetPrevValueNext("1편 254", "1",                       "\"필요한 ",           "필드",       "를 선택하는 '열 선택' 대화상자가\""),
                    GetPrevValueNext("1편 272", "1",                       "\"[C5] 셀을 클릭한 후 ",           "수식 입력줄",  "의 수식을 블록으로\""),
                    GetPrevValueNext("1편 361", "1",                       "\"로 끝나는 모든 ",   "데이터",     "를 추출하는 것이 아니라\""),
                    GetPrevValueNext("1편 396", "1",                       "\"범례를 ",           "아래쪽",      "에 표시하고 테두리를\"")
                }
                }
            );

            // Some hidden words contain an inner space, such as "채우기 핸들" or "피벗 테이블". IsValid runs
            // both the stored word and the typed text through the same CFindRep.RemoveWhiteSpace
            // call, so spacing is treated identically on both sides.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17,
                    BookType = (int)BookTypeComhwalBrirovel2011_2007._2011_2_Office2007,
                    ISBN = "978-89-7560-967-1",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("34",  "전문가의 조언 첫번째",    "\"열과 열 사이의 ",          "경계선",      "을 마우스로 드래그하여\""),
                    GetPrevValueNext("44",  "1",                       "\"숫자 ",           "서식 코드",  " 사용하기\""),
                    GetPrevValueNext("64",  "1",                       "\"퇴직금이 50,000원 이하인",         "조건",      "을 지정하기 위해\""),
                    GetPrevValueNext("76",  "1",                       "\"[E12] 셀의 ",           "채우기 핸들",  "을 [G12] 셀까지 드래그하여\""),
                    GetPrevValueNext("115", "1",                       "\"'부분합' ",          "대화상자",    "가 나타납니다.\""),
                    GetPrevValueNext("147", "전문가의 조언 첫번째",     "\"",           "통합",        "에서 사용할 수 있는 함수로\""),
                    GetPrevValueNext("175", "1",                       "\"보조 Y(값) ",          "축 제목",    "을 삽입하기 위해서\""),
                    GetPrevValueNext("211", "1",                       "\"작성된",              "피벗 테이블",  "의 임의의 셀을 클릭한 후\""),
                    GetPrevValueNext("299", "전문가의 조언 첫번째",     "현재",         "차트",        "에서 특정 데이터 계열을\""),
                    GetPrevValueNext("310", "전문가의 조언 첫번째",    "\"데이터 ",           "레이블",      "(값)에 천 단위 구분 기호를\""),
                    GetPrevValueNext("342", "1",                       "\"[표2]의 '신입사원 명단' ",           "표",      "를 이용하여 지시사항에 따라\"")
                }
                }
            );

            //comhwalelvilio2012
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalElvilio2012_18,
                    BookType = (int)BookTypeComhwalElvilio2012._2012_1,
                    ISBN = "978-89-01-12727-9",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("I-146",  "1",   "[데이터 표]", "대화상자", "의 행"),
                    GetPrevValueNext("I-160",  "1",    "하위", "수준", "을 숨기기"),
                    GetPrevValueNext("I-168",  "1",    "데이터", "영역", "밖에"),
                    GetPrevValueNext("I-244",  "1",    "계약면적[E3:E21]을", "평형", "환산하는"),
                    GetPrevValueNext("I-252",  "1",    "합계[H15:H39]에", "따라", "이해정도가"),
                    GetPrevValueNext("I-268",  "1",    "각", "지점별", "최대실적"),
                    GetPrevValueNext("I-278",  "1",    "연이자[I18:I40]를", "계산하는", "사용자"),
                    GetPrevValueNext("I-292",  "1",    "[표]1을", "이용하여", "다원명별로"),
                    GetPrevValueNext("I-308",  "1",    "[표5]의", "주문량", ", 재고량,"),
                    GetPrevValueNext("I-324",  "1",    "수량에", "따라", "비고를")
                }
                }
            );

            // Page strings may carry a part prefix such as "I-" or "II-", and Line varies between
            // "1" and "2" per row. Both are only displayed and never parsed.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalElvilio2012_18,
                    BookType = (int)BookTypeComhwalElvilio2012._2012_2,
                    ISBN = "978-89-01-12729-3",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("I-42",    "2",   "이름", "정의는", "셀의"),
                    GetPrevValueNext("I-55",    "1",   "필터는", "특정", "조건을"),
                    GetPrevValueNext("I-190",   "1",   "차트", "위치", "변경하기"),
                    GetPrevValueNext("II-7",    "2",   "계산식1'", "시트를", "열어서"),
                    GetPrevValueNext("II-22",   "2",   "의미 :", "인수가", "모두"),
                    GetPrevValueNext("II-34",   "2",   "의미 : 데이터베이스의", "필드", "에서"),
                    GetPrevValueNext("II-56",   "1",   "단추", "작성", "및"),
                    GetPrevValueNext("II-116",  "1",   "같은", "방법으로", "'배달량'"),
                    GetPrevValueNext("II-138",  "1",   "사과류의", "판매금액", "합계"),
                    GetPrevValueNext("II-157",  "1",   "지점명이", "'영등포'", "인")
                }
                }
            );

            //comhwalgilbut2012
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2012_19,
                    BookType = (int)BookTypeComhwalBrirovel2012._2012_1,
                    ISBN = "978-89-6618-208-4",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("1편 32",  "1",  "\"불러온 데이터는",            "표",          "형태로\""),
                    GetPrevValueNext("1편 64",  "1",  "\"'무작정따라하기'",          "시트",        "에서 [A4:H4] 영역을\""),
                    GetPrevValueNext("1편 96",  "1",  "\"개인별",                    "투자",        "성적의 평균 계산하기\""),
                    GetPrevValueNext("1편 153", "1",  "\"작성된",                    "피벗 테이블",  "에서 임의의 셀을 클릭한 후\""),
                    GetPrevValueNext("1편 177", "1",  "\"'해 찾기 모델' ",            "대화상자",    "가 나타납니다.\""),
                    GetPrevValueNext("1편 205", "1",  "\"18. ",                      "보조 축",      "을 지정해야 합니다.\""),
                    GetPrevValueNext("1편 231", "1",  "\"6. UserFrom_Click() ",       "프로시저",    "가 자동으로 표시됩니다.\""),
                    GetPrevValueNext("1편 256", "1",  "\"1. ",                         "감독위원",    "이 시험 시작을 알리면\""),
                    GetPrevValueNext("1편 276", "1",  "\"3.",                         "매크로",      "를 지정하기 위해\""),
                    GetPrevValueNext("1편 346", "1",  "\"③ 워크시트",                "활성화",      "프로시저\""),
                    GetPrevValueNext("1편 418", "1",  "\"6. [A12]",                  "셀",          "을 클릭하고, [A12:C18] 영역을\"")
                }
                }
            );

            // With 11 rows, GetIndex reduces its day-based number modulo 11 for this book, so the
            // chosen passage cycles through all 11 rows as the day changes.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.ComhwalBrirovel2012_19,
                    BookType = (int)BookTypeComhwalBrirovel2012._2012_2,
                    ISBN = "978-89-6618-209-1",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("32",  "1",    "\"2. '텍스트 마법사",           "3단계", "중 1단계' 대화상자에서\""),
                    GetPrevValueNext("64",  "1",    "\"퇴직금이 50,000원 이하인",     "조건",  "을 지정하기 위해\""),
                    GetPrevValueNext("109", "1",    "\"1. [표1]에서",                "검색지수",  "(B3:B12), 음란물지수(C3:C12),\""),
                    GetPrevValueNext("128", "1",    "\"아이콘이",                    "빠른 실행", " 도구 모음에 표시됩니다.\""),
                    GetPrevValueNext("161", "1",    "\"7. 마우스 포인터를",           "양식 단추", "로 이동시킨 후\""),
                    GetPrevValueNext("209", "1",    "\"모든 ",                      "계산 작업",   "을 수행하면\""),
                    GetPrevValueNext("264", "1",    "\"이익금의",                         "평균값",      "에 '1000 단위 구분 기호'를\""),
                    GetPrevValueNext("276", "1",    "\"임의의 셀을",                "클릭",        "한 후 매크로\""),
                    GetPrevValueNext("289", "1",    "\"시트에 대하여 다음의",          "지시사항",     "을 처리하시오.\""),
                    GetPrevValueNext("335", "1",    "\"[A3:H12] 영역을",            "블록",        "으로 지정한 후\""),
                    GetPrevValueNext("349", "1",    "\"작성된",                     "피벗 테이블",  "에서 값인 기본급의\"")
                }
                }
            );

            //comhwalwpgilbut2012
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2012_20,
                    BookType = (int)BookTypeWpBrirovel2012._2012_1_Hangul2005,
                    ISBN = "978-89-6618-204-6",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(40,   1,  "\"용지 여백에 따라 쪽",                  "테두리의",  "위치가\""),
                    GetPrevValueNext(56,   1,  "\"'글자 모양' 대화상자에서 글자 색이",    "변경",     "된 것을\""),
                    GetPrevValueNext(72,   1,  " \"한자로 변환할 글자 뒤",                 "여기서는",  "가격'의\""),
                    GetPrevValueNext(144,  1,  "\"메뉴의 [보기] → [",               "문단부호",   "]를 선택하여\""),
                    GetPrevValueNext(171,  1,  "\"\"조사결과~\"",                  "부분",      "들여쓰기\""),
                    GetPrevValueNext(192,  1,  "\"평균 행의 위쪽이",                                "이중 괘선",  "으로 지정되고,\""),
                    GetPrevValueNext(225,  1,  "\"2007년",                                 "세계경제",    "결산\""),
                    GetPrevValueNext(241,  1,  "\"국내 EDI",                                "도입현황",   " 및 개선방안\""),
                    GetPrevValueNext(273,  1,  "\"최근의",                                 "미국경제",    "동향\""),
                    GetPrevValueNext(299,  1,  "\"관광산업의",                             "발전",        "전망\"")
                }
                }
            );

            // The first four rows match the Hangul2005 entry above, and the later rows differ in
            // page and text. A user with the other edition sees a different page for most picks.
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpBrirovel2012_20,
                    BookType = (int)BookTypeWpBrirovel2012._2012_1_Hangul2007,
                    ISBN = "978-89-6618-205-3",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext(40,   1,  "\"용지 여백에 따라 쪽",                "테두리의",  "위치가\""),
                    GetPrevValueNext(56,   1,  "\"'글자 모양' 대화상자에서 글자 색이",    "변경",  "된 것을\""),
                    GetPrevValueNext(72,   1,  " \"한자로 변환할 글자 뒤",                 "여기서는",  "가격'의\""),
                    GetPrevValueNext(144,  1,  "\"메뉴의 [보기] → [",               "문단부호",    "]를 선택하여\""),
                    GetPrevValueNext(170,  1,  "\"화살표 방향으로",                    "드래그",      "하여 그림과 같이\""),
                    GetPrevValueNext(193,  1,  "\"'글자 모양' 대화상자에서 글꼴의",    "모양",  "과 속성을\""),
                    GetPrevValueNext(227,  1,  "\"2007년",                                 "세계경제",  "결산\""),
                    GetPrevValueNext(243,  1,  "\"국내 EDI",                                "도입현황",  " 및 개선방안\""),
                    GetPrevValueNext(275,  1,  "\"최근의",                                 "미국경제",    "동향\""),
                    GetPrevValueNext(301,  1,  "\"관광산업의",                             "발전",        "전망\"")
                }
                }
            );

            //comhwalwpelvilio2012
            _aInfo.Add(
                new SBookInfo
                {
                    Series = ComhwalWpSeriesKind.WpElvilio2012_21,
                    BookType = (int)BookTypeWpElvilio2012._2012_1,
                    ISBN = "978-89-01-12732-3",
                    aPrevValueNext = new List<SPrevValueNext>
                {
                    GetPrevValueNext("I-35",  2,  "문제지의 내용대로",             "문서를",  "입력하고"),
                    GetPrevValueNext("I-36",  2,  "시험 당일",                      "30분",     "전에는"),
                    GetPrevValueNext("I-61",  2,  "글상자를 만든",                 "다음에는", "글상자"),
                    GetPrevValueNext("I-73",  5,  "스타일이 만들어져",             "적용된",    "결과를"),
                    GetPrevValueNext("I-81",  7,  "각주를 삽입할",                 "위치에",     "커서를"),
                    GetPrevValueNext("I-94",  1,  "표가 만들어지면 문제지를",       "참고하여",   "표 안에"),
                    GetPrevValueNext("I-107", 2,  "평균 행에 셀 배경색을",           "채우기",     "위해 "),
                    GetPrevValueNext("I-116", 1,  "캡션을",                         "오른쪽으로", "정렬시키기"),
                    GetPrevValueNext("I-129", 2,  "문서의 빈 공간을",                "클릭하여",   "차트가"),
                    GetPrevValueNext("I-146", 1,  "입력된 꼬리말을",                "영역",       "지정한 후")
                }
                }
            );
        }

        /// <summary>
        /// Chooses the book list from CPublisherXml.Series and binds it to cboBookType. Binding is
        /// what lets selection changes run cboBookType_SelectedIndexChanged, which fills the
        /// question fields.
        /// </summary>
        private void frmCheckByBook_Load(object sender, EventArgs e)
        {
            // Stays null when the series has no case below.
            List<CEnumValueNameDescription> aEnumValueNameDescription = null;

            // Each case maps one ComhwalWpSeriesKind value to the enum whose members have entries
            // under that same Series in _aInfo. The two must agree, or the lookup on selection
            // finds nothing.
            switch (CPublisherXml.Series)
            {
                case ComhwalWpSeriesKind.WpBrirovel2011_14:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpBrirovel2011));
                    break;
                case ComhwalWpSeriesKind.WpElvilio2011_15:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpElvilio2011));
                    break;

                case ComhwalWpSeriesKind.ComhwalBrirovel2011_16:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2011));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2011_2007));
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2012_18:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalElvilio2012));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2012_19:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2012));
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2012_20:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpBrirovel2012));
                    break;
                case ComhwalWpSeriesKind.WpElvilio2012_21:
                    aEnumValueNameDescription = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpElvilio2012));
                    break;
                // A series with no book list shows a notice that the program needs an update and
                // then closes the form. Execution still continues to the binding below with a null
                // list.
                default:
                    // The discard ignores which button closed the message box, because the form
                    // closes either way.
                    var _ = MessageBox.Show("현재 프로그램은 인증을 위해 업데이트가 필요합니다.", "알림");
                    Close();
                    break;
            }

            // The list items are CEnumValueNameDescription objects. With the members set below,
            // the combo shows each enum Description, and cboBookType_SelectedIndexChanged reads
            // the numeric value back from the selected item.
            cboBookType.DataSource = aEnumValueNameDescription;
            cboBookType.DisplayMember = "Description";
            cboBookType.ValueMember = "Value";
        }

        /// <summary>
        /// Built in the constructor and only read afterwards. It holds one SBookInfo per series and
        /// book-type pair.
        /// </summary>
        List<SBookInfo> _aInfo;
        /// <summary>
        /// Rebuilds the question for the chosen book and resets both answers. It must run before
        /// btnOk_Click, because IsValid reads the expected answers from the Tags set here.
        /// </summary>
        private void cboBookType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item is the bound CEnumValueNameDescription, and its ValueInt32 is
            // compared with SBookInfo.BookType.
            int nBookType = ((CEnumValueNameDescription)cboBookType.SelectedItem).ValueInt32;

            // Both fields must match because BookType numbers repeat across enums. For example,
            // under WpElvilio2011_15 a value of 1 selects the entry with ISBN "978-89-01-11597-9",
            // not the Brirovel Hangul2005 one.
            SBookInfo bookInfo = _aInfo.First(bi => bi.Series == CPublisherXml.Series && bi.BookType == nBookType);

            // The chosen row depends on the current day and GetIndex's added value, not on the
            // selection, so reselecting the same book on the same day shows the same passage.
            int n = GetIndex(bookInfo.aPrevValueNext.Count);
            SPrevValueNext pwn = bookInfo.aPrevValueNext.ElementAt(n);

            // The box is reset to the common "978-" prefix so the user types the rest. The full
            // expected ISBN goes into Tag for IsValid.
            txtISBN.Text = "978-";
            txtISBN.Tag = bookInfo.ISBN;

            lblPrev.Text = pwn.Prev;
            // Clearing the text prevents an answer typed for a previous book from carrying over.
            // The expected word is kept in Tag rather than shown.
            txtValue.Text = "";
            txtValue.Tag = pwn.Value;
            lblNext.Text = pwn.Next;
        }

        /// <summary>
        /// Validates both answers. On failure it reports the first mismatch and focuses the control
        /// it names. On success it sets DialogResult to OK, which closes a form shown with
        /// ShowDialog.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string sErrMsg;
            Control ctlErrControl;
            // IsValid checks the ISBN first, so a wrong ISBN is reported even if the word is also
            // wrong.
            if (!IsValid(out sErrMsg, out ctlErrControl))
            {
                var _ = MessageBox.Show(sErrMsg, "알림");
                // The focused control is txtISBN or txtValue, whichever IsValid named for the
                // failed check.
                ctlErrControl.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel and makes it the form's
        /// CancelButton. The explicit Close ends the dialog in both the modal and non-modal case.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        // 각 과정(책)별로 인증에 사용할 정보
        struct SBookInfo
        {
            /// <summary>
            /// Matched against CPublisherXml.Series when looking up an entry.
            /// </summary>
            public ComhwalWpSeriesKind Series;
            public int         BookType; // Series가 동일해도 동일한 책을 사용하지 않을 수 있으므로 선언함.
            /// <summary>
            /// Stored with hyphens. IsValid removes them before comparing, so "978-89-7560-945-9"
            /// is compared as "9788975609459".
            /// </summary>
            public string      ISBN;
            /// <summary>
            /// GetIndex takes this list's Count as a modulus, so it must not be empty. Every entry
            /// built in the constructor has between 3 and 11 rows.
            /// </summary>
            public List<SPrevValueNext> aPrevValueNext;
        }

        /// <summary>
        /// One quiz passage: Prev and Next are shown in lblPrev and lblNext around the blank, and
        /// Value is the word the user must type into txtValue.
        /// </summary>
        struct SPrevValueNext
        {
            public string Prev;
            public string Value;
            public string Next;
        }

        /// <summary>
        /// Turns the day of the year plus the first element of
        /// CFile.GetSystemHardDiskVolumeSerial() into a row index below Count. For example, day 40
        /// plus an added value of 7 gives 47, and 47 % 4 = 3 selects the fourth of four rows. The
        /// added value means two machines can see different rows on the same day.
        /// </summary>
        int GetIndex(int Count)
        {
            // 결과가 00:00:00 ~ 23:59:59까지 변하도라고 설자 : Prev, Value, Next가 서로 독립적으로 변해야 더 강력한 인증이기 때문
            int nDayOfYear = DateTime.Now.DayOfYear + CFile.GetSystemHardDiskVolumeSerial()[0];

            // For a non-negative sum the result lies in 0 to Count-1, which is the index range
            // that ElementAt accepts in the caller.
            int n = nDayOfYear % Count;
            return n;
        }

        /// <summary>
        /// Builds one passage row. Page and Line are accepted as object so callers can pass either
        /// ints or strings, and string.Format converts each with ToString.
        /// </summary>
        SPrevValueNext GetPrevValueNext(object Page, object Line, string Prev, string Value, string Next)
        {
            return new SPrevValueNext
            {
                Prev = string.Format("{0}쪽 {1}번째 줄: {2}", Page, Line, Prev).Trim(), // 약간(띄어쓰기) 헷갈리도록
                Value = Value.Trim(),
                Next = Next.Trim()
            };
        }

        /// <summary>
        /// Compares the typed ISBN and word with the values stored in the Tags by
        /// cboBookType_SelectedIndexChanged. It returns false at the first mismatch with a message
        /// and the control to focus, or returns true with an empty message and null control.
        /// </summary>
        bool IsValid(out string ErrMsgIs, out Control ErrControlIs)
        {
            // Out parameters must be assigned on every path. These defaults are what a successful
            // check returns.
            ErrMsgIs = "";
            ErrControlIs = null;

            string s;
            // Only hyphens and outer whitespace are dropped before the comparison. For example, a
            // typed "978-89-7560-945-9 " and the stored ISBN both become "9788975609459".
            s = ((string)txtISBN.Tag).Replace("-", "").Trim();
            string sInputIsbn = txtISBN.Text.Replace("-", "").Trim();

            // The comparison is exact and ordinal, so every digit must match.
            if (s != sInputIsbn)
            {
                ErrMsgIs = "ISBN이 틀립니다.";
                ErrControlIs = txtISBN;
                return false;
            }

            // Both sides pass through the same whitespace removal, so differences in spacing
            // around or inside the word do not cause a mismatch. Any other difference in
            // characters does.
            string sValue = CFindRep.RemoveWhiteSpace((string)txtValue.Tag);
            string sInputValue = CFindRep.RemoveWhiteSpace(txtValue.Text);

            if (sValue != sInputValue)
            {
                ErrMsgIs = "빈 칸의 값이 틀립니다.";
                ErrControlIs = txtValue;
                return false;
            }

            // Reached only when both the ISBN and the hidden word match.
            return true;
        }
    }
}
