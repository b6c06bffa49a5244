/*
 * Builds the path of a media file from a search folder and name, and falls back to a second folder
 * and name when that file does not exist. The image format may first reshape the search name into
 * a rating-like form. Either name gets the media group suffix when it has no image or video
 * extension. Each candidate passes through Functions.ConvertUriToLocal before
 * System.IO.File.Exists decides. The result is the existing search path, the existing fallback
 * path or null, and it is "" when the search or fallback name is unset.
 */
namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class FileFallbackWithSearch : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            // ---------------------------------------

            //  0 SearchFileFolder:    Platforms/
            //  1 SearchFileName:      3DO
            //  2 FallbackFileFolder:  Platforms
            //  3 FallbackFileName:    Blank
            //  4 ImageFormat:         4.3
            //  5 MediaGroup:          _3D_Box_Front
            //  6 SelectedGame

            if (values[1] == System.Windows.DependencyProperty.UnsetValue)
            {
                // An unset search name or fallback name ends the conversion at once with an empty
                // string, before any file lookup.
                return "";
            }
            if (values[3] == System.Windows.DependencyProperty.UnsetValue)
            {
                return "";
            }

            string searchFileFolder;
            try
            {
                searchFileFolder = values[0].ToString();
            }
            catch
            {
                searchFileFolder = null;
            }

            string searchFileName;
            try
            {
                searchFileName = values[1].ToString();

                // The search name is scrubbed of invalid characters only when a search folder is
                // given; with no folder the name is used as it came.
                if (!string.IsNullOrEmpty(searchFileFolder))
                {
                    searchFileName = Functions.ScrubInvalidCharactersFromString(searchFileName);
                }
            }
            catch
            {
                searchFileName = null;
            }

            string fallbackFileFolder;
            try
            {
                fallbackFileFolder = values[2].ToString();
            }
            catch
            {
                fallbackFileFolder = null;
            }

            string fallbackFileName;
            try
            {
                fallbackFileName = values[3].ToString();
                // The fallback name is always scrubbed, whatever its folder.
                fallbackFileName = Functions.ScrubInvalidCharactersFromString(fallbackFileName);
            }
            catch
            {
                fallbackFileName = null;
            }

            string imageFormat;
            try
            {
                imageFormat = values[4].ToString();
            }
            catch
            {
                // A missing image format becomes "", which skips the reshaping step below.
                imageFormat = "";
            }

            string selectedFilterFileType;
            try
            {
                selectedFilterFileType = values[5].ToString();
            }
            catch
            {
                selectedFilterFileType = null;
            }

            try
            {
                values[6].ToString();
            }
            catch
            {
            }


            string searchFileFullPath = null;



            if (!string.IsNullOrEmpty(searchFileName))
            {

                if (!string.IsNullOrEmpty(imageFormat))
                {
                    // The image format reshapes the name before the extension check. "0" keeps
                    // only the first character, so "4.5" gives "4". "0.0" forces a decimal form
                    // and then keeps three characters.
                    switch (imageFormat)
                    {
                        case "0":

                            searchFileName = StringExtensions.Left(searchFileName, 1);

                            break;

                        case "0.0":

                            switch (searchFileName.Length)
                            {

                                case 0:

                                    searchFileName = "0.0";
                                    break;

                                case 1:

                                    // A one-character name gets ".0" appended, so "4" becomes
                                    // "4.0".
                                    searchFileName = searchFileName + ".0";
                                    break;

                                default:

                                    // In a longer name a comma decimal becomes a dot, and the cut
                                    // below keeps three characters, so "4,25" becomes "4.25" and
                                    // then "4.2".
                                    searchFileName = searchFileName.Replace(",", ".");
                                    break;

                            }

                            searchFileName = StringExtensions.Left(searchFileName, 3);

                            break;

                    }
                }


                // A name without a known media extension gets the media group suffix, e.g. "3DO" plus
                // "_3D_Box_Front".
                bool lacksMediaExtension_Search = false;
                string ext_Search = System.IO.Path.GetExtension(searchFileName);
                if (string.IsNullOrEmpty(ext_Search))
                {
                    lacksMediaExtension_Search = true;
                }
                else
                {
                    // The comparison ignores case through ToUpper, so ".Png" counts as a media
                    // extension. Any other extension, including the ".0" that GetExtension finds
                    // in "4.0", counts as missing and gets the suffix.
                    switch (ext_Search.ToUpper())
                    {
                        case ".BMP":
                        case ".PNG":
                        case ".JPG":
                        case ".JPEG":
                        case ".MP4":
                        case ".GIF":
                            break;
                        default:
                            lacksMediaExtension_Search = true;
                            break;
                    }
                }
                if (lacksMediaExtension_Search)
                {
                    searchFileName = searchFileName + selectedFilterFileType;
                }

                searchFileFullPath = searchFileName;
            }

            // The folder is prefixed only when both the folder and the name are non-empty; an
            // empty folder leaves the bare name to be resolved.
            if (!string.IsNullOrEmpty(searchFileFolder) && !string.IsNullOrEmpty(searchFileFullPath))
            {
                searchFileFullPath = searchFileFolder + "/" + searchFileFullPath;
            }

            bool hasSearchFile = false;
            if (!string.IsNullOrEmpty(searchFileFullPath))
            {
                searchFileFullPath = Functions.ConvertUriToLocal(searchFileFullPath);
                // Only the file's existence decides between the search result and the fallback.
                if (System.IO.File.Exists(searchFileFullPath))
                {
                    hasSearchFile = true;
                }
            }


            if (!hasSearchFile)
            {
                if (!string.IsNullOrEmpty(fallbackFileName))
                {

                    bool lacksMediaExtension_Fallback = false;
                    string ext_Fallback = System.IO.Path.GetExtension(fallbackFileName);
                    if (string.IsNullOrEmpty(ext_Fallback))
                    {
                        lacksMediaExtension_Fallback = true;
                    }
                    else
                    {
                        switch (ext_Fallback.ToUpper())
                        {
                            case ".BMP":
                            case ".PNG":
                            case ".JPG":
                            case ".JPEG":
                            case ".MP4":
                            case ".GIF":
                                break;
                            default:
                                lacksMediaExtension_Fallback = true;
                                break;
                        }
                    }
                    if (lacksMediaExtension_Fallback)
                    {
                        fallbackFileName = fallbackFileName + selectedFilterFileType;
                    }

                    // The fallback path is always the folder, "/" and the name. String
                    // concatenation reads a null folder as empty.
                    searchFileFullPath = fallbackFileFolder + "/" + fallbackFileName;
                    searchFileFullPath = Functions.ConvertUriToLocal(searchFileFullPath);

                    // If the fallback file does not exist either, the result is null.
                    if (!System.IO.File.Exists(searchFileFullPath))
                    {
                        searchFileFullPath = null;
                    }
                }
                else
                {
                    // With no fallback name, a missing search file also gives null.
                    searchFileFullPath = null;
                }
            }

            return searchFileFullPath;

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
