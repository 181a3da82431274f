// Stand-in for the platform's registered-type activation (types created by the platform on load); not the real API.
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
    public partial interface IRegisteredTypeActivationContext
    {
        IStorageProvider StorageProvider { get; }
    }
}
