using System.Collections.Generic;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The states, the apply/cancel state and the selection pill of an interactor, kept so that a
    /// later interactor of the same command can take them over.
    /// </summary>
    internal class FreewayCmdInteractorCache
    {
        private List<FreewayCommandState> mCommandStates;
        private OptionsCommandState mApplyCancelCommandState;
        private FreewaySelCmdStatePill mSelCmdStatePill;

        internal FreewayCmdInteractorCache(List<FreewayCommandState> commandStates, OptionsCommandState applyCancelCommandState, FreewaySelCmdStatePill selCmdStatePill)
        {
            // A copy, so that states added to the interactor later are not taken over.
            mCommandStates = commandStates == null ? null : new List<FreewayCommandState>(commandStates);
            mApplyCancelCommandState = applyCancelCommandState;
            mSelCmdStatePill = selCmdStatePill;
        }

        internal List<FreewayCommandState> CommandStates
        {
            get { return mCommandStates; }
        }

        internal OptionsCommandState ApplyCancelCommandState
        {
            get { return mApplyCancelCommandState; }
        }

        internal FreewaySelCmdStatePill FreewaySelCmdStatePill
        {
            get { return mSelCmdStatePill; }
        }
    }

    /// <summary>
    /// The first state of every interactor. In a sequence it takes part only when the interactor
    /// was given initializer data.
    /// </summary>
    internal class FreewayInteractorInitializerCommandState : FreewayCommandState
    {
        internal FreewayInteractorInitializerCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor cmdInteractor)
            : base(app, cmdInteractor)
        {
            SelectionDependent = false;
        }
    }
}
