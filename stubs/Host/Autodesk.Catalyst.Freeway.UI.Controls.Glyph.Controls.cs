// Stand-in for the Freeway glyph controls (Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls): the option
// glyph with its flyout menu items, the selection-state glyph, the editable glyph with a text box and a
// flyout, and where a glyph is placed. Properties hold what was set, events are raised by the host (or a
// test) through the Fire methods; not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls
{
    public enum GlyphPositionEnum
    {
        Any,
        BottomLeft,
        Center,
        ConcentricLower,
        kUpperMiddle,
        Left,
        Right,
        RIGHT_OF_CURSOR,
        RightCenter,
        South,
        Top,
        TrailingEdge,
    }

    /// <summary>An item of a glyph's flyout menu.</summary>
    public partial class FreewayOptionGlyphMenuStruct
    {
        public Bitmap mHdlDefault;
        public Bitmap mHdlHighlight;
        public string mUniqueID;

        public GlyphPositionEnum mPosition;
    }

    public partial class FreewayGlyph : Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph
    {
        private readonly Dictionary<string, bool> mEnabledMenuItems = new Dictionary<string, bool>();

        public FreewayGlyph(Application application, FreewayGlyphStruct glyphStruct) : base(application)
        {
            GlyphStruct = glyphStruct;
            GlyphHdlItem.Icon = glyphStruct.DefaultImage;
            GlyphHdlItem.ImageForHighlight = glyphStruct.HighlightImage;
        }

        public FreewayGlyph(Application application, GlyphStruct glyphStruct) : base(application)
        {
            GlyphHdlItem.Icon = glyphStruct.DefaultImage;
            GlyphHdlItem.ImageForHighlight = glyphStruct.HighlightImage;
        }

        public FreewayGlyphStruct GlyphStruct { get; private set; }
        public Rectangle FlyoutGlyphBounds { get; set; }

        /// <summary>The image the glyph's regions are laid out on: its icon.</summary>
        /// <summary>The image of the glyph's regions: its handle's, or a blank one when it has none.</summary>
        public Bitmap ImageForRegions { get { return GlyphHdlItem.Icon ?? new Bitmap(15, 15); } }
        public string SelectedOption { get; private set; }

        public void EnableFMenuItem(string uniqueID, bool enable) { mEnabledMenuItems[uniqueID] = enable; }
        public void RefreshGlyphIconImages(string selectedOption) { SelectedOption = selectedOption; }

        public void SetNewIcons(Bitmap defaultImage, Bitmap highlightImage)
        {
            GlyphHdlItem.Icon = defaultImage;
            GlyphHdlItem.ImageForHighlight = highlightImage;
        }

        public void SetImages(Bitmap defaultImage, Bitmap highlightImage) { SetNewIcons(defaultImage, highlightImage); }

        public static void UpdateBackgroundImages(FreewayGlyph glyph, GlyphPositionEnum position) { }
    }

    /// <summary>The glyph of a selection state: its images and whether its input is satisfied.</summary>
    public partial class FreewaySelCmdStateGlyph : Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph
    {
        public FreewaySelCmdStateGlyph(Application application, GlyphStruct glyphStruct) : base(application)
        {
            GlyphHdlItem.Icon = glyphStruct.DefaultImage;
            GlyphHdlItem.ImageForHighlight = glyphStruct.HighlightImage;
        }

        public bool InputSatisfied { get; private set; }
        public bool StateActive { get; private set; }

        public void SetImages(Bitmap defaultImage, Bitmap highlightImage)
        {
            GlyphHdlItem.Icon = defaultImage;
            GlyphHdlItem.ImageForHighlight = highlightImage;
        }

        public void SetSelStateStatus(bool inputSatisfied, bool active)
        {
            InputSatisfied = inputSatisfied;
            StateActive = active;
        }
    }

    /// <summary>A glyph showing a text beside its image.</summary>
    public partial class FreewayGlyphWithText : FreewayGlyph
    {
        public FreewayGlyphWithText(Application application, FreewayGlyphStruct glyphStruct) : base(application, glyphStruct) { }

        public string GraphicsText { get; private set; }

        public void UpdateGlyphGraphicsText(string text) { GraphicsText = text; }
    }

    /// <summary>A glyph with a text box and a flyout menu of options.</summary>
    public partial class FreewayEditableGlyphWithFoutMenu : FreewayGlyphWithText
    {
        /// <summary>The image of the flyout glyph (none loaded here).</summary>
        public static Bitmap FlyOutGlyphBitmap { get { return null; } }

        private readonly List<string> mOptions = new List<string>();

        public FreewayEditableGlyphWithFoutMenu(Application application, FreewayGlyphStruct glyphStruct, string text, bool createFlyOutGlyph)
            : base(application, glyphStruct)
        {
            Text = text;
        }

        public event FreewayGlyphEventContextHandler OnEditableGlyphActivated;
        public event FreewayGlyphEventContextHandler OnFlyOutItemSelected;
        public event FreewayGlyphEventContextHandler OnTextBoxValueChanged;
        public event FreewayGlyphEventContextHandler OnTextBoxValueChangeValidQuery;

        public string Text { get; set; }
        public List<string> Options { get { return mOptions; } }
        public bool FlyOutCreated { get; private set; }
        public bool Disabled { get; private set; }

        public void AddOption(string option) { mOptions.Add(option); }
        public void CreateFlyOutGlyph() { FlyOutCreated = true; }
        public void DisableGlyph() { Disabled = true; }
        public void GlyphTemporaryShift(int xShift, int yShift) { SetGlyphTemporaryOffset(xShift, yShift); }

    }
}
