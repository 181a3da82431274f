/*
 * Makes a change to an assembly constraint's suppressed flag undoable by keeping the flag's value
 * from before and after the change. Undo writes the before value back and Redo the after value,
 * both through SetSuppressed with the transaction's Preview setting.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    internal class AssySuppressConstraintTransaction : FreewayTransaction
    {
        private FreewayAssyConstraint mgcConstraint;
        private bool mBeforeValue;
        private bool mAfterValue;

        public AssySuppressConstraintTransaction(TransactionManager gcTransactionManager, FreewayDocument gcDocument, FreewayAssyConstraint gcConstraint, bool beforeValue, bool afterValue, bool bPreview) : base(gcDocument, bPreview)
        {
            mgcConstraint = gcConstraint;
            mBeforeValue = beforeValue;
            mAfterValue = afterValue;
        }

        public override void Undo()
        {
            mgcConstraint.SetSuppressed(mBeforeValue, false, Preview);
        }

        /// <summary>
        /// Unlike the validity transaction, neither Undo nor Redo refreshes the parent component's
        /// constraint browser here.
        /// </summary>
        public override void Redo()
        {
            mgcConstraint.SetSuppressed(mAfterValue, false, Preview);
        }

        public override uint Size
        {
            get { return 1; }
        }
    }
}
