// Stand-in for the platform's application contract; not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    public partial interface IApplication
    {
    }
}
