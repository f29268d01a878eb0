/*
 * Base for the per-slide-type XML savers: Import and Render do nothing here and are overridden.
 * The three events carry image, audio and slide-reference requests to a listening collection.
 */
namespace TORVATIA.Objects {
    using EldaVia.MediaLibrary;
    using System.Xml;
    
    
    public class RCSlideBaseSave {
        
        public virtual event ImageAddEventHandler ImageAdded;
        
        public virtual event AudioAddEventHandler AudioAdded;
        
        public virtual event ReferenceAddEventHandler ReferenceAdded;
        
        public RCSlideBaseSave() {
        }
        
        public virtual void Import(XmlNode node) {
        }
        
        public virtual void Render(XmlTextWriter writer) {
        }
        
        public delegate void ReferenceAddEventHandler(object sender, ReferenceAddEventArgs e);
    }
}
