/*
 * Gives PowerPoint import parts a shared base exposing an overridable ImageAdded event.
 */
namespace TORVATIA {
    using TORVATIA.Objects;
    using EldaVia.MediaLibrary;
    using TORVATIA;
    
    public class PPTBaseImport
        {
        
        public virtual event TORVATIA.Objects.ImageAddEventHandler ImageAdded;
    }
}
