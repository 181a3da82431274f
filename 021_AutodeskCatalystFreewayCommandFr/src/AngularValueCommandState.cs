/*
 * Runs one angle-valued step of a command and also serves as a slot in the interactor's selection
 * pill. It converts radian rotation limits into degree bounds for the base real-value state. It
 * keeps the pill slot's visibility, activation and selection in step with the angular modifier's
 * events. When the modifier uses a To termination, a snapped selection reported at the end of a
 * distance change becomes this slot's satisfied selection. The IPillSlot members then expose that
 * selection for highlighting, hit testing and prompt switching.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class AngularValueCommandState : RealValueState, IPillSlot
    {
        /// <summary>
        /// Gates every pill interaction in Activate, Deactivate and OnModifierEvent; when false,
        /// the state acts as a plain angular value step.
        /// </summary>
        private bool mValidForSelectionPill;
        /// <summary>
        /// Backs Satisfied; it is set only when a To-termination event carries a snapped selection,
        /// and cleared on Activate or when the termination stops being To.
        /// </summary>
        private bool mSelectionSatisfied;
        /// <summary>
        /// The selection recorded with mSelectionSatisfied, used by Highlight, UnHighlight and
        /// Contains.
        /// </summary>
        private SnappedSelection mSnappedSelection;
        /// <summary>
        /// Limits are held in radians and converted only when the base asks for them, so the
        /// default range is one full turn each way.
        /// </summary>
        private double mLowerRotationValue = -2 * System.Math.PI;
        private double mUpperRotationValue = 2 * System.Math.PI;

        /// <summary>
        /// Holds the HUD prompt that was showing when ActivatePrompt ran, so DeactivatePrompt can
        /// put it back.
        /// </summary>
        private string mCachedPrompt = string.Empty;

        #region constructors

        public AngularValueCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            // Makes the base state treat the value as an angle instead of a length.
            mUnitType = UnitType.UT_ANGLE;
        }

        #endregion constructors

        #region public properties

        /// <summary>
        /// Set by the command that owns this state; nothing here sets it.
        /// </summary>
        public bool ValidForSelectionPill
        {
            get { return mValidForSelectionPill; }
            set { mValidForSelectionPill = value; }
        }

        #endregion public properties

        #region protected methods (actually, overriding from base class)

        /// <summary>
        /// Overload this method for rotation command
        /// </summary>
        protected override bool GetUpperValueLimit(out double val)
        {
            // With a radians-to-degrees factor of 180/π, the default upper limit of 2π comes out
            // as 360.
            val = mUpperRotationValue * mApplication.ActiveDocument.Units.GetAngleUnitConversionFactor(AngleUnit.AU_RADIANS, AngleUnit.AU_DEGREES);
            return true;
        }

        /// <summary>
        /// Overload this method for rotation command
        /// </summary>
        protected override double GetDeltaChangeValue()
        {
            // allow exactly 1 degree of change per delta, as determined by the height of the glyph in relationship to the sprite height
            return 0.5;
        }

        /// <summary>
        /// Overload this method for rotation command
        /// </summary>
        protected override bool GetLowerValueLimit(out double val)
        {
            // With the same factor, the default lower limit of -2π comes out as -360.
            val = mLowerRotationValue * mApplication.ActiveDocument.Units.GetAngleUnitConversionFactor(AngleUnit.AU_RADIANS, AngleUnit.AU_DEGREES);
            return true;
        }

        /// <summary>
        /// Overload this for angular command
        /// </summary>
        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            // The cast yields null if the created modifier is not an AngularModifier, and that
            // null is what gets returned.
            DistanceModifier dm = AngularModifier.CreateModifier(freewayDocument, dataForModifier) as AngularModifier;
            if (null != dataForModifier)
            {
                AngularModifierData amd = dataForModifier as AngularModifierData;
                if (null != amd)
                {
                    // Limits read later through GetLowerValueLimit and GetUpperValueLimit use
                    // these values; data of any other type leaves the previous limits in place.
                    mLowerRotationValue = amd.mLowerRotationLimit;
                    mUpperRotationValue = amd.mUpperRotationLimit;
                }
            }
            return dm;
        }

        #endregion protected methods (actually, overriding from base class)

        #region internal methods

        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);
            // Any selection from an earlier activation is dropped, so Satisfied is false until a
            // new snapped selection arrives.
            mSelectionSatisfied = false;
            mSnappedSelection = null;

            // default to deactivated selection pill if the termination type isn't TO.  This isn't really necessary for the way we are currently using it but it seemed logical to do this
            TerminationsModifier tmpTermModifier = mDistanceModifier as TerminationsModifier;
            // The slot is hidden unless the current modifier is a TerminationsModifier with a To
            // termination.
            if (null == tmpTermModifier || (null != tmpTermModifier && tmpTermModifier.TerminationType != TerminationType.To))
            {
                if (ValidForSelectionPill && null != CmdInteractor && null != CmdInteractor.SelectionPill)
                {
                    CmdInteractor.SelectionPill.SetSlotVisibility(this, false);
                }
            }
        }

        internal override void Deactivate(bool temporary)
        {
            base.Deactivate(temporary);
            if (ValidForSelectionPill)
            {
                // Show the deactivate face for the slot, because we're in the "face"
                // state. Hide it for the others.
                if (null != CmdInteractor && null != CmdInteractor.SelectionPill)
                {
                    // The slot is hidden and then deactivated in the pill, so it neither shows nor
                    // stays current once this state is left.
                    CmdInteractor.SelectionPill.SetSlotVisibility(this, false);
                }
                if (null != CmdInteractor.SelectionPill)
                {
                    CmdInteractor.SelectionPill.Deactivate(this);
                }
            }
        }

        public override void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            if (ValidForSelectionPill)
            {
                AngularModifier angularModifier = mDistanceModifier as AngularModifier;
                // Events raised by other modifiers skip the pill handling but still reach the base
                // at the end.
                if (null != angularModifier && angularModifier == sender)
                {
                    if (angularModifier.IsToTermination)
                    {
                        // Change the face pill to don't be transparent
                        // the context is only available on DistanceModifierEvents, not on the base event args
                        DistanceModifierEvents distanceEvent = modifierEventArgs as DistanceModifierEvents;
                        // The pill updates only once a drag finishes (DistanceChangeEnd), not on
                        // every intermediate change.
                        if (null != distanceEvent && distanceEvent.mContext == DistanceModifierEvents.ArgContext.DistanceChangeEnd)
                        {
                            if (null != CmdInteractor && null != CmdInteractor.SelectionPill)
                            {
                                CmdInteractor.SelectionPill.SetSlotVisibility(this, true);
                            }
                            // The slot becomes the pill's active slot only if this state is itself
                            // active.
                            if (null != CmdInteractor.SelectionPill && Active)
                            {
                                CmdInteractor.SelectionPill.Activate(this);
                            }
                            // An event without a snapped selection leaves any earlier selection in
                            // place.
                            if (null != modifierEventArgs.mSnappedSelection)
                            {
                                mSelectionSatisfied = true;
                                mSnappedSelection = modifierEventArgs.mSnappedSelection;

                                if (null != CmdInteractor && null != CmdInteractor.SelectionPill)
                                {
                                    CmdInteractor.SelectionPill.SelectionChanged(this);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (null != CmdInteractor && null != CmdInteractor.SelectionPill)
                        {
                            // Leaving To termination hides the slot, and a selection that was held
                            // is cleared and reported so the pill can refresh.
                            CmdInteractor.SelectionPill.SetSlotVisibility(this, false);
                            if (mSelectionSatisfied)
                            {
                                mSelectionSatisfied = false;
                                mSnappedSelection = null;

                                if (null != CmdInteractor && null != CmdInteractor.SelectionPill)
                                {
                                    CmdInteractor.SelectionPill.SelectionChanged(this);
                                }
                            }
                        }
                    }
                }
            }
            // The base handler runs for every event, whatever the pill branch did.
            base.OnModifierEvent(sender, modifierEventArgs);
        }

        #endregion internal methods

        #region IPillSlot

        /// <summary>
        /// The three icons show the slot as selected, unselected or disabled.
        /// </summary>
        public Bitmap IconSatisfied
        {
            get { return CmdUiUtils.Select_Termination_Selected; }
        }

        public Bitmap IconUnSatisfied
        {
            get { return CmdUiUtils.Select_Termination_Unselected; }
        }

        public Bitmap IconDisabled
        {
            get { return CmdUiUtils.Select_Termination_Disabled; }
        }

        public bool Satisfied
        {
            get { return mSelectionSatisfied; }
        }

        /// <summary>
        /// The slot holds at most one snapped selection.
        /// </summary>
        public bool MultiSelection
        {
            get { return false; }
        }

        public bool PerformingSelection
        {
            get { return false; }
        }

        public PillSlotType SlotPriority
        {
            get { return PillSlotType.OverlayState; }
        }


        /// <summary>
        /// Reports the state's own activation, so pill and state share a single active flag.
        /// </summary>
        public bool IsSlotActive
        {
            get { return Active; }
        }

        public void ActivateSlot()
        {
            // There's a corresponding real glyph that takes care of all the visual changes, so
            // let it know that this glyph is being activated
            if (!Active)
            {
                // Passes resuming as true; Activate also clears any selection this slot held.
                Activate(true);
            }
        }

        /// <summary>
        /// Left empty on purpose; deactivation goes through Deactivate.
        /// </summary>
        public void DeactivateSlot()
        {
            // activate/deactivate state now handled in new Deactivate()/Activate() methods above
        }

        public void ActivatePrompt()
        {
            string newPrompt = CommandFrameworkRes.IDS_TERMINATION_TO_FACE;
            if (null != newPrompt && newPrompt.Length > 0)
            {
                FreewayHUDCmdInteractor freewayHUDInteractor = mFwInteractor as FreewayHUDCmdInteractor;
                if (null != freewayHUDInteractor && null != freewayHUDInteractor.HUDController)
                {
                    // The prompt showing now is cached before it is replaced, so DeactivatePrompt
                    // can restore it.
                    mCachedPrompt = freewayHUDInteractor.HUDController.PromptText;
                    if (freewayHUDInteractor.HUDController.PromptText != newPrompt)
                    {
                        // The HUD and the status bar change only when the prompt really differs.
                        freewayHUDInteractor.HUDController.PromptText = newPrompt;
                        mApplication.StatusBarText = newPrompt;
                    }
                }
            }
        }

        public void DeactivatePrompt()
        {
            string newPrompt = string.Empty;
            // If nothing was cached, the prompt is cleared rather than restored.
            if (null != mCachedPrompt && mCachedPrompt.Length > 0) // go to previous prompt when current one is deactivated
            {
                newPrompt = mCachedPrompt;
            }
            FreewayHUDCmdInteractor freewayHUDInteractor = mFwInteractor as FreewayHUDCmdInteractor;
            if (null != freewayHUDInteractor && null != freewayHUDInteractor.HUDController && freewayHUDInteractor.HUDController.PromptText != newPrompt)
            {
                freewayHUDInteractor.HUDController.PromptText = newPrompt;
                mApplication.StatusBarText = newPrompt;
            }
        }

        public void Highlight()
        {
            // The pathed object and its underlying object must both exist before it goes into the
            // document highlight set.
            if (null != mSnappedSelection && null != mSnappedSelection.PathedObject && null != mSnappedSelection.PathedObject.Object)
            {
                CmdInteractor.Application.ActiveDocument.HighlightSet.Add(mSnappedSelection.PathedObject);
            }
        }

        public void UnHighlight()
        {
            if (null != mSnappedSelection && null != mSnappedSelection.PathedObject && null != mSnappedSelection.PathedObject.Object)
            {
                // Checks the same conditions as Highlight, so only an object Highlight could have
                // added gets removed.
                CmdInteractor.Application.ActiveDocument.HighlightSet.Remove(mSnappedSelection.PathedObject);
            }
        }

        public bool Contains(PathedObject po)
        {
            bool retVal = false;
            // Matches only the single recorded selection, compared with ==; with no selection the
            // answer is false.
            if (null != mSnappedSelection && null != mSnappedSelection.PathedObject && mSnappedSelection.PathedObject == po)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// The pill may always hide this slot.
        /// </summary>
        public bool PermitPillHide
        {
            get { return true; }
        }

        #endregion IPillSlot

    }
}
