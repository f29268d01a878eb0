/*
 * Three EventArgs subclasses carry image event data. ImageSettingsChangedEventArgs and
 * ImageChangedEventArgs take their value in the constructor and expose it only through a getter,
 * so handlers cannot change it. ShowImageLibraryEventArgs instead has a settable Item, so a
 * handler can write a result back to the code that raised the event.
 */
using System;
using System.Windows.Forms;
using Aurigma.GraphicsMill.Codecs;
using Aurigma.GraphicsMill;
using Aurigma.GraphicsMill.Transforms;
using EldaVia.MediaLibrary;
using System.Drawing.Imaging;


namespace TORVATIA.Controls
{
    public class ImageSettingsChangedEventArgs : EventArgs
    {
        private bool m_bHasImage;
        /// <summary>
        /// Are  there any image in ImageSource, returns "true"
        /// if there is an image, otherwise "false"
        /// </summary>
        public bool HasImage
        {
            get
            {
                return m_bHasImage;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ImageSettingsChangedEventArgs class.
        /// </summary>
        /// <param name="hasImage">Is there an image in ImageSource or not</param>
        public ImageSettingsChangedEventArgs(bool hasImage)
        {
            m_bHasImage = hasImage;
        }
    }

    public class ShowImageLibraryEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor leaves this unassigned, so Item reads null until some handler sets it.
        /// </summary>
        EldaVia.MediaLibrary.MediaItem m_Item;

        public ShowImageLibraryEventArgs()
        {
        }

        public EldaVia.MediaLibrary.MediaItem Item
        {
              get { return m_Item; }
              // Every handler receives the same args instance, so a value stored here is visible
              // to the raiser once the handlers have run.
              set { m_Item = value; }
        }
        
    }

    /// <summary>
    /// Represents a data of ImageChanged event.
    /// Carries item that was deleted
    /// </summary>
    public class ImageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// This is assigned only in the constructor, so ChangedItem keeps returning whatever item,
        /// possibly null, was passed in.
        /// </summary>
        private EldaVia.MediaLibrary.MediaItem m_oldItem;

        public ImageChangedEventArgs(EldaVia.MediaLibrary.MediaItem item)
        {
            m_oldItem = item;
        }


        public EldaVia.MediaLibrary.MediaItem ChangedItem
        {
            get
            {
                return m_oldItem;
            }
        }

    }
}
