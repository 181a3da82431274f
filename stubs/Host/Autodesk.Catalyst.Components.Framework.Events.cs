// Stand-in for the platform's event manager: keyboard, mouse, window, document, application and
// drag-and-drop events, each Fire/Process call raising its event to the listeners with its context.
using System.Collections.Generic;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using ComIDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using static Autodesk.Catalyst.Components.Core.Win32;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public delegate void KeyboardEventContextHandler(KeyboardEventContext context);
    public delegate void KeyboardPressEventContextHandler(KeyboardPressEventContext context);
    public delegate void MouseEventContextHandler(MouseEventContext context);
    public delegate void WindowEventContextHandler(WindowEventContext context);
    public delegate void WindowPosEventContextHandler(WindowPosEventContext context);
    public delegate void DocumentEventContextHandler(DocumentEventContext context);
    public delegate void ApplicationEventContextHandler(ApplicationEventContext context);
    public delegate void ApplicationEventIdleContextHandler(ApplicationEventIdleContext context);
    public delegate void NativeDragAndDropHandler(NativeDragAndDropArgs args);

    public partial class EventManager
    {
        public KeyboardEvents KeyboardEvents { get; } = new KeyboardEvents();
        public MouseEvents MouseEvents { get; } = new MouseEvents();
        public WindowEvents WindowEvents { get; } = new WindowEvents();
        public DocumentEvents DocumentEvents { get; } = new DocumentEvents();
        public DragAndDropEvents DragAndDropEvents { get; } = new DragAndDropEvents();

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

    public partial class KeyboardEventContext
    {
        public KeyboardEventContext(Application application, Window window, KeyEventArgs keyEventArgs)
        {
            Window = window;
            KeyEventArgs = keyEventArgs;
        }

        public Window Window { get; }
        public KeyEventArgs KeyEventArgs { get; }
        public bool Handled { get; set; }
    }

    public partial class KeyboardPressEventContext
    {
        public KeyboardPressEventContext(Application application, Window window, KeyPressEventArgs keyPressEventArgs)
        {
            KeyPressEventArgs = keyPressEventArgs;
        }

        public KeyPressEventArgs KeyPressEventArgs { get; }
    }

    public partial class KeyboardEvents
    {
        public event KeyboardEventContextHandler OnKeyboardEventKeyDown;
        public event KeyboardEventContextHandler OnKeyboardEventKeyUp;
        public event KeyboardPressEventContextHandler OnKeyboardEventKeyPress;

        public void FireKeyDown(KeyboardEventContext context)
        {
            OnKeyboardEventKeyDown?.Invoke(context);
        }

        public void FireKeyUp(KeyboardEventContext context)
        {
            OnKeyboardEventKeyUp?.Invoke(context);
        }

        public void FireKeyPress(KeyboardPressEventContext context)
        {
            OnKeyboardEventKeyPress?.Invoke(context);
        }
    }

    public partial class MouseEventContext
    {
        public MouseEventContext(Application application, object sender, MouseEventArgs mouseEventArgs)
        {
            Sender = sender;
            MouseEventArgs = mouseEventArgs;
        }

        public object Sender { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }

    public partial class MouseEvents
    {
        public event MouseEventContextHandler OnMouseEventMove;
        public event MouseEventContextHandler OnMouseEventWheel;
        public event MouseEventContextHandler OnMouseEventUp;
        public event MouseEventContextHandler OnMouseEventClick;

        public void FireMouseMove(MouseEventContext context)
        {
            OnMouseEventMove?.Invoke(context);
        }

        public void FireMouseWheel(MouseEventContext context)
        {
            OnMouseEventWheel?.Invoke(context);
        }

        public void FireMouseUp(MouseEventContext context)
        {
            OnMouseEventUp?.Invoke(context);
        }

        public void FireMouseClick(MouseEventContext context)
        {
            OnMouseEventClick?.Invoke(context);
        }

        public void FireMouseHoverBegin(MouseEventContext context)
        {
        }

        public void FireMouseHoverEnd(MouseEventContext context)
        {
        }

        public void FireMouseEnter(MouseEventContext context)
        {
        }

        public void FireMouseLeave(MouseEventContext context)
        {
        }
    }

    public partial class WindowEventContext
    {
        public WindowEventContext(Window window)
        {
            Window = window;
        }

        public Window Window { get; }
        public bool Cancel { get; set; }
    }

    public partial class WindowPosEventContext
    {
        public WindowPosEventContext(Window window, WINDOWPOS windowPos)
        {
            WindowPos = windowPos;
        }

        public WINDOWPOS WindowPos { get; }
    }

    public partial class WindowEvents
    {
        public event WindowEventContextHandler OnWindowEventWindowStateChanged;
        public event WindowEventContextHandler OnWindowEventWindowClosing;
        public event WindowPosEventContextHandler OnWindowEventWindowPosChanged;

        public void FireWindowStateChanged(WindowEventContext context)
        {
            OnWindowEventWindowStateChanged?.Invoke(context);
        }

        public void FireWindowClosing(WindowEventContext context)
        {
            OnWindowEventWindowClosing?.Invoke(context);
        }

        public void FireWindowPosChanged(WindowPosEventContext context)
        {
            OnWindowEventWindowPosChanged?.Invoke(context);
        }
    }

    public partial class DocumentEventContext
    {
        public DocumentEventContext(Application application, Window window, Document document, EventContextTiming timing)
        {
            Document = document;
            Timing = timing;
        }

        public Document Document { get; }
        public EventContextTiming Timing { get; }
    }

    public partial class DocumentEvents
    {
        public event DocumentEventContextHandler OnDocumentEventDeactivated;

        public void FireDocumentDeactivated(DocumentEventContext context)
        {
            OnDocumentEventDeactivated?.Invoke(context);
        }
    }

    public partial class ApplicationEventContext
    {
        public ApplicationEventContext(Application application, object sender, EventContextTiming timing)
        {
            Timing = timing;
        }

        public EventContextTiming Timing { get; }
    }

    public partial class ApplicationEventIdleContext : ApplicationEventContext
    {
        public ApplicationEventIdleContext(Application application, object sender, EventContextTiming timing, int count)
            : base(application, sender, timing)
        {
            Count = count;
        }

        public int Count { get; }
        public bool MoreIdleTimeNeeded { get; set; }
    }

    public partial class ApplicationEvents
    {
        public event ApplicationEventIdleContextHandler OnApplicationEventIdle;
        public event ApplicationEventContextHandler OnApplicationEventTimer;

        public void FireApplicationIdle(ApplicationEventIdleContext context)
        {
            OnApplicationEventIdle?.Invoke(context);
        }

        public void FireApplicationTimer(ApplicationEventContext context)
        {
            OnApplicationEventTimer?.Invoke(context);
        }

        public event ApplicationEventContextHandler OnApplicationClose;

        public void FireApplicationClose(ApplicationEventContext context)
        {
            OnApplicationClose?.Invoke(context);
        }
    }

    public partial class NativeDragAndDropArgs
    {
        public NativeDragAndDropArgs(Window window, ComIDataObject dataObject)
        {
            Window = window;
            DataObject = dataObject;
        }

        public Window Window { get; }
        public ComIDataObject DataObject { get; }
        public DragDropEffects Effects { get; set; }
    }

    public partial class DragAndDropEvents
    {
        public event NativeDragAndDropHandler OnDragAndDropEventDragEnter;
        public event NativeDragAndDropHandler OnDragAndDropEventDragOver;

        public void ProcessDragEnter(NativeDragAndDropArgs args)
        {
            OnDragAndDropEventDragEnter?.Invoke(args);
        }

        public void ProcessDragOver(NativeDragAndDropArgs args)
        {
            OnDragAndDropEventDragOver?.Invoke(args);
        }
    }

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
