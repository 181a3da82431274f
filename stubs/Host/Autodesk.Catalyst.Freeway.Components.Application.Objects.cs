// Stand-in for the Freeway application object (Autodesk.Catalyst.Freeway.Components.Application.Objects):
// the application with the name of the application hosting it (empty when it runs on its own). Not the
// real API.
namespace Autodesk.Catalyst.Freeway.Components.Application.Objects
{
    public partial class Application : Autodesk.Catalyst.Components.Framework.Objects.Application
    {
        public string ExternalAppName { get; set; } = string.Empty;
    }
}
