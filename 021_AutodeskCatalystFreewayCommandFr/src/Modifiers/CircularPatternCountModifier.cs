/*
 * Exposes a circular pattern's instance count through the distance-modifier interface, so the
 * count can be edited as a number. A single grab handle, built from the pattern data, holds the
 * count. The Distance setter rounds the incoming value, passes it to the handle, then refreshes
 * the handle's count field, its grab point and the graphics. SetModiferData swaps in new pattern
 * data and raises a DistanceChangeEnd event.
 */
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class CircularPatternCountModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        CircularPatternCountGrabHandle mRotationGrabHandle;

        public CircularPatternCountModifier(FreewayDocument document, CircularPatternData data)
            : base(document)
        {
            //Create the grab point and set it as our ModifierComponent            
            mRotationGrabHandle = new CircularPatternCountGrabHandle(this, data);
            mRotationGrabHandle.ToolTipIdentifier = data.mToolTipIdentifier;
            AddModifierComponent(mRotationGrabHandle);

            UniqueIdentifier = ModifierIdentification.CircularPatternCountModifierId;
        }
        public int InstanceCount
        {
            get { return mRotationGrabHandle.InstanceCount; }
        }

        internal override double Distance
        {
            get { return (double)InstanceCount; }
            set
            {
                // Adding 0.5 before the int cast rounds non-negative values to the nearest count:
                // 3.5 gives 4, 3.49 gives 3.
                int newInstanceCount = (int)(value + 0.5);
                // When the rounded count equals the current one, the handle update and the redraw
                // are both skipped.
                if (newInstanceCount != InstanceCount)
                {
                    mRotationGrabHandle.UpdateInstanceCount(newInstanceCount);
                    mRotationGrabHandle.UpdateCountFieldValue(true);
                    mRotationGrabHandle.UpdateGrabPoint();
                    UpdateGraphics();
                }
            }
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            // Data of any other type is ignored without error.
            CircularPatternData circularPatternData = dataForModifier as CircularPatternData;
            if (null != circularPatternData)
            {
                mRotationGrabHandle.SetPatternData(circularPatternData);
                FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);
                UpdateGraphics();
                FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));

            }
        }
        /// <summary>
        /// Hides the base factory and returns null unless the data is CircularPatternData.
        /// </summary>
        new public static CircularPatternCountModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            CircularPatternData circularPatternData = dataForModifier as CircularPatternData;
            if (null != circularPatternData)
            {
                return new CircularPatternCountModifier(document, circularPatternData);
            }
            return null;
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            mRotationGrabHandle.UpdateDimension();
        }

        /// <summary>
        /// Raises the same DistanceChangeEnd event that SetModiferData sends.
        /// </summary>
        internal void FireCountChangedEvent()
        {
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }
    }
}
