// Stand-in for the platform's application object and transaction manager; not the real API.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application : IApplication
    {
        public ApplicationEvents ApplicationEvents { get; } = new ApplicationEvents();
        public EventManager EventManager { get; } = new EventManager();
        public ServiceManager ServiceManager { get; } = new ServiceManager();
        public CommandManager CommandManager { get; } = new CommandManager();
        public ControlManager ControlManager { get; } = new ControlManager();
        public HotKeyManager HotKeyManager { get; } = new HotKeyManager();
        public CommandLineManager CommandLineManager { get; set; }
        public Document ActiveDocument { get; set; }
        public ThemeSetting Theme { get; set; }
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
        }

        public void Terminate()
        {
            IsInitialized = false;
        }

        /// <summary>The running application.</summary>
        public static Application ApplicationInstance { get; set; }

        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public string StatusBarText { get; set; }
        public ApplicationSettingsCollection Settings { get; } = new ApplicationSettingsCollection();
    }

    /// <summary>
    /// Holds the committed transactions in undo steps: a multi-transaction's step is the transactions
    /// committed while it is innermost. Undo and redo run the step's transactions' own Undo/Redo and then
    /// call back, with those transactions, the handler handed to StartMultiTransaction of the innermost
    /// multi-transaction still open (a running command's).
    /// </summary>
    public partial class TransactionManager
    {
        /// <summary>An undo step, and the multi-transaction it was made in.</summary>
        private class UndoStep
        {
            public UndoRedoEventHandler UndoRedo;
            public readonly List<Transaction> Transactions = new List<Transaction>();
        }

        private readonly List<Transaction> mCommitted = new List<Transaction>();
        private readonly List<UndoStep> mOpen = new List<UndoStep>();
        private readonly List<UndoStep> mDone = new List<UndoStep>();
        private readonly List<UndoStep> mUndone = new List<UndoStep>();

        public IList<Transaction> Committed { get { return mCommitted; } }

        public void CommitTransaction(Transaction transaction)
        {
            mCommitted.Add(transaction);
            mUndone.Clear();
            if (mOpen.Count > 0)
            {
                mOpen[mOpen.Count - 1].Transactions.Add(transaction);
                return;
            }
            UndoStep step = new UndoStep();
            step.Transactions.Add(transaction);
            mDone.Add(step);
        }

        public void AbortTransaction(Transaction transaction) { }

        /// <summary>Undoes the last step held, each of its transactions by its own Undo, last first.</summary>
        public void Undo()
        {
            if (mDone.Count == 0)
                return;
            UndoStep step = mDone[mDone.Count - 1];
            mDone.RemoveAt(mDone.Count - 1);
            mUndone.Add(step);
            Transactions transactions = new Transactions();
            for (int i = step.Transactions.Count - 1; i >= 0; i--)
            {
                mCommitted.Remove(step.Transactions[i]);
                step.Transactions[i].Undo();
                transactions.Add(step.Transactions[i]);
            }
            CallUndoRedo(transactions);
        }

        /// <summary>Redoes the last step undone, each of its transactions by its own Redo.</summary>
        public void Redo()
        {
            if (mUndone.Count == 0)
                return;
            UndoStep step = mUndone[mUndone.Count - 1];
            mUndone.RemoveAt(mUndone.Count - 1);
            mDone.Add(step);
            Transactions transactions = new Transactions();
            foreach (Transaction transaction in step.Transactions)
            {
                mCommitted.Add(transaction);
                transaction.Redo();
                transactions.Add(transaction);
            }
            CallUndoRedo(transactions);
        }

        private void CallUndoRedo(Transactions transactions)
        {
            UndoStep open = mOpen.FindLast(step => step.UndoRedo != null);
            if (open != null)
                open.UndoRedo(transactions);
        }

        public List<string> Calls { get; } = new List<string>();
        public int MultiTransactionLevel { get { return mOpen.Count; } }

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
            UndoStep step = new UndoStep();
            step.UndoRedo = undoRedo;
            mOpen.Add(step);
            Calls.Add("Start:" + name);
        }

        /// <summary>Closes the innermost multi-transaction into a step, when it holds transactions.</summary>
        public void EndMultiTransaction(UndoRedoEventHandler undoRedo)
        {
            UndoStep step = CloseMultiTransaction();
            if (step != null && step.Transactions.Count > 0)
                mDone.Add(step);
            Calls.Add("End");
        }

        public void EndMultiTransaction(UndoRedoEventHandler undoRedo, TransactingUnitLevel level)
        {
            EndMultiTransaction(undoRedo);
        }

        public void AbortMultiTransaction()
        {
            CloseMultiTransaction();
            Calls.Add("Abort");
        }

        /// <summary>
        /// In this stub the open multi-transaction is only closed and logged, so its transactions
        /// stay in Committed and are not undone, unlike the platform, where this call rolls them
        /// back.
        /// </summary>
        public void UndoAndDiscard(UndoRedoEventHandler undoRedo)
        {
            CloseMultiTransaction();
            Calls.Add("UndoAndDiscard");
        }

        private UndoStep CloseMultiTransaction()
        {
            if (mOpen.Count == 0)
                return null;
            UndoStep step = mOpen[mOpen.Count - 1];
            mOpen.RemoveAt(mOpen.Count - 1);
            return step;
        }

        /// <summary>
        /// This stub only logs the call and undoes no transaction, whereas the platform undoes the
        /// preview transactions.
        /// </summary>
        public void UndoPreviewTransactions()
        {
            Calls.Add("UndoPreview");
        }

        /// <summary>
        /// This stub only logs the call, and the flag is ignored; the platform undoes the current
        /// transactions for discard.
        /// </summary>
        public void UndoForDiscardCurrentTransactions(bool flag)
        {
            Calls.Add("UndoForDiscard");
        }
    }

    public partial class Window
    {
        public Window(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public Document Document { get; set; }
        public Cursor Cursor { get; set; }
        public Size Size { get; private set; }

        public void Resize(Size size)
        {
            Size = size;
        }

        /// <summary>
        /// This stub draws nothing, unlike the platform's window, which paints its view.
        /// </summary>
        public void Paint()
        {
        }

        public void OnRenderRequestPended()
        {
        }

        public Bitmap CreateImage(int width, int height)
        {
            // This stub returns a blank bitmap of the given size; the platform's window draws its
            // view into the image.
            return new Bitmap(width, height);
        }

        public void SizeInPlaceTextBox(int nType, int cx, int cy)
        {
        }

        public Window() { }

        public Autodesk.Catalyst.Components.Model.Objects.MDIChild MDIChild { get; set; }
        public Selection WindowSelection { get; set; }

        /// <summary>
        /// This stub copies the point's x and y and drops z, with none of the camera or viewport
        /// projection the platform's window applies.
        /// </summary>
        public Point2d WorldToDevice(Point3d point)
        {
            return new Point2d(point.x, point.y);
        }
    }

    public partial class Document : StorageObjectIdentified
    {
        public bool IsDrawSuspended { get; private set; }

        public void DrawSuspend()
        {
            IsDrawSuspended = true;
        }

        public void DrawResume(bool redraw)
        {
            IsDrawSuspended = false;
        }

        private readonly SelectionSet mSelectionSet = new FreewaySelectionSet("Document");
        private readonly DocumentSettingsCollection mSettings = new DocumentSettingsCollection();
        private readonly List<Sheet> mSheets = new List<Sheet>();

        public Document() : base(GlobalStorageProvider.Instance) { }

        public SelectionSet SelectionSet { get { return mSelectionSet; } }
        public DocumentSettingsCollection Settings { get { return mSettings; } }
        public List<RenderingStyleHandle> RenderingStyleHandles { get; set; }
        public List<Sheet> Sheets { get { return mSheets; } }
        public Sheet ActiveSheet { get; set; }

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

        /// <summary>
        /// In this stub each Draw overload and DrawLater only raise DrawCount and render nothing,
        /// unlike the platform's document, which redraws its windows.
        /// </summary>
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

        /// <summary>The frame of the document's window.</summary>
        public Autodesk.Catalyst.Components.Model.Objects.MDIChild MDIChild { get; set; }
    }

    public partial class Command
    {
        public object ExecutedArgument { get; private set; }

        public void Execute(object argument)
        {
            ExecutedArgument = argument;
        }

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

    public partial class CommandCollection : IEnumerable<Command>
    {
        private readonly Dictionary<string, Command> mCommands = new Dictionary<string, Command>();

        public Command this[string name]
        {
            get
            {
                Command command;
                mCommands.TryGetValue(name, out command);
                return command;
            }
            set { mCommands[name] = value; }
        }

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

        public void Remove(string name) { mCommands.Remove(name); }
    }

    public partial class CommandManager
    {
        public CommandCollection Commands { get; } = new CommandCollection();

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

    public partial class ControlManager
    {
        public bool IsDropDownControlOpened { get; set; }

        public List<ControlContext> ControlContexts { get; } = new List<ControlContext>();

        /// <summary>
        /// This stub always returns null, so no command has a ribbon control here; the platform
        /// looks the control up on its ribbon.
        /// </summary>
        public RibbonControl LookUpRibbonControlByCommand(Command command)
        {
            return null;
        }
    }

    public partial class HotKeyAssignment
    {
        public string CommandId { get; set; }
    }

    public partial class HotKeyManager
    {
        public Dictionary<Keys, HotKeyAssignment> HotKeyAssignments { get; } = new Dictionary<Keys, HotKeyAssignment>();
        public HotKeyAssignment LastHotKeyDown { get; private set; }
        public HotKeyAssignment LastHotKeyUp { get; private set; }

        public bool HotKeyDown(HotKeyAssignment assignment)
        {
            LastHotKeyDown = assignment;
            return false;
        }

        public bool HotKeyUp(HotKeyAssignment assignment)
        {
            LastHotKeyUp = assignment;
            return false;
        }
    }

    public partial class Storyboard
    {
        public List<SequenceEntry> Entries { get; } = new List<SequenceEntry>();

        public Sequence Sequence { get { return new Sequence(Entries); } }
    }

    public partial class SequenceEntry
    {
    }

    public partial class StoryboardSequenceEntry : SequenceEntry
    {
        public Storyboard Storyboard { get; set; }
    }

    public partial class SnapshotSequenceEntry : SequenceEntry
    {
        public Snapshot Snapshot { get; set; }
    }

    public partial class TransitionSequenceEntry : SequenceEntry
    {
        public Transition Transition { get; set; }
    }

    public partial class Snapshot : TraitLayer
    {
        public bool Visible { get; set; } = true;
        /// <summary>The traits the snapshot sets, per component instance.</summary>
        public Dictionary<ComponentInstance, List<ITrait>> Traits { get; } = new Dictionary<ComponentInstance, List<ITrait>>();

        public bool Dirty { get; set; }
    }

    public partial class Transition
    {
        public double Duration { get; set; }
    }

    public partial class Sheet : StorageObjectIdentified
    {
        public Sheet() : base(GlobalStorageProvider.Instance) { }

        public Application Application { get; set; }
        public StoryboardSequenceEntry StoryboardSequenceEntry { get; set; }

        public EditContext EditContext { get; } = new EditContext();

        public Document Document { get; set; }
    }

    /// <summary>Settings kept with a document under their unique identifier.</summary>
    public abstract partial class DocumentSettings : StorageObject
    {
        protected DocumentSettings(Document document) : base(document._StorageProvider) { }
        protected DocumentSettings(IRegisteredTypeActivationContext context) : base(context) { }

        public abstract string UniqueIdentifier { get; }
    }

    public partial class DocumentSettingsCollection
    {
        private readonly Dictionary<string, DocumentSettings> mSettings = new Dictionary<string, DocumentSettings>();

        public bool Contains(string uniqueIdentifier) { return mSettings.ContainsKey(uniqueIdentifier); }
        public DocumentSettings this[string uniqueIdentifier] { get { return mSettings[uniqueIdentifier]; } set { mSettings[uniqueIdentifier] = value; } }
        public void Add(DocumentSettings settings) { mSettings[settings.UniqueIdentifier] = settings; }
    }

    public partial class RenderingStyle
    {
        public RenderingStyle(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public partial class RenderingStyleHandle
    {
        public RenderingStyleHandle(RenderingStyle style) { Style = style; }

        public RenderingStyle Style { get; private set; }
    }

    /// <summary>The objects selected in a document, by path.</summary>
    public partial class SelectionSet : PathedObjectSet
    {
        /// <summary>Adds the picked object.</summary>
        public virtual void Add(Selection selection) { Add(selection.PathedObject); }
    }

    /// <summary>Stored paths to objects, as a section group keeps the instances it clips.</summary>
    public partial class SavedSelection : List<TypedPathedStorageObject<IStorageObjectIdentified>>
    {
    }

    /// <summary>The entries of a storyboard, in order.</summary>
    public partial class Sequence : IEnumerable<SequenceEntry>
    {
        private readonly List<SequenceEntry> mEntries;

        public Sequence(List<SequenceEntry> entries) { mEntries = entries; }

        public IEnumerator<SequenceEntry> GetEnumerator() { return mEntries.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract partial class Transaction
    {
        protected Transaction(TransactionManager transactionManager, Document document)
        {
            TransactionManager = transactionManager;
            Document = document;
        }

        public TransactionManager TransactionManager { get; private set; }
        public Document Document { get; private set; }
        public abstract uint Size { get; }

        public abstract void Undo();
        public abstract void Redo();
        public abstract void UndoForDiscard();
        public abstract void Commit();
        public abstract void Abort();
    }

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

        /// <summary>
        /// This stub gives null for every unit, whereas the platform gives the unit's abbreviation.
        /// </summary>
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

    public delegate void CommandEventQueryRibbonCategoriesContextHandler(CommandEventQueryRibbonCategoriesContext context);

    /// <summary>The context of a query for the ribbon categories to show.</summary>
    public partial class CommandEventQueryRibbonCategoriesContext
    {
        public List<RibbonPageCategory> PageCategories { get; } = new List<RibbonPageCategory>();
    }

    public delegate void UndoRedoEventHandler(Transactions transactions);

    /// <summary>The transactions of a multi-transaction, handed to its undo/redo callback.</summary>
    public partial class Transactions
    {
        private readonly List<Transaction> mTransactions = new List<Transaction>();

        public int Count { get { return mTransactions.Count; } }

        public void Add(Transaction transaction) { mTransactions.Add(transaction); }

        public Transaction GetAt(int index) { return mTransactions[index]; }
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
        /// <summary>The object the adorner is drawn for.</summary>
        public PathedObject AdornedObject { get; protected set; }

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
}
