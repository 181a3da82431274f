/*
 * Gives the measure feature named access to its localized strings: labels of measured entity
 * kinds, names of measured quantities, default units, axis letters, a spacer and error texts.
 * Every property passes its own name as the key to one shared ResourceManager. That manager is
 * built lazily from the embedded resource named after this class and is read with resourceCulture.
 * While that field is null, lookups follow the current UI culture. A key missing from the
 * resources yields null rather than an exception.
 */
namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure {
    
    
    /// <summary>
    ///   A strongly-typed resource class for the names and units of the measure rows.
    /// </summary>
    internal class MeasureResources {
        
        /// <summary>
        /// Null until the first ResourceManager read; after that it holds the single instance that
        /// every property shares.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Nothing in this class assigns it, so it stays null here and GetString falls back to the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static, so no instance is needed to read a string.
        /// </summary>
        internal MeasureResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals compares with null directly, bypassing any overloaded equality,
                // so the manager is built only on the first read.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the namespace-qualified name of the embedded
                    // resources in this assembly; otherwise the first lookup throws
                    // MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure.MeasureResources", typeof(MeasureResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Arc {
            get {
                // Each getter does a fresh lookup and caches no string, so a changed
                // resourceCulture takes effect on the next read.
                return ResourceManager.GetString("Arc", resourceCulture);
            }
        }

        internal static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }

        internal static string Axis {
            get {
                return ResourceManager.GetString("Axis", resourceCulture);
            }
        }

        internal static string Body {
            get {
                return ResourceManager.GetString("Body", resourceCulture);
            }
        }

        internal static string Circle {
            get {
                return ResourceManager.GetString("Circle", resourceCulture);
            }
        }

        internal static string CompInstance {
            get {
                return ResourceManager.GetString("CompInstance", resourceCulture);
            }
        }

        internal static string Component {
            get {
                return ResourceManager.GetString("Component", resourceCulture);
            }
        }

        internal static string Curve {
            get {
                return ResourceManager.GetString("Curve", resourceCulture);
            }
        }

        /// <summary>
        /// Default unit labels are plain strings; the resources only name the unit and perform no
        /// conversion.
        /// </summary>
        internal static string DefaultAreaUnit {
            get {
                return ResourceManager.GetString("DefaultAreaUnit", resourceCulture);
            }
        }

        internal static string DefaultMassUnit {
            get {
                return ResourceManager.GetString("DefaultMassUnit", resourceCulture);
            }
        }

        internal static string Edge {
            get {
                return ResourceManager.GetString("Edge", resourceCulture);
            }
        }

        internal static string Ellipse {
            get {
                return ResourceManager.GetString("Ellipse", resourceCulture);
            }
        }

        internal static string Face {
            get {
                return ResourceManager.GetString("Face", resourceCulture);
            }
        }

        internal static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }

        internal static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }

        /// <summary>
        /// The key passed always equals the property name. Renaming a property here without
        /// renaming its resource entry therefore makes it return null.
        /// </summary>
        internal static string MajAxis {
            get {
                return ResourceManager.GetString("MajAxis", resourceCulture);
            }
        }

        internal static string Mass {
            get {
                return ResourceManager.GetString("Mass", resourceCulture);
            }
        }

        internal static string MinAxis {
            get {
                return ResourceManager.GetString("MinAxis", resourceCulture);
            }
        }

        internal static string Perimeter {
            get {
                return ResourceManager.GetString("Perimeter", resourceCulture);
            }
        }

        internal static string Radius {
            get {
                return ResourceManager.GetString("Radius", resourceCulture);
            }
        }

        internal static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }

        internal static string Sketch {
            get {
                return ResourceManager.GetString("Sketch", resourceCulture);
            }
        }

        internal static string SketchPoint {
            get {
                return ResourceManager.GetString("SketchPoint", resourceCulture);
            }
        }

        /// <summary>
        /// SpacerString comes from the resources like the labels, so its characters can vary by
        /// culture.
        /// </summary>
        internal static string SpacerString {
            get {
                return ResourceManager.GetString("SpacerString", resourceCulture);
            }
        }

        /// <summary>
        /// UnSupportedError and Unsupported are separate keys that differ in more than case.
        /// ResourceManager lookups are case-sensitive by default, so each reads only its own entry.
        /// </summary>
        internal static string UnSupportedError {
            get {
                return ResourceManager.GetString("UnSupportedError", resourceCulture);
            }
        }

        internal static string Unsupported {
            get {
                return ResourceManager.GetString("Unsupported", resourceCulture);
            }
        }

        internal static string Vertex {
            get {
                return ResourceManager.GetString("Vertex", resourceCulture);
            }
        }

        internal static string WorkGeometry {
            get {
                return ResourceManager.GetString("WorkGeometry", resourceCulture);
            }
        }

        internal static string WorkPlaneNormal {
            get {
                return ResourceManager.GetString("WorkPlaneNormal", resourceCulture);
            }
        }

        internal static string WorkPlanePoint {
            get {
                return ResourceManager.GetString("WorkPlanePoint", resourceCulture);
            }
        }

        internal static string WorkPoint {
            get {
                return ResourceManager.GetString("WorkPoint", resourceCulture);
            }
        }

        /// <summary>
        /// X, Y and Z are localized too and are read through the same lookup as every other entry.
        /// </summary>
        internal static string X {
            get {
                return ResourceManager.GetString("X", resourceCulture);
            }
        }

        internal static string Y {
            get {
                return ResourceManager.GetString("Y", resourceCulture);
            }
        }

        internal static string Z {
            get {
                return ResourceManager.GetString("Z", resourceCulture);
            }
        }
    }
}
