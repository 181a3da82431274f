/*
 * A RealValueState using a LinearDistanceModifier whose step and optional limits are supplied from
 * outside rather than taken from the base class. Limits are reported only after their setters run.
 * SetInitialValue stores the starting value and mirrors it into the ribbon spinner when one
 * exists. SetProperDelta derives a step from the size of a value.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{ 
    /// <summary>
    /// The base class for commands that require a single real valued argument.
    /// Derived classes should override the ModifierCreator and possibly the CommandingComplete methods.
    /// </summary>
    public class ViewScaleValueState : RealValueState
    {
        public ViewScaleValueState(Application app, FreewayCmdInteractor interactor) : base(app, interactor)
        {
        }

        override protected Modifiers.DistanceModifier ModifierCreator(FreewayDocument freewayDocument, Modifiers.DataForModifier dataForModifier)
        {
            Modifiers.DistanceModifier result = null;
            result = Modifiers.LinearDistanceModifier.CreateModifier(freewayDocument, dataForModifier);
            return result;
        }

        /// <summary>
        /// Reports a limit only after SetUpperValueLimit is called. The lower limit
        /// behaves the same.
        /// </summary>
        override protected bool GetUpperValueLimit(out double val)
        {
            val = mUpperValueLimit;
            return upperLimitSet;
        }
        override protected bool GetLowerValueLimit(out double val)
        {
            val = mLowerValueLimit;
            return lowerLimitSet;
        }
        override protected double GetDeltaChangeValue()
        {
            return mDeltaChangeValue;
        }

        public void SetUpperValueLimit(double val) { mUpperValueLimit = val; upperLimitSet = true; }
        public void SetLowerValueLimit(double val) { mLowerValueLimit = val; lowerLimitSet = true; }
        public void SetDeltaChangeValue(double val) { mDeltaChangeValue = val; }

        public void SetInitialValue(double val)
        {
            // Stored in the base class's distance value. The spinner is updated only if it already
            // exists.
            mDistValue = val;
            if (mRibbonSpinner != null)
            {
                mRibbonSpinner.Value = mDistValue;            
            }
        }

        /// <summary>
        /// Picks a power-of-ten step relative to val. For val &gt; 1, tempDelta becomes the
        /// smallest power of ten of at least 10 that is ≥ val, divided by 10. For example, 250
        /// gives 100 and a step of 10, while 100 gives 10 and a step of 1. For 0 &lt; val &lt; 1,
        /// it becomes the largest power of ten ≤ val, so 0.25 gives 0.1 and a step of 0.01. A val
        /// of exactly 1, zero or a negative value keeps 1, giving a step of 0.1.
        /// </summary>
        public void SetProperDelta(double val)
        {
            double tempDelta = 1.0f;
            
            if (1.0f < val)
            {
                tempDelta = 10.0f;
                while (true)
                {
                    if (val / tempDelta <= 1.0f)
                    {
                        break;
                    }
                    tempDelta *= 10.0f;
                }
                tempDelta *= 0.1;
            }
            else if (0 < val && 1.0f > val)
            {
                tempDelta = 0.1;
                while (true)
                {
                    if (val / tempDelta >= 1.0f)
                    {
                        break;
                    }
                    tempDelta *= 0.1;
                }
            }
            
            // The final step is one tenth of the magnitude found above.
            mDeltaChangeValue = tempDelta * 0.1;
        }

        //---- Begin Fields

        double mUpperValueLimit = 0.0f;
        double mLowerValueLimit = 0.0f;
        /// <summary>
        /// The default step applies until SetDeltaChangeValue or SetProperDelta replaces it.
        /// SetDeltaChangeValue accepts any value, including zero or a negative number.
        /// </summary>
        double mDeltaChangeValue = 0.1;

        //---- End Fields
    }
}
