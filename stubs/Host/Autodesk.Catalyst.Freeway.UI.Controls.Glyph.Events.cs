// Stand-in for the Freeway glyph events (Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events): the context of
// a glyph event (the glyph, the item or flyout item picked, the text typed in an editable glyph) and the
// structure a Freeway glyph is built from. Properties hold what was set; not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;

namespace Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events
{
    public delegate void FreewayGlyphEventContextHandler(FreewayGlyphEventContext context);

    public partial class FreewayGlyphEventContext
    {
        public FreewayGlyphEventContext(object sender, string glyphItemID, string glyphFlyoutID)
        {
            Sender = sender;
            GlyphItemID = glyphItemID;
            GlyphFlyoutID = glyphFlyoutID;
        }

        public object Sender { get; private set; }
        public string GlyphItemID { get; private set; }
        public string GlyphFlyoutID { get; private set; }
    }

    /// <summary>An event of an editable glyph: the text typed, and whether a listener takes it.</summary>
    public partial class FreewayEditableGlyphEventContext : FreewayGlyphEventContext
    {
        public string mTextBoxValue;
        public bool mIsValid = true;

        public FreewayEditableGlyphEventContext(object sender, string glyphItemID, string glyphFlyoutID, string textBoxValue)
            : base(sender, glyphItemID, glyphFlyoutID)
        {
            mTextBoxValue = textBoxValue;
        }
    }

    public partial class FreewayGlyphStruct
    {
        private readonly List<FreewayOptionGlyphMenuStruct> mMenuItems = new List<FreewayOptionGlyphMenuStruct>();

        public FreewayGlyphStruct(Bitmap defaultImage, Bitmap highlightImage, Point3d position, string toolTipIdentifier)
        {
            DefaultImage = defaultImage;
            HighlightImage = highlightImage;
            Position = position;
            ToolTipIdentifier = toolTipIdentifier;
        }

        public FreewayGlyphStruct(string toolTipIdentifier, Bitmap icon, GlyphPositionEnum position)
        {
            ToolTipIdentifier = toolTipIdentifier;
            DefaultImage = icon;
            GlyphPositionEnum = position;
        }

        public string ToolTipIdentifier { get; private set; }
        public Bitmap DefaultImage { get; private set; }
        public Bitmap HighlightImage { get; private set; }
        public Point3d Position { get; private set; }
        public GlyphPositionEnum GlyphPositionEnum { get; private set; }
        public Text GlyphText { get; set; }

        public void AddMenuItem(FreewayOptionGlyphMenuStruct menuItem, bool enabled) { mMenuItems.Add(menuItem); }
        public PointF TextOffsetPercent { get; private set; }

        public void AddTextOffsetPercent(double xPercent, double yPercent) { TextOffsetPercent = new PointF((float)xPercent, (float)yPercent); }
    }
}
