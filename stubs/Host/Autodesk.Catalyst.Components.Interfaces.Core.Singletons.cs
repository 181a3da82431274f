// Stand-in for the platform's image cache and scene-path utility as part 019 calls them; not the real API. The
// image of an icon is a blank bitmap of the size asked for; the scene path of a path is made of the graphics
// of its display nodes.
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Interfaces.Core.Singletons
{
    public static partial class ImageCacheManager
    {
        public static Bitmap GetImageFromIcon(Icon icon, Size size) { return new Bitmap(size.Width, size.Height); }
    }

    public static partial class PathedObjectUtility
    {
        /// <summary>The path of the scene nodes the objects of a path are drawn by; null when one is not drawn.</summary>
        public static PathedObject EnsurePathForScene(PathedObject path)
        {
            object[] nodes = new object[path.Path.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                IDisplayNode displayNode = path.Path[i] as IDisplayNode;
                nodes[i] = displayNode != null ? displayNode.GraphicsCache as Autodesk.Catalyst.Components.Display.Scene.Node : null;
                if (nodes[i] == null)
                    return null;
            }
            return new PathedObject(nodes);
        }
    }
}
