/*
 * Specializes the numeric-input state for distances. The constructor switches the unit type from
 * the base default Real to Distance, which the base hands to the ribbon spinner it creates. The
 * factory hook builds a LinearDistanceModifier whenever the base needs a new modifier.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// RealValueState specialized for linear distance requirements, possibly with a height lift offset.
    /// </summary>
    public class LinearDistanceValueState : RealValueState
    {
        protected Vector3d mVector = new Vector3d();
        protected double mLift = 0.0;

        public LinearDistanceValueState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            mUnitType = UnitType.Distance;
        }

        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            DistanceModifier dm = null;
            // The base subscribes to this modifier's events and adds it to the document's modifier
            // list.
            dm = LinearDistanceModifier.CreateModifier(freewayDocument, dataForModifier);
            return dm;
        }
    }
}
