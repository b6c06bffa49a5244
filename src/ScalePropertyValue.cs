/*
 * Rescales one stored theme property when the designer's reference size changes. values[0] is
 * "type;value;oldSize" and values[1] is the new size as a boxed double. The value is multiplied by
 * the new size over the old size, part by part for comma lists, and returned as a string with a
 * dot decimal separator. Bad input gives "", as does any type not handled below.
 */
using System;

namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class ScalePropertyValue : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            //  0 InputValue
            //  1 DesignerNewValue
            //#####################################################################################
            if (
                string.IsNullOrEmpty(values[0] as string)
                || string.IsNullOrEmpty(values[1]?.ToString())
            )
            {
                return "";
            }

            // values[0] has passed the check above as a non-empty string; any other type counted
            // as missing and returned "".
            string[] myConstruct = ((string)values[0]).Split(';');

            string propertyType;
            string propertyValue;
            double designerOldValue;
            double designerNewValue;
            try
            {
                propertyType = myConstruct[0];
                propertyValue = myConstruct[1];
                // The old size is parsed invariantly and the new size must be a boxed double. A
                // descriptor with fewer than three segments, a bad number or another type returns
                // "". Segments after the third are ignored.
                designerOldValue = double.Parse(myConstruct[2], System.Globalization.NumberFormatInfo.InvariantInfo);
                designerNewValue = (double)values[1];
            }
            catch
            {
                return "";
            }


            double outputValue;
            string absoluteValue;

            double scaleX;
            double scaleY;

            double designerAxis_ToSurface;





            outputValue = 0;
            scaleX = 0;
            scaleY = 0;
            absoluteValue = "";


            try
            {
                // A value that is not a single invariant number, such as a comma list, is read as
                // 0; the list types parse their own parts.
                outputValue = double.Parse(propertyValue, System.Globalization.NumberFormatInfo.InvariantInfo);
            }
            catch
            {
                outputValue = 0;
            }


            switch (propertyType)
            {

                case "X":
                case "W":
                case "HorizontalSpacing":

                    try
                    {
                        // An old size of 0 gives an infinite ratio, because double division does
                        // not throw.
                        scaleX = designerNewValue / designerOldValue;
                    }
                    catch
                    {
                        scaleX = 0;
                    }
                    
                    // For example "X;100;1280" with a new size of 1920 is scaled by 1.5 to "150".
                    outputValue = scaleX * outputValue;
                    
                    absoluteValue = outputValue.ToString();
                    absoluteValue = absoluteValue.Replace(",", ".");

                    break;



                case "Y":
                case "H":
                case "V":
                case "EffectShadowDepth":
                case "VerticalSpacing":

                    try
                    {
                        scaleY = designerNewValue / designerOldValue;
                    }
                    catch
                    {
                        scaleY = 0;
                    }
                    
                    outputValue = scaleY * outputValue;

                    absoluteValue = outputValue.ToString();
                    absoluteValue = absoluteValue.Replace(",", ".");

                    break;



                case "FontSize":

                    try
                    {
                        // The value over the old size times the new size equals applying the
                        // ratio, so "FontSize;24;720" at 1080 gives "36".
                        designerAxis_ToSurface = outputValue / designerOldValue;
                        outputValue = designerNewValue  * designerAxis_ToSurface;
                    }
                    catch
                    {
                        outputValue = 0;
                    }

                    absoluteValue = outputValue.ToString();
                    absoluteValue = absoluteValue.Replace(",", ".");

                    break;



                case "Designer_TextListView_FontSize":

                    try
                    {
                        // This type scales by the new size over the old size, like the horizontal
                        // values.
                        scaleX = designerNewValue / designerOldValue;
                    }
                    catch
                    {
                        scaleX = 0;
                    }

                    outputValue = scaleX * outputValue;
                    absoluteValue = outputValue.ToString();
                    absoluteValue = absoluteValue.Replace(",", ".");

                    break;



                case "CornerRadius":

                    try
                    {
                        scaleY = designerNewValue / designerOldValue;
                    }
                    catch
                    {
                        scaleY = 0;
                    }

                    string[] cornerOldValues = propertyValue.Split(',');
                    absoluteValue = "";
                    // Each comma part is scaled by the same ratio and the parts are joined again.
                    // A part that is not an invariant number makes double.Parse throw out of
                    // Convert.
                    foreach (string eachValue in cornerOldValues)
                    {
                        outputValue = double.Parse(eachValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                        outputValue = scaleY * outputValue;
                        string converted = outputValue.ToString();
                        converted = converted.Replace(",", ".");
                        if (absoluteValue == "")
                        {
                            absoluteValue = converted;
                        }
                        else
                        {
                            absoluteValue = absoluteValue + "," + converted;
                        }
                    }

                    break;



                case "BorderThickness":

                    try
                    {
                        scaleY = designerNewValue / designerOldValue;
                    }
                    catch
                    {
                        scaleY = 0;
                    }

                    //0 = left
                    //1 = top
                    //2 = right
                    //3 = bottom
                    string[] borderOldValues = propertyValue.Split(',');
                    absoluteValue = "";
                    // All four sides use the one ratio, so "1,2,1,2" scaled by 2 gives "2,4,2,4".
                    foreach (string eachValue in borderOldValues)
                    {
                        outputValue = double.Parse(eachValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                        outputValue = scaleY * outputValue;
                        string converted = outputValue.ToString();
                        converted = converted.Replace(",", ".");
                        if (absoluteValue == "")
                        {
                            absoluteValue = converted;
                        }
                        else
                        {
                            absoluteValue = absoluteValue + "," + converted;
                        }
                    }

                    break;



            }


            // An unhandled type falls through with the empty string set above.
            return absoluteValue;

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
    };

}
