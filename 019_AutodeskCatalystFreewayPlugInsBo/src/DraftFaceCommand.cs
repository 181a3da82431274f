using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Draft command: tapers faces of a body about a neutral plane. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    internal class DraftFaceCommand : FreewayCommand
    {
        public DraftFaceCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.DraftFaceCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new DraftFaceCmdInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return DraftFaceCmdInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
