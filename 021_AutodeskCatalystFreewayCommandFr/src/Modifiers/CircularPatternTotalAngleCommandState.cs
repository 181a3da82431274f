namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Freeway.CommandFramework;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;

    public class CircularPatternTotalAngleCommandState : AngularValueCommandState
    {
        public CircularPatternTotalAngleCommandState(Application application, FreewayCmdInteractor interactor)
            : base(application, interactor)
        {
        }

        /// <summary>
        /// This is required because circular pattern has a more specific way than height to calculate
        /// the initial value... we want to display total angle not dist between elements.
        /// </summary>
        /// <param name="val">Radians</param>
        public void SetInitialValue(double val)
        {
            // The value is in radians. It is stored before the modifier exists so that
            // ModifierCreator can seed the modifier with it. The spinner is updated only if it has
            // already been created.
            mDistValue = val;
            if (null != mRibbonSpinner)
            {
                mRibbonSpinner.Value = mDistValue;
            }
        }

        /// <summary>
        /// This modifier exists because circular pattern total angle currently uses a configuration modifier instead
        /// of a start/end modifier, and do so in the initial version of CMD Framework, for that reason, have to do this CHAMELEON
        /// but mitigate total development weight and risk to Revit 13 timeline.
        /// </summary>
        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            // Limits are taken from the base, then Distance is overwritten with mDistValue, so the
            // modifier starts at the total angle. If SetInitialValue was not called first, it
            // starts at whatever mDistValue already holds.
            AngularModifier am = base.ModifierCreator(freewayDocument, dataForModifier) as AngularModifier;
            if (null != am)
            {
                am.Distance = mDistValue;
            }
            return am;
        }
    }
}
