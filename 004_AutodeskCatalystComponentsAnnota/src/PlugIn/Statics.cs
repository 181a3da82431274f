namespace Autodesk.Catalyst.Components.Annotations.PlugIn {
    
    
    /// <summary>
    ///   A strongly-typed resource class for the images of the annotations' actions.
    /// </summary>
    internal class Statics {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Statics() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Components.Annotations.PlugIn.Statics", typeof(Statics).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap IconMove {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("IconMove")));
            }
        }
    }
}
