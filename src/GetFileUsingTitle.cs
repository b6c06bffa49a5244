/*
 * Finds a file by title for a WPF multi-binding. Its inputs are a directory template, a platform,
 * a title, an instance number, an extension and a search type, in values[0] to values[5]. The
 * platform replaces @@PLATFORM@@ in the directory. With search type "Exact", a direct path built
 * from the scrubbed title is tried first. If that file does not exist, or the type is anything
 * else, Functions.LocateFileName runs through a series of stop characters until one returns a
 * non-empty path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class GetFileUsingTitle : IMultiValueConverter
    {

        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string sReturnFile = "";
            string sDirectory, sPlatform, sSearchForm, sExtension;
            int iInstance = 0;

            // Only the directory, platform and title must be set. The later entries fall back to
            // defaults when they are missing or unusable.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
            {
                return "";
            }

            try
            {
                sDirectory = values[0].ToString();
            }
            catch
            {
                sDirectory = "";
            }
            try
            {
                sPlatform = Functions.ScrubInvalidCharactersFromString(values[1].ToString());
            }
            catch
            {
                sPlatform = "";
            }
            try
            {
                sSearchForm = values[2].ToString();
            }
            catch
            {
                sSearchForm = "";
            }

            try
            {
                // The instance must be a numeric string; anything else, including a boxed int,
                // becomes 0, which means the first match.
                iInstance = Int32.Parse((string)values[3]);
            }
            catch
            {
                iInstance = 0;
            }

            try
            {
                sExtension = values[4].ToString();
            }
            catch
            {
                sExtension = "";
            }

            string sTypeOfSearch;
            try
            {
                sTypeOfSearch = values[5].ToString();
            }
            catch
            {
                sTypeOfSearch = "";
            }
            sDirectory = sDirectory.Replace("@@PLATFORM@@", sPlatform);
            if (string.IsNullOrEmpty(sDirectory) == false && string.IsNullOrEmpty(sSearchForm) == false)
            {
                if (sTypeOfSearch == "Exact")
                {
                    string sScrubbedGameTitle = Functions.ScrubInvalidCharactersFromString(sSearchForm);
                    // No separator is inserted, so the directory must already end with one. For
                    // example, "C:\Img\" + "Tom_s Game" + ".png".
                    string sPath = sDirectory + sScrubbedGameTitle + sExtension;
                    // A missing exact file is not an error: control falls through to the
                    // word-matching search below.
                    if (File.Exists(sPath))
                    {
                        return sPath;
                    }
                }
                // Each later attempt runs only if the previous one returned "". "Path not found"
                // counts as a result and ends the chain.
                sReturnFile = Functions.LocateFileName(sDirectory, sSearchForm, iInstance, "-", false, sExtension);
                if (string.IsNullOrEmpty(sReturnFile))
                {
                    sReturnFile = Functions.LocateFileName(sDirectory, sSearchForm, iInstance, ".", true, sExtension);
                    if (string.IsNullOrEmpty(sReturnFile))
                    {
                        sReturnFile = Functions.LocateFileName(sDirectory, sSearchForm, iInstance, "(", true, sExtension);
                        if (string.IsNullOrEmpty(sReturnFile))
                        {
                            sReturnFile = Functions.LocateFileName(sDirectory, sSearchForm, iInstance, " ", false, sExtension);  // Don't stop at first space as this will just leave the first characters of the file name.
                            if (string.IsNullOrEmpty(sReturnFile))
                            {
                                sReturnFile = Functions.LocateFileName(sDirectory, sSearchForm, iInstance, "", false, sExtension);  // If we still don't have anything then search files without regards to separator.
                            }
                        }
                    }
                }
            }

            return sReturnFile;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing };
        }
    }
}
