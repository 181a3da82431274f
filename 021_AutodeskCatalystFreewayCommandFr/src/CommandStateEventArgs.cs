using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Base of the events a command state raises to its interactor. By default an event asks the
    /// interactor for a preview once it has been handled.
    /// </summary>
    public class CommandStateEventArgs : EventArgs
    {
        /// <summary>
        /// When false, the interactor handles the event without running a preview after it.
        /// </summary>
        public bool eventTriggersPreview = true;

        public CommandStateEventArgs()
        {
        }
    }

    /// <summary>
    /// Raised by a state when it is activated or deactivated.
    /// </summary>
    public class CmdStateActiveConditionChangeEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// True for an activation that resumes the state, or for a temporary deactivation.
        /// </summary>
        public bool resumingOrTempDeactivation;

        public CmdStateActiveConditionChangeEventArgs(bool resumingOrTempDeactivation)
        {
            this.resumingOrTempDeactivation = resumingOrTempDeactivation;
        }
    }

    /// <summary>
    /// Raised by a state of a sequential command to move the sequence on.
    /// </summary>
    public class SequentialCommandStateEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// What the state reports to the sequence manager.
        /// </summary>
        public enum EventContext
        {
            Idle,
            Completed
        }

        public EventContext mEventContext;

        public SequentialCommandStateEventArgs(EventContext context)
        {
            mEventContext = context;
        }
    }
}
