/*
 * Converts text to a brush value for a single WPF binding, using the same colour-or-gradient
 * format as Functions.ConvertTextToBrush. The results differ by input: a single colour returns the
 * input object unchanged, empty input returns the string "Transparent", and only the gradient form
 * builds a LinearGradientBrush. ConvertBack never writes back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace COMMUNITYconverters
{
    public class TextToBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string defaultValue = "Transparent";
            Brush myBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(defaultValue));
            NumberStyles styles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands; // <-- Accept . as well as , (comma) in terms of numbers
            CultureInfo cultures = new CultureInfo("en-US");                                    // <-- use en-US for localization purposes - english to parse, not the user currency or other settings.

            if (string.IsNullOrEmpty(value?.ToString()))
            {
                // A null or empty value gives the string "Transparent", not a brush.
                return defaultValue;
            }

            // A non-empty value that is not a string fails this cast with InvalidCastException.
            string[] values = ((string)value).Split(':');

            // With no ':' present, the original text, such as "Red" or "#FF00FF00", is returned as
            // is rather than parsed into a brush.
            if (values.GetUpperBound(0) == 0)
            {
                return value;
            }
            else if(values.GetUpperBound(0) > 0)
            {
                LinearGradientBrush linearGradient = new LinearGradientBrush();
                // A letter other than "H" or "V" keeps the brush's default diagonal direction.
                switch (values[0])
                {
                    case "H":
                        linearGradient.StartPoint = new Point(0, 0);
                        linearGradient.EndPoint = new Point(1, 0);
                        break;
                    case "V":
                        linearGradient.StartPoint = new Point(0, 0);
                        linearGradient.EndPoint = new Point(0, 1);
                        break;
                }
                GradientStop gradientStop;
                gradientStop = new GradientStop();
                // The gradient form needs nine ':'-separated fields, and a shorter list throws
                // IndexOutOfRangeException. Commas are turned into dots, so "0,25" and "0.25" both
                // read as 0.25.
                gradientStop.Offset = double.Parse(values[1].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[2]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[3].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[4]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[5].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[6]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[7].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[8]);
                linearGradient.GradientStops.Add(gradientStop);


                return linearGradient;
            }

            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source untouched, so edits to the target never flow
            // back.
            return Binding.DoNothing;
        }
    }
}
