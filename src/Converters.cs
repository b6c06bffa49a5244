using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Linq;
using System.Xml.Linq;

namespace COMMUNITYconverters
{
        /// <summary>
        /// Multi-binding converter that returns one game's custom field value, read from a platform
        /// XML file whose path is built from a template. It returns an empty string when the file
        /// is missing, unreadable or has no matching entry.
        /// </summary>
        public class GetCustomFieldValue : IMultiValueConverter
        {
                public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
                {
                        // This stays empty unless a matching CustomField element is found, so
                        // every failure path ends up returning an empty string.
                        string ReturnValue = "";

                        // First input value (values[0]) is a template that will have a string to replace
                        // Second input value (values[1]) is a string that should be used to replace in the template
                        // Third input values (values[2]) is the ID of the game that this set of fields will relate to
                        // Fourth input values (values[3]) is the name of the custom field to return the value of
                        // Fifth input value (values[4]) is a Boolean (YES/NO) indicating whether invalid characters should
                        // be removed from the value prior to return.

                        if (String.IsNullOrEmpty(values[0]?.ToString()) ||
                            values[0] == DependencyProperty.UnsetValue ||
                            String.IsNullOrEmpty(values[1]?.ToString()) ||
                            values[1] == DependencyProperty.UnsetValue ||
                            String.IsNullOrEmpty(values[2]?.ToString()) ||
                            values[2] == DependencyProperty.UnsetValue ||
                            String.IsNullOrEmpty(values[3]?.ToString()) ||
                            values[3] == DependencyProperty.UnsetValue ||
                            String.IsNullOrEmpty(values[4]?.ToString()) ||
                            values[4] == DependencyProperty.UnsetValue)
                        { return "";}

                        string Template = "";
                        string sReplaceWith = "";
                        string sGameID = "";
                        string sCustomField = "";
                        string sRemoveInvalid = "";

                        // The first entry is the template of the path
                        try { Template = values[0].ToString(); } catch { Template = ""; }

                        // This is the second item, usually the platform.
                        try { sReplaceWith = Functions.ScrubInvalidCharactersFromString(values[1].ToString()); } catch { sReplaceWith = ""; }

                        // The third item is the Game ID that the field relates to
                        try { sGameID = values[2].ToString(); } catch { sGameID = ""; }

                        // The fourth item is the name of the custom field to act upon
                        try { sCustomField = values[3].ToString(); } catch { sCustomField = ""; }

                        // The fifth item is a YES/NO, determining if you want an invalid characters scrubbed from
                        // the returned value.
                        try { sRemoveInvalid = values[4].ToString(); } catch { sRemoveInvalid = ""; }

                if (Template != null && sReplaceWith != null && sGameID != null && sCustomField != null)
                {
                // The platform name was scrubbed of invalid characters before this point, so it
                // can be used in a file name. For example, a template ending in "@@PLATFORM@@.xml"
                // becomes that scrubbed name followed by ".xml".
                Template = Template.Replace("@@PLATFORM@@", sReplaceWith);
                // The result is tested for null and for existence before it is loaded, so a path
                // that cannot be resolved simply falls through to the empty return.
                string filePath = Functions.ConvertUriToLocal(Template);

                // with the file path determined, see if the file exists and continue processing
                if (filePath != null && System.IO.File.Exists(filePath))
                {
                        try
                        {
                                // Both GameID and Name must match exactly, including case. The
                                // file is read fresh on every conversion.
                                foreach (XElement el in from field in XElement.Load(filePath).Elements("CustomField")
                                        where (string)field.Element("GameID") == sGameID
                                        where (string)field.Element("Name") == sCustomField
                                        select field)
                                {
                                        // Casting a missing Value element gives null rather than
                                        // throwing.
                                        ReturnValue = (string)el.Element("Value");
                                        // Scrub it, if we were told to.
                                        if (sRemoveInvalid.ToUpper() == "YES")
                                        {
                                                ReturnValue = Functions.ScrubInvalidCharactersFromString(ReturnValue);
                                        }
                                        // Only the first matching entry counts. Later duplicates
                                        // for the same game and field are ignored.
                                        break;
                                }
                        }
                        catch (System.Exception)
                        {
                                // A malformed file or an unreadable path gives the same empty
                                // result as having no match.
                                ReturnValue = "";
                        }
                }
                }
                        return (ReturnValue);
                }

                public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
                {
                        // The value goes back to the first binding only. The path template binding
                        // is left unchanged.
                        return (new Object[] { value, Binding.DoNothing });
                }
        }

        /// <summary>
        /// Multi-binding converter that fills the platform into a path template and resolves it to
        /// a local path. It returns an empty string when either input is empty or unset.
        /// </summary>
        public class SubstitutePath : IMultiValueConverter
        {
                public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
                {
                        if (String.IsNullOrEmpty(values[0]?.ToString()) ||
                            values[0] == DependencyProperty.UnsetValue ||
                            String.IsNullOrEmpty(values[1]?.ToString()) ||
                            values[1] == DependencyProperty.UnsetValue)
                        { return "";}

                        string sURIPattern;
                        string sReplaceWith;
                        string sReturnPath;

                        try { sURIPattern = values[0].ToString(); } catch { sURIPattern = ""; }

                        try { sReplaceWith = Functions.ScrubInvalidCharactersFromString(values[1].ToString()); } catch { sReplaceWith = ""; }

                        sReturnPath = "";
                        if (sURIPattern != null && sReplaceWith != null) {
                                // The platform is scrubbed first, so characters that are invalid
                                // in paths never reach the resolved path.
                                sURIPattern = sURIPattern.Replace("@@PLATFORM@@", sReplaceWith);
                                sReturnPath = Functions.ConvertUriToLocal(sURIPattern);
                        }

                        return (sReturnPath);
                }

