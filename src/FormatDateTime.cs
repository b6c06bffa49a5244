/*
 * Reformats a date/time string from values[0] with the format string in values[1], parsing and
 * formatting with the invariant culture. The special format "hhtick" gives the 12-hour hour
 * followed by a suffix of tenths that grows with each 12-minute band of the hour. Empty inputs,
 * non-string values and dates that cannot be parsed all give an empty string.
 */
using System;

namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class FormatDateTime : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            //  0 TimeValue
            //  1 TimeFormat

            if (
                string.IsNullOrEmpty(values[0]?.ToString())
                || string.IsNullOrEmpty(values[1]?.ToString())
            )
            {
                return "";
            }

            string outputValue = "";

            bool forHourTickRate = false;

            try
            {
                // Both values must be strings; otherwise the casts throw and the catch returns "".
                string inputValue = (string)values[0];
                string timeFormat = (string)values[1];

                if (timeFormat == "hhtick")
                {
                    // "hh" is the zero-padded 12-hour hour, so 14:50 formats as "02".
                    timeFormat = "hh";
                    forHourTickRate = true;
                }

                DateTime myDateTime = DateTime.Parse(inputValue, System.Globalization.DateTimeFormatInfo.InvariantInfo);
                outputValue = myDateTime.ToString(timeFormat, System.Globalization.DateTimeFormatInfo.InvariantInfo);

                if (forHourTickRate)
                {
                    string hourTickHandMover = "";
                    // Minutes come from the same parsed value, so they always fall in 0 to 59 and
                    // exactly one branch below applies.
                    int minValue = int.Parse(myDateTime.ToString("mm", System.Globalization.DateTimeFormatInfo.InvariantInfo));

                    // Each 12-minute band adds one tenth: 0-11 adds nothing, 12-23 adds ".1",
                    // 24-35 ".2", 36-47 ".3" and 48-59 ".4". So 14:50 gives "02.4".
                    if (minValue >= 0 && minValue < 12)
                    {
                        hourTickHandMover = "";
                    }
                    else
                    {
                        if (minValue >= 12 && minValue < 24)
                        {
                            hourTickHandMover = ".1";
                        }
                        else
                        {
                            if (minValue >= 24 && minValue < 36)
                            {
                                hourTickHandMover = ".2";
                            }
                            else
                            {
                                if (minValue >= 36 && minValue < 48)
                                {
                                    hourTickHandMover = ".3";
                                }
                                else
                                {
                                    if (minValue >= 48 && minValue < 60)
                                    {
                                        hourTickHandMover = ".4";
                                    }
                                }
                            }
                        }
                    }
                    outputValue += hourTickHandMover;
                }
            }
            catch
            {
                return "";
            }
            return outputValue;

        }








        //============================================================
        public object[] ConvertBack(
            object value
            , System.Type[] targetTypes
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            // One-way only: the value is passed back for the first source and the second is left
            // untouched.
            return new object[] {
                value
                , System.Windows.Data.Binding.DoNothing
            };
        }
    }

}
