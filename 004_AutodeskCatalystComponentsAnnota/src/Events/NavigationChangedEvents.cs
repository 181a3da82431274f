/*
 * Keeps a private multicast delegate of NavigationChangedHandler and exposes it as the
 * OnNavigationChanged event through explicit add and remove accessors. FireNavigationChanged
 * passes the caller's sender and NavigationChangedEventsAgrs to every subscribed handler,
 * synchronously and in subscription order. Neither FireNavigationChanged nor the enable and
 * disable overrides touch the enabled state; the overrides leave the delegate as it is.
 */
namespace Autodesk.Catalyst.Components.Annotations.Events
{
    using Autodesk.Catalyst.Components.Body;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Model.Traits;
    using Autodesk.Catalyst.Components.Profiles;

    public class NavigationChangedEvents : global::Autodesk.Catalyst.Components.Framework.Events.Events
    {
        /// <summary>
        /// Backing delegate for OnNavigationChanged. It is null until the first handler is added,
        /// and becomes null again once the last handler is removed.
        /// </summary>
        private NavigationChangedHandler mNavigationChangedEvent;

        public NavigationChangedEvents(Application application)
            : base(application)
        {
        }

        public event NavigationChangedHandler OnNavigationChanged
        {
            add { mNavigationChangedEvent += value; }
            remove { mNavigationChangedEvent -= value; }
        }

        /// <summary>
        ///     Gets the unique name of this object.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // A constant string, so every instance reports the same identifier.
                return "Catalyst-Events-NavigationChangedEvents";
            }
        }

        /// <summary>
        ///     Called when handler is enabled.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        ///     Called when handler is disabled.
        /// </summary>
        protected override void OnDisabled()
        {                       
        }

        public void FireNavigationChanged(object sender, NavigationChangedEventsAgrs e)
        {
            // Skips the call when no handler is subscribed, because invoking a null delegate would
            // throw NullReferenceException.
            if (mNavigationChangedEvent != null)
                mNavigationChangedEvent(sender, e);
        }
    }
}
