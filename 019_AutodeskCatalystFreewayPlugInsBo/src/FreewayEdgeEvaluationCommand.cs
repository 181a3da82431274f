/*
 * Supplies the overrides a FreewayCommand needs for edge evaluation: an identifier from the shared
 * command names, the IncludeInStudio category, an interactor bound to the active document, and the
 * interactor's own selection criteria for context invocation.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Edge evaluation command: shows the curvature comb of the chosen edges. It names itself, sets its category
    /// and creates the interactor that runs it.
    /// </summary>
    public class FreewayEdgeEvaluationCommand : FreewayCommand
    {
        public FreewayEdgeEvaluationCommand(Application application) : base(application)
        {}

        #region Abstract implementations

        public override string UniqueIdentifier
        {
            get
            {
                return Components.FreewayInterfaces.Names.Commands.EdgeEvaluationCommand;
            }
        }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // The active document is cast with as, so a document that is not a FreewayDocument
            // reaches the interactor as null.
            return new FreewayEdgeEvaluationCommandInteractor(Application, Application.ActiveDocument as FreewayDocument, this);
        }

        protected override void SetCommandType()
        {
            // The category is written to the inherited mCommandType field, not returned.
            mCommandType = CommandType.IncludeInStudio;
        }

        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return FreewayEdgeEvaluationCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        #endregion Abstract implementations
    }
}
