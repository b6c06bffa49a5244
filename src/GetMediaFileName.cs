/*
 * Turns a semicolon-separated media descriptor in values[0] into a local file path, using the
 * selected platform and game for name lookups. The descriptor is "type;file;fallback;folder".
 * "FileName" asks Functions.ReturnFileName for a .png file and its fallback, and uses the fallback
 * when the first file is missing. "OpacityMaskFileName" and "ForegroundImageFileName" join the
 * folder and the fallback segment directly. An unknown type, a short descriptor or bad input gives
 * an empty string.
 */
using System;

namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class GetMediaFileName : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            //  0 FileNameValue
            //  1 SelectedPlatform
            //  2 SelectedGame
            //  3 ThemePath

            string mediaType = "";
            string firstSegment_FileName = "";
            string secondSegment_FileName = "";
            string thirdSegment_FileName = "";
            string selectedPlatform = "";
            string selectedGame = "";
            string themePath = "";

           
            #region COPY THIS FOR REGULAR LISTITEM VIEWS

            try
            {
                // A null values[0] throws here and the catch below returns "". A descriptor with
                // fewer than four segments ends the same way.
                if (string.IsNullOrEmpty(values[0].ToString()))
                {
                    return "";
                }

                //------------------------------------------------
                string[] myConstruct = ((string)values[0]).Split(';');
                //------------------------------------------------
                //  0 mediaType : // FileName
                //  1 firstSegment : // file
                //  2 secondSegment : // fallback file
                //  3 thirdSegment : // folder
                //------------------------------------------------


                mediaType              = myConstruct[0];
                firstSegment_FileName  = myConstruct[1];
                secondSegment_FileName = myConstruct[2];
                thirdSegment_FileName  = myConstruct[3];


                // Platform and game must be strings, or the cast fails and the result is "". They
                // are scrubbed of invalid characters before they are used in file names.
                selectedPlatform = Functions.ScrubInvalidCharactersFromString((string)values[1]);
                selectedGame     = Functions.ScrubInvalidCharactersFromString((string)values[2]);


                themePath = (string)values[3];
            }
            catch
            {
                return "";
            }

            #endregion COPY THIS FOR REGULAR LISTITEM VIEWS



            //############################################################
            switch (mediaType)
            {

                //------------------------------------------------
                case "FileName":

                    string ext = ".png";


                    // The fallback is built first, from the second segment, with the same folder,
                    // platform, game and .png extension as the main file.
                    string fallbackFileName = Functions.ReturnFileName( thirdSegment_FileName, "", selectedPlatform, selectedGame, secondSegment_FileName, ext);
                    fallbackFileName = Functions.ConvertUriToLocal( fallbackFileName);


                    firstSegment_FileName = Functions.ReturnFileName( thirdSegment_FileName, "", selectedPlatform, selectedGame, firstSegment_FileName, ext);
                    firstSegment_FileName = Functions.ConvertUriToLocal( firstSegment_FileName);


                    // The fallback replaces the main file only when both names are non-empty and
                    // the main file is missing. The fallback's own existence is not checked.
                    if (firstSegment_FileName != "" && fallbackFileName != "" && !System.IO.File.Exists(firstSegment_FileName))
                    {
                        firstSegment_FileName = fallbackFileName;
                    }
                    break;



                    //------------------------------------------------
                case "OpacityMaskFileName":

                    // Masks and foreground images use the second segment as the file name under
                    // the folder, with no extension added and no existence check.
                    firstSegment_FileName = thirdSegment_FileName + "/" + secondSegment_FileName;
                    firstSegment_FileName = Functions.ConvertUriToLocal( firstSegment_FileName);

                    break;



                    //------------------------------------------------
                case "ForegroundImageFileName":
                    firstSegment_FileName = thirdSegment_FileName + "/" + secondSegment_FileName;
                    firstSegment_FileName = Functions.ConvertUriToLocal( firstSegment_FileName);

                    break;


                default:
                    // An unknown media type gives an empty path.
                    firstSegment_FileName = "";
                    break;

            }

            return firstSegment_FileName;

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
