/*
 * Bundles the template list, the slide collection and the template panel given at construction,
 * and exposes them read-only.
 */
namespace TORVATIA.Objects {
    using System.Collections;
    
    
    public class GUIParameters : GUIParameterizable {
        
        private System.Collections.SortedList m_Templates;
        
        private RCSlideBaseCollection m_Coll;
        
        private TemplateChangable m_Panel;
        
        /// <summary>
        /// The caller's SortedList is stored as is, not copied, so later changes on either side are
        /// seen by both.
        /// </summary>
        public GUIParameters(System.Collections.SortedList templates, RCSlideBaseCollection coll, TemplateChangable panel) {
            m_Templates = templates;
            m_Coll = coll;
            m_Panel = panel;
        }
        
        public System.Collections.SortedList Templates {
            get {
                return this.m_Templates;
            }
        }
        
        public RCSlideBaseCollection SlideColl {
            get {
                return this.m_Coll;
            }
        }
        
        public TemplateChangable Panel {
            get {
                return this.m_Panel;
            }
        }
    }
}
