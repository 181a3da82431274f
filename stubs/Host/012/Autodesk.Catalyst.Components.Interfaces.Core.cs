// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Core, as used by folder 012.
namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public partial class Material
    {
    }
}
