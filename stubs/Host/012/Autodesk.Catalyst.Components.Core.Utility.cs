// Stand-in for the platform's Autodesk.Catalyst.Components.Core.Utility, as named by folder 012.
namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class TemporaryFile
    {
    }
}
