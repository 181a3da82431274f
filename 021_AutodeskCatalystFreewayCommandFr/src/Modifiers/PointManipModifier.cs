using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Data for the point manipulators of an edge: the edge, the edges edited with it, the HUD of
    /// the command, and (from the base) the points and their ids.
    /// </summary>
    public class DataForPointManipModifier : DataForModifier
    {
        public Edge RelateEdge { get; set; }
        public List<TagIdType> RelatedEdgeIds { get; set; }
        public HUDController HudController { get; set; }
    }

    /// <summary>
    /// A point manipulator handle became active or inactive.
    /// </summary>
    public class PointManipGrabHandleEventArgs : ModifierComponentEventArgs
    {
        public enum PointManipGrabHandleArgContext
        {
            Actived,
            Deactived
        }

        public PointManipGrabHandleArgContext mPointManipArgContext;

        public PointManipGrabHandleEventArgs(ArgContext argContext, PointManipGrabHandleArgContext pointManipArgContext)
            : base(argContext)
        {
            mPointManipArgContext = pointManipArgContext;
        }
    }

    /// <summary>
    /// What the point manipulators report of one handle, by its id.
    /// </summary>
    public class PointManipModifierEventsArgs : ModifierEventArgs
    {
        public enum ArgContext
        {
            Begin,
            Dragging,
            DraggingEnd,
            StartTransform,
            StopTransform,
            PointActivated
        }

        public ArgContext mContext;
        public int mHandleId;

        public PointManipModifierEventsArgs(ArgContext context, int handleId)
        {
            mContext = context;
            mHandleId = handleId;
        }
    }

    /// <summary>
    /// The handles on the points of an edge, found by their ids, with the transform from the
    /// edge's space to the world, the plane the points are held to, and a preview handle where a
    /// point would be added.
    /// </summary>
    public class PointManipModifier : FreewayModifier
    {
        private PointManipulatorsCommandState mPointManipCommandState;
        private HUDController mHUDController;
        private List<PointManipGrabHandle> mGrabHandles = new List<PointManipGrabHandle>();
        private PointManipGrabHandle mPreviewManipulator;
        private FICurveNetController mController;
        private FICurveManipulator mCurveManipulator = new FICurveManipulator();
        private TagIdType mAttachedEdgeId;
        private Matrix3d mXformMatrix = Matrix3d.Identity;
        private Matrix3d mInvXformMatrix = Matrix3d.Identity;
        private Plane mPlane;
        private bool mIsShapePointMode;
        private bool mDragBegunReported;

        public PointManipModifier(FreewayDocument document, PointManipulatorsCommandState commandState, HUDController hudController)
            : base(document)
        {
            mPointManipCommandState = commandState;
            mHUDController = hudController;
        }

        public PointManipulatorsCommandState PointManipCommandState
        {
            get { return mPointManipCommandState; }
        }

        public HUDController HUDController
        {
            get { return mHUDController; }
        }

        public FICurveNetController Controller
        {
            get { return mController; }
            set { mController = value; }
        }

        public FICurveManipulator CurveManipulator
        {
            get { return mCurveManipulator; }
        }

        public TagIdType AttachedEdgeId
        {
            get { return mAttachedEdgeId; }
            set { mAttachedEdgeId = value; }
        }

        /// <summary>
        /// From the edge's space to the world; the inverse is kept with it.
        /// </summary>
        public Matrix3d XformMatrix
        {
            get { return mXformMatrix; }
            set
            {
                mXformMatrix = value;
                mInvXformMatrix = value.GetInverse();
            }
        }

        public Matrix3d InvXformMatrix
        {
            get { return mInvXformMatrix; }
        }

        public Plane Plane
        {
            get { return mPlane; }
            set { mPlane = value; }
        }

        public bool IsShapePointMode
        {
            get { return mIsShapePointMode; }
            set { mIsShapePointMode = value; }
        }

        public int NumPointManipulators
        {
            get { return mGrabHandles.Count; }
        }

        public Point3d GetActiveHandlePosition
        {
            get
            {
                PointManipGrabHandle active = ActiveComponent as PointManipGrabHandle;
                return active != null ? active.CurrentPosition : new Point3d();
            }
        }

        public Point3d CurrentPosition(int id)
        {
            PointManipGrabHandle handle = GetManipulatorFromId(id);
            return handle != null ? handle.CurrentPosition : new Point3d();
        }

        public PointManipGrabHandle GetManipulatorFromId(int id)
        {
            return mGrabHandles.Find(handle => handle.Id == id);
        }

        /// <summary>
        /// The handle nearest the point within epsilon; null when none is.
        /// </summary>
        public PointManipGrabHandle GetCloseGrabHandle(Point3d point, double epsilon)
        {
            PointManipGrabHandle closest = null;
            double closestDistance = epsilon;
            foreach (PointManipGrabHandle handle in mGrabHandles)
            {
                double distance = handle.CurrentPosition.distanceTo(point);
                if (distance <= closestDistance)
                {
                    closest = handle;
                    closestDistance = distance;
                }
            }
            return closest;
        }

        public void AddGrabHandle(Point3d point, int id)
        {
            PointManipGrabHandle handle = new PointManipGrabHandle(this, point, id);
            mGrabHandles.Add(handle);
            AddModifierComponent(handle);
        }

        /// <summary>
        /// Adds a handle at the id; the caller has moved the ids from it up by one.
        /// </summary>
        public void InsertGrabHandle(Point3d point, int id)
        {
            PointManipGrabHandle handle = new PointManipGrabHandle(this, point, id);
            mGrabHandles.Insert(System.Math.Min(id, mGrabHandles.Count), handle);
            AddModifierComponent(handle);
        }

        public void RemoveGrabHandle(int id, bool updateGraphics)
        {
            PointManipGrabHandle handle = GetManipulatorFromId(id);
            if (handle == null)
                return;
            mGrabHandles.Remove(handle);
            RemoveModifierComponent(handle);
            if (updateGraphics)
                UpdateGraphics();
        }

        public void RemoveAllGrabHandles()
        {
            foreach (PointManipGrabHandle handle in mGrabHandles)
                RemoveModifierComponent(handle);
            mGrabHandles.Clear();
        }

        /// <summary>
        /// Shows a handle where a point would be added; it is not one of the manipulators.
        /// </summary>
        public void AddPreviewManipulator(Point3d point)
        {
            RemovePreviewManipulator();
            mPreviewManipulator = new PointManipGrabHandle(this, point, -1);
            mPreviewManipulator.Draggable = false;
            AddModifierComponent(mPreviewManipulator);
            UpdateGraphics();
        }

        public void RemovePreviewManipulator()
        {
            if (mPreviewManipulator == null)
                return;
            RemoveModifierComponent(mPreviewManipulator);
            mPreviewManipulator = null;
            UpdateGraphics();
        }

        /// <summary>
        /// A handle activated as its drag begins reports the begin once, by the handle's id, while
        /// the handle is still where the drag starts.
        /// </summary>
        internal override void ActivateModifierComponent(FreewayModifierComponent modifierComp)
        {
            base.ActivateModifierComponent(modifierComp);
            PointManipGrabHandle handle = modifierComp as PointManipGrabHandle;
            if (handle != null && handle != mPreviewManipulator && handle.DragBegun && !mDragBegunReported)
            {
                mDragBegunReported = true;
                FireModifierEvent(new PointManipModifierEventsArgs(PointManipModifierEventsArgs.ArgContext.Begin, handle.Id));
            }
        }

        /// <summary>
        /// A handle's activation and drag, reported by the handle's id.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            PointManipGrabHandle handle = sender as PointManipGrabHandle;
            if (handle == null || handle == mPreviewManipulator)
                return;
            PointManipGrabHandleEventArgs handleEventArgs = modifierEventArgs as PointManipGrabHandleEventArgs;
            if (handleEventArgs != null)
            {
                if (handleEventArgs.mPointManipArgContext == PointManipGrabHandleEventArgs.PointManipGrabHandleArgContext.Actived)
                    FireModifierEvent(new PointManipModifierEventsArgs(PointManipModifierEventsArgs.ArgContext.PointActivated, handle.Id));
                return;
            }
            switch (modifierEventArgs.mArgContext)
            {
                case ModifierComponentEventArgs.ArgContext.Changing:
                    FireModifierEvent(new PointManipModifierEventsArgs(PointManipModifierEventsArgs.ArgContext.Dragging, handle.Id));
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    mDragBegunReported = false;
                    FireModifierEvent(new PointManipModifierEventsArgs(PointManipModifierEventsArgs.ArgContext.DraggingEnd, handle.Id));
                    break;
            }
        }
    }
}
