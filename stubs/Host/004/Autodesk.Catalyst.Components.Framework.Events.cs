// Stand-in for the platform's event sets of the framework layer and the context an event hands to its
// listeners; not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>Base of the event sets tied to the application.</summary>
    public abstract partial class Events : Interfaces.Framework.Events.Events
    {
        protected Events(Application application) : base(application) { }
    }

    /// <summary>What an event is about: the application and the object concerned.</summary>
    public partial class EventContext
    {
        public EventContext(Application application, object obj)
        {
            Application = application;
            Object = obj;
        }

        public Application Application { get; private set; }
        public object Object { get; private set; }
    }
}
