/*
 * Records one undoable step of a symmetry edit on a single body. Undo and Redo both pass this
 * transaction to the same interactor callback, which can read EditBodyID to resync its state. With
 * no interactor, both do nothing. Size always reports a fixed 64.
 */
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    class FormSymmetryTransaction : FreewayTransaction
    {
        private TagIdType mEditBodyID;
        private FreewayFormSymmetryCommandInteractor mInteractor;
        public FormSymmetryTransaction(FreewayDocument doc, TagIdType idEditBody, FreewayFormSymmetryCommandInteractor interactor)
            : base(doc, false)
        {
            mEditBodyID = idEditBody;
            mInteractor = interactor;
        }

        public TagIdType EditBodyID
        {
            get { return mEditBodyID; }
        }

        public override void Undo()
        {
            if (mInteractor != null)
            {
                mInteractor.OnTransactionManagerUndoRedo(this);
            }
        }
        public override void Redo()
        {
            if (mInteractor != null)
            {
                mInteractor.OnTransactionManagerUndoRedo(this);
            }
        }

        public override uint Size
        {
            get { return 64; }
        }
    }
}
