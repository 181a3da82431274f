// Stands in for the platform's window renderer (Autodesk.Catalyst.Components.Display.Renderer): its queued
// requests, render images and the AutoCam link state it keeps, as folder 003 reaches them.
using System;
using Autodesk.Catalyst.Components.Interfaces.Autocam;

namespace Autodesk.Catalyst.Components.Display.Renderer
{
    public partial class Renderer
    {
        public RendererAutoCamLink AutoCamLink { get; set; }

        public virtual IDisposable CreateRenderImage(int width, int height)
        {
            return null;
        }

        public virtual void ProcessQueuedRequests()
        {
        }
    }

    /// <summary>The renderer's link to the AutoCam toolkit: the receiver of its application calls.</summary>
    public partial class RendererAutoCamLink
    {
        public IAppReceiver AppReceiver { get; set; }
    }

    public partial class DisplayList
    {
    }
}
