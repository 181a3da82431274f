/*
 * A distance modifier whose distance is the instance count of a pattern along a path, driven by
 * one count grab handle built from PathPatternData. Setting the distance rounds it to a count,
 * pushes that count into the handle and its count field, and redraws. New pattern data is passed
 * to the handle, the HUD prompt and menu are added, the graphics are redrawn and the end of a
 * distance change is fired. Temporary graphics are the handle's dimension drawn under the given
 * node.
 */
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// The count of a pattern along a path, taken by one handle on the path; its distance is the
    /// count.
    /// </summary>
    public class PathPatternCountModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        PathPatternCountGrabHandle mCountGrabHandle;

        public PathPatternCountModifier(FreewayDocument document, PathPatternData data)
            : base(document)
        {
            mCountGrabHandle = new PathPatternCountGrabHandle(this, data);
            mCountGrabHandle.ToolTipIdentifier = data.mToolTipIdentifier;
            AddModifierComponent(mCountGrabHandle);

            UniqueIdentifier = ModifierIdentification.PathPatternCountModifierId;
        }

        public int InstanceCount
        {
            get { return mCountGrabHandle.InstanceCount; }
        }

        /// <summary>
        /// The count, rounded half up from a distance.
        /// </summary>
        internal override double Distance
        {
            get { return (double)InstanceCount; }
            set
            {
                // Adding 0.5 before the truncating cast rounds half up for non-negative values:
                // 2.4 gives 2 and 2.5 gives 3.
                int newInstanceCount = (int)(value + 0.5);
                // An unchanged count skips the handle update and the redraw, so drags that stay
                // within one count do no work.
                if (newInstanceCount != InstanceCount)
                {
                    mCountGrabHandle.UpdateInstanceCount(newInstanceCount);
                    mCountGrabHandle.UpdateCountFieldValue(true);
                    UpdateGraphics();
                }
            }
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            PathPatternData pathPatternData = dataForModifier as PathPatternData;
            if (null != pathPatternData)
            {
                mCountGrabHandle.SetPatternData(pathPatternData);
                FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);
                UpdateGraphics();
                // New data is reported as a finished distance change, the same event
                // FireCountChangedEvent sends.
                FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
            }
        }

        public static PathPatternCountModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            PathPatternData pathPatternData = dataForModifier as PathPatternData;
            // Data of any other type gives null instead of a modifier.
            if (null != pathPatternData)
            {
                return new PathPatternCountModifier(document, pathPatternData);
            }
            return null;
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            mCountGrabHandle.UpdateDimension(topNode);
        }

        /// <summary>
        /// A count change ends a change of the distance.
        /// </summary>
        internal void FireCountChangedEvent()
        {
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }
    }
}
