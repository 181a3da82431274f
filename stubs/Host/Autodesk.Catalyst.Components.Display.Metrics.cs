// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Metrics namespace: only what the OGS link calls.
using Autodesk.Catalyst.Components.Core.Metrics;

namespace Autodesk.Catalyst.Components.Display.Metrics
{
    public partial class NumberOfNodesInMemory : PerformanceCounterValue
    {
        public static readonly NumberOfNodesInMemory Instance = new NumberOfNodesInMemory();
    }
}
