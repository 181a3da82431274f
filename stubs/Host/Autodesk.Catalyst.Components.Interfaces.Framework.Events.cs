// Stand-in for the platform's base of event sets: listeners are combined delegates, and an event set
// can be enabled or disabled; not the real API.
using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Events
{
    public abstract partial class Events
    {
        private bool mEnabled = true;

        protected Events(IApplication application) { Application = application; }

        public IApplication Application { get; private set; }

        public abstract string UniqueIdentifier { get; }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                if (value) OnEnabled(); else OnDisabled();
            }
        }

        protected virtual void OnEnabled() { }
        protected virtual void OnDisabled() { }

        protected Delegate IncrementListeners(Delegate listeners, Delegate listener) { return Delegate.Combine(listeners, listener); }
        protected Delegate DecrementListeners(Delegate listeners, Delegate listener) { return Delegate.Remove(listeners, listener); }
    }

    public enum EventContextTiming
    {
        Before,
        After
    }
}
