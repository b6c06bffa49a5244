/*
 * Keeps the first N parts of a separated text and joins them with a new joiner, optionally turning
 * each part to lower or upper case. Empty text gives the fallback text in values[1] and unset text
 * gives "". A missing separator, count or joiner gives null.
 */
using System;

namespace COMMUNITYconverters
{
    //#####################################################################################
    //#####################################################################################
    public class ReturnXElements : System.Windows.Data.IMultiValueConverter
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
            //  1 FallbackText
            //  2 CharacterSeparator
            //  3 InputIndex
            //  4 InputSeparator
            //  5 CaseFormat

            if (values[0] == System.Windows.DependencyProperty.UnsetValue)
            {
                return "";
            }

            if (string.IsNullOrEmpty(values[2]?.ToString())
               || string.IsNullOrEmpty(values[3]?.ToString())
               || string.IsNullOrEmpty(values[4]?.ToString())
            )
            {
                return null;
            }


            string outputValue = "";

            string fullText = (string)values[0];
            string returnText = (string)values[1];
            string separator = (string)values[2];
            // The count must be an integer string; otherwise int.Parse throws.
            int itemCount = int.Parse((string)values[3]);

            string joiner = (string)values[4];

            string caseFormat;
            try
            {
                caseFormat = values[5].ToString();
            }
            catch
            {
                // Without a case format, each part keeps its case.
                caseFormat = null;
            }


            if (string.IsNullOrEmpty(fullText))
            {
                outputValue = returnText;
            }
            else
            {
                char[] separatorSplitter = separator.ToCharArray();
                // Each separator character splits on its own and empty parts are kept, so "a;;b"
                // gives "a", "" and "b".
                string[] linesArray = fullText.Split(separatorSplitter);
                int counter = 0;
                foreach (string line in linesArray)
                {

                    string lineText = line;
                    
                    // Only the exact strings "All lowercase" and "All uppercase" change the case.
                    switch (caseFormat)
                    {
                        case "All lowercase":
                            lineText = lineText.ToLower();
                            break;
                        case "All uppercase":
                            lineText = lineText.ToUpper();
                            break;
                    }


                    counter = counter + 1;
                    if (counter == 1)
                    {
                        outputValue = lineText;
                    }
                    else
                    {
                        outputValue = outputValue + joiner + lineText;
                    }

                    // Joining stops once the count is reached: "a;b;c" with ";", a count of 2 and
                    // the joiner ", " gives "a, b". A count of 0, a negative count or one above
                    // the number of parts joins all parts.
                    if (counter == itemCount)
                    {
                        return outputValue;
                    }
                }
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
