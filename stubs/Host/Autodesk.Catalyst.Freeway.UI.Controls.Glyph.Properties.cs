// Stand-in for the glyph controls' resources (Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties): the
// flyout options of an editable selection glyph; the command state tells the chosen option by its text.
// Not the real API.
namespace Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Properties
{
    public partial class Resources
    {
        public static string IDS_GLYPH_SWAP { get { return "Swap"; } }
        public static string IDS_GLYPH_DESELECT { get { return "Deselect"; } }
        public static string IDS_GLYPH_NEWPROFILE { get { return "New Profile"; } }
    }
}
