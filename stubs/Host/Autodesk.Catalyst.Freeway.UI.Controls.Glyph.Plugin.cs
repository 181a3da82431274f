// Stand-in for the Freeway glyph controls' images (Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Plugin). Not
// the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Plugin
{
    /// <summary>The images of the glyph controls.</summary>
    public static partial class Statics
    {
        /// <summary>The left handle of a glyph, 15 by 15 pixels.</summary>
        public static Bitmap GlyphLeftHdlDefault { get { return new Bitmap(15, 15); } }
    }
}
