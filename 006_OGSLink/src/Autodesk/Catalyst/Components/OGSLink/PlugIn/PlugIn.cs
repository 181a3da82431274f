namespace Autodesk.Catalyst.Components.OGSLink.PlugIn
{
    /// <summary>
    /// The link's plug-in: holds the render device for the rest of the link.
    /// </summary>
    internal class PlugIn
    {
    }
}
