/*
 * Resolves an image file path for a WPF multi-binding. Its inputs are a directory template, a
 * platform, an optional explicit file name, search text, an instance number and an extension, in
 * values[0] to values[5]. The platform is substituted into the directory's @@PLATFORM@@ marker. An
 * explicit name is joined directly onto the directory. Otherwise, Functions.LocateFileName is
 * tried with a series of stop characters until one returns a non-empty path.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class GetCustomImageFile : IMultiValueConverter
    {

        public Object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string sReturnFile = "";
            string sDirectory, sPlatform, sCustomImageFile, sSearchForm, sExtension;
            int iInstance = 0;
            // Only the directory, platform and search text must be set. The custom name, instance
            // and extension fall back to defaults below.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[3] == DependencyProperty.UnsetValue)
            {
                return "";
            }
            // Each read falls back to an empty string or 0 when the entry is null, of the wrong
            // type for a cast, or missing from a shorter array.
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
                // An unset or non-string custom name fails this cast and becomes "", which sends
                // the converter into the search path.
                sCustomImageFile = (string)values[2];
            }
            catch
            {
                sCustomImageFile = "";
            }
            try
            {
                sSearchForm = values[3].ToString();
            }
            catch
            {
                sSearchForm = "";
            }
            try
            {
                // The instance must arrive as a numeric string; for example, "2" selects the
                // second match. A boxed int fails the cast and gives 0, which means the first
                // match.
                iInstance = Int32.Parse((string)values[4]);
            }
            catch
            {
                iInstance = 0;
            }
            try
            {
                sExtension = values[5].ToString();
            }
            catch
            {
                sExtension = "";
            }


            // The platform was scrubbed, so a name like "A/B" is substituted as "A_B" and stays a
            // single folder name.
            sDirectory = sDirectory.Replace("@@PLATFORM@@", sPlatform);
            if (string.IsNullOrEmpty(sDirectory) == false && string.IsNullOrEmpty(sCustomImageFile) == false)
            {
                // The path is joined with a backslash and returned without checking that the file
                // exists.
                return sDirectory + @"\" + sCustomImageFile + sExtension;
            }
            else
            {
                if (string.IsNullOrEmpty(sReturnFile))
                {
                    if (string.IsNullOrEmpty(sDirectory) == false && string.IsNullOrEmpty(sSearchForm) == false)
                    {
                        // The search tries these stop characters in order: "-" at its last
                        // occurrence, "." and "(" at their first occurrence, then " " at its last
                        // occurrence, then none. Any non-empty result ends the chain, including
                        // "Path not found".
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
