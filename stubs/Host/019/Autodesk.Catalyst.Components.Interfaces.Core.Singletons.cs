// Stand-in for the platform's image cache and scene-path utility as part 019 calls them; not the real API. The
// image of an icon is a blank bitmap of the size asked for; a path is taken as already leading through the
// scene.
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Core.Singletons
{
    public static partial class ImageCacheManager
    {
        public static Bitmap GetImageFromIcon(Icon icon, Size size) { return new Bitmap(size.Width, size.Height); }
    }

    public static partial class PathedObjectUtility
    {
        public static PathedObject EnsurePathForScene(PathedObject path) { return path; }
    }
}
