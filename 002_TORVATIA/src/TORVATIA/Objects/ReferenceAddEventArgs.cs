/*
 * Carries a slide ID to look up and the slide that a handler puts back, which is left null when
 * none matches.
 */
namespace TORVATIA.Objects {
    using System;
    
    
    public class ReferenceAddEventArgs : System.EventArgs {
        
        private RCSlideBase m_Item;
        
        private string m_sID;
        
        public string ID {
            get {
                return this.m_sID;
            }
            set {
                this.m_sID = value;
            }
        }
        
        public RCSlideBase Item {
            get {
                return this.m_Item;
            }
            set {
                this.m_Item = value;
            }
        }
    }
}
