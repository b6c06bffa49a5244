/*
 * Picks one entry from a separated list by item index and turns it into a .png path under a theme
 * folder. The entry is trimmed and cut at its first "/". An empty entry or a missing file is
 * replaced by ThemePath/FallbackFileName when a fallback name is given. Unset text or an index
 * past ListItemTotal gives "". A missing separator, total, index or theme path gives null.
 */
using System;

namespace COMMUNITYconverters
{
    //#####################################################################################
    //#####################################################################################
    public class ReturnElementXImagePath : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {


            //  0 FullText
            //  1 InputSeparator
            //  2 ListItemTotal
            //  3 ListItemIndex
            //  4 ThemePath
            //  5 FallbackFileName

            if (values[0] == System.Windows.DependencyProperty.UnsetValue)
            {
                return "";
            }

            if (string.IsNullOrEmpty(values[1]?.ToString())
                || string.IsNullOrEmpty(values[2]?.ToString())
                || string.IsNullOrEmpty(values[3]?.ToString())
                || string.IsNullOrEmpty(values[4]?.ToString())
            )
            {
                return null;
            }

            string outputValue = "";

            string fullText = (string)values[0];
            string separatorValue = (string)values[1];
            string counterTotalAgg = (string)values[2]; //total
            string counterIndexAgg = (string)values[3]; //index
            string themePath = (string)values[4];
            string fallbackFileName = (string)values[5];

            // Total and index are strings parsed with the current culture; text that is not
            // numeric throws.
            int counterTotal = int.Parse(counterTotalAgg);
            int counterIndex = int.Parse(counterIndexAgg);


            // Each character of the separator splits on its own, so "; " splits on both the
            // semicolon and the space.
            char[] separatorSplitter = separatorValue.ToCharArray();

            
            string fallbackPath = themePath + "/" + fallbackFileName;


            // The index is checked against ListItemTotal, not against the number of split parts: a
            // total of 3 with index 3 gives "".
            if (counterIndex > counterTotal - 1)
            {
                return "";
            }


            if (string.IsNullOrEmpty(fullText))
            {
                if (!string.IsNullOrEmpty(fallbackFileName))
                {
                    return fallbackPath;
                }
                return "";
            }







            string[] linesArray = fullText.Split(separatorSplitter);

            int counterTotalLowerBound = linesArray.GetLowerBound(0);
            int counterTotalUpperBound = linesArray.GetUpperBound(0);

            // An index within the total but beyond the split parts, or a negative one, leaves the
            // entry empty so the fallback applies.
            if(counterIndex >= counterTotalLowerBound && counterIndex <= counterTotalUpperBound)
            {
                outputValue = linesArray[counterIndex].Trim();
                // Anything from the first "/" on is cut off, e.g. "Arcade /x" becomes "Arcade".
                int commentIndex = outputValue.IndexOf("/");
                if (commentIndex != -1)
                {
                    outputValue = StringExtensions.Left(outputValue, commentIndex).Trim();
                }
            }
            
            if (string.IsNullOrEmpty(outputValue))
            {
                if (!string.IsNullOrEmpty(fallbackFileName))
                {
                    outputValue = fallbackPath;
                }
            }
            else
            {
                // A found entry "Arcade" becomes "<themePath>/Arcade.png".
                outputValue = themePath + "/" + outputValue + ".png";
            }

            try
            {
                outputValue = Functions.ConvertUriToLocal(outputValue);
                if (!System.IO.File.Exists(outputValue))
                { 
                    if (!string.IsNullOrEmpty(fallbackFileName))
                    {
                        // The fallback path is used as built, without ConvertUriToLocal and
                        // without an existence check.
                        outputValue = fallbackPath;
                    }
                }

            }
            catch
            {
                // Any exception from the conversion or the file check gives an empty path.
                outputValue = "";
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
            return new object[] {
                value
                , System.Windows.Data.Binding.DoNothing
            };
        }
    }

}
