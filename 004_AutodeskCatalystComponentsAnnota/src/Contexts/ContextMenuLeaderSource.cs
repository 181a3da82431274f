/*
 * Carries a set of leaders as a context-menu source, so code handling the menu can read the exact
 * leader set given at construction.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
    public class ContextMenuLeaderSource : ContextMenuSource
    {
        public ContextMenuLeaderSource(PathedObjectSet leaders)
        {
            mLeaders = leaders;
        }

        public PathedObjectSet Leaders
        {
            get { return mLeaders; }
        }

        private PathedObjectSet mLeaders;
    }
}
