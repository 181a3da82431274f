// Stand-in for the platform's context-menu request sources; not the real API.
namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>What a context menu was asked for on.</summary>
    public abstract partial class ContextMenuSource
    {
    }
}
