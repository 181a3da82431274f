using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Insert edge command: adds an edge across a face between two of its edges. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    public class FreewayInsertEdgeCommand : FreewayCommand
    {
        public FreewayInsertEdgeCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.InsertEdgeCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new FreewayInsertEdgeCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return FreewayInsertEdgeCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
