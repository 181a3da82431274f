using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The base class for commands that require a single real valued argument.
    /// Derived classes should override the ModifierCreator and possibly the CommandingComplete methods.
    /// </summary>
    public class ScalarValueState : RealValueState
    {
        public ScalarValueState(Application app, FreewayCmdInteractor interactor, UnitType unitType = UnitType.Default) : base(app, interactor)
        {
            // Defaults to UnitType.Default unless the caller passes one.
            mUnitType = unitType;
        }

        /// <summary>
        /// Create the concerete DistanceModifer object.
        /// </summary>
        /// <param name="freewayDocument">Freeway Document on which to operate.</param>
        /// <param name="dataForModifier">Distance Modifier data.</param>
        /// <returns>Distance Modifier.</returns>
        override protected Modifiers.DistanceModifier ModifierCreator  (FreewayDocument     freewayDocument, 
                                                                        Modifiers.DataForModifier      dataForModifier)
        {
            // The value is driven by a scalar handle, not a distance handle.
            return ScalarModifier.CreateModifier(freewayDocument, dataForModifier);
        }
    }
}
