using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The glyphable options of the type of point an edited curve is shaped by.
    /// </summary>
    public class OptionsCommandStateForCurvePointType : GlyphableOptionCommandState
    {
        public OptionsCommandStateForCurvePointType(Application app, FreewayCmdInteractor interactor, bool radiobuttonBehaviour)
            : base(app, interactor, radiobuttonBehaviour)
        {
        }
    }
}
