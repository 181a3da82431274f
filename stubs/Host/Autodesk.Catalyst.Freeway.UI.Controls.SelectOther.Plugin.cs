// Stand-in for the platform's select-other plug-in: its manager, with the glyph and the cursor position the
// glyph was opened at; not the real API.
using System.Drawing;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Controls;

namespace Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Plugin
{
    public partial class SelectOtherPlugIn
    {
        public static SelectOtherManager SelectOtherMgr { get; } = new SelectOtherManager();
    }

    public partial class SelectOtherManager
    {
        public SelectOtherGlyph SelOtherGlyph { get; } = new SelectOtherGlyph();
        public Point CurPos { get; set; }
    }
}
