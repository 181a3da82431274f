// Stand-in for the platform's selection, drag, document and marking-menu events
// (Autodesk.Catalyst.Components.Framework.Events) that the command framework (021) listens to, and the
// event manager's registry of event sets by name. Each Fire call raises its event with the context given;
// the contexts hold what they are built with and what the listeners set. Not the real API.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    public partial class EventManager
    {
        public SelectionEvents SelectionEvents { get; } = new SelectionEvents();
    }

    public abstract partial class Events
    {
        /// <summary>The application the events belong to.</summary>
        public new Application Application { get { return base.Application as Application; } }
    }

    public partial class EventContext
    {
        public bool Handled { get; set; }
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
    public delegate void DragEventContextHandler(DragEventContext context);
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

        public void DisableDrag()
        {
            IsDragEnabled = false;
        }

        public void FireSelect(SelectionEventContext context) { OnSelectionEventSelect?.Invoke(context); }
        public void FireUnSelect(SelectionEventContext context) { OnSelectionEventUnSelect?.Invoke(context); }
        public void FirePreSelect(SelectionEventContext context) { OnSelectionEventPreSelect?.Invoke(context); }
        public void FireUnPreSelect(SelectionEventContext context) { OnSelectionEventUnPreSelect?.Invoke(context); }
        public void FireEmpty(SelectionEventContext context) { OnSelectionEventEmpty?.Invoke(context); }
        public void FireSelectPermitted(SelectionEventQueryContext context) { OnSelectionEventSelectPermitted?.Invoke(context); }
        public void FirePreSelectPermitted(SelectionEventQueryContext context) { OnSelectionEventPreSelectPermitted?.Invoke(context); }
        public void FirePreSelectFilteringQuery(SelectionEventQueryContext context) { OnSelectionEventPreSelectFilteringQuery?.Invoke(context); }
        public void FireUnPreSelectionPermitted(SelectionEventQueryContext context) { OnSelectionEventUnPreSelectionPermitted?.Invoke(context); }
        public void FireUnPreSelectPermitted(SelectionEventQueryContext context) { OnSelectionEventUnPreSelectPermitted?.Invoke(context); }
        public void FireSelectAreaSelectionPermitted(SelectionEventQueryContext context) { OnSelectionEventSelectAreaSelectionPermitted?.Invoke(context); }
        public void FireQueryHighlightAdorner(SelectionEventQueryAdornerContext context) { OnSelectionEventQueryHighlightAdorner?.Invoke(context); }
        public void FireQuerySelectionAdorner(SelectionEventQueryAdornerContext context) { OnSelectionEventQuerySelectionAdorner?.Invoke(context); }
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

    public delegate void ApplicationEventSettingsContextHandler(ApplicationEventSettingsContext context);

    /// <summary>The settings that changed.</summary>
    public partial class ApplicationEventSettingsContext
    {
        public ApplicationEventSettingsContext(FrameworkSettings settings)
        {
            Settings = settings;
        }

        public FrameworkSettings Settings { get; private set; }
    }

    public partial class ApplicationEvents
    {
        public event ApplicationEventSettingsContextHandler OnApplicationEventSettingsChanged;

        public void FireApplicationSettingsChanged(ApplicationEventSettingsContext context) { OnApplicationEventSettingsChanged?.Invoke(context); }
    }

    public partial class MouseEventContext
    {
        public bool Handled { get; set; }

        /// <summary>Where the cursor is on the screen.</summary>
        public System.Drawing.Point ScreenCursorPosition { get; set; }
    }

    public partial class MouseEvents
    {
        public event MouseEventContextHandler OnMouseEventDown;
        public event MouseEventContextHandler OnMouseEventDoubleClick;

        public void FireMouseDown(MouseEventContext context) { OnMouseEventDown?.Invoke(context); }
        public void FireMouseDoubleClick(MouseEventContext context) { OnMouseEventDoubleClick?.Invoke(context); }
    }

    public partial class DocumentEvents
    {
        public event DocumentEventContextHandler OnDocumentEventActivated;
        public event DocumentEventContextHandler OnDocumentEventSave;
        public event DocumentTranslationContextHandler OnDocumentEventFileTranslation;
        public event DocumentOpenEventContextHandler OnDocumentEventOpened;

        public void FireDocumentActivated(DocumentEventContext context) { OnDocumentEventActivated?.Invoke(context); }
        public void FireDocumentSave(DocumentEventContext context) { OnDocumentEventSave?.Invoke(context); }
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

        public void FireShowMarkingMenu(object sender) { OnShowMarkingMenu?.Invoke(sender); }
        public void FireHideMarkingMenu(object sender) { OnHideMarkingMenu?.Invoke(sender); }
        public void FireItemSelected(object sender) { OnItemSelected?.Invoke(sender); }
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
