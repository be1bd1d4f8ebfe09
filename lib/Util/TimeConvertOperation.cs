/*
 * Splits a seconds count given as text into whole hours, whole minutes and the remaining seconds,
 * kept in shared static properties until the next call.
 */
using System;

namespace Util
{
    /// <summary>
    /// 运行时间换算：秒 → 时、分、秒
    /// </summary>
    public static class TimeConvertOperation
    {
        public static int Hours { get; private set; }
        public static int Minutes { get; private set; }
        public static double Seconds { get; private set; }

        public static void getDate(string seconds)
        {
            // "3725.5" gives 1 h, (125.5 / 60) → 2 min, and 5.5 s, keeping the fraction.
            double total = Convert.ToDouble(seconds);
            Hours = (int)(total / 3600);
            Minutes = (int)(total % 3600 / 60);
            Seconds = total % 60;
        }
    }
}
