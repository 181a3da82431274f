// Stand-in for the platform's framework objects (Autodesk.Catalyst.Components.Framework.Objects) that the
// command framework (021) works with: commands, interactors, documents with their modifiers, highlight
// set and adorners, the transaction manager, the plug-in contract. Properties hold what was set, the
// collections hold what was added, and the transaction manager keeps a record of the calls it received.
// Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>A pick of the user: the path to the picked object.</summary>
    public partial class Selection
    {
        public Selection(PathedObject pathedObject)
        {
            PathedObject = pathedObject;
        }

        public PathedObject PathedObject { get; private set; }

        public bool Empty
        {
            get { return PathedObject == null || PathedObject.Length == 0; }
        }
    }

    public partial class Application
    {
        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public string StatusBarText { get; set; }
        public ApplicationSettingsCollection Settings { get; } = new ApplicationSettingsCollection();
    }

    /// <summary>The application's settings by their unique identifier (null for one never set).</summary>
    public partial class ApplicationSettingsCollection
    {
        private readonly Dictionary<string, FrameworkSettings> mSettings = new Dictionary<string, FrameworkSettings>();

        public FrameworkSettings this[string uniqueIdentifier]
        {
            get { FrameworkSettings settings; mSettings.TryGetValue(uniqueIdentifier, out settings); return settings; }
            set { mSettings[uniqueIdentifier] = value; }
        }
    }

    /// <summary>A window of the application: the form it is shown in, the selection under the cursor, and
    /// world points taken to the device (the view looks down the z axis, one unit a pixel).</summary>
    public partial class Window
    {
        public Window() { }

        public Autodesk.Catalyst.Components.Model.Objects.MDIChild MDIChild { get; set; }
        public Selection WindowSelection { get; set; }

        public Point2d WorldToDevice(Point3d point)
        {
            return new Point2d(point.x, point.y);
        }
    }

    public partial class Document
    {
        public Document(IStorageProvider provider)
            : base(provider)
        {
        }

        public Application Application { get; set; }
        public string DisplayName { get; set; }
        public Interactors Interactors { get; } = new Interactors();
        public Modifiers Modifiers { get; } = new Modifiers();
        public Adorners Adorners { get; } = new Adorners();
        public HighlightSet HighlightSet { get; } = new HighlightSet();
        public ModelWindow DefaultWindow { get; set; }
        public Units Units { get; } = new Units();
        public int DrawCount { get; private set; }

        public void Draw()
        {
            DrawCount++;
        }

        public void Draw(bool immediate)
        {
            DrawCount++;
        }

        public void DrawLater()
        {
            DrawCount++;
        }
    }

    /// <summary>The units of a document.</summary>
    /// <summary>The document's units: lengths kept in the internal unit (centimetres), shown in the display
    /// unit; conversion factors from the unit sizes.</summary>
    public partial class Units
    {
        public LengthUnit InternalLengthUnit { get; set; } = LengthUnit.Base;
        public LengthUnit LengthDisplayUnit { get; set; } = LengthUnit.Base;

        public double GetLengthUnitConversionFactor(LengthUnit from, LengthUnit to)
        {
            return LengthUnits.Factor(from) / LengthUnits.Factor(to);
        }

        public double GetAngleUnitConversionFactor(AngleUnit from, AngleUnit to)
        {
            if (from == to)
                return 1.0;
            return from == AngleUnit.AU_RADIANS ? 180.0 / Math.PI : Math.PI / 180.0;
        }

        public double ConvertLengthUnit(double value, LengthUnit from, LengthUnit to)
        {
            return value * GetLengthUnitConversionFactor(from, to);
        }

        public double ConvertAreaUnit(double value, LengthUnit from, LengthUnit to)
        {
            double factor = GetLengthUnitConversionFactor(from, to);
            return value * factor * factor;
        }

        public string GetLengthUnitSpecifier(LengthUnit unit)
        {
            return null;
        }
    }

    public enum LengthUnit
    {
        Base,
        Mm,
        Millimeter,
        SI_cm,
        SI_m,
        INCH,
        Inch,
        FT_DECIMAL
    }

    public enum AngleUnit
    {
        AU_RADIANS,
        AU_DEGREES
    }

    internal static class LengthUnits
    {
        /// <summary>The size of a unit in millimetres.</summary>
        internal static double Factor(LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.Base:
                case LengthUnit.SI_cm: return 10.0;
                case LengthUnit.SI_m: return 1000.0;
                case LengthUnit.INCH:
                case LengthUnit.Inch: return 25.4;
                case LengthUnit.FT_DECIMAL: return 304.8;
                default: return 1.0;
            }
        }
    }

    /// <summary>How the running program was built.</summary>
    public static partial class Configuration
    {
        public enum BuildTypeEnum
        {
            Debug,
            Release
        }

        public static BuildTypeEnum BuildType { get; set; } = BuildTypeEnum.Release;
    }

    public partial class Command
    {
        public Command()
        {
        }

        protected Command(Application application)
        {
            Application = application;
        }

        public Application Application { get; private set; }
        public virtual string UniqueIdentifier { get { return string.Empty; } }
        public virtual string UserName { get { return UniqueIdentifier; } }
        public object ExecuteContext { get; set; }
        public string InvocationMethod { get; set; }
        public bool Enabled { get; set; } = true;

        public void Execute()
        {
            Execute(Application != null ? Application.ActiveDocument : null);
        }

        public void Execute(Document document)
        {
            ExecutedArgument = document;
            OnExecute(document);
        }

        protected virtual void OnExecute(Document document)
        {
        }
    }

    public delegate void CommandEventQueryRibbonCategoriesContextHandler(CommandEventQueryRibbonCategoriesContext context);

    public partial class CommandManager
    {
        public event CommandEventQueryRibbonCategoriesContextHandler OnCommandEventQueryRibbonCategories;
        public int UIUpdates { get; private set; }

        public void UpdateUI()
        {
            UIUpdates++;
        }

        public void FireQueryRibbonCategories(CommandEventQueryRibbonCategoriesContext context)
        {
            OnCommandEventQueryRibbonCategories?.Invoke(context);
        }
    }

    public partial class CommandCollection : IEnumerable<Command>
    {
        public void Add(Command command)
        {
            this[command.UniqueIdentifier] = command;
        }

        public IEnumerator<Command> GetEnumerator()
        {
            return mCommands.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class ControlManager
    {
        public List<ControlContext> ControlContexts { get; } = new List<ControlContext>();

        public RibbonControl LookUpRibbonControlByCommand(Command command)
        {
            return null;
        }
    }

    /// <summary>The context of a query for the ribbon categories to show.</summary>
    public partial class CommandEventQueryRibbonCategoriesContext
    {
        public List<RibbonPageCategory> PageCategories { get; } = new List<RibbonPageCategory>();
    }

    public delegate void UndoRedoEventHandler(Transactions transactions);

    /// <summary>The transactions of a multi-transaction, handed to its undo/redo callback.</summary>
    public partial class Transactions
    {
    }

    /// <summary>
    /// Keeps the multi-transaction that is open and a record of the calls received.
    /// </summary>
    public partial class TransactionManager
    {
        public List<string> Calls { get; } = new List<string>();
        public int MultiTransactionLevel { get; private set; }

        /// <summary>The level of the undo unit a multi-transaction closes.</summary>
        public enum TransactingUnitLevel
        {
            TransactingUnitLevel_Command,
        }

        public bool IsMultiTransaction()
        {
            return MultiTransactionLevel > 0;
        }

        public void StartMultiTransaction(Document document, string name, UndoRedoEventHandler undoRedo, bool flag)
        {
            MultiTransactionLevel++;
            Calls.Add("Start:" + name);
        }

        public void EndMultiTransaction(UndoRedoEventHandler undoRedo)
        {
            if (MultiTransactionLevel > 0)
                MultiTransactionLevel--;
            Calls.Add("End");
        }

        public void EndMultiTransaction(UndoRedoEventHandler undoRedo, TransactingUnitLevel level)
        {
            EndMultiTransaction(undoRedo);
        }

        public void AbortMultiTransaction()
        {
            if (MultiTransactionLevel > 0)
                MultiTransactionLevel--;
            Calls.Add("Abort");
        }

        public void UndoAndDiscard(UndoRedoEventHandler undoRedo)
        {
            if (MultiTransactionLevel > 0)
                MultiTransactionLevel--;
            Calls.Add("UndoAndDiscard");
        }

        public void UndoPreviewTransactions()
        {
            Calls.Add("UndoPreview");
        }

        public void UndoForDiscardCurrentTransactions(bool flag)
        {
            Calls.Add("UndoForDiscard");
        }
    }

    /// <summary>
    /// Runs a command's interaction on a document: Begin makes it the document's active
    /// interactor and passes it the keyboard, End undoes that.
    /// </summary>
    public partial class Interactor
    {
        public enum ReasonsForEnding
        {
            Normal,
            Cancelled
        }

        public Interactor(Application application, Document document, Command command)
        {
            Application = application;
            Document = document;
            Command = command;
        }

        public Application Application { get; private set; }
        public Document Document { get; private set; }
        public Command Command { get; private set; }
        public bool IsInteracting { get; private set; }
        public bool IsSuspended { get; private set; }
        public virtual bool IsReady { get { return true; } }

        public void Begin()
        {
            IsInteracting = true;
            if (Document != null)
                Document.Interactors.ActiveInteractor = this;
            if (Application != null)
            {
                Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += keyboardEvents_OnKeyboardEventKeyDown;
                Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp += KeyboardEvents_OnKeyboardEventKeyUp;
            }
            OnBegin();
        }

        public void End()
        {
            if (!IsInteracting)
                return;
            OnEnd(ReasonsForEnding.Normal);
            IsInteracting = false;
            if (Application != null)
            {
                Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= keyboardEvents_OnKeyboardEventKeyDown;
                Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp -= KeyboardEvents_OnKeyboardEventKeyUp;
            }
            if (Document != null && Document.Interactors.ActiveInteractor == this)
                Document.Interactors.ActiveInteractor = null;
        }

        public void Suspend()
        {
            IsSuspended = true;
            OnSuspend();
        }

        public void Resume()
        {
            IsSuspended = false;
            OnResume();
        }

        public virtual void OnBegin()
        {
        }

        public virtual void OnEnd(ReasonsForEnding reason)
        {
        }

        public virtual void OnSuspend()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnEscapePressed()
        {
        }

        protected virtual void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
        }

        protected virtual void KeyboardEvents_OnKeyboardEventKeyUp(KeyboardEventContext context)
        {
        }
    }

    public partial class Interactors
    {
        public Interactor ActiveInteractor { get; set; }
        public string LastCommandIdentifier { get; set; }
    }

    /// <summary>
    /// A set of handles shown in the model. Setting Enabled calls OnEnabled or OnDisabled.
    /// </summary>
    public partial class Modifier
    {
        private bool mEnabled;

        public Modifier(Document document)
        {
            Document = document;
        }

        public Document Document { get; private set; }

        public Application Application
        {
            get { return Document != null ? Document.Application : null; }
        }

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                    return;
                mEnabled = value;
                KeyboardEvents keyboardEvents = Application != null ? Application.EventManager.KeyboardEvents : null;
                if (value)
                {
                    if (keyboardEvents != null)
                        keyboardEvents.OnKeyboardEventKeyDown += keyboardEvents_OnKeyboardEventKeyDown;
                    OnEnabled();
                }
                else
                {
                    if (keyboardEvents != null)
                        keyboardEvents.OnKeyboardEventKeyDown -= keyboardEvents_OnKeyboardEventKeyDown;
                    OnDisabled();
                }
            }
        }

        public virtual void OnEnabled()
        {
        }

        public virtual void OnDisabled()
        {
        }

        /// <summary>A key pressed while the modifier is enabled.</summary>
        protected virtual void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
        }

        /// <summary>The handles of the modifier (none in the stand-in's own list).</summary>
        public virtual ModifierComponents ModifierComponents
        {
            get { return new ModifierComponents(); }
        }
    }

    /// <summary>A handle of a modifier; the host calls its drag methods.</summary>
    public partial class ModifierComponent
    {
        public ModifierComponent(Modifier modifier)
        {
            Modifier = modifier;
        }

        public Modifier Modifier { get; private set; }

        public virtual void OnDragBegin(DragEventContext context)
        {
        }

        public virtual void OnDragMove(DragEventContext context)
        {
        }

        public virtual void OnDragEnd(DragEventEndContext context)
        {
        }
    }

    public partial class Modifiers : List<Modifier>
    {
    }

    public partial class Adorner
    {
        public virtual AdornerFlags Flags
        {
            get { return AdornerFlags.None; }
        }
    }

    /// <summary>An overlay display of the host: shown over the model, with the items it lists.</summary>
    public partial class HeadsUpDisplay
    {
        public HeadsUpDisplay(Application application)
        {
            Application = application;
        }

        public Application Application { get; private set; }
        public bool Shown { get; private set; }
        public Window Window { get; set; }
        public bool ShowCloseBtn { get; set; }

        /// <summary>The document of the application the display is shown over.</summary>
        public Document Document { get { return Application.ActiveDocument; } }

        public bool IsShowing() { return Shown; }
        public virtual void Show() { Shown = true; }
        public virtual void Hide() { Shown = false; }
    }

    /// <summary>An item of a heads-up display, highlighted and picked as any object.</summary>
    public partial class HeadsUpDisplayItem
    {
        public HeadsUpDisplayItem(HeadsUpDisplay headsUpDisplay)
        {
            HeadsUpDisplay = headsUpDisplay;
        }

        public HeadsUpDisplay HeadsUpDisplay { get; private set; }
        public string UniqueIdentifier { get; protected set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;

        public virtual void OnHighlightBegin(PathedObject pathToObject) { }
        public virtual void OnHighlightEnd(PathedObject pathToObject) { }
        public virtual void OnSelectionBegin(PathedObject pathToObject) { }
    }

    public partial class ModifierComponents : List<ModifierComponent>
    {
    }

    /// <summary>A set of settings of the framework, raised with the settings events when changed.</summary>
    public partial class FrameworkSettings
    {
        public virtual string UniqueIdentifier { get { return GetType().Name; } }
    }

    public partial class Adorners : List<Adorner>
    {
    }

    /// <summary>The objects shown highlighted.</summary>
    public partial class HighlightSet : List<PathedObject>
    {
        public void RemoveSet(IEnumerable<PathedObject> pathedObjects)
        {
            foreach (PathedObject pathedObject in new List<PathedObject>(pathedObjects))
                Remove(pathedObject);
        }
    }

    public enum UnitType
    {
        Default,
        Distance,
        Linear,
        LINEAR,
        UnitLinear,
        AUT_LENGTH,
        eLength,
        kDistance,
        Angle,
        ANGLE,
        Angular,
        UT_ANGLE,
        eAngle,
        kAngle,
        Scalar,
        UnitScalar,
        Decimal,
        Real,
        kUnitNone,
        UnknownUnitType
    }

    [Flags]
    public enum PlugInFlags
    {
        None = 0,
        AllowMultiple = 1
    }

    public partial interface IPropertyUI
    {
    }

    /// <summary>What the host calls on a plug-in it activates.</summary>
    public partial interface IPlugIn
    {
        string UniqueIdentifier { get; }
        PlugInFlags Flags { get; }
        void OnActivate(IApplication application);
        void OnDeactivate();
        void OnCreateCommands();
        void OnDestroyCommands();
        void OnCreateUI();
        void OnDestroyUI();
        RegisteredTypeFactories RegisteredTypeFactories { get; }
        void OnCreatePropertiesUI(IPropertyUI propUI);
        IFrameworkSettings Settings { get; }
    }

    /// <summary>The edit context of a sheet: which ribbon page categories show.</summary>
    public partial class EditContext
    {
        public int CategoryUpdates { get; private set; }

        public void UpdateActiveCommandPageCategories()
        {
            CategoryUpdates++;
        }
    }

    public partial class Sheet
    {
        public EditContext EditContext { get; } = new EditContext();
    }
}
