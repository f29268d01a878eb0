/*
 * Moves one narrative between XML and the object model: Import reads the NarrativeText and Audio
 * child elements, and Render writes them back in that same order. An AudioSave handles the audio
 * part in both directions. Its AudioAdded event is relayed with this object as sender only while
 * Import runs. The properties let an exporter fill in the text and the Audio before Render, which
 * needs Audio to be set.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System.Xml;
    
    
    public class NarrativeSave : Narrative.ExporterAll, Narrative.Exporter, Narrative.Importer {
        
        public event AudioAddEventHandler AudioAdded;

        /// <summary>
        /// Starts empty, so Render writes an empty NarrativeText element if no text is set.
        /// </summary>
        private string m_sNarrativeText = "";
        
        private Audio m_Audio = null;
        
        public NarrativeSave() {
        }
        
        public void Import(XmlNode node) {
            XmlNode textNode = node.SelectSingleNode("NarrativeText");
            this.m_sNarrativeText = textNode.InnerText;
            XmlNode audioNode = node.SelectSingleNode("Audio");
            AudioSave saver = new AudioSave();
            saver.AudioAdded += new AudioAddEventHandler(this.audioSaver_AudioAdded);
            saver.Import(audioNode);
            // The Audio object is built from the saver's imported values before the handler is
            // detached.
            this.m_Audio = new Audio(saver);
            saver.AudioAdded -= new AudioAddEventHandler(this.audioSaver_AudioAdded);
        }
        
        public void Render(XmlTextWriter writer) {
            writer.WriteStartElement("NarrativeText");
            writer.WriteString(this.m_sNarrativeText);
            writer.WriteEndElement();
            writer.WriteStartElement("Audio");
            AudioSave saver = new AudioSave();
            this.m_Audio.Export(saver);
            saver.Render(writer);
            writer.WriteEndElement();
        }
        
        public Audio Audio {
            get {
                return this.m_Audio;
            }
            set {
                this.m_Audio = value;
            }
        }
        
        public string NarrativeText {
            get {
                return this.m_sNarrativeText;
            }
            set {
                this.m_sNarrativeText = value;
            }
        }
        
        private void audioSaver_AudioAdded(object sender, AudioAddEventArgs e) {
            if ((this.AudioAdded != null)) {
                this.AudioAdded(this, e);
            }
        }
    }
}
