/*
 * Localized strings are looked up by key through one ResourceManager, which is created the first
 * time any property needs it and kept in a static field. Each string property passes its key and
 * the shared resourceCulture to GetString. A key with no entry in the table yields null.
 */
namespace Autodesk.Catalyst.Components.Annotations.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        /// <summary>
        /// This is filled on the first read of ResourceManager and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Every GetString call here receives this culture; while it is null, the ResourceManager
        /// uses the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the full name of the embedded resource in this
                    // assembly; otherwise each lookup throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Components.Annotations.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string ArrowDefaultName {
            get {
                return ResourceManager.GetString("ArrowDefaultName", resourceCulture);
            }
        }

        internal static string CalloutDefaultName {
            get {
                return ResourceManager.GetString("CalloutDefaultName", resourceCulture);
            }
        }

        internal static string ImageLabelDefaultName {
            get {
                return ResourceManager.GetString("ImageLabelDefaultName", resourceCulture);
            }
        }

        internal static string LabelDefaultName {
            get {
                return ResourceManager.GetString("LabelDefaultName", resourceCulture);
            }
        }

        internal static string TableStyleCollectionName {
            get {
                return ResourceManager.GetString("TableStyleCollectionName", resourceCulture);
            }
        }

        internal static string TrailAnnotationDefaultName {
            get {
                return ResourceManager.GetString("TrailAnnotationDefaultName", resourceCulture);
            }
        }
    }
}
