/*
 * Turns a size value into a padding string "left,top,right,bottom" for text items. One unit is a
 * tenth of the value. Left and right are 3 units, top is 0.75 and bottom is 1.25, so 20 gives
 * "6,1.5,6,2.5". Null, unset or empty input gives the fixed default "2,0.75,2,1.25".
 */
using System;

namespace COMMUNITYconverters
{
    //#####################################################################################
    //#####################################################################################
    public class TextItemPadding : System.Windows.Data.IValueConverter
    {

        //============================================================
        public object Convert(
            object value
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {

            string textItemPadding = "";

            if(value == null || value == System.Windows.DependencyProperty.UnsetValue || string.IsNullOrEmpty(value.ToString()))
            { 
                textItemPadding = "2,0.75,2,1.25";            
            }
            else
            {
                // The value's text is parsed with the current culture; text that is not a number
                // throws.
                double paddingUnit = (double.Parse(value.ToString())) * 0.1;


                double paddingLeft = 3 * paddingUnit;
                double paddingRight = 3 * paddingUnit;
                double paddingTop = 0.75 * paddingUnit;
                double paddingBottom = 1.25 * paddingUnit;


                string paddingValueLeft = paddingLeft.ToString();
                string paddingValueRight = paddingRight.ToString();
                string paddingValueTop = paddingTop.ToString();
                string paddingValueBottom = paddingBottom.ToString();

                // Commas from the current culture become dots, so the four parts stay separable by
                // commas.
                paddingValueLeft = paddingValueLeft.Replace(",", ".");
                paddingValueRight = paddingValueRight.Replace(",", ".");
                paddingValueTop = paddingValueTop.Replace(",", ".");
                paddingValueBottom = paddingValueBottom.Replace(",", ".");


                textItemPadding = paddingValueLeft + "," + paddingValueTop + "," + paddingValueRight + "," + paddingValueBottom;



            }








		        return textItemPadding;
        }








        //============================================================
        public object ConvertBack(
            object value
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            // Converting back is not supported; DoNothing leaves the source unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }
    }

}
