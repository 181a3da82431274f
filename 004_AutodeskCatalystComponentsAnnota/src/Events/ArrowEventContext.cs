using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// Event context that carries an Arrow, passing it to the base context as the event object and
    /// also keeping it typed for callers.
    /// </summary>
    public class ArrowEventContext : EventContext
    {
        /// <summary>
        /// Constructor
        /// 
        /// Parameters:
        ///     application - Application
        ///     arrow - Arrow being passed in the event
        /// </summary>
        public ArrowEventContext(Application application, Arrow arrow)
            : base(application, arrow)
        {
            // Kept separately so the Arrow property needs no cast from the base object.
            mArrow = arrow;
        }

        /// <summary>
        /// The Arrow asoociated with this context
        /// </summary>
        public Arrow Arrow
        {
            get { return mArrow; }
        }

        private Arrow mArrow;
    }
}
