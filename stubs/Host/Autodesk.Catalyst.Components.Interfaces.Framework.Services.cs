// Stand-in for the platform's service contracts: what a host registers to support toolbox panels.
namespace Autodesk.Catalyst.Components.Interfaces.Framework.Services
{
    public partial interface ISupportForToolboxPanels
    {
    }
}
