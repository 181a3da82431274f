/*
 * Registers the form symmetry operation with the Freeway command framework by overriding its
 * hooks. The command reports a fixed name constant as its identifier and marks itself as a form
 * feature command. It hands both user interaction and the selection criteria for context
 * invocation to FreewayFormSymmetryCommandInteractor.
 */
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;

using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public class FreewayFormSymmetryCommand : FreewayCommand
    {
        public FreewayFormSymmetryCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.FormSymmetryCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // The `as` cast passes null instead of throwing when the active document is not a
            // FreewayDocument.
            return new FreewayFormSymmetryCommandInteractor(Application, this.Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.FormFeatureCommand;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            // The criteria come from a static method, so they are available without building an
            // interactor.
            return FreewayFormSymmetryCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
