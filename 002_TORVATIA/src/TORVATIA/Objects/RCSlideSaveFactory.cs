/*
 * Builds the saver for a slide type. The SlideTypes entry gives the slide's Type, its first
 * SlideTypeAttribute names the saver type, and Activator creates that saver through a
 * parameterless constructor. An unknown slide type throws.
 */
namespace TORVATIA.Objects {
    using System;
    
    
    public class RCSlideSaveFactory {
        
        private RCSlideSaveFactory() {
        }
        
        public static RCSlideBaseSave Create(SlideTypes slideTypes, string slideType) {
            if ((slideTypes[slideType] != null)) {
                Type type = (slideTypes[slideType] as Type);
                System.Object[] attributes = type.GetCustomAttributes(typeof(SlideTypeAttribute), false);
                SlideTypeAttribute attrib = (attributes[0] as SlideTypeAttribute);
                return (Activator.CreateInstance(attrib.Saver) as RCSlideBaseSave);
            }
            throw new System.Exception("Invalid Slide Type");
        }
    }
}
