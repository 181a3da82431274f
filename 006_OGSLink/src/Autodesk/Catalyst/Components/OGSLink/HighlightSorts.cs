using System;
using Autodesk.Catalyst.Components.Interfaces.Core;
using OGS.Devices;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Sorts geometry for ambient occlusion.
    /// </summary>
    internal class AmbientOcclusionSort
    {
    }

    /// <summary>
    /// Sorts the pre-selected geometry of a node into the highlighting agent's worlds.
    /// </summary>
    internal unsafe class PreSelectHighlightSort : IGeometryVisitor
    {
        private readonly HighlightingShaderAgent* mAgent;
        private readonly ADrawContext* mDrawContext;

        internal PreSelectHighlightSort(HighlightingShaderAgent* agent, ADrawContext* drawContext)
        {
            mAgent = agent;
            mDrawContext = drawContext;
        }

        /// <summary>
        /// The node whose geometry is sorted next.
        /// </summary>
        internal IRenderNode* Node;
    }

    /// <summary>
    /// Sorts the selected geometry of a node.
    /// </summary>
    internal unsafe class SelectionHighlightSort : PreSelectHighlightSort
    {
        internal SelectionHighlightSort(HighlightingShaderAgent* agent, ADrawContext* drawContext)
            : base(agent, drawContext)
        {
        }
    }

    /// <summary>
    /// The older agent's sort: it keeps its worlds until they are emptied.
    /// </summary>
    internal unsafe class PreSelectHighlightSortOld : IGeometryVisitor, IDisposable
    {
        private HighlightingShaderAgentOld* mAgent;

        internal PreSelectHighlightSortOld(HighlightingShaderAgentOld* agent)
        {
            mAgent = agent;
        }

        /// <summary>
        /// The node whose geometry is sorted next.
        /// </summary>
        internal IRenderNode* Node;

        /// <summary>
        /// Lets go of the node, so that the agent's worlds no longer reach it.
        /// </summary>
        internal void EmptyWorlds()
        {
            Node = null;
        }

        public void Dispose()
        {
            EmptyWorlds();
            mAgent = null;
        }
    }

    /// <summary>
    /// The older agent's selection sort.
    /// </summary>
    internal unsafe class SelectionHighlightSortOld : PreSelectHighlightSortOld
    {
        internal SelectionHighlightSortOld(HighlightingShaderAgentOld* agent)
            : base(agent)
        {
        }
    }
}
