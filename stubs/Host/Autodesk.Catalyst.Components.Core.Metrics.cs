// Stand-in for the platform's Autodesk.Catalyst.Components.Core.Metrics namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Core.Metrics
{
    public partial class PerformanceCounterValue
    {
        public long Value;

        public void Increment()
        {
            Value++;
        }
    }
}
