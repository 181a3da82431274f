/*
 * Sets up a revolve command that hands its work to a RevolveCmdInteractor building solid bodies,
 * and takes its identifier and context selection rules from shared names and that interactor.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;

namespace	Autodesk.Catalyst.Freeway.UI.FeatureCommands
{
    public class	RevolveCommand : FreewayCommand
    {
        public RevolveCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)	:   base(application)
        { }

        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            // The as cast gives null when the active document is not a FreewayDocument.
            return new	RevolveCmdInteractor(Application, Application.ActiveDocument as FreewayDocument, this, eOutPutBodyType.eSolid);
        }

        protected	override void SetCommandType()
        {
            mCommandType	=	CommandType.eRevolve;
        }

        public override string	UniqueIdentifier
        {
            get	{	return	Components.FreewayInterfaces.Names.Commands.RevolveCommand;	}
        }

        protected override List<SelectionStateInfo>	GetSelectionCriteriaForContextInvocation()
        {
            // Passes eSolid, as the interactor is built with, so context selection matches the
            // output type.
            return RevolveCmdInteractor.GetSelectionCriteriaForContextInvocation(eOutPutBodyType.eSolid);
        }
    }
}
