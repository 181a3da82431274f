// Stand-in for the platform's overlay glyphs (Autodesk.Catalyst.Components.OverlayControls.Glyph): a glyph
// placed on the screen or at a 3D position, with its level, offsets and handle item, raising its selection
// event when the host fires it; the glyph's structure of images and text. Properties hold what was set; not
// the real API.
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Components.OverlayControls.Glyph
{
    public partial class Glyph
    {
        public enum GlyphPositionTypeEnum
        {
            Automatic,
            CursorBased,
            eFixedScreenCoord,
            GlyphDefinedByVertex,
            IN_AXES_OF_OVERLAY,
            Point3D,
            SnapTypePointOnCurve,
            Void,
            WORLD,
            FCenter,
            FLeft,
            GLYPH_POSITION_TYPE_2D,
            GLYPH_POSITION_TYPE_3D,
            IdealPosition,
            Positioned3D,
            ScreenLocked,
        }

        public Glyph(Application application)
        {
            Application = application;
            GlyphHdlItem = new GlyphHdlItem();
            GlyphID = Guid.NewGuid().ToString();
        }

        /// <summary>The middle of the application's screen as a 3D position (the origin here).</summary>
        public static Point3d GetScreenMidPoint3d(Application application) { return Point3d.kOrigin; }

        public event FreewayGlyphEventContextHandler OnGlyphSelectionEvent;

        public Application Application { get; private set; }
        public bool Active { get; set; }
        public Point3d Glyph3DPosition { get; set; }
        public Point GlyphBaseScreenPosition { get; set; }
        public Rectangle GlyphBounds { get; set; }
        public GlyphPositionTypeEnum GlyphPositionType { get; set; }
        public GlyphHdlItem GlyphHdlItem { get; private set; }
        public string GlyphID { get; private set; }
        public int LevelU { get; private set; }
        public int LevelV { get; private set; }
        public Point InitialOffset { get; private set; }
        public Point LevelShift { get; private set; }
        public Point TemporaryOffset { get; private set; }

        public bool Shown { get; private set; }

        public bool IsShowing() { return Active; }
        public void Show() { Shown = true; }
        public void Hide() { Shown = false; }
        public void SetGlyphLevel(int indexU, int indexV) { LevelU = indexU; LevelV = indexV; }
        public void SetGlyphInitialOffset(int xOffset, int yOffset) { InitialOffset = new Point(xOffset, yOffset); }
        public void SetGlyphLevelShift(int xShift, int yShift) { LevelShift = new Point(xShift, yShift); }
        public void SetGlyphTemporaryOffset(int xShift, int yShift) { TemporaryOffset = new Point(xShift, yShift); }
        public void GetGlyphTemporaryOffset(out int xShift, out int yShift) { xShift = TemporaryOffset.X; yShift = TemporaryOffset.Y; }

    }

    /// <summary>The scene item of a shown glyph, as it stands in the highlight set when the glyph is hit.</summary>
    public partial class GlyphItem
    {
    }

    /// <summary>The item of a glyph that is picked: its images and identifier.</summary>
    public partial class GlyphHdlItem
    {
        public Bitmap Icon { get; set; }
        public Bitmap ImageForHighlight { get; set; }
        public string UniqueIdentifier { get; set; }
        public PointF IconOffset { get; private set; }

        public void SetIconOffset(double xPercent, double yPercent) { IconOffset = new PointF((float)xPercent, (float)yPercent); }
    }

    /// <summary>The images and tool tip a glyph is built from, and its text.</summary>
    public partial class GlyphStruct
    {
        public GlyphStruct(string toolTipIdentifier, Bitmap defaultImage, Bitmap highlightImage, Bitmap disabledImage, Point3d position)
        {
            ToolTipIdentifier = toolTipIdentifier;
            DefaultImage = defaultImage;
            HighlightImage = highlightImage;
            DisabledImage = disabledImage;
            Position = position;
        }

        public string ToolTipIdentifier { get; private set; }
        public Bitmap DefaultImage { get; private set; }
        public Bitmap HighlightImage { get; private set; }
        public Bitmap DisabledImage { get; private set; }
        public Point3d Position { get; private set; }
        public Text GlyphText { get; set; }
        public PointF TextOffsetPercent { get; private set; }

        public void AddTextOffsetPercent(double xPercent, double yPercent) { TextOffsetPercent = new PointF((float)xPercent, (float)yPercent); }
    }
}
