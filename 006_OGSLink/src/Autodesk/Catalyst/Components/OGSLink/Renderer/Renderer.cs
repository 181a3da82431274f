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

        private DisplayList mDisplayList;

        /// <summary>
        /// The display list drawn last.
        /// </summary>
        internal DisplayList DisplayList
        {
            get { return mDisplayList; }
        }

        /// <summary>
        /// Draws the display list. Without one there is nothing to draw, and false is returned.
        /// </summary>
        internal bool _Render(DisplayList displayList)
        {
            if (null == displayList)
            {
                return false;
            }

            mDisplayList = displayList;
            return true;
        }

        /// <summary>
        /// The device's lost callback. pData is the renderer's handle slot given when the callback
        /// was registered; the renderer's generation moves on so that every node rebuilds what it
        /// made on the lost device.
        /// </summary>
        internal static unsafe void _HandleDeviceLost(void* pData, OGS.Devices.AVirtualDevice* pDevice)
        {
            Renderer renderer = global::Module1.RendererRoot_Dereference((msclr.gm*)pData);
            if (null != renderer)
            {
                renderer.kDeviceGeneration++;
            }
        }
    }
}
