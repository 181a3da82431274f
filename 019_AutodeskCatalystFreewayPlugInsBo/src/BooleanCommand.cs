using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Boolean command: joins, cuts or intersects a target body with tool bodies. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    internal class BooleanCommand : FreewayCommand
    {
        public BooleanCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.BooleanCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new BooleanCmdInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return BooleanCmdInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
