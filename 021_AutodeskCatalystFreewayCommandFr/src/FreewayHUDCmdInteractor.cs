using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// A command interactor with a HUD: its states prompt and take values through the HUD
    /// controller, and place their option glyphs one after another from the placement indices.
    /// </summary>
    public abstract class FreewayHUDCmdInteractor : FreewayCmdInteractor
    {
        private HUDController mHUDController;

        /// <summary>
        /// The next glyph slot along U and V; a state placing a glyph takes a slot and moves on.
        /// </summary>
        protected int mGlyphPlacementIndexU;
        protected int mGlyphPlacementIndexV;

        /// <summary>
        /// The offset in pixels of the first glyph slot.
        /// </summary>
        protected int mGlyphInitOffsetU;
        protected int mGlyphInitOffsetV;

        public FreewayHUDCmdInteractor(Application app, FreewayDocument doc, Command cmd)
            : base(app, doc, cmd)
        {
            mHUDController = new HUDController(app, doc);
        }

        public HUDController HUDController
        {
            get { return mHUDController; }
        }
    }
}
