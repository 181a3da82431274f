/*
 * Builds and runs an edge-insertion request on a body face: the user picks two edges, and the face
 * they share is either found automatically or picked in a face slot that is revealed when needed.
 * Every command-state event arrives through CommandStateEventSink. It routes edge and face picks
 * to HandleSelection and end-point drags to HandlePositionChange. Those handlers store edge ids,
 * snapped world positions, and the face, body and component in member fields. Those fields then
 * drive the next-state query, the candidate-edge filters, the yellow guide line, the preview and
 * the request data. OnBegin must run first, because it creates the reused request and subscribes
 * the select-permitted handler that OnEnd removes along with all temporary graphics.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Adorners;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.Controls;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using PathbuilderCommandState = Autodesk.Catalyst.Freeway.CommandFramework.PathbuilderCommandState;
using SelectionCommandState = Autodesk.Catalyst.Freeway.CommandFramework.SelectionCommandState;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
	public class FreewayInsertEdgeCommandInteractor : FreewayHUDCmdInteractor, IDisplaysTemporaryGraphics, IContextPageDisplayer
	{
		#region Statics
		/// <summary>
		/// Unique identifiers of the five command states; every handler compares UniqueIdentifier
		/// against these to tell which state raised an event.
		/// </summary>
		const string IDS_INSERT_EDGE_SELECT_FACE = "FaceSelCmdState";
		const string IDS_INSERT_EDGE_SELECT_EDGE_1 = "EdgeSelCmdState1";
		const string IDS_INSERT_EDGE_SELECT_EDGE_2 = "EdgeSelCmdState2";
		const string IDS_INSERT_EDGE_POSITION_STATE_1 = "PositionState1";
		const string IDS_INSERT_EDGE_POSITION_STATE_2 = "PositionState2";
		#endregion

		#region Member Data
		/// <summary>
		/// Component that owns the target body; its graphics cache receives the preview node, so it
		/// must be set before a preview node is attached or detached.
		/// </summary>
		FreewayComponent mActiveComponent = null;
		/// <summary>
		/// Preview bodies from the latest preview; each new preview deletes and replaces them, and
		/// OnEnd deletes them again.
		/// </summary>
		FreewayPreviewBodies mBodiesForEdgesPreview = null;
		/// <summary>
		/// Preview graphics node currently attached under the component's graphics cache; null when
		/// nothing is attached.
		/// </summary>
		Node mNodeForEdgesPreview = null;
		Autodesk.Catalyst.Components.Framework.Objects.Adorner mPreviewEdgesAdorner = null;
		Autodesk.Catalyst.Components.Framework.Objects.Adorner mFaceHighlightAdorner = null;
		FreewayBody mBody = null;
		TagIdType mBodyId = null;
		/// <summary>
		/// Target face; null until it is found from the two edges or picked directly, and reset
		/// when the face selection is cleared.
		/// </summary>
		TagIdType mFaceId = null;
		TagIdType mEdgeId1 = null;
		TagIdType mEdgeId2 = null;
		/// <summary>
		/// World-space end points of the tool wire; first set to the point on each edge closest to
		/// the pick, then moved by path-builder drags.
		/// </summary>
		Point3d mPosition1 = new Point3d();
		Point3d mPosition2 = new Point3d();
		Vector3d mViewDirection = new Vector3d();
		/// <summary>
		/// Scene node of the guide line between the two end points; it is removed and rebuilt on
		/// every position change.
		/// </summary>
		Node mLineNode = null;
		ModelSelection mSelection = null;
        /// <summary>
        /// Request created in OnBegin and reused for both preview building and final execution.
        /// </summary>
        FIInsertEdgeRequest mRequest = null;
        /// <summary>
        /// Model-to-world transform of the occurrence holding the most recently picked edge.
        /// </summary>
        Matrix3d mNetTransformation = Matrix3d.Identity;
		#endregion

		#region Constructor
		public FreewayInsertEdgeCommandInteractor(Application application, FreewayDocument document, Command command)
			: base(application, document, command)
		{
			this.CommandSelectionChangeMode = SelectionChangeAllowMode.ChangeNotAllowed;
		}

        #endregion

		#region Command Framework
		/// <summary>
		/// Context invocation requires one entry, which uses the face filter.
		/// </summary>
		internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
		{
			var selStateInfo = new List<SelectionStateInfo>();
            var faceSelectionStateFilter = SelectionCommandState.SelectionCmdStateFilter.Face;
            selStateInfo.Add(new SelectionStateInfo(faceSelectionStateFilter, true));
			return selStateInfo;
		}

		/// <summary>
		/// Creates all the command states supported by the command.
		/// </summary>
        protected override void CreateCommandStates()
        {
            // Edge slot 1 is the default active state, so the command opens waiting for the first
            // edge.
            var edge1SelectionState = new GlyphableSelectionCommandStateRbC(Application, this, "edge1", true);
            edge1SelectionState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Edge);
            edge1SelectionState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            edge1SelectionState.UniqueIdentifier = IDS_INSERT_EDGE_SELECT_EDGE_1;
            edge1SelectionState.ControlText = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_1_CONTROL_TEXT;
            edge1SelectionState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_GROUP_NAME;
            edge1SelectionState.MultiSelection = false;
            edge1SelectionState.DefaultActive = true;
            edge1SelectionState.HasRibbonRepresentation = true;
            edge1SelectionState.ValidSelectionEssentialForCmdPreview = false;
            edge1SelectionState.ValidForSelectionPill = true;
            edge1SelectionState.ValidForAutoSelect = false;
            edge1SelectionState.GlyphText = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_1_CONTROL_TEXT;
            edge1SelectionState.Prompt = BodyModificationCommandsRes.IDS_INSERT_EDGE_SELECT_EDGE_PROMPT_1;
            AddCommandState(edge1SelectionState);

            // Edge slot 2 is set up like slot 1 but starts inactive; the next-state query
            // activates it once edge 1 is known.
            var edge2SelectionState = new GlyphableSelectionCommandStateRbC(Application, this, "edge2", true);
            edge2SelectionState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Edge);
            edge2SelectionState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            edge2SelectionState.UniqueIdentifier = IDS_INSERT_EDGE_SELECT_EDGE_2;
            edge2SelectionState.ControlText = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_2_CONTROL_TEXT;
            edge2SelectionState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_GROUP_NAME;
            edge2SelectionState.MultiSelection = false;
            edge2SelectionState.DefaultActive = false;
            edge2SelectionState.HasRibbonRepresentation = true;
            edge2SelectionState.ValidSelectionEssentialForCmdPreview = false;
            edge2SelectionState.ValidForSelectionPill = true;
            edge2SelectionState.ValidForAutoSelect = false;
            edge2SelectionState.GlyphText = BodyModificationCommandsRes.IDS_INSERT_EDGE_EDGE_SEL_2_CONTROL_TEXT;
            edge2SelectionState.Prompt = BodyModificationCommandsRes.IDS_INSERT_EDGE_SELECT_EDGE_PROMPT_2;
            AddCommandState(edge2SelectionState);

            // The face slot starts disabled and has no ribbon entry. OnBegin also hides it in the
            // selection pill, and HandleSelection enables and shows it only when the two edges
            // share no face.
            var faceSelectionState = new GlyphableSelectionCommandStateRbC(Application, this, "face", true);
            faceSelectionState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Face);
            faceSelectionState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            faceSelectionState.UniqueIdentifier = IDS_INSERT_EDGE_SELECT_FACE;
            faceSelectionState.MultiSelection = false;
            faceSelectionState.DefaultActive = false;
            faceSelectionState.HasRibbonRepresentation = false;
			faceSelectionState.ValidSelectionEssentialForCmdPreview = false;
			faceSelectionState.ValidForSelectionPill = true;
			faceSelectionState.ValidForAutoSelect = false;
            faceSelectionState.Enable = false;
            AddCommandState(faceSelectionState);

            // Two path-builder states let the user slide each end point along its edge;
            // HandleSelection gives each one its edge curve and snap point.
            var positionSelectionState1 = new PathbuilderCommandState(Application, this);
            positionSelectionState1.UniqueIdentifier = IDS_INSERT_EDGE_POSITION_STATE_1;
            AddCommandState(positionSelectionState1);

            var positionSelectionState2 = new PathbuilderCommandState(Application, this);
            positionSelectionState2.UniqueIdentifier = IDS_INSERT_EDGE_POSITION_STATE_2;
            AddCommandState(positionSelectionState2);
        }

		/// <summary>
		/// Each command interactor implements this method to define entry and
		/// exit states for each command state implemented by the command.  This
		/// is also where the handlers for each command state are attached.
		/// </summary>
		public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
		{
			// When a selection state completes, the next slot is chosen in the order edge 1, edge
			// 2, face. For example, with edge 1 set and edge 2 still null, edge slot 2 is
			// activated next.
			QueryNextSelectionStateOnCompletionArgs queryArgs = cmdEventArgs as QueryNextSelectionStateOnCompletionArgs;
			if (queryArgs != null)
			{
                if (mEdgeId1 == null)
                {
                    queryArgs.mNextSelStateToActivate = GetEdgeSelCommandState1();
                }
                else if (mEdgeId2 == null)
                {
                    queryArgs.mNextSelStateToActivate = GetEdgeSelCommandState2();
                }
                else if (mFaceId == null)
                {
                    queryArgs.mNextSelStateToActivate = GetFaceSelCommandState();
                }
                else
                {
                    queryArgs.mNextSelStateToActivate = null; // No command to activate
                }
			}
			else
			{
				SelectionCommandStateEventArgs selectionCmdStateEventArgs = cmdEventArgs as SelectionCommandStateEventArgs;
				if (selectionCmdStateEventArgs != null)
				{
					switch (selectionCmdStateEventArgs.mSelectionStateContext)
					{
						case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
							HandleSelection(sender as SelectionCommandState, selectionCmdStateEventArgs);
							break;

						case SelectionCommandStateEventArgs.SelectionStateContext.SelectionChanged:
							HandleSelection(sender as SelectionCommandState, selectionCmdStateEventArgs);
							break;

						case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
							// Only the face slot reacts to an unselect. Clearing mFaceId makes the
							// next-state query offer the face slot again and stops
							// CreateGraphicalRepresentation from building a preview.
							if ((sender as SelectionCommandState).UniqueIdentifier == IDS_INSERT_EDGE_SELECT_FACE)
							{
								// If selection changes after we have already selected an edge and face
								// we need to reset the face as it may not be compatible with the edges.
								mFaceId = null;
                                RemovePreviewEdges();
							}

							break;

						case SelectionCommandStateEventArgs.SelectionStateContext.Preselected:
							OnSelectionCommandStateEvent_PreSelected(sender as SelectionCommandState, selectionCmdStateEventArgs);
							break;

						default:
							break;
					}
				}
				else
				{
					PathBuilderCmdStateEventArgs pathBuilderCmdStateEventArgs = cmdEventArgs as PathBuilderCmdStateEventArgs;
					if (pathBuilderCmdStateEventArgs != null)
					{
						switch (pathBuilderCmdStateEventArgs.mContextArg)
						{
							// Both intermediate and final path updates move an end point, so the
							// guide line follows the drag as it happens.
							case PathBuilderCmdStateEventArgs.CmdEventContext.PathChanged:
							case PathBuilderCmdStateEventArgs.CmdEventContext.PathChanging:
                                HandlePositionChange(sender as PathbuilderCommandState, pathBuilderCmdStateEventArgs);
								break;

							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The command uses this method to execute its request for preview or create new bodies on success.  
		/// </summary>
		protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
		{
			// Only the final run sends the request to the document; preview bodies are built
			// separately in CreateGraphicalRepresentation.
			if (!preview)
			{
				// Refreshes the face, body and tool-wire data so the request carries the latest
				// end points.
				SetRequestData(mRequest);
				mRequest.Preview = preview;
				(Document as FreewayDocument).ProcessChangeRequest(mRequest, ref status);
			}
		}

        // Determines if the command can execute its request
        protected override bool ValidateInputsForRequest(bool preview)
        {
            // All three ids are required; the positions are not checked because they always hold a
            // point value.
            return (mFaceId != null) && (mEdgeId1 != null) && (mEdgeId2 != null);
        }

        // Called after all command states are activated
        protected override void OnPostCommandStatesActivation()
        {
        }

        #endregion

        #region IDisplaysTemporaryGraphics Members

        public void CreateGraphicalRepresentation(Group topNode, ref FreewayStatus status)
        {
            // No preview is built until both edges and the face are known.
            if ((mEdgeId1 != null) && (mEdgeId2 != null) && (mFaceId != null))
            {
                // The previous preview node and adorner are detached before a new preview is
                // built.
                RemovePreviewEdges();
                // A fresh preview collection is built from the component's bodies, and the request
                // writes the preview edges into a new preview body inside it.
                FreewayPreviewBodies previewBodies = new FreewayPreviewBodies(mActiveComponent.Bodies);
                FreewayBody previewBody = new FreewayPreviewBody(previewBodies);
                previewBodies.Add(previewBody);
                SetRequestData(mRequest);
                mRequest.Preview = true;
                mRequest.CreatePreviewEdges(ref previewBody, ref status);
                // The old preview bodies are deleted only after the new ones exist, and are then
                // replaced so DrawPreviewEdges renders the new set.
                if (mBodiesForEdgesPreview != null)
                {
                    mBodiesForEdgesPreview.DeleteBodies();
                }
                mBodiesForEdgesPreview = previewBodies;
                DrawPreviewEdges();
            }
        }

		#endregion

		#region Command Interactor Event Handlers

		public override void OnBegin()
		{
			// This subscription is paired with the unsubscribe at the start of OnEnd.
			Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted += SelectionEvents_OnSelectionEventSelectPermitted;

            // The request must exist before any preview or execution, because SetRequestData
            // writes into it.
            mRequest= new FIInsertEdgeRequest(Document as FreewayDocument, null, false);
            base.OnBegin();
            // The face slot stays hidden in the pill until HandleSelection reveals it for edges
            // with no shared face.
            SelectionPill.SetSlotVisibility(GetFaceSelCommandState(), false);
		}

		public override void OnEnd(ReasonsForEnding reason)
		{
			// Cleanup mirrors OnBegin. The handler is removed, then the guide line, preview node
			// and adorner, preview bodies and face highlight are taken out of the scene and
			// document before the base ends the command.
			Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted -= SelectionEvents_OnSelectionEventSelectPermitted;
			FreewayDocument fdoc = Document as FreewayDocument;
			Group topnode = fdoc.ActiveModelSheet.Scene.TopNode;

			if (mLineNode != null)
			{
				topnode.RemoveNode(mLineNode);
			}

			if (mNodeForEdgesPreview != null)
			{
				RemovePreviewEdges();
			}

			if (mBodiesForEdgesPreview != null)
			{
				mBodiesForEdgesPreview.DeleteBodies();
			}

			if (mFaceHighlightAdorner != null)
			{
				base.Document.Adorners.Remove(mFaceHighlightAdorner);
			}

            base.OnEnd(reason);
		}

		public void SelectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
		{
			OnSelectionEvent_SelectPermitted(context);
		}

		protected void OnSelectionEvent_SelectPermitted(SelectionEventQueryContext context)
		{
            // Queries without a picked object are left untouched.
            if ((context == null) || (context.Selection.PathedObject == null))
			{
				return;
			}

			// Filtering applies only while an edge slot is active; while the face slot is active,
			// picks are not filtered here.
			var edgeSelCommand = GetActiveEdgeSelCommandState();
			if (edgeSelCommand != null)
			{
				var edge = context.Selection.PathedObject.Object as Edge;
				if (edge == null)
				{
					return;
				}
                TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
                // An edge that cannot share a face with the known face or with the other edge is
                // refused, and the query is marked handled.
                if(!IsCandidateEdge(edgeSelCommand, edgeId))
                {
					context.IsPermitted = false;
					context.Handled = true;
                }
			}
		}

		protected void OnSelectionCommandStateEvent_PreSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
		{
			// Preselection uses the same candidate test, setting IsPermitted to true or false for
			// the edge under the cursor.
			var edge = args.mLastSelection.PathedObject.Object as Edge;
            var context = args.mSelectionEventContext as SelectionEventQueryContext;
            if ((edge != null) && (context != null))
			{
				TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
                context.IsPermitted = IsCandidateEdge(GetActiveEdgeSelCommandState(), edgeId);
			}
		}

		#endregion

		#region IContextPageDisplayer Members
		/// <summary>
		/// The name of this PlugIn the Catalyst framework.
		/// </summary>
		public string PluginName
		{
			get
			{
				return "FreewayBodyModificationCommandsPlugIn";
			}
		}

        /// <summary>
        /// The localized name of the context page.
        /// </summary>
        public string ContextPageName
        {
            get
            {
                return BodyModificationCommandsRes.IDS_INSERT_EDGE_CONTEXTPAGE_NAME;
            }
        }
		#endregion

		#region Private Methods
		private void HandleSelection(SelectionCommandState selCmdState, SelectionCommandStateEventArgs selCmdEventArgs)
		{
			if (selCmdState.UniqueIdentifier == IDS_INSERT_EDGE_SELECT_FACE)
			{
				// A face picked in the revealed slot is the target face, with its body and component.
				var faceInformation = selCmdState.GetSelectedEntityInfo(selCmdEventArgs.mLastSelection.PathedObject) as SelectedFaceInformation;
				if (faceInformation != null)
				{
					// A directly picked face replaces any face found from the edges, together with
					// its body and component.
					mFaceId = faceInformation.mFaceId;
					mBodyId = faceInformation.mBodyId;
					mBody = faceInformation.mBody as FreewayBody;
					mActiveComponent = faceInformation.mComponent;
				}

				// The automatic face highlight is dropped once the user picks a face directly.
				if (mFaceHighlightAdorner != null)
				{
					Document.Adorners.Remove(mFaceHighlightAdorner);
					mFaceHighlightAdorner = null;
				}

				return;
			}

			if ((selCmdState.UniqueIdentifier == IDS_INSERT_EDGE_SELECT_EDGE_1) ||
                (selCmdState.UniqueIdentifier == IDS_INSERT_EDGE_SELECT_EDGE_2))
			{
                var edgeSelCommand1 = GetEdgeSelCommandState1();
                var edgeSelCommand2 = GetEdgeSelCommandState2();
                // Selects the state that raised the event, so entity information is read through
                // the matching slot.
                var selCmdEdgeSelCommand = (selCmdState.UniqueIdentifier == IDS_INSERT_EDGE_SELECT_EDGE_1) ? edgeSelCommand1 : edgeSelCommand2;

				PathedObject pickPath = selCmdEventArgs.mLastSelection.PathedObject;
				// The pick item supplies the world pick point; without one, the selection is
				// ignored and no member state changes.
				PickItem pickItem = (selCmdEventArgs.mSelectionSet as FreewaySelectionSet).GetPickItem(pickPath);
                if (pickItem == null)
				{
					return;
				}

                mSelection = new ModelSelection(new DefaultSelectionContext(), pickPath, pickItem);

				// The occurrence path gives the body's net transform. It maps model space to world
				// space, and its inverse maps world space back to model space.
				var bodyInstancePath = new FreewayOccurrencePath(pickPath);
				mNetTransformation = bodyInstancePath.NetTransformation;
                Point3d ptPicked = pickItem.PointWorld;

				var edgeInformation = selCmdEdgeSelCommand.GetSelectedEntityInfo(pickPath) as SelectedEdgeInformation;
				Curve3d curve = (edgeInformation.mEdge as Line).Curve;
				// The pick point is taken into model space, snapped to the closest point on the
				// edge there, then mapped back to world space. For example, with a transform that
				// translates by (10,0,0), a pick at (12,1,0) becomes (2,1,0). On an edge along the
				// x axis the closest point is (2,0,0), which is stored as (12,0,0).
				Point3d ptInWorldPicked = bodyInstancePath.NetTransformation.GetInverse() * ptPicked;
                Point3d ptInModelClosest = FIBodyUtility.CalculateClosestPoint(ptInWorldPicked, edgeInformation.mEdgeId);
				Point3d ptInWorldClosest = bodyInstancePath.NetTransformation * ptInModelClosest;

                PathbuilderCommandState nextPosCmdState = null;
                // The slot that raised the event decides which edge id and end point are written,
                // and which path-builder state receives the modifier data.
                if (selCmdState.UniqueIdentifier == IDS_INSERT_EDGE_SELECT_EDGE_1)
                {
                    mEdgeId1 = edgeInformation.mEdgeId;
                    mPosition1 = ptInWorldClosest;
                    nextPosCmdState = GetPositionCommandState1();
				}
                else
                {
                    mEdgeId2 = edgeInformation.mEdgeId;
                    mPosition2 = ptInWorldClosest;
                    nextPosCmdState = GetPositionCommandState2();
                }

                List<Curve3d> edgesToCheckForSnapping = new List<Curve3d>();
                // The edge curve is moved into world space so the path builder keeps the dragged
                // point on the edge as drawn.
                curve = curve.transformBy(mNetTransformation) as Curve3d;
                edgesToCheckForSnapping.Add(curve);
                var dataForPointOnPathModifier = new DataForPointOnPathModifier(edgesToCheckForSnapping, PathBuildingStatus.kPathStillBeingBuilt, false);
                // The drag starts from the snapped pick point rather than the raw pick.
                dataForPointOnPathModifier.mInitialCurrentPosition = true;
                dataForPointOnPathModifier.mCurrentPosition = ptInWorldClosest;

                // The edge midpoint, mapped to world space, is offered as the only snap point.
                Point3d edgeMidPointInModel = FIBodyUtility.GetEdgeMidPoint(edgeInformation.mEdgeId);
                List<Point3d> snapPoints = new List<Point3d>();
                snapPoints.Add(mNetTransformation * edgeMidPointInModel);
                dataForPointOnPathModifier.mSnapPoints = snapPoints;
                nextPosCmdState.SetDataForModifier(dataForPointOnPathModifier);

                // Once both edges are known and no face is set yet, the code looks for a face that
                // both edges bound.
                if ((mEdgeId1 != null) && (mEdgeId2 != null))
                {
                    var document = Document as FreewayDocument;
                    mViewDirection = document.ActiveModelSheet.ActiveCamera.Direction;

                    var faceSelCommand = GetFaceSelCommandState();
                    TagIdType fiFaceId = null;
                    // A face shared by the edges is adopted automatically, together with the body
                    // and component of the edge just picked.
                    if ((mFaceId == null) && GetFaceFromEdges(mEdgeId1, mEdgeId2, out fiFaceId))
                    {
                        mFaceId = fiFaceId;
                        mBodyId = edgeInformation.mBodyId;
                        mBody = edgeInformation.mBody as FreewayBody;
                        mActiveComponent = edgeInformation.mComponent;

                        // The face path is built from the edge's pick path by replacing its last
                        // two entries with the body's face collection and the shared face, so it
                        // stays within the same occurrence.
                        var path = new PathedObject(pickPath);
                        path.Pop();
                        path.Pop();
                        path.Push(mBody.Faces);
                        path.Push(mBody.GetFaceFromTag(fiFaceId));                            
         
                        if (mFaceHighlightAdorner != null)
                        {
                            Document.Adorners.Remove(mFaceHighlightAdorner);
                        }

                        // The found face is highlighted and put into the face slot's selection
                        // set, where SetRequestData later reads it at index 0.
                        mFaceHighlightAdorner = new FreewayMeshAdorner(path, MeshAdornerStyles.kFaceHighlight);
                        Document.Adorners.Add(mFaceHighlightAdorner);

                        faceSelCommand.GetSelectionSet().Add(path);
                        SelectionPill.SelectionChanged(faceSelCommand);
                    }
                    else if (mFaceId == null)
                    {
                        (faceSelCommand as GlyphableSelectionCommandStateRbC).Enable = true;
                        SelectionPill.SetSlotVisibility(faceSelCommand, true);
                    }
                }
			}

			// The document is redrawn after every handled selection so highlights and adorners
			// update.
			Document.Draw();
		}

        private void HandlePositionChange(PathbuilderCommandState posCmdState, PathBuilderCmdStateEventArgs posCmdStateArgs)
        {
            // Only the end point of the state that raised the event changes; the other end keeps
            // its last value.
            if (posCmdState.UniqueIdentifier == IDS_INSERT_EDGE_POSITION_STATE_1)
            {
                mPosition1 = posCmdStateArgs.mCurrentPos;
            }
            else if (posCmdState.UniqueIdentifier == IDS_INSERT_EDGE_POSITION_STATE_2)
            {
                mPosition2 = posCmdStateArgs.mCurrentPos;
            }
            
            // The guide line is drawn only once both edges are picked, and it is rebuilt rather
            // than moved.
            if ((mEdgeId1 != null) && (mEdgeId2 != null))
            {
                var document = Document as FreewayDocument;
                var topnode = document.ActiveModelSheet.Scene.TopNode;
                if (mLineNode != null)
                {
                    topnode.RemoveNode(mLineNode);
                }

                mLineNode = CreateLineNode(topnode._StorageProvider, mPosition1, mPosition2);
                topnode.AddNode(mLineNode);
            }
        }

        private Node CreateLineNode(IStorageProvider storage, Point3d startPoint, Point3d endPoint)
        {
            // The two world points are packed as six floats, and indices 0 and 1 form one segment;
            // coordinates lose precision going from double to float.
            var geom = new Lines(storage, LineFormat.kPositions)
            {
                Positions = new float[] { (float)startPoint.x, (float)startPoint.y, (float)startPoint.z, (float)endPoint.x, (float)endPoint.y, (float)endPoint.z },
                PrimitiveCount = 2,
                Indices = new int[] { 0, 1 }
            };

            var instance = new Instance(geom);
            var group = new Group(storage);
            group.AddNode(instance);
            // Thin, continuous yellow line whose weight is measured in screen space, so its width
            // does not follow zoom.
            var lineAppearance = new LineAppearance(storage)
            {
                Color = System.Drawing.Color.Yellow,
                Weight = 1.0f,
                Space = LineAppearance.WeightSpace.kScreen,
                Style = LineAppearance.LineStyle.kContinuous,
            };
            var appAtt = new LineAppearanceAttribute(lineAppearance);
            group.Attributes.Add(appAtt);

            // Disable selection, set to draw in the UI selection layer.
            group.Attributes.SetDepthLayer(254, 117);
            group.Attributes.SetSelectability(false, 117);
            group.Attributes.SetVisibility(true, 80);

            return group;
        }

		/// <summary>
		/// This method is here for convenience to convert the context specific command states
		/// </summary>             
		private SelectionCommandState GetEdgeSelCommandState1()
		{
			return this.GetCommandState(IDS_INSERT_EDGE_SELECT_EDGE_1) as SelectionCommandState;
		}

        /// <summary>
        /// This method is here for convenience to convert the context specific command states
        /// </summary>             
        private SelectionCommandState GetEdgeSelCommandState2()
        {
            return this.GetCommandState(IDS_INSERT_EDGE_SELECT_EDGE_2) as SelectionCommandState;
        }

		/// <summary>
		/// This method is here for convenience to convert the context specific command states
		/// </summary>             
		private SelectionCommandState GetFaceSelCommandState()
		{
			return this.GetCommandState(IDS_INSERT_EDGE_SELECT_FACE) as SelectionCommandState;
		}

        /// <summary>
        /// This method is here for convenience to convert the context specific command states
        /// </summary>             
        private PathbuilderCommandState GetPositionCommandState1()
        {
            return this.GetCommandState(IDS_INSERT_EDGE_POSITION_STATE_1) as PathbuilderCommandState;
        }

        /// <summary>
        /// This method is here for convenience to convert the context specific command states
        /// </summary>             
        private PathbuilderCommandState GetPositionCommandState2()
        {
            return this.GetCommandState(IDS_INSERT_EDGE_POSITION_STATE_2) as PathbuilderCommandState;
        }

		/// <summary>
		/// Returns edge slot 1 if it is active, otherwise edge slot 2 if it is active, otherwise
		/// null; callers treat null as meaning no edge slot is active.
		/// </summary>
		private SelectionCommandState GetActiveEdgeSelCommandState()
		{
			var edgeSelCommand = GetEdgeSelCommandState1();
			if (edgeSelCommand.Active)
			{
				return edgeSelCommand;
			}

            edgeSelCommand = GetEdgeSelCommandState2();
            if (edgeSelCommand.Active)
            {
                return edgeSelCommand;
            }

			return null;
		}

        /// <summary>
        /// Turns the preview bodies into a display node and an adorner, then hangs the node under
        /// the component's graphics cache so it draws with the model.
        /// </summary>
        private bool DrawPreviewEdges()
        {
            var activeComponent = mActiveComponent;
            Group activeComponentGraphicsCache = activeComponent.GraphicsCache as Group;
            Node mGraphicsCache = mBodiesForEdgesPreview.GraphicsCache as Node;

            // Without a cached node, the preview's graphics factory is asked for one. A missing
            // factory returns false and nothing is drawn or attached.
            if (mGraphicsCache == null)
            {
                var previewGraphicsFactory = mBodiesForEdgesPreview.GraphicsFactory;
                if (previewGraphicsFactory == null)
                {
                    return false;
                }

                var pathedPreviewShadedNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(mBodiesForEdgesPreview);

                var request = new DisplayNodeGraphicsFactoryCreateRequest(pathedPreviewShadedNode);

                previewGraphicsFactory.Create(request);
                mGraphicsCache = request.Result as Node;
                if (mGraphicsCache != null)
                {
                    // The created node is cached on the preview bodies, and a selection-highlight
                    // adorner is added for them.
                    mBodiesForEdgesPreview.GraphicsCache = mGraphicsCache as IStorageObject;
                }

                mPreviewEdgesAdorner = new FreewayBodyAdorner((PathedObject)pathedPreviewShadedNode, MeshAdornerStyles.kSelectHighlight);
                Document.Adorners.Add(mPreviewEdgesAdorner);
            }

            // The node is recorded in mNodeForEdgesPreview only when it is actually attached,
            // because that field is what RemovePreviewEdges detaches.
            if ((mGraphicsCache != null) && (activeComponentGraphicsCache != null))
            {
                activeComponentGraphicsCache.AddNode(mGraphicsCache as Node);
                mNodeForEdgesPreview = mGraphicsCache;
            }

            // Returns true even when no node could be attached.
            return true;
        }

        /// <summary>
        /// Reverses DrawPreviewEdges by removing the adorner and detaching the node. Each part is
        /// skipped once it is cleared, so repeated calls change nothing, and the result is always
        /// true.
        /// </summary>
        private bool RemovePreviewEdges()
        {
            if (mPreviewEdgesAdorner != null)
            {
                Document.Adorners.Remove(mPreviewEdgesAdorner);
                mPreviewEdgesAdorner = null;
            }

            if (mNodeForEdgesPreview != null)
            {
                var activeComponent = mActiveComponent;
                Group activeComponentGraphicsCache = activeComponent.GraphicsCache as Group;
                activeComponentGraphicsCache.RemoveNode(mNodeForEdgesPreview);
                mNodeForEdgesPreview = null;
            }

            return true;
        }

        /// <summary>
        /// Fills the request from member state: component, document, body, the target face with the
        /// occurrence path of the first entry in the face slot's selection set, and a line segment
        /// from mPosition1 to mPosition2. That selection set must already hold the face, added
        /// either automatically or by a direct pick.
        /// </summary>
        private void SetRequestData(FIInsertEdgeRequest request)
        {
            var activeComponent = mActiveComponent;
            request.SetFreewayComponent(activeComponent);
            request.SetFreewayDocument(Document as FreewayDocument);

            request.AddBody(mBodyId, mBody);
            var faceSelCommand = GetFaceSelCommandState();
            var selSet = faceSelCommand.GetSelectionSet() as FreewaySelectionSet;
            var faceEntityPath = selSet[0];
            var occPath = new FreewayOccurrencePath(faceEntityPath);
            request.SetTargetFace(mBodyId, mBody, mFaceId, occPath);

            var toolWire = new LineSeg3d(mPosition1, mPosition2);
            request.SetToolWire(toolWire, Matrix3d.Identity); // We have specified the world position, so no need to transform.
        }

        /// <summary>
        /// Finds a face bounded by both edges by comparing their face lists; the first face in edge
        /// 2's list that also bounds edge 1 is chosen. For example, if edge 1 bounds faces A and B
        /// and edge 2 bounds B and C, the result is B.
        /// </summary>
        private bool GetFaceFromEdges(TagIdType edgeId1, TagIdType edgeId2, out TagIdType faceId)
        {
            faceId = null;
            if ((null == edgeId1) || (null == edgeId2))
            {
                return false;
            }

            List<TagIdType> facesFromEdge1 = new List<TagIdType>();
            FIBodyUtility.GetFacesFromEdge(edgeId1, ref facesFromEdge1);

            List<TagIdType> facesFromEdge2 = new List<TagIdType>();
            FIBodyUtility.GetFacesFromEdge(edgeId2, ref facesFromEdge2);

            foreach (var id in facesFromEdge2)
            {
                if (facesFromEdge1.Contains(id))
                {
                    faceId = id;
                    break;
                }
            }

            // Returns false, with faceId null, when the edges share no face.
            return faceId != null;
        }

        /// <summary>
        /// Decides whether an edge may be picked in the active slot. With a face known, the edge
        /// must bound that face. Otherwise, if the other slot's edge is known, the two edges must
        /// share a face. With neither known, any edge passes.
        /// </summary>
        private bool IsCandidateEdge(SelectionCommandState activeEdgeSelCommand, TagIdType edgeId)
        {
            // With no active edge slot or no edge id, the edge is refused.
            if ((activeEdgeSelCommand == null) || (edgeId == null))
            {
                return false;
            }
            else if (mFaceId != null)
            {
                List<TagIdType> facesFromEdge = new List<TagIdType>();
                FIBodyUtility.GetFacesFromEdge(edgeId, ref facesFromEdge);
                return facesFromEdge.Contains(mFaceId);
            }
            else if ((activeEdgeSelCommand == GetEdgeSelCommandState1()) && (mEdgeId2 != null))
            {
                TagIdType faceId = null;
                return GetFaceFromEdges(edgeId, mEdgeId2, out faceId);
            }
            else if ((activeEdgeSelCommand == GetEdgeSelCommandState2()) && (mEdgeId1 != null))
            {
                TagIdType faceId = null;
                return GetFaceFromEdges(edgeId, mEdgeId1, out faceId);
            }

            return true;
        }
		#endregion
	}
}
