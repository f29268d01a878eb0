/*
 * Fills a DotNetBar button with a media item's name, identifier, thumbnail and tooltip through the
 * setters of the MediaItem.Exporter interface. FileExt must be set before FileBytes, because
 * FileBytes picks its branch from the stored extension. SWF and FLV files get a fixed placeholder
 * image and frame details, and anything else is decoded as a bitmap. FileName and ID only set the
 * button text and tag, and Type is ignored.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Drawing2D;
using System.Reflection;
using EldaVia.MediaLibrary;
using DevComponents.DotNetBar;
using System.Windows.Forms;
using Aspose.Flash.Swf;
using Aspose.Flash.Flv;


namespace TORVATIA.Controls
{
	/// <summary>
	/// Filler functions for populating a ButtonItem with MediaItem's values
	/// </summary>
	public class MediaItemImageButtonExporter: ButtonItem, MediaItem.Exporter
	{
        /// <summary>
        /// The extension is matched by exact, case-sensitive comparison, so ".SWF" or an unset
        /// value falls through to the bitmap branch.
        /// </summary>
        string m_sFileExt;

        /// <summary>
        /// Constructor
        /// </summary>
        public MediaItemImageButtonExporter()
        {
            ThemeAware = true;
            ButtonStyle = eButtonStyle.ImageAndText;
            ImagePosition = eImagePosition.Left;
            // Buttons that share this option group form one selectable set.
            OptionGroup = "media";
        }

        /// <summary>
        /// MediaItem.Exporter interface
        /// </summary>
        public string Type
        {
            set{}
        }
        /// <summary>
        /// MediaItem.Exporter interface
        /// </summary>
        public byte[] FileBytes
        {
            set
            {
                // GetThumbnailImage requires an abort delegate, and dummyCallback always answers
                // false.
                Image.GetThumbnailImageAbort cb = new Image.GetThumbnailImageAbort(dummyCallback);
                if (m_sFileExt == ".swf")
                {
                    // No frame is rendered for Flash content, so an embedded placeholder picture
                    // is shown instead.
                    base.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif") );
                    FlashContainer swf = new FlashContainer(value);

                    // Frame bounds are in twips, twenty per pixel, and each bound is divided with
                    // integer truncation. For example, XMin 0 and XMax 11000 give a width of 550.
                    Tooltip = "Dimensions: " + (swf.FrameSize.XMax / 20 - swf.FrameSize.XMin / 20) +
                        "x" + (swf.FrameSize.YMax / 20 - swf.FrameSize.YMin / 20) + "\n";
                    // The ###,### format groups digits with the current culture's separator and
                    // prints nothing at all for zero.
                    Tooltip +=  "Frames: " + swf.NumberOfFrames.ToString("###,###") + "\nFrame Rate: " + swf.FrameRate + " frames/sec\n";
                    Tooltip += "File Size: " + value.Length.ToString("###,###") + " bytes";
                }
                else if (m_sFileExt == ".flv")
                {
                    //Load the FLV file into memory
                    MemoryStream ms = new MemoryStream(value);
                    // The FLV is unpacked into the same FlashContainer shape as an SWF, so the
                    // same tooltip fields can be read from it.
                    FLVUnpacker unpacker = new FLVUnpacker(ms);

                    //Now we get a Flash container, which holds the unpacked flash data.
                    FlashContainer output = unpacker.Unpack();

                    base.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif") );
                    Tooltip = "Dimensions: " + (output.FrameSize.XMax / 20 - output.FrameSize.XMin / 20) +
                        "x" + (output.FrameSize.YMax / 20 - output.FrameSize.YMin / 20) + "\n";
                    Tooltip +=  "Frames: " + output.NumberOfFrames.ToString("###,###") + "\nFrame Rate: " + output.FrameRate + " frames/sec\n";
                    Tooltip += "File Size: " + value.Length.ToString("###,###") + " bytes";

                    //Clean up
                    unpacker.Release();
                }
                else
                {
                    MemoryStream ms = new MemoryStream(value);
                    Bitmap bmp = new Bitmap(ms);
                    // The thumbnail is always 128 by 128 whatever the aspect ratio, so a 640x480
                    // picture is stretched. The tooltip still reports the source size.
                    base.Image = bmp.GetThumbnailImage(128, 128, cb, IntPtr.Zero);
                    Tooltip = "Dimensions: " + bmp.Width.ToString() + "x" + bmp.Height.ToString() + "\nFile Size: " + value.Length.ToString("###,###") + " bytes";
                    bmp.Dispose();
                    ms.Dispose();
                }
            }
        }

        public bool dummyCallback()
        {
            return false;
        }

        /// <summary>
        /// MediaItem.Exporter interface
        /// </summary>
        public string FileExt
        {
            set
            {
                m_sFileExt = value;
            }
        }
        /// <summary>
        /// MediaItem.Exporter interface
        /// </summary>
        public string ID
        {
            set
            {
                Tag = value;
            }
        }
        /// <summary>
        /// MediaItem.Exporter interface
        /// </summary>
        public string FileName
        {
            set
            {
                // Only the final path segment is shown, so C:\media\cat.png appears as cat.png.
                Text = Path.GetFileName(value);
            }
        }
	}
}
