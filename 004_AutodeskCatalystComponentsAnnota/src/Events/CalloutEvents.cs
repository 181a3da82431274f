/*
 * Groups three callout notifications into one event channel that counts its listeners. Subscribing
 * and unsubscribing go through the base class's IncrementListeners and DecrementListeners. The
 * internal Fire methods invoke a delegate only when it has at least one handler and the channel is
 * enabled. Code in this assembly raises the events, while outside code can only attach and detach
 * handlers.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// The base is written with global:: because, inside this namespace, the bare name Events
    /// resolves to the enclosing Annotations.Events namespace and not to the framework type.
    /// </summary>
    public class CalloutEvents : global::Autodesk.Catalyst.Components.Framework.Events.Events
    {
        public CalloutEvents(Application application) : base(application)
        {
        }

        private CalloutEventContextHandler mOnCircumscribedBoundingBoxUpdated;
        public event CalloutEventContextHandler OnCircumscribedBoundingBoxUpdated
        {
            // The delegate returned by IncrementListeners is cast back and stored, so the field
            // holds the current invocation list. Remove mirrors this through DecrementListeners,
            // so the listener count stays matched.
            add { mOnCircumscribedBoundingBoxUpdated = (CalloutEventContextHandler)IncrementListeners(mOnCircumscribedBoundingBoxUpdated, value); }
            remove { mOnCircumscribedBoundingBoxUpdated = (CalloutEventContextHandler)DecrementListeners(mOnCircumscribedBoundingBoxUpdated, value); }
        }

        private CalloutEventContextHandler mOnPositionUpdated;
        public event CalloutEventContextHandler OnPositionUpdated
        {
            add { mOnPositionUpdated = (CalloutEventContextHandler)IncrementListeners(mOnPositionUpdated, value); }
            remove { mOnPositionUpdated = (CalloutEventContextHandler)DecrementListeners(mOnPositionUpdated, value); }
        }

        private CalloutEventContextHandler mOnPrimaryLeaderChanged;
        public event CalloutEventContextHandler OnPrimaryLeaderChanged
        {
            add { mOnPrimaryLeaderChanged = (CalloutEventContextHandler)IncrementListeners(mOnPrimaryLeaderChanged, value); }
            remove { mOnPrimaryLeaderChanged = (CalloutEventContextHandler)DecrementListeners(mOnPrimaryLeaderChanged, value); }
        }

        internal void FireCircumscribedBoundingBoxUpdated(CalloutEventContext context)
        {
            // The null check covers the case with no subscribers. While the channel is disabled,
            // the call is skipped and handlers are not invoked for this context.
            if (mOnCircumscribedBoundingBoxUpdated != null && this.Enabled)
            {
                mOnCircumscribedBoundingBoxUpdated(context);
            }
        }

        internal void FirePositionUpdated(CalloutEventContext context)
        {
            if (mOnPositionUpdated != null && this.Enabled)
            {
                mOnPositionUpdated(context);
            }
        }

        /// <summary>
        /// Subscribers get the more specific PrimaryLeaderChangedEventContext through the same
        /// handler type as the other two events.
        /// </summary>
        internal void FirePrimaryLeaderChanged(PrimaryLeaderChangedEventContext context)
        {
            if (mOnPrimaryLeaderChanged != null && this.Enabled)
            {
                mOnPrimaryLeaderChanged(context);
            }
        }

        /// <summary>
        /// Enabling and disabling do no extra work here. Only the Enabled check inside the Fire
        /// methods reflects the state.
        /// </summary>
        protected override void OnEnabled()
        {

        }

        protected override void OnDisabled()
        {

        }

        public override string UniqueIdentifier { get { return string.Empty; } }
    }
}
