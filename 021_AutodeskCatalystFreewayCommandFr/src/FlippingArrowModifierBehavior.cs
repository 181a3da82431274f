using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Modifier behavior for two opposite directions: an arrow along the direction of the active
    /// option. Dragging the arrow the other way makes the other option active.
    /// </summary>
    /// 
    public class FlippingArrowModifierBehavior : OptionModifierImplementation
    {
        private Point3d mOrigin = Point3d.kOrigin;
        private Vector3d mDirection = Vector3d.kAxisZ;

        /// <summary>
        /// The arrow's origin and the direction of the first option; the arrow points along it,
        /// or against it while the second option is active.
        /// </summary>
        public override void SetDataForModifier(DataForModifier dataForModifier)
        {
            mOrigin = dataForModifier.mModifierPoint;
            mDirection = dataForModifier.mModifierVector;

            if (mModifier == null)
            {
                mModifier = new PullDirectionArrowModifier(mFwInteractor.Document as FreewayDocument, mOrigin, ShownDirection);
                mModifier.OnModifierEvent += OnModifierEvent;
                mFwInteractor.Document.Modifiers.Add(mModifier);
            }
            (mModifier as PullDirectionArrowModifier).SetPositionAndDirection(mOrigin, ShownDirection);
        }

        private Vector3d ShownDirection
        {
            get { return (mActiveOption == null || mActiveOption == mOptions.First) ? mDirection : -mDirection; }
        }

        /// <summary>
        /// An arrow dragged against the shown direction flips to the other option.
        /// </summary>
        public override void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            PullDirectionArrowModifierEventArgs arrowArgs = modifierEventArgs as PullDirectionArrowModifierEventArgs;
            if (arrowArgs == null || mActiveOption == null || arrowArgs.mDraggedDirection.dotProduct(ShownDirection) >= 0.0)
            {
                return;
            }

            mActiveOption = mActiveOption.Next ?? mOptions.First;
            (mModifier as PullDirectionArrowModifier).SetPositionAndDirection(mOrigin, ShownDirection);
            FireOptionChangeEvent();
        }

        /// <summary>
        /// Another behavior changed the option: the arrow turns to match.
        /// </summary>
        public override void UpdateForOptionChange(string newOptionString)
        {
            if (mActiveOption == null || mActiveOption.Value == newOptionString)
            {
                return;
            }

            mActiveOption = mOptions.Find(newOptionString);
            if (mModifier != null)
            {
                (mModifier as PullDirectionArrowModifier).SetPositionAndDirection(mOrigin, ShownDirection);
            }
        }
    }
}
