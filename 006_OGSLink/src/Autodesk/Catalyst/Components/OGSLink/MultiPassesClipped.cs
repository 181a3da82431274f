namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Clipping that draws a render item in several passes; it knows the item it clips.
    /// </summary>
    internal unsafe class MultiPassesClipped
    {
        internal OGS.Devices.IRenderItem* RenderItem;

        /// <summary>
        /// Draws the clipped item; the clipping passes belong to the device's draw of the item.
        /// </summary>
        internal void DrawMultiPassesForClipping(OGS.Devices.ADrawContext* dc, bool activateItem)
        {
            global::Module1.RenderItem_Draw((OGS.Devices.RenderItem*)RenderItem, dc, activateItem);
        }
    }
}
