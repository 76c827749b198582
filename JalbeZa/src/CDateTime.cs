using System;
using Microsoft.VisualBasic;

namespace JalbeZa
{
    public class CDateTime
    {
        /// <summary>
        /// Date1부터 Date2까지 Interval 단위로 센 차이 (VB의 DateDiff와 같다)
        /// </summary>
        public static long DateDiff(DateInterval Interval, DateTime Date1, DateTime Date2)
        {
            return DateAndTime.DateDiff(Interval, Date1, Date2);
        }
    }
}
