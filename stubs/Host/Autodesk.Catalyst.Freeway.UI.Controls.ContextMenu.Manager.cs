// Stand-in for the Freeway context menu (Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager): before it
// opens, the menu asks each command whether it applies to the objects picked; a command that does adds its
// entry. The query keeps the entries added; not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager
{
    public delegate void CtxMenuCmdQueryHandler(CtxMenuCmdQuery query);

    public static partial class CtxMenuManager
    {
        public static event CtxMenuCmdQueryHandler OnCtxMenuCmdQuery;

        /// <summary>Asks the commands about the objects; the entries added are in the query.</summary>
        public static void FireCtxMenuCmdQuery(CtxMenuCmdQuery query) { OnCtxMenuCmdQuery?.Invoke(query); }
    }

    public partial class CtxMenuCmdQuery
    {
        private readonly List<CtxMenuCmdInfo> mInterests = new List<CtxMenuCmdInfo>();

        public CtxMenuCmdQuery(List<PathedObject> targetObjectsSet) { TargetObjectsSet = targetObjectsSet; }

        public List<PathedObject> TargetObjectsSet { get; private set; }
        public List<CtxMenuCmdInfo> Interests { get { return mInterests; } }

        public void AddInterest(CtxMenuCmdInfo info) { mInterests.Add(info); }
    }

    /// <summary>The entry of a command in the context menu.</summary>
    public partial class CtxMenuCmdInfo
    {
        public CtxMenuCmdInfo(string commandIdentifier) { CommandIdentifier = commandIdentifier; }

        public string CommandIdentifier { get; private set; }
    }
}
