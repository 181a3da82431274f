// Stand-in for the platform's Autodesk.Catalyst.Components.Core.Utility namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Core.Utility
{
    public static partial class ApplicationInformation
    {
        public static bool IsPerfMonActive;
    }
}
