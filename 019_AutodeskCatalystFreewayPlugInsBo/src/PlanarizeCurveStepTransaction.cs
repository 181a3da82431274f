using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// The step in which a curve was planarized. Undo and redo change no data here; both tell the
    /// interactor, which brings the planarize request back to this step's body.
    /// </summary>
    class PlanarizeCurveStepTransaction : FreewayTransaction
    {
        private TagIdType mEditBodyID;
        private TagIdType mEditEdgeID;
        private FreewayPlanarizeCommandInteractor mInteractor;

        public PlanarizeCurveStepTransaction(FreewayDocument doc, TagIdType idEditBody, TagIdType idEditEdge,
            FreewayPlanarizeCommandInteractor interactor)
            : base(doc, false)
        {
            mEditBodyID = idEditBody;
            mEditEdgeID = idEditEdge;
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

        /// <summary>
        /// Fixed nominal size reported to the transaction manager.
        /// </summary>
        public override uint Size
        {
            get { return 64; }
        }
    }
}
