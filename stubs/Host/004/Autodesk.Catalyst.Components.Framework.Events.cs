// Stand-in for the platform's event sets of the framework layer (their base, the event manager's
// register by unique identifier, the model window's draw-image events) and the context an event hands
// to its listeners; not the real API. Fire methods raise the event to the listeners.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;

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

    public partial class EventManager
    {
        private readonly Dictionary<string, Interfaces.Framework.Events.Events> mEvents = new Dictionary<string, Interfaces.Framework.Events.Events>();

        public Interfaces.Framework.Events.Events this[string uniqueIdentifier]
        {
            get
            {
                Interfaces.Framework.Events.Events events;
                mEvents.TryGetValue(uniqueIdentifier, out events);
                return events;
            }
        }

        public void Add(Interfaces.Framework.Events.Events events) { mEvents[events.UniqueIdentifier] = events; }
    }

    public delegate void DrawImageEventContextHandler(DrawImageEventContext context);

    /// <summary>An image of a document's window being drawn, before or after the drawing.</summary>
    public partial class DrawImageEventContext
    {
        public DrawImageEventContext(ModelDocument document, EventContextTiming timing)
        {
            Document = document;
            Timing = timing;
        }

        public ModelDocument Document { get; private set; }
        public EventContextTiming Timing { get; private set; }
    }

    public partial class ModelWindowEvents : Events
    {
        public ModelWindowEvents(Application application) : base(application) { }

        public event DrawImageEventContextHandler OnDrawImage;

        public override string UniqueIdentifier { get { return "Catalyst-Events-ModelWindow"; } }

        public void FireDrawImage(DrawImageEventContext context)
        {
            if (OnDrawImage != null)
                OnDrawImage(context);
        }
    }
}
