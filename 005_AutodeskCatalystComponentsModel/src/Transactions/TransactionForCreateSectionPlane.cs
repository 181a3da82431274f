/*
 * Records the creation of a section plane, optionally with a new group, so it can be undone and
 * redone. Undo moves the plane, and the group when flagged, to the TransientLoading storage state
 * and removes the plane's path from the document selection. Redo sets them Visible, re-adds them
 * under their parents and selects the plane again. Abort and UndoForDiscard both reuse Undo.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Model.Transactions
{
    public class TransactionForCreateSectionPlane : Transaction 
    {
        private SectionPlane mSectionPlane;
        private SectionGroup mSectionGroup;
        private SectionPlanes mParent;
        /// <summary>
        /// Set when the group was created together with the plane, so the group's state and its
        /// place in mParent are reverted and restored too.
        /// </summary>
        private bool mGroupChanged;

        /// <summary>
        /// The base document comes from sectionPlanes, so that argument must not be null.
        /// </summary>
        public TransactionForCreateSectionPlane(TransactionManager transactionManager, SectionPlanes sectionPlanes,
            SectionGroup sectionGroup, SectionPlane sectionPlane, bool groupChanged = false)
            : base(transactionManager, sectionPlanes.Document)
        {
            mSectionPlane = sectionPlane;
            mSectionGroup = sectionGroup;
            mParent = sectionPlanes;
            mGroupChanged = groupChanged;
        }

        public override void Undo()
        {
            mSectionPlane._StorageChangeState(Interfaces.Storage.StorageObjectStates.TransientLoading);
            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.TransientLoading);
            }

            // Builds the path with the same SectionPlaneUtility helper that Redo uses when it adds
            // the plane to the selection.
            Document.SelectionSet.Remove(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }

        public override void Redo()
        {
            mSectionPlane._StorageChangeState(Interfaces.Storage.StorageObjectStates.Visible);

            if (mGroupChanged)
            {
                mSectionGroup._StorageChangeState(Interfaces.Storage.StorageObjectStates.Visible);
                // readd the section plane group
                mParent.Add(mSectionGroup);
            }

            // readd the section plane
            mSectionGroup.Add(mSectionPlane);
            Document.SelectionSet.Add(SectionPlaneUtility.BuildPathedObject(mSectionPlane));
        }

        public override uint Size
        {
            get { return 0; }
        }

        public override void Commit()
        {
            TransactionManager.CommitTransaction(this);
        }

        public override void Abort()
        {
            Undo();
            TransactionManager.AbortTransaction(this);
        }

        public override void UndoForDiscard()
        {
            Undo();
        }
    }
}
