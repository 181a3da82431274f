// Stand-in for the platform's Freeway transactions (undoable steps recorded on a document's transaction
// manager when made, platform transactions), compiled into part 015's assembly because it needs the
// document; not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FreewayFramework
{
    public abstract partial class FreewayTransaction : Transaction
    {
        protected FreewayTransaction(FreewayDocument document, bool preview)
            : base(document != null && document.Application != null ? document.Application.TransactionManager : null, document)
        {
            Preview = preview;
            // A step made on a document is recorded with the document's transaction manager.
            if (TransactionManager != null)
                TransactionManager.CommitTransaction(this);
        }

        public new FreewayDocument Document { get { return base.Document as FreewayDocument; } }
        public bool Preview { get; private set; }

        public override uint Size { get { return 0; } }
        public override void Undo() { }
        public override void Redo() { }
        public override void UndoForDiscard() { }
        public override void Commit() { }
        public override void Abort() { }
    }
}
