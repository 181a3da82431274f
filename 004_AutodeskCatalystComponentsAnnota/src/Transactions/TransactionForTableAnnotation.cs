/*
 * Lets a change to a table annotation's window position be undone and redone. The starting
 * position is captured in the constructor, so the transaction must be created before the position
 * changes. Commit captures the ending position and passes the transaction to the manager. Abort
 * restores the start and tells the manager to abort. Undo, UndoForDiscard and Redo only reassign
 * WindowPosition, and no other table state is tracked.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    public class TransactionForTableAnnotation : Transaction
    {
        public TransactionForTableAnnotation(TransactionManager transactionManager, TableAnnotation tableAnnotation)
            : base(transactionManager, (Document)tableAnnotation.Document)
        {
            mTableAnnotation = tableAnnotation;

            RecordInitialState();
        }

        public override void Undo()
        {
            RecoverToInitialState();
        }

        public override void UndoForDiscard()
        {
            Undo();
        }

        public override void Redo()
        {
            // If Commit never ran, the final position is still Point2d.kOrigin, so Redo would move
            // the table to the origin.
            RecoverToFinalState();
        }

        public override uint Size
        {
            get { return default(uint); }
        }

        public override void Commit()
        {
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        private void RecordInitialState()
        {
            mInitialPosition = mTableAnnotation.WindowPosition;
        }

        private void RecordFinalState()
        {
            mFinalPosition = mTableAnnotation.WindowPosition;
        }

        private void RecoverToInitialState()
        {
            mTableAnnotation.WindowPosition = mInitialPosition;
        }

        private void RecoverToFinalState()
        {
            mTableAnnotation.WindowPosition = mFinalPosition;
        }

        private Point2d mInitialPosition = Point2d.kOrigin;
        private Point2d mFinalPosition = Point2d.kOrigin;

        protected TableAnnotation mTableAnnotation;
    }
}
