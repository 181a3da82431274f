/*
 * Event context for a leader: the constructor passes the application and leader to the base
 * EventContext and also keeps the leader in a typed field, which the read-only Leader property
 * returns.
 */
#region Using Directives

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

#endregion

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    public class LeaderEventContext : EventContext
    {
        #region Public Properties

        public Leader Leader
        {
            get { return mLeader; }
        }

        #endregion Public Properties

        #region Public Constructors

        public LeaderEventContext(Application application, Leader leader)
            : base(application, leader)
        {
            mLeader = leader;

        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// Set only in the constructor and never reassigned in this class.
        /// </summary>
        private Leader mLeader;

        #endregion Private Fields
    }
}
