/*
 * Fills in the FreewayCommand override points for scaling, and FreewayScaleCommandInteractor does
 * the actual work. The identifier is read from the shared command name table, and the selection
 * rules for context invocation are delegated to the interactor's static method, so the command
 * itself holds nothing.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Scale command: scales the selection about a reference point. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    public class FreewayScaleCommand : FreewayCommand
    {
        public FreewayScaleCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.ScaleCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // Because of the as cast, the interactor gets null whenever the active document is not
            // a FreewayDocument.
            return new FreewayScaleCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return FreewayScaleCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
