using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Records where the move triad stood in a committed move step: its original frame, the
    /// relative move, the parts that could be dragged and the active one, and for an edge move the
    /// pick point. Undo and redo change no data here; after either, the move interactor finds this
    /// step among the undone ones and puts the triad back as recorded.
    /// </summary>
    class MoveTriadTransaction : FreewayTransaction
    {
        private Matrix3d mOriginalTrans;
        private Matrix3d mRelativeTrans;
        private FreewayTriadModifier.ModifierComponentType mSelectableComponents;
        private string mActiveComponent;
        private Point3d mPickPoint;
        private FreewayMoveCommandInteractor mInteractor;

        public MoveTriadTransaction(FreewayDocument doc, Matrix3d originalTrans, Matrix3d relativeTrans,
            FreewayTriadModifier.ModifierComponentType selectableComponents, string activeComponent)
            : base(doc, false)
        {
            mOriginalTrans = originalTrans;
            mRelativeTrans = relativeTrans;
            mSelectableComponents = selectableComponents;
            mActiveComponent = activeComponent;
        }

        public Matrix3d OriginalTrans
        {
            get { return mOriginalTrans; }
        }

        public Matrix3d RelativeTrans
        {
            get { return mRelativeTrans; }
        }

        public FreewayTriadModifier.ModifierComponentType SelectableComponents
        {
            get { return mSelectableComponents; }
        }

        public string ActiveComponent
        {
            get { return mActiveComponent; }
        }

        /// <summary>
        /// The edge pick point the triad was placed at, for an edge move.
        /// </summary>
        public Point3d PickPoint
        {
            get { return mPickPoint; }
            set { mPickPoint = value; }
        }

        /// <summary>
        /// The interactor of the edge move this step belongs to.
        /// </summary>
        public void SetInteractor(FreewayMoveCommandInteractor interactor)
        {
            mInteractor = interactor;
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
