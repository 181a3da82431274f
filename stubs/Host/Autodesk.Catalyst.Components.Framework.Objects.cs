// Stand-in for the platform's application object; not the real API.
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application : IApplication
    {
    }
}
