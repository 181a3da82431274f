/*
 * Runs the step-by-step assignment of form symmetry to a freeform body. The user first picks a
 * body, but only when the document holds more than one component or body. Next comes a mirror
 * plane, then edges or faces to mark as twin, self-symmetric or on-plane. Each pick becomes
 * request data on one shared FIFormSymmetryRequest, which ExecuteRequest commits and follows by
 * rebuilding the body, modifiers and edge highlighting. Handlers move between steps by setting
 * mLastStateId and the mIsInitializing or mIsRequesting flags, then calling
 * CancelCurrentSequentialState; OnCmdStateSequenceManagerEvent reads those fields to choose the
 * next state. Undo and redo reload the body recorded in a FormSymmetryTransaction and restart the
 * sequence.
 */
using Autodesk.Catalyst.Components.Adorners;
using Adorners = Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.ComponentRequests;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Framework = Autodesk.Catalyst.Components.Framework;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Sequential interactor for Form Symmetry command.
    /// </summary>
    public class FreewayFormSymmetryCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer, ISequentialCommandInteractor
    {
        /// <summary>
        /// Unique identifiers given to the command states in CreateCommandStates. Event handlers
        /// compare them with sender.UniqueIdentifier and with mLastStateId to tell which state
        /// raised an event and which one the sequence should return to.
        /// </summary>
        private const string IDS_FORM_SYMMETRY_PLANE_SEL_STATE = "SymmetryPlaneSelCmdState";
        private const string IDS_FORM_SYMMETRY_EDGE_PLANE_SEL_STATE = "EdgePlaneSelCmdState";
        private const string IDS_FORM_SYMMETRY_TWIN_EDGE_SEL_STATE = "SymmetricTwinEdgeSelCmdState";
        private const string IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE = "SelfSymmetricEdgeSelCmdState";
        private const string IDS_FORM_SYMMETRY_FORCE_OPTION_STATE = "ForceSymmetryOptionCmdState";
        private const string IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE = "AssignEdgeSymmetryCmdState";
        private const string IDS_FORM_SYMMETRY_SELECT_BODY_STATE = "SelectBodySymmetryCmdState";

        /// <summary>
        /// Identifier of the state the sequence should go back to. Handlers write it just before
        /// CancelCurrentSequentialState, and OnCmdStateSequenceManagerEvent and the Resumed handler
        /// read it to choose or skip a state.
        /// </summary>
        private string mLastStateId;
        /// <summary>
        /// The one request object for the whole command. SetBody creates it lazily, it carries the
        /// pending request data into ExecuteRequest, and OnCleanUpRequests disposes its curve net
        /// controller and sets it to null. That is why several handlers check it for null before
        /// use.
        /// </summary>
        private FIFormSymmetryRequest mFormSymmetryRequest;
        /// <summary>
        /// Scene graphics for the current mirror plane. They are always cleared and set to null
        /// before new ones are built, so at most one set is on screen.
        /// </summary>
        private MirrorPlaneGraphics mPlaneGraphics;
        /// <summary>
        /// Bounded plane taken from the stored mirror plane or from a picked entity.
        /// ShowPlaneNodeGraphics draws nothing while this is null, and resuming plane selection
        /// sets it back to null.
        /// </summary>
        private BoundedPlane mSymPlane;
        /// <summary>
        /// Gate read by ValidateInputsForRequest. It becomes true once detection has run or a pick
        /// has produced request data. It returns to false while a twin pair has only its first edge
        /// picked.
        /// </summary>
        private bool mReady;
        /// <summary>
        /// Raised only for the duration of CancelCurrentSequentialState calls made from this
        /// interactor's own selection and resume handlers.
        /// </summary>
        private bool mIsCancelling;
        /// <summary>
        /// While true, OnCmdStateSequenceManagerEvent sends the sequence to the assign symmetry
        /// state, ahead of every other rule. It is set only around CancelCurrentSequentialState
        /// calls.
        /// </summary>
        private bool mIsRequesting;
        /// <summary>
        /// True throughout OnEnd. Any ExecuteRequest run in that window processes the change
        /// request and then returns without rebuilding body state or moving between states.
        /// </summary>
        private bool mIsEnding;
        /// <summary>
        /// Set by OnCancel and cleared at the end of OnEnd. While it is set, the single-transaction
        /// undo/redo handler ignores events.
        /// </summary>
        private bool mCancelling;
        /// <summary>
        /// Component that owns the edit body. GetPathedObjectFromEdge uses it to find the
        /// occurrence path for adorners, and OnComponentSelected replaces it when the user picks
        /// another body or instance.
        /// </summary>
        private FreewayComponent mActiveComponent;
        /// <summary>
        /// Work plane picked as the mirror source, with its pathed object below. After a successful
        /// non-preview commit, ExecuteRequest toggles the visibility of a work plane that is not
        /// fixed and then forgets the path.
        /// </summary>
        private FreewayWorkPlane mSelectedWorkPlane;
        private PathedObject mSelectedWPPathObj;
        /// <summary>
        /// True until the first sequence event after a (re)start has chosen the starting state.
        /// StartBodyOperation, OnBegin and ResetStatesFromUndoRedo set it back to true.
        /// </summary>
        private bool mIsInitializing = true;
        /// <summary>
        /// Tags of edges that detection classed as twin, self-symmetric or on-plane.
        /// IsEdgeSelectable refuses these tags, so edges that already have symmetry cannot be
        /// assigned again.
        /// </summary>
        private List<TagIdType> mSymmetricEdges = new List<TagIdType>();
        /// <summary>
        /// Transform of the edit body's component into model space. It is passed to the plane
        /// selection state and to MirrorPlaneGraphics so candidate planes and the mirror plane line
        /// up with the placed instance.
        /// </summary>
        private Matrix3d mXformMat = Matrix3d.Identity;

        /// <summary>
        /// Create a new instance of the FreewayFormSymmetryCommandInteractor type.
        /// </summary>
        /// <param name="application">Pointer to the application</param>
        /// <param name="document">The document</param>
        /// <param name="command">The command calling the interactor</param>
        public FreewayFormSymmetryCommandInteractor( Framework.Objects.Application application, FreewayDocument document, Framework.Objects.Command command )
            : base( application, document, command )
        {
            // Nothing may be committed until detection or a pick marks the interactor ready.
            mReady = false;
        }

        /// <summary>
        /// Handles the command state sequence manager event (repeat active state, go to a specific state etc.)
        /// </summary>
        /// <param name="context">The command state sequence manager event arguments</param>
        public void OnCmdStateSequenceManagerEvent( CmdStateSequenceManagerEventArgs context )
        {
            // The first event after a start chooses the opening state. If the request already
            // holds a mirror plane, the sequence goes to assign symmetry; if the last state was
            // body selection, it goes there; otherwise it goes to plane selection. Example: a body
            // that already has symmetry reopens directly in assign symmetry.
            if ( mIsInitializing )
            {
                if ( mFormSymmetryRequest != null && mFormSymmetryRequest.HasMirrorPlane() )
                {
                    context.OverrideNextSeqCmdState( GetAssignSymmetryState() ); // Activate this state upon first invocation of the command.
                }
                else
                {
                    if ( mLastStateId == IDS_FORM_SYMMETRY_SELECT_BODY_STATE )
                    {
                        context.OverrideNextSeqCmdState( GetSelectBodyState() );
                    }
                    else
                    {
                        context.OverrideNextSeqCmdState( GetPlaneSelectionState() );
                    }
                }
                mIsInitializing = false; // first state is now set.
            }
            else
            {
                // Later events leave the manager's own choice alone unless a rule below applies.
                // mIsRequesting forces assign symmetry, and the checks after it send the sequence
                // back to the state recorded in mLastStateId when that state is not already
                // current.
                if ( mIsRequesting )
                {
                    context.OverrideNextSeqCmdState( GetAssignSymmetryState() );
                }
                else
                {
                    // Example: plane selection was resumed and recorded in mLastStateId, then the
                    // manager tries to move on. This override keeps the user in plane selection
                    // until a plane is committed.
                    if ( context.CurrentCommandState != GetPlaneSelectionState() && mLastStateId == IDS_FORM_SYMMETRY_PLANE_SEL_STATE )
                    {
                        context.OverrideNextSeqCmdState( GetPlaneSelectionState() );
                    }
                    else
                    {
                        if ( mLastStateId == IDS_FORM_SYMMETRY_SELECT_BODY_STATE )
                        {
                            context.OverrideNextSeqCmdState( GetSelectBodyState() );
                        }
                        else
                        {
                            // When assign symmetry was the last recorded state but another state
                            // is current, for instance after the selection pill cancels, the
                            // sequence goes back to assign symmetry. Otherwise the manager's next
                            // state is kept.
                            if ( context.CurrentCommandState != GetAssignSymmetryState() && mLastStateId == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
                            {
                                context.OverrideNextSeqCmdState( GetAssignSymmetryState() ); // Activate the assign symmetry state after pill cancel (if applicable)
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns one criterion that accepts edges. It is used when the command is invoked from an
        /// existing selection.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            var criteria = new List<SelectionStateInfo>();

            SelectionCommandState.SelectionCmdStateFilter filtersFilter = SelectionCommandState.SelectionCmdStateFilter.Edge;

            criteria.Add( new SelectionStateInfo( filtersFilter, true ) );

            return criteria;
        }


        /// <summary>
        /// Creates command states that are native to this interactor.
        /// </summary>
        protected override void CreateCommandStates()
        {
            // Plane selection accepts faces, edges, vertices, planar faces and work planes, so
            // that a mirror plane can come from any of them. OnPlaneSelected decides which kind of
            // plane data each pick produces.
            PlaneSelectionCommandState planeSelState = new PlaneSelectionCommandState( Application, this );
            planeSelState.SetSelectionCmdStateFilter( SelectionCommandState.SelectionCmdStateFilter.Face |
                                                      SelectionCommandState.SelectionCmdStateFilter.Edge |
                                                      SelectionCommandState.SelectionCmdStateFilter.Vertex |
                                                      SelectionCommandState.SelectionCmdStateFilter.PlanarFace |
                                                      SelectionCommandState.SelectionCmdStateFilter.WorkPlane |
                                                      SelectionCommandState.SelectionCmdStateFilter.WorkPlane |
                                                      SelectionCommandState.SelectionCmdStateFilter.Face );
            planeSelState.UniqueIdentifier = IDS_FORM_SYMMETRY_PLANE_SEL_STATE;
            planeSelState.SetSelectionCmdStateBodyTypeFilter( SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any );
            planeSelState.ControlText = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_PLANE_SEL_STATE;
            planeSelState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_PLANE_SEL_GROUP_NAME;
            // Multiple selection is on, but OnPlaneSelected reads only the first item and then
            // clears the set.
            planeSelState.MultiSelection = true;
            planeSelState.DefaultActive = false;
            planeSelState.ValidForSelectionPill = true;
            planeSelState.ValidForAutoSelect = false;
            planeSelState.HasRibbonRepresentation = true;
            planeSelState.GlyphText = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_PLANE_SEL_STATE;
            planeSelState.Prompt = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_EDGE_PLANE_SEL_PROMPT;
            planeSelState.ValidSelectionEssentialForCmdPreview = false;

            planeSelState.IconDisabled = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Plane_Disabled,
                                                                             FreewayResource.Select_Plane_Disabled.Size );
            planeSelState.IconSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Plane_Selected,
                                                                              FreewayResource.Select_Plane_Selected.Size );
            planeSelState.IconUnSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Plane_Unselected,
                                                                                FreewayResource.Select_Plane_Unselected.Size );

            AddCommandState( planeSelState );

            // Assign symmetry accepts edges only, with multiple selection so that two edges can
            // form a twin pair. The option state decides how the picks are read.
            ResumeAlwaysSelectionCommandState assignSymmetrySelState = new ResumeAlwaysSelectionCommandState( Application, this, "Assign Symmetry", true );
            assignSymmetrySelState.SetSelectionCmdStateBodyTypeFilter( SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any );
            assignSymmetrySelState.SetSelectionCmdStateFilter( SelectionCommandState.SelectionCmdStateFilter.Edge );
            assignSymmetrySelState.UniqueIdentifier = IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE;
            assignSymmetrySelState.MultiSelection = true;
            assignSymmetrySelState.DefaultActive = false;
            assignSymmetrySelState.ControlText = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE;
            assignSymmetrySelState.GlyphText = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE;
            assignSymmetrySelState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_GROUP_NAME;
            assignSymmetrySelState.HasRibbonRepresentation = true;
            assignSymmetrySelState.ValidSelectionEssentialForCmdPreview = false;
            assignSymmetrySelState.ValidForSelectionPill = true;
            assignSymmetrySelState.ValidForAutoSelect = false;
            assignSymmetrySelState.Prompt = BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SEL_PROMPT;

            assignSymmetrySelState.IconDisabled = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Edge_Disabled,
                                                                                      FreewayResource.Select_Edge_Disabled.Size );
            assignSymmetrySelState.IconSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Edge_Selected,
                                                                                       FreewayResource.Select_Edge_Selected.Size );
            assignSymmetrySelState.IconUnSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Edge_Unselected,
                                                                                         FreewayResource.Select_Edge_Unselected.Size );

            AddCommandState( assignSymmetrySelState );

            // Body selection accepts component instances and bodies. The preselection handler
            // refuses anything else, and OnComponentSelected resolves the pick to a component.
            ResumeAlwaysSelectionCommandState selectBodyState = new ResumeAlwaysSelectionCommandState( Application, this, "Select Body", true );            
            selectBodyState.SetSelectionCmdStateFilter( SelectionCommandState.SelectionCmdStateFilter.ComponentInstance | SelectionCommandState.SelectionCmdStateFilter.ComponentInstance | SelectionCommandState.SelectionCmdStateFilter.Body );
            selectBodyState.SetSelectionCmdStateBodyTypeFilter( SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any );
            selectBodyState.UniqueIdentifier = IDS_FORM_SYMMETRY_SELECT_BODY_STATE;
            selectBodyState.MultiSelection = true;
            selectBodyState.DefaultActive = false;
            selectBodyState.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_LABEL;
            selectBodyState.GlyphText = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_SELECT_PROMPT;
            selectBodyState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_LABEL;
            selectBodyState.HasRibbonRepresentation = true;
            selectBodyState.ValidSelectionEssentialForCmdPreview = false;
            selectBodyState.ValidForSelectionPill = true;
            selectBodyState.ValidForAutoSelect = false;
            selectBodyState.Prompt = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_SELECT_PROMPT;

            selectBodyState.IconDisabled = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Body_Disabled,
                                                                               FreewayResource.Select_Body_Disabled.Size );
            selectBodyState.IconSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Body_Selected,
                                                                                FreewayResource.Select_Body_Selected.Size );
            selectBodyState.IconUnSatisfied = ImageCacheManager.GetImageFromIcon( FreewayResource.Select_Body_Unselected,
                                                                                  FreewayResource.Select_Body_Unselected.Size );

            AddCommandState( selectBodyState );

            // The option state holds three choices: self-symmetric, twin and on-plane.
            // Self-symmetric is the default through both the flag on its AddCommandStateOption
            // call and SelectedOption. The selected option decides which handler SelectionHandler
            // calls and which preselection rules apply.
            GlyphableOptionCommandState optionState = new GlyphableOptionCommandState( Application, this, true );            
            optionState.ControlText = Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SYMMETRY_OPTION_STATE;
            optionState.UniqueIdentifier = IDS_FORM_SYMMETRY_FORCE_OPTION_STATE;
            optionState.AddCommandStateOption( Statics.GlyphMenuStruct( Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE, GlyphPositionEnum.RightCenter ), true );
            optionState.AddCommandStateOption( Statics.GlyphMenuStruct( Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_TWIN_EDGE_SEL_STATE, GlyphPositionEnum.RightCenter ) );

            optionState.AddCommandStateOption( Statics.GlyphMenuStruct( Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_EDGE_ONPLANE_SEL_STATE, GlyphPositionEnum.RightCenter ) );
            
            optionState.FirePreOptionChange = true;
            optionState.IsGlyphNeeded = true;
            // The post-increment places this glyph at the current U index and moves the shared
            // index on, so the next glyph placed through it takes the following slot.
            optionState.SetGlyphPlacementIndex( mGlyphPlacementIndexU++, mGlyphPlacementIndexV,
                                                mGlyphInitOffsetU, mGlyphInitOffsetV );
            optionState.GlyphPositionType = Glyph.GlyphPositionTypeEnum.ScreenLocked;
            optionState.SetUIType( UIRepEnum.RIBBONBUTTONS );
            optionState.SelectedOption = Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE;
            optionState.CreateGlyph();
            
            AddCommandState( optionState );
        }

        /// <summary>
        /// Clears the cached symmetric edges and fill adorners before re-enabling plane selection.
        /// It then loads the candidate planes into the state's modifier.
        /// </summary>
        private void EnablePlaneSelection()
        {        
            ResetNetworkStyle();
            GetPlaneSelectionState().Enable = true;

            ActivatePlaneSelectionModifier();
        }

        /// <summary>
        /// Deactivates plane selection and always removes its plane handles. Symmetry detection is
        /// rebuilt only when buildNetwork is true, the request has a mirror plane and a body is
        /// being edited.
        /// </summary>
        private void DisablePlaneSelection(bool buildNetwork)
        {
            GetPlaneSelectionState().DeactivateCommandState( true );

            if ( mFormSymmetryRequest.HasMirrorPlane() && mEditBody != null )
            {
                if ( buildNetwork )
                {
                    ShowSymmetryDetection();
                }
            }

            PlaneSelectionCommandState planeState = GetPlaneSelectionState();

            if (planeState != null)
            {
                planeState.RemoveAllPlaneHandles(true);
            }
        }

        /// <summary>
        /// Activates the option state and shows its glyph, or deactivates it. Either way the
        /// command page categories are refreshed so the ribbon matches the state.
        /// </summary>
        private void EnableOptionsState(bool enable)
        {
            if ( enable )
            {
                GetOptionsState().ActivateThis();
                GetOptionsState().ShowGlyph();
            }
            else
            {
                GetOptionsState().DeactivateCommandState( true );
            }

            Application.ActiveDocument.ActiveSheet.EditContext.UpdateActiveCommandPageCategories();
        }

        /// <summary>
        /// Changes the pill slot visibility only when it differs from the requested value. The
        /// state's Enable flag is always set.
        /// </summary>
        private void EnableAssignSymmetryState( bool enable )
        {
            if ( SelectionPill.IsSlotVisible( GetAssignSymmetryState() ) != enable )
            {
                SelectionPill.SetSlotVisibility( GetAssignSymmetryState(), enable );
            }

            GetAssignSymmetryState().Enable = enable;
        }

        /// <summary>
        /// Each getter looks up a state by its unique identifier. The two selection getters return
        /// null if the state is not a GlyphableSelectionCommandStateRbC, which is why callers test
        /// it with `is` before casting further.
        /// </summary>
        private PlaneSelectionCommandState GetPlaneSelectionState()
        {
            return GetCommandState<PlaneSelectionCommandState>( IDS_FORM_SYMMETRY_PLANE_SEL_STATE );
        }

        private GlyphableSelectionCommandStateRbC GetAssignSymmetryState()
        {
            return GetCommandState<SelectionCommandState>( IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE ) as GlyphableSelectionCommandStateRbC;
        }

        private GlyphableSelectionCommandStateRbC GetSelectBodyState()
        {
            return GetCommandState<SelectionCommandState>( IDS_FORM_SYMMETRY_SELECT_BODY_STATE ) as GlyphableSelectionCommandStateRbC;
        }

        private GlyphableOptionCommandState GetOptionsState()
        {
            return GetCommandState<GlyphableOptionCommandState>( IDS_FORM_SYMMETRY_FORCE_OPTION_STATE );
        }

        /// <summary>
        /// Returns identity when no body is being edited. Otherwise it walks down from the model's
        /// root component instance to the edit body's component and returns the product of the
        /// instance transforms along the way, or identity if that component is not reached.
        /// </summary>
        private Matrix3d GetCurrentMatrix()
        {
            if ( mEditBody == null )
            {
                return Matrix3d.Identity;
            }

            FreewayComponent comp = mEditBody.Owner as FreewayComponent;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            ComponentInstance compInst = doc.Sheet3D.Model.ComponentInstance;

            Matrix3d transform = Matrix3d.Identity;

            CalcInstanceXformMatrix( doc, comp, compInst, Matrix3d.Identity, out transform );

            return transform;
        }

        /// <summary>
        /// Looks for the component below the instance, depth first, multiplying the instance
        /// transforms on the way down. On finding it, transform is the component's transform in
        /// the space of parentMatrix and true is returned; otherwise transform is identity.
        /// </summary>
        private bool CalcInstanceXformMatrix( FreewayDocument doc, FreewayComponent comp, ComponentInstance compInst, Matrix3d parentMatrix, out Matrix3d transform )
        {
            // The parent matrix multiplies on the left. Example: root transform R, then a child
            // instance transform C. The walk first holds R, and at the child level current = R *
            // C, which is what is returned when that child holds the component.
            Matrix3d current = parentMatrix * compInst.ChildToParentTransform;
            if ( compInst.Child == comp )
            {
                transform = current;
                return true;
            }

            // Depth first, and the first match wins. A component referenced by several instances
            // therefore gets the transform of the first path found in ReferencedComponentInstances
            // order.
            foreach ( ComponentInstance child in compInst.Child.ReferencedComponentInstances )
            {
                if ( CalcInstanceXformMatrix( doc, comp, child, current, out transform ) )
                {
                    return true;
                }
            }

            transform = Matrix3d.Identity;
            return false;
        }

        /// <summary>
        /// The request returns candidate planes as two parallel lists, origins and normals. For
        /// each candidate it gives four boundary corners, which are packed into an array. Example:
        /// two candidates produce two origins, two normals and two four-point arrays, all handed to
        /// the plane state as modifier data. With no candidates the lists stay empty.
        /// </summary>
        private void ActivatePlaneSelectionModifier()
        {
            PlaneSelectionCommandState planeState = GetPlaneSelectionState();

            if ( planeState != null )
            {
                List<Point3d> origins = new List<Point3d>();
                List<Vector3d> normals = new List<Vector3d>();
                List<Point3d[]> overlayPoints = new List<Point3d[]>();

                mFormSymmetryRequest.GetCandidatePlanes( origins, normals );

                for ( int i = 0; i < origins.Count; i++ )
                {
                    Point3d[] points = new Point3d[ 4 ];
                    Point3d pt0 = new Point3d(), pt1 = new Point3d(), pt2 = new Point3d(), pt3 = new Point3d();
                    mFormSymmetryRequest.GetPlaneBoundary( origins[ i ], normals[ i ], ref pt0, ref pt1, ref pt2, ref pt3 );
                    points[ 0 ] = pt0;
                    points[ 1 ] = pt1;
                    points[ 2 ] = pt2;
                    points[ 3 ] = pt3;

                    overlayPoints.Add( points );
                }

                DataForPlaneSelectionModifier data = new DataForPlaneSelectionModifier( origins, normals, overlayPoints );
                planeState.SetDataForModifier( data ); 
            }
        }

        /// <summary>
        /// Accepts only edges of the body being edited whose tag is not in mSymmetricEdges. A null
        /// edge, or an edge of another body, is refused.
        /// </summary>
        private bool IsEdgeSelectable(Edge ed)
        {
            if ( ed == null || ed.Body != mEditBody )
            {
                return false;
            }

            FreewayProviderInformationForEdge fpiEd = ed.ProviderInformation as FreewayProviderInformationForEdge;

            return !mSymmetricEdges.Contains( fpiEd.mEdgeID );
        }

        /// <summary>
        /// Record the current body being edited.
        /// </summary>
        /// <param name="bd">the body to edit, or null to use the active body of the active component.</param>
        private void SetBody( FreewayBody bd )
        {
            // A missing active document leaves all state untouched. Otherwise mActiveComponent is
            // reset to the document's active component before the body is recorded.
            FreewayDocument activeDoc = Application.ActiveDocument as FreewayDocument;

            if ( activeDoc == null )
            {
                return;
            }

            mActiveComponent = activeDoc.ActiveComponent as FreewayComponent;

            // A null argument falls back to the active body of the active component.
            SetBody( activeDoc, mActiveComponent, bd == null ? mActiveComponent.Bodies.ActiveBody() as FreewayBody : bd );
        }

        /// <summary>
        /// Creates the request on first use, with SMI-managed history switched off. When a
        /// different component is passed, the existing request is moved to it instead. The edit
        /// body is set, registered with the request and given the option glyph at its bounding box
        /// centre only when the component has at least one body.
        /// </summary>
        private void SetBody( FreewayDocument activeDoc, FreewayComponent component, FreewayBody bd )
        {
            if ( mFormSymmetryRequest == null )
            {
                mFormSymmetryRequest = new FIFormSymmetryRequest( activeDoc, component, true );
                mFormSymmetryRequest.SetSMIManagedHistory( false );
            }
            else if ( component != mFormSymmetryRequest.GetFreewayComponent() )
            {
                mFormSymmetryRequest.SetFreewayComponent( component );
            }

            FreewayBodies bodies = component.Bodies as FreewayBodies;

            if ( bodies.Count > 0 )
            {
                mEditBody = bd == null ? bodies.ActiveBody() as FreewayBody : bd;

                mEditBodyId = mEditBody.Tag;

                mFormSymmetryRequest.AddBody( mEditBodyId, mEditBody );

                mFormSymmetryRequest.SetEditBody( mEditBody );

                Point3d pt = FIBodyUtility.GetBoundingBoxCentre( mEditBodyId );
                HUDPlaceManager.Instance( Document ).SetGlyphPosition( GetOptionsState(), pt );
            }
        }

        /// <summary>
        /// Does nothing for a missing body or a body without edges. Without a mirror plane it loads
        /// the candidate planes. With one, it rebuilds mSymPlane from the stored origin, Y axis and
        /// normal and reruns symmetry detection.
        /// </summary>
        public void InitModifiers()
        {
            bool hasEdges = ( mEditBodyId != null && FIAliasUtility.HasEdges( mEditBodyId ) );

            if ( !hasEdges )
            {
                return;
            }

            if ( !mFormSymmetryRequest.HasMirrorPlane() )
            {
                ActivatePlaneSelectionModifier();
            }
            else
            {
                Point3d origin = new Point3d();
                Vector3d mirrorX = new Vector3d();
                Vector3d mirrorY = new Vector3d();
                Vector3d mirrorNormal = new Vector3d();
                mFormSymmetryRequest.GetMirrorPlane( ref origin, ref mirrorX, ref mirrorY, ref mirrorNormal );
                mSymPlane = new BoundedPlane( origin, mirrorY, mirrorNormal );

                ShowSymmetryDetection();
            }
        }

        /// <summary>
        /// Looks only at the first item. It accepts a body, the first body of a surface group, or
        /// the first body of a surface-groups collection. It returns null for an empty set or for
        /// any other object.
        /// </summary>
        private FreewayBody GetBodyFromSelectionSet(SelectionSet ss)
        {
            FreewayBody fwBd = ss.Count > 0 ? ss[ 0 ].Object as FreewayBody : null;

            if ( fwBd != null )
            {
                return fwBd;
            }

            FreewaySurfaceGroup fwSg = ss.Count > 0 ? ss[ 0 ].Object as FreewaySurfaceGroup : null;
            if ( fwSg != null )
            {
                fwBd = fwSg.BodyCount > 0 ? fwSg.Bodies[ 0 ] : null;
            }

            if ( fwBd != null )
            {
                return fwBd;
            }

            FreewaySurfaceGroups fwSgs = ss.Count > 0 ? ss[ 0 ].Object as FreewaySurfaceGroups : null;
            if ( fwSgs != null )
            {
                fwBd = fwSgs.BodyCount > 0 ? fwSgs.Bodies[ 0 ] : null;
            }

            return fwBd;
        }

        /// <summary>
        /// Finds the first occurrence path whose leaf component is mActiveComponent and converts
        /// the edge into a scene path under it. Adorners built on that path appear where the
        /// instance is placed. Null is returned when no path matches.
        /// </summary>
        private PathedObject GetPathedObjectFromEdge( Edge edge )
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            TagIdTypeComparer comp = new TagIdTypeComparer();
            PathedObjectSet ps = doc.GetOccurrencePaths();

            PathedObject asPo = null;
            foreach ( PathedObject po in ps )
            {
                FreewayOccurrencePath foc = po as FreewayOccurrencePath;
                {
                    if ( foc.LeafFreewayComponent == mActiveComponent )
                    {
                        asPo = FreewayOccurrencePath.ConvertEdgeToScenePath( foc, edge );
                        break;
                    }
                }
            }

            return asPo;
        }

        /// <summary>
        /// The satisfied flags of all three selection states are cleared before base.OnBegin runs.
        /// The body is read from the document selection before any state change.
        /// </summary>
        public override void OnBegin()
        {
            mIsEnding = false;

            FreewayDocument activeDoc = Application.ActiveDocument as FreewayDocument;

            FreewayBody selBody = GetBodyFromSelectionSet( activeDoc.SelectionSet );

            if ( GetPlaneSelectionState() != null )
            {
                GetPlaneSelectionState().SelectionSatisfied = false;
            }
            if ( GetSelectBodyState() is ResumeAlwaysSelectionCommandState )
            {
                ( GetSelectBodyState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = false;
            }
            if ( GetAssignSymmetryState() is ResumeAlwaysSelectionCommandState )
            {
                ( GetAssignSymmetryState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = false;
            }

            base.OnBegin();

            if ( activeDoc == null )
            {
                return;
            }

            FreewayComponent component = activeDoc.ActiveComponent as FreewayComponent;
            FreewayBodies bodies = component.Bodies as FreewayBodies;

            // Body selection is offered unless the document has exactly one component with at most
            // one body. Example: one component with two bodies gives true, and the body slot is
            // shown and marked satisfied. One component with one body gives false, and the slot is
            // hidden.
            bool multiCmdStates = !( activeDoc.ComponentCount == 1 && component.Bodies.Count <= 1 );
            GetSelectBodyState().Enable = multiCmdStates;
            if ( GetSelectBodyState() is ResumeAlwaysSelectionCommandState )
            {
                ( GetSelectBodyState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = multiCmdStates;
            }
            SelectionPill.SetSlotVisibility( GetSelectBodyState(), multiCmdStates );

            // With bodies present, plane selection is enabled, the picked or active body is
            // recorded, its transform is computed and passed to plane selection, and the state
            // sequence is restarted for that body.
            if ( bodies.Count > 0 )
            {
                GetPlaneSelectionState().Enable = true;
                SelectionPill.SetSlotVisibility( GetPlaneSelectionState(), true );
                SetBody( selBody );

                mXformMat = GetCurrentMatrix();

                GetPlaneSelectionState().XformMatrix = mXformMat;
                StartBodyOperation();
            }
            else
            {
                // User cancelled out of the select body state: Going to here when the body selection state is canceled on the previous command. 
                if ( multiCmdStates )
                {
                    // With no body here but others elsewhere, the code sets mIsInitializing and
                    // records body selection as the last state. The cancel that follows lets
                    // OnCmdStateSequenceManagerEvent open body selection, with plane selection
                    // hidden.
                    EnableAssignSymmetryState( false );

                    mIsInitializing = true;
                    mLastStateId = GetSelectBodyState().UniqueIdentifier;
                    GetPlaneSelectionState().Enable = false;
                    SelectionPill.SetSlotVisibility( GetPlaneSelectionState(), false );
                    CancelCurrentSequentialState();
                }
                else
                {
                    // user didn't select the body, but no other bodies exist in current component
                    EnableAssignSymmetryState( false );
                    // Nothing can be edited, so both plane selection and assign symmetry are
                    // switched off and hidden.
                    GetPlaneSelectionState().Enable = false;
                    SelectionPill.SetSlotVisibility( GetPlaneSelectionState(), false );
                }
            }
        }

        /// <summary>
        /// Chooses the opening state from whether the body already has a mirror plane. Example:
        /// with a plane, mLastStateId becomes assign symmetry, plane selection is disabled without
        /// rebuilding detection (InitModifiers has just run it), and assign symmetry is enabled.
        /// The final cancel hands control to the sequence manager, which reads mIsInitializing.
        /// </summary>
        private void StartBodyOperation()
        {
            mIsInitializing = true;

            bool hasMirrorPlane = mFormSymmetryRequest.HasMirrorPlane();

            mLastStateId = ( hasMirrorPlane ? GetAssignSymmetryState().UniqueIdentifier : GetPlaneSelectionState().UniqueIdentifier );

            InitModifiers();

            if ( hasMirrorPlane )
            {
                DisablePlaneSelection( false );
            }
            else
            {
                EnablePlaneSelection();
            }

            EnableAssignSymmetryState( hasMirrorPlane );

            CancelCurrentSequentialState();
        }

        public override void OnEnd( ReasonsForEnding reason )
        {
            // mIsEnding stays true across base.OnEnd, so any ExecuteRequest run in the meantime
            // stops right after its change request.
            mIsEnding = true;

            // Clear scene state BEFORE base.OnEnd as we need to remove any adorner objects added to street canyon        
            PlaneSelectionCommandState planeState = GetPlaneSelectionState();
            if ( planeState != null )
            {
                planeState.RemoveAllPlaneHandles(true);
            }

            base.OnEnd( reason );

            if ( mPlaneGraphics != null )
            {
                mPlaneGraphics.ClearGraphics();
                mPlaneGraphics = null;
            }

            mIsEnding = false;
            mCancelling = false;

            // Clears the end and cancel flags, and hides the option glyph so it does not remain on
            // screen after the command ends.
            GetOptionsState().HideGlyph();
        }

        protected override void OnCancel()
        {
            // Only records the cancel. OnEnd clears the flag, and until then the
            // single-transaction undo/redo handler ignores events.
            mCancelling = true;
        }

        protected override void OnCleanUpRequests()
        {
            // Disposes the request's curve net controller and drops the request. The next SetBody
            // therefore builds a new one, and handlers that check for null do nothing in the
            // meantime.
            if ( mFormSymmetryRequest != null )
            {
                mFormSymmetryRequest.GetCurveNetController().Dispose();
                mFormSymmetryRequest = null;
            }
        }

        /// <summary>
        /// Removes the mirror plane graphics and every plane handle of the plane selection state.
        /// </summary>
        private void ClearPlaneNodeGraphics()
        {
            if ( mPlaneGraphics != null )
            {
                mPlaneGraphics.ClearGraphics();
                mPlaneGraphics = null;
            }

            PlaneSelectionCommandState planeState = GetPlaneSelectionState();
            if ( planeState != null )
            {
                planeState.RemoveAllPlaneHandles(true);
            }
        }

        /// <summary>
        /// Builds new mirror plane graphics under the scene's top node from the plane centre,
        /// normal, edit body and mXformMat. Callers clear the old graphics first. Nothing happens
        /// without a plane or an active Freeway document.
        /// </summary>
        private void ShowPlaneNodeGraphics()
        {
            if ( mSymPlane == null )
            {
                return;
            }

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            if ( doc == null )
            {
                return;
            }

            Group topNode = doc.ActiveModelSheet.Scene.TopNode;
            mPlaneGraphics = new MirrorPlaneGraphics( topNode, doc.ActiveModelSheet.Scene.View, mEditBodyId, mSymPlane.Center, mSymPlane.normal, mXformMat );

            mPlaneGraphics.ShowGraphics();
        }

        /// <summary>
        /// Forgets the detected symmetric edges and removes every fill-style adorner, which are the
        /// ones detection adds.
        /// </summary>
        private void ResetNetworkStyle()
        {
            mSymmetricEdges.Clear();

            CleanAdorners( Adorners.HighlightAdornerStyles.Fill );
        }

        /// <summary>
        /// With a mirror plane, detection sorts the edges into twin, self, on-plane and no-symmetry
        /// lists. Only the first three are cached as already symmetric, and each list gets its own
        /// adorner type. Assign symmetry counts as satisfied only when no edge lacks symmetry, and
        /// the options appear only when some do. Example: 4 twin and 0 unmatched edges give
        /// satisfied true and hidden options. Without a plane the code only redraws and hides the
        /// options.
        /// </summary>
        private void ShowSymmetryDetection()
        {
            bool disableAssignSymState = false;

            if ( mFormSymmetryRequest.HasMirrorPlane() )
            {
                ResetNetworkStyle();
                ClearPlaneNodeGraphics();
                ShowPlaneNodeGraphics();

                List<TagIdType> twinEdges = new List<TagIdType>();
                List<TagIdType> selfEdges = new List<TagIdType>();
                List<TagIdType> onPlaneEdges = new List<TagIdType>();
                List<TagIdType> noSymmetryEdges = new List<TagIdType>();
                mFormSymmetryRequest.DetectSymmetry( ref twinEdges, ref selfEdges, ref onPlaneEdges, ref noSymmetryEdges );

                mSymmetricEdges.AddRange( twinEdges );
                mSymmetricEdges.AddRange( selfEdges );
                mSymmetricEdges.AddRange( onPlaneEdges );

                FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
                // Clears the document highlight so that only the new adorners mark the edges.
                doc.HighlightSet.Clear();

                // (1) Highlight twin symmetry edges
                foreach ( TagIdType tag in twinEdges )
                {
                    Edge ed = doc.GetEntityFromTag( tag ) as Edge;
                    if ( ed != null )
                    {
                        // create new edge adorner
                        ColoredLineAdorner twinAdorner = new TwinSymmetryLineAdorner( GetPathedObjectFromEdge( ed ), Adorners.HighlightAdornerStyles.Fill );
                        AddAdorner( ed, twinAdorner );
                    }
                }

                // (2) Highlight self symmetry edges
                foreach ( TagIdType tag in selfEdges )
                {
                    Edge ed = doc.GetEntityFromTag( tag ) as Edge;
                    if ( ed != null )
                    {
                        // create new edge adorner
                        ColoredLineAdorner selfAdorner = new SelfSymmetryLineAdorner( GetPathedObjectFromEdge( ed ), Adorners.HighlightAdornerStyles.Fill );
                        AddAdorner( ed, selfAdorner );
                    }
                }

                // (3) Highlight on plane edges
                foreach ( TagIdType tag in onPlaneEdges )
                {
                    Edge ed = doc.GetEntityFromTag( tag ) as Edge;
                    if ( ed != null )
                    {
                        // create new edge adorner
                        ColoredLineAdorner onPlaneAdorner = new OnPlaneLineAdorner( GetPathedObjectFromEdge( ed ), Adorners.HighlightAdornerStyles.Fill );
                        AddAdorner( ed, onPlaneAdorner );
                    }
                }

                // (4) Highlight other edges
                foreach ( TagIdType tag in noSymmetryEdges )
                {
                    Edge ed = doc.GetEntityFromTag( tag ) as Edge;
                    if ( ed != null )
                    {
                        // create new edge adorner
                        ColoredLineAdorner noSymmetryAdorner = new NoSymmetryLineAdorner( GetPathedObjectFromEdge( ed ), Adorners.HighlightAdornerStyles.Fill );
                        AddAdorner( ed, noSymmetryAdorner );
                    }
                }

                
                // Once detection has run, a request may be executed.
                mReady = true;

                disableAssignSymState = noSymmetryEdges.Count > 0;

                if ( GetAssignSymmetryState() is ResumeAlwaysSelectionCommandState )
                {
                    ( GetAssignSymmetryState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = !disableAssignSymState;
                }
            }

            Application.ActiveDocument.Draw();

            // disableAssignSymState is still false when there is no mirror plane, so in that case
            // the option state is deactivated.
            EnableOptionsState( disableAssignSymState );
        }

        protected override void ExecuteRequest( bool preview, ref FreewayStatus status )
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            // Preview is always switched off before processing, whatever the preview argument.
            mFormSymmetryRequest.Preview = false;

            bool hadMirPlane = mFormSymmetryRequest.HasMirrorPlane();

            // The transaction records the current edit body tag. The undo/redo handlers later read
            // EditBodyID from a FormSymmetryTransaction to know which body to reload.
            FormSymmetryTransaction action = new FormSymmetryTransaction( doc, mEditBodyId, this );
                        
            doc.ProcessChangeRequest( mFormSymmetryRequest, ref status ); // Change the selected body. 

            // Reset the visibility of the selected work plane to hidden
            if ( !preview && mSelectedWPPathObj != null && !status.IsError() && mSelectedWorkPlane != null && !mSelectedWorkPlane.Fixed )
            {
                ToggleVisibilityRequest tvr = new ToggleVisibilityRequest( doc, mSelectedWPPathObj );
                doc.ProcessChangeRequest( tvr, ref status );
                mSelectedWPPathObj = null;
            }

            // During OnEnd, nothing further is rebuilt.
            if ( mIsEnding )
            {
                return;
            }

            // Without request data there is nothing to follow up.
            if ( mFormSymmetryRequest.GetRequestData() == null )
            {
                return;
            }

            // Preselection highlights are cleaned up every time. On success the body is reloaded
            // through the updated component, modifiers and detection are rebuilt, and assign
            // symmetry is enabled when a mirror plane now exists.
            CleanAdornersInDoc( Adorners.HighlightAdornerStyles.PreSelectHighlight );
            if ( !status.IsError() )
            {
                SetBody( doc, mActiveComponent, mEditBody );
                InitModifiers(); // Reinit the body using the updated component instance.
                ProcessRequestData();
            }

            FIFormSymmetryRequestData reqData = mFormSymmetryRequest.GetRequestData();
            // reset plane
            if ( !hadMirPlane || ( reqData != null && reqData.mResetPlane ) )
            {
                mIsRequesting = true;

                mLastStateId = IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE;

                CancelCurrentSequentialState();

                mIsRequesting = false;
            }

            // Dropping the data keeps the next commit from replaying this step.
            mFormSymmetryRequest.SetRequestData( null );
        }

        private void ProcessRequestData()
        {
            // Assign symmetry becomes available only once the request holds a mirror plane.
            if ( mFormSymmetryRequest.HasMirrorPlane() )
            {
                // enable symmetry state
                EnableAssignSymmetryState( true );
            }
        }

        protected override bool ValidateInputsForRequest( bool preview )
        {
            // A request runs only when one exists and detection or a pick has marked the
            // interactor ready. Preview and commit are treated alike.
            if ( mFormSymmetryRequest != null 
                 && mReady )
            {
                return true;               
            }
            return false;
        }

        /// <summary>
        /// Forgets the detected symmetric edges and removes their fill adorners.
        /// </summary>
        private void ClearSymmetryCache()
        {
            mSymmetricEdges.Clear();
            ResetNetworkStyle();
        }

        /// <summary>
        /// Drops the detection results and the mirror plane graphics, then cancels the current
        /// state with mIsCancelling raised so that the sequence manager picks the next state.
        /// </summary>
        private void ResetMirrorPlane()
        {
            // Clear cached data and mirror plane detection
            ClearSymmetryCache();

            // Clear highlighted miror plane as well
            if ( mPlaneGraphics != null )
            {
                mPlaneGraphics.ClearGraphics();
                mPlaneGraphics = null;
            }

            mIsCancelling = true;
            CancelCurrentSequentialState();
            mIsCancelling = false;
        }

        protected override void OnPostCommandStatesActivation()
        {
            base.OnPostCommandStatesActivation();

            // Places the option glyph at the device point (Width - 325, Height - 175) of the
            // default window, mapped into world space. Example: a 1000 by 800 window gives the
            // device point (675, 625). The options then start hidden until detection finds
            // unmatched edges.
            Point3d p3d = ( this.Application.ActiveDocument.DefaultWindow as ModelWindow ).DeviceToWorld( new Point2d( this.Application.ActiveDocument.DefaultWindow.Size.Width - 325, ( this.Application.ActiveDocument.DefaultWindow.Size.Height - 175 ) ) );
            GetOptionsState().SetGlyph3DPosition = p3d;
            EnableOptionsState( false );
        }

        protected override bool StartUpAliasServer()
        {
            // If server has not been started up then start it up
            return FIFormSymmetryRequest.StartupAliasServer();
        }

        protected override void OnSelectionCommandStateEvent_Resumed( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            // After OnCleanUpRequests, or before any body was set, resume events are ignored.
            if ( mFormSymmetryRequest == null )
            {
                return;
            }

            // When plane selection resumes from another state, the code resets everything to plane
            // picking. The plane is dropped, candidates reload, the state is marked unsatisfied,
            // detection and the plane graphics are removed and the options are hidden.
            if ( sender is PlaneSelectionCommandState )
            {
                // User changed selection back to the Base state (Plane select with pre-selection)

                if ( mLastStateId == GetPlaneSelectionState().UniqueIdentifier )
                {
                    // we don't care about plane select resume events as it gets resumed every time we undo the plane selection state               
                    return;
                }

                // Dropping the plane stops ShowPlaneNodeGraphics from redrawing an old plane.
                mSymPlane = null;

                EnablePlaneSelection();

                if ( GetPlaneSelectionState() != null )
                {
                    GetPlaneSelectionState().SelectionSatisfied = false;
                }

                mLastStateId = GetPlaneSelectionState().UniqueIdentifier;

                ResetMirrorPlane();

                EnableOptionsState( false );
            }
            else
            {
                // Entering assign symmetry from another state rebuilds the plane from the stored
                // mirror plane and reruns detection. The state is marked unsatisfied, recorded as
                // the last state and cancelled, so that the sequence rule for the last recorded
                // state brings it back.
                if ( mLastStateId != GetAssignSymmetryState().UniqueIdentifier && sender.UniqueIdentifier == GetAssignSymmetryState().UniqueIdentifier )
                {
                    // User changed selection back to symmetry state
                    if ( mFormSymmetryRequest.HasMirrorPlane() )
                    {
                        Point3d origin = new Point3d();
                        Vector3d mirrorX = new Vector3d();
                        Vector3d mirrorY = new Vector3d();
                        Vector3d mirrorNormal = new Vector3d();
                        mFormSymmetryRequest.GetMirrorPlane( ref origin, ref mirrorX, ref mirrorY, ref mirrorNormal );
                        mSymPlane = new BoundedPlane( origin, mirrorY, mirrorNormal );
                        ShowSymmetryDetection();
                    }

                    if ( GetAssignSymmetryState() is ResumeAlwaysSelectionCommandState )
                    {
                        ( GetAssignSymmetryState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = false;
                    }

                    mLastStateId = sender.UniqueIdentifier;
                    mIsCancelling = true;
                    CancelCurrentSequentialState();
                    mIsCancelling = false;                   
                }
                else
                {
                    // Entering body selection from another state clears detection and plane
                    // graphics so that nothing from the old body stays on screen. The state is
                    // then re-entered through the same record-and-cancel pattern.
                    if ( mLastStateId != GetSelectBodyState().UniqueIdentifier && sender.UniqueIdentifier == GetSelectBodyState().UniqueIdentifier )
                    {
                        ClearSymmetryCache();
                        ClearPlaneNodeGraphics();

                        if ( GetSelectBodyState() is ResumeAlwaysSelectionCommandState )
                        {
                            ( GetSelectBodyState() as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = false;
                        }

                        mLastStateId = sender.UniqueIdentifier;
                        mIsCancelling = true;
                        CancelCurrentSequentialState();
                        mIsCancelling = false;
                    }
                }
            }
        }

        protected override void OnSelectionCommandStateEvent_Activated( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            // Every activation starts with an empty selection set, so picks from an earlier visit
            // are not counted again.
            FreewaySelectionSet selectionSet = sender.GetSelectionSet() as FreewaySelectionSet;

            selectionSet.Clear();
        }

        protected override void OnSelectionCommandStateEvent_Selected( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            // Plane and assign picks also go through the G2-connected edge handling before the
            // pick is interpreted.
            if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_PLANE_SEL_STATE
                 || sender.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
            {
                HandleG2ConnectedEdgeSelection( sender, args );
            }

            SelectionHandler( sender, args );
        }

        protected override void OnSelectionCommandStateEvent_UnSelected( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            // Unselecting in the plane or assign state runs only the G2-connected edge handling.
            // No request data changes.
            if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_PLANE_SEL_STATE
                 || sender.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
            {
                HandleG2ConnectedEdgeSelection( sender, args );
            }
        }

        /// <summary>
        /// Preselection is where picks are vetoed: setting IsPermitted to false refuses the hovered
        /// entity. Plane selection only gets G2-connected highlighting.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_PreSelected( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_PLANE_SEL_STATE )
            {
                HandleG2ConnectedEdgeHighlighting( sender, args );
            }

            // Body selection lets only bodies and component instances be preselected.
            if (sender.UniqueIdentifier == IDS_FORM_SYMMETRY_SELECT_BODY_STATE)
            {
                // not going to flip base on preselection - only actual pick
                Body ed = args.mLastSelection.PathedObject.Object as Body;
                FreewayComponentInstance compInst = args.mLastSelection.PathedObject.Object as FreewayComponentInstance;
                if ( ed == null && compInst == null )
                {
                    ( args.mSelectionEventContext as Framework.Events.SelectionEventQueryContext ).IsPermitted = false;
                    return;
                }
            }

            if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
            {
                GlyphableOptionCommandState stateOption = GetCommandState<GlyphableOptionCommandState>( IDS_FORM_SYMMETRY_FORCE_OPTION_STATE );
                string selectedOption = stateOption.SelectedOption;
                Edge ed = args.mLastSelection.PathedObject.Object as Edge;

                // In assign symmetry, edges that detection has already classed as symmetric, or
                // that belong to another body, are refused outright.
                if ( ed != null && !IsEdgeSelectable( ed ) )
                {
                    ( args.mSelectionEventContext as Framework.Events.SelectionEventQueryContext ).IsPermitted = false;
                    return;
                }

                // With the self-symmetric option, an existing edge that does not cross the mirror
                // plane is refused, since a self-symmetric edge must span the plane.
                if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE
                     && ed != null && mFormSymmetryRequest.HasMirrorPlane() && FIAliasUtility.EdgeExists( GetID( ed ) )
                     && !mFormSymmetryRequest.CrossesPlane( GetID( ed ) ) )
                {
                    ( args.mSelectionEventContext as Framework.Events.SelectionEventQueryContext ).IsPermitted = false;
                }

                // With the twin option, the first edge must not cross the plane. A second edge is
                // allowed only when the request calls it a legal twin of the edge already picked.
                // Example: with one edge selected, hovering an edge that cannot mirror it is
                // refused.
                if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_TWIN_EDGE_SEL_STATE )
                {
                    // If current selection set is empty, prohibit preselection if the pre-selected edge cross the plane
                    if ( args.mSelectionSet.Count == 0 )
                    {
                        if ( ed != null && mFormSymmetryRequest.HasMirrorPlane() && FIAliasUtility.EdgeExists( GetID( ed ) )
                             && mFormSymmetryRequest.CrossesPlane( GetID( ed ) ) )
                        {
                            ( args.mSelectionEventContext as Framework.Events.SelectionEventQueryContext ).IsPermitted = false;
                        }
                    }
                    else if ( args.mSelectionSet.Count == 1 )
                    {
                        // If the current one is a crossing edge, prohibit preselection if pre-selected edge do not cross the plane
                        Edge selEd = args.mSelectionSet[ 0 ].Object as Edge;
                        if ( selEd != null && mFormSymmetryRequest.HasMirrorPlane() && FIAliasUtility.EdgeExists( GetID( selEd ) ) && 
                             !mFormSymmetryRequest.LegalToTwinSymmetric( GetID( selEd ), GetID( ed ) ) )
                        {
                            ( args.mSelectionEventContext as Framework.Events.SelectionEventQueryContext ).IsPermitted = false;
                        }
                    }
                }

                // Reached unless the edge was refused as already symmetric. Vetoes set by the
                // option rules above still fall through to G2-connected highlighting.
                if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
                {
                    HandleG2ConnectedEdgeHighlighting( sender, args );
                }
            }
        }

        protected override void OnSelectionCommandStateEvent_UnPreselected( SelectionCommandState sender, SelectionCommandStateEventArgs args )
        {
            // Removes or updates G2-connected highlighting when the cursor leaves an entity in the
            // plane or assign state.
            if ( sender.UniqueIdentifier == IDS_FORM_SYMMETRY_PLANE_SEL_STATE
                 || sender.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
            {
                HandleG2ConnectedEdgeHighlighting( sender, args );
            }
        }

        protected override void OnOptionChanged( OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs )
        {
            ProcessOptionChange( sender.SelectedOption );
        }

        private TagIdType GetID( Edge e )
        {
            // Reads the kernel tag from the entity's provider information. Both overloads expect
            // Freeway provider information on the entity.
            FreewayProviderInformationForEdge fpiEd = e.ProviderInformation as FreewayProviderInformationForEdge;
            return fpiEd.mEdgeID;
        }

        private TagIdType GetID( Face f )
        {
            FreewayProviderInformationForFace fpiFc = f.ProviderInformation as FreewayProviderInformationForFace;
            return fpiFc.mFaceID;
        }

        private void SelectionHandler( SelectionCommandState selCmdState, SelectionCommandStateEventArgs selStateEventArgs )
        {
            // Every pick except a modifier component updates mXformMat from its occurrence path's
            // net transformation and passes it to plane selection. Planes picked on an instance
            // are therefore placed in model space.
            if ( selStateEventArgs.mLastSelection != null )
            {
                PathedObject po = selStateEventArgs.mLastSelection.PathedObject;

                if ( !( po.Object is FreewayModifierComponent ) )
                {
                    FreewayOccurrencePath foc = new FreewayOccurrencePath( selStateEventArgs.mLastSelection.PathedObject );

                    mXformMat = foc.NetTransformation;

                    GetPlaneSelectionState().XformMatrix = mXformMat;
                }
            }

            // Picks are routed by state. In assign symmetry, the currently selected option picks
            // the handler: twin, self-symmetric or on-plane.
            if ( selCmdState.UniqueIdentifier == IDS_FORM_SYMMETRY_SELECT_BODY_STATE )
            {
                OnComponentSelected( selCmdState, selStateEventArgs );
            }
            else if ( selCmdState.UniqueIdentifier == IDS_FORM_SYMMETRY_PLANE_SEL_STATE )
            {
                // Plane picks are handled only while plane selection is enabled.
                if ( ( selCmdState is PlaneSelectionCommandState ) && ( selCmdState as PlaneSelectionCommandState ).Enable )
                {
                    OnPlaneSelected( selCmdState, selStateEventArgs );
                }
            }
            else if ( selCmdState.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE )
            {
                GlyphableOptionCommandState stateOption = GetCommandState<GlyphableOptionCommandState>( IDS_FORM_SYMMETRY_FORCE_OPTION_STATE );
                string selectedOption = stateOption.SelectedOption;

                if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_TWIN_EDGE_SEL_STATE )
                {
                    OnSymmetricTwinEdgeSelected( selCmdState, selStateEventArgs );
                }
                else if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE )
                {
                    OnSelfSymmetricEdgeSelected( selCmdState, selStateEventArgs );
                }
                else if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_EDGE_ONPLANE_SEL_STATE )
                {
                    OnEdgeOnPlaneSelected( selCmdState, selStateEventArgs );
                }
            }
        }

        private void ProcessOptionChange( string selectedOption )
        {
            if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_TWIN_EDGE_SEL_STATE )
            {
            }
            else if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_SELF_SYMMETRIC_EDGE_SEL_STATE )
            {
            }
            else if ( selectedOption == Properties.BodyModificationCommandsRes.IDS_FORM_SYMMETRY_EDGE_ONPLANE_SEL_STATE )
            {
            }
        }
        private void ActivateState( QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs, SelectionCommandState completedState )
        {
        }

        private void OnComponentSelected( SelectionCommandState selCmdState, SelectionCommandStateEventArgs args )
        {
            // A pick resolves to a component through a body's owner, or through an instance's
            // child. The set is cleared either way.
            FreewaySelectionSet selectionSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

            if ( selectionSet.Count > 0 )
            {
                FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

                if ( doc == null )
                {
                    selectionSet.Clear();
                    return;
                }

                FreewayBody body = GetBodyFromSelectionSet( selectionSet );

                if ( body != null )
                {
                    mActiveComponent = body.Owner as FreewayComponent;
                }
                else
                {
                    FreewayComponentInstance compInst = selectionSet[ 0 ].Object as FreewayComponentInstance;

                    mActiveComponent = compInst == null ? null : compInst.Child as FreewayComponent;
                }

                // Body selection counts as satisfied as soon as a component is resolved, even one
                // without bodies.
                if ( mActiveComponent != null && selCmdState is ResumeAlwaysSelectionCommandState )
                {
                    ( selCmdState as ResumeAlwaysSelectionCommandState ).SelectionSatisfied = true;
                }

                selectionSet.Clear();

                if ( mActiveComponent == null )
                {
                    return;
                }

                // A component with bodies restarts the operation on the picked body, or on its
                // active body for an instance pick, and shows plane selection again. A component
                // without bodies sends the sequence back to body selection.
                if ( mActiveComponent.Bodies.Count > 0 )
                {
                    SetBody( doc, mActiveComponent, body );
                    StartBodyOperation();

                    GetPlaneSelectionState().Enable = true;
                    SelectionPill.SetSlotVisibility( GetPlaneSelectionState(), true );
                }
                else
                {
                    // User chose a component that has no bodies so jump to state again for them
                    mLastStateId = IDS_FORM_SYMMETRY_SELECT_BODY_STATE;
                    mIsCancelling = true;
                    CancelCurrentSequentialState();
                    mIsCancelling = false;
                }
            }
        }

        private void OnPlaneSelected( SelectionCommandState selCmdState, SelectionCommandStateEventArgs args )
        {
            // Only the first item is used. A candidate plane handle gives its origin and normal.
            // Other entities go through GetPlane, and an edge without a derivable plane gives
            // plane-from-edge data. Anything else is not a plane and clears the request data.
            FreewaySelectionSet selectionSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

            if ( selectionSet.Count > 0 )
            {
                if ( selCmdState is PlaneSelectionCommandState )
                {
                    ( selCmdState as PlaneSelectionCommandState ).SelectionSatisfied = true;
                }

                var selObj = selectionSet[ 0 ].Object;
                bool planeSelected = true;

                SelectablePlane plane = selectionSet[ 0 ].Object as SelectablePlane;
                if ( plane != null )
                {
                    FISetPlaneData data = new FISetPlaneData( plane.Origin, plane.Normal );

                    mFormSymmetryRequest.SetRequestData( data );

                    mSelectedWorkPlane = null;
                    mSelectedWPPathObj = null;
                }
                else
                {
                    // When the set holds no pick item for the entity, one is generated on it so
                    // that GetPlane has a point to work from.
                    PickItem pi = selectionSet.GetPickItem( selectionSet[ 0 ] );
                    if ( pi == null )
                    {
                        pi = FreewaySelectionSet.GenerateRandomPickItemOnEntity( selectionSet[ 0 ] );
                    }
                    mSymPlane = GetPlane( selectionSet[ 0 ], pi, true );
                    if ( mSymPlane != null )
                    {
                        mSelectedWorkPlane = selectionSet[ 0 ].Object as FreewayWorkPlane;
                        // A work plane source is remembered so that ExecuteRequest can toggle its
                        // visibility after the commit. Other entities leave the path null.
                        mSelectedWPPathObj = mSelectedWorkPlane == null ? null : selectionSet[ 0 ];

                        FISetPlaneData data = new FISetPlaneData( mSymPlane.Center, mSymPlane.normal );

                        mFormSymmetryRequest.SetRequestData( data );
                    }
                    else
                    {
                        Edge ed = selectionSet[ 0 ].Object as Edge;

                        if ( ed == null )
                        {
                            planeSelected = false;
                        }
                        else
                        {
                            // Store plane from edge info
                            FISetPlaneFromEdgeData data = new FISetPlaneFromEdgeData( GetID( ed ) );

                            mFormSymmetryRequest.SetRequestData( data );

                            mSelectedWorkPlane = null;
                            mSelectedWPPathObj = null;
                        }
                    }
                }

                // Plane was assigned successfully.
                if ( planeSelected )
                {
                    // A valid plane is committed at once, with preview suppressed. The follow-up
                    // in ExecuteRequest then moves the sequence on to assign symmetry.
                    ClearPlaneNodeGraphics();

                    mReady = true;
                    mFormSymmetryRequest.SetReadyToWrite( true );
                    ( args as CommandStateEventArgs ).eventTriggersPreview = false; // No need to preview after plane state so commit
                    CommitStep();
                }
                else
                {
                    mFormSymmetryRequest.SetRequestData( null );
                }

                // Clearing the set lets the state accept a fresh pick after the commit.
                selectionSet.Clear();
            }
        }

        private void OnSymmetricTwinEdgeSelected( SelectionCommandState selCmdState, SelectionCommandStateEventArgs args )
        {
            // Twin symmetry needs two picks. A single edge is only checked and held, with mReady
            // false. A second pick completes the pair as two edges or two faces, which is stored
            // and committed through CommitAndRestartAssignSymmetry.
            FreewaySelectionSet selectionSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

            if ( selectionSet.Count == 0 )
            {
                return;
            }

            // True when called from the assign symmetry state. The plane crossing and legality
            // checks below run only when it is false.
            bool isSelectState = selCmdState.UniqueIdentifier == IDS_FORM_SYMMETRY_ASSIGN_SYMMETRY_STATE;

            if ( selectionSet.Count == 2 )
            {
                Edge edgeA = selectionSet[ 0 ].Object as Edge;
                Face faceA = selectionSet[ 0 ].Object as Face;
                if ( edgeA != null )
                {
                    Edge edgeB = selectionSet[ 1 ].Object as Edge;
                    // A non-edge second pick is dropped and the first edge is kept, so the user
                    // can pick again.
                    if ( edgeB == null )
                    {
                        selectionSet.Remove( selectionSet[ 1 ] );
                        return;
                    }
                    else
                    {
                        // If either edge already has symmetry or belongs to another body, the
                        // whole pair is discarded.
                        if ( !IsEdgeSelectable( edgeB ) )
                        {
                            selectionSet.Clear();
                            return;
                        }

                        if ( !IsEdgeSelectable( edgeA ) )
                        {
                            selectionSet.Clear();
                            return;
                        }

                        if ( !isSelectState && mFormSymmetryRequest.HasMirrorPlane() && 
                             FIAliasUtility.EdgeExists( GetID( edgeB ) ) && mFormSymmetryRequest.CrossesPlane( GetID( edgeA ) ) )
                        {
                            selectionSet.Remove( selectionSet[ 1 ] );
                            return;
                        }

                        if ( !isSelectState && mFormSymmetryRequest.HasMirrorPlane() && 
                             FIAliasUtility.EdgeExists( GetID( edgeB ) ) && !mFormSymmetryRequest.LegalToTwinSymmetric( GetID( edgeA ), GetID( edgeB ) ) )
                        {
                            selectionSet.Remove( selectionSet[ 1 ] );
                            return;
                        }

                        // Edges touching periodic faces are split first. The tracker records both
                        // edge tags, and the split request is committed while a move matrix built
                        // from its MtVecDistance is in force; the matrix is released right
                        // afterwards. The twin data below then uses the tracked tags.
                        EntitiesTracker trackerA = null;                        
                        
                        // when picking an edge with pseudo erg tolerance, 
                        // scale by a known common scale factor because of glu tessellation precision.
                        if ( FIAliasUtility.HasPeriodicFacesConnected( GetID( edgeA ) ) || 
                             FIAliasUtility.HasPeriodicFacesConnected( GetID( edgeB ) ) )
                        {
                            trackerA = new EntitiesTracker( Application.ActiveDocument as FreewayDocument );                            
                            trackerA.CreateTrackInstEnt( GetID( edgeA ) );
                            trackerA.CreateTrackInstEnt( GetID( edgeB ) );

                            FIFormSymmetrySplitBodyRequestData reqDataSplitEdgePair = new FIFormSymmetrySplitBodyRequestData( GetID( edgeA ), GetID( edgeB ), mEditBodyId );
                            mFormSymmetryRequest.SetRequestData( reqDataSplitEdgePair );

                            MoveCommandsUtil.SetMoveMatrix( Application.ActiveDocument as FreewayDocument, reqDataSplitEdgePair.MtVecDistance );

                            CommitStep();

                            MoveCommandsUtil.ReleaseMoveMatrix();                            
                        }

                        // Without a split the original tags are used. After a split, a tag the
                        // tracker cannot update also falls back to the original tag.
                        TagIdType updatedEdgeATagId =  trackerA == null ? GetID( edgeA ) : trackerA.GetUpdatedTagId( GetID( edgeA ) );
                        TagIdType updatedEdgeBTagId =  trackerA == null ? GetID( edgeB ) : trackerA.GetUpdatedTagId( GetID( edgeB ) );

                        // set twin symmetry
                        FISetTwinSymmetryData reqData = new FISetTwinSymmetryData( updatedEdgeATagId == null ? GetID( edgeA ) : updatedEdgeATagId, 
                                                                                   updatedEdgeBTagId == null ? GetID( edgeB ) : updatedEdgeBTagId, false ); 

                        mFormSymmetryRequest.SetRequestData( reqData );

                        // Old detection results and plane graphics are dropped, because the commit
                        // changes which edges are symmetric.
                        ClearSymmetryCache();
                        ClearPlaneNodeGraphics();

                        mReady = true;
                        mFormSymmetryRequest.SetReadyToWrite( true );
                        selectionSet.Clear();

                        ( args as CommandStateEventArgs ).eventTriggersPreview = false;
                    }
                }
                else if ( faceA != null )
                {
                    // Face pairs follow the same pattern as edge pairs: a non-face second pick is
                    // dropped, and otherwise face symmetry data is stored without further checks.
                    Face faceB = selectionSet[ 1 ].Object as Face;
                    if ( faceB == null )
                    {
                        selectionSet.Remove( selectionSet[ 1 ] );
                        return;
                    }

                    // Store twin symmetry face info
                    FISetFaceSymmetryData reqData = new FISetFaceSymmetryData( GetID( faceA ), GetID( faceB ), false );

                    mFormSymmetryRequest.SetRequestData( reqData );

                    ClearSymmetryCache();
                    ClearPlaneNodeGraphics();

                    mReady = true;
                    mFormSymmetryRequest.SetReadyToWrite( true );
                    selectionSet.Clear();

                    ( args as CommandStateEventArgs ).eventTriggersPreview = false;
                }

                // Reached for any two-item set that did not return early. It commits the stored
                // data and re-enters assign symmetry.
                CommitAndRestartAssignSymmetry();
            }

            // Once a pair has been stored the set has been cleared, so this branch sees only a
            // lone first pick.
            if ( selectionSet.Count == 1 )
            {
                Edge edgeA = selectionSet[ 0 ].Object as Edge;
                Face faceA = selectionSet[ 0 ].Object as Face;
                if ( edgeA == null && faceA == null )
                {
                    selectionSet.Clear();
                    return;
                }

                if ( edgeA != null )
                {
                    if ( !IsEdgeSelectable( edgeA ) )
                    {
                        selectionSet.Clear();
                        return;
                    }

                    if ( !isSelectState && mFormSymmetryRequest.HasMirrorPlane() &&
                         FIAliasUtility.EdgeExists( GetID( edgeA ) ) && mFormSymmetryRequest.CrossesPlane( GetID( edgeA ) ) )
                    {
                        selectionSet.Clear();
                        return;
                    }
                }

                // Half a pair cannot be committed.
                mReady = false;
            }
        }

        private void CommitAndRestartAssignSymmetry()
        {
            // Commits the pending data, then records assign symmetry and cancels with
            // mIsRequesting raised. OnCmdStateSequenceManagerEvent therefore re-enters assign
            // symmetry for the next assignment.
            CommitStep();

            mLastStateId = GetAssignSymmetryState().UniqueIdentifier;
            mIsRequesting = true;
            CancelCurrentSequentialState();
            mIsRequesting = false;
        }

        private void OnEdgeOnPlaneSelected( SelectionCommandState selCmdState, SelectionCommandStateEventArgs args )
        {
            // Marks one edge of the edit body as lying on the mirror plane. Edges touching
            // periodic faces are split first, then the on-plane data is stored and committed, and
            // the sequence returns to assign symmetry.
            FreewaySelectionSet selectionSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

            if ( selectionSet.Count == 0 )
            {
                return;
            }

            Edge edge = selectionSet[ 0 ].Object as Edge;
            if ( edge == null )
            {
                selectionSet.Clear();
                return;
            }

            if ( !IsEdgeSelectable( edge ) )
            {
                selectionSet.Clear();
                return;
            }

            EntitiesTracker trackerEdge = null;
            if ( FIAliasUtility.HasPeriodicFacesConnected( GetID( edge ) ) )
            {
                trackerEdge = new EntitiesTracker( Application.ActiveDocument as FreewayDocument );
                trackerEdge.CreateTrackInstEnt( GetID( edge ) );

                // The split data is given no partner edge because only one edge is involved.
                FIFormSymmetrySplitBodyRequestData reqDataSplitEdgePair = new FIFormSymmetrySplitBodyRequestData( GetID( edge ), null, mEditBodyId );
                mFormSymmetryRequest.SetRequestData( reqDataSplitEdgePair );

                MoveCommandsUtil.SetMoveMatrix( Application.ActiveDocument as FreewayDocument, reqDataSplitEdgePair.MtVecDistance );

                CommitStep();

                MoveCommandsUtil.ReleaseMoveMatrix();
            }

            // A null tag from the tracker falls back to the edge's original tag.
            TagIdType updatedEdgeTagId = trackerEdge == null ? GetID( edge ) : trackerEdge.GetUpdatedTagId( GetID( edge ) );

            // set on plane symmetry
            FISetOnPlaneData reqData = new FISetOnPlaneData( updatedEdgeTagId == null ? GetID( edge ) : updatedEdgeTagId, false );

            mFormSymmetryRequest.SetRequestData( reqData );

            mReady = true;
            mFormSymmetryRequest.SetReadyToWrite( true );
            selectionSet.Clear();

            ( args as CommandStateEventArgs ).eventTriggersPreview = false;

            CommitAndRestartAssignSymmetry();
        }

        private void OnSelfSymmetricEdgeSelected( SelectionCommandState selCmdState, SelectionCommandStateEventArgs args )
        {
            // Marks one edge as symmetric with itself. Edges that already have symmetry, or that
            // exist but do not cross the mirror plane, are refused by clearing the set. Periodic
            // neighbours cause a split before the self-symmetry data is committed.
            FreewaySelectionSet selectionSet = selCmdState.GetSelectionSet() as FreewaySelectionSet;

            if ( selectionSet.Count == 0 )
            {
                return;
            }

            Edge edge = selectionSet[ 0 ].Object as Edge;
            if ( edge == null )
            {
                selectionSet.Clear();
                return;
            }

            if ( !IsEdgeSelectable( edge ) )
            {
                selectionSet.Clear();
                return;
            }

            // A self-symmetric edge must span the plane, so an existing edge that stays on one
            // side is refused.
            if ( mFormSymmetryRequest.HasMirrorPlane() &&
                 FIAliasUtility.EdgeExists( GetID( edge ) ) && !mFormSymmetryRequest.CrossesPlane( GetID( edge ) ) )
            {
                selectionSet.Clear();
                return;
            }

            EntitiesTracker trackerEdge = null;
            if ( FIAliasUtility.HasPeriodicFacesConnected( GetID( edge ) ) )
            {
                trackerEdge = new EntitiesTracker( Application.ActiveDocument as FreewayDocument );
                trackerEdge.CreateTrackInstEnt( GetID( edge ) );

                FIFormSymmetrySplitBodyRequestData reqDataSplitEdgePair = new FIFormSymmetrySplitBodyRequestData( GetID( edge ), null, mEditBodyId );
                mFormSymmetryRequest.SetRequestData( reqDataSplitEdgePair );

                MoveCommandsUtil.SetMoveMatrix( Application.ActiveDocument as FreewayDocument, reqDataSplitEdgePair.MtVecDistance );

                CommitStep();

                MoveCommandsUtil.ReleaseMoveMatrix();
            }

            // A null tag from the tracker falls back to the edge's original tag.
            TagIdType updatedEdgeTagId = trackerEdge == null ? GetID( edge ) : trackerEdge.GetUpdatedTagId( GetID( edge ) );

            // set self symmetry
            FISetSelfSymmetryData reqData = new FISetSelfSymmetryData( updatedEdgeTagId == null ? GetID( edge ) : updatedEdgeTagId, false );

            mFormSymmetryRequest.SetRequestData( reqData );

            mReady = true;
            mFormSymmetryRequest.SetReadyToWrite( true );
            selectionSet.Clear();

            ( args as CommandStateEventArgs ).eventTriggersPreview = false;

            CommitAndRestartAssignSymmetry();
        }

        public string PluginName
        {
            get
            {
                // Fixed name of the plug-in that owns the context page.
                return "FreewayBodyModificationCommandsPlugIn";
            }            
        }

        public string ContextPageName
        {
            get
            {
                // Localized name of the context page shown for this command.
                return BodyModificationCommandsRes.IDS_FORM_SYMMETRY_CONTEXTPAGE_NAME;
            }
        }

        protected override void OnTransactionManagerUndoRedo( Framework.Objects.Transactions markTransactions )
        {
            // Uses the first FormSymmetryTransaction in the batch. Its edit body tag is read
            // before base handling runs, and the current edit body tag is used when the batch
            // contains none.
            FormSymmetryTransaction fsArgs = null;
            for ( int i = 0; i <= markTransactions.Count - 1; i++ )
            {
                fsArgs = markTransactions.GetAt( i ) as FormSymmetryTransaction;
                if ( fsArgs != null )
                {
                    break;
                }
            }

            TagIdType updatedEditBodyID = mEditBodyId;
            if ( fsArgs != null )
            {
                updatedEditBodyID = fsArgs.EditBodyID;
            }

            base.OnTransactionManagerUndoRedo( markTransactions );

            if ( updatedEditBodyID == null )
            {
                return;
            }

            // The request resyncs to the restored body first, and then the states are rebuilt
            // around it.
            mFormSymmetryRequest.OnUndoRedo( updatedEditBodyID );

            ResetStatesFromUndoRedo( updatedEditBodyID );
        }

        private void ResetStatesFromUndoRedo( TagIdType bodyId )
        {
            // Rebuilds the command around a body after undo or redo, in the same way as OnBegin:
            // plane selection is shown, the body and its transform are recorded, and the sequence
            // is restarted.
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            if ( doc == null )
            {
                return;
            }

            mIsInitializing = true;

            GetPlaneSelectionState().Enable = true;
            SelectionPill.SetSlotVisibility( GetPlaneSelectionState(), true );

            // If the tag no longer resolves to a body, SetBody falls back to the active body of
            // the active component.
            FreewayBody body = doc.GetBodyFromTag( bodyId ) as FreewayBody;
            SetBody( body );

            mXformMat = GetCurrentMatrix();

            GetPlaneSelectionState().XformMatrix = mXformMat;

            StartBodyOperation();
        }

        public void OnTransactionManagerUndoRedo( Framework.Objects.Transaction markTransaction )
        {
            // Ignores events while the command is being cancelled or after the request has been
            // cleaned up. Transactions of other types are ignored as well.
            if ( mCancelling || mFormSymmetryRequest == null )
            {
                return;
            }

            FormSymmetryTransaction fsArgs = markTransaction as FormSymmetryTransaction;
            if ( fsArgs == null )
            {
                return;
            }

            // fsArgs is non-null here, so the tag always comes from the transaction. A null tag
            // stops the handler.
            TagIdType updatedEditBodyID = mEditBodyId;
            if ( fsArgs != null )
            {
                updatedEditBodyID = fsArgs.EditBodyID;
            }

            if ( updatedEditBodyID == null )
            {
                return;
            }

            mFormSymmetryRequest.OnUndoRedo( updatedEditBodyID );

            ResetStatesFromUndoRedo( updatedEditBodyID );
        }
    }
}
