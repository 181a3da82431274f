using Autodesk.Catalyst.Components.Display.Renderer;

namespace Autodesk.Catalyst.Components.OGSLink.Renderer
{
    /// <summary>
    /// Draws the display lists the scene stage hands it on the link's device.
    /// </summary>
    internal class Renderer
    {
        /// <summary>
        /// Counts device generations; it moves on each time the device is lost, so that nodes
        /// holding resources of the old device can tell.
        /// </summary>
        internal byte kDeviceGeneration;
    }
}
