/*
 * Runs an interactive move command in which a selection state collects bodies, faces, edges,
 * component instances, work geometry, sketches and mesh bodies, and a transformation state
 * supplies the triad's relative movement matrix. When the selection changes,
 * ProcessSelectionChange rebuilds one list per object kind. ExecuteRequest then builds or reuses a
 * change request for each non-empty list, gives it the current matrix and occurrence paths, and
 * hands it to the document as a preview or a commit. Transformation events set the stitch and
 * direction flags and commit steps, and CommitStepChanges drops most cached requests so the next
 * drag starts a new one. Edge moves keep one long-lived tweak-edge request that survives steps and
 * undo, and the symmetry setting adds mirror-edge highlights and a translucent plane node. A
 * single face that has coplanar neighbours is moved by a copy, delete, move, loft and delete
 * sequence instead of a tweak.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;

using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;

using FIBodyUtil = Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using FITag = Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// class FreewayMoveCommandInteractor
    /// </summary>
    public class FreewayMoveCommandInteractor : FreewayHUDCmdInteractor,
                                                IContextPageDisplayer,
                                                IImplementsInteractiveEntitySnap
    {
        /// <summary>
        /// Body id of the first selected edge, rewritten on every edge pass of
        /// ProcessSelectionChange. CreateSymmetryPlaneGraphicsSceneNode uses it to look up the
        /// mirror plane and its boundary, so the plane drawn follows the body of the first edge in
        /// the selection.
        /// </summary>
        private FITag.TagIdType mOriginalBodyId = null;

        /// <summary>
        /// Per-kind selection lists. ProcessSelectionChange clears all of them and refills them
        /// from the selection set, and ExecuteRequest sends one request for each list that is not
        /// empty. This list holds the lowest ungrounded instance on each selected instance's path,
        /// which can differ from the instance that was picked.
        /// </summary>
        List<ComponentInstance> mActiveInstances = new List<ComponentInstance>();
        List<FreewayWorkPlane> mActiveWorkPlanes = new List<FreewayWorkPlane>();
        List<FreewayWorkAxis> mActiveWorkAxes = new List<FreewayWorkAxis>();
        List<FreewayWorkPoint> mActiveWorkPoints = new List<FreewayWorkPoint>();
        /// <summary>
        /// The Face objects of the selected faces. The tweak requests use the id lists, while this
        /// list drives the loop counts in ExecuteRequest and the body check in the selection query,
        /// which compares each face's Payload.Body against the candidate's component bodies.
        /// </summary>
        List<Autodesk.Catalyst.Components.Body.Objects.Face> mActiveFaces = new List<Face>();
        List<FITag.TagIdType> mActiveFaceIds = new List<FITag.TagIdType>();
        List<FreewayBody> mActiveFaceBodies = new List<FreewayBody>();
        List<FITag.TagIdType> mActiveFaceBodyIds = new List<FITag.TagIdType>();
        /// <summary>
        /// Edge data from SelectedEdgeInformation, filled together with the edge request's own edge
        /// list. ExecuteRequest only tests mActiveEdgeIds.Count, and OnEnd clears that list when it
        /// drops the edge request, so a non-zero count means mMoveEdgeRequest exists.
        /// </summary>
        List<Edge> mActiveEdges = new List<Edge>();
        List<FITag.TagIdType> mActiveEdgeIds = new List<FITag.TagIdType>();
        List<FreewayBody> mActiveEdgeBodies = new List<FreewayBody>();
        List<FITag.TagIdType> mActiveEdgeBodyIds = new List<FITag.TagIdType>();
        /// <summary>
        /// Whole bodies picked directly. Besides driving mMoveBodyRequest, this list keeps faces of
        /// feature, face set and pattern selections off the face lists when their body is already
        /// moving, and it vetoes face picks in the components of those bodies.
        /// </summary>
        List<FreewayBody> mActiveBodies = new List<FreewayBody>();
        List<FITag.TagIdType> mActiveBodyIds = new List<FITag.TagIdType>();
        Matrix3d mBodyNetTransform = Matrix3d.Identity;
        /// <summary>
        /// One occurrence path per selected object, in selection-set order. Every move request
        /// receives the whole list, the query handler checks it for body and face clashes, and
        /// PopulateLoftProfiles reads element 0, so the inner-face path needs at least one selected
        /// object.
        /// </summary>
        List<FreewayOccurrencePath> mActiveOccPaths = new List<FreewayOccurrencePath>();
        List<Sketch> mActiveSketches = new List<Sketch>();
        List<FreewayMeshBody> mActiveMeshBodies = new List<FreewayMeshBody>();

        /// <summary>
        /// Component that face, edge and feature requests act on. It is reset to null on each
        /// selection pass and then takes the value of the last face, edge or feature processed, so
        /// with a mixed selection the last such item wins.
        /// </summary>
        FreewayComponent mActiveComponent = null;
        /// <summary>
        /// Cached requests. A null field makes ExecuteRequest build a new request; a non-null one
        /// is reused, and only its matrix, preview flag and paths are refreshed. CommitStepChanges
        /// and PreRollbackPreviewForSelectionChange null most of them; the edge request is kept
        /// until OnEnd.
        /// </summary>
        FITweakFaceRequest mMoveFaceRequest = null;
        FITweakEdgeRequest mMoveEdgeRequest = null;
        FITweakFaceWithSolveRequest mMoveFaceSolveRequest = null;
        /// <summary>
        /// True when any selected object's leaf component needs solving. It chooses between the
        /// solve-aware face tweak and the plain one in ExecuteRequest, and OnCancel uses it to pick
        /// which of the two requests gets its reblend cancelled.
        /// </summary>
        bool mbSolveNeeded = false;
        FIMoveComponentInstanceRequest mMoveComponentInstanceRequest = null;

        /// <summary>
        /// Requests for whole objects. Each is built with the list it moves when first needed, so a
        /// later change to that list only reaches the request after the field is nulled and the
        /// request is rebuilt.
        /// </summary>
        FIMoveBodyRequest mMoveBodyRequest = null;
        FIMoveWorkPlaneRequest mMoveWorkPlaneRequest = null;
        FIMoveWorkAxisRequest mMoveWorkAxisRequest = null;
        FIMoveWorkPointRequest mMoveWorkPointRequest = null;
        FIMoveSketchRequest mMoveSketchRequest = null;
        Autodesk.Catalyst.Freeway.Components.ComponentRequests.MoveMeshBodyRequest mMoveMeshBodyRequest = null;

        /// <summary>
        /// Selected object the triad is anchored on, always the first entry of the selection set
        /// when StartModifier runs. Null means no triad is placed yet: the Selected handler starts
        /// the modifier only then, and the mouse-move preview triad is drawn only then.
        /// </summary>
        PathedObject mTriadPlacementObject = null;
        /// <summary>
        /// Net occurrence transformation of the anchor object; StartModifier inverts it to map the
        /// world pick point into the anchor's local space, and GetSelectionCS maps a cylinder axis
        /// back to world with it.
        /// </summary>
        Matrix3d mTriadPlacementTransform = Matrix3d.Identity;
        /// <summary>
        /// Set once the user has reoriented the triad. While it is true, unselecting the anchor
        /// object does not restart the modifier, so the user's frame is kept; deselect-all and an
        /// empty selection clear it.
        /// </summary>
        bool mModifierReoriented = false;
        /// <summary>
        /// Set by OnCancel so that OnEnd walks the document's annotations with an updater after a
        /// cancelled move.
        /// </summary>
        bool mCancel = false;

        /// <summary>
        /// True when exactly one face is selected and it has coplanar faces. ExecuteRequest then
        /// moves it through ExecuteMoveInnerFaceRequest instead of a tweak, and the triad alignment
        /// limits it to the Z axis.
        /// </summary>
        bool mIsFaceInner = false;
        /// <summary>
        /// Requests of the inner-face sequence; ExecuteMoveInnerFaceRequest builds a new copy,
        /// delete, move and delete request on each call, and CommitStepChanges nulls them with the
        /// others.
        /// </summary>
        List<LoftProfile> mProfilesForLoft = new List<LoftProfile>();
        FICopyFaceRequest mCpyFaceReq = null;
        FIDeleteFacesRequest mDeleteFaceRequest = null;
        FIMoveBodyRequest mTransformBodyRequest = null;
        FILoftRequest mLoftRequest = null;
        FIDeleteBodyRequest mDeleteBodyRequest = null;

        /// <summary>
        /// Scene group that draws the mirror plane and the plane it was built from. The node is
        /// removed and nulled by the settings handler when symmetry is turned off, by OnCancel and
        /// by OnEnd; the plane is kept until symmetry is turned off and it stops a second build.
        /// </summary>
        Node mSymmetryPlaneNode;
        BoundedPlane mSymmetryPlane;
        /// <summary>
        /// Stitch flag sent to the edge request on each ExecuteRequest. It starts true, a drag
        /// Begun event clears it, Modifying sets it from whether an input edit is changing,
        /// Completed sets it back, and Shift or Ctrl set it and re-preview at once.
        /// </summary>
        private bool mbStitch = true;
        /// <summary>
        /// Current symmetry choice, taken from BodyModificationSettings in OnBegin and on every
        /// settings change; it decides whether mirror-edge adorners are built.
        /// </summary>
        private bool mbRespectSymmetry = false;
        /// <summary>
        /// Pending flag for a symmetry value the edge request has not received yet. The value is
        /// pushed, and the flag cleared, when the request is created in ProcessSelectionChange,
        /// when ExecuteRequest runs the edge branch, or at once in the settings handler if the
        /// request exists.
        /// </summary>
        private bool mbRespectSymmetryChanged = false;
        /// <summary>
        /// Tells the edge request that the triad direction changed. Component switches and
        /// reorientation set it; drag Begun, Modifying and Completed clear it before the next
        /// request runs.
        /// </summary>
        private bool mbDirectionChanged = false;

        /// <summary>
        /// Preview triad drawn under the mouse before anything is anchored. AddRemoveTriadGraphics
        /// removes it on every call before it may add a new one, so at most one preview node
        /// exists.
        /// </summary>
        Node mTriadNode = null;
        /// <summary>
        /// Highlight adorners this interactor added to the document, and the edges they stand for.
        /// The query handler rejects picks of edges in mG2Edges or mMirrorEdges, and
        /// RemoveAllEdgeAdorners empties all three lists together.
        /// </summary>
        List<Adorner> mAdorners = new List<Adorner>();
        List<Edge> mG2Edges = new List<Edge>();
        List<Edge> mMirrorEdges = new List<Edge>();

        /// <summary>
        /// World point used as the edge move's handle. It is set from the selection pick point,
        /// refreshed from the triad position after each edge step and undo, copied into the commit
        /// transaction, and used as the triad origin when an undo restarts an edge move.
        /// </summary>
        Point3d mEdgePickPoint;
        public Point3d EdgePickPoint
        {
            get { return mEdgePickPoint; }
            set { this.mEdgePickPoint = value; }
        }

        /// <summary>
        /// Becomes true the first time a Modifying or Completed event sees a movement that is not
        /// near identity. It is only ever OR-ed, so after that ValidateInputsForRequest accepts
        /// requests for the rest of this interactor's life.
        /// </summary>
        bool mbTransformed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="application">FreewayApplication</param>
        /// <param name="document">FreewayDocument</param>
        /// <param name="command">Command</param>
        public FreewayMoveCommandInteractor(Application application, FreewayDocument document, Command command)
            : base(application, document, command)
        {
            // Flags read by the base interactor: one turns on entity inferencing, the other makes
            // incremental previews use undo.
            mbSupportsEntityInferencing = true;
            IncrementPreviewWithUndo = true;
            //when command is activated we want sketch command exited .. all sketches are exited... This is done via this field
            //used by command framework
            this.mbStopSketchAtBegin = true;
        }

        /// <summary>
        /// Returns the single selection state used when the command starts from a context menu: one
        /// combined filter over bodies, instances, work geometry, sketch curves, faces, edges and
        /// mesh bodies, with the boolean flag set to true.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> selectionStates = new List<SelectionStateInfo>();
            SelectionCommandState.SelectionCmdStateFilter mainFilter = SelectionCommandState.SelectionCmdStateFilter.Body | SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                                                                       SelectionCommandState.SelectionCmdStateFilter.WorkGeometry |
                                                                       SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                                       SelectionCommandState.SelectionCmdStateFilter.Face |                                                                       
                                                                       SelectionCommandState.SelectionCmdStateFilter.Edge | 
                                                                       SelectionCommandState.SelectionCmdStateFilter.MeshBody;

            selectionStates.Add(new SelectionStateInfo(mainFilter, true));
            return selectionStates;
        }

#region CommandState OverRides
        /// <summary>
        /// Adds the transformation state first and the selection state second. Later code does not
        /// rely on this order, because GetTransformationCommandState and GetSelectionCommandState
        /// find each state by scanning for its type.
        /// </summary>
        protected override void CreateCommandStates()
        {
            //Activate appropriate modifier based on selection. Default is translate
            TransformationCommandState tranformationCommandState = new TransformationCommandState(Application, this);
            // Both the control text and the ribbon group name of the triad state use the same move
            // resource string.
            tranformationCommandState.ControlText = BodyModificationCommandsRes.IDS_MOVE_TRANS_CONTROL_TEXT;
            tranformationCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_MOVE_TRANS_CONTROL_TEXT;
            this.AddCommandState(tranformationCommandState);

            //Select state
            SelectionCommandState selectState = new SelectionCommandState(Application, this, "MoveSelSet", true);
            // The main pick filter is the bitwise union of the listed flags, so a flag listed more
            // than once is counted once; window selection is limited to sketch points and sketch
            // curves.
            selectState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Edge |
                                                    SelectionCommandState.SelectionCmdStateFilter.Face |
                                                   SelectionCommandState.SelectionCmdStateFilter.Body | SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                                                   SelectionCommandState.SelectionCmdStateFilter.WorkGeometry |
                                                   SelectionCommandState.SelectionCmdStateFilter.Face |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchProfile |
                                                   SelectionCommandState.SelectionCmdStateFilter.Face |
                                                   SelectionCommandState.SelectionCmdStateFilter.MeshBody
                                                   );
            selectState.SetCmdWindowSelectionFilter(SelectionCommandState.SelectionCmdStateFilter.SketchPoint |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve |
                                                   SelectionCommandState.SelectionCmdStateFilter.SketchCurve
                                                   );
            selectState.SetSelectionCmdStateBodyTypeFilter(0);
            selectState.AllowPreviewedObjectSelection = true;
            selectState.Prompt = BodyModificationCommandsRes.IDS_MOVE_PROMPT;
            selectState.IconSatisfied = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.ImageCacheManager.GetImageFromIcon(Freeway.Properties.FreewayResource.Select_Object_Selected, Freeway.Properties.FreewayResource.Select_Object_Selected.Size);
            selectState.IconUnSatisfied = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.ImageCacheManager.GetImageFromIcon(Freeway.Properties.FreewayResource.Select_Object_Unselected, Freeway.Properties.FreewayResource.Select_Object_Unselected.Size);
            selectState.IconDisabled = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.ImageCacheManager.GetImageFromIcon(Freeway.Properties.FreewayResource.Select_Object_Disabled, Freeway.Properties.FreewayResource.Select_Object_Disabled.Size);
            this.AddCommandState(selectState);
        }

        /// <summary>
        /// Sends every per-kind move for the current relative matrix. When preview is false, a
        /// MoveTriadTransaction records the triad's original frame, the relative matrix, the
        /// modifiable components and the active component, and OnTransactionManagerUndoRedo later
        /// rebuilds the triad from it. The edge branch runs only if no instance, work geometry,
        /// outer face or body request ran before it; sketches and mesh bodies always get their
        /// turn.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayStatus status)
        {
            FreewayDocument pActiveDoc = Application.ActiveDocument as FreewayDocument;
            FreewayComponent pActiveComp = (Application.ActiveDocument.ActiveSheet as FreewaySheet3D).Freeway3DCreationContext.ActiveComponent;
            // Movement since the transformation state was last initialised or
            // ReInitStateToCurrentLocation ran, not since the command began; each committed step
            // restarts it from identity.
            Matrix3d xMat = GetTransformationCommandState().RelativeMovementTransformation;

            MoveTriadTransaction triadTransObj = null;
            if (!preview)
            {
                triadTransObj = new MoveTriadTransaction(pActiveDoc, GetTransformationCommandState().OriginalTransformation, xMat, GetTransformationCommandState().ModifiableTransformationComponents, GetTransformationCommandState().ActiveModifierComponent());
            }
            // Stays true only while no instance, work geometry, outer face or body branch has run.
            // The inner-face branch does not clear it, so an inner face and edges could not both
            // reach the edge branch, and edges are already kept from mixing with other kinds by
            // the query handler.
            bool bNothingOk = true;

            if (mActiveInstances.Count > 0)
            {
                // The request is built once with the instance list and then reused across preview
                // calls; the matrix, occurrence paths and preview flag are set again on every
                // call, because the same object serves both previews and the final commit.
                if (mMoveComponentInstanceRequest == null)
                    this.mMoveComponentInstanceRequest = new FIMoveComponentInstanceRequest(pActiveDoc, pActiveComp, mActiveInstances, xMat, preview);
                this.mMoveComponentInstanceRequest.SetTransformationMatrix(xMat);
                this.mMoveComponentInstanceRequest.SetOccurrencePaths(mActiveOccPaths);

                this.mMoveComponentInstanceRequest.Preview = preview;
                pActiveDoc.ProcessChangeRequest(this.mMoveComponentInstanceRequest, ref status);
                bNothingOk = false;
            }


            if (mActiveWorkPlanes.Count > 0)
            {
                if (mMoveWorkPlaneRequest == null)
                    this.mMoveWorkPlaneRequest = new FIMoveWorkPlaneRequest(pActiveDoc, pActiveComp, mActiveWorkPlanes, xMat, preview);
                this.mMoveWorkPlaneRequest.SetTransformationMatrix(xMat);
                this.mMoveWorkPlaneRequest.Preview = preview;
                this.mMoveWorkPlaneRequest.SetOccurrencePaths(mActiveOccPaths);
                pActiveDoc.ProcessChangeRequest(this.mMoveWorkPlaneRequest, ref status);
                bNothingOk = false;
            }

            if (mActiveWorkAxes.Count > 0)
            {
                if (mMoveWorkAxisRequest == null)
                    this.mMoveWorkAxisRequest = new FIMoveWorkAxisRequest(pActiveDoc, pActiveComp, mActiveWorkAxes, xMat, preview);
                this.mMoveWorkAxisRequest.SetTransformationMatrix(xMat);
                this.mMoveWorkAxisRequest.Preview = preview;
                this.mMoveWorkAxisRequest.SetOccurrencePaths(mActiveOccPaths);
                pActiveDoc.ProcessChangeRequest(this.mMoveWorkAxisRequest, ref status);
                bNothingOk = false;
            }

            if (mActiveWorkPoints.Count > 0)
            {
                if (mMoveWorkPointRequest == null)
                    this.mMoveWorkPointRequest = new FIMoveWorkPointRequest(pActiveDoc, pActiveComp, mActiveWorkPoints, xMat, preview);
                this.mMoveWorkPointRequest.SetTransformationMatrix(xMat);
                this.mMoveWorkPointRequest.Preview = preview;
                this.mMoveWorkPointRequest.SetOccurrencePaths(mActiveOccPaths);
                pActiveDoc.ProcessChangeRequest(this.mMoveWorkPointRequest, ref status);
                bNothingOk = false;
            }

            // Outer-face branch. An inner face is left to the branch below, which needs exactly
            // one face; several faces never count as inner, because ProcessSelectionChange sets
            // mIsFaceInner only for a single face.
            if (mActiveFaceIds.Count > 0 && !mIsFaceInner)
            {
                // The solve variant is chosen once per selection pass by mbSolveNeeded and does
                // not change while dragging. Its faces are added only when the request is first
                // created; later calls only update paths, transform and preview.
                if (mbSolveNeeded)
                {
                    if (mMoveFaceSolveRequest == null)
                    {
                        this.mMoveFaceSolveRequest = new FITweakFaceWithSolveRequest(pActiveDoc, this.mActiveComponent, preview);
                        // mActiveFaces, mActiveFaceIds, mActiveFaceBodies and mActiveFaceBodyIds
                        // are read at the same index. ProcessSelectionChange adds each face with
                        // its body, and leaves out the faces of bodies in mActiveBodies.
                        for (int i = 0; i < mActiveFaces.Count; i++)
                        {
                          this.mMoveFaceSolveRequest.AddFace(mActiveFaceBodyIds[i], mActiveFaceBodies[i], mActiveFaceIds[i]);
                        }
                        
                    }
                    mMoveFaceSolveRequest.SetOccurrencePaths(mActiveOccPaths);
                    this.mMoveFaceSolveRequest.SetTransform(xMat);
                    this.mMoveFaceSolveRequest.Preview = preview;
                    pActiveDoc.ProcessChangeRequest(this.mMoveFaceSolveRequest, ref status);
                }
                else
                {
                    // The plain tweak request adds ordinary faces in list order, then the
                    // reblend-fillet faces in order of increasing radius, because the order the
                    // user picked them in is unknown.
                    if (mMoveFaceRequest == null)
                    {
                        //reblend faces should be added by radius ascending
                        List<int> reblendFaceIndexes = new List<int>();

                        this.mMoveFaceRequest = new FITweakFaceRequest(pActiveDoc, this.mActiveComponent, preview);
                        for (int i = 0; i < mActiveFaces.Count; i++)
                        {
                            if (FIBodyUtil.FIBodyUtility.IsReblendFilletFace(mActiveFaceIds[i]))
                            {
                                reblendFaceIndexes.Add(i);
                                continue;
                            }

                            this.mMoveFaceRequest.AddFace(mActiveFaceBodyIds[i], mActiveFaceBodies[i], mActiveFaceIds[i]);
                        }

                        //add the selected reblend faces in radius ascending order as we dont know the
                        //order in which they have been selected
                        if (reblendFaceIndexes.Count > 0)
                        {
                            // Selection sort over reblendFaceIndexes. processedInRadiusAscOrder
                            // holds positions in reblendFaceIndexes, not face indexes. Example:
                            // reblend faces at face indexes 2, 5 and 7 with radii 3.0, 1.5 and 2.0
                            // are added as 5, 7, 2, and the loop stops when a pass finds no
                            // position left with a usable radius.
                            List<int> processedInRadiusAscOrder = new List<int>();
                            while(true)
                            {
                              double minRadius = Double.MaxValue;
                              int selectedIndex = -1;
                              for(int i =0 ;i < reblendFaceIndexes.Count; i++)
                              {
                                  if (!processedInRadiusAscOrder.Contains(i))
                                  {
                                    double curRadius = -1;
                                    // A radius of -1 counts as unusable, so a reblend face whose
                                    // radius lookup returns -1 is never picked by this loop and is
                                    // not added to the request.
                                    curRadius = FIBodyUtil.FIBodyUtility.GetReblendFilletFaceRadius( mActiveFaceIds[ reblendFaceIndexes[i] ] );
                                    
                                    if(curRadius != -1 && curRadius < minRadius)
                                    {
                                      minRadius = curRadius;
                                      selectedIndex = i;
                                    }
                                  }
                              }

                              if(selectedIndex == -1)
                                  break; //bailout .. all processed

                              // Converts the chosen sort position back to the face index before
                              // reading the parallel face, body and id lists.
                              int faceIndex = reblendFaceIndexes[selectedIndex];
                              this.mMoveFaceRequest.AddFace(mActiveFaceBodyIds[faceIndex], mActiveFaceBodies[faceIndex], mActiveFaceIds[faceIndex]);
                              processedInRadiusAscOrder.Add(selectedIndex);
                            }
                        }

                    }
                    mMoveFaceRequest.SetOccurrencePaths(mActiveOccPaths);
                    this.mMoveFaceRequest.SetTransform(xMat);
                    this.mMoveFaceRequest.Preview = preview;
                    pActiveDoc.ProcessChangeRequest(this.mMoveFaceRequest, ref status);
                }
                bNothingOk = false;
            }

            // Inner-face branch: exactly one selected face with coplanar neighbours. It reads
            // element 0 of the face and face-body lists, which ProcessSelectionChange filled
            // together for that face.
            if (mActiveFaceIds.Count == 1 && mIsFaceInner)
            {
              // With no movement this returns from ExecuteRequest altogether, so the body, edge,
              // sketch and mesh branches and the final Draw are skipped for this call.
              if (IsRelativeMovementTransformationIdentity()) return;

              FITag.TagIdType sourceFaceId = mActiveFaceIds[0];
              FreewayBody sourceBody = mActiveFaceBodies[0];
              bool bOk = ExecuteMoveInnerFaceRequest(sourceFaceId, sourceBody, preview, ref status);
              if (bOk)
              {
                  status.IsOK();
              }

            }

            // Tests mActiveBodyIds but gives the request mActiveBodies; ProcessSelectionChange
            // adds both lists together for each selected body, so their counts match.
            if (mActiveBodyIds.Count > 0)
            {
                if (mMoveBodyRequest == null)
                    this.mMoveBodyRequest = new FIMoveBodyRequest(pActiveDoc, pActiveComp, mActiveBodies, xMat, preview);
                this.mMoveBodyRequest.SetTransformationMatrix(xMat);
                this.mMoveBodyRequest.Preview = preview;
                mMoveBodyRequest.SetOccurrencePaths(mActiveOccPaths);
                pActiveDoc.ProcessChangeRequest(this.mMoveBodyRequest, ref status);
                bNothingOk = false;
            }

            // Edge branch. mMoveEdgeRequest is used without a null test; it is created in
            // ProcessSelectionChange as soon as any edge is selected, and OnEnd clears
            // mActiveEdgeIds when it drops the request.
            if ((bNothingOk && mActiveEdgeIds.Count > 0))
            {
                mMoveEdgeRequest.SetOccurrencePaths(mActiveOccPaths);
                mMoveEdgeRequest.SetTransform(xMat);
                mMoveEdgeRequest.Preview = preview;
                // Pushes a symmetry value that came in before the request could take it, then
                // clears the pending flag so the value is sent only once.
                if (mbRespectSymmetryChanged)
                {
                    mMoveEdgeRequest.RespectSymmetry(mbRespectSymmetry);
                    this.mbRespectSymmetryChanged = false;
                }
                mMoveEdgeRequest.SetStitch(mbStitch);
                mMoveEdgeRequest.SetDirectionChanged(mbDirectionChanged);
                // Reads the user-scope environment variable PatchPreviewFlag on every call; if it
                // is absent the flag is 2, and a value that is not an integer makes
                // Convert.ToInt32 throw.
                string pPatchPreviewFlag = System.Environment.GetEnvironmentVariable("PatchPreviewFlag", EnvironmentVariableTarget.User);
                int iflag = (pPatchPreviewFlag == null) ? 2 : System.Convert.ToInt32(pPatchPreviewFlag);
                mMoveEdgeRequest.SetPreviewFlag(iflag);
                // Only a commit has a transaction; it gets this interactor and the current edge
                // pick point so that an undo can bring the edge handle back.
                if (!preview)
                {
                    triadTransObj.SetInteractor(this);
                    triadTransObj.PickPoint = mEdgePickPoint;
                }
                pActiveDoc.ProcessChangeRequest(mMoveEdgeRequest, ref status);
            }

            // Sketches and mesh bodies are handled after the edge branch and do not depend on
            // bNothingOk; changing bNothingOk here no longer affects any branch.
            if (mActiveSketches.Count > 0)
            {
                if (mMoveSketchRequest == null)
                    this.mMoveSketchRequest = new FIMoveSketchRequest(pActiveDoc, pActiveComp, mActiveSketches, xMat, preview);
                this.mMoveSketchRequest.SetTransformationMatrix(xMat);
                this.mMoveSketchRequest.Preview = preview;
                this.mMoveSketchRequest.SetOccurrencePaths(mActiveOccPaths);
                pActiveDoc.ProcessChangeRequest(this.mMoveSketchRequest, ref status);
                bNothingOk = false;
            }

            // The mesh-body request is not nulled by CommitStepChanges or
            // PreRollbackPreviewForSelectionChange, so once built it keeps the mesh list it was
            // created with.
            if (mActiveMeshBodies.Count > 0)
            {
                if (mMoveMeshBodyRequest == null)
                    this.mMoveMeshBodyRequest = new Autodesk.Catalyst.Freeway.Components.ComponentRequests.MoveMeshBodyRequest(pActiveDoc, mActiveMeshBodies);
                this.mMoveMeshBodyRequest.SetTransformationMatrix(xMat,false);
                this.mMoveMeshBodyRequest.Preview = preview;
                pActiveDoc.ProcessChangeRequest(this.mMoveMeshBodyRequest, ref status);
                bNothingOk = false;

            }

            // Redraws after all requests have run, so a preview shows every kind moved together.
            // The inner-face early return skips this.
            this.Document.Draw();
        }

        /// <summary>
        /// Returns the first SelectionCommandState in mCommandStates, or null. Callers dereference
        /// the result directly and rely on CreateCommandStates having added one.
        /// </summary>
        private SelectionCommandState GetSelectionCommandState()
        {
            foreach (FreewayCommandState pCmdState in this.mCommandStates)
            {
                if (pCmdState is SelectionCommandState)
                {
                    return pCmdState as SelectionCommandState;
                }
            }
            return null;
        }

        /// <summary>
        /// Tolerance-based identity test of the current relative movement. Callers use it to skip
        /// commits and inner-face moves, and to decide whether mbTransformed becomes true.
        /// </summary>
        private bool IsRelativeMovementTransformationIdentity()
        {
            return GetTransformationCommandState().RelativeMovementTransformation.isNearIdentity();
        }

        /// <summary>
        /// Request validation depends only on whether the triad has ever moved away from identity
        /// in this command, not on the present selection.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            return mbTransformed;
        }
#endregion

        /// <summary>
        /// Builds a two-triangle quad for a plane preview. Each corner is pushed along the
        /// normalized normal by lift; for example, lift 0.5 and normal (0,0,2) move each corner by
        /// (0,0,0.5). When bReversed is set, the vertex order is reversed and the normals negated,
        /// so the quad faces the other way. The normal arrays use the normal as passed, without
        /// normalizing it.
        /// </summary>
        public static Autodesk.Catalyst.Components.Display.Geometry.Geometry CreateGeometry(IStorageProvider node, double lift,
                                                                                          Point3d p1, Point3d p2, Point3d p3, Point3d p4,
                                                                                          Vector3d normal, bool bReversed)
        {
            // The negated normal is taken before normalization and used only for the reversed
            // quad's normal array.
            Vector3d reverseNormal = -normal;
            Vector3d normalLift = normal; normalLift.normalize();
            normalLift *= lift;
            p1 += normalLift;
            p2 += normalLift;
            p3 += normalLift;
            p4 += normalLift;

            // Both branches use the same index list and primitive count; only the corner order and
            // the sign of the normal differ.
            Triangles geometry;
            if (!bReversed)
            {
                geometry = new Triangles(node, TriangleFormat.Triangles);
                geometry.Positions = new float[] { (float)p1.x, (float)p1.y, (float)p1.z,
                                            (float)p2.x, (float)p2.y, (float)p2.z,
                                            (float)p3.x, (float)p3.y, (float)p3.z,
                                            (float)p4.x, (float)p4.y, (float)p4.z,};
                geometry.Normals = new float[] { (float)normal.x, (float)normal.y, (float)normal.z,
                                          (float)normal.x, (float)normal.y, (float)normal.z,
                                          (float)normal.x, (float)normal.y, (float)normal.z,
                                          (float)normal.x, (float)normal.y, (float)normal.z,};
                geometry.PrimitiveCount = 2;
                geometry.Indices = new int[] { 0, 1, 2, 3, 0 };
            }
            else
            {
                geometry = new Triangles(node, TriangleFormat.Triangles);
                geometry.Positions = new float[] { (float)p4.x, (float)p4.y, (float)p4.z,
                                            (float)p3.x, (float)p3.y, (float)p3.z,
                                            (float)p2.x, (float)p2.y, (float)p2.z,
                                            (float)p1.x, (float)p1.y, (float)p1.z,};
                geometry.Normals = new float[] {(float)reverseNormal.x, (float)reverseNormal.y, (float)reverseNormal.z,
                                          (float)reverseNormal.x, (float)reverseNormal.y, (float)reverseNormal.z,
                                          (float)reverseNormal.x, (float)reverseNormal.y, (float)reverseNormal.z,
                                          (float)reverseNormal.x, (float)reverseNormal.y, (float)reverseNormal.z,};
                geometry.PrimitiveCount = 2;
                geometry.Indices = new int[] { 0, 1, 2, 3, 0 };
            }

            return geometry;
        }
#region Events and Overrides on Events

        /// <summary>
        /// Reacts only to BodyModificationSettings. Turning symmetry on builds mirror-edge
        /// adorners, which needs an edge request, and draws the plane if any mirror edge was found;
        /// turning it off drops the plane, its node and the mirror adorners. The new value then
        /// goes to the edge request, or waits in the pending flag.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventSettingsChanged(ApplicationEventSettingsContext context)
        {
          BodyModificationSettings settings = context.Settings as BodyModificationSettings;
          if (settings == null)
              return;

          // Order matters: CreateAllMirrorEdgeAdorners fills mMirrorEdges, and the plane node is
          // created only if that produced at least one mirror edge.
          if (settings.SymmetryEnabled)
          {
              this.mbRespectSymmetry = true;
              this.CreateAllMirrorEdgeAdorners();
              if(this.mMirrorEdges.Count > 0)
                this.CreateSymmetryPlaneGraphicsSceneNode();
          }
          else
          {
              // Setting the plane to null lets CreateSymmetryPlaneGraphicsSceneNode build a new
              // one the next time symmetry is turned on.
              this.mbRespectSymmetry = false;
              this.mSymmetryPlane = null;
              // we need to delte the boundig node -- as a child we are playing with the _Link scene node
              if (mSymmetryPlaneNode != null)
              {
                  (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mSymmetryPlaneNode);
                  this.mSymmetryPlaneNode = null;
              }
              
              //Bugfix 236427, when symmetry is turned off, remove the sym geometry adorners
              this.RemoveAllMirrorEdgeAdorners();
          }

          // With an existing request the value goes straight to it; otherwise the pending flag
          // makes the next request creation or edge ExecuteRequest apply it.
          if (this.mMoveEdgeRequest != null)
          {
              this.mMoveEdgeRequest.RespectSymmetry(this.mbRespectSymmetry);
              this.mbRespectSymmetryChanged = false;
          }
          else
          {
              this.mbRespectSymmetryChanged = true;
          }

        }

        /// <summary>
        /// Builds the translucent mirror-plane node at most once per plane: it returns early if a
        /// plane is already stored, or if the body of mOriginalBodyId has no mirror plane. The
        /// corner points start from the plane's own corners and are then adjusted through ref
        /// arguments to the boundary of the body.
        /// </summary>
        private void CreateSymmetryPlaneGraphicsSceneNode()
        {
          if (mSymmetryPlane != null)
              return; //already created
            //Get the mirror plane of the original body
          this.mSymmetryPlane = FIBodyUtil.FIBodyUtility.GetMirrorPlane(this.mOriginalBodyId);
            
            if (this.mSymmetryPlane == null)
                return;

            Point3d basePoint = mSymmetryPlane.point1;
            Point3d topPoint = mSymmetryPlane.point2;
            Point3d point3 = mSymmetryPlane.point3;
            Point3d point4 = mSymmetryPlane.point4;
            // The boundary call rewrites all four corners in place from the plane centre and
            // normal; the quads below are built from the adjusted points.
            FIAliasUtility.GetMirrorPlaneBoundary(this.mOriginalBodyId, mSymmetryPlane.Center, mSymmetryPlane.normal, ref basePoint, ref topPoint, ref point3, ref point4);                                             
          
            Vector3d d = mSymmetryPlane.normal;                        
            
            // The group is attached to the active model sheet's top node, which is also where
            // OnCancel, OnEnd and the settings handler remove it from.
            Group topNode = (this.Document as FreewayDocument).ActiveModelSheet.Scene.TopNode;            
            Group group = new Group(topNode._StorageProvider);
            group.UserData = this;

            // Draw plane and its inversion (flip normal )
            Autodesk.Catalyst.Components.Display.Geometry.Geometry geometry = CreateGeometry(group._StorageProvider, 0.0, basePoint, topPoint, point3, point4, d, false);
            // Two quads with opposite orientation are added so the plane is shaded from either
            // side of the view.
            group.AddNode(new Instance(geometry));
            geometry = CreateGeometry(group._StorageProvider, 0.0, basePoint, topPoint, point3, point4, d, true);
            group.AddNode(new Instance(geometry));

            // Makes the group unpickable, so clicks pass through the plane to the geometry behind
            // it.
            group.Attributes.SetSelectability(false, 117); // Don't pick this group or it's members.

            // Yellow material at 0.25 opacity, applied to the whole group through one appearance
            // attribute.
            StdMaterial material = new StdMaterial(group._StorageProvider);
            AppearanceAttribute appearanceAttribute = new AppearanceAttribute(material);
            material.AmbientColor = System.Drawing.Color.Yellow;
            material.DiffuseColor = System.Drawing.Color.Yellow;
            material.Opacity = 0.25f;            
            group.Attributes.Add(appearanceAttribute);

            this.mSymmetryPlaneNode = group;
            topNode.AddNode(group);
        }

        /// <summary>
        /// True as soon as one selected object is not an Edge; an empty selection gives false. The
        /// query handler uses it so that an edge cannot join a selection holding other kinds.
        /// </summary>
        private bool AnyOtherSelectionAvilableExceptEdges(SelectionSet selectionSet)
        {
            bool ret = false;
            if (selectionSet.Count > 0)
            {
                foreach (PathedObject po in selectionSet)
                {
                    Edge edge = po.Object as Edge;
                    if (edge == null)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return  ret;
        }

        /// <summary>
        /// Central event handler. Selection events either veto a pending pick (Query) or rebuild
        /// the selected lists and the triad (Selected, Resumed, UnSelected, deselect all, undo).
        /// Transformation events set the stitch and direction flags, commit edge steps as the drag
        /// runs, and commit and re-anchor the triad when the active modifier component changes or
        /// the triad is reoriented.
        /// </summary>
        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
        {
            SelectionCommandStateEventArgs selectionCmdStateEventArgs = cmdEventArgs as SelectionCommandStateEventArgs;
            if (selectionCmdStateEventArgs != null)
            {
                switch (selectionCmdStateEventArgs.mSelectionStateContext)
                {
                    // Query rules only ever set IsPermitted to false, so any one rule can reject a
                    // pick and no later rule can allow it again. A return inside the checks stops
                    // checking but keeps any rejection already set.
                    case SelectionCommandStateEventArgs.SelectionStateContext.Query:
                        {
                            SelectionEventQueryContext selectionEventQueryContext = selectionCmdStateEventArgs.mSelectionEventContext as SelectionEventQueryContext;
                            // An edge candidate is rejected if it is in mG2Edges, is a highlighted
                            // mirror edge, or if anything other than edges is already selected;
                            // edges therefore only combine with other edges.
                            Edge edge = ((PathedObject)selectionCmdStateEventArgs.mLastSelection.PathedObject).Object as Edge;
                            if (edge != null)
                            {
                                if (mG2Edges.Contains(edge) ||
                                    mMirrorEdges.Contains(edge) || 
                                    AnyOtherSelectionAvilableExceptEdges(selectionCmdStateEventArgs.mSelectionSet))
                                {
                                    selectionEventQueryContext.IsPermitted = false;
                                }
                            }

                            // A non-edge candidate is rejected while any edge is active or the
                            // first selected object is an edge, which is the other half of keeping
                            // edges apart from other kinds.
                            if (edge == null)
                            {
                                if (mActiveEdges.Count > 0
                                    || (selectionCmdStateEventArgs.mSelectionSet.Count > 0
                                        && selectionCmdStateEventArgs.mSelectionSet[0].Object is Edge))
                                {
                                    selectionEventQueryContext.IsPermitted = false;
                                }
                            }

                            //selecting workpoint fixed by default is not allowed
                            WorkGeometry pWorkGeom  = ((PathedObject)selectionCmdStateEventArgs.mLastSelection.PathedObject).Object as WorkGeometry;
                            if (pWorkGeom != null && pWorkGeom.Fixed)
                                selectionEventQueryContext.IsPermitted = false;

                            //Dont allow sketch profiles to be picked while moving
                            Entity pEnt = ((PathedObject)selectionCmdStateEventArgs.mLastSelection.PathedObject).Object as Entity;
                            // Sketch profiles are rejected here as well as by the selection
                            // filter; the mouse-move preview also skips them.
                            if ( (pEnt != null) && (CreationalCommandUtil.IsEntitySketchProfile(pEnt)))
                                selectionEventQueryContext.IsPermitted = false;

                            // If the object is either a component instance or is in a component instance,
                            // only allow it to be selected if it is not grounded.
                            FreewayComponentInstance pFreewayCompInst  = ((PathedObject)selectionCmdStateEventArgs.mLastSelection.PathedObject).Object as FreewayComponentInstance;
                            // For a component instance, the lowest ungrounded path below the
                            // picked one is looked up; an empty path means every instance on the
                            // way is grounded, so there is nothing to move and the pick is
                            // rejected.
                            if( pFreewayCompInst != null )
                            {
                                FreewayOccurrencePath pBottomOccpath = ComponentUtil.GetLowestUngroundedOccPath( new FreewayOccurrencePath( selectionCmdStateEventArgs.mLastSelection.PathedObject ) );
                                if( pBottomOccpath.Length == 0 )
                                    selectionEventQueryContext.IsPermitted = false;
                            }

                            // For two bodies or component instances in the multi-selection, if they partially
                            // overlap, then do not let the object be selected.
                            if (selectionCmdStateEventArgs.mSelectionSet.Count > 0)
                            {
                                // Overlap test against each selected object. With paths as lists
                                // of instances, a selected instance at [A, B] and a candidate
                                // instance at [A] are rejected because [A, B] begins with [A]; a
                                // non-instance is rejected against an instance when both paths are
                                // equal or the non-instance's path begins with the instance's.
                                PathedObject poLastSelection = selectionCmdStateEventArgs.mLastSelection.PathedObject;
                                FreewayOccurrencePath pLastOccPath = new FreewayOccurrencePath( poLastSelection );
                                FreewaySelectionSet selSet = selectionCmdStateEventArgs.mSelectionSet as FreewaySelectionSet;
                                // Finding the candidate already in the set ends the whole query
                                // handler, because the rules below were already checked when it
                                // was first selected.
                                foreach (PathedObject poSel in selSet)
                                {
                                    // No need to check between the two selected objs if obj to-be-selected
                                    // is already in the multi-selection.
                                    if( poLastSelection == poSel )
                                        return;

                                    // Check to see if the objects overlap (one is a subset of the other).
                                    FreewayOccurrencePath pOccPath = new FreewayOccurrencePath( poSel );

                                    // Two instances clash when either path is a prefix of the
                                    // other, so moving one would also move the other.
                                    if( poLastSelection.Object is ComponentInstance &&
                                        poSel.Object is ComponentInstance )
                                    {
                                        if( pOccPath.BeginsWith( pLastOccPath ) || pLastOccPath.BeginsWith( pOccPath ) )
                                        {
                                            selectionEventQueryContext.IsPermitted = false;
                                            return;
                                        }
                                    }
                                    else if( poLastSelection.Object is ComponentInstance &&
                                             !(poSel.Object is ComponentInstance))
                                    {
                                        // Candidate instance against a selected body, face or
                                        // other object: rejected when that object sits at the same
                                        // path or inside the candidate instance.
                                        if( pLastOccPath == pOccPath || pOccPath.BeginsWith( pLastOccPath ) )
                                        {
                                            selectionEventQueryContext.IsPermitted = false;
                                            return;
                                        }
                                    }
                                    else if( !(poLastSelection.Object is ComponentInstance) &&
                                             poSel.Object is ComponentInstance )
                                    {
                                        // Selected instance against a candidate non-instance:
                                        // rejected when the candidate is at the same path or lies
                                        // inside the selected instance.
                                        if( pLastOccPath == pOccPath || pLastOccPath.BeginsWith( pOccPath ) )
                                        {
                                            selectionEventQueryContext.IsPermitted = false;
                                            return;
                                        }
                                    }
                                }
                            }


                            //Check if we are in top level and if the the selection is an object belong to a occpath
                            //Check if it belongs to an already selected comp
                            if( selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is FreewayFace )
                            {
                                // Face candidates are checked against the bodies of every
                                // component instance on the face's path; a face is rejected if any
                                // body of those components is already selected as a whole body.
                                PathedObject lastSelectionPath = selectionCmdStateEventArgs.mLastSelection.PathedObject;

                                FreewayOccurrencePath pOccPathObj = new FreewayOccurrencePath(lastSelectionPath);
                                List<ComponentInstance> compPaths = pOccPathObj.AllInstances();

                                FreewayProviderInformationForFace pSelectedFaceProvInfo =
                                    (lastSelectionPath.Object as FreewayFace).ProviderInformation as FreewayProviderInformationForFace;

                                // A component can have non manifold bodies and faces; the move tool
                                // must not operate on them.
                                if (pSelectedFaceProvInfo != null)
                                {
                                    // Non-manifold faces, and faces of solid bodies that are
                                    // non-manifold, are rejected before the component check; the
                                    // hover triad preview skips the same two cases.
                                    if (FIBodyUtil.FIBodyUtility.IsNonManifold(pSelectedFaceProvInfo.mFaceID))
                                    {
                                        selectionEventQueryContext.IsPermitted = false;
                                        return;
                                    }

                                    FreewayBody pParentBody = (lastSelectionPath.Object as FreewayFace).Payload.Body as FreewayBody;

                                    if (pParentBody.IsSolid() && FIBodyUtil.FIBodyUtility.IsNonManifold(pParentBody.Tag))
                                    {
                                        selectionEventQueryContext.IsPermitted = false;
                                        return;
                                    }
                                }

                                // The break only leaves the inner body loop; the next instance on
                                // the path is still checked, which changes nothing once
                                // IsPermitted is false.
                                foreach (ComponentInstance pCompPathObj in compPaths)
                                {
                                    FreewayComponent pSelectedParentComp = (pCompPathObj.Child) as FreewayComponent;

                                    foreach (FreewayBody pBody in pSelectedParentComp.Bodies)
                                    {
                                        if (mActiveBodies.Contains(pBody))
                                        {
                                            selectionEventQueryContext.IsPermitted = false;
                                            break;
                                        }
                                    }
                                }

                            }
                            else if (selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is FreewayBody)
                            {
                                // Body candidates: rejected if any selected face lies on a body of
                                // a component instance on the body's path, the mirror of the face
                                // check above.
                                PathedObject lastSelectionPath = selectionCmdStateEventArgs.mLastSelection.PathedObject;

                                FreewayOccurrencePath pOccPathObj = new FreewayOccurrencePath(lastSelectionPath);
                                List<ComponentInstance> compPaths = pOccPathObj.AllInstances();

                                foreach (ComponentInstance pCompPathObj in compPaths)
                                {
                                    FreewayComponent pSelectedParentComp = (pCompPathObj.Child) as FreewayComponent;

                                    foreach (FreewayBody pBody in pSelectedParentComp.Bodies)
                                    {
                                        foreach (FreewayFace pFace in mActiveFaces)
                                        {
                                            if (pFace.Payload != null && pFace.Payload.Body == pBody)
                                            {
                                                selectionEventQueryContext.IsPermitted = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                             // bug 1022126 
                            foreach (FreewayOccurrencePath occPath in mActiveOccPaths)
                            {
                                // Cross-check with the stored occurrence paths: a body candidate
                                // is rejected if a selected face's path passes through an instance
                                // whose component owns that body, and a face candidate is rejected
                                // if a selected body's path passes through an instance whose
                                // component owns the face's body.
                                if (occPath.Object is FreewayFace && selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is FreewayBody)
                                {
                                    List<ComponentInstance> compPaths = occPath.AllInstances();
                                    foreach (ComponentInstance pCompPathObj in compPaths)
                                    {
                                        FreewayComponent component = pCompPathObj.Child as FreewayComponent;
                                        FreewayBody pBody = selectionCmdStateEventArgs.mLastSelection.PathedObject.Object as FreewayBody;
                                        
                                        foreach (FreewayBody b in component.Bodies)
                                        {
                                            if (pBody != null && b == pBody)
                                            {
                                                selectionEventQueryContext.IsPermitted = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (occPath.Object is FreewayBody && selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is FreewayFace)
                                {
                                    List<ComponentInstance> compPaths = occPath.AllInstances();
                                    foreach (ComponentInstance pCompPathObj in compPaths)
                                    {
                                        FreewayComponent component = pCompPathObj.Child as FreewayComponent;

                                        foreach (FreewayBody b in component.Bodies)
                                        {
                                            FreewayFace pFace = selectionCmdStateEventArgs.mLastSelection.PathedObject.Object as FreewayFace;
                                            if (pFace != null && pFace.Payload.Body == b)
                                            {
                                                selectionEventQueryContext.IsPermitted = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Selected and Resumed share one path. A new edge pick empties the edge
                    // request so ProcessSelectionChange can add every selected edge again in one
                    // pass; the triad is anchored only if it is not placed yet, and its allowed
                    // components are then re-derived.
                    case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                    case SelectionCommandStateEventArgs.SelectionStateContext.Resumed: //when command is re-activated after deactivation we need to redisply triad
                        if (selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is Edge && mMoveEdgeRequest != null)
                        {
                            mMoveEdgeRequest.RemoveAllEdges(); //remove all and add again based on current selection
                            mMoveEdgeRequest.ResetIncrementalTransform();
                        }
                        // ProcessSelectionChange must run before StartModifier and
                        // RevalidateTriadAlignment, because both read mIsFaceInner and the
                        // selection lists it sets.
                        ProcessSelectionChange();
                        if (mTriadPlacementObject == null && selectionCmdStateEventArgs.mSelectionSet.Count > 0)
                        {
                            StartModifier();
                        }

                        RevalidateTriadAlignment(GetTransformationCommandState().OriginalTransformation);
                        break;
                    // Deselect-all empties the lists, turns the triad off, clears the
                    // reorientation flag and drops the anchor, so the next selection anchors a new
                    // triad.
                    case SelectionCommandStateEventArgs.SelectionStateContext.OnDeselectAll:
                        if (selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is Edge && mMoveEdgeRequest != null)
                        {
                            mMoveEdgeRequest.RemoveAllEdges();
                            mMoveEdgeRequest.ResetIncrementalTransform();
                        }
                        ProcessSelectionChange();
                        GetTransformationCommandState().DeactivateCommandState(true);
                        mModifierReoriented = false;
                        mTriadPlacementObject = null;
                        break;
                    // An unselected edge is removed from the edge request by its body and edge ids
                    // rather than rebuilding the list. An empty selection turns the triad off; if
                    // the removed object was the anchor and the user had not reoriented, the triad
                    // is re-anchored on the new first object with a generated point.
                    case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                        if (selectionCmdStateEventArgs.mLastSelection.PathedObject.Object is Edge && mMoveEdgeRequest != null)
                        {
                            // The edge info is read from the selection state before
                            // ProcessSelectionChange rebuilds the lists, using the pathed object
                            // of the edge just removed.
                            SelectionCommandState selectState = GetSelectionCommandState();
                            SelectedEdgeInformation selectedEdgeInformation = selectState.GetSelectedEntityInfo(selectionCmdStateEventArgs.mLastSelection.PathedObject) as SelectedEdgeInformation;
                            if (selectedEdgeInformation != null)
                            {
                                mMoveEdgeRequest.RemoveEdge(selectedEdgeInformation.mBodyId, selectedEdgeInformation.mBody as FreewayBody, selectedEdgeInformation.mEdgeId);
                                mMoveEdgeRequest.ResetIncrementalTransform();
                            }
                        }
                        ProcessSelectionChange();
                        if (selectionCmdStateEventArgs.mSelectionSet.Count == 0)
                        {
                            GetTransformationCommandState().DeactivateCommandState(true);
                            mModifierReoriented = false;
                            mTriadPlacementObject = null;
                        }
                        else if ((mModifierReoriented == false) && (selectionCmdStateEventArgs.mLastSelection.PathedObject == mTriadPlacementObject))
                        {
                            StartModifier();
                        }

                        RevalidateTriadAlignment(GetTransformationCommandState().OriginalTransformation);
                        break;
                    // Undo is handled here only for edge moves: the request is told of the undo,
                    // emptied, refilled from the current selection, and its incremental transform
                    // reset in that order.
                    case SelectionCommandStateEventArgs.SelectionStateContext.cUndoOccurred:
                        if (mMoveEdgeRequest != null)
                        {
                            mMoveEdgeRequest.OnUndoRedo();
                            mMoveEdgeRequest.RemoveAllEdges();
                            ProcessSelectionChange();
                            mMoveEdgeRequest.ResetIncrementalTransform();
                        }
                        break;
                }
            }
            else
            {
                TransformationCommandStateEventArgs pCmdEventArgs = cmdEventArgs as TransformationCommandStateEventArgs;
                if (pCmdEventArgs != null)
                {
                    switch (pCmdEventArgs.mModificationState)
                    {
                        // A new drag turns stitching off and clears the direction flag, so the
                        // first preview of the drag is not stitched.
                        case TransformationCommandStateEventArgs.TransformationState.Begun:
                            mbStitch = false;
                            mbDirectionChanged = false;
                            break;
                        // During a drag, stitching follows whether an input edit is changing. If
                        // the edge move has moved and stitching is on, every such event commits an
                        // edge step, so typed values are applied one by one.
                        case TransformationCommandStateEventArgs.TransformationState.Modifiying:
                            {
                                mbStitch = GetTransformationCommandState().IsInputEditChanging();
                                this.mbDirectionChanged = false;
                                this.mbTransformed = this.mbTransformed || !IsRelativeMovementTransformationIdentity();
                                if (pCmdEventArgs.mModificationState == TransformationCommandStateEventArgs.TransformationState.Completed)
                                {
                                    this.UpdateDocumentSelectionSets();
                                    this.RevalidateTriadAlignment(this.GetTransformationCommandState().OriginalTransformation);
                                }

                                if (mMoveEdgeRequest != null && mbTransformed && mbStitch)
                                {
                                    CommitMoveEdgeStepChange();
                                }
                            }
                            break;
                        // The end of a drag turns stitching back on, updates the document
                        // selection sets, re-derives the triad components from its frame, and
                        // commits the edge step if the triad has moved.
                        case TransformationCommandStateEventArgs.TransformationState.Completed:
                            {
                                mbStitch = true;
                                mbDirectionChanged = false;
                                this.mbTransformed = this.mbTransformed || !IsRelativeMovementTransformationIdentity();

                                if (pCmdEventArgs.mModificationState == TransformationCommandStateEventArgs.TransformationState.Completed)
                                {
                                    this.UpdateDocumentSelectionSets();
                                    this.RevalidateTriadAlignment(this.GetTransformationCommandState().OriginalTransformation);
                                }

                                if (mMoveEdgeRequest != null && mbTransformed)
                                {
                                    CommitMoveEdgeStepChange();
                                }
                            }
                            break;
                        // Switching triad components while an edge move is active refreshes the
                        // edge pick point and resets its incremental transform. If the triad has
                        // moved, the step is committed and the transformation state re-anchored at
                        // the current spot, so the new component's movement is measured from
                        // there.
                        case TransformationCommandStateEventArgs.TransformationState.ActiveModifierComponentChanged:
                            {
                              mbStitch = false;
                              mbDirectionChanged = true;
                              if (mMoveEdgeRequest != null)
                              {
                                  GetPickPoint(ref mEdgePickPoint);
                                  this.mMoveEdgeRequest.ResetIncrementalTransform();
                              }

                                // Returning here also skips the commit and the re-anchor, so
                                // switching components without any movement keeps the current step
                                // open.
                                if (IsRelativeMovementTransformationIdentity()) return;
                                CommitStepChanges();
                                GetTransformationCommandState().ReInitStateToCurrentLocation();
                            }
                            break;
                        // Reorientation disables stitching and commits the pending movement, so
                        // the new frame starts from identity.
                        case TransformationCommandStateEventArgs.TransformationState.ModifierReOrientationStarted:
                            {
                                mbStitch = false;
                                mbDirectionChanged = true;
                                OnModifierReorientationStarted();
                            }
                            break;
                        // After reorientation the allowed components are worked out against the
                        // new frame instead of the original one.
                        case TransformationCommandStateEventArgs.TransformationState.ModifierReOriented:
                            {
                                mbStitch = false;
                                mbDirectionChanged = true;
                                this.mModifierReoriented = true;
                                this.RevalidateTriadAlignment(pCmdEventArgs.mReorientedToTransform);
                            }
                            break;
                    }                                        
                }
            }
        }

        /// <summary>
        /// Commits the current edge step without running a preview for the commit's own events,
        /// then turns preview off for a while and moves the edge handle to the triad's current
        /// position so the next step starts there.
        /// </summary>
        private void CommitMoveEdgeStepChange()
        {
            // The ignore flag is set only around base.CommitStep, so previews caused by other
            // events are not suppressed.
            mbIgnorePreviewForThisEvent = true;
            base.CommitStep();
            this.TemporaryDisablePreview = true;
            mbIgnorePreviewForThisEvent = false;
            this.mEdgePickPoint = GetTransformationCommandState().CurrentPosition;
        }

        /// <summary>
        /// Symmetry is read from the settings before base.OnBegin and marked pending, because the
        /// edge request that must receive it is only created once an edge is selected. Dimensions
        /// are faded and the mouse-move and settings handlers are subscribed; OnEnd unsubscribes
        /// both.
        /// </summary>
        public override void OnBegin()
        {
            BodyModificationSettings settings = this.Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            if (settings != null)
            {
                mbRespectSymmetry = settings.SymmetryEnabled;
                this.mbRespectSymmetryChanged = true;
            }

            base.OnBegin();
            ResetDimensionColor(true);
            // OnEnd removes this handler with a new delegate instance; .NET delegates to the same
            // method and target compare equal, so that removal matches this subscription.
            this.Application.EventManager.MouseEvents.OnMouseEventMove += new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            this.Application.ApplicationEvents.OnApplicationEventSettingsChanged += new ApplicationEventSettingChangedHandler(ApplicationEvents_OnApplicationEventSettingsChanged);
        }

        /// <summary>
        /// Hover preview: casts a pick ray at the rounded mouse position and takes the first hit.
        /// Anything other than a solid body's face that is not a sketch profile removes the preview
        /// triad; an accepted face is wrapped in a preselection and checked against the active
        /// selection filters before drawing.
        /// </summary>
        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            View view = ((ModelDocument)this.Application.ActiveDocument).ActiveModelSheet.Scene.View;
            Point2d pointOnScreenf = new Point2d(context.MouseEventArgs.Location);
            int x = (int)Math.Round(pointOnScreenf.x);
            int y = (int)Math.Round(pointOnScreenf.y);

            // The third argument sets the pick ray's aperture; only the front entry of the
            // returned list is looked at.
            Ray3d ray3d = view.GetPickRay(x, y, 6.0);
            PickList pickList = ((ModelDocument)this.Application.ActiveDocument).ActiveModelSheet.Scene.Pick(ray3d);
            Face pickedFace = (pickList != null && pickList.Count != 0) ? pickList.First.Value.PathedObjectFull.Object as Face : null;
            if (pickedFace == null ||
                CreationalCommandUtil.IsEntitySketchProfile(pickedFace) || 
                !((pickedFace.Payload.Body as FreewayBody).IsSolid()))
            {
                AddRemoveTriadGraphics(null);
            }
            else
            {
                ModelSelection preSelection = new ModelSelection(new DefaultSelectionContext(), pickList.First.Value.PathedObjectFull, pickList.First.Value);

                ModelWindow mdlWindow = this.Application.ActiveDocument.DefaultWindow as ModelWindow;
                // The filter check applies only when the current selection mode is a
                // FilterSelectionMode; a face the filter rejects becomes null, which clears the
                // preview.
                FilterSelectionMode filterSelMode = this.Application.EventManager.SelectionEvents.SelectionMode as FilterSelectionMode;
                if (filterSelMode != null)
                {
                    if(!filterSelMode.IsSelectionAllowedByFilters(mdlWindow, preSelection))
                    preSelection = null;
                }
                AddRemoveTriadGraphics(preSelection);
            }
        }

        /// <summary>
        /// Cancels the tweak reblend on whichever face request matches the current solve mode,
        /// marks the command as cancelled for OnEnd, and removes the mirror plane node.
        /// </summary>
        protected override void OnCancel()
        {
            if (mbSolveNeeded)
            {
                if (mMoveFaceSolveRequest != null)
                {
                    this.mMoveFaceSolveRequest.CancelTweakReblend();
                }
            }
            else
            {
                if (this.mMoveFaceRequest != null)
                {
                    // The status from the plain request's cancel is read but not acted on.
                    FreewayStatus status = new FreewayStatus();
                    this.mMoveFaceRequest.CancelTweakReblend(ref status, true);
                    status.IsOK();
                }
            }

            this.mCancel = true;

            if(this.mSymmetryPlaneNode != null)
            {
                (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mSymmetryPlaneNode );
                mSymmetryPlaneNode = null;
            }
        }

        /// <summary>
        /// Ends the command and cleans up its graphics and requests.
        /// </summary>
        /// <param name="reason">reason for ending</param>
        public override void OnEnd(Interactor.ReasonsForEnding reason)
        {
            // Teardown order: stop hover tracking and remove the preview triad, drop highlight
            // adorners and the settings hook, then dispose the edge request's curve network
            // controller before the base class ends the command.
            this.Application.EventManager.MouseEvents.OnMouseEventMove -= new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            AddRemoveTriadGraphics(null);

            RemoveAllEdgeAdorners();
            this.Application.ApplicationEvents.OnApplicationEventSettingsChanged -= new ApplicationEventSettingChangedHandler(ApplicationEvents_OnApplicationEventSettingsChanged);
            // Clearing mActiveEdgeIds together with nulling the request keeps ExecuteRequest from
            // reaching the edge branch without a request.
            if (this.mMoveEdgeRequest != null)
            {
                mMoveEdgeRequest.GetCurveNetworkController().Dispose();
                this.mMoveEdgeRequest = null;
                mActiveEdgeIds.Clear();
            }

            base.OnEnd(reason);
            
            this.ResetDimensionColor(false); // restore configured color 
            // After the base end, dimensions get their configured colour back and preview bodies
            // are cleared.
            this.ClearPreviewBodies();
            // backup plan
            if (this.mCancel)
            {
                // Runs only after OnCancel; every annotation in the document is visited with an
                // updater.
                FreewayAnnotationUpdater pAnnotationUpdater = new FreewayAnnotationUpdater();
                (this.Document as FreewayDocument).VisitAnnotations(pAnnotationUpdater);
            }

            // The plane node may still exist if the command ends without a cancel; it is removed
            // here as well.
            if (this.mSymmetryPlaneNode != null)
            {
                (Application.ActiveDocument as FreewayDocument).ActiveModelSheet.Scene.TopNode.RemoveNode(mSymmetryPlaneNode);
                mSymmetryPlaneNode = null;
            }
        }

        protected override void OnPostCommandStatesActivation()
        {
            base.OnPostCommandStatesActivation();
        }


        /// <summary>
        /// Shift, and Ctrl in the next handler, turn on edge stitching during a drag and run a
        /// preview at once so the stitched result shows without waiting for the mouse to move.
        /// Nothing happens when no edge request exists or stitching is already on.
        /// </summary>
        protected override bool OnShiftKeyDown()
        {
            if (this.mMoveEdgeRequest != null && this.mbStitch == false)
            {
                this.mbStitch = true;
                FreewayStatus status = new FreewayStatus();
                ExecuteRequest(true, ref status);
            }
            return base.OnShiftKeyDown();
        }

        protected override bool OnCtrlKeyDown()
        {
            if (this.mMoveEdgeRequest != null && this.mbStitch == false)
            {
                this.mbStitch = true;
                FreewayStatus status = new FreewayStatus();
                ExecuteRequest(true, ref status);
            }
            return base.OnCtrlKeyDown();
        }



        /// <summary>
        /// Fades the dimensions of the active component or restores their color.
        /// </summary>
        /// <param name="bFade">true to fade, false to restore</param>
        private void ResetDimensionColor(bool bFade)
        {
            // Fading touches only dimensions that are not locked, while restoring resets every
            // dimension in the active component's annotation planes; each one updates its colour
            // and the document is redrawn once at the end.
            FreewayDocument pFreewayDoc = Document as FreewayDocument;
            if (pFreewayDoc != null)
            {
                FreewayComponent activeComponent = pFreewayDoc.ActiveComponent as FreewayComponent;
                if (activeComponent != null)
                {
                    foreach (FreewayAnnotationPlane annotationPlane in activeComponent.AnnotationPlanes)
                    {
                            foreach (var stoHandle in annotationPlane.Freeway3DADimensions)
                            {
                                Freeway3DADimension pFreewayDimension = stoHandle;
                                if (bFade == true)
                                {
                                    if (!pFreewayDimension.Locked)
                                      pFreewayDimension.FadeColor = bFade;
                                }
                                else
                                    pFreewayDimension.FadeColor = bFade; // we want to reset
                                
                                pFreewayDimension.UpdateDimensionDisplayNode(UpdateFlags.UPDATE_COLOR);                           
                            }
                    }

                    pFreewayDoc.Draw();
                }
            }
        }

        /// <summary>
        /// Limits the triad components to the selection and the given frame. With more than one
        /// selected object everything is allowed. With a planar face anchor the face's world normal
        /// is compared with the frame axes; other anchors and non-planar faces keep whatever
        /// components they already had.
        /// </summary>
        private void RevalidateTriadAlignment(Matrix3d mat)
        {
            if (mTriadPlacementObject == null)
                return;

            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;
            Face pFace = mTriadPlacementObject.Object as Face;

            // Several selected objects never restrict the triad; the face-specific limits below
            // apply only when the anchor is the single selection.
            if (pFSSet != null && pFSSet.Count > 1)
            {
                GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.All;
                return;
            }

            // Normally only a face anchor reaches this part; if the anchor is a face but its tag
            // no longer resolves to an entity, the method returns without changing anything.
            if (pFace != null)
            {
                FreewayOccurrencePath pOccPath = new FreewayOccurrencePath(mTriadPlacementObject);
                FreewayProviderInformationForFace pInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
                FITag.TagIdType idTag = pInfo.mFaceID;

                if ((this.Document as FreewayDocument).GetEntityFromTag(idTag) == null)   // this is to fix the crash with #240229. 
                    return;
                
                if (FIBodyUtil.FIBodyUtility.IsFacePlanar(idTag))
                {
                    Plane pSurf = pFace.Surface as Plane;
                    // The surface normal is in the face's local space, so it is mapped by the
                    // occurrence net transformation before it is compared with the frame axes.
                    Vector3d faceNormalWorldSpace = pOccPath.NetTransformation * pSurf.normal.normal();
                    Vector3d xvect = mat.getAxis(0);
                    Vector3d yvect = mat.getAxis(1);
                    Vector3d zvect = mat.getAxis(2);
                    bool bFaceParallelZaxis = faceNormalWorldSpace.isParallelTo(zvect, Tol.defaultTol);
                    bool bFacePerpZaxis = faceNormalWorldSpace.isPerpendicularTo(zvect, Tol.defaultTol);
                    FITag.TagIdType bodyID = FIBodyUtil.FIBodyUtility.GetBodyFromFace(idTag);
                    bool bIsSingleFaceBody = FIBodyUtil.FIBodyUtility.HasSingleFace(bodyID);
                                      
                    // Normal along frame Z: an inner face may only slide along Z, a single-face
                    // body may rotate about and slide along all three axes, and any other face
                    // gets Z movement plus tilt about X and Y. Example: a face with world normal
                    // (0,0,1) on a frame whose Z is (0,0,1), on a multi-face body, gets AxisZ,
                    // RotationX and RotationY.
                    if (bFaceParallelZaxis)
                    {
                        if (this.mIsFaceInner)
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.AxisZ;
                        }
                        else if (bIsSingleFaceBody)
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.RotationX |
                                                                     FreewayTriadModifier.ModifierComponentType.RotationY |
                                                                     FreewayTriadModifier.ModifierComponentType.RotationZ |
                                                                     FreewayTriadModifier.ModifierComponentType.AxisX |
                                                                     FreewayTriadModifier.ModifierComponentType.AxisY |
                                                                     FreewayTriadModifier.ModifierComponentType.AxisZ;
                        }
                        else
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.AxisZ |
                                                                     FreewayTriadModifier.ModifierComponentType.RotationX |
                                                                     FreewayTriadModifier.ModifierComponentType.RotationY;
                        }
                    }
                    else if (bFacePerpZaxis)
                    {
                        // Normal lying in the frame's XY plane: if it runs along X, the origin,
                        // the other two axes, rotation about X and the three plane drags are
                        // removed from All; along Y is the same with X and Y swapped; any other
                        // direction removes only the origin and Z.
                        bool bFacePointToXaxis = faceNormalWorldSpace.isParallelTo(xvect, Tol.defaultTol);
                        bool bFacePointToYaxis = faceNormalWorldSpace.isParallelTo(yvect, Tol.defaultTol);

                        if (bFacePointToXaxis)
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.All &
                                ~(FreewayTriadModifier.ModifierComponentType.Origin |
                                FreewayTriadModifier.ModifierComponentType.AxisY |
                                FreewayTriadModifier.ModifierComponentType.AxisZ |
                                FreewayTriadModifier.ModifierComponentType.RotationX |
                                FreewayTriadModifier.ModifierComponentType.PlaneXY |
                                FreewayTriadModifier.ModifierComponentType.PlaneZX |
                                FreewayTriadModifier.ModifierComponentType.PlaneYZ);

                        }
                        else if (bFacePointToYaxis)
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.All &
                                ~(FreewayTriadModifier.ModifierComponentType.Origin |
                                FreewayTriadModifier.ModifierComponentType.AxisX |
                                FreewayTriadModifier.ModifierComponentType.AxisZ |
                                FreewayTriadModifier.ModifierComponentType.RotationY |
                                FreewayTriadModifier.ModifierComponentType.PlaneXY |
                                FreewayTriadModifier.ModifierComponentType.PlaneZX |
                                FreewayTriadModifier.ModifierComponentType.PlaneYZ);
                        }
                        else
                        {
                            GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.All &
                                ~(FreewayTriadModifier.ModifierComponentType.Origin |
                                FreewayTriadModifier.ModifierComponentType.AxisZ);
                        }

                    }
                    else
                    {
                        // A normal neither along nor across Z leaves everything but the origin
                        // handle.
                        GetTransformationCommandState().ModifiableTransformationComponents = FreewayTriadModifier.ModifierComponentType.All &
                                ~FreewayTriadModifier.ModifierComponentType.Origin;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the reorientation flag, commits the pending movement, and re-anchors the
        /// transformation state so the reorientation starts from the committed position.
        /// </summary>
        protected void OnModifierReorientationStarted()
        {

            this.mModifierReoriented = false;

            CommitStepChanges();

            GetTransformationCommandState().ReInitStateToCurrentLocation();

        }


        /// <summary>
        /// Commits the pending step, then drops the cached requests so the next ExecuteRequest
        /// builds new ones on the updated model. The edge request and the mesh-body request are not
        /// dropped here.
        /// </summary>
        private void CommitStepChanges()
        {
            base.CommitStep();
            this.mMoveFaceRequest = null;
            this.mMoveFaceSolveRequest = null;
            this.mMoveComponentInstanceRequest = null;
            this.mMoveWorkPlaneRequest = null;
            this.mMoveWorkAxisRequest = null;
            this.mMoveWorkPointRequest = null;
            this.mMoveBodyRequest = null;
            this.mMoveSketchRequest = null;

            this.mCpyFaceReq = null;
            this.mDeleteFaceRequest = null;
            this.mTransformBodyRequest = null;
            this.mLoftRequest = null;
            this.mDeleteBodyRequest = null;
        }

        /// <summary>
        /// A failed commit cancels any tweak reblend on both face request variants, whichever
        /// exists; the status is not checked.
        /// </summary>
        protected override void OnCommitStepFailed()
        {
            FreewayStatus status = new FreewayStatus();

            if (this.mMoveFaceRequest != null)
            {
                this.mMoveFaceRequest.CancelTweakReblend(ref status, true);
            }

            if (this.mMoveFaceSolveRequest != null)
            {
                this.mMoveFaceSolveRequest.CancelTweakReblend();
            }

         }

        // Clean-up any part of the move command that is associated with the current selection state
        protected override void PreRollbackPreviewForSelectionChange()
        {
            // Only the per-kind move requests are dropped; the edge request and the inner-face
            // sequence requests are left as they are.
            this.mMoveFaceRequest = null;
            this.mMoveFaceSolveRequest = null;
            this.mMoveComponentInstanceRequest = null;
            this.mMoveWorkPlaneRequest = null;
            this.mMoveWorkAxisRequest = null;
            this.mMoveWorkPointRequest = null;
            this.mMoveBodyRequest = null;
            this.mMoveSketchRequest = null;
        }

        /// <summary>
        /// Rebuilds every selection list from the selection state. Each object adds one occurrence
        /// path and may mark the selection as needing a solve; it is then sorted into its kind, and
        /// faces of feature, face set and pattern selections are expanded. Whether the selection is
        /// a single inner face is decided at the end.
        /// </summary>
        private void ProcessSelectionChange()
        {
            // All lists are emptied first, so every pass rebuilds from the whole selection instead
            // of adding to the last result.
            mActiveInstances.Clear();
            mActiveWorkPlanes.Clear();
            mActiveWorkAxes.Clear();
            mActiveWorkPoints.Clear();

            mActiveFaceBodies.Clear();
            mActiveFaceBodyIds.Clear();
            mActiveFaceIds.Clear();
            mActiveFaces.Clear();

            //done as selection has changed
            this.mActiveOccPaths.Clear();

            //invalidate the comp... as for pattern we need to get selection one by one ... this might be called and comp is the damn last one
            mActiveComponent = null;

            mActiveEdgeBodies.Clear();
            mActiveEdgeBodyIds.Clear();
            mActiveEdgeIds.Clear();
            mActiveEdges.Clear();
            RemoveAllEdgeAdorners();

            mActiveBodies.Clear(); ;
            mActiveBodyIds.Clear();
            this.mBodyNetTransform = Matrix3d.Identity;

            mActiveSketches.Clear();
            mActiveMeshBodies.Clear();

            // mbSolveNeeded is recomputed on every pass; one object needing a solve turns it on
            // for the whole selection.
            this.mbSolveNeeded = false;
            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;
            foreach (PathedObject poSel in pFSSet)
            {
                object userData = poSel.Object;

                //save off the occ path to work with later
                FreewayOccurrencePath pOccPath = new FreewayOccurrencePath(poSel, true);
                // Added before the kind checks, so the index of each path matches the object's
                // place in the selection set, including objects that no branch below takes.
                this.mActiveOccPaths.Add(pOccPath);

                //query for any comp&its parents that need solving
                if ((pOccPath.LeafFreewayComponent != null) &&
                    (ComponentUtil.IsSolveNeeded(poSel)))
                {
                    this.mbSolveNeeded = true;
                }

                // A fully grounded instance has an empty lowest ungrounded path and is left out of
                // mActiveInstances; its occurrence path stays in mActiveOccPaths.
                if (userData is ComponentInstance)
                {
                    FreewayOccurrencePath bottomOccpath = ComponentUtil.GetLowestUngroundedOccPath(new FreewayOccurrencePath(poSel));
                    if (bottomOccpath.Length > 0)
                    {
                        ComponentInstance pFreewayComponentInstance = bottomOccpath.Object as ComponentInstance;
                        mActiveInstances.Add(pFreewayComponentInstance);
                    }  
                }

                // Bodies record both the object and its provider body id; mBodyNetTransform takes
                // the net transformation of the last body processed.
                if (userData is FreewayBody)
                {
                    FreewayOccurrencePath pOccurrencePath = new FreewayOccurrencePath(poSel);
                    FreewayBody pBody = userData as FreewayBody;
                    FreewayProviderInformationForBody pProvInfo = pBody.ProviderInformation as FreewayProviderInformationForBody;
                    FITag.TagIdType idBody = pProvInfo.mBodyID;
                    mActiveBodies.Add(pBody);
                    mActiveBodyIds.Add(idBody);
                    this.mBodyNetTransform = pOccurrencePath.NetTransformation;
                }

                // Fixed work planes, axes and points are skipped here as well as rejected in the
                // query handler.
                if (userData is FreewayWorkPlane)
                {
                    FreewayWorkPlane pFreewayWorkPlane = userData as FreewayWorkPlane;
                    if (pFreewayWorkPlane.Fixed == false)
                        mActiveWorkPlanes.Add(pFreewayWorkPlane);
                }

                if (userData is FreewayWorkAxis)
                {
                    FreewayWorkAxis pFreewayWorkAxis = userData as FreewayWorkAxis;
                    if (pFreewayWorkAxis.Fixed == false)
                        mActiveWorkAxes.Add(pFreewayWorkAxis);
                }

                if (userData is FreewayWorkPoint)
                {
                    FreewayWorkPoint pFreewayWorkPoint = userData as FreewayWorkPoint;
                    if (pFreewayWorkPoint.Fixed == false)
                        mActiveWorkPoints.Add(pFreewayWorkPoint);
                }

                // Face data comes from the selection state's record for this pick, so face, face
                // id, body and body id are added together and stay at the same index.
                if (userData is FreewayFace)
                {
                    SelectedFaceInformation selectedFaceInformation = selectState.GetSelectedEntityInfo(poSel) as SelectedFaceInformation;

                    mActiveFaces.Add(selectedFaceInformation.mFace);
                    mActiveFaceIds.Add(selectedFaceInformation.mFaceId);
                    mActiveFaceBodies.Add(selectedFaceInformation.mBody as FreewayBody);
                    mActiveFaceBodyIds.Add(selectedFaceInformation.mBodyId);
                    mActiveComponent = selectedFaceInformation.mComponent;
                }
                
                // Edge data also comes from the selection state. The edge request is built once,
                // with preview set, and any pending symmetry value is given to it at that point;
                // each selected edge is then added to it again on this pass.
                if (userData is Edge)
                {
                    SelectedEdgeInformation selectedEdgeInformation = selectState.GetSelectedEntityInfo(poSel) as SelectedEdgeInformation;

                    this.mActiveEdges.Add(selectedEdgeInformation.mEdge);
                    this.mActiveEdgeIds.Add(selectedEdgeInformation.mEdgeId);
                    this.mActiveEdgeBodies.Add(selectedEdgeInformation.mBody as FreewayBody);
                    this.mActiveEdgeBodyIds.Add(selectedEdgeInformation.mBodyId);
                    this.mActiveComponent = selectedEdgeInformation.mComponent;
                    // Always the first selected edge's body, whichever edge is processed now.
                    this.mOriginalBodyId = this.mActiveEdgeBodyIds[0];
                    mEdgePickPoint = pFSSet.GetPickItem(poSel).PointWorld;
                    if (this.mMoveEdgeRequest == null)
                    {
                      this.mMoveEdgeRequest = new FITweakEdgeRequest(this.Application.ActiveDocument as FreewayDocument, this.mActiveComponent, true);
                      if (this.mbRespectSymmetryChanged)
                      {
                          this.mMoveEdgeRequest.RespectSymmetry(this.mbRespectSymmetry);
                          this.mbRespectSymmetryChanged = false;
                      }
                    }
                    
                    // Bug 1006910: Incremental move is possible if we have the same previewBody, even if the component is different.                    
                    // This is required for move and copy move.                    
                    this.mMoveEdgeRequest.AddEdge(selectedEdgeInformation.mBodyId, selectedEdgeInformation.mBody as FreewayBody, selectedEdgeInformation.mEdgeId);

                    // Mirror highlights are added for this edge, and the plane node is created
                    // once any mirror edge is known.
                    CreateEdgeAdorners(poSel);
                    if (this.mMirrorEdges.Count > 0)
                        CreateSymmetryPlaneGraphicsSceneNode();
                }

                // In latest SDK, FreewayPatternOccurrence has been merged with the FreewayFeature. So handle FreewayFeature to implement the same feature.
                if (userData is FreewayFeature)
                {
                    // A feature adds its faces unless their body is selected. If the first face's
                    // body is selected, the whole feature is skipped; later faces whose body is
                    // selected are left out one by one.
                    FreewayFeature pFreewayFeature = userData as FreewayFeature;

                    // Counts faces added so far; only while it is zero does a selected body stop
                    // the loop altogether.
                    Int32 iMaxFaceIndxToStore = 0;// Store all the faces of the FreewayFeature. 
                    
                    
                    foreach (FreewayFace pFace in pFreewayFeature.GetFeatureFaces())
                    {
                        FreewayProviderInformationForFace pSelectedFaceProvInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
                       FreewayBody pBody = pFace.Payload.Body as FreewayBody;
                        if (iMaxFaceIndxToStore == 0  && mActiveBodies != null && mActiveBodies.Contains(pBody))
                        {
                            break; // Select the first face in the face set. Else when we select the instance first and then move the instance all the faces are modified                                  
                        }
                        // Because of this continue, the body check below is true every time it is
                        // reached, so the body lists grow together with the face lists.
                        if (mActiveBodies.Contains(pBody))
                            continue;

                        mActiveFaces.Add(pFace);
                        mActiveFaceIds.Add(pSelectedFaceProvInfo.mFaceID);

                        // A face whose body is in mActiveBodies was skipped above, so face and body
                        // lists stay in step for the index reads in ExecuteRequest.
                        if (!mActiveBodies.Contains(pBody))
                        {
                            // Don't duplicate the face if it has already been selected.
                            mActiveFaceBodies.Add(pBody);
                            mActiveFaceBodyIds.Add(pBody.Tag);
                        }
                        iMaxFaceIndxToStore++;
                    }
                    // The feature's component becomes the active component even when every face
                    // was skipped.
                    mActiveComponent = pFreewayFeature.Component;
                }

                // In latest SDK, FreewayFaceSet replace FreewayPatternPointSet. So handle FreewayFaceSet to implement the same feature.
                if (userData is FreewayFaceSet)
                {
                    // Face sets add every face whose body is not selected; the active component
                    // becomes the owner of the last added face's body.
                    FreewayFaceSet pFacePointSet = userData as FreewayFaceSet;
                    foreach (FreewayFace pFace in pFacePointSet.GetFeatureFaces())
                    {
                        // A face on a selected body moves with the body, so it is not tweaked too.
                        if (mActiveBodies.Contains(pFace.Payload.Body as FreewayBody))
                            continue;
                        mActiveFaces.Add(pFace);

                        FreewayProviderInformationForFace pSelectedFaceProvInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
                        mActiveFaceIds.Add(pSelectedFaceProvInfo.mFaceID);

                        FreewayBody pBody = pFace.Payload.Body as FreewayBody;
                        if (!mActiveBodies.Contains(pBody))
                        {
                            mActiveFaceBodies.Add(pBody);
                            mActiveFaceBodyIds.Add(pBody.Tag);
                            mActiveComponent = pBody.Owner as FreewayComponent;
                        }
                    }
                }

                // In latest SDK, the mirror feature is added to Freeway again.
                if (userData is FreewayPatternOccurrence)
                {
                    // Pattern occurrences follow the same rule, and take their component from the
                    // pattern.
                    FreewayPatternOccurrence pFreewayPatternOccurrence = userData as FreewayPatternOccurrence;
                    foreach (FreewayFace pFace in pFreewayPatternOccurrence.GetFeatureFaces())
                    {
                        if (mActiveBodies.Contains(pFace.Payload.Body as FreewayBody))
                            continue;
                        mActiveFaces.Add(pFace);

                        FreewayProviderInformationForFace pSelectedFaceProvInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
                        mActiveFaceIds.Add(pSelectedFaceProvInfo.mFaceID);

                        FreewayBody pBody = pFace.Payload.Body as FreewayBody;
                        if (!mActiveBodies.Contains(pBody))
                        {
                            mActiveFaceBodies.Add(pBody);
                            mActiveFaceBodyIds.Add(pBody.Tag);
                        }
                    }
                    mActiveComponent = pFreewayPatternOccurrence.Pattern.Component;
                }

                // Sketches and mesh bodies are collected whole, with no further checks.
                if (userData is Sketch)
                {
                    Sketch pSketch = userData as Sketch;
                    mActiveSketches.Add(pSketch);
                }

                if (userData is FreewayMeshBody)
                {
                    mActiveMeshBodies.Add( userData as FreewayMeshBody);
                }

               
            }


            // A face is inner only when it is the single selected face and GetCopanarFacesFromFace
            // returns at least one neighbour.
            if (mActiveFaceIds.Count == 1 && IsInnerFace(mActiveFaceIds[0]))
            {
                mIsFaceInner = true;
            }
            else
            {
                mIsFaceInner = false;
            }
        }

        /// <summary>
        /// Looks for a straight edge of the face that meets edgeID at one of its two vertices and
        /// is perpendicular to it, close enough to the pick on screen. Distances are measured
        /// between device coordinates, and 20 is the cut-off. When both ends qualify, the nearer
        /// one wins and ptCommon becomes that corner; with one qualifying candidate, ptCommon is
        /// left unchanged. Returns null when none is close enough.
        /// </summary>
        private FITag.TagIdType GetClosestPerpendicularEdge(FITag.TagIdType edgeID, FreewayFace activeFace, Matrix3d xForm, Point3d ptPick,ref Point3d ptCommon)
        {
            ModelWindow mainModelWindow = (this.Document as ModelDocument).DefaultModelWindow;
           
            FreewayProviderInformationForFace pSelectedFaceProvInfo = activeFace.ProviderInformation as FreewayProviderInformationForFace;
            FITag.TagIdType idFace1 = pSelectedFaceProvInfo.mFaceID;
            List<FITag.TagIdType> faceEdges = new List<FITag.TagIdType>();
            // The face's edge ids limit the candidates to edges of this face, since a vertex is
            // shared with edges of other faces too.
            FIBodyUtil.FIBodyUtility.GetAllEdges(idFace1, ref faceEdges, true);


            // vert1 is the end vertex and vert2 the start vertex; perpEdge1 and perpEdge2 belong
            // to them in the same order, and that pairing decides which corner is returned.
            FITag.TagIdType vert1 = FIBodyUtil.FIBodyUtility.GetEdgeEndVertex(edgeID);
            FITag.TagIdType vert2 = FIBodyUtil.FIBodyUtility.GetEdgeStartVertex(edgeID);
            List<FITag.TagIdType> edgesFromVert1 = new List<FITag.TagIdType>();
            List<FITag.TagIdType> edgesFromVert2 = new List<FITag.TagIdType>();

            FIBodyUtil.FIBodyUtility.GetEdgesFromVertex(vert1, ref edgesFromVert1);
            FIBodyUtil.FIBodyUtility.GetEdgesFromVertex(vert2, ref edgesFromVert2);

            // Find returns the first edge at the vertex that is not edgeID and lies on the face,
            // or the default value when there is none.
            FITag.TagIdType perpEdge1 = edgesFromVert1.Find(id => { return id != edgeID && faceEdges.Contains(id); });
            FITag.TagIdType perpEdge2 = edgesFromVert2.Find(id => { return id != edgeID && faceEdges.Contains(id); });

            Edge sweepEdge= (activeFace.Payload.Body as FreewayBody).GetEdgeFromTag(edgeID);
            Edge edge1 = (activeFace.Payload.Body as FreewayBody).GetEdgeFromTag(perpEdge1);
            Edge edge2 = (activeFace.Payload.Body as FreewayBody).GetEdgeFromTag(perpEdge2);

            // The three edges are read as Line entities and their curves as line segments; a
            // candidate whose curve is not a LineSeg3d counts as not perpendicular below.
            LineSeg3d sweepCurve = ((Autodesk.Catalyst.Components.Body.Objects.Line)sweepEdge).Curve as LineSeg3d;
            LineSeg3d curve1 = ((Autodesk.Catalyst.Components.Body.Objects.Line)edge1).Curve as LineSeg3d;
            LineSeg3d curve2 = ((Autodesk.Catalyst.Components.Body.Objects.Line)edge2).Curve as LineSeg3d;

            // Candidates must be perpendicular to the swept edge within the default tolerance.
            bool bLine1OK = (curve1 != null ) ? curve1.direction.isPerpendicularTo(sweepCurve.direction, Tol.defaultTol): false;
            bool bLine2OK = (curve2 != null && curve2.direction.isPerpendicularTo(sweepCurve.direction, Tol.defaultTol));
            
            if (bLine1OK && bLine2OK == true)
            {
                Point3d pt1 = curve1.closestPointTo(ptPick);
                Point3d pt2 = curve2.closestPointTo(ptPick);
                Vector2d diff1 = mainModelWindow.WorldToDevice(xForm * ptPick) - mainModelWindow.WorldToDevice(xForm * pt1);
                Vector2d diff2 = mainModelWindow.WorldToDevice(xForm * ptPick) - mainModelWindow.WorldToDevice(xForm * pt2);
              
                // Example: with screen distances 12 and 8, both are under 20 and the second corner
                // is closer, so the start vertex position and perpEdge2 are returned.
                if (diff1.length() < 20 && diff2.length() < 20)
                {
                    if (diff1.length() < diff2.length())
                    {
                        ptCommon = FIBodyUtil.FIBodyUtility.GetPosFromVertex(vert1);
                        return perpEdge1;
                    }
                    else
                    {
                        ptCommon = FIBodyUtil.FIBodyUtility.GetPosFromVertex(vert2);
                        return perpEdge2;
                    }                    
                }
                else if (diff1.length() < 20)
                {
                    ptCommon = FIBodyUtil.FIBodyUtility.GetPosFromVertex(vert1);
                    return perpEdge1;
                }
                else if (diff2.length() < 20)
                {
                    ptCommon = FIBodyUtil.FIBodyUtility.GetPosFromVertex(vert2);
                    return perpEdge2;
                }

            }
            else if (bLine1OK)
            {
                // With a single perpendicular candidate the same 20-unit test applies, but no
                // corner point is written.
                Point3d pt1 = curve1.closestPointTo(ptPick);
                Vector2d diff1 = mainModelWindow.WorldToDevice(xForm * ptPick) - mainModelWindow.WorldToDevice(xForm * pt1);
                if (diff1.length() < 20)
                    return perpEdge1;
            }
            else if (bLine2OK)
            {
                Point3d pt2 = curve2.closestPointTo(ptPick);
                Vector2d diff2 = mainModelWindow.WorldToDevice(xForm * ptPick) - mainModelWindow.WorldToDevice(xForm * pt2);
                if (diff2.length() < 20)
                    return perpEdge2;
            }

            return null;
        }

        /// <summary>
        /// Finds where the triad should sit on a planar face and which way its X axis should point.
        /// The face edge nearest the pick is taken; if it is more than 20 device units away on
        /// screen, the local pick point is returned and outEdges and xVect stay unchanged. A
        /// straight edge snaps to a corner or to the edge and turns xVect along it; an arc snaps to
        /// its centre. The result is in the occurrence's local space.
        /// </summary>
        private Point3d GetSnapPointForPlanarFace(ModelSelection sel, ref List<Edge> outEdges, ref Vector3d xVect)
        {
            ModelWindow mainModelWindow = (this.Document as ModelDocument).DefaultModelWindow;
            FreewayFace pFace = sel.PathedObject.Object as FreewayFace;

            FreewayProviderInformationForFace pSelectedFaceProvInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
            FITag.TagIdType idFace1 = pSelectedFaceProvInfo.mFaceID;
            List<FITag.TagIdType> faceEdges = new List<FITag.TagIdType>();
            // Collects the face's edge ids; the list is not read later in this method.
            FIBodyUtil.FIBodyUtility.GetAllEdges(idFace1, ref faceEdges , false);

            // The occurrence net transformation takes local points to world space; its inverse
            // takes the world pick into the face's local space for the queries below.
            FreewayOccurrencePath pOccPath = new FreewayOccurrencePath(sel.PathedObject);
            Matrix3d xForm = pOccPath.NetTransformation;
            Matrix3d xFormInv = xForm;
            xFormInv.invert();
            PickItem picked = null;
            // Without a recorded pick item a generated point on the entity is used instead.
            if (sel.PickItem == null)
            {
                picked = FreewaySelectionSet.GenerateRandomPickItemOnEntity(sel.PathedObject);
            }
            else
            {
                picked = sel.PickItem;
            }

            Point3d ptPick = xFormInv * picked.PointWorld;
            Point3d ptCommon = new Point3d();

            // ptCommon receives the nearest point on the nearest edge, in local space; it is
            // mapped to world before the screen comparison with the world pick.
            FITag.TagIdType sweepEdge = FIBodyUtil.FIBodyUtility.GetNearestEdge(idFace1, ptPick, ref ptCommon);
            Vector2d diff = mainModelWindow.WorldToDevice(xForm * ptCommon) - mainModelWindow.WorldToDevice(picked.PointWorld);
            if (diff.length() > 20)
                return ptPick;

            outEdges.Add((pFace.Payload.Body as FreewayBody).GetEdgeFromTag(sweepEdge));
            Curve3d curve = ((Autodesk.Catalyst.Components.Body.Objects.Line)(pFace.Payload.Body as FreewayBody).GetEdgeFromTag(sweepEdge)).Curve;
            // Only the nearest edge goes into outEdges at this point; a perpendicular neighbour is
            // added below when one is found.
            if (curve is LineSeg3d)
            {
                // normal is the face normal at the pick, and orthoNormal is normal × xVect, the
                // direction across the incoming xVect on the face.
                Vector3d normal = FIBodyUtil.FIBodyUtility.GetNormalAxisInfo( idFace1, xFormInv * picked.PointWorld).direction.normal();
                Vector3d orthoNormal = normal.normal();                           

                orthoNormal = orthoNormal.crossProduct(xVect).normal();
                Vector3d vectTangent = new Vector3d();
                FIBodyUtil.FIBodyUtility.GetEdgeTangent(sweepEdge, idFace1, ptCommon, ref vectTangent );
                // Asks for a perpendicular neighbour near the pick; when found, ptCommon is
                // replaced by the shared corner.
                FITag.TagIdType edgeId = GetClosestPerpendicularEdge(sweepEdge, pFace, xForm, xFormInv * sel.PickItem.PointWorld, ref ptCommon);
                if (edgeId != null)
                {
                    Vector3d vectTangent2 = new Vector3d();
                    FIBodyUtil.FIBodyUtility.GetEdgeTangent(edgeId, idFace1, ptCommon, ref vectTangent2);

                    // The signed angle between the two edge tangents around the face normal
                    // decides which tangent becomes X; an angle over 90 degrees takes the
                    // neighbour's tangent.
                    double angle = Vector3d.getAngleBetweenVectors(vectTangent, vectTangent2, normal);
                    bool bFlipTwo = angle > (Math.PI / 2);
                    
                    if (!bFlipTwo)
                        xVect = vectTangent;
                    else
                        xVect = vectTangent2;

                    // The neighbour edge joins outEdges, and ptCommon is projected onto it when it
                    // is a line segment.
                    Edge pEdge = (pFace.Payload.Body as FreewayBody).GetEdgeFromTag(edgeId);
                    outEdges.Add(pEdge);
                    LineSeg3d line = ((Autodesk.Catalyst.Components.Body.Objects.Line)pEdge).Curve as LineSeg3d;
                    if( line != null )
                      ptCommon =  line.closestPointTo(ptCommon);
                }
                else
                {
                    // No corner nearby: of ±xVect and ±orthoNormal, the one closest to the edge
                    // tangent decides the new X. Example: xVect (1,0,0), normal (0,0,1), tangent
                    // (0,1,0) gives orthoNormal (0,1,0) as closest, so xVect becomes tangent ×
                    // normal = (1,0,0).
                    List<Vector3d> perpVects = new List<Vector3d>();

                    perpVects.Add(xVect);
                    perpVects.Add(-xVect);
                    perpVects.Add(orthoNormal);
                    perpVects.Add(-orthoNormal);

                    // Sorts by the length of the difference from the tangent, so the first entry
                    // is the candidate nearest to it.
                    perpVects.Sort((vect1, vect2) =>
                    {
                        Vector3d diffVect1 = vect1 - vectTangent;
                        return diffVect1.length().CompareTo((vect2 - vectTangent).length());
                    });

                    // The chosen entry is matched against each candidate in turn; with the
                    // tolerance compare, only the first match changes xVect.
                    if(perpVects[0].isEqualTo(xVect, Tol.defaultTol))
                    {
                        xVect =  vectTangent;
                    }
                    else if(perpVects[0].isEqualTo(-xVect, Tol.defaultTol))
                    {
                        xVect = -vectTangent;
                    }
                    else if(perpVects[0].isEqualTo(orthoNormal, Tol.defaultTol))
                    {
                        xVect = vectTangent.crossProduct(normal);
                    }

                    else if(perpVects[0].isEqualTo(-orthoNormal, Tol.defaultTol))
                    {
                            xVect = (-vectTangent).crossProduct(normal);
                    }



                }
            }
            else if (curve is CircArc3d)
            {
                // For a circular edge the triad goes to the arc centre and xVect is left
                // unchanged.
                ptCommon = ((curve as CircArc3d)).center;
            }
            else
                return ptPick;

            // ptCommon is the snapped local point from the edge, corner or arc branch above.
            return ptCommon;
        }       

        /// <summary>
        /// Hover triad preview. Any earlier preview node is removed first. A new one is drawn only
        /// while no triad is anchored and the hovered object is a planar face that is not
        /// non-manifold and does not belong to a solid non-manifold body. Removing without drawing
        /// does not redraw the document.
        /// </summary>
        private void AddRemoveTriadGraphics(ModelSelection sel)
        {
            FreewaySheet3D activeFreewaySheet3D = (Application.ActiveDocument as FreewayDocument).Sheet3D;
            Group scene = activeFreewaySheet3D.Scene.TopNode;
            // Removing before any other check means calling with null just clears the preview.
            if (mTriadNode != null)
            {
                scene.RemoveNode(mTriadNode);
                mTriadNode = null;
            }

            if (sel == null)
                return; //nothign to draw

           //do not display the prompt if the face can not considered for triad ie. non planar or non manifold or surface is selected in a non manifold body which is solid
            if ((mTriadPlacementObject != null) || 
                !(sel.PathedObject.Object is Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayFace))
                return;

            // The face's provider id is what the planar and non-manifold queries take.
            FreewayFace pFace = sel.PathedObject.Object as FreewayFace;
            FreewayProviderInformationForFace pSelectedFaceProvInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
            FITag.TagIdType idFace = pSelectedFaceProvInfo.mFaceID;

            if (!FIBodyUtil.FIBodyUtility.IsFacePlanar(idFace))
                return;//not planar

            if(  FIBodyUtil.FIBodyUtility.IsNonManifold  (pSelectedFaceProvInfo.mFaceID) == true )
                return;//surface is a part of non manifold body

            FreewayBody parentBody = pFace.Payload.Body as FreewayBody; 
            if(parentBody.IsSolid() ==true && FIBodyUtil.FIBodyUtility.IsNonManifold(parentBody.Tag))
                return;

            // The pick is moved into local space to read the face normal, and the preview frame is
            // mapped back to world at the end.
            FreewayOccurrencePath pOccPath = new FreewayOccurrencePath(sel.PathedObject);
            Matrix3d xForm = pOccPath.NetTransformation;
            Matrix3d xFormInv = xForm;
            xFormInv.invert();

            //Bodies will always be moved with respect to world // XForm will be identity for bodies 
            Vector3d normal = FIBodyUtil.FIBodyUtility.GetNormalAxisInfo(idFace, xFormInv * sel.PickItem.PointWorld).direction.normal();
            // Starting X is any direction perpendicular to the normal; GetSnapPointForPlanarFace
            // can then turn it along a nearby edge.
            Vector3d xVect = normal.perpVector();
            xVect=xVect.normal();

           // if the ptCommon is not the end of any edge
            List<Edge> outEdges = new List<Edge>();
            // The returned point is local; it is mapped to world when the node is created.
            Point3d ptPick = GetSnapPointForPlanarFace(sel, ref outEdges, ref xVect);
            
            // The frame passed to the triad is X, then normal × X as Y, then the normal as Z, each
            // mapped by the occurrence transformation.
            mTriadNode = FreewayTriadModifier.CreateTriadGraphicsForPreview(scene, xForm * ptPick, xForm * xVect, xForm * normal.crossProduct(xVect).normal(), xForm * normal);
            scene.AddNode(mTriadNode);
            (activeFreewaySheet3D as Sheet).Document.Draw();
        }

        /// <summary>
        /// Writes the first selected object's world pick point, or a generated point on it when no
        /// pick was recorded. An empty selection returns false and leaves pt as it was.
        /// </summary>
        private bool GetPickPoint(ref Point3d pt)
        {
            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;
            // Only the first object in the selection set counts, the same object StartModifier
            // anchors the triad on.
            if (pFSSet.Count == 0)
                return false;

            ModelSelection mdlSel = new ModelSelection(new DefaultSelectionContext(), pFSSet[0], pFSSet.GetPickItem(pFSSet[0]));
            pt = (mdlSel.PickItem != null) ? mdlSel.PickItem.PointWorld : FreewaySelectionSet.GenerateRandomPickItemOnEntity(pFSSet[0]).PointWorld;

            return true;
        }

        /// <summary>
        /// Anchors the triad on the first selected object and hands its frame to the transformation
        /// state. If the previous anchor is no longer selected, or there is no pick item, a
        /// generated point is used. With a transaction, the frame, origin, components and active
        /// component come from it; otherwise GetSelectionCS derives them from the object.
        /// useEdgePickPoint then puts the origin at the edge handle.
        /// </summary>
        private void StartModifier(MoveTriadTransaction triadTrans = null, bool usePickPoint = false, bool useEdgePickPoint =false)
        {
            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;

            ModelSelection mdlSel = new ModelSelection(new DefaultSelectionContext(), pFSSet[0], pFSSet.GetPickItem(pFSSet[0]));
            // Worked out before the anchor is replaced: a previous anchor missing from the set
            // means the stored pick belongs to a removed object.
            bool bRandomPt = mTriadPlacementObject != null && !pFSSet.Contains(mTriadPlacementObject);
            bRandomPt = bRandomPt || mdlSel.PickItem == null;
            mTriadPlacementObject = pFSSet[0];
            FreewayOccurrencePath pOccPath = new FreewayOccurrencePath(mTriadPlacementObject);
            // Example: a net transformation that translates by (10,0,0) and a world pick at
            // (12,3,0) give the local origin (2,3,0) set below.
            mTriadPlacementTransform = pOccPath.NetTransformation;
            Matrix3d xFormInv = mTriadPlacementTransform;
            xFormInv.invert();
            Point3d ptPick = (bRandomPt) ? FreewaySelectionSet.GenerateRandomPickItemOnEntity(mTriadPlacementObject).PointWorld : mdlSel.PickItem.PointWorld;      

            // Dimensions, inferencing and reorientation are enabled for every triad this command
            // creates.
            DataForTriadModifier modifierData = new DataForTriadModifier(mdlSel);
            modifierData.mEnableDimensions = true;
            modifierData.mEnableInferencing = true;
            modifierData.m_bAllowReorientation = true;

            // Axis drags infer against a point and vector, rotations against plane angle changes,
            // plane drags against a plane, and the origin against a point.
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadAxisXId] = InferenceType.cPointAndVect;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadAxisYId] = InferenceType.cPointAndVect;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadAxisZId] = InferenceType.cPointAndVect;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadRotationXId] = InferenceType.cPlaneAngChange;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadRotationYId] = InferenceType.cPlaneAngChange;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadRotationZId] = InferenceType.cPlaneAngChange;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadPlaneXYId] = InferenceType.cPlane;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadPlaneXZId] = InferenceType.cPlane;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadPlaneYZId] = InferenceType.cPlane;
            modifierData.mModifierComponentInferenceType[ModifierIdentification.FreewayTriadOriginId] = InferenceType.cPoint;
            String activeModifierComp= null;
            modifierData.m_Origin = xFormInv * ptPick;
            // A transaction's frame is its relative movement applied after its original transform,
            // so the triad reappears where that step left it.
            if( triadTrans != null )
            {
              Matrix3d mat = triadTrans.RelativeTrans * triadTrans.OriginalTrans;
              modifierData.m_xVect = mat.getAxis(0);
              modifierData.m_yVect = mat.getAxis(1);
              modifierData.m_zVect = mat.getAxis(2);
              if(usePickPoint)
                modifierData.m_Origin = triadTrans.PickPoint;
              else
                modifierData.m_Origin = mat.getTranslation();
              // The allowed components and active component are restored from the transaction
              // instead of being worked out again from the selection.
              modifierData.m_SelectableComponents = triadTrans.SelectableComponents;
              activeModifierComp = triadTrans.ActiveComponent;
            }
            else

              GetSelectionCS(mdlSel, ref xFormInv, ref ptPick, modifierData ,ref activeModifierComp);
            
            // Applied after both branches, so the edge handle wins over any origin set above.
            if(useEdgePickPoint)
              modifierData.m_Origin = mEdgePickPoint;

            GetTransformationCommandState().SetDataForModifier(modifierData);

            // A component is activated only when the transaction or GetSelectionCS named one, such
            // as the XY plane drag for cylinders.
            if (activeModifierComp != null)
            {
                GetTransformationCommandState().ActivateModifierComponent(activeModifierComp);
            }
        }

        /// <summary>
        /// Fills the triad frame for the anchor object by its type. Instances take their
        /// child-to-parent axes; bodies take the inverse path axes; faces follow their surface
        /// type; work planes, axes and points use their own geometry. Each case also sets the
        /// allowed components, and cylinders name an active component.
        /// </summary>
        private void GetSelectionCS(ModelSelection modelSel, ref Matrix3d invPathToPlacementObject, ref Point3d pickPoint, DataForTriadModifier triadData , ref string activeModifierComponent)
        {
            //reorientation
            if (mTriadPlacementObject.Object is ComponentInstance)
            {
                 // The instance case has no return, but the type tests below do not match a
                 // component instance, so nothing else changes the data.
                 triadData.m_Origin = ((mTriadPlacementObject.Object as ComponentInstance).ChildToParentTransform) * triadData.m_Origin;
                 triadData.m_xVect = (mTriadPlacementObject.Object as ComponentInstance).ChildToParentTransform.getAxis(0);
                 triadData.m_yVect = (mTriadPlacementObject.Object as ComponentInstance).ChildToParentTransform.getAxis(1);
                 triadData.m_zVect = (mTriadPlacementObject.Object as ComponentInstance).ChildToParentTransform.getAxis(2);
                 triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.All;
                
            }

            // Bodies use the axes of the inverse path transformation, with all components allowed
            // and the origin left as StartModifier set it.
            if (mTriadPlacementObject.Object is FreewayBody)
            {
                 triadData.m_xVect = invPathToPlacementObject.getAxis(0);
                 triadData.m_yVect = invPathToPlacementObject.getAxis(1);
                 triadData.m_zVect = invPathToPlacementObject.getAxis(2);
                 triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.All;
                                          return;
            }

            if (mTriadPlacementObject.Object is FreewayFace)
            {
                  FreewayFace pFreewayFace = (FreewayFace)mTriadPlacementObject.Object;
                  FreewayProviderInformationForFace pProvInfo = pFreewayFace.ProviderInformation as FreewayProviderInformationForFace;
                  FITag.TagIdType idFace = pProvInfo.mFaceID;

                  // Normal of the face at the local pick; cylindrical and generic faces use it for
                  // X, planar faces for Z.
                  Vector3d normal = FIBodyUtil.FIBodyUtility.GetNormalAxisInfo(idFace, invPathToPlacementObject * pickPoint).direction;
                  // Cylinders sit on their axis, at a circular edge centre when
                  // GetAdjustedCylinderBasePoint reports one; they may move in X, Y and the XY
                  // plane and tilt about X and Y, with the XY plane drag made active.
                  if (FIBodyUtil.FIBodyUtility.IsFaceCylindrical(idFace))
                  {
                      Cylinder pCylS = FIBodyUtil.FIBodyUtility.GetSurface(idFace) as Cylinder;
                      triadData.m_Origin = pCylS.origin;

                      Point3d? ptCircle;
                      // A true result moves the origin to the circle centre the helper chose;
                      // false keeps the surface origin.
                      if (GetAdjustedCylinderBasePoint(idFace, pCylS, out ptCircle ))
                          triadData.m_Origin = ptCircle.Value;

                      triadData.m_zVect =  pCylS.axisOfSymmetry.normal();
                      Vector3d zvectWorld = mTriadPlacementTransform * pCylS.axisOfSymmetry;
                      // When the cylinder axis is vertical in world space, X is world X mapped
                      // into local space; otherwise X follows the face normal at the pick.
                      if (zvectWorld.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol))
                          triadData.m_xVect = invPathToPlacementObject * Vector3d.kAxisX;
                      else
                          triadData.m_xVect = normal.normal();

                      triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisX |
                                                      FreewayTriadModifier.ModifierComponentType.AxisY |
                                                      FreewayTriadModifier.ModifierComponentType.RotationX |
                                                      FreewayTriadModifier.ModifierComponentType.RotationY |
                                                      FreewayTriadModifier.ModifierComponentType.PlaneXY;
                      activeModifierComponent =  ModifierIdentification.FreewayTriadPlaneXYId;
                  }
                  else if (FIBodyUtil.FIBodyUtility.IsFaceConical(idFace))
                  {
                      // Cones use their base point and axis, with X any perpendicular to that
                      // axis.
                      triadData.m_Origin = FIBodyUtil.FIBodyUtility.GetConeBasePoint(idFace);
                      triadData.m_zVect = FIBodyUtil.FIBodyUtility.GetConeAxis(idFace);
                      triadData.m_xVect = triadData.m_zVect.perpVector().normal();
                      triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisX |
                                                      FreewayTriadModifier.ModifierComponentType.AxisY |
                                                      FreewayTriadModifier.ModifierComponentType.RotationX |
                                                      FreewayTriadModifier.ModifierComponentType.RotationY |
                                                      FreewayTriadModifier.ModifierComponentType.PlaneXY;

                  }
                  else if (FIBodyUtil.FIBodyUtility.IsFaceToroidal(idFace))
                  {
                      // Tori sit at their centre with Z on their axis and every component allowed.
                      Torus pTorus = FIBodyUtil.FIBodyUtility.GetSurface(idFace) as Torus;
                      triadData.m_Origin = pTorus.Center;
                      triadData.m_zVect = pTorus.Axis.normal();
                      triadData.m_xVect = triadData.m_zVect.perpVector().normal();
                      triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.All;

                  }
                  else if (FIBodyUtil.FIBodyUtility.IsFacePlanar(idFace))
                  {
                     // Planar faces: Z is the normal, and with a pick item the origin and X come
                     // from the snap helper. An inner face may only slide along Z, which matches
                     // what ExecuteMoveInnerFaceRequest can build.
                     triadData.m_zVect = normal.normal();
                     triadData.m_xVect = normal.perpVector().normal();
                      if( modelSel.PickItem != null )
                      {
                          List<Edge> outEdges = new List<Edge>();
                          triadData.m_Origin = GetSnapPointForPlanarFace(modelSel, ref outEdges, ref triadData.m_xVect);
                      }

                      if (mIsFaceInner == true)
                      {
                          triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisZ;
                      }
                      else
                      {
                          triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisZ |
                                FreewayTriadModifier.ModifierComponentType.RotationX |
                                FreewayTriadModifier.ModifierComponentType.RotationY;
                      }
                  }
                  else if (FIBodyUtil.FIBodyUtility.IsFaceSpherical(idFace))
                  {
                      // Spheres set only the centre and allow every component; the axes keep the
                      // values already in triadData.
                      Point3d spherecenter = Point3d.kOrigin;
                      double sphereRadius = 0.0;

                      if (FIBodyUtil.FIBodyUtility.GetSphereDefinition(idFace, ref spherecenter, ref sphereRadius))
                      {
                          triadData.m_Origin = spherecenter;
                          triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.All;

                      }
                      
                  }
                  else
                  {
                      // Any other surface type: Z along the normal at the pick, with translation
                      // along Z and tilt about X and Y.
                      triadData.m_zVect = normal.normal();
                      triadData.m_xVect = normal.perpVector().normal();
                      triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisZ |
                                               FreewayTriadModifier.ModifierComponentType.RotationX |
                                               FreewayTriadModifier.ModifierComponentType.RotationY;
                  }

                    // Every face branch ends here, so Y is completed as Z × X.
                    triadData.m_yVect = triadData.m_zVect.crossProduct(triadData.m_xVect);
                    return;
            }
                

            if (mTriadPlacementObject.Object is FreewayWorkPlane)
            {
               FreewayWorkPlane pFreewayWorkPlane = mTriadPlacementObject.Object as FreewayWorkPlane;
               BoundedPlane workplane = pFreewayWorkPlane.Location;

               // Work plane axes run from corner 1 to corners 2 and 4 and are not normalized; only
               // Z movement and tilt are allowed.
               triadData.m_xVect = workplane.point2 - workplane.point1;
               triadData.m_yVect = workplane.point4 - workplane.point1;
               triadData.m_zVect = workplane.normal;
               triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisZ |
                                               FreewayTriadModifier.ModifierComponentType.RotationX |
                                               FreewayTriadModifier.ModifierComponentType.RotationY;
               return;
            }

            if (mTriadPlacementObject.Object is FreewayWorkAxis)
            {
                FreewayWorkAxis pFreewayWorkAxis = mTriadPlacementObject.Object as FreewayWorkAxis;
                Autodesk.Catalyst.Components.Core.Math.Line3d workaxis = pFreewayWorkAxis.Location;               
                // Work axes put X along the line and allow every component except rotation about
                // that line.
                triadData.m_xVect = workaxis.direction.normal();
                triadData.m_yVect = workaxis.direction.perpVector().normal();
                triadData.m_zVect = triadData.m_xVect.crossProduct(triadData.m_yVect);

                triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisX |
                                               FreewayTriadModifier.ModifierComponentType.AxisY |
                                               FreewayTriadModifier.ModifierComponentType.AxisZ |
                                               FreewayTriadModifier.ModifierComponentType.RotationY |
                                               FreewayTriadModifier.ModifierComponentType.RotationZ |
                                               FreewayTriadModifier.ModifierComponentType.PlaneXY |
                                               FreewayTriadModifier.ModifierComponentType.PlaneZX |
                                               FreewayTriadModifier.ModifierComponentType.PlaneYZ;
                return;
            }
            else if (mTriadPlacementObject.Object is FreewayWorkPoint)
            {
                // Work points use world axes with translation and plane drags only; the origin
                // keeps the value from StartModifier.
                triadData.m_xVect = Vector3d.kAxisX;
                triadData.m_yVect = Vector3d.kAxisY;
                triadData.m_zVect = Vector3d.kAxisZ;
                triadData.m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.AxisX |
                                                   FreewayTriadModifier.ModifierComponentType.AxisY |
                                                   FreewayTriadModifier.ModifierComponentType.AxisZ |
                                                   FreewayTriadModifier.ModifierComponentType.PlaneXY |
                                                   FreewayTriadModifier.ModifierComponentType.PlaneZX |
                                                   FreewayTriadModifier.ModifierComponentType.PlaneYZ;
            }
        }

        protected override void OnTransactionManagerUndoRedo(Autodesk.Catalyst.Components.Framework.Objects.Transactions markTransactions)
        {
            MoveTriadTransaction pMoveTriad = null;
            // Finds the first MoveTriadTransaction among the undone or redone transactions; if
            // none is found, pMoveTriad stays null.
            for (int i = 0; i <= markTransactions.Count - 1; i++)
            {
                pMoveTriad = markTransactions.GetAt(i) as MoveTriadTransaction;
                if (pMoveTriad != null)
                    break;
            }

            // The edge request is refreshed before the selection state is updated, so its
            // reselected edges match the selection that follows.
            UpdateMoveEdgeRequest(pMoveTriad);

            GetSelectionCommandState().UpdateSelectionSet();

            // An edge move with no recorded triad puts the triad back at the edge handle;
            // otherwise the triad comes from the transaction, or from the selection when there is
            // none.
            if (mMoveEdgeRequest != null && pMoveTriad == null)
            {
                StartModifier(pMoveTriad, false, true);
            }
            else
            {
                StartModifier(pMoveTriad);
            }
            // The triad's current position becomes the new edge handle after the restart.
            this.mEdgePickPoint = GetTransformationCommandState().CurrentPosition;
            RevalidateTriadAlignment(GetTransformationCommandState().OriginalTransformation);
            base.OnTransactionManagerUndoRedo(markTransactions);
        }

        protected void UpdateMoveEdgeRequest(Transaction markTransaction)
        {
            if (this.mMoveEdgeRequest == null)
                return;

            // Notifies the edge request of the undo or redo, resets its incremental transform, and
            // reselects its edges, in that order.
            mMoveEdgeRequest.OnUndoRedo();
            mMoveEdgeRequest.ResetIncrementalTransform();
            mMoveEdgeRequest.ReselectEdges();
        }

        private static bool GetAdjustedCylinderBasePoint(FITag.TagIdType faceID, Cylinder cyl, out Point3d? ptCircle)
        {
            List<FITag.TagIdType> faceEdges = new List<FITag.TagIdType>();
            Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetEdgesFromFace(faceID, ref faceEdges);


            // Scans the face's circular edges. ptCircle ends as the last circle centre seen, and a
            // centre equal to the cylinder origin returns false so the caller keeps that origin.
            // Example: circles centred at (0,0,5) then (0,0,10) with origin (0,0,0) give true and
            // (0,0,10).
            ptCircle = null;
            foreach (FITag.TagIdType edge in faceEdges)
            {
                if (Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.IsEdgeCircular(edge))
                {
                    Point3d ptCenter = new Point3d();
                    Vector3d pNormal = new Vector3d();
                    double radius = 0.0;
                    Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetCircularEdgeDefinition(edge, ref ptCenter, ref pNormal, ref radius);
                    ptCircle = ptCenter;
                    // If a matching circle comes after another one, ptCircle already holds the
                    // earlier centre, but the false result tells the caller not to use it.
                    if (cyl.origin.isEqualTo(ptCenter, Tol.defaultTol))
                        return false;
                }
            }

            // True only when at least one circular edge was found and none was centred on the
            // cylinder origin.
            return ptCircle.HasValue;
        }

        /// <summary>
        /// Returns the first TransformationCommandState in mCommandStates, or null; callers rely on
        /// CreateCommandStates having added one.
        /// </summary>
        private TransformationCommandState GetTransformationCommandState()
        {
            foreach (FreewayCommandState pCmdState in this.mCommandStates)
            {
                if (pCmdState is TransformationCommandState)
                {
                    return pCmdState as TransformationCommandState;
                }
            }
            return null;
        }


        /// <summary>
        /// Removes every tracked adorner from the document and clears the tracking lists, including
        /// the mirror-edge and G2 lists the query handler reads.
        /// </summary>
        void RemoveAllEdgeAdorners()
        {
            mAdorners.ForEach(adr => { Document.Adorners.Remove(adr); });
            mAdorners.Clear();
            mG2Edges.Clear();
            mMirrorEdges.Clear();
        }

        /// <summary>
        /// An adorner counts as a mirror adorner when the edge it highlights is in mMirrorEdges.
        /// </summary>
        private bool IsMirrorEdgeAdorner(Adorner adr)
        {
            return mMirrorEdges.Contains(adr.AdornedObject.Object as Edge);
        }

        /// <summary>
        /// Adorners are removed from the document and from mAdorners before mMirrorEdges is
        /// cleared, because the predicate that picks them reads mMirrorEdges.
        /// </summary>
        private void RemoveAllMirrorEdgeAdorners()
        {
            mAdorners.ForEach(adr =>
            {
                if (IsMirrorEdgeAdorner(adr))
                    Document.Adorners.Remove(adr);
            });
            mAdorners.RemoveAll(IsMirrorEdgeAdorner);
            mMirrorEdges.Clear();
        }

        /// <summary>
        /// Adds highlights for the mirror images of every selected edge. It does nothing without
        /// symmetry or an edge request, and it stops, skipping the redraw, at the first selected
        /// object that has no edge info.
        /// </summary>
        private void CreateAllMirrorEdgeAdorners()
        {
            if (!mbRespectSymmetry || mMoveEdgeRequest == null)
                return;

            FreewayDocument pActiveDoc = Application.ActiveDocument as FreewayDocument;
            SelectionCommandState selectState = GetSelectionCommandState();
            SelectionSet selectionSet = selectState.GetSelectionSet();
            foreach (PathedObject poSel in selectionSet)
            {
                SelectedEdgeInformation selectedEdgeInformation = selectState.GetSelectedEntityInfo(poSel) as SelectedEdgeInformation;
                if (selectedEdgeInformation == null)
                    return;

                HashSet<FITag.TagIdType> mirrorEdgeIds = new HashSet<FITag.TagIdType>();
                mMoveEdgeRequest.GetMirrorEdges(selectedEdgeInformation.mBody as FreewayBody, selectedEdgeInformation.mEdgeId, ref mirrorEdgeIds);
                if (mirrorEdgeIds.Count > 0)
                {
                    foreach (FITag.TagIdType mirrorEdgeId in mirrorEdgeIds)
                    {
                        Edge mirrorEdge = pActiveDoc.GetEntityFromTag(mirrorEdgeId) as Edge;
                        // The mirror edge's path is the selected edge's path with the last entry
                        // swapped, so it sits in the same occurrence.
                        PathedObject mirrorEdgePath = new PathedObject(poSel);
                        mirrorEdgePath.Pop();
                        mirrorEdgePath.Push(mirrorEdge);
                        // Mirror edges that are themselves selected get no extra highlight.
                        if (!pActiveDoc.SelectionSet.Contains(mirrorEdgePath))
                        {
                            FreewayLineHighlightAdorner adorner = new FreewayLineHighlightAdorner(mirrorEdgePath, HighlightAdornerStyles.Highlight);
                            pActiveDoc.Adorners.Add(adorner);
                            mAdorners.Add(adorner);
                            mMirrorEdges.Add(mirrorEdge);
                        }
                    }
                }
            }
            Application.ActiveDocument.Draw();
        }

        /// <summary>
        /// Highlights the mirror images of one newly selected edge when symmetry is on and an edge
        /// request exists; the document is redrawn only if mirror edges were found.
        /// </summary>
        private void CreateEdgeAdorners(PathedObject pObj)
        {
            SelectionCommandState selectState = GetSelectionCommandState();
            SelectedEdgeInformation selectedEdgeInformation = selectState.GetSelectedEntityInfo(pObj) as SelectedEdgeInformation;
            if (selectedEdgeInformation == null)
                return;

            FreewayDocument pActiveDoc = Application.ActiveDocument as FreewayDocument;
            if (mbRespectSymmetry && mMoveEdgeRequest != null)
            {
                HashSet<FITag.TagIdType> mirrorEdgeIds = new HashSet<FITag.TagIdType>();
                mMoveEdgeRequest.GetMirrorEdges(selectedEdgeInformation.mBody as FreewayBody, selectedEdgeInformation.mEdgeId, ref mirrorEdgeIds);
                if (mirrorEdgeIds.Count > 0)
                {
                    foreach (FITag.TagIdType mirrorEdgeId in mirrorEdgeIds)
                    {
                        Edge mirrorEdge = pActiveDoc.GetEntityFromTag(mirrorEdgeId) as Edge;
                        PathedObject mirrorEdgePath = new PathedObject(pObj);
                        mirrorEdgePath.Pop();
                        mirrorEdgePath.Push(mirrorEdge);
                        if (!pActiveDoc.SelectionSet.Contains(mirrorEdgePath))
                        {
                            FreewayLineHighlightAdorner adorner = new FreewayLineHighlightAdorner(mirrorEdgePath, HighlightAdornerStyles.Highlight);
                            pActiveDoc.Adorners.Add(adorner);
                            mAdorners.Add(adorner);
                            mMirrorEdges.Add(mirrorEdge);
                        }
                    }
                    Application.ActiveDocument.Draw();
                }
            }
        }

        #endregion

        #region IContextPageDisplayer Members

        /// <summary>
        /// Fixed plug-in name and resource-based page title used for this command's context page.
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        public string ContextPageName
        {
            get { return BodyModificationCommandsRes.IDS_MOVE_CONTEXTPAGE_NAME; }
        }
        #endregion

        #region IImplementsInteractiveEntitySnap Members

        /// <summary>
        /// Picks where snap targets come from for the active triad component. A selection of faces
        /// or work planes without instances, axes, bodies or points snaps to geometry. Otherwise a
        /// single instance or body snaps to components for axis, rotation and origin drags, a
        /// single work point snaps to geometry for axis drags, and a single edge to components for
        /// the origin drag; anything else gives NONE.
        /// </summary>
        public FreewayInteractiveEntityInferenceEvaluator.InferenceSource InteractiveEntitySnap_GetSourceProvider(string forModifierComponent)
        {
            // Edges, sketches and mesh bodies do not affect this first test.
            if (mActiveFaces.Count >0 || mActiveWorkPlanes.Count > 0)
            {
                if (mActiveInstances.Count == 0 && mActiveWorkAxes.Count == 0 && mActiveBodies.Count==0 && mActiveWorkPoints.Count ==0)
                  return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.GEOMETRY;
            }

            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;

            //Allow selection of instances .. also bodies as we always remove .. visible objects rather than their owning parent
            if (forModifierComponent == ModifierIdentification.FreewayTriadAxisXId ||
                forModifierComponent == ModifierIdentification.FreewayTriadAxisYId ||
                forModifierComponent == ModifierIdentification.FreewayTriadAxisZId
                )
            {
              // Only single selections are mapped here; with more than one selected object these
              // branches return nothing and NONE is the result.
              if(pFSSet.Count == 1)
                {
                   if (pFSSet[0].Object is ComponentInstance ||
                       pFSSet[0].Object is Body)
                   return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.COMPONENT;
                  else if (pFSSet[0].Object is WorkPoint)
                   return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.GEOMETRY;
                }
            }

            //Allow selection of instances .. also bodies as we always remove .. visible objects rather than their owning parent
             if (forModifierComponent == ModifierIdentification.FreewayTriadRotationXId ||
                 forModifierComponent == ModifierIdentification.FreewayTriadRotationYId ||
                 forModifierComponent == ModifierIdentification.FreewayTriadRotationZId
                )
            {
              if(pFSSet.Count == 1)
                {
                   if (pFSSet[0].Object is ComponentInstance ||
                       pFSSet[0].Object is Body)
                   return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.COMPONENT;
                }
            }

             //Allow selection of instances .. also bodies as we always remove .. visible objects rather than their owning parent
             if (forModifierComponent == ModifierIdentification.FreewayTriadOriginId)
             {
                 if (pFSSet.Count == 1)
                 {
                     if (pFSSet[0].Object is ComponentInstance ||
                         pFSSet[0].Object is Body || 
                         pFSSet[0].Object is Edge )
                         return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.COMPONENT;
                 }
             }

            // NONE is also the result for plane drags and for any component not named above.
            return FreewayInteractiveEntityInferenceEvaluator.InferenceSource.NONE;
        }

        /// <summary>
        /// Rejects a snap to anything already selected. A face is also rejected when its body is
        /// selected as a whole body, or when it lies inside a selected component instance, since it
        /// would move with the object being snapped.
        /// </summary>
        public bool InteractiveEntitySnap_IsValidSelection(CommandFramework.SnappedSelection sel)
        {
            SelectionCommandState selectState = GetSelectionCommandState();
            FreewaySelectionSet pFSSet = selectState.GetSelectionSet() as FreewaySelectionSet;
            if (pFSSet.Contains(sel.PathedObject ) == true)
                return false;

            // Bug 1008086.
            if( sel.PathedObject != null && sel.PathedObject.Object is FreewayFace )
            {
                // Get body to which we selected face is attached to.              
                FreewayFace pFace = sel.PathedObject.Object as FreewayFace;
                // The face's body id is found from the face tag so that it can be compared with
                // each selected body's provider id.
                FreewayProviderInformationForFace pInfo = pFace.ProviderInformation as FreewayProviderInformationForFace;
                FITag.TagIdType idBody = FIBodyUtil.FIBodyUtility.GetBodyFromFace( pInfo.mFaceID );

                FreewayOccurrencePath pOccPath = new FreewayOccurrencePath( sel.PathedObject );
                List<ComponentInstance> pCompList = pOccPath.AllInstances();

                // Stops at the first selected body or instance that conflicts; other selected
                // kinds are ignored.
                foreach( PathedObject poSel in pFSSet )
                {
                    Object userData = poSel.Object;

                    // If the object is a Body
                    if( userData is FreewayBody )
                    {
                        // Find its body id.
                        FreewayBody pFreewayBody = userData as FreewayBody;
                        FreewayProviderInformationForBody pProvid = pFreewayBody.ProviderInformation as FreewayProviderInformationForBody;

                        // If arg body is same as the body selected, return FALSE.
                        if( idBody == pProvid.mBodyID )
                        {
                            return false;
                        }
                    }
                    // If the object is a FreewayComponentInstance
                    else if( userData is FreewayComponentInstance )
                    {
                        // Find its occurrence path.
                        ComponentInstance pFWCompInst = userData as ComponentInstance;

                        // If the selected object is part of an already selection assembly, return FALSE.
                        if( pCompList.Contains( pFWCompInst ) )
                        {
                            // A selected instance anywhere on the face's occurrence path means the
                            // face moves with it.
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        #endregion


        #region Boolean Move

        /// <summary>
        /// Copy source Face in target Body
        /// Delete source Face
        /// Create Loft ( in newly copied Face - target )
        /// </summary>
        private bool ExecuteMoveInnerFaceRequest(FITag.TagIdType sourceFaceId, FreewayBody sourceBody,
                                                 Boolean preview, ref FreewayStatus status)
        {
            // Moves an inner face: copies the face into a new body, deletes the original face so
            // its coplanar neighbours merge, moves the copy by the relative matrix, lofts between
            // the copy and the merged face as a union into the face's body, then deletes the copy.
            // Each request is sent in order, and the first failing status returns false, leaving
            // earlier steps applied.
            FreewayDocument pActiveDoc = Application.ActiveDocument as FreewayDocument;
            Matrix3d xMat = GetTransformationCommandState().RelativeMovementTransformation;

            FreewayProviderInformationForBody prov = sourceBody.ProviderInformation as FreewayProviderInformationForBody;
            FITag.TagIdType sourceBodyId = prov.mBodyID;

            // Loft profiles are the copied face first and the merged face second.
            List<FITag.TagIdType> facesToLoft = new List<FITag.TagIdType>();

            //Create Default group if not there yet.

            FreewaySurfaceGroups surfGroup = mActiveComponent.FreewaySurfaceGroups;
            // When the component has no default surface group, a temporary one is created here and
            // deleted at the end; group stays null when one already existed.
            FreewaySurfaceGroup group = null;
            if (surfGroup.GetDefaultGroup() == null)
            {
              Autodesk.Catalyst.Components.Core.Utility.PathedObject pSgroupObj = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(surfGroup);
              Autodesk.Catalyst.Freeway.Components.ComponentRequests.NewGroupRequest gcreate = new Autodesk.Catalyst.Freeway.Components.ComponentRequests.NewGroupRequest(pActiveDoc, pSgroupObj);
              gcreate.Preview = preview;
              pActiveDoc.ProcessChangeRequest(gcreate, ref status);

              group = gcreate.NewGroup;
            }


            // The copy request gets the source body id, body and face id in its constructor and
            // again through its setters.
            this.mCpyFaceReq = new FICopyFaceRequest(pActiveDoc, this.mActiveComponent, sourceBodyId, sourceFaceId, sourceBody, preview);
            mCpyFaceReq.SetSourceBodyID(sourceBodyId);
            mCpyFaceReq.SetSourceBody(sourceBody);
            mCpyFaceReq.SetSourceFaceID(sourceFaceId);
            this.mCpyFaceReq.Preview = preview;
            pActiveDoc.ProcessChangeRequest(mCpyFaceReq, ref status);
            // The copy's ids are read back after success; the copied face is the first loft
            // profile.
            if (!status.IsOK()) return false;

            FITag.TagIdType copiedBodyId = mCpyFaceReq.GetCopiedBodyId();
            FITag.TagIdType copiedFaceId = mCpyFaceReq.GetCopiedFaceId();
            facesToLoft.Add(copiedFaceId);

            // Coplanar neighbours must be collected before the source face is deleted, because
            // afterwards only the merged result is left to find.
            List<FITag.TagIdType> adjacentPlanarFaces = new List<FITag.TagIdType>();
            Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetCopanarFacesFromFace(sourceFaceId, ref adjacentPlanarFaces);

            this.mDeleteFaceRequest = new FIDeleteFacesRequest(pActiveDoc, this.mActiveComponent);
            mDeleteFaceRequest.AddFace(sourceBodyId, sourceBody, sourceFaceId);
            this.mDeleteFaceRequest.Preview = preview;
            pActiveDoc.ProcessChangeRequest(mDeleteFaceRequest, ref status);
            if (!status.IsOK()) return false;

            // Face ids of the source body after the delete, searched for the first remaining
            // neighbour id.
            List<FITag.TagIdType> allFaces = new List<FITag.TagIdType>();
            FIBodyUtil.FIBodyUtility.GetFacesFromBody(sourceBodyId, ref allFaces);

            // Can be null when no neighbour id is still present; it is added to the profile list
            // all the same.
            FITag.TagIdType mergedFace = GetMergedFace(adjacentPlanarFaces, allFaces);
            facesToLoft.Add(mergedFace);

            // PopulateLoftProfiles clears mProfilesForLoft and returns a new list, which is then
            // stored back in the field.
            mProfilesForLoft = PopulateLoftProfiles(facesToLoft);
            List< FreewayBody > pBodies = new List< FreewayBody >();
          
            pBodies.Add( (FreewayBody)this.mActiveComponent.GetBodyFromTag(copiedBodyId) );

            // Only the copied body is moved, with the current relative matrix and the stored
            // occurrence paths.
            mTransformBodyRequest = new FIMoveBodyRequest(pActiveDoc, this.mActiveComponent, pBodies
                                                           , xMat, preview);
            mTransformBodyRequest.SetOccurrencePaths(mActiveOccPaths);
            mTransformBodyRequest.SetTransformationMatrix(xMat);
            mTransformBodyRequest.Preview = preview;
            pActiveDoc.ProcessChangeRequest(mTransformBodyRequest, ref status);
            if (!status.IsOK()) return false;

            // The loft request is kept once created and reset before each use; CommitStepChanges
            // nulls it.
            if (mLoftRequest == null)
            {
                mLoftRequest = new FILoftRequest(pActiveDoc, this.mActiveComponent, preview);
            }
            mLoftRequest.ResetAllParameters();
            mLoftRequest.SetProfiles(mProfilesForLoft);
            mLoftRequest.SetClosedLoft(false);
            this.mLoftRequest.Preview = preview;

            // Target settings are applied after the profiles and before the request is processed.
            SetBaseParamForLoftReq();

            pActiveDoc.ProcessChangeRequest(mLoftRequest, ref status);
            if (!status.IsOK()) return false;

            // The copied body served only as a loft profile and is deleted once the loft has
            // succeeded.
            this.mDeleteBodyRequest = new FIDeleteBodyRequest(pActiveDoc, this.mActiveComponent);
            mDeleteBodyRequest.AddBody(copiedBodyId, (FreewayBody)this.mActiveComponent.GetBodyFromTag(copiedBodyId));
            this.mDeleteBodyRequest.Preview = preview;
            pActiveDoc.ProcessChangeRequest(mDeleteBodyRequest, ref status);
            if (!status.IsOK()) return false;

            // Only a group this call created is deleted; its status is not checked, and true is
            // returned regardless.
            if (group != null)
            {
              FIDeleteGroupRequest deleteRequest = new FIDeleteGroupRequest(pActiveDoc, group.FreewayComponent, group);
              deleteRequest.Preview = preview;
              pActiveDoc.ProcessChangeRequest(deleteRequest, ref status);
            }

            return true;
        }

        private void SetBaseParamForLoftReq()
        {
            ModelSheet3D pActiveSheet = this.Document.ActiveSheet as ModelSheet3D;
            FreewaySheet3D pActiveSheet3D = pActiveSheet as FreewaySheet3D;

            //Set OccPath based on instances picked or default to world component
            FreewayOccurrencePath pMultiOccPath = pActiveSheet3D.Freeway3DCreationContext.ActiveOccurrencePath;

            // Tool owner and union target both use the sheet's active occurrence path, and the
            // target body is the first selected face's body, so new material joins the body the
            // face came from.
            mLoftRequest.SetToolBodyOwnerCI(pMultiOccPath);
            mLoftRequest.SetBooleanOption(0); //union
            mLoftRequest.SetCreatingNewBody(false);
            mLoftRequest.SetUnionTarget(pMultiOccPath,mActiveFaceBodies[0],true);
        }
        /// <summary>
        /// True when the face has at least one coplanar face, which is what ProcessSelectionChange
        /// uses to route a single face to the inner-face move.
        /// </summary>
        private bool IsInnerFace(FITag.TagIdType sourceFaceId)
        {
            List<FITag.TagIdType> co_PlanarFaces = new List<FITag.TagIdType>();
            Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetCopanarFacesFromFace(sourceFaceId, ref co_PlanarFaces);
            if (co_PlanarFaces.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Get merged face by comparing two faces
        /// </summary>
        private FITag.TagIdType GetMergedFace(List<FITag.TagIdType> adjFaces, List<FITag.TagIdType> allFaces)
        {
            // Returns the first id in adjFaces order that the tag comparer finds in allFaces, or
            // null. Example: neighbours [f3, f7] and body faces [f1, f7, f9] give f7.
            FITag.TagIdTypeComparer comparer = new FITag.TagIdTypeComparer();
            foreach (FITag.TagIdType faceId1 in adjFaces)
            {
                foreach (FITag.TagIdType faceId2 in allFaces)
                {
                    if (comparer.Equals(faceId1, faceId2))
                        return faceId2;
                }
            }

            return null;
        }

        private List<LoftProfile> PopulateLoftProfiles(List<FITag.TagIdType> faces)
        {
            // Clears the field, but the profiles go into a new list that the caller stores.
            mProfilesForLoft.Clear();
            List<LoftProfile> profilesForLoft = new List<LoftProfile>();

            foreach (FITag.TagIdType faceID in faces)
            {
                List<Face> faceList = new List<Face>();
                List<FITag.TagIdType> idFaceList = new List<FITag.TagIdType>();
                List<SketchCurve> sketchCurveList = new List<SketchCurve>();
                List<Body> sheetBodyList = new List<Body>();
                List<FITag.TagIdType> idBodyList = new List<FITag.TagIdType>();
                List<Matrix3d> TranslationList = new List<Matrix3d>();
                Point3d pointOnProfile = new Point3d();
                Matrix3d mTrans = Matrix3d.Identity;

                // Each face id is resolved through the active component and gets its own profile
                // holding that face, its body and body id, and an identity transform.
                Face face = mActiveComponent.GetFaceFromId(faceID);
                faceList.Add((Face)face);
                idFaceList.Add(faceID);
                Body body = face.Payload.Body;
                FreewayProviderInformationForBody bodyProvInfo = body.ProviderInformation as FreewayProviderInformationForBody;
                sheetBodyList.Add(body); idBodyList.Add(bodyProvInfo.mBodyID);
                TranslationList.Add(mTrans);

                // Every profile uses the first stored occurrence path and a default point; the
                // numeric and boolean arguments are passed as they stand.
                LoftProfile loftProfile = new LoftProfile(faceList, idFaceList, pointOnProfile, sketchCurveList, sheetBodyList
                    , idBodyList, TranslationList, 0, 0, 0, false, mActiveOccPaths[0]);

                profilesForLoft.Add(loftProfile);
            }
            return profilesForLoft;
        }

        #endregion
    }
}
