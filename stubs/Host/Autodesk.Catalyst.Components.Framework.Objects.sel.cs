// Stand-in for the platform's transaction manager: undo and redo of the transactions it holds.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class TransactionManager
    {
        private readonly List<Transaction> mUndone = new List<Transaction>();

        /// <summary>Undoes the last transaction held, by its own Undo.</summary>
        public void Undo()
        {
            if (mCommitted.Count == 0)
                return;
            Transaction transaction = mCommitted[mCommitted.Count - 1];
            mCommitted.RemoveAt(mCommitted.Count - 1);
            mUndone.Add(transaction);
            transaction.Undo();
        }

        /// <summary>Redoes the last transaction undone, by its own Redo.</summary>
        public void Redo()
        {
            if (mUndone.Count == 0)
                return;
            Transaction transaction = mUndone[mUndone.Count - 1];
            mUndone.RemoveAt(mUndone.Count - 1);
            mCommitted.Add(transaction);
            transaction.Redo();
        }
    }
}
