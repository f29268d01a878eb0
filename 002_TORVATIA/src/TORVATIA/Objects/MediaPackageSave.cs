/*
 * Converts a media package between XML and objects: Import reads ShortText, one media element and
 * NarrativeCollection, and Render writes them back in that order. The media element is read as
 * Image, else Swf, else Flv. An Image whose media item has the extension swf becomes a SWF object,
 * so it is later written as a Swf element. Image and audio events from the inner savers are
 * relayed, with this object as sender, only while Import runs.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System;
    using System.Xml;
    using TORVATIA;
    
    public class MediaPackageSave :
        MediaPackage.Exporter,
        MediaPackage.Importer {
        
        public event ImageAddEventHandler ImageAdded;
        
        public event AudioAddEventHandler AudioAdded;
        
        #region Private Variables
        private String m_sShortText = "";
        /// <summary>
        /// Starts as a blank Image until Import or the property sets it.
        /// </summary>
        private Image m_Image = new Image();
        /// <summary>
        /// Null until Import or the property sets it; Render then writes an empty
        /// NarrativeCollection element.
        /// </summary>
        private NarrativeCollection m_NarrativeCollection = null;
        #endregion
        
        public MediaPackageSave() {
        }

        #region MediaPackage.Importer Members
        
        /// <summary>
        /// Each inner saver's handler is attached just before its Import and removed right after,
        /// so the saver keeps no reference to this object.
        /// </summary>
        public void Import(XmlNode node) {
            XmlNode shortTextNode = node.SelectSingleNode("ShortText");
            // ShortText is required; a missing element makes SelectSingleNode return null and this
            // line throw.
            m_sShortText = shortTextNode.InnerText;
            XmlNode imageNode = node.SelectSingleNode("Image");
            if (imageNode != null) {
                ImageSave imageSaver = new ImageSave();
                imageSaver.ImageAdded += new ImageAddEventHandler(this.imageSaver_ImageAdded);
                imageSaver.Import(imageNode);
                // The item is exported into this small holder only to read its file extension.
                MediaItemGetter item = new MediaItemGetter();
                if (imageSaver.Item != null) {
                    imageSaver.Item.Export(item);
                    // The match is exact and case-sensitive, so only lowercase swf selects the
                    // Flash type.
                    if (item.FileExt == "swf") {
                        m_Image = new SWF(imageSaver);
                    }
                    else {
                        m_Image = new Image(imageSaver);
                    }
                }
                else {
                    m_Image = new Image(imageSaver);
                }
                imageSaver.ImageAdded -= new ImageAddEventHandler(this.imageSaver_ImageAdded);
            }
            else {
                XmlNode swfNode = node.SelectSingleNode("Swf");
                if (swfNode != null) {
                    SwfSave swfSaver = new SwfSave();
                    swfSaver.ImageAdded += new ImageAddEventHandler(this.imageSaver_ImageAdded);
                    swfSaver.Import(swfNode);
                    m_Image = new SWF(swfSaver);
                    swfSaver.ImageAdded -= new ImageAddEventHandler(this.imageSaver_ImageAdded);
                }
                else {
                    // When neither Image nor Swf is present, the media is read as Flv, so this
                    // element is expected.
                    XmlNode flvNode = node.SelectSingleNode("Flv");
                    FlvSave flvSaver = new FlvSave();
                    flvSaver.ImageAdded += new ImageAddEventHandler(this.imageSaver_ImageAdded);
                    flvSaver.Import(flvNode);
                    m_Image = new FLV(flvSaver);
                    flvSaver.ImageAdded -= new ImageAddEventHandler(this.imageSaver_ImageAdded);
                }
            }
            XmlNode narrativeColnNode = node.SelectSingleNode("NarrativeCollection");
            NarrativeCollectionSave narrativeCollSaver = new NarrativeCollectionSave();
            narrativeCollSaver.AudioAdded += new AudioAddEventHandler(this.narrativeCollectionSave_AudioAdded);
            narrativeCollSaver.Import(narrativeColnNode);
            // The NarrativeCollection element is required and is read after the media, matching
            // the order Render writes.
            m_NarrativeCollection = new NarrativeCollection(narrativeCollSaver);
            narrativeCollSaver.AudioAdded -= new AudioAddEventHandler(this.narrativeCollectionSave_AudioAdded);
        }
        
        /// <summary>
        /// Each media kind gets its own saver type for export, which decides the element's inner
        /// content; the wrapping element name is written here.
        /// </summary>
        public void Render(XmlTextWriter writer) {
            writer.WriteStartElement("ShortText");
            writer.WriteString(m_sShortText);
            writer.WriteEndElement();
            // SWF and FLV are assignable to Image, so they are tested first; anything else is
            // written as a plain Image element.
            if (m_Image is TORVATIA.Objects.SWF) {
                writer.WriteStartElement("Swf");
                SwfSave swfSaver = new SwfSave();
                m_Image.Export(swfSaver);
                swfSaver.Render(writer);
                writer.WriteEndElement();
            }
            else {
                if (m_Image is TORVATIA.Objects.FLV) {
                    writer.WriteStartElement("Flv");
                    FlvSave flvSaver = new FlvSave();
                    m_Image.Export(flvSaver);
                    flvSaver.Render(writer);
                    writer.WriteEndElement();
                }
                else {
                    writer.WriteStartElement("Image");
                    ImageSave imageSaver = new ImageSave();
                    m_Image.Export(imageSaver);
                    imageSaver.Render(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteStartElement("NarrativeCollection");
            // The NarrativeCollection element is always written, and is left empty when no
            // collection is set.
            if ((m_NarrativeCollection != null)) {
                NarrativeCollectionSave saver = new NarrativeCollectionSave();
                m_NarrativeCollection.Export(saver);
                saver.Render(writer);
            }
            writer.WriteEndElement();
        }
        
        #endregion
        
        public string ShortText {
            get {
                return m_sShortText;
            }
            set {
                m_sShortText = value;
            }
        }
        
        public Image Image {
            get {
                return m_Image;
            }
            set {
                m_Image = value;
            }
        }
        
        public NarrativeCollection NarrativeCollection {
            get {
                return m_NarrativeCollection;
            }
            set {
                m_NarrativeCollection = value;
            }
        }
        
        /// <summary>
        /// Shared by the Image, Swf and Flv savers, so a listener cannot tell from the sender which
        /// kind raised the event.
        /// </summary>
        private void imageSaver_ImageAdded(object sender, ImageAddEventArgs e) {
            if ((this.ImageAdded != null)) {
                this.ImageAdded(this, e);
            }
        }
        
        /// <summary>
        /// Relays audio events from all narratives under this object's name, hiding which narrative
        /// saver raised them.
        /// </summary>
        private void narrativeCollectionSave_AudioAdded(object sender, AudioAddEventArgs e) {
            if ((this.AudioAdded != null)) {
                this.AudioAdded(this, e);
            }
        }
        
        /// <summary>
        /// Receives a media item's fields through its setters; Import here reads only FileExt.
        /// </summary>
        private class MediaItemGetter :
            MediaItem.Exporter,
            MediaItem.Importer {
            
            private byte[] m_FileBytes;
            
            private string m_sID;
            
            private string m_sFileName;
            
            private string m_sFileExt;
            
            private ulong m_iLength;
            
            private EldaVia.MediaLibrary.MediaItem.MediaType m_Type;
            
            public string ID {
                get {
                    return m_sID;
                }
                set {
                    m_sID = value;
                }
            }
            
            public string FileName {
                get {
                    return m_sFileName;
                }
                set {
                    m_sFileName = value;
                }
            }
            
            public string FileExt {
                get {
                    return m_sFileExt;
                }
                set {
                    m_sFileExt = value;
                }
            }
            
            public byte[] FileBytes {
                get {
                    return m_FileBytes;
                }
                set {
                    m_FileBytes = value;
                }
            }
            
            public ulong Duration {
                get {
                    return m_iLength;
                }
                set {
                    m_iLength = value;
                }
            }
            
            public string Type {
                set {
                    // Parses the name ignoring case; a name not in MediaType makes Enum.Parse
                    // throw ArgumentException.
                    m_Type = ((EldaVia.MediaLibrary.MediaItem.MediaType)(Enum.Parse(typeof(EldaVia.MediaLibrary.MediaItem.MediaType), value, true)));
                }
                get {
                    return m_Type.ToString();
                }
            }
        }
    }
}
