// Stand-in for the platform's Autodesk.Catalyst.Components.Display.PlugIn namespace: only what the OGS link calls.
using System;

namespace Autodesk.Catalyst.Components.Display.PlugIn
{
    public partial class PlugIn
    {
        public static PlugIn Instance { get; } = new PlugIn();

        public RealisticRenderingEvents RealisticRenderingEvents { get; } = new RealisticRenderingEvents();
    }

    public partial class RealisticRenderingEvents
    {
        public event EventHandler FrameReady;

        public void FireFrameReady()
        {
            FrameReady?.Invoke(this, EventArgs.Empty);
        }
    }
}
