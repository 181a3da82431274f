/*
 * Checks that the managed freeform wrappers pass their state to the native kernel structures and
 * read results back from them. Test-only subclasses expose the protected native pointers, so each
 * assertion can read what the wrapper wrote. Edges come from FreeformCurveTests.KeptEdge, which
 * gives the kernel a curve and registers it under a tag, and every manipulator call passes those
 * tags. The file also covers shutdown on application close, which tags the entity tracker accepts,
 * and the FIAliasUtility queries on unknown tags and on edges that have no neighbours.
 */
extern alias FreeformModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using FreeformModel::Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Xunit;
using EdgePointManip = FreeformModel::aiForm.EdgePointManip;
using EndPointManip = FreeformModel::aiForm.EndPointManip;
using LineSeg = FreeformModel::aiForm.LineSeg;
using Session = FreeformModel::aiBase.Session;
using FreeformKernel = FreeformModel::aiForm.FreeformKernel;

namespace Tests.FIFreeformCommonModel
{
    public unsafe class EdgePointManipulatorTests
    {
        /// <summary>
        /// Exposes m_pEdgePointManip so the test can inspect the native manipulator directly and
        /// see it become null after Dispose.
        /// </summary>
        sealed class Manipulator : FIEdgePointManipulator
        {
            public Manipulator(FIEditEdgeController context) : base(context) { }
            public EdgePointManip* Native { get { return m_pEdgePointManip; } }
        }

        [Fact]
        public void TheManipulatorHandsOnItsDragAndGivesBackTheExtensionLineAndPreviewsTheKernelFills()
        {
            var controller = new FIEditEdgeController();
            var manipulator = new Manipulator(controller);
            // The drag edge runs from the origin to (4,0,2), and the along-curve starts at that
            // same point and runs to (4,4,2).
            TagIdType edgeId = FreeformCurveTests.KeptEdge(new LineSeg3d(Point3d.kOrigin, new Point3d(4, 0, 2)));
            TagIdType alongId = FreeformCurveTests.KeptEdge(new LineSeg3d(new Point3d(4, 0, 2), new Point3d(4, 4, 2)));
            EdgePointManip* native = manipulator.Native;
            // The native manipulator must be bound to the native controller that the managed
            // controller wraps, not to a copy of it.
            Assert.True(native->Controller == controller.GetEditEdgeController());

            manipulator.SetDragAlongCurve(alongId);
            manipulator.SetConstraintPlane(new Plane(new Point3d(1, 2, 3), new Vector3d(0, 0, 1)));
            manipulator.StartDrag(1, new Point2d(4, 5), edgeId);
            Assert.True(native->DragEdge == FITagUtil.FIGetEdgeFromTag(edgeId) && native->DragAlongCurve == FITagUtil.FIGetEdgeFromTag(alongId));
            Assert.Equal(new[] { 1, 4.0, 5, 3, 1 }, new[] { native->DragIndex, native->DragX, native->DragY, native->ConstraintOrigin.z, native->ConstraintNormal.z });

            // The extension line is placed in unmanaged memory and zeroed, so only start.x = 4 and
            // end.y = 1 are non-zero, and GetExtensionLine should copy them out as (4,0,0) and
            // (0,1,0).
            native->ExtensionLine = (LineSeg*)Marshal.AllocHGlobal(sizeof(LineSeg));
            *native->ExtensionLine = new LineSeg();
            native->ExtensionLine->start.x = 4;
            native->ExtensionLine->end.y = 1;
            var extension = new LineSegData();
            Assert.True(manipulator.GetExtensionLine(ref extension));
            Assert.Equal(new Point3d(4, 0, 0), extension.mStartPt);
            Assert.Equal(new Point3d(0, 1, 0), extension.mEndPt);
            var along = new List<List<double>>();
            Assert.True(manipulator.GetAlongCurvePreviewData(along));
            // The along-curve preview is a flat list of coordinates whose last three values are
            // the along edge's end point, (4,4,2).
            Assert.Equal(new[] { 4.0, 4, 2 }, along[0].Skip(along[0].Count - 3));
            var old = new List<List<double>>();
            Assert.True(manipulator.GetOldCurvePreviewData(old));
            // The old-curve preview starts at the drag edge's start point, the origin.
            Assert.Equal(new[] { 0.0, 0, 0 }, old[0].Take(3));

            // EndDrag must clear Dragging, and Dispose must release the native manipulator and
            // null the pointer, which the subclass then reads as null.
            manipulator.EndDrag(new Point2d(7, -1));
            Assert.False(native->Dragging);
            manipulator.Dispose();
            Assert.True(manipulator.Native == null);
        }

        [Fact]
        public void TheClosestPointIsLeftAloneWithoutAControllerOrAHit()
        {
            var point = new Point3d(1, 1, 1);
            Assert.False(FIEdgePointManipulator.GetClosestPointToCurve(ref point, new Point2d(), null, null, 3));
            Assert.False(FIEdgePointManipulator.GetClosestPointToCurve(ref point, new Point2d(), new FIEditEdgeController(), null, 3));
            Assert.Equal(new Point3d(1, 1, 1), point);
        }
    }

