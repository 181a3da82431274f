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
        /// Builds the link's renderer and scene stage (the stage holds the renderer and the frame's
        /// display list in its handle slots at bytes 184 and 188), hands the stage the display list
        /// and runs it, then reports a lost device to the renderer, as the platform's pipeline does.
        /// </summary>
        internal static int RenderFrame(TextWriter output)
        {
            var renderer = new Renderer();
            var displayList = new DisplayList();
            byte* stage = (byte*)Module1.syk(192u);
            Module1.mvx((OGSLink::msclr.gm*)(stage + 184), renderer);
            Module1.myi((OGSLink::msclr.sk*)(stage + 188));
            LinkModule1.nxr((CatalystSceneStage*)stage, displayList);
            bool rendered = LinkModule1.sbi((CatalystSceneStage*)stage, 0.0, null, true);
            output.WriteLine("scene stage ran: rendered " + rendered + ", display list reached the renderer " + ReferenceEquals(displayList, renderer.DisplayList));
            LinkModule1.nxu(stage + 184, null);
            output.WriteLine("device lost: generation " + renderer.kDeviceGeneration);
            return rendered ? 0 : 1;
        }
    }
}
