using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Raised when a drag of the pull direction arrow ends, with the direction it was dragged in.
    /// </summary>
    public class PullDirectionArrowModifierEventArgs : ModifierEventArgs
    {
        public Vector3d mDraggedDirection;

        public PullDirectionArrowModifierEventArgs(Vector3d draggedDirection)
        {
            mDraggedDirection = draggedDirection;
        }
    }

    /// <summary>
    /// The modifier showing one pull direction arrow, which the user drags to flip the direction.
    /// </summary>
    internal class PullDirectionArrowModifier : FreewayHUDModifier
    {
        private PullDirectionArrowModifierComponent mArrow;

        internal PullDirectionArrowModifier(FreewayDocument document, Point3d origin, Vector3d direction)
            : base(document)
        {
            mArrow = new PullDirectionArrowModifierComponent(this, origin, direction);
            AddModifierComponent(mArrow);
            UniqueIdentifier = "PullDirectionArrowModifier";
        }

        internal void SetPositionAndDirection(Point3d origin, Vector3d direction)
        {
            mArrow.SetPositionAndDirection(origin, direction);
            UpdateGraphics();
        }

        /// <summary>
        /// The end of a drag of the arrow becomes a modifier event with the dragged direction.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            if (sender == mArrow && modifierEventArgs.mArgContext == ModifierComponentEventArgs.ArgContext.End)
            {
                FireModifierEvent(new PullDirectionArrowModifierEventArgs(mArrow.LastDraggedDirection));
            }
        }
    }
}
