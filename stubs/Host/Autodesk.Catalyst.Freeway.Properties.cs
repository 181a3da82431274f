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

        private static Bitmap Blank { get { return new Bitmap(16, 16); } }
        private static Icon BlankIcon { get { return SystemIcons.Application; } }

        public static Bitmap Body { get { return Blank; } }
        public static Bitmap FlipDown { get { return Blank; } }
        public static Bitmap FlipUp { get { return Blank; } }
        public static Bitmap flip_16 { get { return Blank; } }
        public static Icon flip_32 { get { return BlankIcon; } }
        public static Bitmap FreeformTriad { get { return Blank; } }
        public static Icon FreeformTriadIco { get { return BlankIcon; } }
        public static Icon IconDraftPullDirectionDown { get { return BlankIcon; } }
        public static Icon IconDraftPullDirectionUp { get { return BlankIcon; } }
        public static Icon IconFilletDrag { get { return BlankIcon; } }
        public static Icon IconKeepTarget { get { return BlankIcon; } }
        public static Icon IconKeepTools { get { return BlankIcon; } }
        public static Icon IconMinMaxRadius { get { return BlankIcon; } }
        public static Icon IconStraightenEdge { get { return BlankIcon; } }
        public static Bitmap IconWorkPlane16 { get { return Blank; } }
        public static Bitmap IconWorkPoint16 { get { return Blank; } }
        public static Bitmap Lock_locked { get { return Blank; } }
        public static Bitmap Lock_lockedHigh { get { return Blank; } }
        public static Bitmap Lock_unlocked { get { return Blank; } }
        public static Bitmap Lock_unlockedHigh { get { return Blank; } }
        public static Icon Select_Body_Disabled { get { return BlankIcon; } }
        public static Icon Select_Body_Selected { get { return BlankIcon; } }
        public static Icon Select_Body_Unselected { get { return BlankIcon; } }
        public static Icon Select_Edge_Disabled { get { return BlankIcon; } }
        public static Icon Select_Edge_Selected { get { return BlankIcon; } }
        public static Icon Select_Edge_Unselected { get { return BlankIcon; } }
        public static Icon Select_Object_Disabled { get { return BlankIcon; } }
        public static Icon Select_Object_Selected { get { return BlankIcon; } }
        public static Icon Select_Object_Unselected { get { return BlankIcon; } }
        public static Icon Select_Plane_Disabled { get { return BlankIcon; } }
        public static Icon Select_Plane_Selected { get { return BlankIcon; } }
        public static Icon Select_Plane_Unselected { get { return BlankIcon; } }
        public static Bitmap Split_Body { get { return Blank; } }
        public static Bitmap StraightenEdge { get { return Blank; } }
    }
}
