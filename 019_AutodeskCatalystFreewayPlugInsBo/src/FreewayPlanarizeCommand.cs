/*
 * Fills in the FreewayCommand override points for planarizing, and the editing itself happens in
 * FreewayPlanarizeCommandInteractor. The command's name is read from the shared command name
 * table, and the context-menu selection rules come from the interactor's static method, so the
 * command adds no state.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Planarize command: flattens an edge onto a plane. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    public class FreewayPlanarizeCommand : FreewayCommand
    {
        public FreewayPlanarizeCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.PlanarizeCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // With the as cast, a non-Freeway active document reaches the interactor as null.
            return new FreewayPlanarizeCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return FreewayPlanarizeCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
