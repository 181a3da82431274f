// Stand-in for the platform's application object and transaction manager; not the real API.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Services;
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
    }

    public partial class TransactionManager
    {
        private readonly List<Transaction> mCommitted = new List<Transaction>();

        public IList<Transaction> Committed { get { return mCommitted; } }

        public void CommitTransaction(Transaction transaction) { mCommitted.Add(transaction); }
        public void AbortTransaction(Transaction transaction) { }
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

        public void Paint()
        {
        }

        public void OnRenderRequestPended()
        {
        }

        public Bitmap CreateImage(int width, int height)
        {
            return new Bitmap(width, height);
        }

        public void SizeInPlaceTextBox(int nType, int cx, int cy)
        {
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

        private readonly SelectionSet mSelectionSet = new SelectionSet();
        private readonly DocumentSettingsCollection mSettings = new DocumentSettingsCollection();
        private readonly List<Sheet> mSheets = new List<Sheet>();

        public Document() : base(GlobalStorageProvider.Instance) { }

        public SelectionSet SelectionSet { get { return mSelectionSet; } }
        public DocumentSettingsCollection Settings { get { return mSettings; } }
        public List<RenderingStyleHandle> RenderingStyleHandles { get; set; }
        public List<Sheet> Sheets { get { return mSheets; } }
        public Sheet ActiveSheet { get; set; }
    }

    public partial class Command
    {
        public object ExecutedArgument { get; private set; }

        public void Execute(object argument)
        {
            ExecutedArgument = argument;
        }
    }

    public partial class CommandCollection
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
    }

    public partial class CommandManager
    {
        public CommandCollection Commands { get; } = new CommandCollection();
    }

    public partial class ControlManager
    {
        public bool IsDropDownControlOpened { get; set; }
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
}
