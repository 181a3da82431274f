/*
 * Carries a tooltip context, a time value and a list of scene nodes from whoever raises the event
 * to its handlers.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{

    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Display.Scene;

    internal class AngularModifierToolTipEventsArgs : ModifierEventArgs
    {
        #region Enums

        internal enum ArgContext
        {
            Idle,
            Show
        }

        #endregion

        #region Instance Data

        internal ArgContext mContext;
        public double mTime;
        /// <summary>
        /// Starts empty rather than null, so nodes can be added without a null check.
        /// </summary>
        public List<Node> mToolTipNodes = new List<Node>();

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the node list empty; callers fill it after construction.
        /// </summary>
        internal AngularModifierToolTipEventsArgs(ArgContext context, double time)
        {
            this.mContext = context;
            this.mTime = time;
        }

        #endregion
    }

}
