/*
 * Makes a change to an assembly constraint's validity flag undoable. The transaction keeps the
 * flag value from before the change and the value after it. Undo and UndoForDiscard write the
 * before value back, and Redo writes the after value. Each of them then refreshes the constraint
 * list of the constraint's parent component. Abort does nothing.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    internal class AssyConstraintValidityTransaction : FreewayTransaction
    {
        private FreewayAssyConstraint mConstraint;
        /// <summary>
        /// Undo and UndoForDiscard restore this value; Redo reapplies mAfterValue.
        /// </summary>
        private bool mBeforeValue;
        private bool mAfterValue;

        public AssyConstraintValidityTransaction(TransactionManager gcTransactionManager, FreewayDocument gcDocument, FreewayAssyConstraint constraint, bool beforeValue, bool afterValue, bool bPreview) : base(gcDocument, bPreview)
        {
            mConstraint = constraint;
            mBeforeValue = beforeValue;
            mAfterValue = afterValue;
        }

        public override uint Size
        {
            get { return 4; }
        }

        public override void Undo()
        {
            mConstraint.SetValidity(mBeforeValue, Preview, false);
            // The refresh follows SetValidity so the browser shows the value just restored, using
            // the same Preview mode.
            mConstraint.ParentComponent.AssyConstraints.UpdateBrowser(Preview);
        }

        public override void UndoForDiscard()
        {
            mConstraint.SetValidity(mBeforeValue, Preview, false);
            mConstraint.ParentComponent.AssyConstraints.UpdateBrowser(Preview);
        }

        public override void Redo()
        {
            mConstraint.SetValidity(mAfterValue, Preview, false);
            mConstraint.ParentComponent.AssyConstraints.UpdateBrowser(Preview);
        }
        public override void Abort()
        {
        }
    }
}
