using System;

namespace JalbeZa
{
    public class CLang
    {
        /// <summary>
        /// Min 이상 Max 이하이면 true
        /// </summary>
        public static bool Between<T>(T Value, T Min, T Max) where T : IComparable<T>
        {
            return Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0;
        }
    }
}
