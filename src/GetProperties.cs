/*
 * Assembles the property string that GetPropertyValue reads. It finds the theme root from the
 * running assembly's folder and reads the theme name from Theme.txt. It then loads the first prefs
 * file that exists among platform_view, scrubbed game_view and Default_view under "My Theme
 * Projects/<theme>/". The result is a header of key<value/> pairs for canvas size, paths, view,
 * platform and game, followed by the raw prefs text. A missing canvas size, view or game, a failed
 * cast or no prefs file gives an empty string.
 */
namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class GetProperties : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {
            //  0 ThemeDataPath
            //  1 CanvasWidth
            //  2 CanvasHeight
            //  3 SelectedView
            //  4 SelectedPlatform
            //  5 SelectedGame
            //  6 CanvasLayoutTemplate

            if (
                string.IsNullOrEmpty(values[1]?.ToString())
                || string.IsNullOrEmpty(values[2]?.ToString())
                || string.IsNullOrEmpty(values[3]?.ToString())
                || string.IsNullOrEmpty(values[5]?.ToString())
            )
            {
                return "";
            }

            string themeDataPath = "";
            double canvasWidth = 0;
            double canvasHeight = 0;
            string selectedView = "";
            string selectedPlatform = "";
            string selectedGame = "";
            string canvasLayoutTemplate = "";

            try
            {
                // The types must match exactly: strings for paths and names, boxed doubles for the
                // canvas size. Any mismatch returns "".
                themeDataPath = (string)values[0];
                canvasWidth = (double)values[1];
                canvasHeight = (double)values[2];
                selectedView = (string)values[3];
                selectedPlatform = (string)values[4];
                selectedGame = (string)values[5];
            }
            catch
            {
                return "";
            }

            try
            {
                // The layout template is optional, so a failed cast is ignored and it stays empty.
                canvasLayoutTemplate = (string)values[6];
            }
            catch
            {

            }


            string themeDataPath_Local;
            if (string.IsNullOrEmpty(themeDataPath))
            {
                // Without a data path, the root is the assembly folder cut before the first
                // "PLUGINS", found regardless of case. For example "C:\LaunchBox\Plugins\Tool"
                // gives "C:\LaunchBox\".
                themeDataPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                int pluginsIndex = themeDataPath.ToUpper().IndexOf("PLUGINS", 0);
                themeDataPath_Local = StringExtensions.Left(themeDataPath, pluginsIndex);
            }
            else
            {
                // With a data path, the uppercased assembly folder is cut before
                // "LAUNCHBOX\THEMES" and the data path is appended under "Launchbox\Themes\". The
                // leading part of the result is therefore uppercase, and the result ends with a
                // backslash.
                string themeDataPathSearch = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location).ToUpper();
                int themesIndex = themeDataPathSearch.IndexOf("LAUNCHBOX\\THEMES", 0);
                themeDataPath_Local = StringExtensions.Left(themeDataPathSearch, themesIndex) + "Launchbox\\Themes\\" + themeDataPath + "\\";
            }

            string selectedTheme = "";
            string themeFile = themeDataPath_Local + "Theme.txt";
            if (System.IO.File.Exists(themeFile))
            {
                // The whole file text becomes the theme name, with no trimming, and it is used as
                // is in the paths below.
                selectedTheme = System.IO.File.ReadAllText(themeFile);
            }



            string prefsFile = "";
            string themeData = "";


            
            //1 theme->platform/game_view.txt
            prefsFile = themeDataPath_Local + "My Theme Projects/" + selectedTheme + "/" + selectedPlatform + "_" + selectedView + ".txt";
            if (System.IO.File.Exists(prefsFile))
            {
                themeData = System.IO.File.ReadAllText(prefsFile);
            }
            else
            {
                // The first lookup uses the platform name unscrubbed; only the game name is
                // scrubbed, for the second lookup.
                string scrubbedGame = Functions.ScrubInvalidCharactersFromString(selectedGame);

                //2 theme-platform/scrubbed game_view.txt
                prefsFile = themeDataPath_Local + "My Theme Projects/" + selectedTheme + "/" + scrubbedGame + "_" + selectedView + ".txt";
                if (System.IO.File.Exists(prefsFile))
                {
                    themeData = System.IO.File.ReadAllText(prefsFile);
                }
                else
                {
                    //3 theme/Default_view.txt
                    prefsFile = themeDataPath_Local + "My Theme Projects/" + selectedTheme + "/Default_" + selectedView + ".txt";
                    if (System.IO.File.Exists(prefsFile))
                    {
                        themeData = System.IO.File.ReadAllText(prefsFile);
                    }
                    else
                    {
                        // If none of the three prefs files exists, the converter returns "" and
                        // builds no header.
                        return "";
                    }


                }
            }

            // Canvas sizes are written with the current culture's ToString, and GetPropertyValue
            // parses them with the current culture too. PrefsPath names whichever of the three
            // files was read.
            themeData = "CanvasW<" + canvasWidth.ToString() + "/>"
                + "CanvasH<" + canvasHeight.ToString() + "/>"
                + "ThemePath<" + themeDataPath_Local + "/>"
                + "ThemeName<" + selectedTheme + "/>"
                + "FilterView<" + selectedView + "/>"
                + "SelectedPlatform<" + selectedPlatform + "/>"
                + "SelectedGame<" + selectedGame + "/>"
                + "PrefsPath<" + prefsFile + "/>"
                + themeData;

            return themeData;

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
