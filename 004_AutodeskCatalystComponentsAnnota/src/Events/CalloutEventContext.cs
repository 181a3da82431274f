using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Handles an event of a callout.
    /// </summary>
    public delegate void CalloutEventContextHandler(CalloutEventContext context);

    /// <summary>
    /// Event context that carries a Callout, passing it to the base context as the event object and
    /// also keeping it typed for callers.
    /// </summary>
    public class CalloutEventContext : EventContext
    {
        /// <summary>
        /// Constructor
        /// 
        /// Parameters:
        ///     application - Application
        ///     callout - Callout being passed in the event
        /// </summary>
        public CalloutEventContext(Application application, Callout callout)
            : base(application, callout)
        {
            mCallout = callout;
        }

        /// <summary>
        /// The Callout associated with this context
        /// </summary>
        public Callout Callout
        {
            get { return mCallout; }
        }

        private Callout mCallout;
    }

    /// <summary>
    /// Event context of a change of a callout's primary leader: the leader that was primary and the
    /// one that is now. Either is null when the callout had, or has, no leader.
    /// </summary>
    public class PrimaryLeaderChangedEventContext : CalloutEventContext
    {
        public PrimaryLeaderChangedEventContext(Application application, Callout callout, Leader oldPrimaryLeader, Leader newPrimaryLeader)
            : base(application, callout)
        {
            mOldPrimaryLeader = oldPrimaryLeader;
            mNewPrimaryLeader = newPrimaryLeader;
        }

        public Leader OldPrimaryLeader
        {
            get { return mOldPrimaryLeader; }
        }

        public Leader NewPrimaryLeader
        {
            get { return mNewPrimaryLeader; }
        }

        private Leader mOldPrimaryLeader;
        private Leader mNewPrimaryLeader;
    }
}
