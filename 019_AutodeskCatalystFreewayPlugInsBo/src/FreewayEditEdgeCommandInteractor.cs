using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Utils;
using Autodesk.Catalyst.Freeway;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.UI.Controls;
using Autodesk.Catalyst.Freeway.UI;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;
namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Class that handles for edit edge command
    /// </summary>
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer

    {
        #region members

        #region CONSTANTS
        // Command State Ids
        private const string IDS_EDIT_EDGE_PLANE_SEL_STATE = "PlaneSelCmdState"; //"Pick an XY, YZ or ZX plane to edit Edge on";
        /// <summary>
        /// State ids are plain strings used as keys to switch command states; each value must stay
        /// unique among the states of this command.
        /// </summary>
        private const string IDS_EDIT_EDGE_SEL_STATE = "EdgeSelCmdState";        //"Pick an edge on component to Adjust";
        private const string IDS_EDIT_EDGE_MANIP_STATE = "PointManipCmdState";
        private const string IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE = "TwinPointManipCmdState";
        private const string IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE = "EditInputModeCmdState";
        private const string IDS_EDIT_EDGE_CURVE_POINT_TYPE_STATE = "CurvePointTypeCmdState";
        /// <summary>
        /// This id's value does not follow the "...CmdState" pattern of its neighbours; refer to it
        /// by the constant, never by a literal.
        /// </summary>
        private const string IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE = "AliasCurveNetwork";
        private const string IDS_EDIT_EDGE_INTERNAL_TRANSACTION_UNDO_STATE = "EditEdgeInternalUndoCmdState";
        private const string IDS_EDIT_EDGE_INTERNAL_TRANSACTION_REDO_STATE = "EditEdgeInternalRedoCmdState";
        private const string IDS_EDIT_EDGE_HOLD_EDGE_FLAG = "EditEdgeHoldEdgeFlag";
        private const string IDS_EDIT_EDGE_CURVE_EVALUATION_STATE = "EdgeEvaluationCmdState";
        private const string IDS_EDIT_EDGE_TRIAD_SWITCH_STATE = "EditEdgeTriadSwitchCmdState";
        private const string IDS_EDIT_EDGE_PERCENTAGE_STATE = "EditEdgePercentCmdState";
        private const string IDS_EDIT_EDGE_TRIAD_INPUT_STATE = "EditEdgeTriadInputCmdState";
        private const string IDS_EDIT_EDGE_STRAIGHTEN_STATE = "EditEdgeStraightenCmdState";
        private const string IDS_EDIT_EDGE_G2MERGE_STATE = "G2MergeEdgeSelCmdState"; // "Please pick the second edge you would like to merge.";
        private const string IDS_EDIT_EDGE_G2MERGE_OPTIONSTATE = "G2MergeOptionCmdState";
        private const string IDS_EDIT_EDGE_G2_CANCEL = "G2MergeCancelCmdState";
        #endregion CONSTANTS

        /// <summary>
        /// Drag flags track the current handle drag; they are separate so the last drag step can be
        /// told apart from the steps before it.
        /// </summary>
        private bool mbDragStarted = false;
        private bool mbEdgeChanged = false;
        private bool mbDragging = false;
        private bool mbDragLastStep = false;
        private bool mHasEdgeSelectWhenEnterCmd = false;

        //For Modification
        private FIEditEdgeRequest mRequest;
        /// <summary>
        /// Point where the user picked the reference plane; it starts at the default point until a
        /// plane is chosen.
        /// </summary>
        private Point3d mPlanePickPoint = new Point3d();
        private BoundedPlane mWorldPlane = null;
        private PathedObject mDominatePlane = null;
        private TagIdType mEditEdgeId;
        /// <summary>
        /// Twin edge of the edited edge; it stays null when the edge has no twin, so check for null
        /// before using it.
        /// </summary>
        private TagIdType mTwinEditEdgeId = null;
        private PointManipulatorsCommandState mEditingPointManipState;
        /// <summary>
        /// Edge edited before the current one, kept so data can carry over from the last edge to
        /// the next.
        /// </summary>
        private TagIdType mPreEditEdgeId = null;
        #region. EditEdgeData
        /// <summary>
        /// Pass data form the last edge to the current one, 
        /// To be noticed that this data should only be used in editEdge command.
        /// Cannot be share with BdryEdit command or other instance
        /// </summary>
        private FIEditEdgeRequestData mEditEdgeRequestData;
        #endregion
        /// <summary>
        /// Component owning the edited edge; null until an edge is selected.
        /// </summary>
        private FreewayComponent mActiveComponent = null;
        /// <summary>
        /// ref to the Relevant Plane
        /// </summary>
        Autodesk.Catalyst.Components.Display.Scene.Node mRelevantPlaneNode = null;
        MirrorPlaneGraphics mMirrorPlane = null;
        /// <summary>
        /// -1 means no mirror type has been set.
        /// </summary>
        int mMirrorType = -1;

        /// <summary>
        /// Set once a modification has started, so the command knows whether there is anything to
        /// commit or discard.
        /// </summary>
        bool mHaveModifying = false;

        /// <summary>
        /// The triad flags are independent: whether the triad is shown, whether its numeric input
        /// is on, and whether the triad switch is on.
        /// </summary>
        private bool mbTriadShowing = false;

        private bool mbTriadEditInputOn = false;

        private bool mTriadSwitchOn = false;

        /// <summary>
        /// This state ID variable is for storing the last selected 
        /// state.
        /// </summary>
        private string mLastStateId = null;

        //This state Id variable is for storing the next stateId to be switched
        private string mNextStateId = null;

        /// <summary>
        /// This bool variable is to indicate the current command is just in the state of editing and will
        /// be switched to the next command state.
        /// </summary>
        private bool mbSwitchToNextState = false;

        /// <summary>
        /// Save the current selected grab handle ID when modification is begined
        /// this info will be used when switching the hanedle back when selection has been changed during
        /// command.
        /// </summary>
        private int mSelectedGrabHandleID = -1;
        /// <summary>
        /// Save the last selected grab handle,used to determin if the handle is a new one.
        /// When the curve is not planar, we should change the softness
        /// </summary>
        private int mPreSelectedGrabHandleID = -1;

        /// <summary>
        /// This is the point on face where user dragged the point manipulator to the new position.
        /// Used when switching the state.
        /// </summary>
        private Point3d mSelectedPoint = Point3d.kOrigin;

        /// <summary>
        /// A bool variable to indicate that the editedge command is canceling
        /// </summary>
        private bool mCanceling = false;

        /// <summary>
        /// Set when the edge is reselected because of an internal undo or redo, so that reselection
        /// is not handled as a new user pick.
        /// </summary>
        private bool mSelEdgeOnUndoRedo = false;

        /// <summary>
        /// This is to indicate whether it is first time to response modifying.
        /// </summary>
        private bool mIsfirstModifying = true;

        /// <summary>
        /// Public so outside code can read whether straightening applies to the current edge.
        /// </summary>
        public bool mStraightenEdgeApplicable = false;

        private bool m_bInsertingPoint = false;

        //time stamp
        private System.DateTime mLastTime = DateTime.Now;
        /// <summary>
        /// Last handle position and transform; with the time stamp above they describe the previous
        /// drag step.
        /// </summary>
        private Point3d mLastPosition = new Point3d();
        private Matrix3d mXformMat = Matrix3d.Identity;
        /// <summary>
        /// The old ortho mode setting of the command
        /// </summary>
        private bool mOldIsOrthoMode = true;
        //current commande selected lock nodes.
        private Dictionary<TagIdType, CurveLockSignCommandState> m_lockNodes = new Dictionary<TagIdType, CurveLockSignCommandState>();
        //all the connected neighbor edges when the current selected edge is locked.
        private List<TagIdType> m_cnnEdgesForStart = new List<TagIdType>();
        /// <summary>
        /// Neighbour edges for the start and end of a locked edge, and for its mirror edge, are
        /// kept in separate lists so each end can be handled on its own.
        /// </summary>
        private List<TagIdType> m_cnnEdgesForEnd = new List<TagIdType>();
        private List<TagIdType> m_cnnMirrorEdgesForStart = new List<TagIdType>();
        private List<TagIdType> m_cnnMirrorEdgesForEnd = new List<TagIdType>();


        /// <summary>
        /// if edit curve affects a component adjacent to the component being adjusted
        /// destroy all modifiers on the adjacent component
        /// </summary>
        private String mLastActiveModifierComponent = null;

        /// <summary>
        /// Trackers for the lock entities and the selected entities; null until they are created.
        /// </summary>
        private EntitiesTracker mLockEntitiesTracker = null;
        private EntitiesTracker mSelEntsTracker = null;

        /// <summary>
        /// Set when a pending change still needs a check before the command goes on.
        /// </summary>
        private bool mNeedChecking = false;
        #endregion

        #region Interactor Overrides

        /// <summary>
        /// Sets up the command's interaction behaviour; only the base class uses the application,
        /// document and command.
        /// </summary>
        public FreewayEditEdgeCommandInteractor(
            Autodesk.Catalyst.Components.Framework.Objects.Application application,
            FreewayDocument document,
            Command command)
            : base(application, document, command)
        {
            // The interactor is marked cyclic, so the command keeps running after an edge edit and
            // lets the user pick and edit another edge without restarting it.
            this.IsCyclic = true;
            // Preview increments are recorded with undo, so each intermediate reshape can be
            // stepped back inside the command rather than only as a single final change.
            this.IncrementPreviewWithUndo = true;
            // Selection may change while the command runs, limited to the line selection mode, so
            // the user can switch to another edge mid-command.
            this.CommandSelectionChangeMode = FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedNormally;
        }

        #endregion Interactor Overrides

        #region Context Related Selection

        /// <summary>
        /// Describes which selections allow the command to start from a context menu; a new list is
        /// built on each call, so callers may modify it freely.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> selectionList = new List<SelectionStateInfo>();
            // The generic search filter is cast to the selection-state filter type; the two enums
            // must keep matching values for FaceOrEdge or the context menu would offer the command
            // on the wrong picks.
            Autodesk.Catalyst.Freeway.CommandFramework.SelectionCommandState.SelectionCmdStateFilter
                selectionStateFilter =
                (Autodesk.Catalyst.Freeway.CommandFramework.SelectionCommandState.SelectionCmdStateFilter)
                (Autodesk.Catalyst.Freeway.CommandFramework.SelectionCommandState.SearchFilterType.FaceOrEdge);//filter only face or edge
            // The second argument is passed as true for this single criterion; the list holds
            // exactly one entry, so any face or edge pick qualifies for context invocation.
            selectionList.Add(
                new SelectionStateInfo(selectionStateFilter, true));
            return selectionList;
        }

        #endregion
    }
}
