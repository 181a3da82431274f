/*
 * Publishes the HUD's commit, edit-value-changed, validate-edit-value, click and key notifications
 * through the application's event framework. Subscriptions go through the base class's
 * IncrementListeners and DecrementListeners, and the handler chain they return is stored in one
 * backing field per event. The Fire methods invoke that chain synchronously, but only when a
 * handler is attached and the base class reports Enabled as true; otherwise the notification is
 * dropped without error.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    public class HUDEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {
        #region Fields

        /// <summary>
        /// Backing delegates, one per event; each is null until a first handler is added and is
        /// reassigned with the base helper's result on every add or remove.
        /// </summary>
        private HUDEventContextHandler mOnHUDEventCommit;
        private HUDEditEventContextHandler mOnHUDEventEditValueChanged;
        private HUDEditEventContextHandler mOnHUDEventValidateEditValue;
        private HUDEventContextHandler mOnHUDEventClicked;
        private HUDKeyEventContextHandler mOnHUDKeyEvent;

        #endregion

        #region Constructors

        public HUDEvents(Application application)
            : base(application)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Fixed identifier reported to the base Events class for this event set.
        /// </summary>
        public override string UniqueIdentifier => "Freeway-Events-HUD-States";

        #endregion

        #region Events

        public event HUDEventContextHandler OnHUDEventCommit
        {
            // The base helper returns a less specific type than the field, hence the cast back to
            // the handler type.
            add { mOnHUDEventCommit = (HUDEventContextHandler)IncrementListeners(mOnHUDEventCommit, value); }
            remove { mOnHUDEventCommit = (HUDEventContextHandler)DecrementListeners(mOnHUDEventCommit, value); }
        }

        public event HUDEditEventContextHandler OnHUDEventEditValueChanged
        {
            add { mOnHUDEventEditValueChanged = (HUDEditEventContextHandler)IncrementListeners(mOnHUDEventEditValueChanged, value); }
            remove { mOnHUDEventEditValueChanged = (HUDEditEventContextHandler)DecrementListeners(mOnHUDEventEditValueChanged, value); }
        }

        public event HUDEditEventContextHandler OnHUDEventValidateEditValue
        {
            add { mOnHUDEventValidateEditValue = (HUDEditEventContextHandler)IncrementListeners(mOnHUDEventValidateEditValue, value); }
            remove { mOnHUDEventValidateEditValue = (HUDEditEventContextHandler)DecrementListeners(mOnHUDEventValidateEditValue, value); }
        }

        public event HUDEventContextHandler OnHUDEventClicked
        {
            add { mOnHUDEventClicked = (HUDEventContextHandler)IncrementListeners(mOnHUDEventClicked, value); }
            remove { mOnHUDEventClicked = (HUDEventContextHandler)DecrementListeners(mOnHUDEventClicked, value); }
        }

        public event HUDKeyEventContextHandler OnHUDKeyEvent
        {
            add { mOnHUDKeyEvent = (HUDKeyEventContextHandler)IncrementListeners(mOnHUDKeyEvent, value); }
            remove { mOnHUDKeyEvent = (HUDKeyEventContextHandler)DecrementListeners(mOnHUDKeyEvent, value); }
        }

        #endregion

        #region Event Utilities

        /// <summary>
        /// Calls every commit subscriber with the same context; with no handler attached or Enabled
        /// false, nothing happens.
        /// </summary>
        public void FireCommit(HUDEventContext context)
        {
            if (mOnHUDEventCommit != null && Enabled)
            {
                mOnHUDEventCommit(context);
            }
        }

        public void FireEditValueChanged(HUDEditEventContext context)
        {
            if (mOnHUDEventEditValueChanged != null && Enabled)
            {
                mOnHUDEventEditValueChanged(context);
            }
        }

        /// <summary>
        /// Same gate as the other Fire methods: with no subscribers or Enabled false, no validation
        /// handler runs at all.
        /// </summary>
        public void FireValidateEditValue(HUDEditEventContext context)
        {
            if (mOnHUDEventValidateEditValue != null && Enabled)
            {
                mOnHUDEventValidateEditValue(context);
            }
        }

        public void FireClicked(HUDEventContext context)
        {
            if (mOnHUDEventClicked != null && Enabled)
            {
                mOnHUDEventClicked(context);
            }
        }
        /// <summary>
        /// Key events carry a KeyboardEventContext rather than a HUD context, and it is handed to
        /// the key handlers unchanged.
        /// </summary>
        public void FireKey(KeyboardEventContext context)
        {
            if (mOnHUDKeyEvent != null && Enabled)
            {
                mOnHUDKeyEvent(context);
            }
        }

        #endregion

        #region Event Implementation

        /// <summary>
        /// Enabling and disabling need no extra work here; the Enabled check inside each Fire
        /// method is what suppresses events while disabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        #endregion
    }
}
