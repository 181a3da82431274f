// The display platform's part for the OGS link (006): one frame of its render pipeline.
extern alias OGSLink;
using System.IO;
using Autodesk.Catalyst.Components.Display.Renderer;
using Module1 = OGSLink::Module1;
using LinkModule1 = OGSLink::Autodesk.Catalyst.Components.OGSLink.Module1;
using CatalystSceneStage = OGSLink::Autodesk.Catalyst.Components.OGSLink.CatalystSceneStage;
using Renderer = OGSLink::Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer;

namespace Example
{
    internal static unsafe class OGSLinkStart
    {
        /// <summary>
        /// Builds the link's renderer and has the link create its scene stage for it, hands the
        /// stage the display list and runs it, then reports a lost device to the renderer through
        /// the stage's renderer handle, as the platform's pipeline does.
        /// </summary>
        internal static int RenderFrame(TextWriter output)
        {
            var renderer = new Renderer();
            var displayList = new DisplayList();
            CatalystSceneStage* stage = Module1.CatalystSceneStage_Create(renderer);
            LinkModule1.CatalystSceneStage_SetDisplayList(stage, displayList);
            bool rendered = LinkModule1.CatalystSceneStage_Run(stage, 0.0, null, true);
            output.WriteLine("scene stage ran: rendered " + rendered + ", display list reached the renderer " + ReferenceEquals(displayList, renderer.DisplayList));
            LinkModule1.OnDeviceLost(&stage->m_renderer, null);
            output.WriteLine("device lost: generation " + renderer.kDeviceGeneration);
            return rendered ? 0 : 1;
        }
    }
}
