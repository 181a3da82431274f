/*
 * Drives the edit-edge command through host events (mouse clicks, key presses, ribbon buttons,
 * drag callbacks and HUD field commits) and checks what the last FIEditEdgeRequest the document
 * processed carries. AddFreeformEdge registers each curve with both kernels and stores the
 * resulting tag on the edge, which EdgeTag reads back so assertions can compare ids. Each test
 * follows the same order: add a body and its edges, start the command with RunEditEdge, pick an
 * edge, then do one action and inspect the newest ProcessedData entry or the selection adorners.
 * RunEditEdge adds the plug-in's control context before the command runs, and RibbonControl is
 * only called after that.
 */
extern alias BodyUtil;
extern alias FreeformModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;
using BodyUtil::Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Commands = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.Commands;
using FreeformEdge = FreeformModel::EDGE;
using FreeformKernel = FreeformModel::aiForm.FreeformKernel;
using G2MergeType = FreeformModel::Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel.G2MergeType;

namespace Tests.BodyModificationCommands
{
    /// <summary>The edit-edge steps, each from the host's events to the request handed to the document.</summary>
    public partial class BodyModificationTests
    {
        /// <summary>An edge of the body along the curve, made by the solid kernel and handed to the freeform kernel.</summary>
        private unsafe Edge AddFreeformEdge(FreewayBody body, Curve3d curve, bool periodicFaces = false)
        {
            // The payload points back to the owning body, so the edge and body stay linked from
            // the model side.
            var edge = new Edge { Curve = curve, Payload = new Payload { Body = body } };
            // The edge's id is the tag the solid kernel returns for the curve, made in a fresh
            // FINameTagDatabase rather than the document's one that AddSheet uses; EdgeTag and the
            // request assertions compare against this value.
            edge.ProviderInformation = new FreewayProviderInformationForEdge { mEdgeID = FIBodyUtility.GetCurveTag(new FINameTagDatabase(), curve) };
            body.Edges.Add(edge);
            // Both tags become native pointers, and that cast is why the method is unsafe;
            // periodicFaces passes straight through and is set true only by the split-body test.
            FreeformKernel.SetEdge((FreeformEdge*)FITagUtil.FIGetEdgeFromTag(EdgeTag(edge)), FITagUtil.FIGetBodyFromTag(body.Tag), curve, periodicFaces);
            return edge;
        }

        /// <summary>
        /// Reads the tag stored by AddFreeformEdge or AddSheet; the cast throws
        /// InvalidCastException if the edge carries another kind of provider information.
        /// </summary>
        private static TagIdType EdgeTag(Edge edge)
        {
            return ((FreewayProviderInformationForEdge)edge.ProviderInformation).mEdgeID;
        }

        /// <summary>
        /// A cubic rising from (0, 0, 0) through its edit point 1, (10, 0, 5.25), to (20, 0, 0): seen from above, as
        /// the camera looks, it lies along the x axis, where the window's points and the kernel's view points agree.
        /// </summary>
        private static NurbCurve3d Arch()
        {
            // The clamped vector repeats each end knot degree + 1 = 4 times, so the curve starts
            // on the first control point and ends on the last; the single interior knot 1 splits
            // [0, 2] into two cubic spans.
            var knots = new KnotVector(new List<double> { 0, 0, 0, 0, 1, 2, 2, 2, 2 });
            // At parameter 1 only the middle three points count, weighted 1/4, 1/2, 1/4: (0.5 + 5
            // + 4.5, 0, 1 + 3.25 + 1) = (10, 0, 5.25).
            var points = new List<Point3d> { new Point3d(0, 0, 0), new Point3d(2, 0, 4), new Point3d(10, 0, 6.5), new Point3d(18, 0, 4), new Point3d(20, 0, 0) };
            return new NurbCurve3d(3, knots, points, null, false);
        }

