/*
 * Shows values[0] as text for a WPF multi-binding, or the fallback in values[1] when the text is
 * null or empty. A non-empty value can have its line breaks flattened, when values[3] is "yes" in
 * any case. It is then formatted by values[2] with the same rules as TextFormat. The fallback is
 * returned exactly as supplied, without flattening or formatting.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class UseValueOrFallbackWithFormat : IMultiValueConverter
    {
        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset source gives "" at once, and the fallback is not used.
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return "";
            }
            string value;
            try
            {
                // A null source gives a null value here, which selects the fallback below.
                value = values[0]?.ToString();
            }
            catch
            {
                return "";
            }
            string fallback;
            try
            {
                // An unset or non-string fallback fails the cast and becomes "". A null fallback
                // stays null and would be returned as null.
                fallback = (string)values[1];
            }
            catch
            {
                fallback = "";
            }
            string format;
            try
            {
                format = (string)values[2];
            }
            catch
            {
                format = "";

            }
            string sRemoveNewLineCharacters;
            try
            {
                sRemoveNewLineCharacters = (string)values[3];
                // Upper-casing makes "Yes" and "yes" match below. A null flag throws here and ends
                // up as "".
                sRemoveNewLineCharacters = sRemoveNewLineCharacters.ToUpper();
            }
            catch
            {
                sRemoveNewLineCharacters = "";
            }

            if (string.IsNullOrEmpty(value))
            {
                value = fallback;
            }
            else
            {
                if (sRemoveNewLineCharacters == "YES")
                {
                    // \n and \r are replaced one at a time, so a CRLF pair becomes two spaces.
                    value = value.Replace("\n", " ");
                    value = value.Replace("\r", " ");
                }

                switch (format)
                {
                    case "All lowercase":
                        value = value.ToLower();
                        break;
                    case "All uppercase":
                        value = value.ToUpper();
                        break;
                    case "0":
                        // For example, "12,7" gives "12" and "3.99" gives "3".
                        value = value.Split('.', ',')[0];
                        break;
                    // "0.0" keeps one decimal, e.g. "7" becomes "7.0" and "3,75" becomes "3.7".
                    // The value is truncated, not rounded.
                    case "0.0":
                        switch (value.Length)
                        {
                            case 0:
                                value = "0.0";
                                break;
                            case 1:
                                value = value + ".0";
                                break;
                            default:
                                value = value.Replace(",", ".");
                                break;
                        }
                        value = value.IndexOf('.') < 0 ? value + ".0" : value.Left(value.IndexOf('.') + 2);
                        break;
                }

            }

            return value;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The first source receives the value unchanged and the others are left alone.
            return new object[] { value, Binding.DoNothing };
        }
    }


}
