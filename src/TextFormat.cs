/*
 * Applies the named format in values[1] to the text of values[0] for a WPF multi-binding. It
 * supports lower case, upper case, "0" for the integer part, and "0.0" for one truncated decimal.
 * An unrecognised or null format leaves the text unchanged. A null first value comes back as null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class TextFormat : IMultiValueConverter
    {
        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unset source gives an empty string, not null.
            if (values[0]==DependencyProperty.UnsetValue)
            {
                return "";
            }
            string value;
            try
            {
                value = values[0].ToString();
            }
            catch
            {
                // A null values[0] lands here, and null is what the converter then returns.
                value = null;
            }
            string format;
            try
            {
                format = (string)values[1];
            }
            catch
            {
                format = null;
            }
            
            if (string.IsNullOrEmpty(value) == false)
            {
                switch (format)
                {
                    case "All lowercase":
                        value = value.ToLower();
                        break;
                    case "All uppercase":
                        value = value.ToUpper();
                        break;
                    case "0":
                        // Text is cut at the first dot or comma: "12,7" gives "12" and "3.99"
                        // gives "3".
                        value = value.Split('.', ',')[0];
                        break;
                    case "0.0":
                        // A one-character value such as "7" becomes "7.0". Longer values get
                        // commas turned into dots, so "3,14" becomes "3.14". The line after the
                        // switch then keeps one digit after the first dot, giving "3.1", or
                        // appends ".0" when there is no dot, so "12" gives "12.0".
                        switch(value.Length)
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
            return new object[] { value, Binding.DoNothing };
        }
    }
}
