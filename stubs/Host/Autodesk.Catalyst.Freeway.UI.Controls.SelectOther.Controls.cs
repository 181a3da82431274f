// Stand-in for the platform's select-other glyph (the menu that lets the user pick among the objects under the
// cursor), as part 019 adds its own items to it; not the real API. The host raises the events.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Controls
{
    /// <summary>A group of items a command adds to the select-other menu.</summary>
    public partial class UserFlyoutStruct
    {
        public FilterSelectionMode SelMode;
        public string mUniqueIdentifier;
        public string mLabel;
        public Bitmap mLabelIcon;
        public Dictionary<string, Bitmap> mStripMenuItems;
        public Dictionary<string, PathedObject> mStripMenuPathedObjects;
    }

    public delegate void SelectOtherUserMenuEventHandler(ModelSelection seed, List<UserFlyoutStruct> menuItems);

    public delegate void SelectOtherSelectionPermittedEventHandler(ModelSelection seed, ref bool selectionPermitted);

    public delegate void SelectOtherShowGlyphForUserItemsEventHandler(ref bool show);

    public partial class SelectOtherGlyph
    {
        public event SelectOtherUserMenuEventHandler OnAddSelectOtherMenuItems;
        public event SelectOtherSelectionPermittedEventHandler OnQuerySelectOtherSelectionPermitted;
        public event SelectOtherShowGlyphForUserItemsEventHandler OnQuerySelectOtherShowGlyphForUserItems;

    }
}
