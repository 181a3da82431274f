namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Clipping that draws a render item in several passes; it knows the item it clips.
    /// </summary>
    internal unsafe class MultiPassesClipped
    {
        internal OGS.Devices.IRenderItem* RenderItem;
    }
}
