/*
 * Fills in the FreewayCommand override points for the move operation, and the real work lives in
 * FreewayMoveCommandInteractor. The identifier comes from the shared command name table, and the
 * context-menu selection rules are delegated to the interactor's static method, so the command
 * keeps no state of its own.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Move command: moves the selection with the triad. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    public class FreewayMoveCommand : FreewayCommand
    {
        public FreewayMoveCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.MoveCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // The active document goes through an as cast, so the interactor receives null when it
            // is not a FreewayDocument.
            return new FreewayMoveCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return FreewayMoveCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
