using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    /// <summary>
    /// Context menu table annotations for tables
    /// </summary>
    public class ContextMenuTableAnnotationsSource : ContextMenuSource
    {
        /// <summary>
        /// The table annotations
        /// </summary>
        private PathedObjectSet mAnnotations;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableannotations"></param>
        public ContextMenuTableAnnotationsSource(PathedObjectSet tableannotations)
        {
            // Keeps the given set as it is, and Annotations returns that same set.
            mAnnotations = tableannotations;
        }

        /// <summary>
        /// Gets tableannotations
        /// </summary>
        public PathedObjectSet Annotations
        {
            get { return mAnnotations; }
        }
    }
}
