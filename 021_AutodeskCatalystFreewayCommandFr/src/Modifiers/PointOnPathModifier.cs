/*
 * Moves a point along a path built from a list of Curve3d values by wrapping one
 * PointOnPathGrabHandle. The grab handle is created and registered in the constructor, and nearly
 * every property and method passes straight through to it. The handle's component events come back
 * through ModifierComponentEventSink, which turns Changing and End into PathChanging and
 * PathChangeEnd modifier events. CreateModifier builds a new modifier from
 * DataForPointOnPathModifier. SetModiferData applies the same kind of data to an existing handle,
 * then redraws and fires PathChangeEnd.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Move a point along a path defined by a list of curves
    /// </summary>
    public class PointOnPathModifier : FreewayHUDModifier, IDisplaysTemporaryModifierGraphics
    {
        #region Constructors

        internal PointOnPathModifier(FreewayDocument document, List<Curve3d> inputCurves, bool fullPath)
            : base(document)
        {
            // Created first because every other member dereferences mPointOnPathGrabHandle. A
            // subclass override of the factory runs before that subclass's own constructor body.
            mPointOnPathGrabHandle = CreatePointOnPathHandle(this, inputCurves);
            this.AddModifierComponent(mPointOnPathGrabHandle);

            mPointOnPathGrabHandle.UseFullPath = fullPath;
            UniqueIdentifier = Components.FreewayInterfaces.Names.ModifierIdentification.PointOnPathModifierId;

            // PathChangeEnd fires once here before any drag, so listeners get an initial end
            // event. SetModiferData fires the same event after it applies new data.
            FireModifierEvent(new PointOnPathModifierEventArgs(PointOnPathModifierEventArgs.ArgContext.PathChangeEnd));
        }
        #endregion

        #region Public - Methods
        /// <summary>
        /// Create a Modifier of type PointOnPathModifier
        /// </summary>
        /// <param name="dataForModifier"> - This object carries over all the members of the modifier </param>
        internal static FreewayModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            // Callers must pass DataForPointOnPathModifier, because the as-cast yields null for
            // any other type and the next line dereferences it.
            DataForPointOnPathModifier data = dataForModifier as DataForPointOnPathModifier;

            PointOnPathModifier pointOnPath = new PointOnPathModifier(document, data.mInputCurves, data.mFullPath);
            // Set after construction, so the constructor's PathChangeEnd event has already fired
            // before the composite flag takes effect.
            pointOnPath.TreatCurvesAsComposite = data.mConsiderCurvesAsComposite;
            // Each registered component receives the tooltip identifier carried by the data.
            foreach (FreewayModifierComponent component in pointOnPath.ModifierComponents)
            {
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            return pointOnPath;
        }
        #endregion

        #region Public - Properties
        /// <summary>
        /// This PointOnPath modifeir will give as the output, a sub curve which proportionally
        /// matches the input curve
        /// </summary>
        internal List<Curve3d> OutPutCurves
        {
            get { return mPointOnPathGrabHandle.OutPutCurves; }
        }

        /// <summary>
        /// if true an entire curve which belongs a list will be moved to the current position
        /// </summary>
        internal bool UseFullPath
        {
            set { mPointOnPathGrabHandle.UseFullPath = value; }
        }

        /// <summary>
        /// If true, the curves will be build as a composite
        /// </summary>
        internal bool TreatCurvesAsComposite
        {
            set { mPointOnPathGrabHandle.TreatCurvesAsComposite = value; }
        }

        internal bool DisplayDistance
        {
            set { mPointOnPathGrabHandle.DisplayDistance = value; }
        }

        internal Point3d CurrentPosition
        {
            get { return mPointOnPathGrabHandle.CurrentPosition; }
            // The setter goes through SetCurrentPosition rather than a plain property on the
            // handle.
            set { mPointOnPathGrabHandle.SetCurrentPosition(value); }
        }
        #endregion

        #region Public - Properties
        public List<Point3d> SnapPoints
        {
            set { mPointOnPathGrabHandle.SnapPoints = value;}
        }
        #endregion

        #region Public - Methods
        internal void SetGrabLength(double length)
        {
            // Moves the grab point by the given length through the handle, and fires no modifier
            // event here.
            mPointOnPathGrabHandle.UpdateGrabPoint(length);
        }

        public double GetDisplayValue()
        {
            // Reports the handle's percentage covered on the curve closest to the grab point.
            return this.mPointOnPathGrabHandle.GetPercentCoveredOnClosestCurve();
        }
        #endregion

        #region Private - Methods
        private void UpdateTheAlignmentData()
        {
        }

        /// <summary>
        /// handle to the modifier components event sink
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs cmdEvent)
        {
            // Component contexts other than Changing and End are ignored.
            switch (cmdEvent.mArgContext)
            {
                default:
                    break;
                case ModifierComponentEventArgs.ArgContext.Changing:
                    this.FireModifierEvent(new PointOnPathModifierEventArgs(PointOnPathModifierEventArgs.ArgContext.PathChanging));
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    this.FireModifierEvent(new PointOnPathModifierEventArgs(PointOnPathModifierEventArgs.ArgContext.PathChangeEnd));
                    break;
            }
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            DataForPointOnPathModifier data = dataForModifier as DataForPointOnPathModifier;

            // The path status and input curves are assigned before the flags and snap points, and
            // the current position comes last.
            mPointOnPathGrabHandle.PathBuildingStatus = data.mPathBuildingStatus;
            mPointOnPathGrabHandle.InputCurves = data.mInputCurves;
            mPointOnPathGrabHandle.ToolTipIdentifier = data.mToolTipIdentifier;
            mPointOnPathGrabHandle.UseFullPath = data.mFullPath;
            mPointOnPathGrabHandle.TreatCurvesAsComposite = data.mConsiderCurvesAsComposite;
            mPointOnPathGrabHandle.SnapPoints = data.mSnapPoints;
            mPointOnPathGrabHandle.DisplayDistance = data.mDisplayDistance;
            // When the flag is false, the handle keeps whatever position it already had.
            if (data.mInitialCurrentPosition)
                mPointOnPathGrabHandle.SetCurrentPosition(data.mCurrentPosition);
            /// update graphics
            UpdateGraphics();
            FireModifierEvent(new PointOnPathModifierEventArgs(PointOnPathModifierEventArgs.ArgContext.PathChangeEnd));
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            // The dimension is refreshed only when DisplayDim is true; topNode is not used.
            if (DisplayDim)
                mPointOnPathGrabHandle.UpdateDimension();
        }

        internal override System.Drawing.Rectangle Occupied2DArea()
        {
            // The occupied screen area is the grab handle's area.
            return mPointOnPathGrabHandle.GetOccupied2DArea();
        }

        #endregion
        #region  - Customization point
        /// <summary>
        /// Override this to supply a different PointOnPathGrabHandle subtype. The constructor calls
        /// it, so an override must not rely on fields that the subclass constructor sets.
        /// </summary>
        protected virtual PointOnPathGrabHandle CreatePointOnPathHandle(FreewayHUDModifier modifier, List<Curve3d> inputCurves)
        {
            return new PointOnPathGrabHandle(this, inputCurves);
        }
        #endregion

        #region  - Member Variables

        /// <summary>
        /// Protected so that subclasses can reach the handle they created through the factory.
        /// </summary>
        protected PointOnPathGrabHandle mPointOnPathGrabHandle;
        #endregion
    }
}
