// Stand-in for the platform's Freeway interfaces (Autodesk.Catalyst.Freeway.Components.FreewayInterfaces):
// what an owner of a glyph offers so the HUD can place and show it. Not the real API.
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;

namespace Autodesk.Catalyst.Freeway.Components.FreewayInterfaces
{
    public partial interface IGlyphable
    {
        void ShowGlyph();
        void HideGlyph();
        Point3d SetGlyph3DPosition { set; }
        Point SetGlyph2DPosition { set; }
        void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset);
        void SetGlyphLevelShift(int xShift, int yShift);
        Rectangle GlyphBounds { get; }
        void GlyphTemporaryShift(int xShift, int yShift);
        Glyph.GlyphPositionTypeEnum GlyphPositionType { get; set; }
    }
}
