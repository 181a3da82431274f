// Stand-in for the platform's Freeway transactions (undoable steps recorded on a document), compiled into
// part 015's assembly because it needs the document; not the real API.
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FreewayFramework
{
    public abstract partial class FreewayTransaction
    {
        protected FreewayTransaction(FreewayDocument document, bool preview) { Document = document; Preview = preview; }

        public FreewayDocument Document { get; private set; }
        public bool Preview { get; private set; }

        public virtual uint Size { get { return 0; } }
        public virtual void Undo() { }
        public virtual void Redo() { }
        public virtual void UndoForDiscard() { }
        public virtual void Abort() { }
    }
}
