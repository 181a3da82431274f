using Autodesk.Catalyst.Components.Display.Scene.Resolve;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// What the renderer keeps on a tree node between frames. A render node shuts it down when it
    /// lets go of the tree node.
    /// </summary>
    internal class TreeNodeCache : ITreeNodeCache
    {
        private bool mShutDown;

        /// <summary>
        /// True once the owning render node has let go of the tree node.
        /// </summary>
        internal bool IsShutDown
        {
            get { return mShutDown; }
        }

        internal void Shutdown()
        {
            mShutDown = true;
        }
    }
}
