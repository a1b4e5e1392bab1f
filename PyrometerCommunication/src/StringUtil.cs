/*
 * String helpers that parse numbers and dates independently of culture and format dates in
 * round-trip form.
 */
using System;
using System.Globalization;

namespace PyrometerCommunication
{
    public static class StringUtil
    {
        /// <summary>
        /// All commas become periods before invariant parsing, so "1,5" gives 1.5 but "1.234,5"
        /// throws FormatException.
        /// </summary>
        public static double ToDouble(this String s)
        {
            return Double.Parse(s.Replace(",", "."), CultureInfo.InvariantCulture); ;
        }

        public static double ParseInvariantly(String s)
        {
            return Double.Parse(s.Replace(",", "."), CultureInfo.InvariantCulture); 
        }


        /// <summary>
        /// RoundtripKind keeps the Kind encoded in the text, which matches the "O" format that
        /// Serialize writes.
        /// </summary>
        public static DateTime ToDateTime(this String s)
        {
            return DateTime.Parse(s,
                CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind);
        }

        public static String Serialize(this DateTime time)
        {
            return time.ToString("O");
        }
    }
}
