// Stand-in for the platform's application information (whether performance monitoring runs).
namespace Autodesk.Catalyst.Components.Core.Utility
{
    public static partial class ApplicationInformation
    {
        public static bool IsPerfMonActive { get; set; }
    }

    public partial class TemporaryFile
    {
    }
}
