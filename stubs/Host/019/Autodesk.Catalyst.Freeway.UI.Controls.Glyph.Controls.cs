// Stand-in for the platform's glyph menu entries, the part that part 019 sets: where the entry is shown; not the
// real API.
namespace Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls
{
    public partial class FreewayOptionGlyphMenuStruct
    {
        public GlyphPositionEnum mPosition;
    }
}
