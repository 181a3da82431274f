/*
 * Wraps a pathed component instance as a context-menu source, storing the object given at
 * construction and returning it unchanged from a read-only property.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Components.Model.Selections
{
    public class ContextMenuComponentInstanceSource : ContextMenuSource
    {
        private PathedObject mComponentInstance;

        public ContextMenuComponentInstanceSource(PathedObject component)
        {
            mComponentInstance = component;
        }

        public PathedObject ComponentInstance { get { return mComponentInstance; } }
    }
}
