/*
 * String helpers used by Functions. Left and Right take characters from either end of a string,
 * and KeyValue extracts the text between "key<" and the next "/>".
 */
using System;

namespace COMMUNITYconverters
{
    public static class StringExtensions
    {
        /// <summary>
        /// A negative length is treated as positive, so Left("ABCDE", -2) gives "AB". A length past
        /// the end returns the whole string, and null or empty is returned unchanged.
        /// </summary>
        public static string Left(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            maxLength = Math.Abs(maxLength);

            return (value.Length > maxLength
                       ? value.Substring(0, maxLength)
                       : value);
        }
        public static string Right(this string str, int length)
        {
            // This returns the last length characters. A length that is negative or greater than
            // the string's length throws ArgumentOutOfRangeException.
            return str.Substring(str.Length - length, length);
        }

        /// <summary>
        /// For example, "Name&lt;Zelda/&gt;".KeyValue("Name") gives "Zelda". A missing key or
        /// missing "/&gt;" gives "", while null or empty input is returned unchanged.
        /// </summary>
        public static string KeyValue(this string str, string key)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            string sNewString = "";

            try
            {
                int iWordStartPosition = 0;
                int iWordEndPosition = 0;
                string seekTerm = key + "<";

                iWordStartPosition = str.IndexOf(seekTerm, iWordStartPosition);
                if (iWordStartPosition != -1)
                {
                    iWordStartPosition += seekTerm.Length;
                    iWordEndPosition = str.IndexOf(@"/>", iWordStartPosition);
                    if (iWordEndPosition != -1)
                    {
                        int iWordLength = iWordEndPosition - iWordStartPosition;
                        if (iWordLength != -1)
                        {
                            sNewString = str.Substring(iWordStartPosition, iWordLength);
                        }
                    }
                }
            }
            catch
            {
                sNewString = "";
            }

            str = sNewString;

            return str;
        }
    }
}
