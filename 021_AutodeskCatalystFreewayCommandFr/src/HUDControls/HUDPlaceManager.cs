using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;

namespace Autodesk.Catalyst.Freeway.CommandFramework.HUDControls
{
    /// <summary>
    /// One manager of type T per document.
    /// </summary>
    public class HUDManager<T> where T : HUDManager<T>, new()
    {
        private static Dictionary<Document, T> mInstances = new Dictionary<Document, T>();

        public static T Instance(Document document)
        {
            T manager;
            if (!mInstances.TryGetValue(document, out manager))
            {
                manager = new T();
                mInstances[document] = manager;
            }
            return manager;
        }
    }

    /// <summary>
    /// The glyphs placed on the HUD of a document, and the entries of its flyout glyph menu.
    /// </summary>
    public class HUDPlaceManager : HUDManager<HUDPlaceManager>
    {
        private List<IGlyphable> mGlyphs = new List<IGlyphable>();
        private List<KeyValuePair<string, IHUDGlyphable>> mFlyoutMenu = new List<KeyValuePair<string, IHUDGlyphable>>();

        public HUDPlaceManager()
        {
            EnableFlyoutMenuGlyph = true;
            ShowHUDFlyoutMenuGlyph = true;
        }

        public bool EnableFlyoutMenuGlyph { get; set; }

        public bool ShowHUDFlyoutMenuGlyph { get; set; }

        public IList<IGlyphable> Glyphs
        {
            get { return mGlyphs.AsReadOnly(); }
        }

        public void AddGlyph(IGlyphable glyph)
        {
            if (!mGlyphs.Contains(glyph))
                mGlyphs.Add(glyph);
        }

        public void RemoveGlyph(IGlyphable glyph)
        {
            mGlyphs.Remove(glyph);
        }

        /// <summary>
        /// Places the glyph at a point of the model.
        /// </summary>
        public void SetGlyphPosition(IGlyphable glyph, Point3d position)
        {
            glyph.SetGlyph3DPosition = position;
        }

        /// <summary>
        /// Shows the placed glyphs again.
        /// </summary>
        public void UpdateGlyphs()
        {
            foreach (IGlyphable glyph in mGlyphs)
                glyph.ShowGlyph();
        }

        public void ClearAll()
        {
            mGlyphs.Clear();
            mFlyoutMenu.Clear();
        }

        /// <summary>
        /// Adds an entry of owner to the flyout menu at index (or at the end).
        /// </summary>
        public void AddHUDFlyoutGlyphMenu(string name, IHUDGlyphable owner, int index, bool enabled)
        {
            if (!enabled)
                return;
            KeyValuePair<string, IHUDGlyphable> item = new KeyValuePair<string, IHUDGlyphable>(name, owner);
            if (index < 0 || index > mFlyoutMenu.Count)
                mFlyoutMenu.Add(item);
            else
                mFlyoutMenu.Insert(index, item);
        }

        public void RemoveHUDFlyoutGlyphMenu(string name, IHUDGlyphable owner)
        {
            mFlyoutMenu.RemoveAll(item => item.Key == name && item.Value == owner);
        }

    }
}
