using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Whether the active handle can be dragged along a boundary.
    /// </summary>
    public enum DragSinkType
    {
        DragNotPossible,
        DragOnBoundary
    }

    /// <summary>
    /// Grab points on the boundaries of sets of entities, one handle per point; the points where
    /// the handles are form the alignment data, grouped as the entity sets are.
    /// </summary>
    internal class PointAlignmentOnEntityModifier : FreewayModelInferenceModifier
    {
        private List<List<PointOnEntityBoundaryGrabHandle>> mGrabHandles = new List<List<PointOnEntityBoundaryGrabHandle>>();
        private int mActiveCurveIndex = -1;

        internal PointAlignmentOnEntityModifier(FreewayDocument document, DataForPointAlignmentOnEntityModifier data)
            : base(document)
        {
            for (int setIndex = 0; setIndex < data.mProfileEntities.Count; setIndex++)
            {
                List<PointOnEntityBoundaryGrabHandle> handles = new List<PointOnEntityBoundaryGrabHandle>();
                List<Point3d> points = data.mPointAlignmentData[setIndex];
                for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
                {
                    PointOnEntityBoundaryGrabHandle handle = new PointOnEntityBoundaryGrabHandle(this, points[pointIndex],
                        data.mProfileEntities[setIndex], setIndex + "_" + pointIndex);
                    handles.Add(handle);
                    AddModifierComponent(handle);
                }
                mGrabHandles.Add(handles);
            }
        }

        internal static FreewayModifier CreateModifier(FreewayDocument document, DataForPointAlignmentOnEntityModifier data)
        {
            PointAlignmentOnEntityModifier modifier = new PointAlignmentOnEntityModifier(document, data);
            modifier.InferencingEnabled = data.mEnableInferencing;
            return modifier;
        }

        /// <summary>
        /// The boundary curve the active handle was last moved on; -1 before any move.
        /// </summary>
        internal int ActiveCurveIndex
        {
            get { return mActiveCurveIndex; }
            set { mActiveCurveIndex = value; }
        }

        /// <summary>
        /// The points of the handles, grouped by entity set.
        /// </summary>
        internal List<List<Point3d>> AlignmentData
        {
            get
            {
                return mGrabHandles.ConvertAll(handles => handles.ConvertAll(handle => handle.OutputPoint));
            }
        }

        /// <summary>
        /// A handle on a point cannot be dragged; one on a boundary can.
        /// </summary>
        internal DragSinkType GetActiveComponentSinkType()
        {
            PointOnEntityBoundaryGrabHandle active = GetCurrentActiveComponent() as PointOnEntityBoundaryGrabHandle;
            if (active == null || active.IsBoundaryPointEntity)
                return DragSinkType.DragNotPossible;
            return DragSinkType.DragOnBoundary;
        }

        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            switch (modifierEventArgs.mArgContext)
            {
                case ModifierComponentEventArgs.ArgContext.Changing:
                    FireModifierEvent(new PointAlignmentOnEntityModifierEventArgs(PointAlignmentOnEntityModifierEventArgs.ArgContext.Changing));
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    FireModifierEvent(new PointAlignmentOnEntityModifierEventArgs(PointAlignmentOnEntityModifierEventArgs.ArgContext.ChangeEnd));
                    break;
            }
        }
    }
}
