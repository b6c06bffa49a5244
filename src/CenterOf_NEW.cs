/*
 * Computes the center coordinate of an element for a multi-binding: the position in values[0] plus
 * the half size in values[1], returned as a string with a dot as decimal separator. An input that
 * is missing or not a boxed double is read as 0.
 */
namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class CenterOf_NEW : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            //  0 Position
            //  1 HalfSize

            string outputValue;

            double position = 0;
            try
            {
                // The unboxing cast works only for a boxed double. An int, string, null or
                // DependencyProperty.UnsetValue throws, and the catch puts 0 in its place.
                position = (double)values[0];
            }
            catch
            {
                position = 0;
            }

            double halfSize = 0;
            try
            {
                halfSize = (double)values[1];
            }
            catch
            {
                halfSize = 0;
            }

            try
            {
                double centerValue = position;

                // Adds the half size; e.g. 100 and 40 give 140. Zero or negative sizes leave the
                // position unchanged.
                if (halfSize > 0)
                {
                    centerValue = centerValue + halfSize;
                }

                outputValue = centerValue.ToString();
                // ToString uses the current culture, so in a culture with a comma decimal
                // separator "140,5" is turned into "140.5" here.
                outputValue = outputValue.Replace(",", ".");

            }
            catch
            {
                outputValue = "0";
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
            // Only one-way use is supported: the value goes back unchanged for the first source,
            // and Binding.DoNothing leaves the second source alone.
            return new object[] {
                value
                , System.Windows.Data.Binding.DoNothing
            };
        }


    }

}
