/*
 * Runs the linear distance value state with an angle in place of a distance: the constructor
 * switches the unit type to angle, and ModifierCreator builds a chamfer angle modifier. The same
 * call copies the lower and upper limits from the modifier data, and the base reads them through
 * the two limit overrides. Until a modifier is created, the limits are 0 and 2π.
 */
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class ChamferAngleValueCommandState : LinearDistanceValueState
    {
        private double mLowerValueLimit;
        private double mUpperValueLimit = Math.PI * 2.0;

        public ChamferAngleValueCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            mUnitType = Autodesk.Catalyst.Components.Framework.Objects.UnitType.Angle;
        }

        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            DistanceModifier mod = ChamferAngleValueModifier.CreateModifier(freewayDocument, dataForModifier);
            // The data is cast with as, so it must be a DataForChamferAngleValueModifier; the
            // limits are taken from the same object that built the modifier.
            mLowerValueLimit = (dataForModifier as DataForChamferAngleValueModifier).mLowerLimit;
            mUpperValueLimit = (dataForModifier as DataForChamferAngleValueModifier).mUpperLimit;
            return mod;
        }

        /// <summary>
        /// Always reports a limit, so the base always applies the stored upper bound.
        /// </summary>
        protected override bool GetUpperValueLimit(out double val)
        {
            val = mUpperValueLimit;
            return true;
        }

        protected override bool GetLowerValueLimit(out double val)
        {
            val = mLowerValueLimit;
            return true;
        }
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework
