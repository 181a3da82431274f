namespace Autodesk.Catalyst.Components.OGSLink
{
    internal class MultiPassesClipped
    {
    }
}
