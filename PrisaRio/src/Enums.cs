/*
 * Declares the enums shared by the sites, services and client programs. The [Description] texts
 * are the labels that CReflection.GetAllEnumValueNameDescription returns with each value; members
 * without one fall back to their names. The explicit numbers are what int conversions produce and
 * read back, so changing one changes the value that is stored or passed for that member, even
 * where members are declared out of numeric order.
 */
using System;
using System.ComponentModel;

namespace PrisaRio
{
    /// <summary>
    /// The values skip from 2 to 11. Only 1, 2 and 11 to 13 are named, so a cast from any other int
    /// gives an unnamed value.
    /// </summary>
    public enum ClientAppType
    {
        [Description("타자 연습")]
        Taja = 1,
        [Description("한자 퀴즈")]
        ExamHanja = 2,
        [Description("컴활 채점")]
        Comhwal = 11,
        [Description("워드 채점")]
        Wp = 12,
        [Description("컴활 워드 채점")]
        ComhwalWp = 13,
    }

    /// <summary>
    /// These are cast to int when passed on, as (int)CPublisherXml.Series in the MiraRa example. A
    /// cast from an int with no member, such as the 99 the CheckByBook test writes into
    /// Publisher.xml, still succeeds and gives an unnamed value.
    /// </summary>
    public enum ComhwalWpSeriesKind
    {
        ComhwalTestInternet_1 = 1,
        WpBrirovel2011_14 = 14,
        WpElvilio2011_15 = 15,
        ComhwalBrirovel2011_16 = 16,
        ComhwalBrirovel2011_2007_17 = 17,
        ComhwalElvilio2012_18 = 18,
        ComhwalBrirovel2012_19 = 19,
        WpBrirovel2012_20 = 20,
        WpElvilio2012_21 = 21,
    }

    /// <summary>
    /// This enum has no Description attributes, so GetAllEnumValueNameDescription labels its
    /// members with their field names.
    /// </summary>
    public enum CopyImgSrcTypes
    {
        CopyStartsWithHttp = 0,
        MoveStartsWithUserFiles = 1,
        CopyStartsWithUserFiles = 2,
        MoveAllImgSrc = 3,
        CopyAllImgSrc = 4,
    }

    public enum ExamAction
    {
        [Description("모든 문제")]
        All = 1,
        [Description("틀렸거나 아슬했던 문제")]
        Uncertain = 2,
        [Description("풀다 만 문제")]
        ContinueToNext = 3,
    }

    public enum ExamCategoryComhwal
    {
        [Description("컴퓨터 일반")]
        Computer = 1,
        [Description("스프레드시트 일반")]
        Spreadsheet = 2,
        [Description("데이터베이스 일반")]
        Database = 3,
    }

    public enum ExamCategoryEnglish
    {
        [Description("Level - Easy")]
        Easy = 1,
        [Description("Level - Normal")]
        Normal = 2,
        [Description("Level - Hard")]
        Hard = 3,
    }

    public enum ExamCategoryWp
    {
        [Description("워드프로세서 용어 및 기능")]
        WordProcessor = 1,
        [Description("PC 운영 체제")]
        OperatingSystem = 2,
        [Description("PC 기본 상식")]
        CommonSense = 3,
    }

    public enum ExamPaperType
    {
        [Description("4지선답형")]
        Classic = 1,
        [Description("한자")]
        Hanja = 2,
        [Description("한자부수")]
        HanjaPart = 3,
        [Description("컴활")]
        Comhwal = 4,
        [Description("워드")]
        Wp = 5,
        /// <summary>
        /// 101 stands apart from 1 to 5 and matches the English value in ExamType and
        /// ExamTypeClassic.
        /// </summary>
        [Description("영어")]
        English = 101,
    }

    /// <summary>
    /// Declared out of numeric order, and that order is the order the reflection helper returns. It
    /// holds every member of ExamTypeHanja and ExamTypeClassic with the same numbers and labels, so
    /// a value converts between these enums through int.
    /// </summary>
    public enum ExamType
    {
        [Description("한자 보고 음 맞추기")]
        HanjaSoundByWord = 1,
        [Description("한자 보고 훈음 맞추기")]
        HanjaMeaningAndSoundByWord = 4,
        [Description("한자 보고 부수 맞추기")]
        HanjaPartByWord = 8,
        [Description("훈음 보고 한자 맞추기")]
        HanjaWordByMeaningAndSound = 5,
        [Description("한자 보고 구성자 맞추기")]
        HanjaComponentByWord = 7,
        [Description("훈음 보고 구성자 맞추기")]
        HanjaComponentByMeaningAndSound = 6,
        [Description("음 보고 한자 맞추기")]
        HanjaWordBySound = 2,
        [Description("뜻 보고 한자 맞추기")]
        HanjaWordByMeaning = 3,
        [Description("컴활")]
        ComhwalClassic = 9,
        [Description("워드")]
        WpClassic = 10,
        [Description("영어")]
        English = 101,
    }

    /// <summary>
    /// These numbers equal the matching ExamType members, so a cast through int keeps the meaning.
    /// </summary>
    public enum ExamTypeClassic
    {
        [Description("컴활")]
        ComhwalClassic = 9,
        [Description("워드")]
        WpClassic = 10,
        [Description("영어")]
        English = 101,
    }

    /// <summary>
    /// These numbers are ExamType's 1 to 8 in the same declared order.
    /// </summary>
    public enum ExamTypeHanja
    {
        [Description("한자 보고 음 맞추기")]
        HanjaSoundByWord = 1,
        [Description("한자 보고 훈음 맞추기")]
        HanjaMeaningAndSoundByWord = 4,
        [Description("한자 보고 부수 맞추기")]
        HanjaPartByWord = 8,
        [Description("훈음 보고 한자 맞추기")]
        HanjaWordByMeaningAndSound = 5,
        [Description("한자 보고 구성자 맞추기")]
        HanjaComponentByWord = 7,
        [Description("훈음 보고 구성자 맞추기")]
        HanjaComponentByMeaningAndSound = 6,
        [Description("음 보고 한자 맞추기")]
        HanjaWordBySound = 2,
        [Description("뜻 보고 한자 맞추기")]
        HanjaWordByMeaning = 3,
    }
}
