/*
 * Abstract base for interactive modeling commands: subclasses create command states, validate
 * inputs and execute a request, and this class runs preview, commit, cancel and teardown around
 * them. Events from each command state pass through CommandStateEventDiverter, which forwards them
 * to the subclass sink and, when the event asks for it, calls Preview. Preview validates the
 * inputs, opens a multi-transaction, undoes the previous preview and executes the request again in
 * preview mode. Apply commits through CommitStep and ends the command's multi-transaction, Cancel
 * undoes and discards it, and OnEnd picks one of these when neither was invoked explicitly. End or
 * spawn requests raised while OnBegin or a preview is running travel as exceptions to a point
 * where they can be acted on.
 */
using System;
using System.Threading;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Controls.Objects;
using System.Collections.Generic;

using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.TemporaryGraphics;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
using Autodesk.Catalyst.Components.OverlayControls.MarkingMenu;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.UI.CommonResources.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Interfaces.Display;
using System.Diagnostics;
using Autodesk.Catalyst.Freeway.PlugIns.Metrics;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.Components.SketchingRequests;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Manager;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// FreewayCmdInteractor
    /// An interactor for Fusion commands
    /// Based on Catalyst Interactor command, allows for
    /// Sequencing of CommandStates. Execution of the command
    /// takes place through CommandStates
    /// </summary>
    public abstract class FreewayCmdInteractor : Interactor, IDisplayNode, ISupportMarkingMenu
    {
        /// <summary>
        /// Attribute name that ProcessForExternalApp looks for on the document's bodies and writes
        /// onto the first body when no body carries it yet.
        /// </summary>
        private const string IDS_EXTERNAL_APP_ATTRIB_INVENTOR = "Body shared with Fusion";
        /// <summary>
        /// Thrown to unwind an end or cancel request out of code running inside OnBegin, a preview
        /// or a state event. The catch blocks in Preview, CommandStateEventDiverter and OnBegin
        /// read its flags to choose between cancelling and simply ending.
        /// </summary>
        internal class BenignCommandEndRequestException: Exception
        {
            /// <summary>
            /// True when the request came from CancelAndEndCommand: catchers then call
            /// CancelCommandExplicit, which undoes and discards changes. False means End, which
            /// lets OnEnd commit through Apply when mbCommitOnEnd is set.
            /// </summary>
            internal bool mbCancelChanges;
            // if this flag is true, benign end is expected otherwise the command
            // has not been canceld
           internal bool mbBeginInProgress;
        }
        /// <summary>
        /// Thrown by SpawnCommand to unwind to a point where SpawnCommandI can start the named
        /// command. If OnBegin is still running, the request is stored and carried out after the
        /// states have been activated.
        /// </summary>
        internal class BenignSpawnCommandException : Exception
        {
            /// <summary>
            /// Copied from mbInteractorBeginInProgress when thrown; if true,
            /// CommandStateEventDiverter rethrows so that OnBegin's catch records the spawn instead
            /// of spawning mid-activation.
            /// </summary>
            internal bool mbBeginInProgress;
            /// <summary>
            /// Handed to SpawnCommandI as asSeperate: true marks the spawned command Separate,
            /// false marks it Nested.
            /// </summary>
            internal bool mbSpawnSeperate;
            /// <summary>
            /// Command identifier looked up in the command manager by SpawnCommandI; it is never
            /// null because it starts empty.
            /// </summary>
            internal String mCommandToSpawn = String.Empty;
        }
        /// <summary>
        /// Static, so one sequence manager is shared by every interactor in the process; sequential
        /// interactors add their states to it and subscribe to its events in OnBegin or
        /// InitiateFromExisting, and OnEnd unsubscribes them.
        /// </summary>
        internal static CommandStateSequenceManager mCmdStateSeqManager = new CommandStateSequenceManager();
        internal delegate void CommandInteractorEndEventHandler(FreewayCmdInteractor sender);
        /// <summary>
        /// Backing delegate for OnInteractorEnd; OnEnd invokes it with this interactor as its last
        /// step before ProcessForExternalApp.
        /// </summary>
        private CommandInteractorEndEventHandler mCommandInteractorEndeventhandler;
        /// <summary>
        /// Custom accessors update the backing delegate with a compare-and-swap loop instead of a
        /// lock, so concurrent add or remove calls do not lose each other's handlers.
        /// </summary>
        internal event CommandInteractorEndEventHandler OnInteractorEnd
        {
            add
            {
                CommandInteractorEndEventHandler handler2;
                CommandInteractorEndEventHandler comp = mCommandInteractorEndeventhandler;
                // Take a snapshot, build the combined delegate from it, and install it only if the
                // field still holds that snapshot; if another thread changed the field,
                // CompareExchange returns the newer value and the loop retries with it.
                do
                {
                    handler2 = comp;
                    CommandInteractorEndEventHandler handler3 = (CommandInteractorEndEventHandler)Delegate.Combine(handler2, value);
                    comp = System.Threading.Interlocked.CompareExchange(ref mCommandInteractorEndeventhandler, handler3, handler2);
                }
                while (comp != handler2);
            }
            remove
            {
                CommandInteractorEndEventHandler handler2;
                CommandInteractorEndEventHandler comp = mCommandInteractorEndeventhandler;

                // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler
                // that was never added leaves the list unchanged.
                do
                {
                    handler2 = comp;
                    CommandInteractorEndEventHandler handler3 = (CommandInteractorEndEventHandler)Delegate.Remove(handler2, value);
                    comp = System.Threading.Interlocked.CompareExchange(ref mCommandInteractorEndeventhandler, handler3, handler2);
                }
                while (comp != handler2);
            }
        }
        /// <summary>
        /// Order matters: AddCommandState puts an initializer state first, and validation,
        /// activation, ribbon group indexing and ribbon page building all walk the states in this
        /// order.
        /// </summary>
        protected List<FreewayCommandState> mCommandStates = new List<FreewayCommandState>(5); // list of command states
        /// <summary>
        /// Built lazily by the property and rebuilt in OnEnd from the current states, so that a
        /// later interactor can take over these states through InitiateFromExisting.
        /// </summary>
        private FreewayCmdInteractorCache mFreewayCmdInteractorCache;
        /// <summary>
        /// Only adorners added through AddPreviewAdorner are tracked here, so
        /// ClearAllPreviewAdorners removes this command's preview adorners and leaves other
        /// document adorners alone.
        /// </summary>
        private List<Adorner> mPreviewAdorners = new List<Adorner>(); // List of preview Adorners created for the command
        /// <summary>
        /// Set only by InitiateFromExisting; while true, OnBegin skips CreateCommandStates because
        /// the states came from a cache.
        /// </summary>
        private bool mbCommandStatesInitialized;
        /// <summary>
        /// Created in OnBegin, or taken from the cache, only for interactors that implement
        /// IContextPageDisplayer; the methods that touch it check that interface first.
        /// </summary>
        private OptionsCommandState mApplyCancelCommandState;    // Ok cancel command state for Contextual ribbon
        /// <summary>
        /// Consulted by OnEnd when the command ends without an explicit apply or cancel: true
        /// commits through Apply, false rolls the preview back.
        /// </summary>
        protected bool mbCommitOnEnd = true;
        /// <summary>
        /// Set only through IncrementPreviewWithUndo, which also switches the selection-change mode
        /// to rollback.
        /// </summary>
        private bool mbIncrementPreviewWithUndo; // Request yields incremental preview and supports undo/rollback
        private bool mbSupportsPreviewRollbackForSelChange;
        /// <summary>
        /// True while preview transactions exist that must be undone before the next preview or
        /// before the final commit executes the request.
        /// </summary>
        private bool mbPreviewWithUndoStarted;
        /// <summary>
        /// Set by a CommitStep whose request had no error; it lets Apply still commit when a later
        /// validation fails, and it keeps OK enabled after RollbackPreview.
        /// </summary>
        private bool mbStepCommitted;
        /// <summary>
        /// Mirrors whether OK may be enabled; Enter and the marking menu's select item apply only
        /// while it is true.
        /// </summary>
        private bool mbModelStateModified;    // Interactor tells its ok to enable the apply command state
        /// <summary>
        /// This flag and the next are true only for the duration of CancelCommandExplicit or
        /// ApplyCommandExplicit, so an OnEnd reached from within them skips its own commit or
        /// rollback.
        /// </summary>
        private bool mExplicitCancelInvoked;
        private bool mExplicitApplyInvoked;
        /// <summary>
        /// Shared status that preview passes by ref to ExecuteRequest;
        /// DisplayInteractorTemporaryGraphics clears it before each use, and its contents decide
        /// the error glyph and whether OK is enabled.
        /// </summary>
        private FreewayStatus mErrorStatus = new FreewayStatus(); // pool operation status to set on bodies
        protected bool mbSupportsEntityInferencing;
        /// <summary>
        /// Storage object exposed through GraphicsCache; this class only stores it.
        /// </summary>
        private IStorageObject mGraphicsCache;
        /// <summary>
        /// Whether this interactor is attached as a display node under the active sheet:
        /// DisplayInteractorTemporaryGraphics attaches when false and updates when true, and
        /// removal detaches only when true.
        /// </summary>
        private bool mTemporaryGraphicsCreated = false;
        private bool mTemporaryGraphicsReusePreviewNode = false;
        /// <summary>
        /// Set when a save begins with graphics attached, so the graphics can be reattached once
        /// the save has finished.
        /// </summary>
        private bool mReattachTemporaryGraphics = false;
        /// <summary>
        /// Handle to the preview bodies; the ClearPreviewBodies methods return early while it is
        /// null.
        /// </summary>
        protected StorageObjectHandle<FreewayPreviewBodies> mTempGraphicsBodies = null;
        /// <summary>
        /// When set, CommitCycle commits each step in its own transaction and keeps the command
        /// running instead of ending it.
        /// </summary>
        internal bool mIsCyclic = false;
        /// <summary>
        /// Guards the marking menu subscriptions so that OnBegin, OnSuspend, OnResume and OnEnd
        /// each add or remove the three handlers at most once.
        /// </summary>
        private bool mMMeventsSubscribed = false;
        /// <summary>
        /// Set by IgnoreForRepeatCmd; while true this command is never written to
        /// LastCommandIdentifier.
        /// </summary>
        private bool mbIgnoreForRepeatCmd = false;

        /// <summary>
        /// Created in OnBegin when none came from a cache; states that implement IPillSlot and are
        /// valid for it become its slots.
        /// </summary>
        private FreewaySelCmdStatePill mSelCmdStatesPill = null;

        private object mInitializerData;
        private object mInterCommandShareData;
        /// <summary>
        /// Rolling buffer of preview rates; UpdatePFPSTime averages it and clears it each time it
        /// reaches AVERAGE_FPS_NUMBER entries.
        /// </summary>
        private List<long> mLast3PFPSValues = new List<long>(3);// to track this number for calculating average
        private const int AVERAGE_FPS_NUMBER = 3;
        protected bool mbExecutedAsNested = false;
        protected bool mbStopSketchAtBegin = false;
        /// <summary>
        /// Highest preview rate seen by this interactor; the peak counter is written only when this
        /// value rises.
        /// </summary>
        long       mPeakFPS = 0;
        /// <summary>
        /// True for the body of OnBegin. While set, state events do not preview, ribbon category
        /// updates return early, and end or spawn requests are deferred by rethrowing their
        /// exceptions to OnBegin.
        /// </summary>
        private bool mbInteractorBeginInProgress = false;
        /// <summary>
        /// Whether a multi-transaction for the current preview step is open; Preview and CommitStep
        /// open one when it is false, and CommitStep clears it after ending or aborting that
        /// transaction.
        /// </summary>
        private bool mbPreviewStepStarted = false;
        /// <summary>
        /// Reentrancy guard: a Preview call made while another is running returns false at once.
        /// ApplyAndEndCommand and CancelAndEndCommand also check it to decide whether to throw.
        /// </summary>
        bool mbPreviewInProgresss = false;
        /// <summary>
        /// Whether the last preview attempt had valid inputs; an invalid result that follows a
        /// valid one triggers RollbackPreview so that a stale preview does not stay on screen.
        /// </summary>
        private bool mbHadValidInputsForPreview = false;
        private int nPreviewInvoked = 0;
        /// <summary>
        /// Created by the first incremental preview in rollback-only mode and reused afterwards;
        /// suspended while a preview locks selection and resumed on rollback and in OnEnd.
        /// </summary>
        private CommandSelectionMode.CommandSelectionModeSuspender mCommandSelectionSuspender = null; // if not null suspended
        /// <summary>
        /// Created lazily by the CommandSelectionMode property; OnEnd turns it off only if it was
        /// ever created.
        /// </summary>
        private CommandSelectionMode mCommandSelectionMode = null;   // if null,no selection check is needed
        /// <summary>
        /// One-shot switch set through TemporaryDisablePreview: it suppresses the preview for the
        /// next state event and is cleared after that event.
        /// </summary>
        private bool mbTempDiablePreview = false;
        /// <summary>
        /// Set when an event will trigger a preview; an event that arrives while it is still set is
        /// a nested callback, so mbIgnorePreviewForThisEvent makes only the outer event preview.
        /// </summary>
        private bool mbRequestForPreviewWaiting = false;
        protected bool mbIgnorePreviewForThisEvent = false;
        /// <summary>
        /// Set by ribbon-relevant activation changes and by sequential events; cleared by
        /// UpdateActiveCommandPageCategories, which Preview and the diverter call when it is set.
        /// </summary>
        private bool mbNeedRibbonCategoryUpdate = false;
        /// <summary>
        /// Non-null only when InitPerfmonLogging found logging level 2 and a non-empty log path;
        /// Apply ends the logging and sets this back to null.
        /// </summary>
        private FusionPreviewLogger mPreviewLogger = null;

        /// <summary>
        /// Remembers which selection state was active when the command was suspended, so OnResume
        /// reactivates that selection state and no other.
        /// </summary>
        private SelectionCommandState mActiveSelCmdStateBeforeSuspend;
        /// <summary>
        /// True during OnEnd; Preview returns false at once while it is set, so teardown callbacks
        /// cannot start a new preview.
        /// </summary>
        private bool mbCommandEndInProgress = false;
        /// <summary>
        /// Outcomes of the private validation overload: SelectionNotSatisfied means an essential
        /// selection is empty, InValid means the subclass rejected the other inputs.
        /// </summary>
        private enum CommandInputStatus { Valid, InValid, SelectionNotSatisfied }

        // selection filter support commandstate
        private SelectionFilterCommandState mSelectionFilterUIState;
        /// <summary>
        /// Suspender that gives priority to overlay selection modes during Shift or Ctrl selection
        /// and preview rollback; OnShiftOrCtrlKeyUp resumes it and drops it.
        /// </summary>
        CommandSelectionMode.CommandSelectionModeSuspender mPriorityModeSuspender;

        // Marking menu currently shown for the command
        protected FwCmdMarkingMenu mCmdMarkingMenu;
        // Preloading assemblies
        static bool mPreloadedAssemblies = false;

        /// <summary>
        /// Called by OnBegin unless the states came from a cache; implementations register their
        /// states through AddCommandState.
        /// </summary>
        protected abstract void CreateCommandStates();
        /// <summary>
        /// Called with preview true from Preview, using the shared mErrorStatus, and with false
        /// from CommitStep, using a fresh status; an error in the commit case aborts the step
        /// transaction.
        /// </summary>
        protected abstract void ExecuteRequest(bool preview, ref FreewayStatus stat);
        /// <summary>
        /// Subclass validation of non-selection inputs; the private overload calls it after the
        /// selection checks, and CommitStep and ApplyAndEndCommand call it directly with preview
        /// false.
        /// </summary>
        protected abstract bool ValidateInputsForRequest(bool preview);
        /// <summary>
        /// Receives every state event that does not go to the sequence manager, through
        /// DivertCmdStateEventToInteractorSink, before any preview runs.
        /// </summary>
        public abstract void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent);

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="app">Application</param>
        /// <param name="doc">Document</param>
        /// <param name="cmd">Command</param>
        public FreewayCmdInteractor(Application app, FreewayDocument doc, Command cmd) : base(app, doc, cmd)
        {
            // Starts the background assembly preload the first time any interactor is constructed.
            PreLoadAssemblies();
            mbPreviewWithUndoStarted = false;
        }

        /// <summary>
        /// The static flag makes later calls return without starting another preload thread.
        /// </summary>
        private static void PreLoadAssemblies()
        {
            if (mPreloadedAssemblies)
                return;
            // The preload runs on its own thread so that construction does not wait for the
            // assemblies to load.
            Thread thread = new Thread(LoadAssemblies);
            thread.Start();
            mPreloadedAssemblies = true;
        }

        /// <summary>
        /// Assembly pre-Loader utility for Fusion360
        /// Pre loads most commonly used assemblies in a different thread
        /// to allow better performance for Fusion commands
        /// </summary>
        private static void LoadAssemblies()
        {
            // Any exception from the preload is caught and ignored, so a failed preload costs only
            // the head start and does not escape on the worker thread.
            try
            {
                Autodesk.Catalyst.Freeway.UI.CommandFramework.CommandUtil.AssemblyPreloaderUtil.PreloadAssemblies();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// validate input for the preview, sequntial commands need special treatment
        /// Selectionvalidation for fields are not called for Sequential Commands,
        /// since the states are not active
        /// </summary>
        /// <param name="status">Call back, indicating what input is not valid</param>
        /// <param name="preview">Any preview specific validation</param>
        /// <returns></returns>
        private bool ValidateInputsForRequest(ref CommandInputStatus status, bool preview)
        {
            // special treatment for sequential commands, for the
            // static command states, the selection set is valid (its union for all states)
            // for the static command, since the states are all appended
            // during all eexecution of the command
            if (!IsSequentialCommand)
            {
                // Static commands have all their states present at once, so each selection state
                // that is essential for preview is checked here; a non-null but empty selection
                // set stops validation with SelectionNotSatisfied, and a null set passes. Example:
                // an essential state with 0 items returns false before the subclass check runs.
                foreach (FreewayCommandState cmdState in mCommandStates)
                {
                    // skip selection set validation for selection command states
                    if (cmdState is SelectionCommandState == true)
                    {
                        SelectionCommandState cmdSelState = cmdState as SelectionCommandState;

                        // if this state says that its valid to make preview, then
                        // validate the selection, otherwise (suppose non-essenitial
                        // selection is made), it wont represent as input to the command
                        if (cmdSelState.ValidSelectionEssentialForCmdPreview == true)
                        {
                            if (cmdSelState.GetSelectionSet() != null)
                            {
                                if (cmdSelState.GetSelectionSet().Count == 0)
                                {
                                    status = CommandInputStatus.SelectionNotSatisfied;
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // validate other inputs such as + ve values
            status = CommandInputStatus.InValid;
            // Status is set to InValid before the subclass check, so a false result reports
            // InValid rather than a missing selection; Preview uses that difference to decide how
            // much to roll back.
            bool ret = ValidateInputsForRequest(preview);
            if (ret == true)
            {
                status = CommandInputStatus.Valid;
                return true;
            }
            else
                return false;
        }
        public object InterCommandShareData
        {
            get
            {
                return mInterCommandShareData;
            }
            set
            {
                mInterCommandShareData = value;
            }
        }

        /// <summary>
        /// AddCommandState reads this data to decide whether a sequential command's initializer
        /// state joins the sequence manager; a null value keeps it out.
        /// </summary>
        internal object CommandInitializerData
        {
            get
            {
                return mInitializerData;
            }
            set
            {
                mInitializerData = value;
            }
        }
        /// <summary>
        /// When true, StartMultiTransactionForCommand does nothing, and Apply and OnEnd do not end
        /// a multi-transaction, because the outer command owns it.
        /// </summary>
        internal bool ExecutedAsNested
        {
            get
            {
                return mbExecutedAsNested;
            }
            set
            {
                mbExecutedAsNested = value;
            }
        }
        // Supports fast searching of States to activate/de-activate
        protected FreewayCommandState GetCommandState(String identifier)
        {
            // Linear search that returns the first state with a matching identifier, or null if
            // none matches.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                if (cmdState.UniqueIdentifier == identifier)
                    return cmdState;
            }
            return null;
        }
        internal FreewayCmdInteractorCache FreewayCmdInteractorCache
        {
            get
            {
                // Built on first access from the current states, apply/cancel state and pill;
                // OnEnd replaces it with a fresh snapshot.
                if(mFreewayCmdInteractorCache == null)
                    mFreewayCmdInteractorCache = new FreewayCmdInteractorCache(mCommandStates, mApplyCancelCommandState,mSelCmdStatesPill);
                return mFreewayCmdInteractorCache;
            }
        }

        public FreewaySelCmdStatePill SelectionPill
        {
            get
            {
                // The pill is exposed only when IsSelectionPillAllowed says so, by default when it
                // has at least one slot; otherwise callers get null and the pill methods do
                // nothing.
                if (IsSelectionPillAllowed())
                    return mSelCmdStatesPill;
                else
                    return null;
            }
        }


        protected bool IncrementPreviewWithUndo
        {
            set
            {
                // Setting true also switches the selection-change mode to rollback; setting false
                // leaves mCommandSelChangeMode unchanged.
                mbIncrementPreviewWithUndo = value;
                mbSupportsPreviewRollbackForSelChange = mbIncrementPreviewWithUndo;
                if (mbIncrementPreviewWithUndo)
                    mCommandSelChangeMode = SelectionChangeAllowMode.ChangeAllowedByPreviewRollback;
            }
            get
            {
                return mbIncrementPreviewWithUndo;
            }
        }
        public Bodies TempGraphicsBodies
        {
            get
            {
                return mTempGraphicsBodies;
            }
        }
        /// <summary>
        /// Clears the bodies created for preview
        /// </summary>
        protected void ClearPreviewBodies()
        {
            // Removes only the active preview body, and does nothing when there is no handle or
            // the body set is empty.
            if (mTempGraphicsBodies == null)
                return;
            if (mTempGraphicsBodies.Target.Count > 0)
            {
                Bodies bodies = mTempGraphicsBodies.Target;
                Body body = bodies.ActiveBody();
                bodies.Remove(body);
            }
        }
        /// <summary>
        /// Clears the all bodies created for preview
        /// </summary>
        protected void ClearAllPreviewBodies()
        {
            // Deletes every preview body rather than only the active one.
            if (mTempGraphicsBodies == null)
                return;
            if (mTempGraphicsBodies.Target.Count > 0)
            {
                Bodies bodies = mTempGraphicsBodies.Target;
                bodies.DeleteBodies();
            }
        }
        /// <summary>
        /// Stored for callers; this class does not read the value itself.
        /// </summary>
        public bool TemporaryGraphicsReusePreviewNode
        {
            set
            {
                mTemporaryGraphicsReusePreviewNode = value;
            }
            get
            {
                return mTemporaryGraphicsReusePreviewNode;
            }
        }
        internal FreewayStatus FreewayErrorStatus
        {
            get
            {
                return mErrorStatus;
            }
        }
        #region SelectionChange AllowMode
        internal bool SupportsPreviewRollbackForSelChange
        {
            get
            {
                // Bit test on the flag values: true for ChangeAllowedByPreviewRollback (0x02) and
                // for ChangeAllowedByPreviewRollbackAndOtherwise (0x06 = 0x02 | 0x04), false for
                // 0x04 and 0.
                return (mCommandSelChangeMode & SelectionChangeAllowMode.ChangeAllowedByPreviewRollback) == SelectionChangeAllowMode.ChangeAllowedByPreviewRollback;
            }
        }
        internal bool IsSelChangeSupportedByPreviewRollbackOnly
        {
            get
            {
                // Exact match, so only 0x02 counts; with 0x06, selection may still change without
                // a rollback, and Preview does not lock selection.
                return mCommandSelChangeMode == SelectionChangeAllowMode.ChangeAllowedByPreviewRollback;
            }
        }

        /// <summary>
        /// When true, Esc is offered to the command selection mode first, before the sequential
        /// state or the whole command is cancelled.
        /// </summary>
        protected bool mbAllowCommandSelModeToHandleEsc = true;
        /// <summary>
        /// Mode in effect right now, as opposed to the configured mCommandSelChangeMode: Preview
        /// sets ChangeNotAllowed, RollbackPreviewForSelectionChange sets
        /// ChangeAllowedByPreviewRollback, and ResumePreviewAfterSelectionChange puts it back.
        /// </summary>
        private SelectionChangeAllowMode mCurrentSelectionChangeAllowMode = SelectionChangeAllowMode.ChangeAllowedNormally;
        /// <summary>
        /// Flag values: ChangeAllowedByPreviewRollbackAndOtherwise is the bitwise OR of the
        /// rollback and normal values.
        /// </summary>
        public enum SelectionChangeAllowMode
        {
            ChangeNotAllowed = 0,
            ChangeAllowedByPreviewRollback = 0x02,
            ChangeAllowedNormally = 0x04,
            ChangeAllowedByPreviewRollbackAndOtherwise = 0x06
        }

        private SelectionChangeAllowMode mCommandSelChangeMode = SelectionChangeAllowMode.ChangeAllowedNormally;
        /// <summary>
        /// Assignments are ignored unless IncrementPreviewWithUndo is already true, so that
        /// property has to be set first.
        /// </summary>
        public SelectionChangeAllowMode CommandSelectionChangeMode
        {
            set
            {
                if (IncrementPreviewWithUndo)
                {
                    mCommandSelChangeMode = value;
                }
            }
            get
            {
                return mCommandSelChangeMode;
            }
        }
        protected bool IsCyclic
        {
            get
            {
                return mIsCyclic;
            }
            set
            {
                mIsCyclic = value;
            }
        }
        #endregion
        #region  Temporary graphics
        /// <summary>
        /// Clears the shared error status, then, for interactors that display temporary graphics,
        /// attaches this interactor as a display node under the active model sheet on the first
        /// call and asks its graphics factory to update on later calls, and schedules a redraw.
        /// </summary>
        private void DisplayInteractorTemporaryGraphics()
        {
            mErrorStatus.ClearStatus();
            if (this is IDisplaysTemporaryGraphics)
            {
                if (mTemporaryGraphicsCreated == false)
                {
                    // The active model sheet is the parent node; the attach request links this
                    // interactor under it.
                    ModelSheet sheet = ((Document as FreewayDocument) as ModelDocument).ActiveModelSheet;
                    TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(sheet);
                    TypedPathedObject<IDisplayNode, IDisplayNode> node = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    //
                    // Attach Temporary Graphics
                    //
                    DisplayNodeGraphicsFactoryAttachRequest request = new DisplayNodeGraphicsFactoryAttachRequest(parent, node);
                    parent.Object.GraphicsFactory.Attach(request);
                    mTemporaryGraphicsCreated = true;
                }
                else
                {
                    TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

                    DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(parent);
                    // On later calls the factory is reached through this interactor's own
                    // GraphicsFactory property.
                    parent.Object.GraphicsFactory.Update(request);
                }
                Document.DrawLater();
            }
        }
        /// <summary>
        /// Detaches this interactor's node from the active sheet and resets the flag, so the next
        /// display attaches again instead of updating.
        /// </summary>
        private void RemoveInteractorTemporaryGraphics()
        {
            if (this is IDisplaysTemporaryGraphics)
            {
                if (mTemporaryGraphicsCreated == true)
                {
                    ModelSheet sheet = ((Document as FreewayDocument) as ModelDocument).ActiveModelSheet;
                    TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(sheet);
                    TypedPathedObject<IDisplayNode, IDisplayNode> node = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    //
                    // Remove preview temporary graphics
                    //
                    DisplayNodeGraphicsFactoryDetachRequest request = new DisplayNodeGraphicsFactoryDetachRequest(parent, node);
                    parent.Object.GraphicsFactory.Detach(request);
                    mTemporaryGraphicsCreated = false;
                }
            }
        }

        #endregion
        #region Preview support

        /// <summary>
        /// Adds the adorner to the tracking list and to the document, so preview cleanup can later
        /// remove exactly these adorners.
        /// </summary>
        protected void AddPreviewAdorner(Adorner adorner)
        {
            mPreviewAdorners.Add(adorner);
            Document.Adorners.Add(adorner as Adorner);
        }
        // Remove a specific preview adorner
        protected void RemovePreviewAdorner(Adorner adorner)
        {
            // Adorners not added through AddPreviewAdorner are ignored, so the document's own
            // adorners are left alone.
            if (mPreviewAdorners.Contains(adorner))
            {
                mPreviewAdorners.Remove(adorner);
                Document.Adorners.Remove(adorner);
            }
        }
        /// <summary>
        /// Clears all preview adorners
        /// </summary>
        protected void ClearAllPreviewAdorners()
        {
            // Removal shrinks the list each time, so repeatedly removing the first entry empties
            // it.
            while (mPreviewAdorners.Count > 0)
            {
                RemovePreviewAdorner(mPreviewAdorners[0]);
            }
        }
        /// <summary>
        /// Execute a preview if inputs are all are valid
        /// </summary>
        private bool Preview()
        {
            // Runs one preview cycle and returns true only when the request executed in preview
            // mode. It returns false during OnEnd, during another preview, while selection is
            // changing through rollback, on invalid inputs and on exceptions.
            if (mbCommandEndInProgress == true)
                return false;
            try
            {
                // Cleared on entry so the next state event in CommandStateEventDiverter can
                // request a preview again.
                mbRequestForPreviewWaiting = false;
                if (mbPreviewInProgresss == true)
                    return false;
                // Stops the timer that runs between previews; its value becomes the pre-preview
                // time of this cycle.
                FusionPerfCategory.EndRecordingTime(FusionPreviewCyclePerfCategory.Fusion_PostPreviewTime);
                //Process the perf logging
                if (mPreviewLogger != null && mPreviewLogger.Begun == true)
                {
                    // Copies the time since the last preview into the pre-preview counter;
                    // UpdatePFPSTime adds it to the preview time to get the cycle time.
                    FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PrePreviewTime, FusionPerfCategory.GetRawValue(FusionPreviewCyclePerfCategory.Fusion_PostPreviewTime));
                    UpdatePFPSTime();
                    FusionPerfCategory.UpdateLog(FusionPreviewCyclePerfCategory.Fusion_DocumentDrawTime);
                }
                // Draw time is logged for the previous cycle and then reset for this one.
                FusionPerfCategory.Reset(FusionPreviewCyclePerfCategory.Fusion_DocumentDrawTime);

                // While a Shift or Ctrl selection change has rolled the preview back, previewing
                // is skipped; ResumePreviewAfterSelectionChange resets the mode before it calls
                // Preview.
                if (CurrentSelChangeAllowMode == SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
                {
                    return false;
                }

                // Guard set before validation; the valid path, the invalid path and the general
                // exception handler all clear it.
                mbPreviewInProgresss = true;
                CommandInputStatus status = CommandInputStatus.InValid;
                bool ret = ValidateInputsForRequest(ref status, true);
                if (ret == false)
                {
                    // Rollback happens when the previous preview was valid, or when an essential
                    // selection became empty. Only the empty-selection case passes selectionGone
                    // true, which also deactivates selection-dependent states and clears the
                    // adorners.
                    if (mbHadValidInputsForPreview == true || status == CommandInputStatus.SelectionNotSatisfied)
                    {
                        RollbackPreview(status == CommandInputStatus.SelectionNotSatisfied);
                        // Inputs are invalid but the selection is still there, so selection is
                        // resumed to let the user change it.
                        if (status != CommandInputStatus.SelectionNotSatisfied && mCommandSelectionSuspender != null)
                        {
                            mCommandSelectionSuspender.Resume();
                        }
                    }
                    // Inferencing is reactivated for invalid non-selection inputs, so the user can
                    // keep supplying values.
                    if (status != CommandInputStatus.SelectionNotSatisfied && mbSupportsEntityInferencing == true)
                    {
                        FreewayInteractiveEntityInferenceEvaluator.Instance.Activate(this);
                    }

                    mbPreviewInProgresss = false;
                    // Graphics are refreshed even for invalid inputs; the error glyph then
                    // reflects mErrorStatus, and an error disables OK.
                    DisplayInteractorTemporaryGraphics();
                    if (mErrorStatus.IsOK() == false)
                    {
                        (Document as FreewayDocument).ShowErrorGlyph(mErrorStatus);
                        if (mErrorStatus.IsError() == true)
                        {
                            SetModelStateModified(false);
                        }
                    }
                    else
                    {
                        (Document as FreewayDocument).FlushErrorGlyph();
                    }
                    // Clearing this stops a second invalid attempt from rolling back again.
                    mbHadValidInputsForPreview = false;
                    if (mbNeedRibbonCategoryUpdate == true)
                    {
                        // Applies a ribbon update that a state activation change requested during
                        // this cycle.
                        UpdateActiveCommandPageCategories();
                    }
                    FusionPerfCategory.EndRecordingTime(FusionPreviewCyclePerfCategory.Fusion_PreviewTime);
                    return false;
                }
                else
                {
                    //Peform the perfmon logging
                    if (mPreviewLogger != null)
                    {
                        if (mPreviewLogger.Begun == false)
                        {
                            // On the first valid preview the post-preview counter is zeroed and
                            // logging begins; every valid preview then resets the logger's
                            // counters.
                            FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PostPreviewTime, 0);
                            mPreviewLogger.BeginLogging(); //For inital run all the perfcounters will be  0
                        }
                        mPreviewLogger.ResetCounters();
                    }
                    FusionPerfCategory.StartRecordingTime(FusionPreviewCyclePerfCategory.Fusion_PreviewTime, true);
                }
                // Remembered so that a later invalid attempt knows a preview exists to roll back.
                mbHadValidInputsForPreview = true;

                if (mbPreviewStepStarted == false)
                {
                    // Opens a multi-transaction for the preview step if none is open; CommitStep
                    // ends or aborts it.
                    Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, null, null, false);
                    mbPreviewStepStarted = true;
                }
                if (mbPreviewWithUndoStarted == true)
                {
                    // Undoes the previous preview's transactions before running the request again,
                    // so previews replace each other instead of stacking.
                    Application.TransactionManager.UndoPreviewTransactions();
                }
                else if (IncrementPreviewWithUndo == true)
                {
                    // First incremental preview: later calls take the undo branch above instead of
                    // this one.
                    mbPreviewWithUndoStarted = true;

                    if (mbSupportsEntityInferencing == true)
                    {
                        FreewayInteractiveEntityInferenceEvaluator.Instance.Activate(this);
                    }
                    // In rollback-only mode the preview locks selection: the current mode becomes
                    // ChangeNotAllowed and the command selection mode is suspended, using a
                    // suspender created once and reused.
                    if (IsSelChangeSupportedByPreviewRollbackOnly == true)
                    {
                        mCurrentSelectionChangeAllowMode = SelectionChangeAllowMode.ChangeNotAllowed;
                        if (mCommandSelectionSuspender == null)
                            mCommandSelectionSuspender = new CommandSelectionMode.CommandSelectionModeSuspender(CommandSelectionMode, CommandSelectionMode.SelectionAllowedByContext.ByCommandStateMode);
                        mCommandSelectionSuspender.Suspend();
                    }
                }
                Document activeDocument = Application.ActiveDocument;

                //
                // Preview
                // Create preview elements
                //
                bool ModelModified = true;
                // Attach or update the temporary graphics before executing; this also clears
                // mErrorStatus, so the request starts from a clean status.
                DisplayInteractorTemporaryGraphics();
                ExecuteRequest(true, ref mErrorStatus);
                if (mErrorStatus.IsOK() == false)
                {
                    (Document as FreewayDocument).ShowErrorGlyph(mErrorStatus);
                    if (mErrorStatus.IsError() == true)
                    {
                        ModelModified = false;
                    }
                }
                else
                {
                    (Document as FreewayDocument).FlushErrorGlyph();
                    ModelModified = true;
                }
                // OK is enabled unless the request reported an error; a status that is not OK but
                // is not an error still counts as modified.
                SetModelStateModified(ModelModified);
                mbPreviewInProgresss = false;
                if (mbNeedRibbonCategoryUpdate == true)
                {
                    UpdateActiveCommandPageCategories();
                }
                FusionPerfCategory.EndRecordingTime(FusionPreviewCyclePerfCategory.Fusion_PreviewTime);
                // Starts the timer for the gap before the next preview.
                FusionPerfCategory.StartRecordingTime(FusionPreviewCyclePerfCategory.Fusion_PostPreviewTime, true);
                return true;
            }
            catch (BenignCommandEndRequestException exp)
            {
                // A subclass asked to end during this preview: cancel and discard the changes, or
                // simply End so that OnEnd applies its usual commit or rollback.
                if(exp.mbCancelChanges)
                {
                    CancelCommandExplicit(false);
                }
                else
                {
                    End();
                }

                // When Preview runs from OnBegin, the request is also passed on to OnBegin's
                // caller after the command has ended.
                if (mbInteractorBeginInProgress == true)
                    throw exp;
            }
            catch (Exception)
            {
                // Any other failure is swallowed: the guard is reset and the method returns false,
                // leaving the previous preview state as it was.
                mbPreviewInProgresss = false;
            }
            return false;
        }
        #endregion

        protected internal bool PreviewWithUndoStarted
        {
            get
            {
                return mbPreviewWithUndoStarted;
            }
            set
            {
                mbPreviewWithUndoStarted = value;
            }
        }
        /// <summary>
        /// Does nothing when the state is unchanged; otherwise updates the flag and the OK option.
        /// </summary>
        protected void ReadyForApply(bool ready)
        {
            if (mbModelStateModified == ready)
                return;
            SetModelStateModified(ready);
        }
        /// <summary>
        /// Records the flag, and for context-page interactors enables or disables OK in the
        /// apply/cancel state and refreshes its ribbon control.
        /// </summary>
        private void SetModelStateModified(bool modified)
        {
            if (mbModelStateModified == modified)
                return;
            mbModelStateModified = modified;
            if (!(this is IContextPageDisplayer))
                return;
            // enable the ok in the ok-cancel Command state
            mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, modified);
            // call update on the commandstate to update the UI Rep
            mApplyCancelCommandState.UpdateRibbonControl();
        }

        /// <summary>
        /// Interactors without a context page are always ready; otherwise commands that need
        /// OK/Cancel are ready only while OK is enabled, and other commands are always ready.
        /// </summary>
        public override bool IsReady
        {
            get
            {
                if (this is IContextPageDisplayer == false)
                    return true;
                bool ret = true;
                if ((Command as FreewayCommand).NeedsOKCancel == true)
                    ret = mApplyCancelCommandState.IsOptionEnabled(CommandFrameworkRes.IDS_OK);
                return ret;
            }
        }
        /// <summary>
        /// Removes the current preview: clears the highlight set, undoes and discards the preview
        /// transactions, detaches the temporary graphics and, when the selection is gone,
        /// deactivates selection-dependent states and preview adorners.
        /// </summary>
        private void RollbackPreview(bool selectionGone)
        {
            // Clear the highlight set always
            Document.HighlightSet.Clear();
            if (mbPreviewWithUndoStarted == true)
            {
                // Undo and discard only when an incremental preview exists; the flag is reset so
                // the next preview starts a new one.
                Application.TransactionManager.UndoForDiscardCurrentTransactions(true);
                mbPreviewWithUndoStarted = false;
            }
            RemoveInteractorTemporaryGraphics();
            if (selectionGone == true)
            {
                if (IsSequentialCommand == false)
                {
                    // Only static commands have all their states present; their
                    // selection-dependent states are deactivated permanently (temporary false)
                    // because their inputs are gone.
                    foreach (FreewayCommandState cmdState in mCommandStates)
                    {
                        if (cmdState.SelectionDependent == true)
                        {
                            cmdState.Deactivate(false);
                        }
                    }
                }
                ClearAllPreviewAdorners();
                // Priority selection modes are dropped and command selection resumes so that a new
                // selection can be made.
                CommandSelectionMode.RemoveAllPrioritySelectionModes();
                if (mCommandSelectionSuspender != null)
                {
                    mCommandSelectionSuspender.Resume();
                }
            }
            // A committed step keeps OK enabled even though the preview was removed.
            if (mbStepCommitted == false)
                SetModelStateModified(false);
            // The marking menu is told, through CancelCommand, that the preview is gone.
            FireCommandEvent(new SupportMMCmdEventArgs(SupportMMCmdEventArgs.Context.CancelCommand));
            UpdateDocumentSelectionSets();
            Document.Draw();
        }


        /// <summary>
        /// Hook for subclasses; Cancel calls it before the transaction is discarded.
        /// </summary>
        protected virtual void OnCancel()
        {
        }
        /// <summary>
        /// Calls OnCancel, discards the command's multi-transaction unless the command spawns
        /// others, optionally clears the error glyph, and ends the command. The command's user name
        /// is captured first for the memory statistics taken after End.
        /// </summary>
        private void Cancel(bool clearErrorStatus)
        {
            String commandIdToReread = "";
            if (Command != null)
            {
                commandIdToReread = Command.UserName;
            }

            OnCancel();
            // Commands that spawn other commands never opened a multi-transaction in OnBegin, so
            // there is nothing of theirs to discard.
            if (Command != null && ((Command as FreewayCommand).SpawnsOtherCommands == false))
            {
                AbortMultiTransactionForCommand();
            }
            if (clearErrorStatus == true && Document != null)
            {
                (Document as FreewayDocument).FlushErrorGlyph();
            }

            // CancelCommandExplicit has set mExplicitCancelInvoked, so OnEnd does not also commit
            // or roll back.
            End();
            // Debug builds with memory monitoring running dump memory statistics labelled with the
            // command name.
            if (Configuration.BuildType == Configuration.BuildTypeEnum.Debug && Autodesk.Catalyst.Freeway.Components.FIUtility.MemoryDumpUtil.MemoryMonitoringStarted())
            {
                Autodesk.Catalyst.Freeway.Components.FIUtility.MemoryDumpUtil.DumpMemoryStatistics(commandIdToReread);
            }
        }

        /// <summary>
        /// Hook called by Apply after a successful commit and before the multi-transaction ends.
        /// </summary>
        protected virtual void OnApply()
        {
        }
        /// <summary>
        /// Does nothing when the command is not interacting or the inputs are invalid. During
        /// OnBegin or a preview it throws instead, so the apply takes place only after the current
        /// call has unwound; there the end happens through End, which commits when mbCommitOnEnd is
        /// set.
        /// </summary>
        protected void ApplyAndEndCommand()
        {
            if (IsInteracting == false)
                return;
            bool ret = ValidateInputsForRequest(false);
            if (ret == false)
                return;
            if (mbInteractorBeginInProgress == false &&
                mbPreviewInProgresss == false)
                ApplyCommandExplicit();
            else
            {
                // mbCancelChanges stays false, so catchers call End rather than cancel.
                BenignCommandEndRequestException exp = new BenignCommandEndRequestException();
                exp.mbBeginInProgress = this.mbInteractorBeginInProgress;
                // when command is waitng on begin to  complete then dont throw this exception,
                // instead keep request end as waiting. Once the BEGIN is complete, the end request
                // would be fulfilled at the end of preview.
                throw exp;
            }
        }
        /// <summary>
        /// Same deferral as ApplyAndEndCommand, but it does not validate, and the exception carries
        /// mbCancelChanges so the catcher discards the changes.
        /// </summary>
        protected void CancelAndEndCommand()
        {
            if (IsInteracting == false)
                return;
            if (mbInteractorBeginInProgress == false &&
                mbPreviewInProgresss == false)
                CancelCommandExplicit(true);
            else
            {
                BenignCommandEndRequestException exp = new BenignCommandEndRequestException();
                // when command is waitng on begin to  complete then dont throw this exception,
                // instead keep request end as waiting. Once the BEGIN is complete, the end request
                // would be fulfilled at the end of preview.
                exp.mbBeginInProgress = this.mbInteractorBeginInProgress;
                exp.mbCancelChanges = true;
                
                throw exp;
            }
        }
        /// <summary>
        /// Does nothing for commands that do not spawn others or for unknown ids; otherwise it
        /// always throws, so no code after a SpawnCommand call in the caller runs.
        /// </summary>
        protected void SpawnCommand(String commandId, bool asSeperate)
        {
            if ((Command as FreewayCommand).SpawnsOtherCommands == false)
                return;
            FreewayCommand cmd = Application.CommandManager.Commands[commandId] as FreewayCommand;
            if (cmd == null)
                return;
            BenignSpawnCommandException exp = new BenignSpawnCommandException();
            exp.mbBeginInProgress = this.mbInteractorBeginInProgress;
            exp.mCommandToSpawn = commandId;
            exp.mbSpawnSeperate = asSeperate;
            throw exp;
        }
        /// <summary>
        /// Marks the target as nested or separate, records this command as its parent and the
        /// invocation method, runs it on the active document, then clears the invocation method.
        /// The id is not checked again, because SpawnCommand already checked it.
        /// </summary>
        private void SpawnCommandI(String commandId, bool asSeperate)
        {
            FreewayCommand cmd = Application.CommandManager.Commands[commandId] as FreewayCommand;
            cmd.CommandSpawnedStatus = asSeperate == false ? FreewayCommand.SpawnedStatus.Nested : FreewayCommand.SpawnedStatus.Separate;
            cmd.SpawingParentCommand = (Command as FreewayCommand).UniqueIdentifier;
            cmd.InvocationMethod = Command.UserName;
            cmd.Execute(Application.ActiveDocument);
            cmd.InvocationMethod = String.Empty;
        }

        /// <summary>
        /// Spawning commands never commit. Otherwise it stops performance logging and commits: on
        /// success it fires the apply event, calls OnApply, ends the command's multi-transaction
        /// unless nested, and calls End only for an explicit apply, because OnEnd itself calls
        /// Apply. With nothing committed it undoes and discards everything.
        /// </summary>
        private void Apply()
        {
            if ((Command as FreewayCommand).SpawnsOtherCommands == true)
                return;

            //Stop recording perfmon logs
            if (mPreviewLogger != null)
            {
                FusionPerfCategory.EndLogging(mPreviewLogger);
                mPreviewLogger = null;
            }

            // Example: a cyclic command committed a step earlier (mbStepCommitted true); now the
            // inputs are empty, so CommitStep returns false, yet the earlier step is still
            // applied.
            if (CommitStep() == true || mbStepCommitted == true)
            {
                FireCommandEvent(new SupportMMCmdEventArgs(SupportMMCmdEventArgs.Context.ApplyCommand));
                OnApply();
                if (mbExecutedAsNested == false)
                    Application.TransactionManager.EndMultiTransaction(OnTransactionManagerUndoRedo);
                if (mExplicitApplyInvoked == true)
                    End();
            }
            else
            {
                Application.TransactionManager.UndoAndDiscard(OnTransactionManagerUndoRedo);
            }
        }

        /// <summary>
        /// For cyclic commands each cycle commits, ends the command's multi-transaction and starts
        /// a new one, so every cycle is its own undo step, and the command stays active. Non-cyclic
        /// commands apply and end through ApplyAndEndCommand, which may throw if a preview or
        /// OnBegin is running.
        /// </summary>
        protected bool CommitCycle()
        {
            if(mIsCyclic)
            {
                if (CommitStep() == true)
                {
                    Application.TransactionManager.EndMultiTransaction(OnTransactionManagerUndoRedo);
                    StartMultiTransactionForCommand();
                    return true;
                }
                return false;
            }

            ApplyAndEndCommand();
            return false;
        }

        /// <summary>
        /// Hook called after the error glyph is shown and before the step transaction is aborted.
        /// </summary>
        protected virtual void OnCommitStepFailed() { }

        /// <summary>
        /// Returns false only when validation fails. An execution error still returns true but
        /// leaves mbStepCommitted unchanged, so callers must look at that flag to learn whether
        /// anything was committed.
        /// </summary>
        protected bool CommitStep()
        {
            bool ret = ValidateInputsForRequest(false);
            if (ret == false)
            {
                return false;
            }
            // The preview is undone first, so the final execution runs on the model as it was
            // before previewing.
            if (mbPreviewWithUndoStarted == true)
            {
                Application.TransactionManager.UndoPreviewTransactions();
                mbPreviewWithUndoStarted = false;
            }
            if (mbPreviewStepStarted == false)
            {
                Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, null, null, false);
                mbPreviewStepStarted = true;
            }

            // A fresh status keeps warnings from the preview out of the commit's error check.
            FreewayStatus stat = new FreewayStatus();
            ExecuteRequest(false, ref stat);
            if (stat.IsError() == true)
            {
                (Document as FreewayDocument).ShowErrorGlyph(stat);
                OnCommitStepFailed();
                // On error, the step transaction is aborted, and the preview-step flag is cleared
                // with it.
                Application.TransactionManager.AbortMultiTransaction();
                mbPreviewStepStarted = false;
            }
            else
            {
                // Successful step: the step transaction closes inside the command's
                // multi-transaction, and the preview-step flag is cleared so the next preview
                // opens a new one.
                Application.TransactionManager.EndMultiTransaction(null);
                mbPreviewStepStarted = false;
                (Document as FreewayDocument).FlushErrorGlyph();
                mbStepCommitted = true;
            }
            // After a commit the preview graphics go away, and OK follows whether any step has
            // been committed.
            RemoveInteractorTemporaryGraphics();
            ReadyForApply(mbStepCommitted);
            mbHadValidInputsForPreview = false;
            return true;
        }
        /// <summary>
        /// Takes over states cached by an earlier interactor. AddCommandState subscribes the
        /// diverter again (OnEnd removed it) and re-registers sequential states; because the cached
        /// list already starts with an initializer, no second one is inserted. All three options
        /// are enabled, and the initialized flag makes OnBegin skip CreateCommandStates.
        /// </summary>
        internal void InitiateFromExisting(FreewayCmdInteractorCache cache)
        {
            if(IsSequentialCommand)
            {
                mCmdStateSeqManager.OnQuerySeqStateDataEvent += SequenceManagerQueryStateEventDiverter;
            }
            if (cache.CommandStates != null)
            {
                foreach (FreewayCommandState cmdState in cache.CommandStates)
                {
                    AddCommandState(cmdState);
                    cmdState.CmdInteractor = this;
                }
            }
            if (cache.ApplyCancelCommandState != null)
            {
                mApplyCancelCommandState = cache.ApplyCancelCommandState;
                mApplyCancelCommandState.OnCommandStateEvent += ApplyCancelCommandStateEventSink;
                mApplyCancelCommandState.CmdInteractor = this;
                mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, true);
                mApplyCancelCommandState.EnableOption(CommandFrameworkRes.CANCEL_IDS, true);
                mApplyCancelCommandState.EnableOption(CommandFrameworkRes.DONE_IDS, true);
            }
            mSelCmdStatesPill = cache.FreewaySelCmdStatePill;
            mbCommandStatesInitialized = true;
        }
        /// <summary>
        /// Context-page interactors add or remove their ribbon category handler, refresh the
        /// categories, and on registration also refresh each state's controls.
        /// </summary>
        private void UpdateContextPageCategoryDisplay(bool register)
        {
            if (!(this is IContextPageDisplayer))
                return;
            if (register == true)
            {
                Application.CommandManager.OnCommandEventQueryRibbonCategories += CommandQueryRibbonPageCategorySink;
            }
            else
            {
                Application.CommandManager.OnCommandEventQueryRibbonCategories -= CommandQueryRibbonPageCategorySink;
            }

            UpdateActiveCommandPageCategories();
            if (register == true) // need to update the controls
            {
                UpdateContextPageControls();
            }
        }
        /// <summary>
        /// Skipped during OnBegin and for interactors without a context page. A document whose
        /// status is not OK forces the modified flag to false; then the page categories, the OK
        /// option, each state's ribbon control and the selection filter are refreshed, and the
        /// marking menu is told whether new data is available.
        /// </summary>
        private void UpdateActiveCommandPageCategories()
        {
            if (mbInteractorBeginInProgress == true)
                return;
            if (!(this is IContextPageDisplayer))
                return;
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (doc != null)
            {
                if (doc.IsCurrentStatusOK() == false)
                {
                    mbModelStateModified = false;
                }
            }
            Application.ActiveDocument.ActiveSheet.EditContext.UpdateActiveCommandPageCategories();
            mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, mbModelStateModified);
            mApplyCancelCommandState.UpdateRibbonControl();
            IImplementsRibbonUIRepresentation cmdStateUIRep;

            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                cmdStateUIRep = cmdState as IImplementsRibbonUIRepresentation;
                if (cmdStateUIRep != null)
                {
                    cmdStateUIRep.UpdateRibbonControl();
                }
            }
            UpdateSelFilterControls();
            mbNeedRibbonCategoryUpdate = false;
            if (mbModelStateModified == true)
            {
                FireCommandEvent(new SupportMMCmdEventArgs(SupportMMCmdEventArgs.Context.NewDataAvailable));
            }
            else
            {
                FireCommandEvent(new SupportMMCmdEventArgs(SupportMMCmdEventArgs.Context.CancelCommand));
            }
        }
        // returns the index of the TabPage in which the group exist,
        // and the command button exists. This page numbebr + group number
        // iscalculated based on the valid command buttons along with Org commands
        internal int GetRibbonPageGroupIndex(String groupName)
        {
            // Counts distinct groups in state order, skipping consecutive states of the same
            // group. Example: states in groups A, A, B, C give A=0, B=1, C=2, and the apply/cancel
            // or selection filter group (which come after them) gets 3. Unknown names return -1.
            int index = 0;
            String lastGroup = null;
            // returns the group set of valid command state
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                if (cmdState is IImplementsRibbonUIRepresentation)
                {
                    String cmdStateGroupName = (cmdState as IImplementsRibbonUIRepresentation).ControlRibbonGroupName;
                    if (lastGroup == cmdStateGroupName)
                        continue;
                    if (cmdStateGroupName == groupName)
                        return index;
                    lastGroup = cmdStateGroupName;
                    index++;
                }
            }
            // ok cancel only appear in case of group name of commmand
            // with ok, cancel paras
            if (mApplyCancelCommandState != null && mApplyCancelCommandState.ControlRibbonGroupName == groupName)
                return index;
            // Allow the group index query for the Selection filter, although it assume 
            // the last index in the tab strip
            if (mSelectionFilterUIState != null && mSelectionFilterUIState.ControlRibbonGroupName == groupName)
                return index;
            return -1;
        }
        /// <summary>
        /// Position of a state among the states of one group, counting only states that are active
        /// or are selection states. Example: in group G with s1 active, s2 inactive and s3 active,
        /// s3 is at index 1 and s2 returns -1.
        /// </summary>
        internal int GetCommandStateIndexWithinRibbonGroup(String groupName, FreewayCommandState state)
        {
            int index = 0;
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                if (cmdState is IImplementsRibbonUIRepresentation)
                {
                    // Special cmdstates are selction types or the activated types
                    if( (cmdState.Active == true) || (cmdState is SelectionCommandState ) )
                    {
                        String cmdStateGroupName = (cmdState as IImplementsRibbonUIRepresentation).ControlRibbonGroupName;
                        if (cmdStateGroupName == groupName)
                        {
                            if (cmdState == state)
                                return index;
                            index++;
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Subscribes the diverter and appends the state. The first non-initializer state added to
        /// an empty list gets an initializer state placed before it. Sequential commands register
        /// the state with the sequence manager, and an initializer only when initializer data
        /// exists. Pill-capable states become pill slots.
        /// </summary>
        protected void AddCommandState(FreewayCommandState commandState)
        {
            commandState.OnCommandStateEvent += CommandStateEventDiverter;
            if (mCommandStates.Count == 0 && (commandState is FreewayInteractorInitializerCommandState) == false)
            {
                FreewayInteractorInitializerCommandState initalizerCmdState = new FreewayInteractorInitializerCommandState(Application, this);
                initalizerCmdState.OnCommandStateEvent += CommandStateEventDiverter;
                mCommandStates.Add(initalizerCmdState);
                if (IsSequentialCommand && mInitializerData != null)
                {
                    mCmdStateSeqManager.Add(initalizerCmdState);
                }
            }

            mCommandStates.Add(commandState);

            if (IsSequentialCommand)
            {
                bool ret = true;
                if (commandState is FreewayInteractorInitializerCommandState)
                {
                    // An initializer state joins the sequence only when there is initializer data
                    // for it to supply.
                    ret = (mInitializerData == null) ? false : true;
                }
                if (ret == true)
                {
                    mCmdStateSeqManager.Add(commandState);
                }
            }            
            
            if (commandState is Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI.IPillSlot)
            {
                Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI.IPillSlot cmdState = commandState as Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI.IPillSlot;
                if (cmdState.ValidForSelectionPill)
                {
                    AddToSelectionPill(cmdState);
                }
            }
        }
        /// <summary>
        /// Unsubscribes the diverter and drops the state from the list.
        /// </summary>
        protected void RemoveCommandState(FreewayCommandState commandState)
        {
            commandState.OnCommandStateEvent -= CommandStateEventDiverter;
            mCommandStates.Remove(commandState);
        }
        // Use this to make sure no request is fired at the time of explicit activation and deactivation
        // through the commandstate related output call backs
        protected void ActivateCommandStateExplicitly(FreewayCommandState cmdState, bool bResuming)
        {
            cmdState.Activate(bResuming);
        }
        protected void DeactivateCommandStateExplicitly(FreewayCommandState cmdState, bool temporary)
        {
            cmdState.Deactivate(temporary);
        }
        /// <summary>
        /// Decided by type alone: interactors that implement ISequentialCommandInteractor run their
        /// states through the shared sequence manager instead of activating them all at once.
        /// </summary>
        public bool IsSequentialCommand
        {
            get
            {
                return this is ISequentialCommandInteractor ? true : false;
            }
        }


        /// <summary>
        /// Created on first access from the command's user name and activated immediately; OnEnd
        /// deactivates it.
        /// </summary>
        public CommandSelectionMode CommandSelectionMode
        {
            get
            {
                if (mCommandSelectionMode == null)
                {
                    mCommandSelectionMode = new CommandSelectionMode(Command.UserName);
                    mCommandSelectionMode.Activate = true;
                }
                return mCommandSelectionMode;
            }
        }
        /// <summary>
        /// Keeps this command out of LastCommandIdentifier in both OnBegin and OnEnd.
        /// </summary>
        protected void IgnoreForRepeatCmd()
        {
            mbIgnoreForRepeatCmd = true;
        }
        /// <summary>
        /// Write-only one-shot switch; the diverter clears it after the next event.
        /// </summary>
        protected bool TemporaryDisablePreview
        {
            set
            {
                mbTempDiablePreview = value;
            }
        }

        /// <summary>
        /// Sequential events go to the shared sequence manager. Every other event reaches the
        /// subclass sink and may then trigger one preview, unless OnBegin is running, the command
        /// spawns others, the event is nested inside another preview request, or preview was
        /// disabled for this event. End and spawn requests thrown from the sink are handled here or
        /// passed on to OnBegin.
        /// </summary>
        private void CommandStateEventDiverter(object sender, CommandStateEventArgs eventArgs)
        {
            if (this is ISequentialCommandInteractor && eventArgs is SequentialCommandStateEventArgs)
            {
                // seqeunce manager takes care of divertion to all interactions
                // divert to sequence manager
                mCmdStateSeqManager.OnCommandStateSequencerEvent(sender, eventArgs);
                // The sequence manager may have changed active states, so a pending ribbon update
                // is applied right away.
                if (mbNeedRibbonCategoryUpdate == true)
                {
                    UpdateActiveCommandPageCategories();
                }
            }
            else
            {
                try
                {
                    // Activation changes never preview; outside OnBegin, a non-temporary change of
                    // a ribbon-represented state marks the ribbon categories for update.
                    if ((eventArgs as CmdStateActiveConditionChangeEventArgs) != null)
                    {
                        if (mbInteractorBeginInProgress == false)
                        {
                            // the state activation/de-activation is notified
                            // update the category data for enabling/disabling the controls in the page
                            FreewayCommandState cState = sender as FreewayCommandState;
                            if (((eventArgs as CmdStateActiveConditionChangeEventArgs).resumingOrTempDeactivation == false)
                                && (cState as IImplementsRibbonUIRepresentation != null))
                            {
                                mbNeedRibbonCategoryUpdate = true;
                            }
                        }
                        return;  // no preview is applicable for the active condition change
                    }
                    // skip the additional event callbacks caused right under
                    // this stack frame as part of the preview attempt
                    if (mbRequestForPreviewWaiting == true)
                    {
                        // A request is already waiting, so this event is a nested callback raised
                        // while handling another; it must not start a second preview.
                        mbIgnorePreviewForThisEvent = true;
                    }
                    else
                        mbRequestForPreviewWaiting = ((mbInteractorBeginInProgress == false) && (eventArgs.eventTriggersPreview == true));
                    // The subclass sink sees the event first, so it can update inputs, disable
                    // preview, or request an end or spawn before Preview runs.
                    DivertCmdStateEventToInteractorSink(sender, eventArgs);
                    // A sink that disabled preview also cancels the waiting request, so later
                    // events are not treated as nested.
                    if (mbTempDiablePreview == true)
                        mbRequestForPreviewWaiting = false;
                    if (mbInteractorBeginInProgress == false && eventArgs.eventTriggersPreview == true &&
                        Command != null && ((Command as FreewayCommand).SpawnsOtherCommands == false) && mbIgnorePreviewForThisEvent == false && mbTempDiablePreview == false)
                    {
                        Preview();
                    }
                    // Both one-shot flags are reset so that only this event is affected.
                    mbTempDiablePreview = false;
                    mbIgnorePreviewForThisEvent = false;
                }
                catch (BenignCommandEndRequestException exp)
                {
                    // During OnBegin the request goes back to OnBegin's catch, which acts on it
                    // after activation; otherwise the cancel or End happens now.
                    if (exp.mbBeginInProgress == true)
                        throw exp;
                    else
                    {
                        if(exp.mbCancelChanges)
                        {
                            CancelCommandExplicit(true);
                        }
                        else
                        {
                            End();
                        }
                    }
                }
                catch (BenignSpawnCommandException exp)
                {
                    // As for end requests: during OnBegin the spawn is deferred, otherwise the
                    // command starts now.
                    if (exp.mbBeginInProgress == true)
                        throw exp;
                    else
                    {
                        SpawnCommandI(exp.mCommandToSpawn, exp.mbSpawnSeperate);
                    }
                }
            }

        }
        // Interactor listens to the cancel/ ok state usually, to cancel or apply the command
        public void ApplyCancelCommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
        {
            // Only OptionChanged events act. Cancel and Done both cancel explicitly; any other
            // option, which is OK, applies explicitly.
            OptionCommandStateEventArgs args = cmdEventArgs as OptionCommandStateEventArgs;
            if (args.mContextArg == OptionCommandStateEventArgs.ContextArgs.OptionChanged)
            {
                OptionsCommandState cmdState = sender as OptionsCommandState;
                if (cmdState.SelectedOption == CommandFrameworkRes.CANCEL_IDS || cmdState.SelectedOption == CommandFrameworkRes.DONE_IDS)
                {
                    CancelCommandExplicit(true);
                }
                else
                {
                    ApplyCommandExplicit();
                }
            }
        }
        /// <summary>
        /// Runs after the states have been activated, even when an end or spawn request is pending;
        /// if the option is set and a sketch is active, the sketch is stopped through a change
        /// request.
        /// </summary>
        protected virtual void OnPostCommandStatesActivation()
        {
            FreewayDocument doc = Document as FreewayDocument;
            if (doc != null)
            {
                if (doc.Sheet3D.Freeway3DCreationContext.ActiveSketch != null && mbStopSketchAtBegin)
                {
                    StopSketchRequest req = new StopSketchRequest(doc);
                    FreewayStatus stat = new FreewayStatus();
                    doc.ProcessChangeRequest(req, ref stat);
                }
            }
        }

        // The commandName associated with the cursor, usually it is the command Id
        // in case the name is different from the Command Id (This is for workspace 
        // command state PANs), the commandname assocaited with the cursor needs to be
        // different from the cmdstate ID's command
        protected virtual String CommandNameForCursor()
        {
            // Default cursor command is the command's own identifier; subclasses override this
            // when the cursor must come from another command.
            return Command.UniqueIdentifier;
        }
        protected virtual void SetCmdCursor()
        {
            // The cursor is built from the icon of the ribbon control bound to that command;
            // without such a control or icon the cursor is left unchanged.
            String commandId = CommandNameForCursor();
            Command command = Application.CommandManager.Commands[commandId];
            RibbonControl rbc = Application.ControlManager.LookUpRibbonControlByCommand(command);
            if (rbc != null && rbc.Icon != null)
            {
                Cursor cmdCursor = CommandsUtil.CreateCmdCursor(command.UniqueIdentifier, rbc.Icon);
                CommandsUtil.SetCommandCursor(this, cmdCursor);
            }
        }
        /// <summary>
        /// Update perfmon logs if there are commands currently registered to perfmon (FusionCommand_Beign, FusionCommand_End).
        /// </summary>
        private void UpdatePerformanceLogs()
        {
            // Writes the current counter values only while a preview logger exists.
            if (mPreviewLogger != null)
                mPreviewLogger.UpdateLog();
        }
        /// <summary>
        /// Initialize perfmon logging output if perfmon is enabled. 
        /// </summary>
        private void InitPerfmonLogging()
        {
            // Any value of the enabling variable resets the peak and averaged rate counters. Only
            // the value 2 together with a non-empty log path creates a logger; the file name is
            // the path followed by a date stamp, the document name and the command name with a
            // .csv extension, and no separator is inserted after the path.
            string value = Environment.GetEnvironmentVariable("FUSION_PERFMON_ENABLED");
            //Clear the PFPS value from last run
            if (value != null)
            {
                FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PeakPFPS, 0);
                FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_InstantaneousPFPS, 0);
            }
            if (value != null && value.CompareTo("2") == 0)
            {
                string logPath = Environment.GetEnvironmentVariable("FUSION_PERFMON_LOGPATH");
                if (logPath == null || logPath == String.Empty) //no output to file
                    return;
                List<string> counters = new List<string>();
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_PFPS);
                counters.Add(FusionPreviewFacetingPerfCategory.Fusion_TotalFacetingTime);
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_PrePreviewTime);
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_PreviewTime);
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_PreviewCycleTime);
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_RequestExecuteTime);
                counters.Add(FusionPreviewUpdateUIPerfCategory.Fusion_PreviewUpdateUITime);
                counters.Add(FusionPreviewCyclePerfCategory.Fusion_DocumentDrawTime);
                
                mPreviewLogger = FusionPerfCategory.InitLogging(counters, null, logPath + DateTime.Now.ToString("yyyyMMdd") + "_" + Application.ActiveDocument.DisplayName + "_" + Command.UserName + ".csv", new FusionPreviewLogger()) as FusionPreviewLogger; 
            }
        }

        /// <summary>
        /// Rate = 1000 / (preview time + pre-preview time). Example: 40 + 10 = 50 gives a rate of
        /// 20; a total of 0 gives 0. The cycle time and rate counters are always written, and the
        /// peak only when it rises.
        /// </summary>
        private void UpdatePFPSTime()
        {
            long totalPreviewTime = FusionPerfCategory.GetRawValue(FusionPreviewCyclePerfCategory.Fusion_PreviewTime) + FusionPerfCategory.GetRawValue(FusionPreviewCyclePerfCategory.Fusion_PrePreviewTime);
            double pfps = 0;
            if (totalPreviewTime != 0)
            {
                double milliselap = 1000.0;
                pfps = milliselap / (double)totalPreviewTime;
            }
            FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PreviewCycleTime, totalPreviewTime);
            FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PFPS, (long)pfps);
            if (mPeakFPS < (long)pfps)
            {
                mPeakFPS = (long)pfps;
                FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_PeakPFPS, mPeakFPS);
            }

            // Every third rate the integer average is written and the buffer emptied. Example: 20,
            // 25 and 30 give 75 / 3 = 25.
            mLast3PFPSValues.Add((long)pfps);
            if (mLast3PFPSValues.Count == AVERAGE_FPS_NUMBER)
            {
                long newPFPSAverage = 0;
                foreach (long value in mLast3PFPSValues)
                {
                    newPFPSAverage += value;
                }
                FusionPerfCategory.Update(FusionPreviewCyclePerfCategory.Fusion_InstantaneousPFPS, newPFPSAverage/AVERAGE_FPS_NUMBER);
                mLast3PFPSValues.Clear();
            }

        }
        public override void OnBegin()
        {
            (Document as FreewayDocument).FlushErrorGlyph();
            //Begin command so clear old HUDs messages
            HUDManager<HUDPlaceManager>.Instance(Document).ClearAll();
            // Logging is set up before any preview, so the first valid preview can begin logging.
            InitPerfmonLogging();
            if (mSelCmdStatesPill == null)
            {
                mSelCmdStatesPill = new FreewaySelCmdStatePill(Application);
            }
            Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure.FreewaySimpleMeasureMode.DeActivateMeasureMode();
            // Set before transactions and activation, so events raised while states are activated
            // do not preview and end or spawn requests are held until activation has finished.
            mbInteractorBeginInProgress = true;
            bool spawnsOtherCommands = (Command as FreewayCommand).SpawnsOtherCommands;
            bool needsOKCancel = (Command as FreewayCommand).NeedsOKCancel;
            if (spawnsOtherCommands == false)
            {
                // Commands that spawn others do not open a multi-transaction; Cancel skips the
                // discard for them to match.
                StartMultiTransactionForCommand();
            }
            // States that came from a cache are not created again; sequential commands subscribe
            // the query handler before their states are created.
            if (mbCommandStatesInitialized == false)
            {
                if (IsSequentialCommand)
                {
                    mCmdStateSeqManager.AddEnventHandler(SequenceManagerQueryStateEventDiverter);
                }
                CreateCommandStates();
            }

            // Created once: commands that need OK/Cancel get OK and Cancel with OK disabled until
            // a preview succeeds, and all others get only Done. The group name places it on the
            // command's context page.
            if (this is IContextPageDisplayer && mApplyCancelCommandState == null)
            {
                mApplyCancelCommandState = new OptionsCommandState(Application, this);
                mApplyCancelCommandState.UniqueIdentifier = Command.UniqueIdentifier + ".ApplyCancel.";
                if (spawnsOtherCommands == false && needsOKCancel != false)
                {
                    mApplyCancelCommandState.AddApplyCancelOption(CommandFrameworkRes.IDS_OK);
                    mApplyCancelCommandState.AddApplyCancelOption(CommandFrameworkRes.CANCEL_IDS);
                    mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, false);
                }
                else
                {
                    mApplyCancelCommandState.AddApplyCancelOption(CommandFrameworkRes.DONE_IDS);
                }

                mApplyCancelCommandState.ControlRibbonGroupName = (this as IContextPageDisplayer).ContextPageName;
                mApplyCancelCommandState.OnCommandStateEvent += ApplyCancelCommandStateEventSink;
            }
            bool endCommand = false;
            bool cancelCommand = false;
            bool spawnCommand = false;
            String commandIdToSpawn = String.Empty;
            bool spawnAsNested = false;
            // Activation may raise end or spawn requests; they are caught here and acted on after
            // the event subscriptions below, so that OnEnd can remove them.
            try
            {
                if (IsSequentialCommand == false)
                {
                    //
                    // Start all states (those that are meant to start)
                    //
                    List<SelectionCommandState> selCmdStates = new List<SelectionCommandState>(2);
                    // Static commands activate every state, then activate again, as resuming, the
                    // first selection state marked DefaultActive, so that it ends up as the active
                    // selection.
                    foreach (FreewayCommandState cmdState in mCommandStates)
                    {
                        if (cmdState is SelectionCommandState)
                        {
                            selCmdStates.Add(cmdState as SelectionCommandState);
                        }
                        cmdState.Activate(false);
                    }
                    foreach (SelectionCommandState prim in selCmdStates)
                    {
                        if (prim.DefaultActive == true)
                        {
                            prim.Activate(true);
                            break;
                        }
                    }
                }
                else
                {
                    // Sequential commands hand activation to the shared manager, which raises
                    // events back through SequenceManagerEventDiverter.
                    mCmdStateSeqManager.OnCmdStateSeqMgrEvent += SequenceManagerEventDiverter;
                    mCmdStateSeqManager.BeginSequencing();
                }
            }
            catch (BenignCommandEndRequestException exp)
            {
                // Deferred end request: the flags decide between cancelling and plainly ending
                // once begin has finished.
                if (exp.mbCancelChanges == true)
                    cancelCommand = true;
                else
                    endCommand = true;

            }
            catch (BenignSpawnCommandException exp)
            {
                // Deferred spawn request; its identifier and separation flag are kept for
                // SpawnCommandI.
                spawnCommand = true;
                commandIdToSpawn = exp.mCommandToSpawn;
                spawnAsNested = exp.mbSpawnSeperate;
            }

            // Runs even when a deferred request will end the command right afterwards.
            OnPostCommandStatesActivation();
            ShowSelectionPill(false);
            FreewayCommand cmd = Command as FreewayCommand;
            //Store the last executed command for Repeat command
            if (mbIgnoreForRepeatCmd == false && cmd != null && cmd.CommandSpawnedStatus == FreewayCommand.SpawnedStatus.NotSpawned)
            {
                // Only commands started directly, not spawned ones, become the command to repeat.
                Application.ActiveDocument.Interactors.LastCommandIdentifier = Command.UniqueIdentifier;
            }
            // Its important to listen to the same events, otherwise the cancel wont get activated ie, 
            // events are bypassed (without user events, and acis dragger events)
            Application.EventManager.DocumentEvents.OnDocumentEventActivated += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            Application.EventManager.DocumentEvents.OnDocumentEventFileTranslation += new DocumentTranslationContextHandler(DocumentEvents_OnDocumentEventFileTranslation);
            Application.EventManager.DocumentEvents.OnDocumentEventOpened += new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
            Application.EventManager.DocumentEvents.OnDocumentEventSave += new DocumentEventContextHandler(DocumentEvents_OnDocumentEventSave);
            Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged += WindowEvents_OnWindowEventWindowStateChanged;


            // Adding listeners for the marking menu events
            AirMenuEvents mmEvents = Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;            
            // The marking menu event source is created and registered on first use, so the
            // subscriptions below always have a source.
            if(mmEvents == null)
            {
                mmEvents = new AirMenuEvents(Application);
                Application.EventManager.Add(mmEvents);
            }
            // The guard keeps a cached interactor from subscribing twice.
            if (mMMeventsSubscribed == false)
            {
                mmEvents.OnShowMarkingMenu += markingMenuEvents_OnShowMarkingMenu;
                mmEvents.OnHideMarkingMenu += markingMenuEvents_OnHideMarkingMenu;
                mmEvents.OnItemSelected += OnMarkingMenuEvent;
                mMMeventsSubscribed = true;
            }
            //Event for Inferencing
            if (mbSupportsEntityInferencing == true)
            {
                FreewayInteractiveEntityInferenceEvaluator.Instance.Activate(this);
            }

            // Deferred requests are carried out now that subscriptions exist, then a fresh
            // exception is thrown out of OnBegin. The begin flag is cleared first so later calls
            // behave normally.
            if (endCommand == true)
            {
                End();
                mbInteractorBeginInProgress = false;
                throw new BenignCommandEndRequestException();
            }
            else if (cancelCommand == true)
            {
                CancelCommandExplicit(true);
                mbInteractorBeginInProgress = false;
                throw new BenignCommandEndRequestException();
            }
            else if (spawnCommand == true)
            {
                SpawnCommandI(commandIdToSpawn, spawnAsNested);
                mbInteractorBeginInProgress = false;
                throw new BenignSpawnCommandException();
            }
            else if (spawnsOtherCommands == false)
            {
                // Non-spawning commands get their first preview right after begin; any pending end
                // request has already left through the throws above.
                Preview();
            }
            // Cleared before the ribbon refresh, because UpdateActiveCommandPageCategories returns
            // early while it is set.
            mbInteractorBeginInProgress = false;
            UpdateContextPageCategoryDisplay(true);
            if (mApplyCancelCommandState != null)
            {
                mApplyCancelCommandState.UpdateRibbonControl();
            }

            HUDManager<HUDPlaceManager>.Instance(Document).UpdateGlyphs();
            SetCmdCursor();
            Application.CommandManager.UpdateUI();
        }

        /// <summary>
        /// Translating a file cancels the command, resuming it first if it was suspended.
        /// </summary>
        private void DocumentEvents_OnDocumentEventFileTranslation(DocumentTranslationContext context)
        {
            if (IsSuspended)
            {
                Resume();
            }
            CancelCommandExplicit(true);
        }

        /// <summary>
        /// Opening a document cancels the command, resuming it first if it was suspended.
        /// </summary>
        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            if (IsSuspended)
            {
                Resume();
            }
            CancelCommandExplicit(true);
        }
        /// <summary>
        /// Nested commands use their parent's transaction. Otherwise a multi-transaction named
        /// after the command is opened only if none is open, with the undo/redo callback attached.
        /// </summary>
        internal protected virtual void StartMultiTransactionForCommand()
        {
            if (mbExecutedAsNested == true)
                return;
            if (Application.TransactionManager.IsMultiTransaction() == false)
            {
                Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, Command.UserName, OnTransactionManagerUndoRedo, false);
            }
        }

        /// <summary>
        /// Undo or redo inside the command's transaction is forwarded to each selection state, so
        /// they can bring their selection up to date.
        /// </summary>
        protected virtual void OnTransactionManagerUndoRedo(Autodesk.Catalyst.Components.Framework.Objects.Transactions markTransactions)
        {
            // The selection states tell the interactor that a step was undone or redone.
            foreach (FreewayCommandState state in mCommandStates)
            {
                if (state is SelectionCommandState)
                    (state as SelectionCommandState).FireUndoOccurredEvent();
            }
        }
        /// <summary>
        /// Undoes and discards the command's multi-transaction, calling the undo callback for the
        /// selection states.
        /// </summary>
        private void AbortMultiTransactionForCommand()
        {
            Application.TransactionManager.UndoAndDiscard(OnTransactionManagerUndoRedo);
        }

        /// <summary>
        /// Minimizing the document window cancels the command.
        /// </summary>
        private void WindowEvents_OnWindowEventWindowStateChanged(Autodesk.Catalyst.Components.Framework.Events.WindowEventContext ctx)
        {
            if( ctx.Window.MDIChild.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                CancelCommandExplicit(true);
            }
        }

        /// <summary>
        /// Forwards sequence events to the sequential interface. The initializer state is marked as
        /// suspended from sequencing, so beginning the sequence does not run a request for it.
        /// </summary>
        protected internal virtual void SequenceManagerEventDiverter(CmdStateSequenceManagerEventArgs seqMgrEventArgs)
        {
            (this as ISequentialCommandInteractor).OnCmdStateSequenceManagerEvent(seqMgrEventArgs);
            if (seqMgrEventArgs.CurrentCommandState is FreewayInteractorInitializerCommandState)
            {
                // skip request action invocation on begin, for the initializer command state
                seqMgrEventArgs.SuspendedFromSequencing = true;
            }
        }
        /// <summary>
        /// Forwards the manager's query to the overridable handler.
        /// </summary>
        protected internal virtual void SequenceManagerQueryStateEventDiverter(SequentialCommandStateData seqStateData)
        {
            OnCmdStateSeqManagerQueryStateEvent(seqStateData);
        }
        // to be overriden by sequential command interactors to supply non-dafult values
        // For the static commandstate the activation after default/graceful deactivation
        // is desired for all command states except selection command states.
        // Unlike sequential samples (interactor doesnt initialize all command states to make it available)
        // static command states initialize the status of command states
        protected virtual void OnCmdStateSeqManagerQueryStateEvent(SequentialCommandStateData seqData)
        {
            // Default answer: selection states are never deactivated permanently by the sequence
            // manager, so they can be activated again.
            if (seqData.CommandState is SelectionCommandState)
            {
                seqData.mbDeactivatePermanently = false;
            }
        }
        /// <summary>
        /// Disabling turns off all three options; enabling turns on Cancel and Done, but OK goes
        /// back to the modified state rather than simply true.
        /// </summary>
        private void EnableOKCancelButtons(bool enable)
        {
            if (!(this is IContextPageDisplayer))
                return;
            mApplyCancelCommandState.EnableOption(CommandFrameworkRes.CANCEL_IDS, enable);
            if (enable == false)
            {
                mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, false); ;
            }
            else
            {
                mApplyCancelCommandState.EnableOption(CommandFrameworkRes.IDS_OK, mbModelStateModified); ;
            }
            mApplyCancelCommandState.EnableOption(CommandFrameworkRes.DONE_IDS, enable);
            mApplyCancelCommandState.UpdateRibbonControl();

        }
        public override void OnSuspend()
        {
            // all suspension needs pre-switch of active sel mode, if applicable
            if (mCurrentSelectionChangeAllowMode == SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                // A pending Shift or Ctrl selection change is resolved first, so suspension does
                // not happen in the middle of a rollback.
                ResumePreviewAfterSelectionChange();
            }
            Document.HighlightSet.Clear();
            if (IsSequentialCommand == true)
            {
                // Sequential commands let the manager suspend whichever states are current.
                mCmdStateSeqManager.SuspendCurrentStates();
            }
            else
            {
                foreach (FreewayCommandState cmdState in mCommandStates)
                {
                    if (cmdState is SelectionCommandState && cmdState.Active)
                    {
                        // The last active selection state found is remembered, so OnResume
                        // reactivates only that one.
                        mActiveSelCmdStateBeforeSuspend = cmdState as SelectionCommandState;
                    }
                    // Temporary deactivation, so the states can be resumed later.
                    cmdState.Deactivate(true);
                }
            }

            // All options are disabled and the ribbon handler removed while another command runs
            // over this one.
            EnableOKCancelButtons(false);
            Application.CommandManager.OnCommandEventQueryRibbonCategories -= CommandQueryRibbonPageCategorySink;

            // suspend the marking menu events to show the marking menu
            AirMenuEvents mmEvents = Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            // Marking menu handlers are removed so that the command on top handles the menu.
            if (mmEvents != null && mMMeventsSubscribed)
            {
                mmEvents.OnShowMarkingMenu -= markingMenuEvents_OnShowMarkingMenu;
                mmEvents.OnHideMarkingMenu -= markingMenuEvents_OnHideMarkingMenu;
                mmEvents.OnItemSelected -= OnMarkingMenuEvent;
                mMMeventsSubscribed = false;
            }
            // The pill is suspended rather than hidden, so OnResume can resume it.
            HideSelectionPill(true);
        }
        public override void OnResume()
        {
            if (IsSequentialCommand == true)
            {
                mCmdStateSeqManager.ResumeSuspendedStates();
            }
            else
            {
                // Non-selection states and the remembered selection state are reactivated as
                // resuming; other selection states stay inactive.
                foreach (FreewayCommandState cmdState in mCommandStates)
                {
                    // skip activating the selecion command state that was set in active before suspend
                    if ((cmdState is SelectionCommandState == false) || (cmdState == mActiveSelCmdStateBeforeSuspend))
                        cmdState.Activate(true);
                }
                mActiveSelCmdStateBeforeSuspend = null;
            }
            // OK returns to the modified state, and the ribbon handler is registered again.
            EnableOKCancelButtons(true);
            UpdateContextPageCategoryDisplay(true);

            // resume the marking menu events to show the marking menu
            AirMenuEvents mmEvents = Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            // Marking menu handlers are added back only if suspension removed them.
            if (mmEvents != null && mMMeventsSubscribed == false)
            {
                mmEvents.OnShowMarkingMenu += markingMenuEvents_OnShowMarkingMenu;
                mmEvents.OnHideMarkingMenu += markingMenuEvents_OnHideMarkingMenu;
                mmEvents.OnItemSelected += OnMarkingMenuEvent;
                mMMeventsSubscribed = true;
            }
            ShowSelectionPill(true);
        }


        /// <summary>
        /// End of command framework (much like interactor.CmdInteractor.End())
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            // Blocks Preview for the whole teardown; cleared near the end of OnEnd.
            mbCommandEndInProgress = true;
            Application.ActiveDocument.HighlightSet.Clear();
            // Selection is released if a preview had suspended it.
            if (mCommandSelectionSuspender != null)
            {
                mCommandSelectionSuspender.Resume();
            }
            Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure.FreewaySimpleMeasureMode.DeActivateMeasureMode();
            FireCommandEvent(new SupportMMCmdEventArgs(SupportMMCmdEventArgs.Context.EndCommand));
            // Implicit end, without explicit apply or cancel: commit through Apply when
            // mbCommitOnEnd is set; otherwise roll back and either keep committed steps by ending
            // the transaction or discard everything.
            if (mExplicitCancelInvoked == false && mExplicitApplyInvoked == false)
            {
                if (mbCommitOnEnd == true)
                    Apply();
                else
                {
                    RollbackPreview(false);
                    if (mbStepCommitted == true)
                    {
                        if (mbExecutedAsNested == false)
                            Application.TransactionManager.EndMultiTransaction(OnTransactionManagerUndoRedo);
                    }
                    else
                    {
                        Application.TransactionManager.UndoAndDiscard(OnTransactionManagerUndoRedo);
                    }
                }
            }
            // the cancel cases ensure that the command end call back
            // is returned back
            if (IsSequentialCommand == true)
            {
                // Sequencing is stopped and this interactor's handlers come off the shared
                // manager, so they do not receive another command's events.
                mCmdStateSeqManager.EndSequencing(true);
                mCmdStateSeqManager.OnCmdStateSeqMgrEvent -= SequenceManagerEventDiverter;
                mCmdStateSeqManager.OnQuerySeqStateDataEvent -= SequenceManagerQueryStateEventDiverter;
            }
            else
            {
                // Static commands deactivate every state permanently.
                foreach (FreewayCommandState cmdState in mCommandStates)
                {
                    cmdState.Deactivate(false);
                }
            }
            if(mCommandSelectionMode != null)
            {
                mCommandSelectionMode.Activate = false;
            }

            //inferencing unsubscribe
            if (mbSupportsEntityInferencing == true)
            {
                FreewayInteractiveEntityInferenceEvaluator.Instance.Deactivate();
            }


            // The diverter is removed from every state; InitiateFromExisting subscribes it again
            // when the states are reused.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                cmdState.OnCommandStateEvent -= CommandStateEventDiverter;
            }
            RemoveInteractorTemporaryGraphics();
            ClearAllPreviewAdorners();
            UpdateContextPageCategoryDisplay(false);
            // Removing with new delegate instances works because delegates that wrap the same
            // method on the same target compare equal.
            Application.EventManager.DocumentEvents.OnDocumentEventActivated -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);
            Application.EventManager.DocumentEvents.OnDocumentEventFileTranslation -= new DocumentTranslationContextHandler(DocumentEvents_OnDocumentEventFileTranslation);
            Application.EventManager.DocumentEvents.OnDocumentEventOpened -= new DocumentOpenEventContextHandler(DocumentEvents_OnDocumentEventOpened);
            Application.EventManager.DocumentEvents.OnDocumentEventSave -= new DocumentEventContextHandler(DocumentEvents_OnDocumentEventSave);
            Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged -= new WindowEventContextHandler(WindowEvents_OnWindowEventWindowStateChanged);
            
            FreewayCommand cmd = Command as FreewayCommand;


            // Recorded again on end, so the repeat command refers to this command unless it was
            // spawned or excluded.
            if (mbIgnoreForRepeatCmd == false && cmd != null && cmd.CommandSpawnedStatus == FreewayCommand.SpawnedStatus.NotSpawned)
            {
                Application.ActiveDocument.Interactors.LastCommandIdentifier = Command.UniqueIdentifier;
            }
            (Command as FreewayCommand).CommandSpawnedStatus = FreewayCommand.SpawnedStatus.NotSpawned;
            (Command as FreewayCommand).SpawingParentCommand = String.Empty;

            // Marking menu handlers are removed only if they are still subscribed.
            AirMenuEvents mmEvents = Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            if (mmEvents != null && mMMeventsSubscribed == true)
            {
                mmEvents.OnShowMarkingMenu -= markingMenuEvents_OnShowMarkingMenu;
                mmEvents.OnHideMarkingMenu -= markingMenuEvents_OnHideMarkingMenu;
                mmEvents.OnItemSelected -= OnMarkingMenuEvent;
                mMMeventsSubscribed = false;
            }

            Autodesk.Catalyst.Components.Framework.Objects.Document doc = Application.ActiveDocument;
            if (doc != null)
            {
                // Keyboard focus returns to the document window.
                if (doc.DefaultWindow != null && doc.DefaultWindow.MDIChild != null)
                {
                    doc.DefaultWindow.MDIChild.Focus();
                }
            }
            mbCommandEndInProgress = false;


            // Need to remove the commandstates from the command-> UI rep control context notification
            mFreewayCmdInteractorCache = new FreewayCmdInteractorCache(mCommandStates, mApplyCancelCommandState, mSelCmdStatesPill);

            // The apply/cancel state and each command state are detached from their UI, after the
            // cache snapshot above was taken from them.
            if (mApplyCancelCommandState != null)
            {
                mApplyCancelCommandState.Detach();
                mApplyCancelCommandState.OnCommandStateEvent -= ApplyCancelCommandStateEventSink;
            }
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                cmdState.Detach();
            }

            // The command's execution context is cleared.
            Command.ExecuteContext = null; // clear the context of the command

            // Pill hidden for good rather than suspended.
            HideSelectionPill(false);
            // unregister any notification on objects related to operation
            // Common strategy for all UI related derived commands
            if (mCommandInteractorEndeventhandler != null)
                mCommandInteractorEndeventhandler(this);
            // Last step after the end event handlers have run.
            ProcessForExternalApp(Document as FreewayDocument);
        }


        internal void OnNestedCommandBegin()
        {
        }
        /// <summary>
        /// Refreshes the preview once a nested command has finished, since it may have changed the
        /// inputs.
        /// </summary>
        internal void OnNestedCommandEnd()
        {
            Preview();
        }
        /// <summary>
        /// For two specific external application names, compared in lower case, collects every body
        /// in the document; if none carries the attribute, the first body gets it with the value 1.
        /// Example: three untagged bodies, and the first is tagged; if any body is already tagged,
        /// or there are no bodies, nothing changes.
        /// </summary>
        public static void ProcessForExternalApp(FreewayDocument fwDoc)
        {
            String attribValue = null;
            String appName = ((fwDoc.Application as Autodesk.Catalyst.Freeway.Components.Application.Objects.Application).ExternalAppName).ToLower();
            if ((appName.Equals("inventor"))||(appName.Equals("inventorlt")))
            {
                List<FreewayBody> fwBodySet = new List<FreewayBody>();
                int count = 0, occCount = 0;
                ComponentUtil.RecursivelyCollectAllDocumentBodies(fwDoc.RootComponent, ref occCount, ref count, ref fwBodySet);
                if (fwBodySet.Count > 0)
                {
                    Boolean attribFound = false;
                    foreach (FreewayBody body in fwBodySet)
                    {
                        attribValue=null;
                        attribFound = FIBodyUtility.FindGenericNameAttribute(body.Tag, IDS_EXTERNAL_APP_ATTRIB_INVENTOR,ref attribValue);
                        if (attribFound)
                            break;
                    }                    
                    if(!attribFound)
                    {
                        FIBodyUtility.AddGenericNameAttribute(fwBodySet[0].Tag,IDS_EXTERNAL_APP_ATTRIB_INVENTOR, "1");
                    }
                }
            }
        }
        /// <summary>
        /// True when the sequence manager cancelled the current state and started the next; false
        /// for static commands, so Esc falls through to cancelling the command.
        /// </summary>
        protected bool CancelCurrentSequentialState()
        {
            if (IsSequentialCommand == true)
            {
                return mCmdStateSeqManager.CancelCurrentSeqStateAndStartNext();
            }
            return false;
        }
        /// <summary>
        /// The flag is set only while Cancel runs, so the nested OnEnd skips its own commit or
        /// rollback.
        /// </summary>
        private void CancelCommandExplicit(bool clearErrorStatus)
        {
            mExplicitCancelInvoked = true;
            Cancel(clearErrorStatus);
            mExplicitCancelInvoked = false;
        }
        /// <summary>
        /// The flag is set only while Apply runs, so Apply calls End and OnEnd skips committing
        /// again.
        /// </summary>
        private void ApplyCommandExplicit()
        {
            mExplicitApplyInvoked = true;
            Apply();
            mExplicitApplyInvoked = false;
        }
        public IStorageObject GraphicsCache
        {
            get
            {
                return mGraphicsCache;
            }
            set
            {
                mGraphicsCache = value;
            }
        }

        /// <summary>
        /// One shared factory instance; DisplayInteractorTemporaryGraphics reaches it for updates
        /// through this property.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                return FreewayInteractorTemporaryGraphicsFactory.Instance;
            }
        }

        ///
        /// Divert to interactor sink
        protected internal virtual void DivertCmdStateEventToInteractorSink(object sender, CommandStateEventArgs cmdEvent)
        {
            // Default routing to the abstract sink; overrides can intercept state events before
            // the subclass sees them.
            CommandStateEventSink(sender, cmdEvent);
        }
        /// <summary>
        /// Be called for ribbon to be changed (attach,deach or updating base command page definitions)
        /// </summary>
        /// <param name="context"></param>
        public void CommandQueryRibbonPageCategorySink(CommandEventQueryRibbonCategoriesContext context)
        {

            // Finds the control context whose identifier equals the plugin name, then finds or
            // creates a page category keyed by the command identifier and ordered last. It fills
            // one contextual page with the state controls, the apply/cancel controls and, when
            // there is any selection state, a selection filter panel, then adds the category to
            // the query.
            IContextPageDisplayer plugInInfo = this as IContextPageDisplayer;
            ControlContext ctxt = null;
            foreach (ControlContext control in Application.ControlManager.ControlContexts)
            {
                if (control.UniqueIdentifier == plugInInfo.PluginName)
                {
                    ctxt = control;
                    break;
                }
            }
            ControlDefinitions controlDef = ctxt.ControlDefinitions;

            // create command category

            RibbonPageCategory category = null;
            foreach (RibbonPageCategory pageCategory in ctxt.ControlDefinitions.RibbonPageCategories)
            {
                if (pageCategory.UniqueIdentifier == Command.UniqueIdentifier)
                {
                    category = pageCategory;
                    break;
                }
            }
            if (category == null)
                category = ctxt.ControlDefinitions.CreateRibbonPageCategory(Command.UniqueIdentifier);
            // The largest order value places the category after all other categories.
            category.Order = UInt32.MaxValue;

            // create command page
            RibbonPage newPage = null;

            // The page name joins the command identifier, a fixed tag and the context page name,
            // so each command has its own page that a later query finds again.
            String newPageName = Command.UniqueIdentifier + ".C4A-Page-" + plugInInfo.ContextPageName;
            foreach (RibbonPage page in controlDef.RibbonPages)
            {
                if (page.UniqueIdentifier == newPageName)
                {
                    newPage = page;
                    break;
                }
            }
            bool append = false;

            // Only a newly created page is appended to the category at the end, so repeated
            // queries do not add the same page twice.
            if (newPage == null)
            {
                newPage = controlDef.CreateRibbonPage(newPageName);
                append = true;
            }
            newPage.Text = plugInInfo.ContextPageName;
            newPage.Order = UInt32.MaxValue;
            newPage.IsContextualPage = true;
            // States without a ribbon representation are skipped.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                IImplementsRibbonUIRepresentation cmdStateImplementsRibbonUIRepresentation;
                cmdStateImplementsRibbonUIRepresentation = cmdState as IImplementsRibbonUIRepresentation;
                if (cmdStateImplementsRibbonUIRepresentation != null)
                {
                    cmdStateImplementsRibbonUIRepresentation.CreateRibbonUIRepresentation(controlDef, newPage);
                }
            }
            // OK/Cancel or Done controls go after the state controls.
            if (mApplyCancelCommandState != null)
            {
                mApplyCancelCommandState.CreateRibbonUIRepresentation(controlDef, newPage);
            }
            // Support for Selecton Filter Page
            // A command with a selection command state gets a selection filter
            // panel appended to its command page.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                // The filter state is created once and reused, and the loop stops at the first
                // selection state, so the page gets one filter panel however many selection states
                // there are.
                if(cmdState is SelectionCommandState)
                {
                    if(mSelectionFilterUIState == null)
                    {
                        mSelectionFilterUIState = new SelectionFilterCommandState(Application, this);
                    }
                    mSelectionFilterUIState.UniqueIdentifier = Command.UniqueIdentifier + "SelectionFilter";
                    mSelectionFilterUIState.Activate(false);
                    mSelectionFilterUIState.CreateRibbonUIRepresentation(controlDef, newPage);
                    Application.CommandManager.UpdateUI();
                    break;
                }
            }


            if (append == true)
                category.Pages.Add(newPage);
            // The category is added to the query's list, including when it already existed.
            context.PageCategories.Add(category);            
        }
        /// <summary>
        /// Refreshes the ribbon control of every state that has one, then the selection filter.
        /// </summary>
        public void UpdateContextPageControls()
        {
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                IImplementsRibbonUIRepresentation cmdStateUIRep = cmdState as IImplementsRibbonUIRepresentation;
                if (cmdStateUIRep != null)
                {
                    cmdStateUIRep.UpdateRibbonControl();
                }
            }
            // Selection Command State update
            UpdateSelFilterControls();
        }
        /// <summary>
        /// Refreshes the filter panel only if a ribbon query has created it.
        /// </summary>
        public void UpdateSelFilterControls()
        {
            // update the selection filter 
            if (mSelectionFilterUIState != null)
            {
                IImplementsRibbonUIRepresentation cmdStateUIRep = mSelectionFilterUIState as IImplementsRibbonUIRepresentation;
                if (cmdStateUIRep != null)
                {
                    cmdStateUIRep.UpdateRibbonControl();
                }
            }
        }
        /// <summary>
        /// Another document becoming active cancels the command, provided there is an active
        /// document.
        /// </summary>
        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            if (Application.ActiveDocument != null)
            {
                CancelCommandExplicit(true);
            }
        }
        /// <summary>
        /// Before a save, attached graphics are detached and marked; after the save they are
        /// attached again, and the mark is cleared.
        /// </summary>
        private void DocumentEvents_OnDocumentEventSave(DocumentEventContext context)
        {
            if (context.Timing == EventContextTiming.Before)
            {
                if (mTemporaryGraphicsCreated == true)
                {
                    mReattachTemporaryGraphics = true;
                    // Redundant, but done to support design change
                    RemoveInteractorTemporaryGraphics();
                }
            }
            else if (context.Timing == EventContextTiming.After)
            {
                if (mReattachTemporaryGraphics == true)
                {
                    mReattachTemporaryGraphics = false;
                    DisplayInteractorTemporaryGraphics();
                }
            }
        }
        /// <summary>
        /// Shift release goes to OnShiftKeyUp; Ctrl release, or any key released with Ctrl held,
        /// goes to OnCtrlKeyUp. The base handler always runs afterwards.
        /// </summary>
        protected override void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.ShiftKey)
                {
                    OnShiftKeyUp();
                }
            }
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.ControlKey
                    || context.KeyEventArgs.Control)
                {
                    OnCtrlKeyUp();
                }
            }
            base.KeyboardEvents_OnKeyboardEventKeyUp(context);
        }
        /// <summary>
        /// Keys are checked in order, and each later check runs only if nothing before it handled
        /// the key. Enter, Esc and Delete are always marked handled; Shift and Ctrl are marked by
        /// their handlers' return values. The base handler always runs last.
        /// </summary>
        protected override void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // Handle key shortcuts
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.ShiftKey)
                {
                    context.Handled = OnShiftKeyDown();
                }
            }
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.ControlKey)
                {
                    context.Handled = OnCtrlKeyDown();
                }
            }
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    OnEnterKeyDown();
                    context.Handled = true;
                }
            }
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    OnEscKeyDown();
                    context.Handled = true;
                }
            }
            if (context.Handled == false)
            {
                if (context.KeyEventArgs.KeyCode == System.Windows.Forms.Keys.Delete)
                {
                    OnDelKeyDown();
                    context.Handled = true;
                }
            }

            base.keyboardEvents_OnKeyboardEventKeyDown(context);
        }
        /// <summary>
        /// Enter applies only when the last preview left the model modified; otherwise it does
        /// nothing.
        /// </summary>
        protected virtual void OnEnterKeyDown()
        {
            if (mbModelStateModified == false)
                return;
            ApplyCommandExplicit();
        }
        protected virtual void OnDelKeyDown()
        {
        }
        /// <summary>
        /// Left empty: Esc is handled in the key-down path through OnEscKeyDown.
        /// </summary>
        public override void OnEscapePressed()
        {
        }

        /// <summary>
        /// Esc goes first to the command selection mode when allowed, then to cancelling the
        /// current sequential state, and only then cancels the whole command.
        /// </summary>
        protected virtual void OnEscKeyDown()
        {
            if ((mbAllowCommandSelModeToHandleEsc == true) && (CommandSelectionMode != null))
            {
                if (CommandSelectionMode.OnEscKeyDown() == true)
                {
                    return;
                }
            }
            if (CancelCurrentSequentialState() == true)
            {
                return;
            }
            CancelCommandExplicit(true);
        }
        #region Preview Rollback Specific
        // Given a command that incrementally previews (unions a commandstate result set or a request
        // result on the preview chain), will produce faux preview (rolls back the incremental preview
        // , since it may not have got effective)  whtn selection changes
        internal bool RollbackPreviewForSelectionChange()
        {
            // Only an incremental preview can be rolled back for a selection change. The subclass
            // hook runs, the preview is removed without clearing the selection, command selection
            // resumes, and priority modes are suspended. Setting the current mode to rollback
            // makes Preview return early until ResumePreviewAfterSelectionChange.
            if (mbPreviewWithUndoStarted == false)
                return false;
            PreRollbackPreviewForSelectionChange();
            RollbackPreview(false);
            if (mCommandSelectionSuspender != null)
            {
                mCommandSelectionSuspender.Resume();
            }
            if (mPriorityModeSuspender == null)
            {
                mPriorityModeSuspender = new CommandSelectionMode.CommandSelectionModeSuspender(CommandSelectionMode, CommandSelectionMode.SelectionAllowedByContext.ByCommandStateModeAndOvelaySelectionMode);
            }
            mPriorityModeSuspender.Suspend();
            mCurrentSelectionChangeAllowMode = SelectionChangeAllowMode.ChangeAllowedByPreviewRollback;
            return true;
        }
        protected virtual void PreRollbackPreviewForSelectionChange()
        {
        }
        /// <summary>
        /// Ends a selection-change rollback and previews again. Invalid inputs with the selection
        /// still present count as success: rollback-only commands then lock selection again. A
        /// missing selection drops the priority modes instead.
        /// </summary>
        internal void ResumePreviewAfterSelectionChange()
        {
            // Nothing to resume while selection is locked, because no rollback is in progress.
            if (mCurrentSelectionChangeAllowMode == SelectionChangeAllowMode.ChangeNotAllowed)
                return;
            CommandInputStatus status = CommandInputStatus.InValid;
            bool ret = ValidateInputsForRequest(ref status, true);
            bool previewSucess = ret;
            if (!ret && status != CommandInputStatus.SelectionNotSatisfied)
            {
                previewSucess = true;
            }
            // The mode is reset before Preview is called, since Preview returns early while it
            // equals ChangeAllowedByPreviewRollback.
            mCurrentSelectionChangeAllowMode = SelectionChangeAllowMode.ChangeAllowedNormally;
            if (previewSucess == true)
            {
                if (mCommandSelChangeMode == SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
                {
                    mCurrentSelectionChangeAllowMode = SelectionChangeAllowMode.ChangeNotAllowed;
                    if (mCommandSelectionSuspender != null)
                    {
                        mCommandSelectionSuspender.Suspend();
                    }
                }
            }
            else
            {
                mCommandSelectionMode.RemoveAllPrioritySelectionModes();
            }
            if (mPriorityModeSuspender != null)
            {
                mPriorityModeSuspender.Resume();
            }
            // Redraw only when the new preview actually executed.
            if (Preview() == true)
            {
                Document.Draw();
            }
        }

        internal SelectionChangeAllowMode CurrentSelChangeAllowMode
        {
            get
            {
                return mCurrentSelectionChangeAllowMode;
            }
        }

        #endregion
        #region Selection through keymodifier support

        /// <summary>
        /// With an overlay selection mode already active the key is reported handled with no
        /// change. Otherwise priority modes are suspended and, where supported, the preview is
        /// rolled back so the selection can change. It always returns true, so the key counts as
        /// handled.
        /// </summary>
        private bool OnShiftOrCtrlKeyDown()
        {
            if (CommandSelectionMode.IsOverlayedSelModeActive())
                return true;

            if (mPriorityModeSuspender == null)
            {
                mPriorityModeSuspender = new CommandSelectionMode.CommandSelectionModeSuspender(CommandSelectionMode, CommandSelectionMode.SelectionAllowedByContext.ByCommandStateModeAndOvelaySelectionMode);
            }
            mPriorityModeSuspender.Suspend();

            if (SupportsPreviewRollbackForSelChange)
            {
                RollbackPreviewForSelectionChange();
            }
            return true;
        }

        /// <summary>
        /// Focus goes back to the document window, the preview resumes where supported, the
        /// priority suspender is resumed and dropped so the next key press creates a new one, and
        /// any select-other operation ends.
        /// </summary>
        private void OnShiftOrCtrlKeyUp()
        {
            Application.ActiveDocument.DefaultWindow.MDIChild.Focus();
            if (SupportsPreviewRollbackForSelChange)
            {
                ResumePreviewAfterSelectionChange();
            }
            if (mPriorityModeSuspender != null)
            {
                mPriorityModeSuspender.Resume();
                mPriorityModeSuspender = null;
            }

            SelectOtherManager.EndOperation();
        }

        /// <summary>
        /// Overridable; the default starts the shared Shift/Ctrl selection handling and reports
        /// whether the key was handled.
        /// </summary>
        protected virtual bool OnShiftKeyDown()
        {
            return OnShiftOrCtrlKeyDown();
        }

        protected virtual void OnShiftKeyUp()
        {
            OnShiftOrCtrlKeyUp();
        }

        protected virtual bool OnCtrlKeyDown()
        {
            return OnShiftOrCtrlKeyDown();
        }

        protected virtual void OnCtrlKeyUp()
        {
            OnShiftOrCtrlKeyUp();
        }

        #endregion
        /// <summary>
        /// Asks every selection state to update its selection set from the document;
        /// RollbackPreview calls this after removing a preview.
        /// </summary>
        protected void UpdateDocumentSelectionSets()
        {
            SelectionCommandState selectionCmdState = null;
            foreach (FreewayCommandState state in mCommandStates)
            {
                if(state is SelectionCommandState)
                {
                    selectionCmdState = state as SelectionCommandState;
                    selectionCmdState.UpdateSelectionSet();
                }
            }
        }
 
        public FwCmdMarkingMenu MarkingMenu
        {
            get
            {
                return mCmdMarkingMenu;
            }
        }
        /// <summary>
        /// Remembers the shown menu only if it is a command marking menu; FireCommandEvent sends
        /// command events to it.
        /// </summary>
        protected virtual void markingMenuEvents_OnShowMarkingMenu(object sender)
        {
            if (sender != null)
            {
                if (sender is FwCmdMarkingMenu)
                {
                    mCmdMarkingMenu = sender as FwCmdMarkingMenu;
                }
            }
        }
        /// <summary>
        /// Forgets the menu only when the hidden menu is the one remembered, so hiding another menu
        /// leaves it in place.
        /// </summary>
        protected virtual void markingMenuEvents_OnHideMarkingMenu(object sender)
        {
            if (sender != null)
            {
                if (sender is FwCmdMarkingMenu && sender == mCmdMarkingMenu)
                {
                    mCmdMarkingMenu = null;
                }
            }
        }
        /// <summary>
        /// Select item: spawning commands cancel, commands with a modified model apply, others
        /// cancel. Cancel item always cancels.
        /// </summary>
        protected virtual void OnMarkingMenuEvent(object sender)
        {
            AirMenuItem airItem = sender as AirMenuItem;
            if (airItem != null)
            {
                if (airItem.Id == Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelect)
                {
                    FreewayCommand cmd = Command as FreewayCommand;
                    if (cmd != null && cmd.SpawnsOtherCommands == true)
                        CancelCommandExplicit(true);
                    else if (mbModelStateModified == true)
                        ApplyCommandExplicit();
                    else
                        CancelCommandExplicit(true);
                }
                else if (airItem.Id == Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.MarkingMenuNames.CancelItem)
                {
                    CancelCommandExplicit(true);
                }
            }
        }

        /// <summary>
        /// Public entry point that returns the overridable GetMMenuType.
        /// </summary>
        public int GetMarkingMenuType()
        {
            return GetMMenuType();
        }

        /// <summary>
        /// Returns 1 unless a subclass overrides it.
        /// </summary>
        protected virtual int GetMMenuType()
        {
            return 1;
        }
        /// <summary>
        /// Command events go only to the remembered marking menu, and nothing happens without one.
        /// </summary>
        private void FireCommandEvent(SupportMMCmdEventArgs eventArgs)
        {
            if (mCmdMarkingMenu != null)
            {
                mCmdMarkingMenu.CommandEventSink(this, eventArgs);
            }
        }
        /// <summary>
        /// Ignored until the pill exists, which OnBegin or InitiateFromExisting ensures.
        /// </summary>
        protected void AddToSelectionPill(IPillSlot slot)
        {
            if (mSelCmdStatesPill != null)
            {
                mSelCmdStatesPill.AddSlot(slot);
            }
        }
        /// <summary>
        /// Resuming after a suspension calls Resume, a first show calls Show; nothing happens when
        /// the pill is not allowed.
        /// </summary>
        protected virtual void ShowSelectionPill(bool bResume)
        {
            if (SelectionPill != null)
            {
                if (!bResume)
                {
                    SelectionPill.Show();
                }
                else
                {
                    SelectionPill.Resume();
                }
            }
        }
        /// <summary>
        /// Suspension keeps the pill for OnResume, otherwise it is hidden; nothing happens when the
        /// pill is not allowed.
        /// </summary>
        protected virtual void HideSelectionPill(bool bSuspend)
        {
            if (SelectionPill != null)
            {
                if (!bSuspend)
                {
                    SelectionPill.Hide();
                }
                else
                {
                    SelectionPill.Suspend();
                }
            }
        }
        /// <summary>
        /// By default the pill is allowed only when it exists and has at least one slot.
        /// </summary>
        public virtual bool IsSelectionPillAllowed()
        {
            bool bAllowed = false;
            if (mSelCmdStatesPill != null && mSelCmdStatesPill.NumSlots > 0)
            {
                bAllowed = true;
            }
            return bAllowed;
        }
    }
}