        /// <summary>
        /// Coordinates are truncated by the int cast, for example 10.7 becomes 10, before the left
        /// click is fired.
        /// </summary>
        private void Click(double x, double y)
        {
            mApp.EventManager.MouseEvents.FireMouseClick(new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0)));
        }

        /// <summary>The running command's ribbon control whose identifier ends as given, as the host's ribbon shows it.</summary>
        private T RibbonControl<T>(string name) where T : RibbonControl
        {
            var context = new CommandEventQueryRibbonCategoriesContext();
            mApp.CommandManager.FireQueryRibbonCategories(context);
            // Flattens categories to pages to groups to controls.
            var controls = context.PageCategories.SelectMany(c => c.Pages).SelectMany(p => p.Groups).SelectMany(g => g.Controls).ToList();
            // Sub-group controls are added one level deep only. The ToList before AddRange is
            // needed because the query reads the same list, and adding to a List while enumerating
            // it throws.
            controls.AddRange(controls.OfType<RibbonPageSubGroup>().SelectMany(g => g.Controls).ToList());
            // First throws if no control matches. The match is a suffix match, so the first
            // control in page order wins when several identifiers end alike.
            return controls.OfType<T>().First(b => b.UniqueIdentifier.EndsWith(name));
        }

        /// <summary>Runs the edit-edge command as the host does: its camera looks at the sheet's scene and the plug-in has its ribbon controls.</summary>
        private FreewayCmdInteractor RunEditEdge()
        {
            // Sets the camera's scene before the command starts, so the command runs against the
            // sheet's scene.
            mDoc.Sheet3D.ActiveCamera.Scene = mDoc.Sheet3D.Scene;
            mApp.ControlManager.ControlContexts.Add(new ControlContext("FreewayBodyModificationCommandsPlugIn"));
            return Run(Commands.EditEdgeCommand);
        }

        /// <summary>
        /// Last throws when no edit-edge request exists yet, so tests call this only after an
        /// action expected to produce one.
        /// </summary>
        private FIEditEdgeRequest EditEdgeRequest()
        {
            return mDoc.ProcessedRequests.OfType<FIEditEdgeRequest>().Last();
        }

        /// <summary>
        /// The straight edge leaves the button disabled and a click on it adds nothing; after the
        /// arch is picked the button is enabled and its click appends straighten data.
        /// </summary>
        [Fact]
        public void EditEdgeStraightensACurvedEdgeFromItsButtonButNotAStraightOne()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge straight = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 5, 0), new Point3d(20, 5, 0)));
            Edge arch = AddFreeformEdge(body, Arch());
            RunEditEdge();
            Pick(straight, new Point3d(10, 5, 0));
            RibbonControlButton straighten = RibbonControl<RibbonControlButton>("EditEdgeStraightenCmdStateCheckBox");
            Assert.False(straighten.Enabled);
            straighten.Click();
            // Searches all requests, not EditEdgeRequest, because there may be none yet and Last
            // would throw.
            Assert.Empty(mDoc.ProcessedRequests.OfType<FIEditEdgeRequest>().SelectMany(r => r.ProcessedData).OfType<FIEditEdgeStraightenRequestData>());

            // (10, 0, 5) lies just under the arch's top, 0.25 below edit point 1.
            Pick(arch, new Point3d(10, 0, 5));
            Assert.True(straighten.Enabled);
            straighten.Click();
            Assert.IsType<FIEditEdgeStraightenRequestData>(EditEdgeRequest().ProcessedData.Last());
        }

        /// <summary>
        /// After the line at y 20 is picked, a click at window (10, 20) must add a point at world
        /// (10, 20, 0), within 1e-6, on that edge's tag.
        /// </summary>
        [Fact]
        public void EditEdgeAddsAPointWhereTheCurveIsClicked()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 20, 0), new Point3d(20, 20, 0)));
            RunEditEdge();
            Pick(edge, new Point3d(1, 20, 0));
            Click(10, 20);

            var add = Assert.IsType<FIEditEdgeAddPointRequestData>(EditEdgeRequest().ProcessedData.Last());
            Assert.True(add.mNewPointPosition.isEqualTo(new Point3d(10, 20, 0), new Tol(1e-6)));
            Assert.Equal(EdgeTag(edge), add.mEdgeId);
        }

        [Fact]
        public void EditEdgeDeletesTheClickedInnerPointButKeepsTheEnds()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, Arch());
            RunEditEdge();
            Pick(edge, new Point3d(10, 0, 5));
            // Delete before any point is clicked must produce no request at all.
            Press(Keys.Delete);
            Assert.Empty(mDoc.ProcessedRequests);

            // evalPoint(1) is (10, 0, 5.25); the click uses only x 10 and y 0, so it lands on edit
            // point 1, which the delete data then names.
            Point3d inner = Arch().evalPoint(1);
            Click(inner.x, inner.y);
            Press(Keys.Delete);

            var delete = Assert.IsType<FIEditEdgeDeletePointRequestData>(EditEdgeRequest().ProcessedData.Last());
            Assert.Equal(1, delete.mPointId);
        }

        /// <summary>
        /// edge and next share the end (10, 0, 0), while far runs parallel at y 5 and meets neither
        /// of them.
        /// </summary>
        [Fact]
        public void EditEdgeMergesTheEdgeWithThePickedEdgeAtThePickedPointButNotWithAnEdgeItMeetsNowhere()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new LineSeg3d(Point3d.kOrigin, new Point3d(10, 0, 0)));
            Edge next = AddFreeformEdge(body, new LineSeg3d(new Point3d(10, 0, 0), new Point3d(20, 0, 0)));
            Edge far = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 5, 0), new Point3d(10, 5, 0)));
            FreewayCmdInteractor interactor = RunEditEdge();
            Pick(edge, new Point3d(5, 0, 0));
            var g2 = State<SelectionCommandState>(interactor, "G2MergeEdgeSelCmdState");
            // The merge slot is activated after the first pick, so the following picks go to it.
            g2.ActivateSlot();
            Pick(far, new Point3d(5, 5, 0));
            // The parallel edge is refused, so the slot stays empty.
            Assert.Empty(g2.GetSelectionSet());
            Pick(next, new Point3d(12, 0, 0));

            var merge = Assert.IsType<FIEditEdgeG2MergeRequestData>(EditEdgeRequest().ProcessedData.Last());
            Assert.Equal(EdgeTag(next), merge.mEdgeId);
            Assert.Equal(G2MergeType.G2Merge_Combine, merge.mMergeType);
            // The break point is the pick point on next, 2 past the shared end, and the merge type
            // is Combine.
            Assert.Equal(new Point3d(12, 0, 0), (Point3d)merge.mBreakPoint);
        }

        /// <summary>
        /// A full circle of radius 5 about z is set up with periodicFaces true; picking it at (5,
        /// 0, 0), a point on the circle, is enough to produce split data naming the edge and its
        /// body.
        /// </summary>
        [Fact]
        public void EditEdgeSplitsTheBodyOfAPickedEdgeOnAPeriodicFace()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new CircArc3d(Point3d.kOrigin, Vector3d.kAxisZ, 5), true);
            RunEditEdge();
            Pick(edge, new Point3d(5, 0, 0));

            var split = Assert.IsType<FIEditEdgeSplitBodyRequestData>(EditEdgeRequest().ProcessedData.Last());
            Assert.Equal(EdgeTag(edge), split.mEdgeId);
            Assert.Equal(body.Tag, split.mBodyId);
        }

        /// <summary>
        /// Wraps one left-button event at window (x, y); the test below passes the same context
        /// type to begin, move and end.
        /// </summary>
        private DragEventEndContext DragAt(int x, int y)
        {
            return new DragEventEndContext(mApp, null, null, null, new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)));
        }

        [Fact]
        public void EditEdgeCommitsAnEndPointDraggedFromItsPlaceToWhereItIsDropped()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new LineSeg3d(Point3d.kOrigin, new Point3d(20, 0, 0)));
            RunEditEdge();
            Pick(edge, new Point3d(1, 0, 0));
            // Single throws unless exactly one point modifier exists; handle id 1 is the one at
            // (20, 0, 0), as the asserted kStart position shows.
            PointManipGrabHandle end = mDoc.Modifiers.OfType<PointManipModifier>().Single().GetManipulatorFromId(1);
            end.OnDragBegin(DragAt(20, 0));
            end.OnDragMove(DragAt(26, 0));
            end.OnDragEnd(DragAt(26, 0));

            // Each step is rendered as state, id and position, so order and values are compared in
            // one assertion.
            var steps = EditEdgeRequest().ProcessedData.OfType<FIEditEdgeMovePointRequestData>().Select(m => m.mState + " " + m.mEditPointId + " " + m.mNewPosition);
            // The drag produces three steps: it starts at the point's old place, updates at the
            // drop point, and finishes there.
            Assert.Equal(new[] { "kStart 1 (20, 0, 0)", "kUpdateState 1 (26, 0, 0)", "kDone 1 (26, 0, 0)" }, steps);
        }

        [Fact]
        public void EditEdgeShowsThePercentageOfTheHoveredPointAndAddsAPointAtATypedPercentage()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new LineSeg3d(new Point3d(0, 0, 1), new Point3d(20, 0, 1)));
            var interactor = (FreewayHUDCmdInteractor)RunEditEdge();
            Pick(edge, new Point3d(1, 0, 1));
            // A hover with no button at window x 12 is what fills the percentage field.
            mApp.EventManager.MouseEvents.FireMouseMove(new MouseEventContext(mApp, null, new MouseEventArgs(MouseButtons.None, 0, 12, 0, 0)));

            HUDEditField percentage = interactor.HUDController.DescriptorFields.Fields.OfType<HUDEditField>().Single(f => f.PreText == "%");
            Assert.True(percentage.Owner.Display);
            Assert.Equal("0.4", percentage.Value);
            // The field is made active before its value is replaced and the edit committed.
            interactor.HUDController.SetActiveEditField(percentage, true);
            percentage.Value = "50";
            // The committed flag is not checked; the resulting request is the check.
            bool committed;
            interactor.HUDController.CommitEditing(out committed);

            var add = Assert.IsType<FIEditEdgeAddPointRequestData>(EditEdgeRequest().ProcessedData.Last());
            // 50 % of the way from x 0 to x 20 is 0 + 0.5 × 20 = 10, at the line's z of 1.
            Assert.True(add.mNewPointPosition.isEqualTo(new Point3d(10, 0, 1), new Tol(1e-6)), add.mNewPointPosition.ToString());
        }

        /// <summary>
        /// onward runs backwards from (20, 0, 0) to the shared end (10, 0, 0) in line with edge;
        /// the third edge turns a right angle at (20, 0, 0).
        /// </summary>
        [Fact]
        public void EditEdgeAdornsTheEdgesThatRunOnFromThePickedEdgeWithCurvatureContinuity()
        {
            FreewayBody body = AddBody(FreewayBodyType.Alias);
            Edge edge = AddFreeformEdge(body, new LineSeg3d(Point3d.kOrigin, new Point3d(10, 0, 0)));
            Edge onward = AddFreeformEdge(body, new LineSeg3d(new Point3d(20, 0, 0), new Point3d(10, 0, 0)));
            AddFreeformEdge(body, new LineSeg3d(new Point3d(20, 0, 0), new Point3d(20, 10, 0)));
            RunEditEdge();
            Pick(edge, new Point3d(5, 0, 0));

            // Exactly edge and then onward must carry selection highlights: the reversed direction
            // does not exclude onward, and the perpendicular edge is left out.
            Assert.Equal(new[] { edge, onward }, mDoc.Adorners.OfType<FreewayLineHighlightAdorner>()
                .Where(a => a.HighlightStyle == Autodesk.Catalyst.Components.Adorners.Adorners.HighlightAdornerStyles.Selection).Select(a => a.AdornedObject.Object));
        }
    }
}
