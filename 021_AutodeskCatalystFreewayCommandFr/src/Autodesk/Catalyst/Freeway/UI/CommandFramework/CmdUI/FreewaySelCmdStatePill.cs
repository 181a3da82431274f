using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI
{
    /// <summary>
    /// Floating pill that lists the selection slots of a command, one FreewaySelCmdStatePillItem
    /// per slot, and hides itself once every visible slot is satisfied and no slot forbids hiding.
    /// </summary>
    public class FreewaySelCmdStatePill : Pill
    {
        // Flag to make sure the HUD Pill is hidden when start the drag operation and resumed when drag is done.
        private bool mSuspended;
        /// <summary>
        /// Set between Suspend and Resume so that SetSlotVisibility does not reshow the pill in the
        /// middle of a drag.
        /// </summary>
        private bool mInDragSuspend;

        #region Construction
        public FreewaySelCmdStatePill(Application application) :
            base(application)
        {
            // Initialize the shift values from the base.
            // Wash these numbers for HUD pills.
            mShiftX = 5;
            mShiftY = 40;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Counts every PillItem, hidden slots included, so it can be larger than the number of
        /// slots on screen.
        /// </summary>
        public int NumSlots
        {
            get
            {
                int nSlots = 0;
                if(Items != null)
                {
                    foreach(GraphicalMenuItem item in Items)
                    {
                        // The hard cast throws InvalidCastException if any item is not a
                        // GraphicalMenuIdItem.
                        GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                        if(idItem is PillItem)
                            nSlots++;
                    }
                }

                return nSlots;
            }
        }
        // When the pill is getting shown will make sure it has to be shown or not.
        // This will check if the current selection is HUD then no need to pop up the
        // HUD pill if thats under the HUD sequence.
        public override bool AllowDisplay()
        {
            bool bAllow = true;
            // With no window there is nothing to compare against, so display is allowed.
            if(Window != null)
                bAllow = !CheckIfCurrentSelectionIsHUD(Window.WindowSelection);

            return bAllow;
        }
        // 
        // Checks on all the pill items to see its base Pillslot is permitted
        // to be hidden or not.
        //
        public override bool AllowHide()
        {
            bool bAllow = true;
            // Items is not null-checked here, unlike in most other methods, so it must exist
            // before this is called.
            foreach(GraphicalMenuItem item in Items)
            {
                GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                FreewaySelCmdStatePillItem statePillItem = idItem as FreewaySelCmdStatePillItem;
                if(statePillItem != null)
                {
                    // Only visible slots can veto hiding. A hidden slot with PermitPillHide false
                    // does not keep the pill up.
                    if(statePillItem.Slot != null && 
                        statePillItem.Visible &&
                        statePillItem.Slot.PermitPillHide == false)
                    {
                        bAllow = false;
                        break;
                    }
                }
            }

            return bAllow;
        }

        /// <summary>
        /// Slot must not be null, because its UniqueIdentifier is read to build the item id.
        /// Nothing is added while Items is null, and duplicate slots are not rejected.
        /// </summary>
        public void AddSlot(IPillSlot slot)
        {
            FreewaySelCmdStatePillItem item = null;
            if(Items != null)
            {
                item = new FreewaySelCmdStatePillItem(this, slot.UniqueIdentifier, slot);
                if(item != null)
                {
                    AddItem(item);
                }
            }
        }

        //
        // Called from the slot if it changes its selection state.
        // Takes in the slot and reflect the state change.
        //
        public void SelectionChanged(IPillSlot slot)
        {
            if(Items != null)
            {
                // Locate the item and reflect
                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                    if(selItem != null && selItem.Slot == slot)
                    {
                        // An unchanged state skips the assignment and the redraw it would cause,
                        // but the show and hide logic below still runs.
                        if(selItem.Satisfied == slot.Satisfied)
                            break;

                        // Satisfied changes will result in draw calls.
                        selItem.Satisfied = slot.Satisfied;                        
                        break;
                    }
                }

                //
                // When slot is de-selected and the it cant be shown back here.
                //
                if(this.IsShowing())
                    Document.Draw();

                // Selection changes.
                // If selection is complete then hide.
                // Update the CloseBtn also
                if(CheckIfSelectionDone() &&
                    !slot.PerformingSelection)
                {
                    // A multi-selection slot stays open so more picks can be made, and it gets a
                    // close button instead of auto-hiding.
                    if(slot.MultiSelection)
                    {
                        ShowCloseBtn = true;
                    }
                    else if(AllowHide())
                    {
                        Hide();
                    }
                }

                // Update the close button
                if(this.IsShowing())
                {
                    // The close button is offered only when no item is active. It is only ever
                    // turned on here, never off.
                    bool bShowCloseBtn = true;
                    foreach(GraphicalMenuItem item in Items)
                    {
                        GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                        FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                        if(selItem != null)
                        {
                            if(selItem.Active == true)
                            {
                                bShowCloseBtn = false;
                                break;
                            }
                        }
                    }

                    if(bShowCloseBtn == true)
                        ShowCloseBtn = true;
                }
            }
        }

        //
        // Checks to see if the selection is done on all the visible slots.
        //
        private bool CheckIfSelectionDone()
        {
            bool bDone = true;
            // An empty or null item list counts as done, so an empty pill is treated as complete.
            if(Items != null && Items.Count > 0)
            {
                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                    if(selItem != null)
                    {
                        // Hidden slots are skipped, so a pill whose unsatisfied slots are all
                        // hidden counts as done.
                        if(selItem.Visible && !selItem.Satisfied)
                        {
                            bDone = false;
                            break;
                        }
                    }
                }
            }

            return bDone;
        }

        //
        // Open the slot specified for the selection.
        //
        public void Activate(IPillSlot slot)
        {
            // The check runs before any item changes, so a refused activation leaves the current
            // active item as it was.
            if(IsSlotActivationAllowed(slot) == false)
                return;

            if(Items != null && Items.Count > 0)
            {
                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                    if(selItem != null)
                    {
                        // Exactly one item matching the slot becomes active and all others go
                        // inactive, so at most one item is marked active afterwards.
                        if(selItem.Slot == slot)
                            selItem.Active = true;
                        else
                            selItem.Active = false;
                    }
                }

                if(Document != null)
                    Document.DrawLater();
            }
        }

        //
        // Enables and Disables the HUD items reflecting the HUD slot. This will
        // in turn enable or disable the selection on the slots through events.
        //
        public void EnableItems(IPillSlot slot, bool enable)
        {
            // Items is not null-checked here.
            foreach(GraphicalMenuItem item in Items)
            {
                GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                if(selItem != null && selItem.Slot == slot)
                    selItem.Enabled = enable;
            }
        }

        //
        // Deactivate all the other slots..
        //
        public void Deactivate(IPillSlot slot)
        {
            if(Items != null && Items.Count > 0)
            {
                // Fallback runs only when no item is left active after the given slot is cleared.
                bool bActivateNext = true;
                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                    if(selItem != null)
                    {
                        if(selItem.Slot == slot)
                            selItem.Active = false;

                        if(selItem.Active)
                            bActivateNext = false;
                    }
                }

                // activate the other active slots if there is no current Active slot
                if(bActivateNext == true)
                {
                    foreach(GraphicalMenuItem item in Items)
                    {
                        GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                        FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                        // Every other slot whose IsSlotActive is true is marked active, so more
                        // than one item may end up active. Slot is read without a null check.
                        if(selItem != null && selItem.Slot != slot && selItem.Slot.IsSlotActive)
                        {
                            selItem.Active = true;
                        }
                    }
                }
            }
        }

        //
        // Is Slot Visible..
        //
        public bool IsSlotVisible(IPillSlot slot)
        {
            bool bVisible = false;
            if(Items != null)
            {
                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                    if(selItem != null && selItem.Slot == slot && selItem.Visible == true)
                    {
                        bVisible = true;
                        break;
                    }
                }
            }

            return bVisible;
        }

        //
        // Hide and show operations that are exposed publicly.
        //
        public void Suspend()
        {
            // The earlier visibility is recorded so that Resume knows the pill was hidden by the
            // drag and not by completion.
            mInDragSuspend = true;
            mSuspended = this.IsShowing();
            if(mSuspended)
                this.Hide();
        }
        public void Resume()
        {
            mInDragSuspend = false;
            if(mSuspended)
                mSuspended = false;

            if(!this.IsShowing())
            {
                // Stays hidden when selection finished while it was suspended and no visible slot
                // forbids hiding. Otherwise it reappears, even if it was not showing before
                // Suspend.
                if(AllowHide() && CheckIfSelectionDone())
                {
                    // We need hide because the other child slots are done. This is a programmatic thing.
                    return;
                }
                else
                    this.Show();
            }
        }

        //
        // Adds the pill item to the items.
        //
        public override void AddItem(PillItem item)
        {
            if(item == null)
                return;

            // Null items are dropped silently. Duplicates are not checked.
            Items.Add(item);
        }

        public override void Show()
        {
            if(!this.IsShowing())
            {
                // Normal show: satisfied flags are resynced from the slots, because they may have
                // changed while the pill was hidden.
                if(mSuspended == false)
                {
                    // Reset the Satisfied Flags on the Items
                    if(Items != null && Items.Count > 0)
                    {
                        foreach(GraphicalMenuItem item in Items)
                        {
                            GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                            FreewaySelCmdStatePillItem pillItem = idItem as FreewaySelCmdStatePillItem;
                            if(pillItem != null && pillItem.Slot != null)
                            {
                                pillItem.Satisfied = pillItem.Slot.Satisfied;

                                // If the select is done it shows the current active slot..
                                if(pillItem.Slot.PerformingSelection == true && pillItem.Slot.Active == true)
                                {
                                    // Activate can be refused by IsSlotActivationAllowed, so the
                                    // slot may stay inactive even when it is performing selection.
                                    Activate(pillItem.Slot);
                                }
                            }
                        }
                    }

                    // Validate for Selection done once more.
                    if(CheckIfSelectionDone())
                    {
                        this.ShowCloseBtn = true;
                    }
                    else
                    {
                        this.ShowCloseBtn = false;
                    }
                    base.Show();
                }
                else
                {
                    // Need to activate one Active slot before showing the HUD
                    FreewaySelCmdStatePillItem activeSlotPillItem = null;
                    foreach(GraphicalMenuItem item in Items)
                    {
                        GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                        FreewaySelCmdStatePillItem pillItem = idItem as FreewaySelCmdStatePillItem;
                        if(pillItem != null && pillItem.Slot != null && 
                           pillItem.Slot.IsSlotActive && 
                           pillItem.Visible)
                        {
                            if(activeSlotPillItem == null)
                                activeSlotPillItem = pillItem;

                            if(activeSlotPillItem != pillItem && pillItem.Slot.SlotPriority > activeSlotPillItem.Slot.SlotPriority)
                            {
                                activeSlotPillItem.Active = false;
                                activeSlotPillItem = pillItem;
                            }
                        }
                    }

                    if(activeSlotPillItem != null)
                        activeSlotPillItem.Active = true;

                    // Update the close btn if necessary
                    if(CheckIfSelectionDone())
                    {
                        // Here the close button is only turned on, never turned off.
                        this.ShowCloseBtn = true;
                    }

                    base.Show();
                }
            }
        }

        //
        // Check if the selection is done show allow hide, then hide.
        // Called by selection events..
        //
        public void HideIfSelectionDone()
        {
            if(CheckIfSelectionDone() && AllowHide())
            {
                this.Hide();
            }
        }

        #endregion Public Methods

        #region Private Methods

        //
        // Only 
        //  - the current selecting slot, or
        //  - union target slot
        // is allowed to set Active state
        //
        private bool IsSlotActivationAllowed(IPillSlot pillSlot)
        {
            // if the slot is in selection stage, no more check
            if(pillSlot.PerformingSelection)
                return true;

            // Ok, checking slot is to be active, is there any active slot PerformingSelection 
            // with a different CTxPillSlotType, may ignore the check if checking slot is 
            // CTxPillWindowSlot
            //
            bool bActivation = true;
            foreach(GraphicalMenuItem item in Items)
            {
                GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                FreewaySelCmdStatePillItem statePillItem = idItem as FreewaySelCmdStatePillItem;
                if(statePillItem != null)
                {
                    // Slot is dereferenced without a null check when it differs from pillSlot.
                    if(statePillItem.Slot != pillSlot &&
                        statePillItem.Visible &&
                        statePillItem.Slot.IsSlotActive)
                    {
                        if(statePillItem.Slot.PerformingSelection)
                        {
                            // Another slot mid-selection blocks activation unless both share the
                            // same priority, or the candidate is a union target.
                            if(statePillItem.Slot.SlotPriority == pillSlot.SlotPriority ||
                                pillSlot.SlotPriority == PillSlotType.UnionTargetState)
                            {
                                continue;
                            }
                            else
                            {
                                bActivation = false;
                                break;
                            }
                        }
                        else // !statePillItem.Slot.PerformingSelection
                        {
                            // union target slot can't be deactivated by nonunion target slot
                            if(statePillItem.Slot.SlotPriority == PillSlotType.OverlayState &&
                                statePillItem.Slot.SlotPriority > pillSlot.SlotPriority &&
                               pillSlot.SlotPriority != PillSlotType.UnionTargetState)
                            {
                                bActivation = false;
                                break;
                            }
                        }
                    }
                }
            }

            return bActivation;
        }

        //
        // Pops the slot.
        //
        protected override void SelectPillItem(PillItem pillItem)
        {
            FreewaySelCmdStatePillItem selectSlot = pillItem as FreewaySelCmdStatePillItem;
            bool bActivationAllowed = selectSlot != null && IsSlotActivationAllowed(selectSlot.Slot);
            if(bActivationAllowed && selectSlot != null && selectSlot.Slot != null && selectSlot.Active == false)
            {
                if(selectSlot.Slot.IsSlotActive == false)
                    selectSlot.Slot.ActivateSlot();

                foreach(GraphicalMenuItem item in Items)
                {
                    GraphicalMenuIdItem idItem = (GraphicalMenuIdItem)item;
                    FreewaySelCmdStatePillItem pillItem2 = idItem as FreewaySelCmdStatePillItem;
                    if(pillItem2 != null && pillItem2 != selectSlot)
                    {
                        // Every other slot is deactivated through its slot, not through the item.
                        // The items' Active flags change only through slot callbacks.
                        pillItem2.Slot.DeactivateSlot();
                    }
                }

                if(Document != null)
                    Document.DrawLater();
            }
        }

        public void SetSlotVisibility(IPillSlot slot, bool bVisible)
        {
            foreach(GraphicalMenuItem item in Items)
            {
                GraphicalMenuIdItem searchItem = (GraphicalMenuIdItem)item;
                FreewaySelCmdStatePillItem selItem = searchItem as FreewaySelCmdStatePillItem;
                if(selItem != null && selItem.Slot == slot)
                {
                    selItem.Visible = bVisible;
                    // Making a slot visible brings the pill back unless a drag suspend is in
                    // progress. Making one hidden never hides the pill here.
                    if(selItem.Visible == true && this.IsShowing() == false && mInDragSuspend == false)
                    {
                        this.Show();
                    }
                    break;
                }
            }
        }

        #region Advise and Unadvise Events

        //
        // Advise events.
        //
        protected override void Advise()
        {
            base.Advise();
            // The HUD click handler is attached only when the active interactor is a
            // FreewayHUDCmdInteractor at advise time. UnAdvise must see the same interactor for
            // the detach to match.
            if(Application.ActiveDocument.Interactors.ActiveInteractor is FreewayHUDCmdInteractor)
            {
                FreewayHUDCmdInteractor hudCmd = Application.ActiveDocument.Interactors.ActiveInteractor as FreewayHUDCmdInteractor;
                hudCmd.HUDController.HUDEvents.OnHUDEventClicked += new HUDEventContextHandler(HUDEvents_OnHUDEventClicked);
            }

            // Add keyboard messages.
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp += new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyUp);
        }

        //
        // Unadvise events.
        //
        protected override void UnAdvise()
        {
            // Unadvise from the keyboard manager.
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp -= KeyboardEvents_OnKeyboardEventKeyUp;

            if(Application.ActiveDocument.Interactors.ActiveInteractor is FreewayHUDCmdInteractor)
            {
                FreewayHUDCmdInteractor hudCmd = Application.ActiveDocument.Interactors.ActiveInteractor as FreewayHUDCmdInteractor;
                hudCmd.HUDController.HUDEvents.OnHUDEventClicked -= HUDEvents_OnHUDEventClicked;
            }

            base.UnAdvise();
        }
        #endregion

        //
        // Unfortunately the pre-select happens during the OnHighlightEnd 
        // due to the StrictMode off to support Union Target Slot, hence 
        // the mechanism to hide the HUD pill when it is been pre-selected.
        //
        protected override void selEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            // The base handling runs first. The hide check below only adds to it.
            base.selEvents_OnSelectionEventSelectPermitted(context);

            // the HUD Pill must be shown for the following checks.
            if(this.IsShowing())
            {
                if(context != null && context.Selection != null && context.Selection.PathedObject != null)
                {
                    object selectedObject = context.Selection.PathedObject.Object;

                    // Do not check for selection on a PillItem or the HUD itself.                    
                    if((selectedObject is HeadsUpDisplay) || (selectedObject is HeadsUpDisplayItem))
                    {
                        // The pill has been shown  and the user has selected on the 
                        // active document database return. Need to make sure 
                        // that the selection is not highlighted.

                        if(selectedObject is Pill || 
                            selectedObject is PillItem)
                        {
                            // Ignore it for Pill and Pill items.
                            return;
                        }
                        else
                        {
                            // Satisfy with High level HeadsUpDisplay, HeadsUpDisplayItem hence the method
                            // below could catch the HUD Control Items as well and ignore them.

                            // Ignore the pill click for the HUD close button
                            HeadsUpDisplayItem item = selectedObject as HeadsUpDisplayItem;
                            // Clicks on the close or termination item must not count as a finished
                            // selection, or the pill would hide under the click.
                            if(item != null &&
                                (item.UniqueIdentifier == Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.UiNames.PillClose ||
                                 item.UniqueIdentifier == CommandFrameworkRes.IDS_TERMINATION_TO))
                                return;

                            // Selection is made.
                            if(CheckIfSelectionDone() &&
                                AllowHide())
                            {
                                Hide();
                            }
                        }
                    }
                }
            }
        }
        private bool CheckIfCurrentSelectionIsHUD(Selection selection)
        {
            bool hudselected = false;
            if(selection != null && selection.PathedObject != null && selection.PathedObject.Object != null)
            {
                object selectedObject = selection.PathedObject.Object;

                if((selectedObject is HeadsUpDisplay) || (selectedObject is HeadsUpDisplayItem))
                {
                    if(!(selectedObject is Pill) && !(selectedObject is PillItem))
                    {
                        // Ignore the pill click for the HUD close button
                        HeadsUpDisplayItem item = selectedObject as HeadsUpDisplayItem;
                        // A HUD click only suppresses display when it is not on the close button.
                        // Pills and pill items never count as HUD selections.
                        if(item == null || item.UniqueIdentifier != Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.UiNames.PillClose)
                        {
                            hudselected = true;
                        }
                    }
                }
            }
            return hudselected;
        }
        #endregion

        #region Freeway HUD Control Events
        //
        // Called after completion of HUD Event operation AFTER processed.
        //
        private void HUDEvents_OnHUDEventClicked(HUDEventContext context)
        {
            // Hides after any HUD control click once selection is complete and hiding is
            // permitted.
            if(context != null && this.IsShowing())
            {
                if(CheckIfSelectionDone() && AllowHide())
                {
                    Hide();
                    return;
                }
            }
        }
        #endregion

        #region Keyboard Message Dispatch

        //
        // Eat the KeyUp and handle Shift/Ctrl release
        //
        void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
            Keys key = context.KeyEventArgs.KeyCode;
            // Only unhandled releases are reacted to. The event is never marked handled here.
            if(!context.Handled)
            {
                // Releasing Shift or Ctrl ends an additive pick, so completion is checked again at
                // that point.
                if(key == Keys.ShiftKey || key == Keys.ControlKey)
                {
                    if(this.IsShowing())
                    {
                        HideIfSelectionDone();
                    }
                }
            }
        }
        #endregion
    }
}
