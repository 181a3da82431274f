using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{

    /********************************************************************************************************************************
     * FreewayTriadModifierEventsArgs Class
    ********************************************************************************************************************************/

    #region FreewayTriadModifierEventsArgs Class
    /// <summary>
    /// FreewayTriadModifierEventsArgs Class
    /// </summary>
    internal class FreewayTriadModifierEventsArgs : ModifierEventArgs
    {

        #region Public FieldsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Public Fields Section
        //--------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Possible context for event '<see cref="FreewayTriadModifier.FreewayTriadModifierEvents"/>'.
        /// </summary>
        internal enum ArgContext
        {
            /// <summary>
            /// Nothing is happenning during this message.
            /// </summary>
            Idle,

            /// <summary>
            /// Gizmo position is changing.
            /// </summary>
            OriginPositionChanging,

            /// <summary>
            /// Gizmo position change ended.
            /// </summary>
            OriginPositionChangeEnd,

            /// <summary>
            /// Gizmo rotation is changing.
            /// </summary>
            RotationChanging,

            /// <summary>
            /// Gizmo rotation change ended.
            /// </summary>
            RotationChangeEnd,

            /// <summary>
            /// Gizmo distance is changing.
            /// </summary>
            DistanceChanging,

            /// <summary>
            /// Gizmo distance change ended.
            /// </summary>
            DistanceChangeEnd,

            /// <summary>
            /// Gizmo orientation change starting.
            /// </summary>
            ModifierReOrienteStarted,

            /// <summary>
            /// Gizmo orientation change ended.
            /// </summary>
            ModifierReOriented,

            /// <summary>
            /// Gizmo active component changed.
            /// </summary>
            ActiveComponentChanged,

            /// <summary>
            /// Modifier CS aligned to Geo CS'.
            /// </summary>
            ModifierCSAligned,
        }

        #endregion

        #region Private ConstructorsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Constructors Section
        //--------------------------------------------------------------------------------------------------------------------------

        internal FreewayTriadModifierEventsArgs(ArgContext context, SnappedSelection sel)
        {
            // Only the context and selection are set here. mReorientedToTransform keeps its
            // Identity default unless it is assigned after construction.
            mContext = context;
            mSnappedSelection = sel;
        }

        #endregion

        #region FieldsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Fields Section
        //--------------------------------------------------------------------------------------------------------------------------
        internal ArgContext mContext;
        /// <summary>
        /// Defaults to Identity, so a reader that applies it when no reorientation was recorded
        /// leaves geometry unchanged.
        /// </summary>
        internal Matrix3d mReorientedToTransform = Matrix3d.Identity;
        #endregion
        
    }

    #endregion

    /********************************************************************************************************************************
     * FreewayTriadModifierToolTipEventsArgs Class
    ********************************************************************************************************************************/

    #region FreewayTriadModifierToolTipEventsArgs Class
    /// <summary>
    /// FreewayTriadModifierToolTipEventsArgs Class
    /// </summary>
    internal class FreewayTriadModifierToolTipEventsArgs : ModifierEventArgs
    {

        #region Public FieldsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Public Fields Section
        //--------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Possible context for event '<see cref="FreewayTriadModifier.FreewayTriadModifierToolTipEvents"/>'.
        /// </summary>
        internal enum ArgContext
        {
            /// <summary>
            /// Nothing is happenning during this message.
            /// </summary>
            Idle,

            /// <summary>
            /// Show a new tooltip
            /// </summary>
            Show
        }

        #endregion

        #region Public ConstructorsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Constructors Section
        //--------------------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal FreewayTriadModifierToolTipEventsArgs(ArgContext context, double time)
        {
            // The tooltip nodes, component and opacity are not set here. Senders fill those public
            // fields after construction.
            mContext = context;
            mTime = time;
        }
        #endregion

        #region FieldsSection
        //--------------------------------------------------------------------------------------------------------------------------
        // Fields Section
        //--------------------------------------------------------------------------------------------------------------------------
        internal ArgContext mContext;
        public double mTime;
        /// <summary>
        /// Starts as an empty list, so it is non-null after construction unless it is reassigned
        /// through this public field.
        /// </summary>
        public List<Node> mToolTipNodes = new List<Node>();
        /// <summary>
        /// Null until a sender assigns it; readers must allow for that.
        /// </summary>
        public PathedObject mToolTipModifierComponent;
        /// <summary>
        /// 1.0 is the neutral factor and leaves tooltip opacity unscaled when a sender does not
        /// change it.
        /// </summary>
        public float mOpacityFactor = 1.0f;
        #endregion

    }

    #endregion

}
