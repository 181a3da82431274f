/*
 * Implements an interactive command that flattens one curved, non-linear edge of a body onto a
 * plane. The command has two modes. In fit plane mode, a plane is built through the edge's end
 * points and the user turns it about the edge with an angular modifier. In parallel plane mode,
 * the user picks a face or work plane, or the view direction stands in for one. Selection, option
 * and modifier handlers store the chosen body, edge, end points, transform and plane in shared
 * fields and push them into a single planarize request created in OnBegin.
 * CreateGraphicalRepresentation draws the preview from those fields, and ExecuteRequest submits
 * the request only for a non-preview run. The undo/redo overloads hand the affected body id back
 * to the request so it can resynchronise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.UI.Controls;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Graphics;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Drives the planarize command through command states declared in CreateCommandStates. It also
    /// supplies the context page names and implements CreateGraphicalRepresentation for temporary
    /// preview graphics. Most members read or write the shared edit fields below, so the order in
    /// which the selection handlers run matters.
    /// </summary>
    public class FreewayPlanarizeCommandInteractor : FreewayFreeformInteractor, 
        IContextPageDisplayer, IDisplaysTemporaryGraphics
    {
        #region Ids
        /// <summary>
        /// Identifiers given to command states and passed to GetCommandState. The selection
        /// handlers also compare sender.UniqueIdentifier against them to tell edge selection from
        /// plane selection, so each state must keep a distinct value.
        /// </summary>
        const string IDS_PLANARIZE_DEFAULT_SEL_STATE = "PlanarizeDefaultSelState";
        const string IDS_PLANARIZE_EDGE_SEL_STATE    = "PlanarizeEdgeSelState";
        const string IDS_PLANARIZE_PLANE_SEL_STATE   = "PlanarizePlaneSelState";
        const string IDS_PLANARIZE_MODE_STATE        = "PlanarizeModeState";
        const string IDS_PLANARIZE_COMMAND_STATE     = "PlanarizeCurveCommand";
        const string IDS_PLANARIZE_CURVE_NETWORK_SEL_STATE = "AliasCurveNetwork";

        // modifier state
        const string IDS_PLANARIZE_VIEW_UP_VECTOR_MANIP_STATE = "ViewUpVectorManipState";
        /// <summary>
        /// Identifier of the AngularValueCommandState that holds the fit plane rotation.
        /// StartRotationModifier, ClearGraphics, CreateGraphicalRepresentation and the
        /// distance-event handler all look it up by this id.
        /// </summary>
        const string IDS_PLANARIZE_ANGULAR_TRANSFORMER = "AngularTransformState";
        /// <summary>
        /// Identifier of the PointManipulatorsCommandState that receives the edge's end points in
        /// OnEdgeSelected and whose grab handles ClearGraphics removes.
        /// </summary>
        const string IDS_EDIT_EDGE_MANIP_STATE = "PointManipCmdState";
        #endregion

        #region Strings
        /// <summary>
        /// Passed as the third constructor argument of the plane selection state, the same slot
        /// that receives "Edge Selection" for the edge state.
        /// </summary>
        private const string mStrPlaneSelName = "Select Plane";
        #endregion Strings

        #region Data members
        /// <summary>
        /// The one request that carries every setting to the geometry operation. OnBegin creates it
        /// and OnCleanUpRequests drops it. Most handlers call it with no null check, so they rely
        /// on OnBegin having run first.
        /// </summary>
        private FIPlanarizeRequest mPlanarizeRequest = null;
        /// <summary>
        /// Set true when the command cancels, so the single-transaction undo/redo overload then
        /// returns early.
        /// </summary>
        private bool mCancelling = false;
        /// <summary>
        /// Records whether the camera handlers are subscribed, so that AdviseCameraEvents and
        /// UnAdviseCameraEvents each act at most once per subscription.
        /// </summary>
        private bool mbCameraAdvise = false;
        /// <summary>
        /// Set true in OnBegin and false in OnEnd.
        /// </summary>
        private bool mbFirstAddPoint;

        /// <summary>
        /// Target plane for parallel plane mode, in world space as returned by GetPlane with the
        /// path transform applied. It stays null until a face or work plane is picked, and is
        /// cleared on unselect or on a switch to fit plane mode. ValidateInputsForRequest requires
        /// it outside fit plane mode.
        /// </summary>
        private BoundedPlane mPlane = null;

        /// <summary>
        /// Component of the selected edge, taken from the edge selection info.
        /// CreateGraphicalRepresentation draws nothing while it is null.
        /// </summary>
        private FreewayComponent mActiveComponent = null;
        /// <summary>
        /// The edited body, its id and the edited edge id. OnEdgeSelected sets all three together,
        /// and a new edge selection or an edge unselect clears all three together. A null
        /// mEditEdgeId is the usual test for "no edge yet".
        /// </summary>
        private FreewayBody mEditBody = null;
        private TagIdType mEditBodyId = null;
        private TagIdType mEditEdgeId = null;

        /// <summary>
        /// Scene node for the on-plane point marker. It is added directly under the scene root, so
        /// ClearPlanePointGraphics must remove it explicitly.
        /// </summary>
        private Node mOnPlanePointGraphics = null;
        /// <summary>
        /// Point reported by the point manipulator when a drag completes. It is forwarded to the
        /// request as the point the plane passes through.
        /// </summary>
        private Point3d mOnPlanePoint;

        /// <summary>
        /// Dashed yellow line drawn between the edge end points in fit plane mode. It hangs off the
        /// scene root, so it is removed by hand when graphics are cleared or parallel mode is
        /// drawn.
        /// </summary>
        private Node mLineNode = null;

        /// <summary>
        /// Rotation of the fit plane about the edge. SetUpForSelectEdge resets it to 0 for each new
        /// edge, and it is refreshed from the angular state while the modifier is dragged or
        /// completed.
        /// </summary>
        private double mDraftAngValue = 0.0;

        /// <summary>
        /// Edge end points, evaluated at the first and last parameter of the edge's domain in
        /// OnEdgeSelected. They feed the glyph midpoint, the fit plane, the guide line and the
        /// rotation axis.
        /// </summary>
        private Point3d mPntFirst;
        private Point3d mPntLast;

        /// <summary>
        /// Instance of the perpendicular marker. It is added under the scene root, and
        /// DrawPerpendicularSign replaces it on each call so at most one exists.
        /// </summary>
        private Instance mInstLinePS = null;
        /// <summary>
        /// Fit plane built in the last CreateGraphicalRepresentation pass. It is null in parallel
        /// mode and before an edge is chosen, which makes DrawPerpendicularSign return early.
        /// </summary>
        private BoundedPlane mProjectPlane = null;

        /// <summary>
        /// Unit direction of the fit plane at zero rotation. It is computed in OnEdgeSelected as
        /// the edge vector crossed with the reversed camera direction, so it is perpendicular to
        /// both the edge and the view.
        /// </summary>
        private Vector3d mPlaneInitialDirection;
        /// <summary>
        /// Net transformation of the selected edge's occurrence path, recorded by SelectionHandler.
        /// It stays identity until an edge is picked. It maps edge points for the point manipulator
        /// and is inverted for the camera and the rotation modifier.
        /// </summary>
        private Matrix3d mXformMat = Matrix3d.Identity;
        /// <summary>
        /// Graphics for the symmetry mirror plane. These exist only while symmetry is on and the
        /// edge has mirror edges.
        /// </summary>
        private MirrorPlaneGraphics mMirrorPlane = null;
        #endregion Data members

        #region Constructor,  InitialGestureHandlers
        /// <summary>
        /// Only forwards to the base interactor. Command states are built later, when OnBegin calls
        /// the base implementation.
        /// </summary>
        public FreewayPlanarizeCommandInteractor(Application application,
                           FreewayDocument document,
                           Command command) :
            base(application, document, command)
        {
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Returns a single enable condition: the command can be invoked from context when an edge
        /// is selected.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> enableConditions = new List<SelectionStateInfo>();
            SelectionCommandState.SelectionCmdStateFilter selFilter = SelectionCommandState.SelectionCmdStateFilter.Edge;
            SelectionStateInfo info = new SelectionStateInfo(selFilter, true);
            enableConditions.Add(info);

            return enableConditions;
        }
        #endregion Event handler

        /// <summary>
        /// Builds a two-triangle quad from four corners, all offset by lift along the normalised
        /// normal. With bReversed the corners are emitted in reverse order and the normal is
        /// negated, so the quad faces the other way. CreateGraphicalRepresentation calls this once
        /// each way to get a quad visible from both sides.
        /// </summary>
        public static Geometry CreateGeometry(IStorageProvider node,
                                      double lift,
                                      Point3d p1,
                                      Point3d p2,
                                      Point3d p3,
                                      Point3d p4,
                                      Vector3d normal,
                                      bool bReversed)
        {
            // The flipped normal and the per-vertex normals come from the original normal, not the
            // lift-scaled copy, so only the positions move.
            Vector3d flipNormal = -normal;
            Vector3d normalVec  = normal;
            // The offset has length lift whatever the normal's length. For example, normal (0,0,2)
            // with lift 0.5 gives offset (0,0,0.5). The callers in this class pass lift 0, which
            // leaves the corners where they are.
            normalVec.normalize();
            normalVec *= lift;
            p1 += normalVec;
            p2 += normalVec;
            p3 += normalVec;
            p4 += normalVec;

            // Front-facing case: corners p1..p4 in order with the given normal. The else branch
            // writes p4..p1 with the flipped normal.
            if (!bReversed)
            {
                Triangles tri =
                    new Triangles(node, TriangleFormat.TriangleList);
                tri.Positions = new float[]{
                (float)p1.x, (float)p1.y, (float)p1.z,
                (float)p2.x, (float)p2.y, (float)p2.z,
                (float)p3.x, (float)p3.y, (float)p3.z,
                (float)p4.x, (float)p4.y, (float)p4.z,
            };
                tri.Normals = new float[]{
                (float)normal.x, (float)normal.y, (float)normal.z,
                (float)normal.x, (float)normal.y, (float)normal.z,
                (float)normal.x, (float)normal.y, (float)normal.z,
                (float)normal.x, (float)normal.y, (float)normal.z,
            };
                tri.PrimitiveCount = 2;
                tri.Indices = new int[]{
                0, 1, 2, 3, 0,
            };
                return tri;
            }
            else
            {

                Triangles tri =
                    new Triangles(node, TriangleFormat.TriangleList);

                tri.Positions = new float[]{
                (float)p4.x, (float)p4.y, (float)p4.z,
                (float)p3.x, (float)p3.y, (float)p3.z,
                (float)p2.x, (float)p2.y, (float)p2.z,
                (float)p1.x, (float)p1.y, (float)p1.z,
            };
                tri.Normals = new float[]{
                (float)flipNormal.x, (float)flipNormal.y, (float)flipNormal.z,
                (float)flipNormal.x, (float)flipNormal.y, (float)flipNormal.z,
                (float)flipNormal.x, (float)flipNormal.y, (float)flipNormal.z,
                (float)flipNormal.x, (float)flipNormal.y, (float)flipNormal.z,
            };
                tri.PrimitiveCount = 2;
                tri.Indices = new int[]{
                0, 1, 2, 3, 0,
            };
                return tri;
            }
        }

        /// <summary>
        /// Builds the quad's outline from the same four corners. The index list ends back at 0 so
        /// the last corner joins the first.
        /// </summary>
        public static Geometry CreateLinesGeometry(IStorageProvider node,
                                  Point3d p1,
                                  Point3d p2,
                                  Point3d p3,
                                  Point3d p4)
        {
            Lines tri = new Lines(node, LineFormat.LineList);
            tri.Positions = new float[]{
                        (float)p1.x, (float)p1.y, (float)p1.z,
                        (float)p2.x, (float)p2.y, (float)p2.z,
                        (float)p3.x, (float)p3.y, (float)p3.z,
                        (float)p4.x, (float)p4.y, (float)p4.z,
                    };
            tri.PrimitiveCount = 4;

            tri.Indices = new int[]{
                        0, 1, 2, 3, 0,
                    };
            return tri;
        }

        /// <summary>
        /// Turns a flat array of x,y,z triples from the curve controller into one line primitive
        /// through the points in order. For example, 12 floats give 4 points, indices 0..3 and a
        /// PrimitiveCount of 3 segments. The array length is expected to be a multiple of 3.
        /// </summary>
        public static Geometry CreateCurveGeometry(IStorageProvider node,
                                                 float[] coords)
        {

            Lines curve = new Lines(node, LineFormat.LineList);
            curve.Positions = coords;
            int numPoints = coords.Length / 3;
            curve.PrimitiveCount = numPoints - 1;
            int[] indices = new int[numPoints];
            for (int i = 0; i < numPoints; i++)
                indices[i] = i;

            curve.Indices = indices;

            return curve;
        }

        /// <summary>
        /// Makes the dashed guide line between two points. It is yellow and one pixel wide, sits in
        /// the foreground depth layer, cannot be picked, and is forced visible at interactive
        /// priority. The group is returned so the caller can keep it and remove it later.
        /// </summary>
        private Node CreateLineNode(IStorageProvider storage,
                                    Point3d startPoint,
                                    Point3d endPoint)
        {
            Lines mesh = new Lines(storage, LineFormat.LineList);
            mesh.Positions = new float[]{
                (float)startPoint.x, (float)startPoint.y, (float)startPoint.z,
                (float)endPoint.x,   (float)endPoint.y,   (float)endPoint.z};
            mesh.PrimitiveCount = 2;
            mesh.Indices = new int[]{ 0, 1 };
            Instance instance = new Instance(mesh);
            Group group = new Group(storage);
            group.AddNode(instance);

            LineAppearance appearance = new LineAppearance(storage);
            appearance.Color = Color.Yellow;
            appearance.Weight = 1;
            appearance.Space = LineAppearance.WeightSpace.Pixel;
            appearance.Style = LineAppearance.LineStyle.Dash;
            LineAppearanceAttribute lineAppearance =
                new LineAppearanceAttribute(appearance);

            group.Attributes.Add(lineAppearance);
            group.Attributes.SetDepthLayer(
                DepthLayerManager.Layers.Foreground,
                Statics.RANKED_PRIORITY_BELOW_COMPONENTS);
            group.Attributes.SetSelectability(false,
                Statics.RANKED_PRIORITY_BELOW_COMPONENTS);
            group.Attributes.SetVisibility(true,
                Statics.RANKED_PRIORITY_INTERACTIVE_COMMAND);
            return group;
        }

        #region Create command states
        /// <summary>
        /// Called from base.OnBegin to declare, in order, the states this command uses: a terminal
        /// default selection state, edge selection, plane selection, the mode option, the angle
        /// value and the point manipulators. Handlers find them again only through the ids above.
        /// </summary>
        protected override void CreateCommandStates()
        {
            #region Default selection state
            // Terminal state with filter None. It picks nothing, and
            // OnQueryNextSelectionStateOnCompletion switches to it once the required selections
            // are done, which ends the selection chain.
            SelectionCommandState defaultSelectionState =
                new SelectionCommandState(Application,            // Application property
                                          this,                   // FreewayCmdInteractor property
                                          "Default Selection",           // unique id
                                          true);                  // is default state
            
            defaultSelectionState.SetSelectionCmdStateFilter(
                SelectionCommandState.SelectionCmdStateFilter.None);
            defaultSelectionState.SetSelectionCmdStateBodyTypeFilter(
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            
            defaultSelectionState.UniqueIdentifier = IDS_PLANARIZE_DEFAULT_SEL_STATE;
            defaultSelectionState.MultiSelection = false;
            defaultSelectionState.DefaultActive = false;
            defaultSelectionState.ValidSelectionEssentialForCmdPreview = false;
            defaultSelectionState.ValidForSelectionPill = false;
            defaultSelectionState.ValidForAutoSelect = false;

            this.AddCommandState(defaultSelectionState);
            #endregion

            // Add a command state to select edge
            GlyphableSelectionCommandStateRbC stateSelectEdge =
                new GlyphableSelectionCommandStateRbC(Application,
                                                      this,
                                                      "Edge Selection",
                                                      true);

            // Accepts only edges. Linear edges are further rejected in
            // OnSelectionEvent_SelectPermitted and OnSelectionCommandStateEvent_PreSelected.
            stateSelectEdge.SetSelectionCmdStateFilter(
                SelectionCommandState.SelectionCmdStateFilter.Edge);
            stateSelectEdge.SetSelectionCmdStateBodyTypeFilter(
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            stateSelectEdge.UniqueIdentifier = IDS_PLANARIZE_EDGE_SEL_STATE;
            stateSelectEdge.ControlText =
                Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_SEL_STATE;
            stateSelectEdge.ControlRibbonGroupName =
                Properties.BodyModificationCommandsRes.IDS_SELECTIONS_GROUP_NAME;
            stateSelectEdge.MultiSelection = false;
            // The only state that starts active, so the command opens by asking for an edge.
            stateSelectEdge.DefaultActive = true;
            stateSelectEdge.HasRibbonRepresentation = true;
            stateSelectEdge.ValidSelectionEssentialForCmdPreview = false;
            stateSelectEdge.ValidForAutoSelect = false;
            stateSelectEdge.ValidForSelectionPill = true;
            stateSelectEdge.GlyphText = Properties.BodyModificationCommandsRes.IDS_PLANARIZE_EDGE_SEL_STATE;
            stateSelectEdge.Prompt = Properties.BodyModificationCommandsRes.IDS_PLANARIZE_EDGE_SEL_PROMPT;
            AddCommandState(stateSelectEdge);

            // Add a command state to select plane
            GlyphableSelectionCommandStateRbC stateSelectPlane =
                new GlyphableSelectionCommandStateRbC(Application,
                                                      this,
                                                      mStrPlaneSelName,
                                                      true);

            // Accepts several entity kinds, but GetPlane only yields a plane for planar,
            // cylindrical or conical faces and for work planes. Any other pick leaves mPlane null.
            stateSelectPlane.SetSelectionCmdStateBodyTypeFilter(
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            stateSelectPlane.SetSelectionCmdStateFilter(
                SelectionCommandState.SelectionCmdStateFilter.MeshBody |
                SelectionCommandState.SelectionCmdStateFilter.Edge |
                SelectionCommandState.SelectionCmdStateFilter.WorkPlane |
                SelectionCommandState.SelectionCmdStateFilter.Face |
                SelectionCommandState.SelectionCmdStateFilter.Face);
            stateSelectPlane.UniqueIdentifier = IDS_PLANARIZE_PLANE_SEL_STATE;
            stateSelectPlane.ControlText =
                Properties.BodyModificationCommandsRes.IDS_EDIT_EDGE_PLANE_SEL_STATE;
            stateSelectPlane.ControlRibbonGroupName =
                Properties.BodyModificationCommandsRes.IDS_SELECTIONS_GROUP_NAME;
            stateSelectPlane.MultiSelection = false;
            // Not active at start. In parallel plane mode it is reached after edge selection
            // through OnQueryNextSelectionStateOnCompletion, or through ActivateSlot in
            // OnPlanarizeModeChanged.
            stateSelectPlane.DefaultActive = false;
            stateSelectPlane.HasRibbonRepresentation = true;
            stateSelectPlane.ValidSelectionEssentialForCmdPreview = false;
            stateSelectPlane.ValidForAutoSelect = false;
            // Starts out of the selection pill. OnPlanarizeModeChanged adds or removes its pill
            // slot as the mode changes.
            stateSelectPlane.ValidForSelectionPill = false;
            stateSelectPlane.GlyphText = Properties.BodyModificationCommandsRes.IDS_PLANARIZE_PLANE_SEL_STATE;
            stateSelectPlane.Prompt = Properties.BodyModificationCommandsRes.IDS_PLANARIZE_PLANE_SEL_PROMPT;
            AddCommandState(stateSelectPlane);

            // Mode option with two choices, fit plane and parallel plane. IsInFitPlaneMode
            // compares the selected option text with the fit plane resource string. OnBegin then
            // selects the parallel plane option explicitly.
            GlyphableOptionCommandState mcsPlanarizeMode =
                new GlyphableOptionCommandState(Application, this, true);
            mcsPlanarizeMode.UniqueIdentifier = IDS_PLANARIZE_MODE_STATE;
            mcsPlanarizeMode.ControlText =
                Properties.BodyModificationCommandsRes.IDS_PLANARIZE_EDGE_MODE_STATE_CONTROL_TEXT;
            mcsPlanarizeMode.AddCommandStateOption(
                Statics.GlyphMenuStruct(
                    Properties.BodyModificationCommandsRes.IDS_PLANARIZE_FIT_PLANE_MODE_STATE,
                    GlyphPositionEnum.TrailingEdge),
                true);
            mcsPlanarizeMode.AddCommandStateOption(
                Statics.GlyphMenuStruct(
                    Properties.BodyModificationCommandsRes.IDS_PLANARIZE_PARALLEL_PLANE_MODE_STATE,
                    GlyphPositionEnum.TrailingEdge));
            // With this false, OnPreOptionChange's request to trigger a preview is not relied on.
            // OnOptionChanged handles the switch instead.
            mcsPlanarizeMode.FirePreOptionChange = false;
            mcsPlanarizeMode.CreateGlyph();
            // The post-increment moves the shared U placement index on, so the next glyph created
            // by this interactor is placed beside this one.
            mcsPlanarizeMode.SetGlyphPlacementIndex(mGlyphPlacementIndexU++,
                                                    mGlyphPlacementIndexV,
                                                    mGlyphInitOffsetU,
                                                    mGlyphInitOffsetV);
            mcsPlanarizeMode.SetUIType(UIRepEnum.RIBBONBUTTONS);
            AddCommandState(mcsPlanarizeMode);

            // Holds the fit plane rotation and allows negative values so the plane can turn either
            // way. Its ribbon stays hidden until StartRotationModifier shows it.
            AngularValueCommandState acs = new AngularValueCommandState(
                Application,
                this);
            acs.PositiveValuesOnly = false;
            acs.ValidForSelectionPill = true;
            acs.ControlText = Properties.BodyModificationCommandsRes.IDS_INSERT_EDGE_ANGLE_VALUE_CONTROL_TEXT;
            acs.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_INSERT_EDGE_ANGLE_VALUE_CONTROL_TEXT;
            acs.UniqueIdentifier = IDS_PLANARIZE_ANGULAR_TRANSFORMER;
            acs.ShowRibbon = false;
            AddCommandState(acs);

            // Grab handles for the edge end points. Not tied to the selection, so OnEdgeSelected
            // supplies its data directly.
            PointManipulatorsCommandState mcsPointManipState =
                new PointManipulatorsCommandState(Application, this);
            mcsPointManipState.UniqueIdentifier = IDS_EDIT_EDGE_MANIP_STATE;
            mcsPointManipState.SelectionDependent = false;
            AddCommandState(mcsPointManipState);
        }
        #endregion

        /// <summary>
        /// Sets the preview flag on every call, but submits only when not previewing and an edge
        /// and body are chosen. The body is added, then a step transaction carrying the body and
        /// edge ids is created before the change request is processed. OnTransactionManagerUndoRedo
        /// later looks for that transaction type to recover the body id.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            mPlanarizeRequest.Preview = preview;

            if ((mEditEdgeId != null) && (mEditBody != null) && (preview == false))
            {
                mPlanarizeRequest.AddBody(mEditBodyId, mEditBody);

                PlanarizeCurveStepTransaction trans = new PlanarizeCurveStepTransaction(doc, mEditBodyId, mEditEdgeId, this);

                doc.ProcessChangeRequest(mPlanarizeRequest, ref status);
            }
        }

        /// <summary>
        /// Perform the final tasks of the command.
        /// </summary>
        private void PostExecuteRequest(FreewayStatus status)
        {
        }

        /// <summary>
        /// Fit plane mode needs only the edge, because the plane comes from the edge itself.
        /// Parallel mode also needs a picked plane.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            if (IsInFitPlaneMode())
            {
                return (mEditEdgeId != null);
            }
            else
            {
                return ((mEditEdgeId != null) && (null != mPlane));
            }
        }

        /// <summary>
        /// Chains the selection states. In fit plane mode, finishing either edge or plane selection
        /// goes to the terminal default state. In parallel mode, edge selection leads to plane
        /// selection and plane selection to the terminal state.
        /// </summary>
        protected override void OnQueryNextSelectionStateOnCompletion(SelectionCommandState sender, QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs)
        {
            SelectionCommandState previousActiveSelectionState = sender as SelectionCommandState;

            if (IsInFitPlaneMode())
            {
                if ((previousActiveSelectionState.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE) ||
                    (previousActiveSelectionState.UniqueIdentifier == IDS_PLANARIZE_PLANE_SEL_STATE))
                    queryNextSelStateArgs.mNextSelStateToActivate =
                        GetCommandState<SelectionCommandState>(IDS_PLANARIZE_DEFAULT_SEL_STATE);
            }
            else
            {
                if (previousActiveSelectionState.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
                    queryNextSelStateArgs.mNextSelStateToActivate =
                        GetCommandState<SelectionCommandState>(IDS_PLANARIZE_PLANE_SEL_STATE);
                else if (previousActiveSelectionState.UniqueIdentifier == IDS_PLANARIZE_PLANE_SEL_STATE)
                    queryNextSelStateArgs.mNextSelStateToActivate =
                        GetCommandState<SelectionCommandState>(IDS_PLANARIZE_DEFAULT_SEL_STATE);
            }
        }

        protected override void OnSelectionCommandStateEvent_Activated(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        /// <summary>
        /// While edge selection is active, picks on linear edges are refused and marked handled. An
        /// edge counts as linear if the body utility says so by edge id or if its curve tests
        /// linear. Edges without freeform provider information pass through unchanged.
        /// </summary>
        protected override void OnSelectionEvent_SelectPermitted(SelectionEventQueryContext context)
        {
            SelectionCommandState state = GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_PLANARIZE_EDGE_SEL_STATE);
            if ((state != null) && state.Active)
            {
                Edge edge = context.Selection.PathedObject.Object as Edge;
                if (edge != null)
                {
                    FreewayProviderInformationForEdge providerEdge =
                        edge.ProviderInformation as FreewayProviderInformationForEdge;

                    if (providerEdge != null)
                    {
                        if (FIBodyUtility.IsEdgeLinear(providerEdge.mEdgeID) ||
                            IsCurveLinear(edge.Curve))
                        {
                            context.IsPermitted = false;
                            context.Handled = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hides the selection pill whenever preselection changes.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_PreselectChanged(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            ShowSelectionPill(false);
        }

        protected override void OnSelectionCommandStateEvent_Selected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // On a new edge, the previous edge's fields and scene graphics are cleared first.
            // SelectionHandler must then run before OnEdgeSelected, because it records mXformMat,
            // which OnEdgeSelected hands to the point manipulator and the mirror plane.
            if (sender.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
            {
                mEditBody = null;
                mEditBodyId = null;
                mEditEdgeId = null;
                mProjectPlane = null;
                ClearGraphics();
                SelectionHandler(sender, args);
                mPlanarizeRequest.SetActionType(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_PLANARIZE_FACE);
                OnEdgeSelected(sender, args);

                // In fit plane mode, draws the guide line and starts the rotation modifier at
                // angle 0 for the new edge.
                if (IsInFitPlaneMode())
                    SetUpForSelectEdge();

                // update the glyph
                GlyphableOptionCommandState acsOption =
                    GetCommandState<GlyphableOptionCommandState>(IDS_PLANARIZE_MODE_STATE);
                // Places the mode glyph at the edge's chord midpoint. For example, end points
                // (0,0,0) and (4,2,0) put it at (2,1,0).
                acsOption.SetGlyph3DPosition = new Point3d(
                    (mPntFirst.x + mPntLast.x) / 2,
                    (mPntFirst.y + mPntLast.y) / 2,
                    (mPntFirst.z + mPntLast.z) / 2);
                acsOption.ShowGlyph();
            }
            else if (sender.UniqueIdentifier == IDS_PLANARIZE_PLANE_SEL_STATE)
            {
                // A plane pick sets the same action type as an edge pick, then derives mPlane and,
                // if an edge exists, the plane normal.
                mPlanarizeRequest.SetActionType(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_PLANARIZE_FACE);
                OnPlaneSelected(sender, args);
            }
        }

        protected override void OnSelectionCommandStateEvent_UnSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
            {
                // The G2 highlighting is handled before the edit fields are cleared. Unselecting
                // the edge resets everything tied to it, and unselecting the plane drops only
                // mPlane.
                HandleG2ConnectedEdgeSelection(sender, args);
                mEditBody = null;
                mEditBodyId = null;
                mEditEdgeId = null;
                mProjectPlane = null;
                ClearGraphics();
            }
            else if (sender.UniqueIdentifier == IDS_PLANARIZE_PLANE_SEL_STATE)
            {
                mPlane = null;
            }
        }

        protected override void OnSelectionCommandStateEvent_PreSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // Mirrors the linear edge test of OnSelectionEvent_SelectPermitted at preselect time.
            // A linear edge is marked not permitted and returns before G2 highlighting, so
            // continuous edges are highlighted only for edges that can be planarized.
            if (sender.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
            {
                Edge edge = args.mLastSelection.PathedObject.Object as Edge;
                if (edge != null)
                {
                    FreewayProviderInformationForEdge providerEdge =
                        edge.ProviderInformation as FreewayProviderInformationForEdge;

                    if (providerEdge != null)
                    {
                        if (FIBodyUtility.IsEdgeLinear(providerEdge.mEdgeID) ||
                            IsCurveLinear(edge.Curve))
                        {
                            // The cast assumes the selection context carried by the event args is
                            // a query context whenever a linear edge is preselected.
                            SelectionEventQueryContext context =
                                args.mSelectionEventContext as SelectionEventQueryContext;

                            context.IsPermitted = false;
                            return;
                        }
                    }
                }
                HandleG2ConnectedEdgeHighlighting(sender, args);
            }
        }

        protected override void OnSelectionCommandStateEvent_UnPreselected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            // Preselect and unpreselect both go to the same G2 highlighting routine, so highlights
            // added for continuous edges are taken back when the cursor leaves.
            if (sender.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
                HandleG2ConnectedEdgeHighlighting(sender, args);
        }

        protected override void OnPreOptionChange(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
            // Asks for a preview refresh whenever an option is about to change.
            optionCmdStateArgs.eventTriggersPreview = true;
        }

        protected override void OnOptionChanged(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
            GlyphableOptionCommandState optionCommandState =
                sender as GlyphableOptionCommandState;

            // Only the mode option is handled. The action type is reset to planarize face before
            // the mode switch updates the request.
            if (IDS_PLANARIZE_MODE_STATE == optionCommandState.UniqueIdentifier)
            {
                mPlanarizeRequest.SetActionType(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_PLANARIZE_FACE);
                OnPlanarizeModeChanged(sender);
            }
        }

        /// <summary>
        /// Dispatches modifier events by their argument type, checking in order: the planarize
        /// apply-position event, distance events from the angular modifier, then point manipulator
        /// events. Each branch returns once matched, so one event is handled once.
        /// </summary>
        protected override void OnOtherCommandStateEventInvoked(object sender, CommandStateEventArgs cmdEventArgs)
        {
            PlanarizeCommandStateEventArgs apes = cmdEventArgs as PlanarizeCommandStateEventArgs;

            if (apes != null)
            {
                mPlanarizeRequest.SetActionType(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_APPLY_POSITION);
                return;
            }

            DistanceCommandStateEventArgs linearArgs = cmdEventArgs as DistanceCommandStateEventArgs;
            if (linearArgs != null)
            {
                switch (linearArgs.mModificationState)
                {
                    case DistanceCommandStateEventArgs.DistanceModificationState.Completed:
                    // Both the in-progress and completed drag states copy the angle and rebuild
                    // the fit plane, so the request's plane normal follows the drag. The plane is
                    // built from mPlaneInitialDirection rotated by the new angle.
                    case DistanceCommandStateEventArgs.DistanceModificationState.Modifiying:
                        AngularValueCommandState angularState =
                            GetCommandState<AngularValueCommandState>(IDS_PLANARIZE_ANGULAR_TRANSFORMER);
                        mDraftAngValue = angularState.Value;

                        BoundedPlane projectPlane = GenerateProjectPlane(mPntFirst, mPntLast);
                        mPlanarizeRequest.SetPlaneNormal(projectPlane.normal);
                        break;
                }
                return;
            }

            PointManipulatorsCommandStateEventArgs pm = cmdEventArgs as PointManipulatorsCommandStateEventArgs;
            if (pm != null)
            {
                switch (pm.mModificationState)
                {
                    // Only a completed drag updates the point, and only when a plane has been
                    // picked. Intermediate drag states are ignored.
                    case PointManipulatorsCommandStateEventArgs.PointManipulatorState.Completed:
                        if (mPlane != null)
                        {
                            mOnPlanePoint = pm.mCurrentPosition;
                            mPlanarizeRequest.SetPointOnPlane(mOnPlanePoint);
                            UpdateCurveNetwork();
                        }
                        break;
                }
            }
        }

        protected override void OnPostCommandStatesActivation()
        {
        }

        /// <summary>
        /// Builds a small perpendicular marker from two segments: p1 to the midpoint of p2 and p3,
        /// and p2 to p3. With DrawPerpendicularSign's offsets, p1 is +(2,0,0), p2 is +(1,1,0) and
        /// p3 is +(3,1,0), so the midpoint is +(2,1,0). That gives a stem from (2,0) up to (2,1)
        /// with a bar from (1,1) to (3,1).
        /// </summary>
        private Geometry CreatePerpendicularSign(IStorageProvider node,
                                 Point3d p1,
                                 Point3d p2,
                                 Point3d p3)
        {
            Point3d pMid = new Point3d(
                (p2.x + p3.x) * 0.5,
                (p2.y + p3.y) * 0.5,
                (p2.z + p3.z) * 0.5);

            Lines tri = new Lines(node, LineFormat.LineList);
            tri.Positions = new float[]{
                        (float)p1.x, (float)p1.y, (float)p1.z,
                        (float)pMid.x, (float)pMid.y, (float)pMid.z,
                        (float)p2.x, (float)p2.y, (float)p2.z,
                        (float)p3.x, (float)p3.y, (float)p3.z,
                    };
            tri.PrimitiveCount = 2;

            tri.Indices = new int[]{
                        0, 1, 2, 3 ,
                    };
            return tri;
        }

        /// <summary>
        /// Shows the perpendicular marker only when the view direction is perpendicular to the fit
        /// plane's normal, within the default tolerance. Any earlier marker is removed first, so a
        /// view that no longer qualifies leaves no marker. It returns with no plane or no edge.
        /// </summary>
        private void DrawPerpendicularSign()
        {
            if ((mProjectPlane == null) || (mEditEdgeId == null))
            {
                return;
            }

            ModelDocument doc = Application.ActiveDocument as ModelDocument;
            Group sceneRoot = (doc as FreewayDocument).ActiveModelSheet.Scene.TopNode;

            if (mInstLinePS != null)
            {
                sceneRoot.RemoveNode(mInstLinePS);
                mInstLinePS = null;
            }

            View viewPS = (doc as FreewayDocument).Sheet3D.Scene.View;
            if (viewPS.Direction.isPerpendicularTo(
                    mProjectPlane.normal, Tol.defaultTol))
            {
                Point3d p1 = new Point3d(
                    mPntLast.x + 2,
                    mPntLast.y,
                    mPntLast.z);
                Point3d p2 = new Point3d(
                    mPntLast.x + 1,
                    mPntLast.y + 1,
                    mPntLast.z);
                Point3d p3 = new Point3d(
                    mPntLast.x + 3,
                    mPntLast.y + 1,
                    mPntLast.z);

                Geometry geom = CreatePerpendicularSign(
                        sceneRoot._StorageProvider,
                        p1, p2, p3);

                mInstLinePS = new Instance(geom);

                // The marker is placed with a translation to the edge's last end point and kept at
                // a fixed screen size by pixel scaling, so it reads the same at any zoom.
                Matrix3d mat = new Matrix3d(true);
                mat.setTranslation(mPntLast);
                TransformAttribute attrTran = new TransformAttribute(mat);
                PixelScalingAttribute sizeAttribute = new PixelScalingAttribute(15);

                mInstLinePS.Attributes.Add(attrTran);
                mInstLinePS.Attributes.Add(sizeAttribute);
                sceneRoot.AddNode(mInstLinePS);
            }
        }


        /// <summary>
        /// Draws the preview into the caller's topNode on each refresh and does nothing until both
        /// a component and an edge are set. Fit plane mode draws the rebuilt plane, the
        /// perpendicular marker and the tessellated curve. Parallel mode drops the fit plane
        /// helpers, then draws the request's plane boundary as a two-sided translucent quad with a
        /// dashed outline, plus the curve.
        /// </summary>
        public virtual void CreateGraphicalRepresentation(Group topNode,
            ref FreewayStatus status)
        {
            // if the command is not still active, 
            // no need for any 3d representation
            if ((mActiveComponent == null))
            {
                return;
            }

            if (null == mEditEdgeId)
            {
                return;
            }

            ModelDocument doc = Application.ActiveDocument as ModelDocument;
            View view = (doc as FreewayDocument).Sheet3D.Scene.View;
            // Reset every pass so that in parallel mode the field stays null and later
            // DrawPerpendicularSign calls return early.
            mProjectPlane = null;

            if (IsInFitPlaneMode())
            {
                mProjectPlane = GenerateProjectPlane(mPntFirst, mPntLast);
                Node projectPlaneNode = CreatePlaneNode(topNode._StorageProvider, mProjectPlane);
                topNode.AddNode(projectPlaneNode);

                DrawPerpendicularSign();

                Group curveTopNode = new Group(topNode._StorageProvider);
                float[] coords = null;
                // If the controller has no tessellation data, the curve group is still added but
                // stays empty.
                if (mPlanarizeRequest.GetCurveNetController().GetCurveTessellationData(ref coords))
                {
                    Geometry geom = CreateCurveGeometry(curveTopNode._StorageProvider, coords);
                    Instance inst = new Instance(geom);

                    curveTopNode.AddNode(inst);
                }

                Color color = Color.Pink;
                curveTopNode.Attributes.SetSelectability(false,
                     Statics.RANKED_PRIORITY_BELOW_COMPONENTS);

                LinkedList<Node> nodeList = curveTopNode.GetChildrenList();
                foreach (Node nd in nodeList)
                {
                    Instance inst = nd as Instance;
                    if (inst != null)
                    {
                        Lines li = inst.Geometry as Lines;
                        if (li != null)
                        {
                            // A single-entry colour array is applied to each line instance in the
                            // group to tint the curve pink.
                            li.Colors = new Color[] { color };
                        }
                    }
                }
                topNode.AddNode(curveTopNode);
            }
            else
            {
                AngularValueCommandState angularState =
                    GetCommandState<AngularValueCommandState>(IDS_PLANARIZE_ANGULAR_TRANSFORMER);
                // Leaving fit plane mode: the rotation modifier is switched off and the mode glyph
                // is shown again at the edge midpoint. The guide line and perpendicular marker,
                // which live under the scene root rather than topNode, are removed by hand.
                if (angularState.Active)
                {
                    angularState.DeactivateCommandState(false);

                    GlyphableOptionCommandState acsOption =
                        GetCommandState<GlyphableOptionCommandState>(IDS_PLANARIZE_MODE_STATE);
                    acsOption.SetGlyph3DPosition = new Point3d(
                       (mPntFirst.x + mPntLast.x) / 2,
                       (mPntFirst.y + mPntLast.y) / 2,
                       (mPntFirst.z + mPntLast.z) / 2);

                    acsOption.ShowGlyph();
                }

                if (mLineNode != null)
                {
                    (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mLineNode);
                    mLineNode = null;
                }

                if (mInstLinePS != null)
                {
                    (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mInstLinePS);
                    mInstLinePS = null;
                }
                // Parallel mode draws no plane until one has been picked.
                if (null == mPlane)
                {
                    return;
                }

                Point3d bndryCorner1 = new Point3d();
                Point3d bndryCorner2 = new Point3d();
                Point3d bndryCorner3 = new Point3d();
                Point3d bndryCorner4 = new Point3d();
                Group validFaceGrp = null;
                // Nothing is drawn unless the curve controller can supply the four corners of the
                // plane boundary.
                if (mPlanarizeRequest.GetCurveNetController().GetPlaneBoundary(
                        ref bndryCorner1, ref bndryCorner2, ref bndryCorner3, ref bndryCorner4))
                {
                    validFaceGrp = new Group(topNode._StorageProvider);
                    validFaceGrp.UserData = this;
                    Vector3d viewVector = view.Direction;

                    // The same corners are drawn twice, forward and reversed, with the view
                    // direction as normal, so the quad stays visible from either side.
                    Geometry geom = CreateGeometry(validFaceGrp._StorageProvider, 0,
                        bndryCorner1, bndryCorner2, bndryCorner3, bndryCorner4, viewVector, false);
                    Instance inst0 = new Instance(geom);
                    validFaceGrp.AddNode(inst0);

                    geom = CreateGeometry(validFaceGrp._StorageProvider, 0,
                        bndryCorner1, bndryCorner2, bndryCorner3, bndryCorner4, viewVector, true);
                    Instance inst1 = new Instance(geom);
                    validFaceGrp.AddNode(inst1);

                    // The material is yellow at 25 percent opacity, so the body shows through.
                    // Priority 255 makes this appearance win over inherited ones.
                    StdMaterial mat = new StdMaterial(topNode._StorageProvider);
                    AppearanceAttribute appear = new AppearanceAttribute(mat);
                    mat.AmbientColor = Color.Yellow;
                    mat.DiffuseColor = Color.Yellow;
                    mat.Opacity = 0.25f;
                    appear.Priority = 255;
                    validFaceGrp.Attributes.Add(appear);

                    Geometry geomWireFrame = CreateLinesGeometry(validFaceGrp._StorageProvider,
                        bndryCorner1, bndryCorner2, bndryCorner3, bndryCorner4);
                    Instance inst2 = new Instance(geomWireFrame);
                    validFaceGrp.AddNode(inst2);

                    LineAppearance lineApprWf = new LineAppearance(validFaceGrp._StorageProvider);
                    lineApprWf.Weight = 1.0f;
                    lineApprWf.Color = Color.Gray;
                    lineApprWf.Space = LineAppearance.WeightSpace.Pixel;
                    lineApprWf.Style = LineAppearance.LineStyle.Dash;

                    LineAppearanceAttribute lineAttrWf = new LineAppearanceAttribute(lineApprWf);
                    validFaceGrp.Attributes.Add(lineAttrWf);

                    Group curveTopNode = new Group(topNode._StorageProvider);
                    curveTopNode.UserData = this;
                    float[] coords = null;
                    if (mPlanarizeRequest.GetCurveNetController().GetCurveTessellationData(ref coords))
                    {
                        Geometry geom2 = CreateCurveGeometry(curveTopNode._StorageProvider, coords);
                        Instance inst22 = new Instance(geom2);

                        curveTopNode.AddNode(inst22);
                    }

                    Color color = Color.Pink;
                    curveTopNode.Attributes.SetSelectability(false,
                         Statics.RANKED_PRIORITY_BELOW_COMPONENTS);

                    LinkedList<Node> nodeList = curveTopNode.GetChildrenList();
                    foreach (Node nd in nodeList)
                    {
                        Instance inst = nd as Instance;
                        if (inst != null)
                        {
                            Lines li = inst.Geometry as Lines;
                            if (li != null)
                            {
                                li.Colors = new Color[] { color };
                            }
                        }
                    }
                    topNode.AddNode(validFaceGrp);
                    topNode.AddNode(curveTopNode);
                }
            }
            UpdateCurveNetwork();
        }

        /// <summary>
        /// Called when the command starts executing
        /// </summary>
        public override void OnBegin()
        {
            // The request is created first, so it exists before the base class builds the command
            // states and before the mode option is set below. Handlers triggered by either step
            // dereference it.
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            FreewayComponent com = (Application.ActiveDocument.ActiveSheet as
                FreewaySheet3D).Freeway3DCreationContext.ActiveComponent;

            // Create a Catalyst request object to actually perform
            // the work of the command.

            mPlanarizeRequest = new FIPlanarizeRequest(doc,
                                             com,
                                             true);
            mPlanarizeRequest.SetSMIManagedHistory(false);

            // Clears the document's existing selection before the command states are set up.
            doc.SelectionSet.Clear();
            // Invoke the base implementation - critical to call.
            // This will initialize the command state manager and call
            // CreateCommandStates
            base.OnBegin();

            // Initialize first time add point state
            mbFirstAddPoint = true;

            GlyphableOptionCommandState optionState =
                GetCommandState<GlyphableOptionCommandState>(IDS_PLANARIZE_MODE_STATE);
            if (optionState != null)
            {
                // The command always starts in parallel plane mode, whichever option was added
                // with the initial flag.
                optionState.SelectedOption =
                    Properties.BodyModificationCommandsRes.IDS_PLANARIZE_PARALLEL_PLANE_MODE_STATE;
            }
            // The camera and mouse subscriptions made here are paired with the unsubscriptions in
            // OnEnd.
            AdviseCameraEvents();

            Application.EventManager.MouseEvents.OnMouseEventClick +=
                                                            new MouseEventContextHandler(MouseEvents_OnMouseEventClick);

            BodyModificationSettings settings =
                    Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;

            // Symmetry starts from the body modification settings when those settings exist.
            // OnSettingChanged keeps it in step afterwards.
            if (settings != null)
            {
                mPlanarizeRequest.RespectSymmetry(settings.SymmetryEnabled);
            }
        }

        protected override void OnApply()
        {
            // Finishing applies the finish-gesture action and sets the controller's body check
            // level to 70 before committing the step.
            mPlanarizeRequest.SetActionType(EPlanarizeActionType.PLANARIZE_ACTIONTYPE_FINISH_GESTURE);
            mPlanarizeRequest.GetCurveNetController().SetBodyCheckLevel(70);
            CommitStep();
        }

        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            // Scene-root graphics are cleared before the handlers are detached and the base class
            // ends the command. Removing a new delegate built from the same method and target
            // detaches the subscription made in OnBegin.
            ClearGraphics();

            Application.EventManager.MouseEvents.OnMouseEventClick -=
                                                            new MouseEventContextHandler(MouseEvents_OnMouseEventClick);
            UnAdviseCameraEvents();

            mbFirstAddPoint = false;
            base.OnEnd(reason);
        }

        /// <summary>
        /// Called from the base class if the user aborts this command.
        /// </summary>
        protected override void OnCancel()
        {
            // Only sets the flag. The single-transaction undo/redo overload then skips its work,
            // because the request's state no longer matters.
            mCancelling = true;
        }


        #region  IContextPageDisplayer
        public string PluginName
        {
            // Plug-in name and context page name, as needed by IContextPageDisplayer.
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        public string ContextPageName
        {
            get
            {
                return Properties.BodyModificationCommandsRes.IDS_PLANARIZE_CONTEXTPAGE_NAME;
            }
        }
        #endregion

        protected override bool StartUpAliasServer()
        {
            // Delegates start-up to the static startup of the request class, and returns its
            // result to the base interactor.
            return FIPlanarizeRequest.StartupAliasServer();
        }

        protected override void OnCleanUpRequests()
        {
            // Drops the request reference. The single-transaction undo/redo overload checks for
            // null and returns afterwards.
            if (mPlanarizeRequest != null)
            {
                mPlanarizeRequest = null;
            }
        }

        private bool IsCurveLinear(Autodesk.Catalyst.Components.Core.Math.Curve3d crv)
        {
            // Forwards to the shared static test with the active model document.
            return FreewayFreeformInteractor.IsCurveLinear(Application.ActiveDocument as ModelDocument, crv);
        }

        /// <summary>
        /// Turns a picked face or work plane into a plane. Planar faces use their stored plane.
        /// Cylindrical and conical faces use the tangent plane at the pick point, converted into
        /// body space first. Any other object leaves the plane null, and null is returned.
        /// </summary>
        private static BoundedPlane GetPlane(PathedObject pObj,
            Autodesk.Catalyst.Components.Display.Common.PickItem pickItem,
                                              bool applyPathTransform)
        {
            // A null pathed object yields null. Otherwise the face test runs first, then the work
            // plane test. An object is at most one of the two, so at most one branch sets the
            // plane.
            if (pObj != null)
            {
                FreewayOccurrencePath path = new FreewayOccurrencePath(pObj);

                BoundedPlane planeFace = null;
                Face face = pObj.Object as Face;
                if (face != null)
                {
                    FreewayProviderInformationForFace faceInfo =
                            face.ProviderInformation as FreewayProviderInformationForFace;
                    if (FIBodyUtility.IsFacePlanar(faceInfo.mFaceID) ||
                        FIBodyUtility.IsFacePlanarBS3(faceInfo.mFaceID))
                    {
                        planeFace = FIBodyUtility.GetPlaneInfo(faceInfo.mFaceID);
                    }
                    else if (FIBodyUtility.IsFaceCylindrical(faceInfo.mFaceID) ||
                        FIBodyUtility.IsFaceConical(faceInfo.mFaceID))
                    {
                        // The pick point is in world space, so it is brought into body space with
                        // the inverse path transform before the face normal is evaluated there.
                        // The tangent plane is built in body space as well.
                        Matrix3d matInvert = path.NetTransformation;
                        matInvert.invert();

                        Point3d ptSelect = matInvert * pickItem.PointWorld;
                        Vector3d vecNormal = FIBodyUtility.GetFaceNormalVector(faceInfo.mFaceID, ptSelect);
                        vecNormal.normalize();

                        planeFace = new BoundedPlane(ptSelect, vecNormal);
                    }
                }

                WorkPlane wp = pObj.Object as WorkPlane;
                if (wp != null)
                {
                    planeFace = wp.Location;
                }

                // The only caller passes true, so the returned plane is mapped back into world
                // space with the path transform. Planar face planes and work plane locations are
                // transformed the same way.
                if (applyPathTransform && planeFace != null)
                    return (planeFace.transformBy(path.NetTransformation)) as BoundedPlane;
                return planeFace;
            }
            return null;
        }

        Node CreatePlaneGraphicsSceneNode(Selection selection)
        {
            return null;
        }

        private bool IsInFitPlaneMode()
        {
            // Returns false when the option state cannot be found, which includes any call before
            // CreateCommandStates has run.
            GlyphableOptionCommandState optionCommandState =
                GetCommandState<GlyphableOptionCommandState>(IDS_PLANARIZE_MODE_STATE);

            if (optionCommandState != null)
            {
                return (optionCommandState.SelectedOption ==
                    Properties.BodyModificationCommandsRes.IDS_PLANARIZE_FIT_PLANE_MODE_STATE);
            }
            return false;
        }

        private void UpdateViewDirection()
        {
            return;
        }

        private void ClearPlanePointGraphics()
        {
            // Removes the marker from the scene root and clears the field, so a second call does
            // nothing.
            if (mOnPlanePointGraphics != null)
            {
                (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mOnPlanePointGraphics);
                mOnPlanePointGraphics = null;
            }
        }

        private void ShowOnPlanePointNodeGrapics()
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (doc == null) return;
            Group sceneRoot = doc.ActiveModelSheet.Scene.TopNode;

            ClearPlanePointGraphics();

            View view = doc.Sheet3D.Scene.View;

            Group graph = new Group(sceneRoot._StorageProvider);

            Lines circle = Geometry.CreateCircle(graph._StorageProvider, Point3d.kOrigin,
                view.Direction, 5);

            Instance m_inst = new Instance(circle);

            LineAppearance myAppearance = new LineAppearance(graph._StorageProvider, Color.Yellow);
            myAppearance.Weight = 2f;
            myAppearance.Space = LineAppearance.WeightSpace.Pixel;
            myAppearance.Style = LineAppearance.LineStyle.Dash;

            m_inst.Attributes.SetLineAppearance(myAppearance, 112);

            Matrix3d matTran = new Matrix3d(true);
            matTran.setTranslation(mOnPlanePoint);

            TransformAttribute attrTran = new TransformAttribute(matTran);
            PixelScalingAttribute sizeAttribute = new PixelScalingAttribute(1);

            m_inst.Attributes.Add(attrTran);
            m_inst.Attributes.Add(sizeAttribute);
            graph.AddNode(m_inst);

            mOnPlanePointGraphics = graph;

            sceneRoot.AddNode(graph);
        }

        private void StartRotationModifier(Point3d ptFirst, Point3d ptLast)
        {
            // The modifier is built around the first entry in the edge selection state's selection
            // set. With an empty set it returns without touching the angular state.
            GlyphableSelectionCommandStateRbC acs =
                GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_PLANARIZE_EDGE_SEL_STATE);
            FreewaySelectionSet selSet = acs.GetSelectionSet() as FreewaySelectionSet;
            if (selSet.Count == 0) return;
            PathedObject firstSelection = (selSet as PathedObjectSet)[0];

            ModelSelection sel = new ModelSelection(new DefaultSelectionContext(),
                                                firstSelection,
                                                selSet.GetPickItem(firstSelection));

            FreewayOccurrencePath fowPath = new FreewayOccurrencePath(firstSelection);
            // The end points and the initial plane direction are taken into the edge's body space
            // with the inverse path transform, so the modifier works in the same space as the
            // selection.
            Matrix3d matMatrix = fowPath.NetTransformation.GetInverse();

            Point3d ptStart = matMatrix * ptFirst;
            Point3d ptEnd = matMatrix * ptLast;

            Vector3d axisVector = ptEnd - ptStart;
            Vector3d iniPlaneDirection = matMatrix * mPlaneInitialDirection;

            AngularModifierData odata = new AngularModifierData(sel, true);

            odata.mGrabHandleType = AngularModifierData.eGrabHandleType.CURVE;

            odata.mEnableDimensions = true;
            // The axis runs through the edge midpoint along the unit edge direction. The current
            // angle is carried over as the modifier's starting value.
            odata.mAxisPoint = ptStart + axisVector * 0.5;
            odata.mAxisVector = axisVector.normal();
            odata.mDistance = mDraftAngValue;

            // The grab handle sits half an edge length from the start point, along the initial
            // direction crossed with the edge, and is then turned back by the angle about the
            // edge. For example, start (0,0,0), end (4,0,0) and initial direction (0,0,1) give the
            // cross product (0,4,0), unit (0,1,0), times 2, which is (0,2,0) at angle 0.
            Point3d ptOnProjectPlane = ptStart + iniPlaneDirection.crossProduct(
                                    axisVector).normal() * axisVector.length() * 0.5;

            odata.mGrabPoint = ptOnProjectPlane.rotateBy(-mDraftAngValue,
                axisVector.normal(), ptStart);

            odata.mEnableInferencing = true;
            // Limits are plus and minus one full turn, written as 360 degrees converted to
            // radians.
            odata.mUpperRotationLimit = 360.0f * (Math.PI / 180.0);
            odata.mLowerRotationLimit = -360.0f * (Math.PI / 180.0);
            odata.mTerminationType = TerminationType.Distance;
            odata.mSnapEntityType = Autodesk.Catalyst.Freeway.CommandFramework.SnappedSelection.eEntityType.Curve;

            odata.mModifierComponentInferenceType[
                    ModifierIdentification.RotationalGrabHandleId] =
                  Autodesk.Catalyst.Components.Inferencing.InferenceType.Inferencing_PointOnCurve |
                  Autodesk.Catalyst.Components.Inferencing.InferenceType.Inferencing_PointOnLine;

            AngularValueCommandState acsTran =
                GetCommandState<AngularValueCommandState>(IDS_PLANARIZE_ANGULAR_TRANSFORMER);

            // An active angular state is switched off before new modifier data is set, and its
            // ribbon is shown from now on.
            if (acsTran.Active)
            {
                acsTran.DeactivateCommandState(false);
            }
            acsTran.ShowRibbon = true;
            // Set the modifier data
            acsTran.SetDataForModifier(odata);
        }

        /// <summary>
        /// Builds the fit plane for the current angle. The initial direction is rotated about the
        /// edge, and a width vector is taken perpendicular to both with the same length as the
        /// edge. The origin is moved back half a width so the edge runs along the plane's centre
        /// line. For example, edge (0,0,0) to (4,0,0), direction (0,0,1) and angle 0 give width
        /// (0,4,0) and origin (0,-2,0). It returns null when no edge is selected.
        /// </summary>
        private BoundedPlane GenerateProjectPlane(Point3d ptFirst, Point3d ptLast)
        {
            if (mEditEdgeId != null)
            {
                Vector3d vecEdge = ptLast - ptFirst;
                Vector3d vecDirection = mPlaneInitialDirection.rotateBy(mDraftAngValue, vecEdge);
                Vector3d vecWidth = vecDirection.crossProduct(vecEdge).normal() * vecEdge.length();
                Point3d ptOrigin = ptFirst - (vecWidth * 0.5);

                BoundedPlane projectPlane = new BoundedPlane(ptOrigin, vecEdge, vecWidth);
                return projectPlane;
            }
            return null;
        }

        /// <summary>
        /// Builds the plane's graphics with the work plane graphics factory inside a group that
        /// cannot be picked and is always visible at top interactive priority.
        /// </summary>
        private Node CreatePlaneNode(IStorageProvider storage, BoundedPlane plane)
        {
            Group grp = new Group(storage);
            grp.UserData = this;

            FreewayWorkPlaneGraphicsFactory.CreateGraphicalRepresentation(
                null, plane, grp, false, true);

            grp.Attributes.SetSelectability(false,
                Statics.RANKED_PRIORITY_TOP_LEVEL_INTERACTIVE_COMMAND);
            grp.Attributes.SetVisibility(true,
                Statics.RANKED_PRIORITY_TOP_LEVEL_INTERACTIVE_COMMAND);

            return grp;
        }

        /// <summary>
        /// Replaces the dashed guide line between the current end points, resets the angle to 0 and
        /// restarts the rotation modifier. A new edge, or a switch back to fit plane mode,
        /// therefore always starts with the plane at its initial direction.
        /// </summary>
        private void SetUpForSelectEdge()
        {
            if (mPlanarizeRequest == null) return;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (doc == null) return;

            Group sceneRoot = doc.ActiveModelSheet.Scene.TopNode;

            if (mLineNode != null)
            {
                sceneRoot.RemoveNode(mLineNode);
            }

            mLineNode = CreateLineNode(sceneRoot._StorageProvider, mPntFirst, mPntLast);
            sceneRoot.AddNode(mLineNode);
            mDraftAngValue = 0.0;

            StartRotationModifier(mPntFirst, mPntLast);
        }

        private void ClearGraphics()
        {
            // Stops the rotation modifier, removes every node this class added under the scene
            // root, drops the mirror plane and removes all point grab handles. Preview nodes
            // placed under CreateGraphicalRepresentation's topNode are not touched here.
            AngularValueCommandState acsAngState =
                GetCommandState<AngularValueCommandState>(IDS_PLANARIZE_ANGULAR_TRANSFORMER);

            if (acsAngState.Active)
            {
                acsAngState.DeactivateCommandState(false);
            }

            if (mLineNode != null)
            {
                (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mLineNode);
                mLineNode = null;
            }

            if (mInstLinePS != null)
            {
                (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mInstLinePS);
                mInstLinePS = null;
            }

            ClearPlanePointGraphics();

            if (mMirrorPlane != null)
            {
                mMirrorPlane.ClearGraphics();
                mMirrorPlane = null;
            }

            PointManipulatorsCommandState pm =
                GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);

            pm.RemoveAllGrabHandles(true);
        }

        private void UpdateViewUpVectorManip()
        {
            GlyphableOptionCommandState optionCommandState =
                GetCommandState<GlyphableOptionCommandState>(IDS_PLANARIZE_MODE_STATE);
            if (optionCommandState != null &&
                optionCommandState.SelectedOption !=
                Properties.BodyModificationCommandsRes.IDS_PLANARIZE_FIT_PLANE_MODE_STATE)
                return;

            ViewUpVectorManipCommandState vectorManip =
                    GetCommandState<ViewUpVectorManipCommandState>(IDS_PLANARIZE_VIEW_UP_VECTOR_MANIP_STATE);

            if ((vectorManip != null) && (mEditEdgeId != null))
            {
                Point3d ptStart;
                ptStart = new Point3d();
                DataForViewUpVectorModifier vecData = new DataForViewUpVectorModifier();

                mPlanarizeRequest.GetCurveNetController().EvalCurvePoint(
                    mEditEdgeId, 0.0, ref ptStart);

                ModelDocument modelDoc =
                    Application.ActiveDocument as ModelDocument;

                View modelView = (modelDoc as FreewayDocument).Sheet3D.Scene.View;

                vecData.Orgin = ptStart;
                vecData.Direction = modelView.Up;

                vectorManip.SetDataForModifier(vecData);
            }
        }

        private void UpdateCurveNetwork()
        {
        }

        protected override void OnSettingChanged(FrameworkSettings settings)
        {
            BodyModificationSettings bodySettings =
                    settings as BodyModificationSettings;

            // Acts only when the request's symmetry differs from the new setting. Turning symmetry
            // off removes the mirror plane graphics. Turning it on shows the mirror plane only
            // once a body has been chosen.
            if (bodySettings != null)
            {
                if (mPlanarizeRequest.IsSymmetryOn() != bodySettings.SymmetryEnabled)
                {
                    mPlanarizeRequest.RespectSymmetry(bodySettings.SymmetryEnabled);

                    if (!mPlanarizeRequest.IsSymmetryOn() && (mMirrorPlane != null))
                    {
                        mMirrorPlane.ClearGraphics();
                        mMirrorPlane = null;
                    }

                    if (mPlanarizeRequest.IsSymmetryOn() && mEditBodyId != null)
                    {
                        ShowMirrorPlane();
                    }
                }
            }
        }

        #region SelectionHandling

        private void SelectionHandler(SelectionCommandState selCmdState,
                                      SelectionCommandStateEventArgs selStateEventArgs)
        {
            // Only edge selections matter here. The net transformation of the picked occurrence
            // path is stored for later use when points move between body and world space.
            if (selCmdState.UniqueIdentifier == IDS_PLANARIZE_EDGE_SEL_STATE)
            {
                Selection curSel = selStateEventArgs.mLastSelection;
                PathedObject pObj = (curSel != null) ? curSel.PathedObject : null;

                if (pObj != null)
                {
                    FreewayOccurrencePath path = new FreewayOccurrencePath(pObj);

                    mXformMat = path.NetTransformation;
                }
            }
        }

        /// <summary>
        /// The points arrive boxed as ValueType. Each one is unboxed, transformed and boxed back
        /// into the same slot, so the caller's array holds the transformed points afterwards.
        /// </summary>
        private void Transform(ValueType[] pts, Matrix3d xform)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                Point3d pt = (Point3d)pts[i];
                pts[i] = xform * pt;
            }
        }
        private void OnEdgeSelected(SelectionCommandState selCmdState,
                                    SelectionCommandStateEventArgs args)
        {
            FreewaySelectionSet selSet = args.mSelectionSet as FreewaySelectionSet;

            // An empty selection set, or one whose first entry has no edge information, leaves
            // every field unchanged.
            if (selSet.Count > 0)
            {
                SelectedEdgeInformation selEdgeInfo
                    = selCmdState.GetSelectedEntityInfo(selSet[0]) as SelectedEdgeInformation;

                if (selEdgeInfo == null)
                {
                    return;
                }
                mEditBody = (selSet[0].Object as Edge).Payload.Body as FreewayBody;
                mEditBodyId = selEdgeInfo.mBodyId;
                mEditEdgeId = selEdgeInfo.mEdgeId;
                mActiveComponent = selEdgeInfo.mComponent;

                // The request gets the body, drops any earlier edge selection and then gets the
                // single edge being planarized.
                mPlanarizeRequest.SetEditBody(mEditBody);
                mPlanarizeRequest.UnselectAllEdges();
                mPlanarizeRequest.SetEditEdge(mEditEdgeId);

                // Defaults of 0 and 1 are used only if the controller leaves the parameter domain
                // unchanged. The end points are evaluated at the two ends of that domain.
                double firstParam = 0.0;
                double lastParam = 1.0;

                FIPlanarizeCurveController bmCrvNetCtrllr = mPlanarizeRequest.GetCurveNetController();

                bmCrvNetCtrllr.GetCurveParamDomain(mEditEdgeId, ref firstParam, ref lastParam);

                bmCrvNetCtrllr.EvalCurvePoint(mEditEdgeId, firstParam, ref mPntFirst);
                bmCrvNetCtrllr.EvalCurvePoint(mEditEdgeId, lastParam, ref mPntLast);

                if (mEditEdgeId != null)
                {
                    FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
                    if (doc == null)
                        return;

                    // The point manipulator is given the path transform and the G2-continuous
                    // neighbours of the edge. Only end point handles are shown, and the edge
                    // points are mapped into world space with mXformMat before being handed over.
                    PointManipulatorsCommandState pmState = GetCommandState<PointManipulatorsCommandState>(IDS_EDIT_EDGE_MANIP_STATE);
                    pmState.XformMatrix = mXformMat;

                    List<TagIdType> relatedEdgeList = new List<TagIdType>();
                    FIAliasUtility.GetG2ContinuousEdges(mEditEdgeId, ref relatedEdgeList);

                    ValueType[] edgePoint = null;
                    int[] pointIds = null;
                    if (mPlanarizeRequest.GetEdgePoints(mEditEdgeId,
                            ref edgePoint, ref pointIds))
                    {
                        // The controller's camera is refreshed with the inverse transform before
                        // the handle data is built.
                        UpdateCameraForController();
                        Transform(edgePoint, mXformMat);
                        DataForPointManipModifier modiferData = new DataForPointManipModifier();
                        modiferData.RelateEdge = doc.GetEntityFromTag(mEditEdgeId) as Edge;
                        modiferData.RelatedEdgeIds = relatedEdgeList;
                        modiferData.HudController = HUDController;
                        modiferData.mEdgePoints = edgePoint;
                        modiferData.mEdgePointsId = pointIds;
                        pmState.CurveNetController = bmCrvNetCtrllr;
                        pmState.OnlyEndPoint = true;
                        pmState.SetDataForModifier(modiferData);
                        pmState.SetAttachedEdgeId(mEditEdgeId);
                    }

                    // Sets the plane's zero-angle direction from the edge and the current camera.
                    // For example, edge (4,0,0) with camera direction (0,0,-1) gives view vector
                    // (0,0,1). The cross product (0,-4,0) then normalises to (0,-1,0).
                    Vector3d vecEdge = mPntLast - mPntFirst;
                    Vector3d vecViewDir = -doc.ActiveModelSheet.ActiveCamera.Direction;

                    mPlaneInitialDirection = vecEdge.crossProduct(vecViewDir);
                    mPlaneInitialDirection.normalize();

                    // In fit plane mode the request receives the normal of the freshly generated
                    // plane. In parallel mode it gets a normal only once a plane has been picked.
                    if (IsInFitPlaneMode())
                    {
                        BoundedPlane projectPlane = GenerateProjectPlane(mPntFirst, mPntLast);
                        mPlanarizeRequest.SetPlanarizeMethod(true);
                        mPlanarizeRequest.SetPlaneNormal(projectPlane.normal);
                    }
                    else
                    {
                        mPlanarizeRequest.SetPlanarizeMethod(false);
                        Vector3d normal = new Vector3d();
                        if (mPlane != null)
                        {
                            normal = mPlane.normal;
                            mPlanarizeRequest.SetPlaneNormal(normal);
                            UpdateViewDirection();
                        }
                    }

                    // With symmetry on, old mirror graphics are always dropped. New ones are shown
                    // only when the request reports at least one mirror edge for this edge.
                    if (mPlanarizeRequest.IsSymmetryOn())
                    {
                        if (mMirrorPlane != null)
                        {
                            mMirrorPlane.ClearGraphics();
                            mMirrorPlane = null;
                        }

                        HashSet<TagIdType> relatedEdges = new HashSet<TagIdType>();
                        mPlanarizeRequest.GetMirrorEdges(selEdgeInfo.mBody as FreewayBody,
                                            selEdgeInfo.mEdgeId, ref relatedEdges);

                        if (relatedEdges.Count > 0)
                        {
                            ShowMirrorPlane();
                        }
                    }
                }
            }
        }

        private void ShowMirrorPlane()
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            // Draws nothing unless the request reports a mirror plane. Only the origin and curve
            // axis from GetMirrorPlane are passed to the graphics, together with the body id and
            // edge transform.
            if (mPlanarizeRequest.HasMirrorPlane() && (doc != null) && (doc != null))
            {
                Group sceneRoot = doc.ActiveModelSheet.Scene.TopNode;
                Point3d ptOrginial = new Point3d();
                Vector3d axisCurve = new Vector3d();
                Vector3d vecPlaneNormal = new Vector3d();
                Vector3d vecAlterNormal = new Vector3d();

                mPlanarizeRequest.GetMirrorPlane(
                    ref ptOrginial, ref axisCurve, ref vecPlaneNormal, ref vecAlterNormal);
                mMirrorPlane = new MirrorPlaneGraphics(sceneRoot,
                    doc.ActiveModelSheet.Scene.View,
                    mEditBodyId, ptOrginial, axisCurve, mXformMat);
                mMirrorPlane.ShowGraphics();
            }
        }

        private void OnPlaneSelected(SelectionCommandState selCmdState,
                                     SelectionCommandStateEventArgs args)
        {
            // Only actual selection events are handled here. Other selection contexts are ignored.
            if (args.mSelectionStateContext == SelectionCommandStateEventArgs.SelectionStateContext.Selected)
            {
                FreewaySelectionSet selSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

                if (selSet.Count > 0)
                {
                    PickItem pickItem;
                    pickItem = selSet.GetPickItem(selSet[0]);
                    // When no pick point was recorded, a pick item is generated on the entity, so
                    // cylindrical and conical faces still have a point at which to evaluate the
                    // normal.
                    if (pickItem == null)
                    {
                        pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(selSet[0]);
                    }

                    mPlane = GetPlane(selSet[0], pickItem, true);
                    // The plane is stored even with no edge, but the request's normal is set only
                    // when an edge is also present.
                    if (mEditEdgeId != null && mPlane != null)
                    {
                        mPlanarizeRequest.SetPlaneNormal(mPlane.normal);
                        UpdateViewDirection();
                        ClearPlanePointGraphics();
                    }
                }
            }
        }

        private void OnPlanarizeModeChanged(OptionsCommandState optCmdState)
        {
            string strState = optCmdState.SelectedOption;

            GlyphableSelectionCommandStateRbC edgeSelectionState =
                GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_PLANARIZE_EDGE_SEL_STATE);
            GlyphableSelectionCommandStateRbC planeSelectionState =
                GetCommandState<GlyphableSelectionCommandStateRbC>(IDS_PLANARIZE_PLANE_SEL_STATE);

            // The mode switch updates the selection states and pill first, and then, if an edge
            // and body are chosen, updates the request.
            if (planeSelectionState != null)
            {
                bool bFitPlane =
                    (Properties.BodyModificationCommandsRes.IDS_PLANARIZE_FIT_PLANE_MODE_STATE == strState);

                // Parallel plane mode: the plane selection state's slot is re-added to the pill
                // and enabled. The plane slot becomes active if an edge is already chosen,
                // otherwise the edge slot does.
                if (bFitPlane == false)
                {
                    FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
                    if (doc != null)
                    {
                        SelectionSet selSet = planeSelectionState.GetSelectionSet();
                        foreach (PathedObject pathedObject in selSet)
                        {
                            planeSelectionState.RemoveSelectionGraphics(pathedObject);
                        }
                    }
                    GraphicalMenuItems menuItems = SelectionPill.Items;
                    // Each pill loop stops right after removing the matching item, so the
                    // collection is not enumerated again after it has changed.
                    foreach (GraphicalMenuItem menuItem in menuItems)
                    {
                        if (menuItem.UniqueIdentifier == planeSelectionState.UniqueIdentifier)
                        {
                            menuItems.Remove(menuItem);
                            break;
                        }
                    }
                    HideSelectionPill(false);
                    planeSelectionState.ValidForSelectionPill = true;
                    if (planeSelectionState != null)
                    {
                        SelectionPill.AddSlot(planeSelectionState as IPillSlot);
                        (SelectionPill as Pill).Update();
                        ShowSelectionPill(false);
                    }
                    planeSelectionState.Enable = true;

                    if (mEditEdgeId != null)
                    {
                        planeSelectionState.ActivateSlot();
                    }
                    else
                    {
                        edgeSelectionState.ActivateSlot();
                    }
                }
                else
                {   // Remove selection event information
                    // Fit plane mode: the plane pick is dropped, both its graphics and mPlane. The
                    // plane slot then leaves the pill and the state is disabled and deactivated,
                    // since fit plane mode needs no picked plane.
                    FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
                    if (doc != null)
                    {
                        SelectionSet selSet = planeSelectionState.GetSelectionSet();
                        foreach (PathedObject pathedObject in selSet)
                        {
                            planeSelectionState.RemoveSelectionGraphics(pathedObject);
                        }
                        selSet.Clear();
                        mPlane = null;
                    }
                    HideSelectionPill(false);
                    planeSelectionState.ValidForSelectionPill = false;
                    GraphicalMenuItems menuItems = SelectionPill.Items;
                    foreach (GraphicalMenuItem menuItem in menuItems)
                    {
                        if (menuItem.UniqueIdentifier == planeSelectionState.UniqueIdentifier)
                        {
                            menuItems.Remove(menuItem);
                            break;
                        }
                    }
                    (SelectionPill as Pill).Update();
                    ShowSelectionPill(false);
                    planeSelectionState.Enable = false;
                    planeSelectionState.DeactivateCommandState(true);
                }
                if (mEditEdgeId != null && mEditBodyId != null)
                {
                    mPlanarizeRequest.SetPlanarizeMethod(bFitPlane);
                    UpdateViewDirection();

                    // Fit plane mode sends the generated plane's normal and restarts the rotation
                    // modifier at 0. Parallel mode uses the picked plane's normal, or the current
                    // view direction when none is picked.
                    if (IsInFitPlaneMode())
                    {
                        BoundedPlane projectPlane = GenerateProjectPlane(mPntFirst, mPntLast);
                        mPlanarizeRequest.SetPlaneNormal(projectPlane.normal);
                        SetUpForSelectEdge();
                    }
                    else
                    {
                        Vector3d normal = new Vector3d();
                        if (mPlane != null)
                        {
                            normal = mPlane.normal;
                        }
                        else
                        {
                            ModelDocument modelDoc = Application.ActiveDocument as ModelDocument;

                            View modelView = (modelDoc as FreewayDocument).Sheet3D.Scene.View;
                            normal = modelView.Direction;
                        }
                        mPlanarizeRequest.SetPlaneNormal(normal);
                    }
                    ClearPlanePointGraphics();
                }
            }
        }

        #endregion

        #region cameraEvents related
        public void AdviseCameraEvents()
        {
            // The camera event source is looked up by name in the event manager. All three
            // handlers are attached together, and the flag prevents a second attachment.
            if (!mbCameraAdvise)
            {
                CameraEvents CamEvtMgr = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;    //注册相关视图变化的事件
                CamEvtMgr.OnCameraEventOperationBegin += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationBegin);
                CamEvtMgr.OnCameraEventOperationEnd += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
                CamEvtMgr.OnCameraEventChange += new CameraEventContextHandler(cameraEvents_OnCameraEventChange);
                mbCameraAdvise = true;
            }
        }

        public void UnAdviseCameraEvents()
        {
            // Detaches the same three handlers only if they were attached, and clears the flag so
            // AdviseCameraEvents can attach them again.
            if (mbCameraAdvise)
            {

                CameraEvents CamEvtMgr = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;      //撤销监视事件
                CamEvtMgr.OnCameraEventOperationBegin -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationBegin);
                CamEvtMgr.OnCameraEventOperationEnd -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
                CamEvtMgr.OnCameraEventChange -= new CameraEventContextHandler(cameraEvents_OnCameraEventChange);
                mbCameraAdvise = false;
            }
        }

        void cameraEvents_OnCameraEventOperationBegin(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
            return;
        }

        void cameraEvents_OnCameraEventChange(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
            return;
        }

        private void UpdateCameraForController()
        {
            // Passes the active model sheet and the inverse of the edge's path transform to the
            // edge controller's camera update. It does nothing before the request exists or
            // without a model document.
            if (mPlanarizeRequest != null)
            {
                ModelDocument doc = Application.ActiveDocument as ModelDocument;
                if (doc != null)
                {
                    Matrix3d transMatInvert = mXformMat;
                    transMatInvert.invert();

                    FIEditEdgeController.UpdateCamera(
                        doc.ActiveModelSheet,
                        transMatInvert);
                }
            }
            return;
        }


        void cameraEvents_OnCameraEventOperationEnd(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
            // When a camera move ends, parallel mode refreshes the controller's camera. Fit plane
            // mode redraws the perpendicular marker, since whether it shows depends on the new
            // view direction.
            if (!IsInFitPlaneMode())
            {
                UpdateViewDirection();
                UpdateCameraForController();

            }
            if (IsInFitPlaneMode())
            {
                DrawPerpendicularSign();
            }
        }

        #endregion

        void MouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            return;
        }

        /// <summary>
        /// The transaction undo and redo helper
        /// </summary>
        /// <param name="markTransactions"></param>
        protected override void OnTransactionManagerUndoRedo(Transactions markTransactions)
        {
            // Uses the first planarize step transaction found in the undone or redone set to get
            // its body id. If there is none, it falls back to the current edit body.
            PlanarizeCurveStepTransaction someMarkTrans = null;
            for (int i = 0; i <= markTransactions.Count - 1; i++)
            {
                someMarkTrans = markTransactions.GetAt(i) as PlanarizeCurveStepTransaction;
                if (someMarkTrans != null)
                {
                    break;
                }
            }

            TagIdType editBodyId = mEditBodyId;
            if (someMarkTrans != null)
            {
                editBodyId = someMarkTrans.EditBodyID;
            }
            // The base handler runs first, and the request is told about the body only afterwards.
            // With no body id at all, the request is not notified.
            base.OnTransactionManagerUndoRedo(markTransactions);

            if (editBodyId == null) return;
            mPlanarizeRequest.OnUndoRedo(editBodyId);
        }
        /// <summary>
		/// A mark operation has undone or redone.
		/// </summary>
		/// <param name="markTransaction">The mark transaction</param>
		public void OnTransactionManagerUndoRedo(Transaction markTransaction)
        {
            // Ignored while the command is cancelling or after the request has been cleaned up.
            // Transactions of any other type are skipped as well.
            if (mCancelling || mPlanarizeRequest == null)
                return;

            PlanarizeCurveStepTransaction planarizeTrans = markTransaction as PlanarizeCurveStepTransaction;
            if (planarizeTrans == null)
                return;

            TagIdType editBodyId = mEditBodyId;
            if (planarizeTrans != null)
            {
                editBodyId = planarizeTrans.EditBodyID;
            }
            // Notifies the request with the body id carried by the transaction.
            if (editBodyId == null) return;
            mPlanarizeRequest.OnUndoRedo(editBodyId);
        }
    }
}
