/*
 * Converts the current battery state into a short string for a WPF multi-binding, with values[1]
 * choosing the format. Functions.GetBatteryStatus supplies a status code: "0" on battery, "1"
 * plugged in and not charging, "2" charging, or "" when no battery is found.
 * Functions.GetBatteryPercentage supplies the charge level. For the bucket formats, the status
 * code is followed by a three-digit bucket number. For "Percentage", the status is dropped and the
 * plain percent is returned. ConvertBack passes the value back to the first source and
 * Binding.DoNothing to the second.
 */
using COMMUNITYconverters;
using System;
using System.Globalization;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class BatteryStatus : IMultiValueConverter
    {
        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null, unset or empty format gives null.
            if (string.IsNullOrEmpty(values[1] as string))
            {
                return null;
            }

            string sReturnValue = "";
            // The cast cannot fail here, because the check above has already proved values[1] is a
            // non-empty string.
            string sBatteryFormatType = (string)values[1];

            // An empty status means there is no system battery, or its charge status is unknown.
            // In that case the whole result is "", not null.
            string c_sBatteryStatus = Functions.GetBatteryStatus();
            // GetBatteryPercentage calls GetBatteryStatus again, and it yields 0 when no battery
            // is present.
            int int_iBatteryPercent = Functions.GetBatteryPercentage();
            if (c_sBatteryStatus != "")
            {
                // This stays "" for an unrecognised format or a percent outside 0–100. Then only
                // the status code comes back; for example, format "3" while plugged in gives just
                // "1".
                string sBatteryPercentAdjusted = "";
                switch (sBatteryFormatType)         // Specific format based upon the battery percent (25% increments for the 4 battery format, 20% increments for the 5 battery format, or 10% increments for the 10 battery format.
                {
                    // Four buckets, each with an inclusive lower bound. For example, 60 percent
                    // falls in 50–74 and gives "003", while exactly 100 lands in the last bucket
                    // because its upper bound is inclusive.
                    case "4":
                        if (int_iBatteryPercent >= 0 && int_iBatteryPercent < 25)
                        {
                            sBatteryPercentAdjusted = "001";
                        }
                        else
                        {
                            if (int_iBatteryPercent >= 25 && int_iBatteryPercent < 50)
                            {
                                sBatteryPercentAdjusted = "002";
                            }
                            else
                            {
                                if (int_iBatteryPercent >= 50 && int_iBatteryPercent < 75)
                                {
                                    sBatteryPercentAdjusted = "003";
                                }
                                else
                                {
                                    if (int_iBatteryPercent >= 75 && int_iBatteryPercent <= 100)
                                    {
                                        sBatteryPercentAdjusted = "004";
                                    }
                                }
                            }
                        }
                        break;
                    // Five buckets. For example, 45 percent falls in 40–59 and gives "003", and 19
                    // percent gives "001".
                    case "5":
                        if (int_iBatteryPercent >= 0 && int_iBatteryPercent < 20)
                        {
                            sBatteryPercentAdjusted = "001";
                        }
                        else
                        {
                            if (int_iBatteryPercent >= 20 && int_iBatteryPercent < 40)
                            {
                                sBatteryPercentAdjusted = "002";
                            }
                            else
                            {
                                if (int_iBatteryPercent >= 40 && int_iBatteryPercent < 60)
                                {
                                    sBatteryPercentAdjusted = "003";
                                }
                                else
                                {
                                    if (int_iBatteryPercent >= 60 && int_iBatteryPercent < 80)
                                    {
                                        sBatteryPercentAdjusted = "004";
                                    }
                                    else
                                    {
                                        if (int_iBatteryPercent >= 80 && int_iBatteryPercent <= 100)
                                        {
                                            sBatteryPercentAdjusted = "005";
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Ten buckets. For example, 9 percent gives "001", 95 gives "010", and 100
                    // also gives "010".
                    case "10":
                        if (int_iBatteryPercent >= 0 && int_iBatteryPercent < 10)
                        {
                            sBatteryPercentAdjusted = "001";
                        }
                        else
                        {
                            if (int_iBatteryPercent >= 10 && int_iBatteryPercent < 20)
                            {
                                sBatteryPercentAdjusted = "002";
                            }
                            else
                            {
                                if (int_iBatteryPercent >= 20 && int_iBatteryPercent < 30)
                                {
                                    sBatteryPercentAdjusted = "003";
                                }
                                else
                                {
                                    if (int_iBatteryPercent >= 30 && int_iBatteryPercent < 40)
                                    {
                                        sBatteryPercentAdjusted = "004";
                                    }
                                    else
                                    {
                                        if (int_iBatteryPercent >= 40 && int_iBatteryPercent < 50)
                                        {
                                            sBatteryPercentAdjusted = "005";
                                        }
                                        else
                                        {
                                            if (int_iBatteryPercent >= 50 && int_iBatteryPercent < 60)
                                            {
                                                sBatteryPercentAdjusted = "006";
                                            }
                                            else
                                            {
                                                if (int_iBatteryPercent >= 60 && int_iBatteryPercent < 70)
                                                {
                                                    sBatteryPercentAdjusted = "007";
                                                }
                                                else
                                                {
                                                    if (int_iBatteryPercent >= 70 && int_iBatteryPercent < 80)
                                                    {
                                                        sBatteryPercentAdjusted = "008";
                                                    }
                                                    else
                                                    {
                                                        if (int_iBatteryPercent >= 80 && int_iBatteryPercent < 90)
                                                        {
                                                            sBatteryPercentAdjusted = "009";
                                                        }
                                                        else
                                                        {
                                                            if (int_iBatteryPercent >= 90 && int_iBatteryPercent <= 100)
                                                            {
                                                                sBatteryPercentAdjusted = "010";
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // For example, a reading of 87 returns "87%" with no status prefix.
                    case "Percentage":
                        c_sBatteryStatus = "";                                  // Discard this so we won't be incorporating the power line status images.
                        sBatteryPercentAdjusted = int_iBatteryPercent.ToString() + "%";
                        break;
                }
                // The status digit comes first, then the bucket. Charging at 80 percent with
                // format "4" gives "2" + "004" = "2004".
                sReturnValue = c_sBatteryStatus + sBatteryPercentAdjusted;
            }

            return sReturnValue;
        }
        /// <summary>
        /// Nothing is converted back: the first source receives the value unchanged and the second
        /// is left alone.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing };
        }

    }

}
