using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Base for command states: holds the active flag, raises activation events to listeners and,
    /// when asked, keeps one Freeway modifier active after deactivation.
    /// </summary>
    public abstract class FreewayCommandState
    {
        // The application and active document.
        protected Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        // The Interactor
        protected FreewayCmdInteractor mFwInteractor;

        // The Ribbon UI components for command state used by this command state.
        // This state added to the list when its corresponding
        // Ribbon UI is created, and removed from the collection
        // when its corresponding Ribbon UI is deactived or detached.

        protected List<IControl> mUnderlyingControls = new List<IControl>();

        // Identifies if state is active or not.
        protected bool mActive = false;

        protected bool mAllowRibbonUpdate = true;

        //is command state selection dependent? -- true means it cares about the selection set, this is the most generic case
        //examples of selection dependant state would be offset, hole creation, delete command states
        //examples of non-selection dependant state would be wheel, rail selector, cylinder create
        private bool mbSelectionDependent = true;

        /// <summary>
        /// Shared by every state type; the constructor pre-increments it, so the first suffix
        /// handed out is 2, e.g. "Transformation2DCommandState2".
        /// </summary>
        private static int mUniqueId = 1;

        public FreewayCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor cmdInteractor)
        {
            mApplication = app;
            mFwInteractor = cmdInteractor;
            // Type name plus a process-wide counter keeps identifiers distinct between instances
            // of the same state type.
            mUniqueIdentifier = this.GetType().Name + (++mUniqueId).ToString();
        }

        public FreewayCmdInteractor CmdInteractor
        {
            get { return mFwInteractor; }
            set { mFwInteractor = value; }
        }

        public virtual void Detach()
        {
            CmdInteractor = null;
        }

        public bool Active
        {
            get { return mActive; }
        }

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
            set { mUniqueIdentifier = value; }
        }

        protected string mUniqueIdentifier = "";

        internal virtual bool GetPrompt(ref string prompt)
        {
            return false;
        }

        #region CommandStateEvents
        private bool mUpdateRibbonDisplay;

        public bool SelectionDependent
        {
            get { return mbSelectionDependent; }
            set { mbSelectionDependent = value; }
        }

        internal delegate void CommandStateEventHandler(Object sender, CommandStateEventArgs cmdEventArgs);
        internal event CommandStateEventHandler OnCommandStateEvent;
        protected void FireCommandStateEvent(CommandStateEventArgs cmdStateEventArgs)
        {
            if (null != OnCommandStateEvent)
            {
                OnCommandStateEvent(this, cmdStateEventArgs);
            }
        }
        #endregion
        public void DeactivateCommandState(bool updateRibbonDisplay)
        {
            // A state that is not active is left alone: no event is raised and no modifier is
            // reactivated.
            if (mActive)
            {
                // The requested flag is held only for the length of Deactivate, so overrides can
                // read it, and the previous value is put back afterwards.
                bool prevUpdateRibbonDisplay = mUpdateRibbonDisplay;
                mUpdateRibbonDisplay = updateRibbonDisplay;
                Deactivate(false);
                mUpdateRibbonDisplay = prevUpdateRibbonDisplay;
                if (updateRibbonDisplay)
                {
                    // Runs after the flag is restored and only when the ribbon display should be
                    // updated.
                    EnsureAtleastOneModifierActive();
                }
            }
        }

        public void DeactivateCommandState(bool temporary, bool updateRibbonDisplay)
        {
            if (mActive)
            {
                bool prevUpdateRibbonDisplay = mUpdateRibbonDisplay;
                mUpdateRibbonDisplay = updateRibbonDisplay;
                Deactivate(temporary);
                mUpdateRibbonDisplay = prevUpdateRibbonDisplay;
                if (updateRibbonDisplay)
                {
                    EnsureAtleastOneModifierActive();
                }
            }
        }

        /// <summary>
        /// Does nothing unless this state's interactor is the document's active one, or if any
        /// Freeway modifier is already active.
        /// </summary>
        private void EnsureAtleastOneModifierActive()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Interactor activeInteractor = mFwInteractor.Application.ActiveDocument.Interactors.ActiveInteractor;
            if (activeInteractor != this.mFwInteractor)
            {
                return;
            }
            int freewayModifierCount = this.mFwInteractor.Document.Modifiers.Count;

            if (freewayModifierCount > 0)
            {
                FreewayModifier lastActiveModifier = null;
                // The loop walks the active interactor's document, while the count above comes
                // from this interactor's document; the early return above makes them the same
                // interactor.
                foreach (Modifier modifier in activeInteractor.Document.Modifiers)
                {
                    FreewayModifier freewayModifier = modifier as FreewayModifier;
                    if (freewayModifier != null && freewayModifier.Active)
                    {
                        //we don't worry about this command, because we found a different active freeway modifier and we assume that's where the controls are
                        return;
                    }

                    //remember this incase we need to activate it
                    lastActiveModifier = freewayModifier;
                }
                if (lastActiveModifier != null)
                    lastActiveModifier.SetModifierActive();
            }
        }

        internal virtual void Activate(bool resuming)
        {
            mActive = true;
            // The flag is set before the event fires, so handlers already see Active as true.
            FireCommandStateEvent(new CmdStateActiveConditionChangeEventArgs(resuming));
        }

        internal virtual void Deactivate(bool temporary)
        {
            mActive = false;
            FireCommandStateEvent(new CmdStateActiveConditionChangeEventArgs(temporary));
        }
    }

}
