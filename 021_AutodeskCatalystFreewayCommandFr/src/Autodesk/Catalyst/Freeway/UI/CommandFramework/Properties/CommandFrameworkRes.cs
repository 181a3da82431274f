/*
 * Exposes the command framework's localized strings and bitmaps as static properties. Each
 * property looks up one named entry through a single ResourceManager, which is created on first
 * use and then shared by every property. No setup call is needed before use. Every lookup passes
 * the same resourceCulture field. The shown code never assigns that field, so it stays null, and
 * the ResourceManager then resolves each entry against the calling thread's current UI culture.
 */
namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class for the strings and images of the command framework.
    /// </summary>
    public class CommandFrameworkRes {
        
        /// <summary>
        /// Holds the manager once the ResourceManager getter first runs; it is null until then, and
        /// every property reads through that getter rather than through this field.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Never assigned here, so it stays null; a null culture makes every lookup follow the
        /// thread's CurrentUICulture at the moment of the call.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so an instance carries no state and adds nothing over calling
        /// the properties on the type.
        /// </summary>
        public CommandFrameworkRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only while the field is still null, so each later property
                // read reuses the same instance and its loaded resource sets.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the full name of the embedded resources in this
                    // assembly; if it differs, the lookups find no neutral resources and
                    // ResourceManager throws MissingManifestResourceException instead of returning
                    // null.
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes", typeof(CommandFrameworkRes).Assembly);
                }
                return resourceMan;
            }
        }

        public static string AlignSketchCoordinateSystem {
            get {
                // The key is the property's own name, letter for letter. GetString returns null
                // when the resource set exists but has no such key, so callers can receive null
                // here and from every string property below.
                return ResourceManager.GetString("AlignSketchCoordinateSystem", resourceCulture);
            }
        }

        /// <summary>
        /// The string properties below follow the same pattern and cache nothing. Each read does a
        /// fresh lookup, so a change of CurrentUICulture shows on the next read.
        /// </summary>
        public static string CANCEL_IDS {
            get {
                return ResourceManager.GetString("CANCEL_IDS", resourceCulture);
            }
        }

        public static string DONE_IDS {
            get {
                return ResourceManager.GetString("DONE_IDS", resourceCulture);
            }
        }

        /// <summary>
        /// The prompt, prefix and label keys are looked up only by name; what text they hold comes
        /// from the resource file of the current culture, falling back to the neutral one when a
        /// culture lacks the key.
        /// </summary>
        public static string IDS_ALIGNCOORDINATESYSTEM_PROMPT {
            get {
                return ResourceManager.GetString("IDS_ALIGNCOORDINATESYSTEM_PROMPT", resourceCulture);
            }
        }

        public static string IDS_CHAMFER_ANG_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_CHAMFER_ANG_PREFIX_TEXT", resourceCulture);
            }
        }

        public static string IDS_CHAMFER_DIST_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_CHAMFER_DIST_PREFIX_TEXT", resourceCulture);
            }
        }

        public static string IDS_FILLET_MODIFIER_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_FILLET_MODIFIER_PREFIX_TEXT", resourceCulture);
            }
        }

        public static string IDS_GLYPH_TEXT_PROFILE {
            get {
                return ResourceManager.GetString("IDS_GLYPH_TEXT_PROFILE", resourceCulture);
            }
        }

        public static string IDS_GLYPH_TEXT_RAIL {
            get {
                return ResourceManager.GetString("IDS_GLYPH_TEXT_RAIL", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_MATCH_DIA {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_MATCH_DIA", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_MATCH_RADIUS {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_MATCH_RADIUS", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_SELECT_TO_ADD {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_SELECT_TO_ADD", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_TOFACE {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_TOFACE", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_TOSKETCHPOINT {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_TOSKETCHPOINT", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_TOVERTEX {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_TOVERTEX", resourceCulture);
            }
        }

        public static string IDS_INFERENCING_PROMPTTEXT_TOWORKPOINT {
            get {
                return ResourceManager.GetString("IDS_INFERENCING_PROMPTTEXT_TOWORKPOINT", resourceCulture);
            }
        }

        public static string IDS_LIMIT_DISTANCE {
            get {
                return ResourceManager.GetString("IDS_LIMIT_DISTANCE", resourceCulture);
            }
        }

        public static string IDS_OK {
            get {
                return ResourceManager.GetString("IDS_OK", resourceCulture);
            }
        }

        public static string IDS_REORIENT_PROMPT {
            get {
                return ResourceManager.GetString("IDS_REORIENT_PROMPT", resourceCulture);
            }
        }

        public static string IDS_REVOLVE_ANGLE {
            get {
                return ResourceManager.GetString("IDS_REVOLVE_ANGLE", resourceCulture);
            }
        }

        public static string IDS_REVOLVE_FULL {
            get {
                return ResourceManager.GetString("IDS_REVOLVE_FULL", resourceCulture);
            }
        }

        public static string IDS_STRINGSTATE_TEXT_PROMPT {
            get {
                return ResourceManager.GetString("IDS_STRINGSTATE_TEXT_PROMPT", resourceCulture);
            }
        }

        public static string IDS_TANGENT_TOGGLE_TEXT {
            get {
                return ResourceManager.GetString("IDS_TANGENT_TOGGLE_TEXT", resourceCulture);
            }
        }

        public static string IDS_TERMINATION_THROUGH_ALL {
            get {
                return ResourceManager.GetString("IDS_TERMINATION_THROUGH_ALL", resourceCulture);
            }
        }

        public static string IDS_TERMINATION_TO {
            get {
                return ResourceManager.GetString("IDS_TERMINATION_TO", resourceCulture);
            }
        }

        public static string IDS_TERMINATION_TO_BODY {
            get {
                return ResourceManager.GetString("IDS_TERMINATION_TO_BODY", resourceCulture);
            }
        }

        public static string IDS_TERMINATION_TO_FACE {
            get {
                return ResourceManager.GetString("IDS_TERMINATION_TO_FACE", resourceCulture);
            }
        }

        public static string IDS_TERMINATION_TO_POINT {
            get {
                return ResourceManager.GetString("IDS_TERMINATION_TO_POINT", resourceCulture);
            }
        }

        /// <summary>
        /// The X and Y spin-control texts use separate keys, so a key missing for one axis gives
        /// null for that axis only.
        /// </summary>
        public static string IDS_TRANSFORMATION_STATE_X_SPINCTRL_TEXT {
            get {
                return ResourceManager.GetString("IDS_TRANSFORMATION_STATE_X_SPINCTRL_TEXT", resourceCulture);
            }
        }

        public static string IDS_TRANSFORMATION_STATE_Y_SPINCTRL_TEXT {
            get {
                return ResourceManager.GetString("IDS_TRANSFORMATION_STATE_Y_SPINCTRL_TEXT", resourceCulture);
            }
        }

        /// <summary>
        /// The three triad prefixes likewise read one key per axis (X, Y and Z). A missing entry
        /// affects only that axis's text.
        /// </summary>
        public static string IDS_TRIAD_X_MODIFIER_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_TRIAD_X_MODIFIER_PREFIX_TEXT", resourceCulture);
            }
        }

        public static string IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT", resourceCulture);
            }
        }

        public static string IDS_TRIAD_Z_MODIFIER_PREFIX_TEXT {
            get {
                return ResourceManager.GetString("IDS_TRIAD_Z_MODIFIER_PREFIX_TEXT", resourceCulture);
            }
        }

        /// <summary>
        /// The distance labels and the rotation labels below read six independent keys, three axes
        /// for each kind. None of them is built from another, so each must exist in the resource
        /// file on its own.
        /// </summary>
        public static string TransformationState_X_Distance_Label {
            get {
                return ResourceManager.GetString("TransformationState_X_Distance_Label", resourceCulture);
            }
        }

        public static string TransformationState_Y_Distance_Label {
            get {
                return ResourceManager.GetString("TransformationState_Y_Distance_Label", resourceCulture);
            }
        }

        public static string TransformationState_Z_Distance_Label {
            get {
                return ResourceManager.GetString("TransformationState_Z_Distance_Label", resourceCulture);
            }
        }

        public static string TransformationState_X_Rot_Label {
            get {
                return ResourceManager.GetString("TransformationState_X_Rot_Label", resourceCulture);
            }
        }

        public static string TransformationState_Y_Rot_Label {
            get {
                return ResourceManager.GetString("TransformationState_Y_Rot_Label", resourceCulture);
            }
        }

        public static string TransformationState_Z_Rot_Label {
            get {
                return ResourceManager.GetString("TransformationState_Z_Rot_Label", resourceCulture);
            }
        }

        /// <summary>
        /// The image properties cast the GetObject result directly. A missing key yields null,
        /// which the cast lets through. An entry that is not a Bitmap makes the getter throw
        /// InvalidCastException.
        /// </summary>
        public static System.Drawing.Bitmap Select_Component_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Component_Disabled", resourceCulture)));
            }
        }

        /// <summary>
        /// The Disabled, Selected and Unselected images of the component selector are three
        /// separate entries. A caller picks one by the selector's state, and nothing here derives
        /// one image from another.
        /// </summary>
        public static System.Drawing.Bitmap Select_Component_Selected {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Component_Selected", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap Select_Component_Unselected {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Component_Unselected", resourceCulture)));
            }
        }

        /// <summary>
        /// The termination selector has the same three image entries, each read by its own key
        /// through the shared manager and culture.
        /// </summary>
        public static System.Drawing.Bitmap Select_Termination_Disabled {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Termination_Disabled", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap Select_Termination_Selected {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Termination_Selected", resourceCulture)));
            }
        }

        public static System.Drawing.Bitmap Select_Termination_Unselected {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Select_Termination_Unselected", resourceCulture)));
            }
        }
    }
}
