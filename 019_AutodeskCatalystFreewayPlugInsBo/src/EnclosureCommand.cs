using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Enclosure command: builds a box, cylinder or hemisphere around the chosen objects in a new component. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    internal class EnclosureCommand : FreewayCommand
    {
        public EnclosureCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.EnclosureCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new EnclosureCmdInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return EnclosureCmdInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
