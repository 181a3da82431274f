/*
 * Deleting a section group is made undoable by keeping the group and the section planes it came
 * from. Undo sets the group Unattached, adds it back to those planes and selects it. Redo sets it
 * Attached and removes it from the selection. Abort runs Undo and then reports to the manager, and
 * UndoForDiscard only runs Undo.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Model.Transactions
{
    /// <summary>
    /// Undoable deletion of a section group; Redo deletes it and Undo puts it back under its
    /// section planes.
    /// </summary>
    public class TransactionForDeleteSectionGroup : Transaction
    {
        protected SectionGroup mSectionGroup;
        protected SectionPlanes mParent;

        public TransactionForDeleteSectionGroup(TransactionManager transactionManager, SectionPlanes sectionPlanes,
            SectionGroup sectionGroup)
            : base(transactionManager, sectionPlanes.Document)
        {
            mSectionGroup = sectionGroup;
            mParent = sectionPlanes;
        }

        public override void Undo()
        {
            // The state changes before Add, so the group is already Unattached when the planes
            // receive it.
            mSectionGroup._StorageChangeState(StorageObjectStates.Unattached);
            mParent.Add(mSectionGroup);

            Document.SelectionSet.Add(SectionPlaneUtility.BuildPathedObject(mSectionGroup));
        }

        public override void Redo()
        {
            mSectionGroup._StorageChangeState(StorageObjectStates.Attached);

            Document.SelectionSet.Remove(SectionPlaneUtility.BuildPathedObject(mSectionGroup));
        }

        public override uint Size { get { return 0; } }

        public override void Commit()
        {
            this.TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            // Reversing first means the group is back under its planes before AbortTransaction
            // runs.
            this.Undo();

            this.TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            // The change is reversed as in Abort, but the TransactionManager is not told.
            this.Undo();
        }
    }
}
