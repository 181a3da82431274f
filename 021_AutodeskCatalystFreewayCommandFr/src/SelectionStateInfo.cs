/*
 * Bundles a selection filter, a body type filter and a multi-selection flag for configuring a
 * selection state.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public struct SelectionStateInfo
    {
        public SelectionCommandState.SelectionCmdStateFilter mFilter;
        public SelectionCommandState.SelectionCmdStateBodyTypeFilter mBodyTypeFilter;
        public bool mAllowMultiSelection;

        /// <summary>
        /// Defaults the body type filter to Solids; the other constructor takes the body type
        /// filter explicitly.
        /// </summary>
        public SelectionStateInfo(SelectionCommandState.SelectionCmdStateFilter filter, bool bAllowMultiSelection)
        {
            mFilter = filter;
            mAllowMultiSelection = bAllowMultiSelection;
            mBodyTypeFilter = SelectionCommandState.SelectionCmdStateBodyTypeFilter.Solids;
        }

        public SelectionStateInfo(SelectionCommandState.SelectionCmdStateFilter filter,
                                  SelectionCommandState.SelectionCmdStateBodyTypeFilter bodyFilter, bool bAllowMultiSelection)
        {
            mFilter = filter;
            mAllowMultiSelection = bAllowMultiSelection;
            mBodyTypeFilter = bodyFilter;
        }
    }


}
