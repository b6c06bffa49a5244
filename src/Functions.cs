/*
 * Static helpers shared by the converters. They build WPF brushes from text, replace
 * file-name-invalid characters, find files by matching words, map site-of-origin pack URIs onto
 * the local install folder, compose file paths, and read battery state from Windows Forms
 * SystemInformation. LocateFileName first converts its path with ConvertUriToLocal. It then
 * reduces the search text and every candidate file name to upper-cased words with
 * GetWordsFromString, and accepts a file whose sorted words equal the sorted search words.
 * GetBatteryPercentage relies on GetBatteryStatus to decide whether a battery exists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Media;

using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace COMMUNITYconverters
{
    public static class Functions
    {
        /// <summary>
        /// The text is either a single colour, such as "Red" or "#FF112233", or a gradient written
        /// as direction:offset:colour repeated four times. For example,
        /// "V:0:Red:0,5:Blue:0.75:Green:1:Black" gives a vertical brush with four stops.
        /// </summary>
        public static Brush ConvertTextToBrush(string sValueIn)
        {
            // A transparent solid brush is what null or empty input returns.
            Brush myBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("Transparent"));
            NumberStyles styles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands; // <-- Accept . as well as , (comma) in terms of numbers
            CultureInfo cultures = new CultureInfo("en-US");                                    // <-- use en-US for localization purposes - english to parse, not the user currency or other settings.

            if (string.IsNullOrEmpty(sValueIn))
            {
                return myBrush;
            }

            string[] values = sValueIn.Split(':');

            // An upper bound of 0 means Split found no ':', so the whole text is one colour value.
            if (values.GetUpperBound(0) == 0)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString(sValueIn));
            }
            else if (values.GetUpperBound(0) > 0)
            {
                LinearGradientBrush linearGradient = new LinearGradientBrush();
                // A direction other than "H" or "V" leaves the brush's default diagonal start and
                // end points.
                switch (values[0])
                {
                    case "H":
                        linearGradient.StartPoint = new System.Windows.Point(0, 0);
                        linearGradient.EndPoint = new System.Windows.Point(1, 0);
                        break;
                    case "V":
                        linearGradient.StartPoint = new System.Windows.Point(0, 0);
                        linearGradient.EndPoint = new System.Windows.Point(0, 1);
                        break;
                }
                GradientStop gradientStop;
                gradientStop = new GradientStop();
                // Commas become dots before parsing, so "0,5" and "0.5" both give an offset of
                // 0.5. The gradient form needs nine fields; a shorter list throws
                // IndexOutOfRangeException.
                gradientStop.Offset = double.Parse(values[1].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[2]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[3].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[4]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[5].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[6]);
                linearGradient.GradientStops.Add(gradientStop);

                gradientStop = new GradientStop();
                gradientStop.Offset = double.Parse(values[7].Replace(",", "."), styles, cultures);
                gradientStop.Color = (Color)ColorConverter.ConvertFromString(values[8]);
                linearGradient.GradientStops.Add(gradientStop);


                return linearGradient;
            }

            return null;
        }

        /// <summary>
        /// Replaces the characters Windows forbids in file names, plus the single quote, with
        /// underscores. For example, "Tom's: Game?" becomes "Tom_s_ Game_".
        /// </summary>
        public static string ScrubInvalidCharactersFromString(string sValueIn)
        {
            StringBuilder sb = new StringBuilder(sValueIn);
            string doubleQuote = '\u0022'.ToString(), singleQuote = '\u0027'.ToString();
            sb.Replace("\\", "_");
            sb.Replace("/", "_");
            sb.Replace(":", "_");
            sb.Replace("*", "_");
            sb.Replace("?", "_");
            sb.Replace(doubleQuote, "_");
            sb.Replace("<", "_");
            sb.Replace(">", "_");
            sb.Replace("|", "_");
            sb.Replace(singleQuote, "_");
            return sb.ToString();
        }
        /// <summary>
        /// Searches sPath and all of its subfolders for a file whose name has exactly the same
        /// words as SearchString, ignoring case, word order and punctuation. FileInstance picks the
        /// Nth match. A missing directory returns the non-empty text "Path not found", which
        /// callers testing IsNullOrEmpty treat as a result.
        /// </summary>
        public static string LocateFileName(string sPath, string SearchString, int FileInstance, string StopCharacter, bool StopAtFirstOccurenceOfStopCharacter, string FavorFileType)
        {
            string sReturnPath = "";
            string sFilePath = ConvertUriToLocal(sPath);

            if (Directory.Exists(sFilePath) == false)
            {
                return "Path not found";
            }

            // FavorFileType is expected to be an extension, so ".png" becomes the pattern "*.png".
            string sFileType = "*.*";
            if (string.IsNullOrEmpty(FavorFileType) == false)
            {
                sFileType = "*" + FavorFileType;
            }

            // An empty stop character means the whole search text is split into words, without
            // truncation.
            string[] sSearchWords = GetWordsFromString(SearchString, "", false);

            if (sSearchWords.Length > 0)
            {
                int iInstanceCount = 0;
                // Both word lists are sorted, so order does not matter: "Mario Super" matches a
                // file named "Super_Mario".
                Array.Sort(sSearchWords);

                // The enumeration is lazy and keeps only names with the same word count as the
                // search, so the loop below can compare position by position and return early.
                var foundFiles = Directory.EnumerateFiles(sFilePath, sFileType, SearchOption.AllDirectories).Where(file => GetWordsFromString(Path.GetFileNameWithoutExtension(file), StopCharacter, StopAtFirstOccurenceOfStopCharacter).Length == sSearchWords.Length);
                foreach (string file in foundFiles)
                {
                    // "*FIRSTFILE" reduces to the single word "FIRSTFILE", so this returns the
                    // first file whose name has exactly one word.
                    if (SearchString == "*FIRSTFILE")
                    {
                        sReturnPath = file;
                        return sReturnPath;
                    }

                    string currentFileName = Path.GetFileNameWithoutExtension(file);
                    string[] sCurrentFileNameWords = GetWordsFromString(currentFileName, StopCharacter, StopAtFirstOccurenceOfStopCharacter);

                    Array.Sort(sCurrentFileNameWords);

                    // iMatched counts equal positions, and -1 marks a mismatch. Because both lists
                    // have the same length, a full match leaves iMatched equal to the file's word
                    // count.
                    int iMatched = 0;
                    int x = 0;
                    foreach (string theWord in sSearchWords)
                    {
                        if (theWord.Length == sCurrentFileNameWords[x].Length)
                        {
                            if (theWord == sCurrentFileNameWords[x])
                            {
                                iMatched++;
                            }
                            else
                            {
                                iMatched = -1;
                                break;
                            }
                            x++;
                        }
                        else
                        {
                            iMatched = -1;
                            break;
                        }
                    }

                    // With FileInstance 2, the second matching file in enumeration order is
                    // returned. A value of 0 or less returns the first match.
                    if (iMatched == sCurrentFileNameWords.Length)
                    {
                        iInstanceCount += 1;
                        if (FileInstance > 0)
                        {
                            if (FileInstance == iInstanceCount)
                            {
                                sReturnPath = file;
                                return sReturnPath;
                            }
                        }
                        else
                        {
                            sReturnPath = file;
                            return sReturnPath;
                        }
                    }
                }
            }

            // If nothing matched with the favoured extension, the search is repeated once over all
            // file types. The retry passes "" as the extension, so it cannot recurse a second
            // time.
            if (string.IsNullOrEmpty(FavorFileType) == false)
            {
                sReturnPath = LocateFileName(sFilePath, SearchString, FileInstance, StopCharacter, StopAtFirstOccurenceOfStopCharacter, "");
            }

            return sReturnPath;
        }
        /// <summary>
        /// Upper-cases the text and optionally cuts it at a stop character. It then turns listed
        /// punctuation into spaces and returns the non-empty words. Null input throws at Trim.
        /// </summary>
        public static string[] GetWordsFromString(string sStringIn, string StopCharacter, bool StopAtFirstStopCharacter)
        {
            string[] strMatchingWords = new string[0];
            string sTemp = sStringIn.Trim();
            sTemp = sTemp.ToUpper();
            string doubleQuote = '\u0022'.ToString();

            if (string.IsNullOrEmpty(sTemp) == false && string.IsNullOrEmpty(StopCharacter) == false)
            {
                int iPosition = 0, iLastPosition = 0;
                bool bContinueSearch = true;

                // This finds the last occurrence of StopCharacter after index 0, or the first such
                // occurrence when StopAtFirstStopCharacter is set. A match at index 0 is stepped
                // over and never used as a cut point.
                do
                {
                    iPosition = sTemp.IndexOf(StopCharacter, iPosition);
                    if (iPosition > 0)
                    {
                        iLastPosition = iPosition;
                        iPosition++;
                    }
                    else
                    {
                        if (iPosition == 0)
                        {
                            iPosition++;
                        }
                    }
                    if (iPosition == -1 || ((StopAtFirstStopCharacter == true) && iLastPosition > 0))
                    {
                        bContinueSearch = false;
                    }
                }
                while (bContinueSearch == true);

                if (iLastPosition > 0)
                {
                    // For example, "SUPER MARIO (USA) (REV 1)" with "(" and stop-at-first is cut
                    // to "SUPER MARIO ". With " " and no stop-at-first, "SUPER MARIO BROS" is cut
                    // at the last space to "SUPER MARIO".
                    sTemp = sTemp.Left(iLastPosition);
                }
            }
            // "-" is not in this list, so a dash that survives the cut remains part of a word. "É"
            // and "À" are folded because the text is already upper case.
            sTemp = sTemp.Replace("_", " ");
            sTemp = sTemp.Replace(".", " ");
            sTemp = sTemp.Replace("&", " ");
            sTemp = sTemp.Replace("\\", " ");
            sTemp = sTemp.Replace("/", " ");
            sTemp = sTemp.Replace("!", " ");
            sTemp = sTemp.Replace("#", " ");
            sTemp = sTemp.Replace("$", " ");
            sTemp = sTemp.Replace("%", " ");
            sTemp = sTemp.Replace("^", " ");
            sTemp = sTemp.Replace("*", " ");
            sTemp = sTemp.Replace("(", " ");
            sTemp = sTemp.Replace(")", " ");
            sTemp = sTemp.Replace("@", " ");
            sTemp = sTemp.Replace(":", " ");
            sTemp = sTemp.Replace("?", " ");
            sTemp = sTemp.Replace("É", "E");
            sTemp = sTemp.Replace("À", "A");
            sTemp = sTemp.Replace("'", " ");
            sTemp = sTemp.Replace(doubleQuote, " ");
            // Repeated separators leave empty entries. These are skipped below, and the array
            // grows by one slot for each kept word.
            string[] words = sTemp.Split(' ');
            if (words.Length > 0)
            {
                foreach (string word in words)
                {
                    if (string.IsNullOrEmpty(word) == false)
                    {
                        int intArraySize = strMatchingWords.Length + 1;
                        Array.Resize(ref strMatchingWords, intArraySize);
                        strMatchingWords[intArraySize - 1] = word;
                    }
                }
            }

            return strMatchingWords;
        }
        public static string ConvertUriToLocal(string uripath)      // Converts a site-of-origin pack URI to a local file path.
        {
            string localpath = uripath;
            if (uripath.ToUpper().IndexOf("PACK://SITEOFORIGIN", 0) != -1)   // Converts a URI to a local file path.
            {
                string executablepath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string executablepathupper = executablepath.ToUpper();
                int newposition = executablepathupper.IndexOf("\\THEMES\\", 0);
                if (newposition > 0)     
                {
                    executablepath = executablepath.Left(newposition);    
                    // The variable is reused here to hold the upper-cased URI for the folder
                    // search.
                    executablepathupper = uripath.ToUpper();
                    newposition = executablepathupper.IndexOf("/THEMES/", 0);
                    if (newposition == -1)
                    {
                        newposition = executablepathupper.IndexOf("/IMAGES/", 0);
                        if (newposition == -1)
                        {
                            newposition = executablepathupper.IndexOf("/DATA/", 0);
                        }
                    }
                    if (newposition > 0)
                    {
                        int newlength = executablepathupper.Length;
                        // Right takes everything from the matched folder marker to the end of the
                        // URI.
                        string data = uripath.Right(newlength - newposition);
                        localpath = executablepath + data;
                        localpath = localpath.Replace("/", @"\");
                    }
                }
            }
            return localpath;
        }
        /// <summary>
        /// Builds a path, with forward slashes, from the mode in selectedfilename. "Platform Or
        /// Playlist" prefers the playlist and then the platform. "Game" gives
        /// filepath/Games/platform/game+extension; for example,
        /// ("Images","","NES","Zelda","Game",".png") gives "Images/Games/NES/Zelda.png". Any other
        /// non-empty mode is used as a literal file name, without the extension. A missing required
        /// name gives "".
        /// </summary>
        public static string ReturnFileName(string filepath, string platformorplaylist, string selectedplatform, string selectedgame, string selectedfilename, string fileextension)
        {

            string returnvalue = "";
            switch (selectedfilename)
            {
                case "Platform Or Playlist":
                    if (platformorplaylist != "")
                    {
                        returnvalue = filepath + "/" + platformorplaylist + fileextension;
                    }
                    else if (selectedplatform != "")
                    {
                        returnvalue = filepath + "/" + selectedplatform + fileextension;
                    }
                    else
                    {
                        returnvalue = "";
                    }
                    break;

                case "Platform":
                    if (selectedplatform != "")
                    {
                        returnvalue = filepath + "/" + selectedplatform + fileextension;
                    }
                    else
                    {
                        returnvalue = "";
                    }
                    break;

                case "Game":
                    if (selectedgame != "")
                    {
                        returnvalue = filepath + "/Games/" + selectedplatform + "/" + selectedgame + fileextension;
                    }
                    else
                    {
                        returnvalue = "";
                    }
                    break;

                default:
                    if (selectedfilename != "")
                    {
                        returnvalue = filepath + "/" + selectedfilename;
                    }
                    else
                    {
                        returnvalue = "";
                    }
                    break;
            }



            return returnvalue;
        }

        /// <summary>
        /// Reads the status from SystemInformation.PowerStatus: "0" when the power line is offline,
        /// "1" when it is online and not charging, "2" when it is online and charging. It returns
        /// "" when there is no battery, the charge status is unknown, or the power line status is
        /// neither online nor offline.
        /// </summary>
        public static string GetBatteryStatus()
        {
            string sc_battery_status = "";
            PowerStatus powerstatus = SystemInformation.PowerStatus;

            if ((powerstatus.BatteryChargeStatus != BatteryChargeStatus.NoSystemBattery) && (powerstatus.BatteryChargeStatus != BatteryChargeStatus.Unknown))
            {
                PowerLineStatus powerlinestatus = powerstatus.PowerLineStatus;
                if (powerlinestatus == PowerLineStatus.Offline)
                {
                    sc_battery_status = "0";
                }
                else
                {
                    if (powerlinestatus == PowerLineStatus.Online)
                    {
                        // HasFlag is needed because BatteryChargeStatus combines flags, such as
                        // High together with Charging.
                        if (powerstatus.BatteryChargeStatus.HasFlag(BatteryChargeStatus.Charging))
                        {
                            sc_battery_status = "2";
                        }
			            else
                        {
                            sc_battery_status = "1";
                        }
                    }
                }
            }

            return sc_battery_status;
        }

        public static int GetBatteryPercentage()
        {
            int iBatteryPercent = 0;
            if (Functions.GetBatteryStatus() != "")
            {
                // BatteryLifePercent is a fraction from 0 to 1; scaling it and casting to int
                // truncates it, so 0.5 becomes 50. PowerStatus is read again here, separately from
                // the status check above.
                iBatteryPercent = (int)(SystemInformation.PowerStatus.BatteryLifePercent * 100.00);
            }
            return iBatteryPercent;
        }
    }
}
