using System;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Base for modifier event data; the snapped selection is shared by all modifiers.
    /// </summary>
    public abstract class ModifierEventArgs : EventArgs
    {      
        public SnappedSelection mSnappedSelection;

    }

    /// <summary>
    /// Event arguments of the point alignment on entity modifier.
    /// </summary>
    internal class PointAlignmentOnEntityModifierEventArgs : ModifierEventArgs
    {
        /// <summary>
        /// The state of the modifier change.
        /// </summary>
        internal enum ArgContext
        {
            /// <summary>
            /// Phases of a change: nothing happening, a change in progress, and a finished change.
            /// </summary>
            Idle,
            Changing,
            ChangeEnd
        }

        internal ArgContext mArgContext;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">The state of the modifier change</param>
        internal PointAlignmentOnEntityModifierEventArgs(ArgContext context)
        {
            mArgContext = context;
        }
    }

    /// <summary>
    /// The curvature display of an edge changed.
    /// </summary>
    public class CurveEvaluationModifierEventArgs : ModifierEventArgs
    {
        public CurveEvaluationModifierEventArgs(Autodesk.Catalyst.Freeway.Components.FITag.TagIdType edgeId)
        {
            EdgeId = edgeId;
        }

        public Autodesk.Catalyst.Freeway.Components.FITag.TagIdType EdgeId { get; private set; }
    }
}