    public unsafe class ControllerTests
    {
        /// <summary>
        /// With the second base argument true, the test expects the native end-point manipulator to
        /// start as a line that is already dragging.
        /// </summary>
        sealed class EndManipulator : FIEndPointManipulator
        {
            public EndManipulator(FIEditEdgeController context) : base(context, true) { }
            public EndPointManip* Native { get { return m_pEndPointManip; } }
        }

        [Fact]
        public void ControllersForwardToTheirNativeControllersAndReleaseThemOnce()
        {
            var edit = new FIEditEdgeController();
            // Body check level and hold curves are forwarded to the native controller; its
            // hold-curve count follows the list length, 2, and ClearHoldCurves resets it to 0.
            edit.SetBodyCheckLevel(70);
            edit.SetHoldCurves(new List<TagIdType> { new TagIdType(1), new TagIdType(2) });
            Assert.Equal(70, edit.GetController()->BodyCheckLevel);
            Assert.Equal(2, edit.GetController()->HoldCurveCount);
            edit.ClearHoldCurves();
            Assert.Equal(0, edit.GetController()->HoldCurveCount);
            var point = new Point3d(7, 7, 7);
            // Tag 987654 is never registered, so evaluation fails and the point keeps its 7s.
            Assert.False(edit.EvalCurvePoint(new TagIdType(987654), 0.5, ref point));
            Assert.Equal(7.0, point.x);

            // The camera is handed to the kernel in the edited body's space.
            var sheet = new ModelSheet { ActiveCamera = new Camera { Direction = new Vector3d(0, 0, -1), Up = new Vector3d(0, 1, 0) }, Scene = new Scene { View = new View { Dimensions = new Size(800, 600) } } };
            var turn = new Matrix3d(true);
            // A quarter turn about z maps the up vector (0,1,0) to (-1,0,0) and leaves the view
            // direction (0,0,-1) unchanged because it lies on the axis; the view height comes from
            // the view's 600-pixel height.
            turn.setRotation(Point3d.kOrigin, new Vector3d(0, 0, 1), System.Math.PI / 2);
            FIEditEdgeController.UpdateCamera(sheet, turn);
            Assert.Equal(-1.0, FreeformKernel.ViewUp.x, 9);
            Assert.Equal(-1.0, FreeformKernel.ViewDirection.z, 9);
            Assert.Equal(600.0, FreeformKernel.ViewHeight);

            var end = new EndManipulator(edit);
            Assert.True(end.Native->IsLine && end.Native->Dragging);
            end.EndDrag();
            Assert.False(end.Native->Dragging);

            var transform = new FITransformEdgeController();
            transform.RespectSymmetry(true);
            Assert.True(transform.GetTransformEdgeController()->Symmetry);
            transform.Dispose();
            // After Dispose the native controller pointer is null, and the second Dispose must not
            // fail or release it again.
            Assert.True(transform.GetController() == null);
            transform.Dispose();

            var evaluation = new FICurveEvaluationController();
            Assert.True(evaluation.GetController() != null);
            evaluation.Dispose();
            Assert.True(evaluation.GetController() == null);
        }

        [Fact]
        public void ApplicationCloseReleasesTheKernelsNativeMemory()
        {
            var events = new ApplicationEvents();
            events.OnApplicationClose += AliasShutter.ApplicationEvents_OnApplicationClose;
            // ShutdownCount is static and can already be non-zero, so the test checks for an
            // increase of exactly one rather than an absolute value.
            int before = Session.ShutdownCount;
            // The handler reacts to the close fired with Before timing and no sender or document.
            events.FireApplicationClose(new ApplicationEventContext(null, null, EventContextTiming.Before));
            Assert.Equal(before + 1, Session.ShutdownCount);
        }

        [Fact]
        public void TrackersFollowOnlyTagsThatStandForAnEntity()
        {
            // Registering an 8-byte unmanaged block as an edge gives a tag that stands for an
            // entity; the stray tag is never registered.
            TagIdType edgeId = FITagUtil.Register(TagEntityKind.Edge, (void*)Marshal.AllocHGlobal(8));
            var stray = new TagIdType(987654);
            var tracker = new EntitiesTracker(null);
            // The tracker keeps only tags that resolve to an entity, so the stray tag is dropped
            // from the list.
            tracker.CreateTrackInstEnt(new List<TagIdType> { edgeId, stray });
            Assert.True(tracker.Contains(edgeId));
            Assert.False(tracker.Contains(stray));
            Assert.Equal(edgeId, tracker.GetUpdatedTagId(edgeId));
            // For an untracked tag GetUpdatedTagId returns the very same instance it was given,
            // while a tracked tag returns an equal one.
            Assert.Same(stray, tracker.GetUpdatedTagId(stray));
            tracker.Clear();
            Assert.False(tracker.Contains(edgeId));

            Assert.False(FIAliasUtility.EdgeExists(stray));
            // The registered block has no edge neighbours, so HasEdges is false and the G2 chain
            // count is 0.
            Assert.False(FIAliasUtility.HasEdges(edgeId));
            var chain = new List<TagIdType>();
            Assert.Equal(0, FIAliasUtility.GetG2ContinuousEdges(edgeId, ref chain));
        }
    }
}
