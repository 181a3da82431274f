using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Raised by the point manipulators state: a point of the edge begun, moved or done, added,
    /// deleted, selected or activated, a transform started or stopped, or where a new point
    /// would lie along the edge (from a start point) shown or hidden.
    /// </summary>
    public class PointManipulatorsCommandStateEventArgs : CommandStateEventArgs
    {
        public enum PointManipulatorState
        {
            Begun,
            Modifiying,
            Completed,
            PointAdded,
            PointDeleted,
            SelecetPoint,
            PointActivated,
            StartTransform,
            StopTransform,
            ShowCurPntPercent,
            HideCurPntPercent
        }

        public PointManipulatorState mModificationState;

        /// <summary>
        /// The id of the point's handle; -1 for a point not yet added.
        /// </summary>
        public int mHandleId = -1;

        public Point3d mCurrentPosition;

        /// <summary>
        /// Where the percentage along the edge is measured from.
        /// </summary>
        public Point3d mStartPosition;

        public TagIdType mEdgeId;

        public PointManipulatorsCommandStateEventArgs(PointManipulatorState state)
        {
            mModificationState = state;
        }

        public PointManipulatorsCommandStateEventArgs(PointManipulatorState state, int handleId, Point3d currentPosition, TagIdType edgeId)
        {
            mModificationState = state;
            mHandleId = handleId;
            mCurrentPosition = currentPosition;
            mEdgeId = edgeId;
        }

        public PointManipulatorsCommandStateEventArgs(PointManipulatorState state, Point3d startPosition, Point3d currentPosition, TagIdType edgeId)
        {
            mModificationState = state;
            mStartPosition = startPosition;
            mCurrentPosition = currentPosition;
            mEdgeId = edgeId;
        }
    }
}
