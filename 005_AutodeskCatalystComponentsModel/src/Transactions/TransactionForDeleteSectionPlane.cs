/*
 * Undoes and redoes deleting a section plane from its section group, and can also restore the
 * group within its parent. Undo and Redo switch the storage state of the plane, and of the group
 * when flagged. They also refresh the snapshots that refer to the plane and add or remove the
 * plane's path in the document selection set. Commit and Abort report to the transaction manager.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using System.Collections.Generic;
using System.Linq;
using Transaction = Autodesk.Catalyst.Components.Framework.Objects.Transaction;

namespace Autodesk.Catalyst.Components.Model.Transactions
{
    public class TransactionForDeleteSectionPlane : TransactionForDeleteSectionGroup
    {
        private SectionPlane mSectionPlane;
        /// <summary>
        /// True when the group was removed along with the plane. It defaults to false, and then
        /// Undo and Redo leave the group's state and its place in the parent untouched.
        /// </summary>
        private bool mGroupChanged;

        public TransactionForDeleteSectionPlane(TransactionManager transactionManager, SectionPlanes sectionPlanes,
            SectionGroup sectionGroup, SectionPlane sectionPlane, bool groupChanged = false)
            : base(transactionManager, sectionPlanes, sectionGroup)
        {
            mSectionPlane = sectionPlane;
            mGroupChanged = groupChanged;
        }

        public override void Undo()
        {
            mSectionPlane._StorageChangeState(StorageObjectStates.Unattached);

            // The group goes back into its parent before the plane is added to it, so the plane
            // returns under a group that is already reattached.
            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(StorageObjectStates.Unattached);
                this.mParent.Add(mSectionGroup);
            }

            mSectionGroup.Add(mSectionPlane);

            // add snapshot back
            var snapshots = SectionPlaneUtility.CollectSnapshots(mSectionPlane, mSectionPlane.Document);
            SectionPlaneUtility.UpdateSnapshots(snapshots);

            // add to selection set
            Document.SelectionSet.Add(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }

        public override void Redo()
        {
            // collect and remove snapshots that use the section plane
            var snapshots = SectionPlaneUtility.CollectSnapshots(mSectionPlane, mSectionPlane.Document);
            mSectionPlane._StorageChangeState(StorageObjectStates.Attached);

            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(StorageObjectStates.Attached);
            }

            SectionPlaneUtility.UpdateSnapshots(snapshots);

            // remove from selection set
            Document.SelectionSet.Remove(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }

        public override uint Size { get { return 0; } }

        public override void Commit()
        {
            this.TransactionManager.CommitTransaction(this);
        }

        /// <summary>
        /// Rolls the change back locally, then tells the manager the transaction was aborted.
        /// UndoForDiscard does the same rollback without telling the manager.
        /// </summary>
        public override void Abort()
        {
            this.Undo();

            this.TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            this.Undo();
        }
    }
}
