// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Common enums: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Common
{
    [System.Flags]
    public enum DirtyFlags
    {
    }

    public partial class RealisticOptions
    {
        public enum FilterType
        {
        }

        public enum LightingMode
        {
            LIGHTING_LPE,
            LIGHTING_FPE
        }
    }
}
