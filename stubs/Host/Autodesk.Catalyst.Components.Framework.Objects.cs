// Stand-in for the platform's application object and transaction manager; not the real API.
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application : IApplication
    {
    }

    public partial class TransactionManager
    {
    }
}
