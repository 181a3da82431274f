// Stand-in for the platform's event manager: keyboard, mouse, window, document, application, selection and
// drag-and-drop events, each Fire/Process call raising its event to the listeners with its context.
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Core.Utility;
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

        public SelectionEvents SelectionEvents { get; } = new SelectionEvents();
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

        public bool Handled { get; set; }

        /// <summary>Where the cursor is on the screen.</summary>
        public System.Drawing.Point ScreenCursorPosition { get; set; }
    }

    public partial class MouseEvents
    {
        public event MouseEventContextHandler OnMouseEventMove;
        public event MouseEventContextHandler OnMouseEventWheel;
        public event MouseEventContextHandler OnMouseEventUp;
        public event MouseEventContextHandler OnMouseEventClick;
        public event MouseEventContextHandler OnMouseEventEnter;
        public event MouseEventContextHandler OnMouseEventLeave;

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
            OnMouseEventHoverBegin?.Invoke(context);
        }

        public void FireMouseHoverEnd(MouseEventContext context)
        {
            OnMouseEventHoverEnd?.Invoke(context);
        }

        public void FireMouseEnter(MouseEventContext context)
        {
            OnMouseEventEnter?.Invoke(context);
        }

        public void FireMouseLeave(MouseEventContext context)
        {
            OnMouseEventLeave?.Invoke(context);
        }

        public event MouseEventContextHandler OnMouseEventDown;
        public event MouseEventContextHandler OnMouseEventDoubleClick;

        public void FireMouseDown(MouseEventContext context) { OnMouseEventDown?.Invoke(context); }
        public void FireMouseDoubleClick(MouseEventContext context) { OnMouseEventDoubleClick?.Invoke(context); }

        public event MouseEventContextHandler OnMouseEventHoverBegin;
        public event MouseEventContextHandler OnMouseEventHoverEnd;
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

        public event DocumentEventContextHandler OnDocumentEventActivated;
        public event DocumentEventContextHandler OnDocumentEventSave;
        public event DocumentTranslationContextHandler OnDocumentEventFileTranslation;
        public event DocumentOpenEventContextHandler OnDocumentEventOpened;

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

        public event ApplicationEventSettingChangedHandler OnApplicationEventSettingsChanged;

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

        /// <summary>The application the events belong to.</summary>
        public new Application Application { get { return base.Application as Application; } }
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

        public bool Handled { get; set; }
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

    /// <summary>Orders the handlers of an event; a higher priority is called first.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public partial class EventHandlerPriorityAttribute : Attribute
    {
        public EventHandlerPriorityAttribute(byte priority)
        {
            Priority = priority;
        }

        public byte Priority { get; private set; }
    }

    public delegate void SelectionEventContextHandler(SelectionEventContext context);
    public delegate void SelectionEventQueryContextHandler(SelectionEventQueryContext context);
    public delegate void SelectionEventQueryAdornerHandler(SelectionEventQueryAdornerContext context);
    public delegate void DocumentTranslationContextHandler(DocumentTranslationContext context);
    public delegate void DocumentOpenEventContextHandler(DocumentOpenEventContext context);
    public delegate void MarkingMenuEventHandler(object sender);


    /// <summary>The context of a selection event.</summary>
    public partial class SelectionEventContext
    {
        public SelectionEventContext(Application application, object sender, Selection selection, SelectionSet selectionSet)
        {
            Application = application;
            Sender = sender;
            Selection = selection;
            SelectionSet = selectionSet;
        }

        public Application Application { get; private set; }
        public object Sender { get; private set; }
        public Selection Selection { get; private set; }
        public SelectionSet SelectionSet { get; private set; }
        public MouseEventContext MouseEventContext { get; set; }
        public bool Handled { get; set; }

        protected SelectionEventContext() { }
    }

    /// <summary>A question to the listeners whether a pick is permitted; permitted until one says no.</summary>
    public partial class SelectionEventQueryContext : SelectionEventContext
    {
        public SelectionEventQueryContext(Application application, object sender, Selection selection)
            : base(application, sender, selection, null)
        {
        }

        public bool IsPermitted { get; set; } = true;
    }

    public partial class SelectionEventQueryAdornerContext
    {
        public SelectionEventQueryAdornerContext(Selection selection)
        {
            Selection = selection;
        }

        public Selection Selection { get; private set; }
        public Adorner Adorner { get; set; }
        public bool Handled { get; set; }

        /// <summary>The path of the object an adorner is asked for.</summary>
        public PathedObject AdornedObject { get { return Selection == null ? null : Selection.PathedObject; } }
    }

    /// <summary>The selection events of the application.</summary>
    public partial class SelectionEvents
    {
        public event SelectionEventContextHandler OnSelectionEventSelect;
        public event SelectionEventContextHandler OnSelectionEventUnSelect;
        public event SelectionEventContextHandler OnSelectionEventPreSelect;
        public event SelectionEventContextHandler OnSelectionEventUnPreSelect;
        public event SelectionEventContextHandler OnSelectionEventEmpty;
        public event SelectionEventQueryContextHandler OnSelectionEventSelectPermitted;
        public event SelectionEventQueryContextHandler OnSelectionEventPreSelectPermitted;
        public event SelectionEventQueryContextHandler OnSelectionEventPreSelectFilteringQuery;
        public event SelectionEventQueryContextHandler OnSelectionEventUnPreSelectionPermitted;
        public event SelectionEventQueryContextHandler OnSelectionEventUnPreSelectPermitted;
        public event SelectionEventQueryContextHandler OnSelectionEventSelectAreaSelectionPermitted;
        public event SelectionEventQueryAdornerHandler OnSelectionEventQueryHighlightAdorner;
        public event SelectionEventQueryAdornerHandler OnSelectionEventQuerySelectionAdorner;

        /// <summary>The mode that decides what may be picked.</summary>
        public Autodesk.Catalyst.Components.Framework.Selections.FilterSelectionMode SelectionMode { get; set; }
        public bool IsDragEnabled { get; set; } = true;
        public bool IsDragActive { get; set; }

        /// <summary>The selection the next pick at a mouse position gives.</summary>
        public Selection NextPick { get; set; }

        public Selection Select(ModelWindow window, MouseEventContext mouseEventContext)
        {
            return NextPick;
        }

        public void FireUnSelect(SelectionEventContext context) { OnSelectionEventUnSelect?.Invoke(context); }

        public void DisableDrag()
        {
            IsDragEnabled = false;
        }

        // Around a pick the host asks whether the object under the cursor may be pre-selected,
        // pre-selects it, asks on the click whether it may be selected and selects it; a click on
        // empty space empties the selection.
        public void FirePreSelectFilteringQuery(SelectionEventQueryContext context) { OnSelectionEventPreSelectFilteringQuery?.Invoke(context); }
        public void FirePreSelect(SelectionEventContext context) { OnSelectionEventPreSelect?.Invoke(context); }
        public void FireSelectPermitted(SelectionEventQueryContext context) { OnSelectionEventSelectPermitted?.Invoke(context); }
        public void FireSelect(SelectionEventContext context) { OnSelectionEventSelect?.Invoke(context); }
        public void FireEmpty(SelectionEventContext context) { OnSelectionEventEmpty?.Invoke(context); }
        public void FireSelectAreaSelectionPermitted(SelectionEventQueryContext context) { OnSelectionEventSelectAreaSelectionPermitted?.Invoke(context); }
    }

    /// <summary>The context of a drag of a handle: the mouse, and whether a listener handled it.</summary>
    public partial class DragEventContext
    {
        public DragEventContext(Application application, object sender, Selection selection, SelectionSet selectionSet, MouseEventContext mouseEventContext)
        {
            Application = application;
            Sender = sender;
            Selection = selection;
            SelectionSet = selectionSet;
            MouseEventContext = mouseEventContext;
        }

        public Application Application { get; private set; }
        public object Sender { get; private set; }
        public Selection Selection { get; private set; }
        public SelectionSet SelectionSet { get; private set; }
        public MouseEventContext MouseEventContext { get; private set; }
        public bool Handled { get; set; }

        /// <summary>The document of the application the drag happens in.</summary>
        public Document Document { get { return Application == null ? null : Application.ActiveDocument; } }
    }

    public partial class DragEventEndContext : DragEventContext
    {
        public DragEventEndContext(Application application, object sender, Selection selection, SelectionSet selectionSet, MouseEventContext mouseEventContext)
            : base(application, sender, selection, selectionSet, mouseEventContext)
        {
        }
    }

    public partial class DragEventQueryContext : SelectionEventQueryContext
    {
        public DragEventQueryContext(Application application, object sender, Selection selection)
            : base(application, sender, selection)
        {
        }
    }

    public partial class DocumentTranslationContext
    {
    }

    public partial class DocumentOpenEventContext
    {
    }

    public delegate void ApplicationEventSettingChangedHandler(ApplicationEventSettingsContext context);

    /// <summary>The settings that changed.</summary>
    public partial class ApplicationEventSettingsContext
    {
        public ApplicationEventSettingsContext(FrameworkSettings settings)
        {
            Settings = settings;
        }

        public FrameworkSettings Settings { get; private set; }
    }

    /// <summary>The marking-menu events, registered by the first component that needs them.</summary>
    public partial class AirMenuEvents : Events
    {
        public AirMenuEvents(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return "Catalyst-Events-AirMenu"; }
        }

        public event MarkingMenuEventHandler OnShowMarkingMenu;
        public event MarkingMenuEventHandler OnHideMarkingMenu;
        public event MarkingMenuEventHandler OnItemSelected;

    }

    /// <summary>What a command tells its marking menu.</summary>
    public partial class SupportMMCmdEventArgs : EventArgs
    {
        public enum Context
        {
            NewDataAvailable,
            CancelCommand,
            ApplyCommand,
            EndCommand
        }

        public SupportMMCmdEventArgs(Context context)
        {
            EventContext = context;
        }

        public Context EventContext { get; private set; }
    }
}
