namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn {
    
    
    /// <summary>
    ///   A strongly-typed resource class for the images of the command framework's options and pattern glyphs.
    /// </summary>
    internal class Statics {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Statics() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn.Statics", typeof(Statics).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap SuppressPatternImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("SuppressPatternImage", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap UnSuppressPatternImage {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("UnSuppressPatternImage", resourceCulture)));
            }
        }

        /// <summary>
        ///   The icon of the option of the name; null when there is none.
        /// </summary>
        internal static System.Drawing.Icon GetIcon(string name) {
            return ResourceManager.GetObject(name, resourceCulture) as System.Drawing.Icon;
        }
    }
}
