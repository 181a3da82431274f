/*
 * A RealValueState with a name whose step size and lower and upper limits live in its own fields.
 * The constructor seeds these from the base class defaults, and setters can change them. The
 * overridden getters return these fields, so the base class sees the adjusted values. The modifier
 * it creates is a LinearDistanceModifier.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// SimpleRealValueState
    /// </summary>
    public class SimpleRealValueState : RealValueState
    {
        public SimpleRealValueState(Application app, FreewayCmdInteractor interactor, string name, UnitType unitType = UnitType.Default)
            : base(app, interactor)
        {
            mName     = name;
            mUnitType = unitType;

            // The explicit base. calls read the base defaults. A plain virtual call would reach
            // this class's overrides, which would return the still-unset fields, such as a step of
            // 0.
            mDeltaChangeValue  = base.GetDeltaChangeValue();

            // Each limit is in force only if the base reports one. Otherwise the value is kept but
            // the flag stays false.
            mLowerValueLimited = base.GetLowerValueLimit(out mLowerValueLimit);
            mUpperValueLimited = base.GetUpperValueLimit(out mUpperValueLimit);
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        /// <summary>
        /// A zero or negative delta is ignored. For example, passing -1 keeps the previous step.
        /// </summary>
        public void SetDeltaChangeValue(double delta)
        {
            if (delta > 0)
            {
                mDeltaChangeValue = delta;
            }
        }

        override protected double GetDeltaChangeValue()
        {
            return mDeltaChangeValue;
        }


        /// <summary>
        /// Setting a limit also turns it on. Nothing in this class turns a limit off again.
        /// </summary>
        public void SetLowerValueLimit(double val)
        {
            mLowerValueLimit   = val;
            mLowerValueLimited = true;
        }

        override protected bool GetLowerValueLimit(out double val)
        {
            val = mLowerValueLimit;
            return mLowerValueLimited;
        }
 
        public void SetUpperValueLimit(double val)
        {
            mUpperValueLimit   = val;
            mUpperValueLimited = true;
        }

        override protected bool GetUpperValueLimit(out double val)
        {
            val = mUpperValueLimit;
            return mUpperValueLimited;
        }

        /// <summary>
        /// Create the concerete DistanceModifer object.
        /// </summary>
        /// <param name="freewayDocument">Freeway Document on which to operate.</param>
        /// <param name="dataForModifier">Distance Modifier data.</param>
        /// <returns>Distance Modifier.</returns>
        override protected Modifiers.DistanceModifier ModifierCreator(FreewayDocument freewayDocument, Modifiers.DataForModifier dataForModifier)
        {
            Modifiers.DistanceModifier result = null;
            result = LinearDistanceModifier.CreateModifier(freewayDocument, dataForModifier);
            return result;
        }

        /// <summary>
        /// Holds the name set in the constructor and only read by the Name property.
        /// </summary>
        private string                     mName               = "";
        private double                     mDeltaChangeValue   = 0.0f;
        private double                     mLowerValueLimit    = 0.0f;
        private bool                       mLowerValueLimited  = false;
        private double                     mUpperValueLimit    = 0.0f;
        private bool                       mUpperValueLimited  = false;

    }
} 
