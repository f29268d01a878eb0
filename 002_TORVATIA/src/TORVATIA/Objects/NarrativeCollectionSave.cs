/*
 * Reads and writes a list of Narrative XML elements and also receives a NarrativeCollection's
 * export row by row. Import builds one NarrativeSave per element and relays its AudioAdded event
 * under this object's name while that element loads. Render walks the stored rows, wraps each in a
 * Narrative element and hands it to a fresh NarrativeSave for the inner content. StartList must
 * run before StartRow, because the row list is null until StartList or Import creates it.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System.Collections;
    using System.Xml;
    
    
    public class NarrativeCollectionSave :
        NarrativeCollection.Exporter,
        System.Collections.IEnumerable {
        
        public event AudioAddEventHandler AudioAdded;
        
        private System.Collections.ArrayList m_Rows = null;
        
        public NarrativeCollectionSave() {
        }
        
        /// <summary>
        /// Any earlier rows are discarded. The handler is detached after each element, so the
        /// NarrativeSave keeps no reference to this collection.
        /// </summary>
        public void Import(XmlNode node) {
            this.m_Rows = new ArrayList();
            XmlNodeList list = node.SelectNodes("Narrative");
            foreach (XmlNode xmlNode in list) {
                NarrativeSave saver = new NarrativeSave();
                saver.AudioAdded += new AudioAddEventHandler(this.narrSaver_AudioAdded);
                saver.Import(xmlNode);
                this.m_Rows.Add(saver);
                saver.AudioAdded -= new AudioAddEventHandler(this.narrSaver_AudioAdded);
            }
        }
        
        /// <summary>
        /// Each row gets its own Narrative wrapper and a fresh NarrativeSave. An empty row list
        /// writes nothing.
        /// </summary>
        public void Render(XmlTextWriter writer) {
            NarrativeSave saver;
            foreach (Narrative narr in this.m_Rows) {
                writer.WriteStartElement("Narrative");
                saver = new NarrativeSave();
                narr.Export(saver);
                saver.Render(writer);
                writer.WriteEndElement();
            }
        }
        
        public void StartList() {
            this.m_Rows = new ArrayList();
        }
        
        public Narrative StartRow {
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
        
        private void narrSaver_AudioAdded(object sender, AudioAddEventArgs e) {
            if ((this.AudioAdded != null)) {
                this.AudioAdded(this, e);
            }
        }
    }
}
