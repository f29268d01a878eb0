/*
 * Reads and writes the Slide elements of a course and also receives a slide collection's export
 * row by row. For each element, the slide type picks both a saver and a slide object from the
 * SlideTypes map. The saver parses the XML and the slide imports from the saver. Meanwhile the
 * saver's image and audio events are relayed, and slide-reference requests are answered from the
 * rows already loaded. Render reverses this using each slide's own ID and Type.
 */
namespace TORVATIA.Objects {
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using System.Xml;
    
    
    public class RCSlideCollectionSave :
        RCSlideBaseCollection.Exporter,
        System.Collections.IEnumerable {
        
        public event ImageAddEventHandler ImageAdded;
        
        public event AudioAddEventHandler AudioAdded;
        
        private SlideTypes m_SlideTypes;
        
        private System.Collections.ArrayList m_Rows = null;
        
        public RCSlideCollectionSave(SlideTypes slideTypes) {
            this.m_SlideTypes = slideTypes;
        }
        
        public void Import(XmlNode node) {
            XmlNodeList list = node.SelectNodes("Slide");
            this.m_Rows = new ArrayList();
            foreach (XmlNode xmlnode in list) {
                // The SlideType attribute is required. The older name Slide Bullet List is read as
                // Presentation Slide, so such a slide is written back under the new name.
                string slideType = xmlnode.Attributes["SlideType"].InnerText;
                if ((slideType == "Slide Bullet List")) {
                    slideType = "Presentation Slide";
                }
                RCSlideBaseSave saver = RCSlideSaveFactory.Create(this.m_SlideTypes, slideType);
                saver.ImageAdded += new ImageAddEventHandler(this.saver_ImageAdded);
                saver.AudioAdded += new AudioAddEventHandler(this.saver_AudioAdded);
                saver.ReferenceAdded += new RCSlideBaseSave.ReferenceAddEventHandler(this.saver_ReferenceAdded);
                saver.Import(xmlnode);
                RCSlideBase obj = RCSlideFactory.Create(this.m_SlideTypes, slideType);
                obj.Import(saver);
                saver.ImageAdded -= new ImageAddEventHandler(this.saver_ImageAdded);
                saver.AudioAdded -= new AudioAddEventHandler(this.saver_AudioAdded);
                saver.ReferenceAdded -= new RCSlideBaseSave.ReferenceAddEventHandler(this.saver_ReferenceAdded);
                // A duplicate ID only shows a message for each earlier match; the slide is still
                // added.
                foreach (RCSlideBase objToCheck in this.m_Rows) {
                    if ((obj.ID == objToCheck.ID)) {
                        MessageBox.Show(("A duplicate slide ID of " 
                                        + (obj.ID + " was found.")));
                    }
                }
                this.m_Rows.Add(obj);
            }
        }
        
        public void Render(XmlTextWriter writer) {
            foreach (RCSlideBase obj in this.m_Rows) {
                writer.WriteStartElement("Slide");
                // The attributes are written before saver.Render so they land on the Slide element
                // ahead of any child content.
                writer.WriteAttributeString("id", obj.ID);
                writer.WriteAttributeString("SlideType", obj.Type);
                RCSlideBaseSave saver = RCSlideSaveFactory.Create(this.m_SlideTypes, obj.Type);
                obj.Export(saver);
                saver.Render(writer);
                writer.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Must be called before StartRow, which adds to the list created here.
        /// </summary>
        public void StartList() {
            this.m_Rows = new ArrayList();
        }
        
        public RCSlideBase StartRow {
            set {
                this.m_Rows.Add(value);
            }
        }
        
        public void EndRow() {
        }
        
        public void EndList() {
        }
        
        public IEnumerator GetEnumerator() {
            return this.m_Rows.GetEnumerator();
        }
        
        private void saver_ImageAdded(object sender, ImageAddEventArgs e) {
            if ((this.ImageAdded != null)) {
                this.ImageAdded(this, e);
            }
        }
        
        private void saver_AudioAdded(object sender, AudioAddEventArgs e) {
            if ((this.AudioAdded != null)) {
                this.AudioAdded(this, e);
            }
        }
        
        /// <summary>
        /// Answers a reference by ID from m_Rows. During Import this holds only the slides loaded
        /// before the current one, so a reference to a later slide gets null.
        /// </summary>
        private void saver_ReferenceAdded(object sender, ReferenceAddEventArgs e) {
            foreach (RCSlideBase item in this.m_Rows) {
                if ((item.ID == e.ID)) {
                    e.Item = item;
                    return;
                }
            }
            e.Item = null;
        }
    }
}
