/*
 * Holds four notifications on top of the framework's event container: a parts list added or
 * removed, and an item of a parts list added or removed. Subscribers attach through the event
 * accessors, which route each handler through the base class's IncrementListeners and
 * DecrementListeners and store the delegate returned in a private field. The matching Fire method
 * later invokes that field with a context object, but only while the container's Enabled flag is
 * set. Toggling Enabled therefore gates delivery without touching subscriptions.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Placed next to <see cref="Autodesk.Catalyst.Components.Framework.Events.Events">Events</see> class to encapsualte 
    /// Parts List events raised in the application.
    /// </summary>
    public class PartsListEvents : Framework.Events.Events
    {
        /// <summary>
        /// Backing delegates for the four events. Each is null while no handler is attached, which
        /// the Fire methods test before invoking.
        /// </summary>
        private PartsListEventContextHandler mOnPartsListEventAdded;
        private PartsListEventContextHandler mOnPartsListEventRemoved;
        private PartsListItemEventContextHandler mOnPartsListItemEventAdded;
        private PartsListItemEventContextHandler mOnPartsListItemEventRemoved;


        /// <summary>
        /// Constructs a new <see cref="PartsListEvents">PartsListEvents</see> instance.
        /// </summary>
        /// <param name="application">The application to tie to the events system.</param>
        public PartsListEvents(Application application)
            : base( application )
        {
        }


        public event PartsListEventContextHandler OnPartsListEventAdded
        {
            // IncrementListeners and DecrementListeners return a general delegate, so the result
            // must be cast back to the handler type before it is stored. The same pattern holds in
            // every accessor below.
            add { mOnPartsListEventAdded = (PartsListEventContextHandler)IncrementListeners( mOnPartsListEventAdded, value ); }
            remove { mOnPartsListEventAdded = (PartsListEventContextHandler)DecrementListeners( mOnPartsListEventAdded, value ); }
        }

        public event PartsListEventContextHandler OnPartsListEventRemoved
        {
            add { mOnPartsListEventRemoved = (PartsListEventContextHandler)IncrementListeners( mOnPartsListEventRemoved, value ); }
            remove { mOnPartsListEventRemoved = (PartsListEventContextHandler)DecrementListeners( mOnPartsListEventRemoved, value ); }
        }

        public event PartsListItemEventContextHandler OnPartsListItemEventAdded
        {
            add { mOnPartsListItemEventAdded = (PartsListItemEventContextHandler)IncrementListeners( mOnPartsListItemEventAdded, value ); }
            remove { mOnPartsListItemEventAdded = (PartsListItemEventContextHandler)DecrementListeners( mOnPartsListItemEventAdded, value ); }
        }

        public event PartsListItemEventContextHandler OnPartsListItemEventRemoved
        {
            add { mOnPartsListItemEventRemoved = (PartsListItemEventContextHandler)IncrementListeners( mOnPartsListItemEventRemoved, value ); }
            remove { mOnPartsListItemEventRemoved = (PartsListItemEventContextHandler)DecrementListeners( mOnPartsListItemEventRemoved, value ); }
        }

        /// <summary>
        /// Raises the <see cref="OnPartsListEventAdded">OnPartsListEventAdded</see> event.
        /// </summary>
        /// <param name="context">The context data to associate with this event.</param>
        public void FirePartsListAdded(PartsListEventContext context)
        {
            // Both conditions are needed. Invoking a null delegate would throw, and when Enabled
            // is false the notification is dropped, not queued. Handlers run synchronously on the
            // calling thread, and an exception thrown by a handler propagates to the caller of the
            // Fire method.
            if (mOnPartsListEventAdded != null && Enabled)
            {
                // fire public event
                mOnPartsListEventAdded(context);
            }
        }

        public void FirePartsListRemoved(PartsListEventContext context)
        {
            // Same gate as FirePartsListAdded: nothing is raised while no handler is attached or
            // while the container is disabled.
            if (mOnPartsListEventRemoved != null && Enabled)
            {
                // fire public event
                mOnPartsListEventRemoved(context);

            }
        }

        public void FirePartsListItemAdded(PartsListItemEventContext context)
        {
            // Item notifications carry a PartsListItemEventContext rather than a
            // PartsListEventContext but are gated the same way.
            if (mOnPartsListItemEventAdded != null && Enabled)
            {
                // fire public event
                mOnPartsListItemEventAdded(context);
            }
        }

        public void FirePartsListItemRemoved(PartsListItemEventContext context)
        {
            if (mOnPartsListItemEventRemoved != null && Enabled)
            {
                // fire public event
                mOnPartsListItemEventRemoved(context);
            }
        }

        /// <summary>
        /// Left empty because delivery checks Enabled at fire time, so switching state needs no
        /// extra work here or in OnDisabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Gets a unique identifier that describes this event container.
        /// </summary>
        public override string UniqueIdentifier
        {
            // Fixed key, identical for every instance of this container.
            get { return "Catalyst-Events-PartsListEvents"; }
        }
    }
}
