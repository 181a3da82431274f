// Stand-in for the platform's command registry and transactions, the part that part 019 adds: removing a
// command, the transactions of an undo or redo by index, a sheet's document, a document's window frame; not
// the real API.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class CommandCollection
    {
        public void Remove(string name) { mCommands.Remove(name); }
    }

    public partial class Transactions
    {
        private readonly List<Transaction> mTransactions = new List<Transaction>();

        public int Count { get { return mTransactions.Count; } }

        public void Add(Transaction transaction) { mTransactions.Add(transaction); }

        public Transaction GetAt(int index) { return mTransactions[index]; }
    }

    public partial class Sheet
    {
        public Document Document { get; set; }
    }

    public partial class Document
    {
        /// <summary>The frame of the document's window.</summary>
        public Autodesk.Catalyst.Components.Model.Objects.MDIChild MDIChild { get; set; }
    }
}
