using System;
using System.Text.RegularExpressions;

namespace JalbeZa
{
    public class CFindRep
    {
        /// <summary>
        /// 모든 공백 문자(띄어쓰기, 탭, 줄바꿈)를 없앤다.
        /// </summary>
        public static string RemoveWhiteSpace(string Value)
        {
            return Regex.Replace(Value, @"\s", "");
        }

        /// <summary>
        /// 정수로 바꿀 수 없는 값(null, 빈 문자열, 문자)이면 0을 리턴한다.
        /// </summary>
        public static int IfNotNumberThen0(object Value)
        {
            int Number;
            return int.TryParse(Convert.ToString(Value), out Number) ? Number : 0;
        }

        /// <summary>
        /// "1.2.3.4" 형식의 버전이나 IP 주소를 크기 순서가 유지되는 하나의 숫자로 바꾼다.
        /// 각 부분은 16비트씩 차지하고, 빠진 부분이나 숫자가 아닌 부분은 0이다.
        /// </summary>
        public static long GetNumberFromVersionInfo(string VersionInfo)
        {
            string[] aPart = VersionInfo.Trim().Split('.');
            long Number = 0;
            for (int i = 0; i < 4; i++)
            {
                Number = (Number << 16) + (i < aPart.Length ? IfNotNumberThen0(aPart[i]) : 0);
            }
            return Number;
        }
    }
}
