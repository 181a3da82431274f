using System;
using System.Linq;
using System.Drawing;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI
{
    /// <summary>
    /// FreewaySelCmdStatePillItem extends the PillItem by adding overrides to the IconSatisfied, IconUnSatisfied, IconDisabled,
    /// the Active and  Satisfied fields.
    /// </summary>
    public class FreewaySelCmdStatePillItem : PillItem
    {
        #region Members (Freeway Specific)
        private IPillSlot mSlot;
        private bool mSlotHighlight;

        #endregion

        #region Construction
        /// <summary>
        /// The initial active state is copied from the slot. Slot must not be null.
        /// </summary>
        public FreewaySelCmdStatePillItem(HeadsUpDisplay hud, string id, IPillSlot slot) :
            base(hud, id, slot.Active)
        {
            mSlot = slot;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The Slot that this item is associated with.
        /// </summary>
        public IPillSlot Slot
        {
            get { return mSlot; }
        }
        #endregion

        /// <summary>
        /// Hide the default setter and add in calls to draw the hud on Active and Satisfied changes.
        /// </summary>
        public override bool  Active
        {
            get { return base.Active; }
            set
            {
                // A write is skipped when the value is unchanged, so the base setter and its
                // redraw run only on real changes.
                if(this.mActive != value)
                {
                    base.Active = value;
                }
            }
        }
        /// <summary>
        /// Hide the default setter and add in calls to draw on Active and Satisfied changes.
        /// </summary>
        public override bool Satisfied
        {
            set 
            {
                base.Satisfied = value; 
            }
        }
        protected override Bitmap IconSatisfied
        {
            get
            {
                // The icon is re-read from the slot on every get, so icon changes on the slot show
                // up on the next draw.
                mIconSatisfied = mSlot.IconSatisfied;
                return base.IconSatisfied;
            }
        }
        protected override Bitmap IconUnSatisfied
        {
            get
            {
                mIconUnSatisfied = mSlot.IconUnSatisfied;
                return base.IconUnSatisfied;
            }
        }
        protected override Bitmap IconDisabled
        {
            get
            {
                mIconDisabled = mSlot.IconDisabled;
                return base.IconDisabled;
            }
        }

        public override void OnHighlightBegin(PathedObject pathToObject)
        {
            SelectionEvents selEvents = HeadsUpDisplay.Application.EventManager.SelectionEvents;
            // Subscribed only for the duration of the highlight and removed in OnHighlightEnd.
            // Begin and end must stay paired, or handlers pile up.
            selEvents.OnSelectionEventUnPreSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventUnPreSelectPermitted);

            base.OnHighlightBegin(pathToObject);
            if(this.Slot != null)
            {
                mSlotHighlight = true;
                this.Slot.Highlight();
                this.Slot.ActivatePrompt();
            }
        }

        public override void OnHighlightEnd(PathedObject pathToObject)
        {
            if(this.Slot != null)
            {
                this.Slot.UnHighlight();
                this.Slot.DeactivatePrompt();
                mSlotHighlight = false;
            }
            base.OnHighlightEnd(pathToObject);

            SelectionEvents selEvents = base.HeadsUpDisplay.Application.EventManager.SelectionEvents;
            // Removing a new delegate instance still detaches, because delegate equality compares
            // target and method.
            selEvents.OnSelectionEventUnPreSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventUnPreSelectPermitted);
        }

        // Can't do a preselection on the slot that is highlighted currently.
        private void selectionEvents_OnSelectionEventUnPreSelectPermitted(SelectionEventQueryContext context)
        {
            if(context != null &&
                context.Selection != null && context.Selection.PathedObject != null)
            {
                // Its Highlighted but not Pre Selected yet.
                if(mSlotHighlight == true &&
                   this.Slot.Contains(context.Selection.PathedObject) == true)
                {
                    // Pre-selecting geometry the slot already shows as highlighted is refused
                    // while this item is hovered.
                    context.IsPermitted = false;
                }
            }
        }
    }
}
