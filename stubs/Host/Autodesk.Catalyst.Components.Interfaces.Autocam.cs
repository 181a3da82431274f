// Stands in for the platform's AutoCam application receiver interface
// (Autodesk.Catalyst.Components.Interfaces.Autocam), which folder 003 only stores and hands on.
namespace Autodesk.Catalyst.Components.Interfaces.Autocam
{
    public partial interface IAppReceiver
    {
    }
}
