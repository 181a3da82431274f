// Stand-in for the application's shared resources (Autodesk.Catalyst.Freeway.Properties): the icons and
// glyph images the command states show. No images are loaded; each is null, except the glyph backgrounds,
// which are blank. Not the real API.
using System.Drawing;

namespace Autodesk.Catalyst.Freeway.Properties
{
    public partial class FreewayResource
    {
        public static Icon IconSelect { get { return null; } }
        public static Icon IconInterferenceDetection32 { get { return null; } }
        public static Bitmap SelectableDefImg { get { return null; } }
        public static Bitmap SelectableHighImg { get { return null; } }
        public static Bitmap SelGlyphBkgDef { get { return new Bitmap(16, 16); } }
        public static Bitmap SelGlyphBkgHilite { get { return new Bitmap(16, 16); } }
        public static Bitmap StraightenDefImg { get { return null; } }
        public static Bitmap StraightenHighImg { get { return null; } }
    }
}
