// Stand-in for the platform's texture cache; not the real API. It makes a texture of the image given.
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Display.Utility
{
    public partial class TextureCacheManager
    {
        public static readonly TextureCacheManager Instance = new TextureCacheManager();

        public Texture GetTexture(Bitmap image, Bitmap key) { return new Texture(image); }
    }
}
