/*
 * Extends the image saver with Flash settings. Import reads the base image data, then the Scale
 * child's Mode, Height and Width attributes and an optional WaitForComplete attribute. Render
 * writes the base data, the WaitForComplete attribute and then a Scale element. All four values
 * stay strings and are written back exactly as read.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System.Xml;
    
    
    public class SwfSave :
        ImageSave,
        SWF.Exporter,
        Image.Exporter,
        SWF.Importer,
        Image.Importer {
        
        private string m_sScaleMode;
        
        private string m_sHeight;
        
        private string m_sWidth;
        
        private string m_sWaitForComplete;
        
        public SwfSave() {
        }
        
        public override void Import(XmlNode node) {
            base.Import(node);
            // The Scale element and its three attributes are required here, unlike
            // WaitForComplete.
            XmlNode scaleNode = node.SelectSingleNode("Scale");
            this.m_sScaleMode = scaleNode.Attributes.GetNamedItem("Mode").InnerText;
            this.m_sHeight = scaleNode.Attributes.GetNamedItem("Height").InnerText;
            this.m_sWidth = scaleNode.Attributes.GetNamedItem("Width").InnerText;
            // A missing WaitForComplete attribute becomes false.ToString(), which is "False".
            if ((node.Attributes["WaitForComplete"] != null)) {
                this.m_sWaitForComplete = node.Attributes["WaitForComplete"].InnerText;
            }
            else {
                this.m_sWaitForComplete = false.ToString();
            }
        }
        
        public override void Render(XmlTextWriter writer) {
            base.Render(writer);
            // XmlTextWriter accepts attributes only before any content of the open element. This
            // call therefore needs base.Render to have written attributes only, and Scale must
            // follow it.
            writer.WriteAttributeString("WaitForComplete", this.m_sWaitForComplete);
            writer.WriteStartElement("Scale");
            writer.WriteAttributeString("Mode", this.m_sScaleMode);
            writer.WriteAttributeString("Height", this.m_sHeight);
            writer.WriteAttributeString("Width", this.m_sWidth);
            writer.WriteEndElement();
        }
        
        public string ScaleMode {
            get {
                return this.m_sScaleMode;
            }
            set {
                this.m_sScaleMode = value;
            }
        }
        
        public string SwfHeight {
            get {
                return this.m_sHeight;
            }
            set {
                this.m_sHeight = value;
            }
        }
        
        public string SwfWidth {
            get {
                return this.m_sWidth;
            }
            set {
                this.m_sWidth = value;
            }
        }
        
        public string WaitForComplete {
            get {
                return this.m_sWaitForComplete;
            }
            set {
                this.m_sWaitForComplete = value;
            }
        }
    }
}
