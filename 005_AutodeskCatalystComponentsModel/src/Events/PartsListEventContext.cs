using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Handles the adding or removing of a parts list.
    /// </summary>
    public delegate void PartsListEventContextHandler(PartsListEventContext context);

    /// <summary>
    /// Handles the adding or removing of an item (a row) of a parts list.
    /// </summary>
    public delegate void PartsListItemEventContextHandler(PartsListItemEventContext context);

    /// <summary>
    /// Event context that carries the parts list added or removed.
    /// </summary>
    public class PartsListEventContext : EventContext
    {
        public PartsListEventContext(Application application, object partsList)
            : base(application, partsList)
        {
        }

        /// <summary>
        /// The parts list the event is about.
        /// </summary>
        public object PartsList
        {
            get { return Object; }
        }
    }

    /// <summary>
    /// Event context that carries the row added to or removed from a parts list.
    /// </summary>
    public class PartsListItemEventContext : EventContext
    {
        public PartsListItemEventContext(Application application, DataRow item)
            : base(application, item)
        {
            mItem = item;
        }

        /// <summary>
        /// The row the event is about.
        /// </summary>
        public DataRow Item
        {
            get { return mItem; }
        }

        private DataRow mItem;
    }
}