                public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
                {
                        return (new Object[] { value, Binding.DoNothing });
                }
        }

        /// <summary>
        /// Multi-binding converter that loads an image from an absolute path. It can reduce the
        /// image to a grayscale depth and can paint a text brush over it. Any load or conversion
        /// failure returns null, so the bound image shows nothing.
        /// </summary>
        public class ImageCompanion : IMultiValueConverter
        {
                public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
                {
                        if (values[0] == DependencyProperty.UnsetValue) { return null; }

                        string mypath;
                        string mycoltype;
                        string myOverlay;
                        string myOverlayFontPattern;

                        try
                        {
                                mypath = values[0].ToString();
                                // A value that is not a string makes this cast throw. That
                                // exception is caught below and gives null.
                                mycoltype = (string)values[1]; // color type of the original image (e.g., "Very Low", "Low", "Medium", "High", "Very High")
                                myOverlay = (string)values[2]; // Setting to indicate that the image should be rewritten with an overlay of text
                                myOverlayFontPattern = (string)values[3]; // A pattern (e.g., @@REPLACEME@@|Arial|Regular|20) from which to draw the overlay.
                                if (String.IsNullOrEmpty(mypath))
                                        return (null);
                        }
                        catch
                        {
                                return (null);
                        }

                        System.Windows.Media.PixelFormat grayscalePixelFormat;

                        // Each setting maps to a bit depth: 1 bit, 2 bits, 8 bits, 16 bits, or
                        // 32-bit float. Any other text, including null, keeps the original
                        // colours.
                        switch (mycoltype)
                        {
                                case "Very Low":
                                        grayscalePixelFormat = PixelFormats.BlackWhite;
                                        break;
                                case "Low":
                                        grayscalePixelFormat = PixelFormats.Gray2;
                                        break;
                                case "Medium":
                                        grayscalePixelFormat = PixelFormats.Gray8;
                                        break;
                                case "High":
                                        grayscalePixelFormat = PixelFormats.Gray16;
                                        break;
                                case "Very High":
                                        grayscalePixelFormat = PixelFormats.Gray32Float;
                                        break;
                                default:
                                        grayscalePixelFormat = PixelFormats.Default;
                                        break;
                        }

                        ImageSource bitmap;

                        try
                        {
                                BitmapImage bitmapImageBuffer = new BitmapImage();
                                bitmapImageBuffer.BeginInit();
                                // OnLoad decodes the whole file during EndInit, so the file is not
                                // held open afterwards. IgnoreImageCache forces a fresh read, so a
                                // file replaced on disk shows its new content.
                                bitmapImageBuffer.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImageBuffer.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                                // A relative path throws here, and the catch below turns that into
                                // null.
                                bitmapImageBuffer.UriSource = new Uri(mypath, UriKind.Absolute);
                                bitmapImageBuffer.EndInit();

                                // Default is only the marker for "no grayscale", so the decoded
                                // bitmap is used directly.
                                if (grayscalePixelFormat != PixelFormats.Default)
                                {
                                        FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
                                        try
                                        {
                                                formatConvertedBitmap.BeginInit();
                                                formatConvertedBitmap.Source = bitmapImageBuffer;
                                                formatConvertedBitmap.DestinationFormat = grayscalePixelFormat;
                                                formatConvertedBitmap.EndInit();
                                        }
                                        catch
                                        {
                                                return (null);
                                        }

                                        bitmap = formatConvertedBitmap;
                                        formatConvertedBitmap = null;
                                }
                                else
                                {
                                        bitmap = bitmapImageBuffer;
                                }

                                bitmapImageBuffer = null;
                        }
                        catch
                        {
                                return (null);
                        }

                        // At this point we have our image, either as is, or as a grayscale image.
                        // We will determine here if we're being asked to overlay something so we
                        // branch off to one final image defined group for final export.
                        if (!String.IsNullOrEmpty(mypath) && myOverlay?.ToUpper() == "TRUE" && !String.IsNullOrEmpty(myOverlayFontPattern))
                        {

                                // The overlay is used only when the overlay setting is "TRUE" in
                                // any case and a font pattern is given. The rectangle uses the
                                // image's width and height in device-independent units, so the
                                // text brush covers the same area as the image.
                                ImageDrawing bitmapDrawing = new ImageDrawing(bitmap, new Rect(0, 0, bitmap.Width, bitmap.Height));
                                // A transparent pen with zero thickness means only the fill is
                                // drawn, with no visible border around the overlay.
                                GeometryDrawing geometrydrawing = new GeometryDrawing(
                                        Functions.ConvertTextToBrush(myOverlayFontPattern), new Pen(Brushes.Transparent, 0), new RectangleGeometry
                                                (new Rect(0, 0, bitmap.Width, bitmap.Height)));

                                // Children draw in order, so the text brush is painted on top of
                                // the image.
                                DrawingImage drawingImage = new DrawingImage(new DrawingGroup()
                                {
                                        Children = { bitmapDrawing, geometrydrawing }
                                });
                                bitmap = drawingImage;
                        }


                        return (bitmap);
                }

                public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
                {
                        // The converted image cannot be turned back into a path, so only one-way
                        // bindings are supported.
                        throw new NotSupportedException();
                }
        }
}
