/*
 * Reads one property from the key<value/> string built by GetProperties and adapts it to the
 * current canvas. The part of the property name from its first underscore picks the treatment.
 * Position, size, spacing and font values are scaled by the ratio of the canvas size to the
 * Editor_ResolutionW/H design size, and comma lists are scaled part by part. File-name and folder
 * properties become paths under the theme's Media folder, and all other properties are returned as
 * stored. Missing inputs, a zero or missing canvas size, or a missing theme path or name give
 * null.
 */
using System;

namespace COMMUNITYconverters
{

    //#####################################################################################
    //#####################################################################################
    public class GetPropertyValue : System.Windows.Data.IMultiValueConverter
    {

        //============================================================
        public object Convert(
            object[] values
            , System.Type targetType
            , object parameter
            , System.Globalization.CultureInfo culture
        )
        {

            //  0 GetProperties
            //  1 PropertyName

            if (
                string.IsNullOrEmpty(values[0]?.ToString())
                || string.IsNullOrEmpty(values[1]?.ToString())
            )
            {
                return null;
            }

            // Both values must be strings; a non-string makes the cast throw out of Convert.
            string GetProperties = (string)values[0];
            string PropertyName = (string)values[1];



            //#########################################################
            string canvasW = StringExtensions.KeyValue(GetProperties, "CanvasW");
            string canvasH = StringExtensions.KeyValue(GetProperties, "CanvasH");
            string themePath = StringExtensions.KeyValue(GetProperties, "ThemePath");
            string selectedTheme = StringExtensions.KeyValue(GetProperties, "ThemeName");
            // Only the platform is scrubbed of invalid characters; the game name is passed on as
            // stored.
            string selectedPlatform = Functions.ScrubInvalidCharactersFromString(StringExtensions.KeyValue(GetProperties, "SelectedPlatform"));
            string selectedGame = StringExtensions.KeyValue(GetProperties, "SelectedGame");



            if (
                string.IsNullOrEmpty(canvasW) || string.IsNullOrEmpty(canvasH)
                || canvasW == "0" || canvasH == "0"
                || string.IsNullOrEmpty(themePath)
                || string.IsNullOrEmpty(selectedTheme)
            )
            {
                return null;
            }



            string outputValue = "";
            double designerResolutionW = 0;
            double designerResolutionH = 0;

            // The raw stored text is the result unless a case below rewrites it.
            outputValue = StringExtensions.KeyValue(GetProperties, PropertyName);



            string propertyConversionType = "";
            // The conversion type runs from the first underscore to the end, underscore included.
            // "Box_X" gives "_X", but "Game_Logo_X" gives "_Logo_X", which matches no case and is
            // returned unscaled. A name without an underscore leaves the type empty.
            int segmentLength = PropertyName.Length;

            int indexSegment = PropertyName.IndexOf("_", 0);

            if (indexSegment != -1)
            {
                int segmentCount = segmentLength - indexSegment;
                propertyConversionType = PropertyName.Substring(indexSegment, segmentCount);
            }



            if (propertyConversionType == "_X"
                || propertyConversionType == "_Y"
                || propertyConversionType == "_W"
                || propertyConversionType == "_H"
                || propertyConversionType == "_V"

                || propertyConversionType == "_HorizontalSpacing"
                || propertyConversionType == "_VerticalSpacing"



                || propertyConversionType == "_FontSize"


                || propertyConversionType == "_BorderThickness"
                || propertyConversionType == "_Margin"
                || propertyConversionType == "_CornerRadius"

                || propertyConversionType == "_EffectShadowDepth"

            )
            {

                // Canvas sizes are parsed with the current culture, matching how GetProperties
                // wrote them.
                double deviceResolutionW = double.Parse(canvasW);
                double deviceResolutionH = double.Parse(canvasH);
                



                // A missing or unreadable design size is read as 0.
                double.TryParse(StringExtensions.KeyValue(GetProperties, "Editor_ResolutionW"), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out designerResolutionW);
                double.TryParse(StringExtensions.KeyValue(GetProperties, "Editor_ResolutionH"), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out designerResolutionH);



                // A design size of 0 gives an infinite ratio, because double division by zero does
                // not throw.
                double deviceToDesignerAgg_W;
                try
                {
                    deviceToDesignerAgg_W = deviceResolutionW / designerResolutionW;
                }
                catch
                {
                    deviceToDesignerAgg_W = 0;
                }

                double deviceToDesignerAgg_H;
                try
                {
                    deviceToDesignerAgg_H = deviceResolutionH / designerResolutionH;
                }
                catch
                {
                    deviceToDesignerAgg_H = 0;
                }



                double outputDouble = 0;
                try
                {
                    // A value that is not a single invariant number, such as a comma list for a
                    // margin, becomes 0 here. The list cases below parse their own parts instead.
                    outputDouble = double.Parse(outputValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                }
                catch
                {
                    outputDouble = 0;
                }



                switch (propertyConversionType)
                {



                    // Horizontal values use the width ratio. A canvas of 1920 over a design of
                    // 1280 is 1.5, so an X of "100" becomes "150".
                    case "_X":
                    case "_W":
                    case "_HorizontalSpacing":

                        outputDouble = deviceToDesignerAgg_W * outputDouble;

                        outputValue = outputDouble.ToString();
                        outputValue = outputValue.Replace(",", ".");

                        break;


                    // Vertical values, shadow depth and vertical spacing use the height ratio in
                    // the same way.
                    case "_Y":
                    case "_H":
                    case "_V":
                    case "_EffectShadowDepth":

                    case "_VerticalSpacing":
                        
                        outputDouble = deviceToDesignerAgg_H * outputDouble;

                        outputValue = outputDouble.ToString();
                        outputValue = outputValue.Replace(",", ".");

                        break;



                    case "_FontSize":
                        try
                        {
                            // Dividing by the design height and multiplying by the canvas height
                            // equals applying the height ratio, so 24 at a design of 720 on a 1080
                            // canvas gives 36.
                            double scaledVal = outputDouble / designerResolutionH;
                            outputDouble = scaledVal * deviceResolutionH;

                        }
                        catch
                        {
                            outputDouble = 0;
                        }
                        outputValue = outputDouble.ToString();
                        outputValue = outputValue.Replace(",", ".");

                        break;
                        

                    case "_BorderThickness":

                        // Each comma part is scaled by the height ratio and the parts are joined
                        // again with commas, so "1,2,1,2" with ratio 1.5 gives "1.5,3,1.5,3".
                        // Every part must be an invariant number, or double.Parse throws.
                        string[] borderValues = outputValue.Split(',');
                        outputValue = "";
                        foreach (string eachValue in borderValues)
                        {
                            outputDouble = double.Parse(eachValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                            outputDouble = deviceToDesignerAgg_H * outputDouble;
                            string converted = outputDouble.ToString();
                            converted = converted.Replace(",", ".");
                            if (outputValue == "")
                            {
                                outputValue = converted;
                            }
                            else
                            {
                                outputValue = outputValue + "," + converted;
                            }
                        }
                        break;



                    case "_Margin":

                        int axisPosition = 0;
                        string[] marginValues = outputValue.Split(',');
                        outputValue = "";

                        foreach (string eachValue in marginValues)
                        {
                            outputDouble = double.Parse(eachValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                            axisPosition = axisPosition + 1;
                            // Margin parts run left, top, right, bottom. The first and third use
                            // the width ratio, the second and fourth the height ratio, and any
                            // further part is kept unscaled. With ratios 1.5 and 2, "10,20,10,20"
                            // gives "15,40,15,40".
                            if (axisPosition == 1 || axisPosition == 3)
                            {
                                outputDouble = deviceToDesignerAgg_W * outputDouble;
                            }
                            if (axisPosition == 2 || axisPosition == 4)
                            {
                                outputDouble = deviceToDesignerAgg_H * outputDouble;
                            }
                            string converted = outputDouble.ToString();
                            converted = converted.Replace(",", ".");
                            if (outputValue == "")
                            {
                                outputValue = converted;
                            }
                            else
                            {
                                outputValue = outputValue + "," + converted;
                            }
                        }
                        break;


                    case "_CornerRadius":

                        // Corner radii scale every part by the height ratio, as border thickness
                        // does.
                        string[] cornerValues = outputValue.Split(',');
                        outputValue = "";
                        foreach (string eachValue in cornerValues)
                        {
                            outputDouble = double.Parse(eachValue, System.Globalization.NumberFormatInfo.InvariantInfo);
                            outputDouble = deviceToDesignerAgg_H * outputDouble;
                            string converted = outputDouble.ToString();
                            converted = converted.Replace(",", ".");
                            if (outputValue == "")
                            {
                                outputValue = converted;
                            }
                            else
                            {
                                outputValue = outputValue + "," + converted;
                            }
                        }


                        break;
                
                }
            }



            string fileFolder = "";

            // The prefix before the first underscore names the element whose sibling keys are
            // read, for example "Logo" from "Logo_FileName".
            int initialSegment = PropertyName.IndexOf("_", 0);
            string firstSegment = StringExtensions.Left(PropertyName, initialSegment);


            // This second switch runs after scaling. Its suffixes differ from the scaled ones, so
            // at most one of the two switches changes the value.
            switch (propertyConversionType)
            {

                case "_FileFolder":

                    // Folders are placed under the theme's Media folder by direct concatenation
                    // onto themePath, so themePath must already end with a separator.
                    outputValue = themePath + "My Theme Projects/" + selectedTheme + "/Media/" + outputValue;

                    break;

                case "_FileName":

                    // A file name needs the sibling "<prefix>_FileFolder" key; without it the
                    // result is empty.
                    fileFolder = StringExtensions.KeyValue(GetProperties, firstSegment + "_FileFolder");


                    if (fileFolder != "")
                    {
                        string ext = ".png";


                        fileFolder = themePath + "My Theme Projects/" + selectedTheme + "/Media/" + fileFolder;


                        // The fallback comes from the sibling "<prefix>_FallbackFileName" key. It
                        // is resolved with the same folder, platform, game and .png extension as
                        // the main name.
                        string fallbackFileName = Functions.ReturnFileName( fileFolder, "", selectedPlatform, selectedGame, StringExtensions.KeyValue(GetProperties, firstSegment + "_FallbackFileName"), ext);
                        outputValue = Functions.ReturnFileName( fileFolder, "", selectedPlatform, selectedGame, outputValue, ext);


                        // The fallback is used only when both names are non-empty and the main
                        // file is missing; the fallback itself is not checked.
                        if (outputValue != "" && fallbackFileName != "" && !System.IO.File.Exists(outputValue))
                        {
                            outputValue = fallbackFileName;
                        }
                    }
                    else
                    {
                        outputValue = "";
                    }

                    break;


                case "_OpacityMaskFileName":

                    firstSegment = StringExtensions.Left(PropertyName, initialSegment);
                    fileFolder = StringExtensions.KeyValue(GetProperties, firstSegment + "_OpacityMaskFileFolder");


                    if (fileFolder != "")
                    {
                        // Mask and foreground paths join the Media folder, the sibling folder key
                        // and the stored name, with no existence check. An empty sibling folder
                        // gives "".
                        outputValue = themePath + "My Theme Projects/" + selectedTheme + "/Media/" + fileFolder + "/" + outputValue;
                    }
                    else
                    {
                        outputValue = "";
                    }
                    break;



                case "_ForegroundImageFileName":

                    firstSegment = StringExtensions.Left(PropertyName, initialSegment);
                    fileFolder = StringExtensions.KeyValue(GetProperties, firstSegment + "_ForegroundImageFileFolder");


                    if (fileFolder != "")
                    {
                        outputValue = themePath + "My Theme Projects/" + selectedTheme + "/Media/" + fileFolder + "/" + outputValue;
                    }
                    else
                    {
                        outputValue = "";
                    }
                    break;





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
            // One-way only: the value is passed back for the first source and the second is left
            // untouched.
            return new object[] {
                value
                , System.Windows.Data.Binding.DoNothing
            };
        }
    }

}
