using System;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Transactions
{
    /// <summary>
    ///   Undoable transaction for callout, which saving the states of callout before callout value is changed.
    /// </summary>
    public class TransactionForCallout : Transaction
    {
        /// <summary>
        ///   Callout operated in this transaction.
        /// </summary>
        protected Callout mCallout;

        /// <summary>
        ///   Record whether callout auto fit is on before value change.
        /// </summary>
        private Boolean mInitialAutofit = true;

        /// <summary>
        ///   Record whether callout lock position is on before value change.
        /// </summary>
        private Boolean mInitialLockPosition;

        /// <summary>
        ///   Record whether callout auto fit is on after value change.
        /// </summary>
        private Boolean mFinalAutofit = true;

        /// <summary>
        ///   Record whether callout lock position is on after value change.
        /// </summary>
        private Boolean mFinalLockPosition;

        /// <summary>
        ///   Constructor.
        /// </summary>
        /// <param name="transactionManager">Transaction manager that manages this transaction.</param>
        /// <param name="callout">Callout to record before and after its value change.</param>
        public TransactionForCallout(Framework.Objects.TransactionManager transactionManager, Callout callout)
            : base(transactionManager, callout.Document) 
        {
            // The callout reference is stored before the initial state is read, because
            // RecordInitialState reads through mCallout; constructing the transaction is what
            // captures the "before" values, so it must happen before the callout is changed.
            mCallout = callout;
            RecordInitialState();
        }

        /// <summary>
        ///  Undo the subsitution of value of the callout.
        /// </summary>
        public override void Undo()
        {
            // Restore the flags first, then redraw, so the graphics reflect the restored AutoFit
            // and LockPosition rather than the changed ones.
            RecoverToInitialState();
            Refresh();
            AnnotationUtility.UpdateSnapshotsForAnnotation(mCallout);
        }

        /// <summary>
        ///   Undo a transaction for discarding
        /// </summary>
        public override void UndoForDiscard()
        {
            // Undo already updates the annotation snapshots, so this second update repeats the
            // same call once more for the discard path.
            Undo();
            AnnotationUtility.UpdateSnapshotsForAnnotation(mCallout);
        }

        /// <summary>
        ///  Redo the subsitution of value of the callout.
        /// </summary>
        public override void Redo()
        {
            // Redo only replays the values captured at Commit; if Commit was never called, the
            // final fields still hold their defaults (AutoFit true, LockPosition false).
            RecoverToFinalState();
            Refresh();
        }

        /// <summary>
        ///  Nothing to do, no side effect on storage.
        /// </summary>
        public override uint Size
        {
            // Only two booleans are kept in memory, so the transaction reports zero storage size
            // to the manager.
            get { return 0; }
        }

        /// <summary>
        /// Commit the transaction, make it undoable.
        /// </summary>
        public override void Commit()
        {
            // The final state must be captured before handing the transaction to the manager,
            // since a later Redo restores exactly these values.
            RecordFinalState();
            TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Abort the transaction, make no side effect.
        /// </summary>
        public override void Abort()
        {
            // Abort rolls the callout back to the recorded initial state and redraws it before the
            // manager drops the transaction.
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        #region local operations on callout
        /// <summary>
        ///  Record initial state of the callout before it is changed.
        /// </summary>
        private void RecordInitialState()
        {
            mInitialAutofit = mCallout.AutoFit;
            mInitialLockPosition = mCallout.LockPosition;
        }

        /// <summary>
        ///  Record final state of the callout after it is changed.
        /// </summary>
        private void RecordFinalState()
        {
            mFinalAutofit = mCallout.AutoFit;
            mFinalLockPosition = mCallout.LockPosition;
        }

        /// <summary>
        ///  Recover the initial state of the callout.
        /// </summary>
        private void RecoverToInitialState()
        {
            // Only AutoFit and LockPosition are restored; any other callout value changed during
            // the transaction is left as it is.
            mCallout.AutoFit = mInitialAutofit;
            mCallout.LockPosition = mInitialLockPosition;
        }

        /// <summary>
        ///  Recover the final state of the callout.
        /// </summary>
        private void RecoverToFinalState()
        {
            mCallout.AutoFit = mFinalAutofit;
            mCallout.LockPosition = mFinalLockPosition;
        }

        /// <summary>
        ///  Refresh the graphics under the operation.
        /// </summary>
        protected void Refresh()
        {
            // The display path is built from the callout itself, and the update request marks it
            // as changed so its graphics factory regenerates the callout's graphics.
            TypedPathedObject<IDisplayNode, IDisplayNode> displayPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(mCallout);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(displayPath,
                                                                                                UpdateFlags.Change);
            displayPath.Object.GraphicsFactory.Update(request);
        }

        #endregion
    }

}
