using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Freeway.CommandFramework;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes
{
    /// <summary>
    /// The selection modes of one command: a mode per selection state, of which one is active, and
    /// at most one overlay mode (a temporary mode that takes priority, for example while a
    /// modifier asks for a reference). Listeners of the overlay hear when it is activated,
    /// suspended, resumed or deactivated.
    /// </summary>
    public class CommandSelectionMode
    {
        public enum SelModeEvent
        {
            Activated,
            Deactivated,
            Suspended,
            Resumed
        }

        /// <summary>
        /// Which selection a suspender holds off: that of the states, or that of the states and
        /// the overlay.
        /// </summary>
        public enum SelectionAllowedByContext
        {
            ByCommandStateMode,
            ByCommandStateModeAndOvelaySelectionMode
        }

        public delegate void SelModeCallback(FilterSelectionMode selMode, SelModeEvent evnt);

        private string mName;
        private bool mbActive;
        private List<CommandStateSelectionMode> mStateModes = new List<CommandStateSelectionMode>();
        private CommandStateSelectionMode mActiveStateMode;
        private FilterSelectionMode mOverlayMode;
        private SelModeCallback mOverlayCallback;
        private SelectionSet mDefaultSelectionSet;
        private int mStateModeSuspensions;
        private int mOverlaySuspensions;

        public CommandSelectionMode(string name)
        {
            mName = name;
            mDefaultSelectionSet = new FreewaySelectionSet(name);
        }

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Deactivating the command's selection mode deactivates the modes of its states and the
        /// overlay.
        /// </summary>
        public bool Activate
        {
            get { return mbActive; }
            set
            {
                if (mbActive == value)
                    return;
                mbActive = value;
                if (!value)
                {
                    RemoveOverlayedPrioritySelMode();
                    if (mActiveStateMode != null)
                    {
                        CommandStateSelectionMode mode = mActiveStateMode;
                        mActiveStateMode = null;
                        FireSelModeEvent(mode, SelModeEvent.Deactivated);
                    }
                }
            }
        }

        public SelectionSet DefaultSelectionSet
        {
            get { return mDefaultSelectionSet; }
        }

        public CommandStateSelectionMode ActiveCommandStateSelectionMode
        {
            get { return mActiveStateMode; }
        }

        public CommandStateSelectionMode GetCommandStateSelectionMode(string selStateName)
        {
            return mStateModes.Find(mode => mode.Name == selStateName);
        }

        public void AddCommandStateSelectionMode(CommandStateSelectionMode mode)
        {
            if (!mStateModes.Contains(mode))
                mStateModes.Add(mode);
        }

        /// <summary>
        /// Makes the mode of a state the active one; the one active before is suspended.
        /// </summary>
        public void ActivateCommandStateSelectionMode(CommandStateSelectionMode mode)
        {
            if (mActiveStateMode == mode)
                return;
            if (mActiveStateMode != null)
                FireSelModeEvent(mActiveStateMode, SelModeEvent.Suspended);
            bool resumed = mode.WasActivated;
            mActiveStateMode = mode;
            mode.WasActivated = true;
            FireSelModeEvent(mode, resumed ? SelModeEvent.Resumed : SelModeEvent.Activated);
        }

        public void DeactivateCommandStateSelectionMode(CommandStateSelectionMode mode, bool temporary)
        {
            if (mActiveStateMode != mode)
                return;
            mActiveStateMode = null;
            FireSelModeEvent(mode, temporary ? SelModeEvent.Suspended : SelModeEvent.Deactivated);
        }

        public void SetOverlayedPrioritySelMode(FilterSelectionMode selMode, SelModeCallback callback)
        {
            RemoveOverlayedPrioritySelMode();
            mOverlayMode = selMode;
            mOverlayCallback = callback;
            FireSelModeEvent(selMode, SelModeEvent.Activated);
        }

        public void RemoveOverlayedPrioritySelMode()
        {
            if (mOverlayMode == null)
                return;
            FilterSelectionMode mode = mOverlayMode;
            SelModeCallback callback = mOverlayCallback;
            mOverlayMode = null;
            mOverlayCallback = null;
            if (callback != null)
                callback(mode, SelModeEvent.Deactivated);
        }

        public void RemoveAllPrioritySelectionModes()
        {
            RemoveOverlayedPrioritySelMode();
        }

        public bool IsOverlayedSelModeActive()
        {
            return mOverlayMode != null && mOverlaySuspensions == 0;
        }

        /// <summary>
        /// Esc first removes an overlay mode; true when it did.
        /// </summary>
        public bool OnEscKeyDown()
        {
            if (mOverlayMode == null)
                return false;
            RemoveOverlayedPrioritySelMode();
            return true;
        }

        /// <summary>
        /// True when the selected object is in the set of a selection state other than the active
        /// one.
        /// </summary>
        public bool IsSelectionAddedToOtherSelectionSet(Selection selection)
        {
            if (selection == null || selection.PathedObject == null)
                return false;
            foreach (CommandStateSelectionMode mode in mStateModes)
            {
                if (mode == mActiveStateMode || mode.SelectionState == null)
                    continue;
                SelectionSet set = mode.SelectionState.GetSelectionSet();
                if (set != null && set != mDefaultSelectionSet && set.Contains(selection.PathedObject))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tells the listener of the mode (the overlay's callback) what happened to it.
        /// </summary>
        public void FireSelModeEvent(FilterSelectionMode selMode, SelModeEvent evnt)
        {
            if (selMode != null && selMode == mOverlayMode && mOverlayCallback != null)
                mOverlayCallback(selMode, evnt);
            CommandStateSelectionMode stateMode = selMode as CommandStateSelectionMode;
            if (stateMode != null)
                stateMode.LastEvent = evnt;
        }

        private void Suspend(SelectionAllowedByContext context)
        {
            mStateModeSuspensions++;
            if (context == SelectionAllowedByContext.ByCommandStateModeAndOvelaySelectionMode && mOverlayMode != null)
            {
                mOverlaySuspensions++;
                FireSelModeEvent(mOverlayMode, SelModeEvent.Suspended);
            }
        }

        private void Resume(SelectionAllowedByContext context)
        {
            if (mStateModeSuspensions > 0)
                mStateModeSuspensions--;
            if (context == SelectionAllowedByContext.ByCommandStateModeAndOvelaySelectionMode && mOverlaySuspensions > 0)
            {
                mOverlaySuspensions--;
                if (mOverlayMode != null)
                    FireSelModeEvent(mOverlayMode, SelModeEvent.Resumed);
            }
        }

        /// <summary>
        /// Holds off selection of a command for as long as it is suspended.
        /// </summary>
        public class CommandSelectionModeSuspender
        {
            private CommandSelectionMode mMode;
            private SelectionAllowedByContext mContext;
            private bool mbSuspended;

            public CommandSelectionModeSuspender(CommandSelectionMode mode, SelectionAllowedByContext context)
            {
                mMode = mode;
                mContext = context;
            }

            public bool Suspended
            {
                get { return mbSuspended; }
            }

            public void Suspend()
            {
                if (mbSuspended)
                    return;
                mbSuspended = true;
                mMode.Suspend(mContext);
            }

            public void Resume()
            {
                if (!mbSuspended)
                    return;
                mbSuspended = false;
                mMode.Resume(mContext);
            }
        }
    }

    /// <summary>
    /// The selection mode of one selection state: it allows what the state's filters accept.
    /// </summary>
    public class CommandStateSelectionMode : ModelSiblingFilterSelectionMode
    {
        private CommandSelectionMode mCommandSelectionMode;
        private SelectionCommandState mSelectionState;

        public CommandStateSelectionMode(CommandSelectionMode commandSelectionMode, SelectionCommandState selectionState)
        {
            mCommandSelectionMode = commandSelectionMode;
            mSelectionState = selectionState;
            AutoSelect = selectionState.ValidForAutoSelect;
        }

        public string Name
        {
            get { return mSelectionState.SelectionStateName; }
        }

        public CommandSelectionMode CommandSelectionMode
        {
            get { return mCommandSelectionMode; }
        }

        public SelectionCommandState SelectionState
        {
            get { return mSelectionState; }
        }

        /// <summary>
        /// When true, what is selected when the state is activated is taken as its picks.
        /// </summary>
        public bool AutoSelect { get; set; }

        internal bool WasActivated { get; set; }

        internal CommandSelectionMode.SelModeEvent LastEvent { get; set; }

        public override bool IsAllowed(object pathEntry)
        {
            SelectionCommandState.SelectionCmdStateFilter kind = SelectionCommandState.GetEntityKind(pathEntry);
            if (kind == SelectionCommandState.SelectionCmdStateFilter.None)
                return false;
            return (mSelectionState.Filter & kind) != 0
                || (kind == SelectionCommandState.SelectionCmdStateFilter.PlanarFace && mSelectionState.HasFilter(SelectionCommandState.SelectionCmdStateFilter.Face));
        }
    }
}
