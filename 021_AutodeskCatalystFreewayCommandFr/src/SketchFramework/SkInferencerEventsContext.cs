using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    /// <summary>
    /// This class provides a event context for an inferencer event
    /// </summary>
    public class SkInferencerEventContext : EventContext
    {
        /// <summary>
        /// Fixed at construction; only InferredPosition and the flags can change afterwards.
        /// </summary>
        private Point3d mSketchPosition;
        /// <summary>
        /// Neither the constructor nor SkInferencerEvents sets this. It holds the type's default
        /// until a listener assigns it.
        /// </summary>
        private Point3d mInferredPosition;
        private MouseEventContext mMouseContext;
        /// <summary>
        /// The dispatcher fills this in after construction. Mouse down sets only the activated flag
        /// and mouse move sets both. Mouse up, double-click and drag contexts leave both false.
        /// </summary>
        private bool mDragActivated;
        private bool mDragActive;
        /// <summary>
        /// Only the double-click handler sets this; on every other context it is false.
        /// </summary>
        private bool mDoubleClick;

        public SkInferencerEventContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, Point3d position, MouseEventContext mouseContext)
            : base(application, sender)
        {
            mSketchPosition = position;
            mMouseContext = mouseContext;
        }

        /// <summary>
        /// Provides the mouse event context
        /// </summary>
        public MouseEventContext MouseEventContext
        {
            get { return mMouseContext; }
        }

        /// <summary>
        /// The sketch position, where on plane the mouse has been clicked
        /// </summary>
        public Point3d SketchPosition
        {
            get { return mSketchPosition; }
        }

        /// <summary>
        /// The inferred position, potential radius, fit, edge point where the mouse hovered
        /// </summary>
        public Point3d InferredPosition
        {
            get { return mInferredPosition; }
            set { mInferredPosition = value; }
        }

        /// <summary>
        /// Notifies that there is a drag operation and will transition to active drag
        /// if sufficient mouse movement occurs.
        /// </summary>
        public bool IsDragActivated
        {
            get { return mDragActivated; }
            set { mDragActivated = value; }
        }

        /// <summary>
        /// Notifies the listener that a drag operation is active (e.g., dragging in viewport)
        /// </summary>
        public bool IsDragActive
        {
            get { return mDragActive; }
            set { mDragActive = value; }
        }

        public bool IsDoubleClick
        {
            get { return mDoubleClick; }
            set { mDoubleClick = value; }
        }
    }

    /// <summary>
    /// This class provides the concept of a drag operation (mouse dragging an 
    /// object in the viewport in any direction)
    /// </summary>
    public class SkInferencerDragEventContext : SkInferencerEventContext
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application"></param>
        /// <param name="sender"></param>
        /// <param name="position"></param>
        /// <param name="mouseContext"></param>
        public SkInferencerDragEventContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, Point3d position, MouseEventContext mouseContext)
            : base(application, sender, position, mouseContext)
        {
            
        }
    }

    /// <summary>
    /// This class provides a specialization of the inferencer drag event used when
    /// listeners need to ask for permission to drag, allows a cancel event from
    /// drag to not drag state where drag operations are possible
    /// </summary>
    public class SkInferencerDragEventQueryContext : SkInferencerDragEventContext
    {
        /// <summary>
        /// Starts false, and a listener must set it true for the drag to begin. All listeners share
        /// one context, so the last to write the flag decides.
        /// </summary>
        private bool mPermit;

        /// <summary>
        /// Constructor for the query context
        /// </summary>
        /// <param name="application"></param>
        /// <param name="sender"></param>
        /// <param name="position"></param>
        /// <param name="mouseContext"></param>
        public SkInferencerDragEventQueryContext(Autodesk.Catalyst.Components.Framework.Objects.Application application, object sender, Point3d position, MouseEventContext mouseContext)
            : base(application, sender, position, mouseContext)
        {
        }

        /// <summary>
        /// Flag to determine whether a drag operation is enabled for the callee.
        /// </summary>
        public bool IsPermitted
        {
            get { return mPermit; }
            set { mPermit = value; }
        }
    }
}
