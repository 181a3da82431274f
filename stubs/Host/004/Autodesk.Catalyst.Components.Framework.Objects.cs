// Stand-in for the platform's application, documents, sheets, settings, selection and transactions as
// parts 004 and 005 use them; not the real API. Objects keep what is set on them; the selection keeps
// the paths added; the transaction manager keeps the transactions committed to it.
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application
    {
        /// <summary>The running application.</summary>
        public static Application ApplicationInstance { get; set; }
    }

    public partial class Document : StorageObjectIdentified
    {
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

    /// <summary>The state of objects kept at one step of a storyboard; it is dirty until it takes them again.</summary>
    public partial class Snapshot : TraitLayer
    {
        public bool Dirty { get; set; }
    }

    public partial class Storyboard
    {
        public Sequence Sequence { get { return new Sequence(Entries); } }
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

    public partial class TransactionManager
    {
        private readonly List<Transaction> mCommitted = new List<Transaction>();

        public IList<Transaction> Committed { get { return mCommitted; } }

        public void CommitTransaction(Transaction transaction) { mCommitted.Add(transaction); }
        public void AbortTransaction(Transaction transaction) { }
    }
}
