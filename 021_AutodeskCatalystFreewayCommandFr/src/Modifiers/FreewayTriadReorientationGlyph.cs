using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// The glyph beside the triad that turns its reorientation on and off: while reorientation is
    /// on, a pick gives the triad a new frame instead of selecting.
    /// </summary>
    internal class FreewayTriadReorientationGlyph
    {
        private static FreewayTriadReorientationGlyph mInstance = new FreewayTriadReorientationGlyph();
        private FreewayGlyph mGlyph;
        private bool mReorientationModeOn;

        private FreewayTriadReorientationGlyph()
        {
        }

        public static FreewayTriadReorientationGlyph Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// A pick of the glyph.
        /// </summary>
        public event FreewayGlyphEventContextHandler OnGlyphSelectionEvent
        {
            add { if (mGlyph != null) mGlyph.OnGlyphSelectionEvent += value; }
            remove { if (mGlyph != null) mGlyph.OnGlyphSelectionEvent -= value; }
        }

        /// <summary>
        /// Creates the glyph the first time.
        /// </summary>
        public void Initialize(Application application)
        {
            if (mGlyph != null)
                return;
            FreewayGlyphStruct glyphStruct = new FreewayGlyphStruct(null, null, Point3d.kOrigin, string.Empty);
            mGlyph = new FreewayGlyph(application, glyphStruct);
        }

        public FreewayGlyph Glyph
        {
            get { return mGlyph; }
        }

        public bool ReorientationModeOn
        {
            get { return mReorientationModeOn; }
            set { mReorientationModeOn = value; }
        }

        public bool Visible
        {
            get { return mGlyph != null && mGlyph.Active; }
            set
            {
                if (mGlyph != null)
                    mGlyph.Active = value;
            }
        }

        public Point3d Glyph3DPosition
        {
            set
            {
                if (mGlyph != null)
                    mGlyph.Glyph3DPosition = value;
            }
        }
    }
}
