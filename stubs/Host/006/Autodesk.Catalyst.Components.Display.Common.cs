// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Common namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Common
{
    public partial class RealisticOptions
    {
        public FilterType ActiveFilterType { get; set; }

        public LightingMode ActiveLightingMode { get; set; }
    }
}
