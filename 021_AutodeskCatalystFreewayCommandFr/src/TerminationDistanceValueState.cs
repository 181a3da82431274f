/*
 * A linear distance state whose modifier is a TerminationsModifier and which also acts as a
 * selection-pill slot for a face pick in To mode. Activate and modifier events make the slot
 * visible only while the termination type is To. At the end of a distance drag in To mode, it
 * activates the slot and, when the modifier reports a snapped selection, stores it and marks the
 * slot satisfied. Switching to any other type hides the slot and drops the selection. The
 * IPillSlot members supply icons, status, highlighting of the stored selection and a prompt swap
 * that caches and restores the HUD prompt.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{ 

    /// <summary>
    /// TerminationDistanceValueState
    /// </summary>
    public class TerminationDistanceValueState : LinearDistanceValueState
                                               , UI.CommandFramework.CmdUI.IPillSlot
    {
        /// <summary>
        /// Forces linear units, whatever the base constructor chose.
        /// </summary>
        public TerminationDistanceValueState(Application app, FreewayCmdInteractor interactor) : base(app, interactor)
        {
            mUnitType = UnitType.Linear;
        }

        /// <summary>
        /// Set the direction of the solid termination.
        /// </summary>
        public Modifiers.TerminationType TerminationType
        {
            set
            {
                // Takes effect only when the current modifier is a TerminationsModifier, and is
                // otherwise ignored. Slot visibility is not changed here. It follows on the next
                // modifier event or Activate.
                Modifiers.TerminationsModifier tm = mDistanceModifier as Modifiers.TerminationsModifier;
                if (tm != null)
                {
                    tm.TerminationType = value;
                }
            }
        }

        //---- Begin Modifiers.DistanceModifier Virtual Override Method Polymorphism

        /// <summary>
        /// Create the concerete DistanceModifer object.
        /// </summary>
        /// <param name="freewayDocument">Freeway Document on which to operate.</param>
        /// <param name="dataForModifier">Distance Modifier data.</param>
        /// <returns>Distance Modifier.</returns>
        override protected Modifiers.DistanceModifier ModifierCreator(FreewayDocument freewayDocument, Modifiers.DataForModifier dataForModifier)
        {
            Modifiers.DistanceModifier result = null;
            // This concrete modifier type is what the TerminationType property and OnModifierEvent
            // cast mDistanceModifier to.
            result = Modifiers.TerminationsModifier.CreateModifier(freewayDocument, dataForModifier);
            return result;
        }
        //---- End Modifiers.DistanceModifier Virtual Override Method Polymorphism

        //---- Begin FreewayCommandState Virtual Override Method Polymorphism

        internal override void Activate(bool resuming)
        {
            // Selection state is cleared on a first activation. The pill then shows unsatisfied
            // until a new drag ends with a snapped selection.
            base.Activate(resuming);

            // The selection and mSelSlotActive are kept across a resume, so a slot that was active
            // before suspension is reactivated below with the face it had.
            if (!resuming)
            {
                mSelectionSatisfied = false;
                mSnappedSelection = null;
                mSelSlotActive = false;
            }

            //deactivate the pill if we don't have a selection.
            Modifiers.TerminationsModifier tm = mDistanceModifier as Modifiers.TerminationsModifier;
            // The slot is shown only in To mode. If the modifier is not yet a
            // TerminationsModifier, the slot is hidden.
            bool activate_selection_step = false;
            if (tm != null && tm.TerminationType == Modifiers.TerminationType.To)
            {
                activate_selection_step = true;
            }

            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.SetSlotVisibility(this, activate_selection_step);
                // Reactivates the slot in the pill only when it was active before, which after a
                // fresh activation is never the case.
                if (mSelSlotActive == true)
                {
                    CmdInteractor.SelectionPill.Activate(this);
                }
            }
        }

        override internal void Deactivate(bool temporary)
        {
            // The slot is hidden on every deactivation, temporary or not. A later Activate shows
            // it again if the mode is still To.
            base.Deactivate(temporary);

            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
            {
                CmdInteractor.SelectionPill.SetSlotVisibility(this, false);
            }
        }
        //---- End FreewayCommandState Virtual Override Method Polymorphism

        //---- Begin Modifiers.DistanceModifier.IModifierListener Implementation

        public override void OnModifierEvent(object sender, Modifiers.ModifierEventArgs modifierEventArgs)
        {
            Modifiers.TerminationsModifier tm = mDistanceModifier as Modifiers.TerminationsModifier;
            // Events from other senders pass straight to the base handler.
            if (tm != null && tm == sender)
            {
                if (tm.TerminationType == Modifiers.TerminationType.To)
                {
                    Modifiers.DistanceModifierEvents dme = modifierEventArgs as Modifiers.DistanceModifierEvents;

                    // Only the end of a distance change acts. Intermediate distance events leave
                    // the pill alone.
                    if (dme != null
                    &&  dme.mContext == Modifiers.DistanceModifierEvents.ArgContext.DistanceChangeEnd)
                    {
                        if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                        {
                            CmdInteractor.SelectionPill.SetSlotVisibility(this, true);
                            mSelSlotActive = false;
                        }

                        // mSelSlotActive ends true only when the pill is actually activated, which
                        // requires this state to be active.
                        if (CmdInteractor.SelectionPill != null && Active == true)
                        {
                            CmdInteractor.SelectionPill.Activate(this);
                            mSelSlotActive = true;
                        }

                        // An end without a snapped selection keeps any earlier selection and its
                        // satisfied state.
                        if (modifierEventArgs.mSnappedSelection != null)
                        {
                            //there was probably a user selection, update the pill
                            mSelectionSatisfied = true;
                            mSnappedSelection = modifierEventArgs.mSnappedSelection;

                            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                            {
                                CmdInteractor.SelectionPill.SelectionChanged(this);
                            }
                        }
                    }
                }
                else
                {
                    // Any type other than To hides the slot.
                    if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                    {
                        CmdInteractor.SelectionPill.SetSlotVisibility(this, false);

                        if (mSelSlotActive == true)
                        {
                            mSelSlotActive = false;
                        }

                        // The pill is notified only when a stored selection was actually cleared.
                        if (mSelectionSatisfied == true)
                        {
                            mSelectionSatisfied = false;
                            mSnappedSelection   = null;

                            if (CmdInteractor != null && CmdInteractor.SelectionPill != null)
                            {
                                CmdInteractor.SelectionPill.SelectionChanged(this);
                            }
                        }
                    }
                }
            }

            // Runs after the pill update, for every event, whether or not this class acted on it.
            base.OnModifierEvent(sender, modifierEventArgs);
        }
        //---- End Modifiers.DistanceModifier.IModifierListener Implementation

        //---- Begin UI.CmdUi.IPillSlot Implementation
        public bool ValidForSelectionPill
        {
            get
            {
                return mValidForSelectionPill;
            }

            set
            {
                mValidForSelectionPill = value;
            }
        }

        public Bitmap IconSatisfied
        {
            get
            {
                return UI.CommandFramework.CmdUI.CmdUiUtils.Select_Termination_Selected;
            }
        }

        public Bitmap IconUnSatisfied
        {
            get
            {
                return UI.CommandFramework.CmdUI.CmdUiUtils.Select_Termination_Unselected;
            }
        }

        public Bitmap IconDisabled
        {
            get
            {
                return UI.CommandFramework.CmdUI.CmdUiUtils.Select_Termination_Disabled;
            }
        }

        /// <summary>
        /// True from a drag end that carried a snapped selection until the type leaves To or the
        /// state is freshly activated.
        /// </summary>
        public Boolean Satisfied
        {
            get
            {
                return mSelectionSatisfied;
            }
        }

        public Boolean MultiSelection
        {
            get
            {                    
                return false;
            }
        }

        public Boolean PerformingSelection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether the state is active, not mSelSlotActive.
        /// </summary>
        public Boolean IsSlotActive
        {
            get
            {
                return Active;
            }
        }

        public UI.CommandFramework.CmdUI.PillSlotType SlotPriority
        {
            get
            {
                return UI.CommandFramework.CmdUI.PillSlotType.OverlayState;
            }
        }

        /// <summary>
        /// Resumes with Activate(true), which keeps the stored selection. The pill is activated
        /// only if that left the state active.
        /// </summary>
        public void ActivateSlot()
        {
            if (!Active)
            {
                Activate(true);
            }

            if (Active && (CmdInteractor != null && CmdInteractor.SelectionPill != null))
            {
                CmdInteractor.SelectionPill.Activate(this);
            }
        }

        public void DeactivateSlot()
        {
            //we don't deactivate this state, we leave it in place until the command terminates, to allow selection manipulation after the initial selection process.
        }

        /// <summary>
        /// Saves the current HUD prompt before replacing it, so DeactivatePrompt can put it back.
        /// An empty or null resource string leaves everything unchanged. The status bar is written
        /// only when the text actually changes.
        /// </summary>
        public void ActivatePrompt()
        {
            string promptString = Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties.CommandFrameworkRes.IDS_TERMINATION_TO_FACE;
            if (promptString != null && promptString.Length > 0)
            {
                FreewayHUDCmdInteractor fhci = mFwInteractor as FreewayHUDCmdInteractor;
                if (fhci != null && fhci.HUDController != null)
                {
                    mCachedPrompt = fhci.HUDController.PromptText;
                    if (fhci.HUDController.PromptText != promptString)
                    {
                        fhci.HUDController.PromptText = promptString;
                        mApplication.StatusBarText    = promptString;
                    }
                }
            }
        }
        /// <summary>
        /// Restores the cached prompt, or an empty prompt when nothing was cached, touching the
        /// status bar only on a change.
        /// </summary>
        public void DeactivatePrompt()
        {
            string promptString = string.Empty;
            if (mCachedPrompt != null && mCachedPrompt.Length > 0)
            {
                promptString = mCachedPrompt;
            }

            FreewayHUDCmdInteractor fhci = mFwInteractor as FreewayHUDCmdInteractor;
            if (fhci != null && fhci.HUDController != null)
            {
                if (fhci.HUDController.PromptText != promptString)
                {
                    fhci.HUDController.PromptText = promptString;
                    mApplication.StatusBarText    = promptString;
                }
            }
        }

        /// <summary>
        /// Adds the stored face to the active document's highlight set. It does nothing when no
        /// selection is stored or the path has no object.
        /// </summary>
        public void Highlight()
        {
            if (mSnappedSelection != null && mSnappedSelection.PathedObject != null && mSnappedSelection.PathedObject.Object != null)
            {
                CmdInteractor.Application.ActiveDocument.HighlightSet.Add(mSnappedSelection.PathedObject);
            }
        }

        public void UnHighlight()
        {
            if (mSnappedSelection != null && mSnappedSelection.PathedObject != null && mSnappedSelection.PathedObject.Object != null)
            {
                CmdInteractor.Application.ActiveDocument.HighlightSet.Remove(mSnappedSelection.PathedObject);
            }
        }

        /// <summary>
        /// Compares the given path with the stored one using ==. The result is false whenever no
        /// selection is stored.
        /// </summary>
        public Boolean Contains(Autodesk.Catalyst.Components.Core.Utility.PathedObject po)
        {
            if (mSnappedSelection != null && mSnappedSelection.PathedObject != null && mSnappedSelection.PathedObject == po)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The pill may hide this slot, consistent with DeactivateSlot leaving the state running.
        /// </summary>
        public Boolean PermitPillHide
        {
            get
            {
                return true;
            }
        }
        
        //---- End UI.CmdUi.IPillSlot Implementation

        //---- Begin Fields
        #region Private Member Data

        Boolean                         mSelSlotActive                  = false;
        Boolean                         mValidForSelectionPill          = true;
        /// <summary>
        /// Drives Satisfied and therefore which icon the pill shows.
        /// </summary>
        Boolean                         mSelectionSatisfied             = false;
        /// <summary>
        /// Set only from a DistanceChangeEnd event in To mode, and cleared on a fresh Activate or
        /// when leaving To mode.
        /// </summary>
        SnappedSelection                mSnappedSelection               = null;
        /// <summary>
        /// Holds the prompt seen by the last ActivatePrompt call, so DeactivatePrompt can restore
        /// it.
        /// </summary>
        string                          mCachedPrompt                   = "";

        #endregion
        //---- End Fields
    }
}
