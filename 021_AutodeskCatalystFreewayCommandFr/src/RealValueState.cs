using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Base class for states requiring a numerical input value.
    /// Supports optional data input of stringified values using a ribbon edit control.
    /// </summary>
    public abstract class RealValueState : FreewayCommandState, IImplementsRibbonUIRepresentation, IInvokesModifier
    {
        /// <summary>
        /// A modifier to actively adjust the distance
        /// </summary>
        protected DistanceModifier mDistanceModifier = null;

        /// <summary>
        /// The distance as input by the ribbon edit control or from the modifier
        /// </summary>
        protected double mDistValue = 0.0;

        /// <summary>
        /// The text describing this value as a spinner control in the ribbon
        /// </summary>
        protected string mSpinnerCntrlText = null;

        /// <summary>
        /// The ribbon spinner UI control
        /// </summary>
        protected FreewayRibbonControlSpinner mRibbonSpinner = null;

        /// <summary>
        /// The ribbon group this ribbon control will belong to
        /// </summary>
        protected string mControlGroupName = null;

        /// <summary>
        /// Neither limit flag is read or written within this class.
        /// </summary>
        protected bool upperLimitSet;

        protected bool lowerLimitSet;

        /// <summary>
        /// Positive values only
        /// </summary>
        protected bool mPositiveValuesOnly = true;

        /// <summary>
        /// Whether to reset value to zero on instance deactivation
        /// </summary>
        bool mbResetValueOnDeactivation = true;

        /// <summary>
        /// The measurement unit type holding this instance's input distance value
        /// </summary>
        protected UnitType mUnitType = UnitType.Real;

        /// <summary>
        /// Whether the ribbon spinner should be shown.
        /// </summary>
        bool mShowRibbon = true;

        /// <summary>
        /// Whether the state was active when it was temporarily deactivated
        /// </summary>
        bool mbSuspendedWhileActive = false;

        /// <summary>
        /// Derived classes create the correct kind of distance modifier for their
        /// required inputs.
        /// </summary>
        protected abstract DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier);

        /// <summary>
        /// Constructor
        /// </summary>
        public RealValueState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        /// <summary>
        /// The unit type also picks the spinner width and is passed to the spinner when it is
        /// created.
        /// </summary>
        public UnitType GetUnitType()
        {
            return mUnitType;
        }

        public bool ShowRibbon
        {
            set
            {
                mShowRibbon = value;
            }
        }

        /// <summary>
        /// Get/Set the value
        /// </summary>
        public double Value
        {
            get
            {
                // While a modifier exists its distance wins over the stored value, so a value set
                // through this property can be overridden by the next read.
                if (mDistanceModifier != null)
                {
                    return mDistanceModifier.Distance;
                }
                else
                {
                    return mDistValue;
                }
            }
            set
            {
                // Setting the value does not reach an existing modifier; only the spinner is
                // refreshed.
                mDistValue = value;
                if (mRibbonSpinner != null)
                {
                    UpdateRibbonControl();
                }
            }
        }

        /// <summary>
        /// Controls whether the distance value can be set to negative values
        /// </summary>
        public bool PositiveValuesOnly
        {
            set
            {
                mPositiveValuesOnly = value;
            }
            get
            {
                return mPositiveValuesOnly;
            }
        }

        public bool ResetValueOnDeactivation
        {
            get
            {
                return mbResetValueOnDeactivation;
            }
            set
            {
                mbResetValueOnDeactivation = value;
            }
        }

        /// <summary>
        /// Ends the modifier for this state
        /// </summary>
        protected void EndModifier()
        {
            // The modifier is disabled, removed from the document and unhooked before the
            // reference is dropped, so a late event cannot reach this state.
            if (mDistanceModifier != null)
            {
                mDistanceModifier.Enabled = false;
                mFwInteractor.Document.Modifiers.Remove(mDistanceModifier);
                mDistanceModifier.OnModifierEvent -= OnModifierEvent;
                mDistanceModifier = null;
            }
        }

        /// <summary>
        /// Suspend the modifier for this state
        /// </summary>
        void SuspendModifier()
        {
            if (null != mDistanceModifier)
            {
                mDistanceModifier.Enabled = false;
                // Only disables and notifies the modifier; it stays registered with the document
                // so ResumeModifier can bring it back.
                mDistanceModifier.OnSuspend(true);
            }
        }

        /// <summary>
        /// Resume the modifier for this state
        /// </summary>
        void ResumeModifier()
        {
            if (null != mDistanceModifier)
            {
                mDistanceModifier.Enabled = true;
                mDistanceModifier.OnResume();
                // Graphics are redrawn on resume because they may be stale after suspension.
                mDistanceModifier.UpdateGraphics();
            }
        }

        /// <summary>
        /// Activates the component results, if any, without modifier.
        /// </summary>
        public void ActivateStateWithoutModifier(bool updateRibbon)
        {
            // The updateRibbon argument is not used; activation always goes through the
            // non-resuming path.
            Activate(false);
        }

        /// <summary>
        /// Query for an upper limit on the distance value. 
        /// Default implementation returns no-limit value.
        /// </summary>
        /// <param name="val">Return argument assigned only if specific upper limit value can be acquired.</param>
        /// <returns>Whether limit for val was acquired.</returns>
        protected virtual bool GetUpperValueLimit(out double val)
        {
            val = 0.0;
            return false;
        }

        /// <summary>
        /// Query for delta incremental value used in ribbon spinner.
        /// Default implementation returns stock value.
        /// </summary>
        /// <returns>The delta ribbon spinner change value.</returns>
        protected virtual double GetDeltaChangeValue()
        {
            // The step of 0.1 is in the spinner's units; derived states override it.
            return 0.1;
        }

        /// <summary>
        /// Query for a lower limit on the distance value. 
        /// Default implementation returns no-limit value.
        /// </summary>
        /// <param name="val">Return argument assigned only if lower limit can be acquired.</param>
        /// <returns>Whether limit for val was acquired</returns>
        protected virtual bool GetLowerValueLimit(out double val)
        {
            val = 0.0;
            return false;
        }

        /// <summary>
        /// Handles a value typed or spun in the ribbon; rejected values are undone by rewriting the
        /// spinner from the stored value.
        /// </summary>
        public void FreewayRibbonControlSpinner_OnSpinnerValueUpdated(object logicalRibbonControlSpinner)
        {
            FreewayRibbonControlSpinner currRibbonControlSpinner = logicalRibbonControlSpinner as FreewayRibbonControlSpinner;
            // During a preview rollback user edits are discarded and the spinner shows the stored
            // value again.
            if (mFwInteractor.CurrentSelChangeAllowMode == FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                UpdateRibbonControl();
                return;
            }
            double val = (double)currRibbonControlSpinner.Value;
            // An unchanged value fires no event, so redundant spinner updates do not start a
            // preview.
            if (val != mDistValue)
            {
                if (mDistanceModifier != null)
                {
                    double correctedValue = val;
                    // The modifier may map the entered value onto its reanchored meaning; the
                    // corrected value is what gets stored and checked.
                    mDistanceModifier.QueryForReachoredCorrectedValue(val, out correctedValue);
                    if (correctedValue != mDistValue)
                    {
                        // The sign check uses the corrected value, so an entry of -2 that corrects
                        // to 2 is accepted.
                        if (mPositiveValuesOnly && correctedValue < 0.0)
                        {
                            UpdateRibbonControl();
                            return;
                        }
                        mDistValue = correctedValue;
                        mDistanceModifier.Distance = mDistValue;
                        mDistanceModifier.SetModifierActive();
                    }
                    else
                    {
                        // A value that corrects to the current distance ends here without firing
                        // Completed.
                        return;
                    }
                }
                else
                {   // update state without modifier
                    if (mPositiveValuesOnly && val < 0.0)
                    {
                        UpdateRibbonControl();
                        return;
                    }
                    mDistValue = val;
                }
                // Fired once for both paths, after the value and any modifier are updated.
                FireCommandStateEvent(new DistanceCommandStateEventArgs(DistanceCommandStateEventArgs.DistanceModificationState.Completed, mDistValue, null));
            }
        }

        /// <summary>
        /// Finds or creates this state's ribbon group and spinner when active, and removes the
        /// spinner (and an emptied group) when inactive.
        /// </summary>
        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            if (mShowRibbon == false)
            {
                return;
            }

            RibbonPageGroup pageGroup = null;
            string idPageGroup = CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;
            foreach (RibbonPageGroup curPageGroup in ribbonPage.Groups)
            {
                if (curPageGroup.UniqueIdentifier == idPageGroup)
                {
                    pageGroup = curPageGroup;
                    break;
                }
            }
            if (pageGroup == null)
            {
                // An inactive state with no existing group has nothing to remove, so no empty
                // group is created.
                if (false == Active)
                {
                    return;
                }
                pageGroup = controlDefinitions.CreateRibbonPageGroup(idPageGroup);
                pageGroup.Text = mControlGroupName;
                int idx = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                pageGroup.Order = (uint)idx;
                // An index past the end appends instead of inserting, which would throw.
                if (ribbonPage.Groups.Count <= idx) // Just append to the group if there isn't an entry index
                {
                    ribbonPage.Groups.Add(pageGroup);
                }
                else
                {
                    ribbonPage.Groups.Insert(idx, pageGroup);
                }
            }
            FreewayRibbonControlSpinner ribbonCntrl = null;
            // The id combines command id, ".Real." and this state's id so each state finds its own
            // spinner again on rebuild.
            string ribbonCntrlId = mFwInteractor.Command.UniqueIdentifier + ".Real." + UniqueIdentifier;
            foreach (RibbonControl curCntrl in pageGroup.Controls)
            {
                if (curCntrl.UniqueIdentifier == ribbonCntrlId)
                {
                    ribbonCntrl = curCntrl as FreewayRibbonControlSpinner;
                    break;
                }
            }

            if (Active == false)
            {
                if (null != ribbonCntrl)
                {
                    pageGroup.Controls.Remove(ribbonCntrl);
                    // Only a separator left at position 0 is removed.
                    if (pageGroup.Controls.Count > 0 && pageGroup.Controls[0] as RibbonControlSeperator != null) // remove any spurious ribbon separator if any 
                    {
                        pageGroup.Controls.Remove(pageGroup.Controls[0]);
                    }
                    if (pageGroup.Controls.Count == 0) // a group should not appear if there are no controls in it
                    {
                        ribbonPage.Groups.Remove(pageGroup);
                    }
                }
                return;
            }

            // A previously made spinner is reused so its OnSpinnerValueUpdated handler is not
            // subscribed twice.
            if (ribbonCntrl == null)
            {
                if (mRibbonSpinner != null)
                {
                    ribbonCntrl = mRibbonSpinner;
                }
                else
                {
                    ribbonCntrl = new FreewayRibbonControlSpinner(ribbonCntrlId, mApplication, mUnitType);
                    ribbonCntrl.OnSpinnerValueUpdated += FreewayRibbonControlSpinner_OnSpinnerValueUpdated;
                }
                int index = CmdInteractor.GetCommandStateIndexWithinRibbonGroup(mControlGroupName, this);
                if (pageGroup.Controls.Count <= index)
                {
                    pageGroup.Controls.Add(ribbonCntrl);
                }
                else
                {
                    pageGroup.Controls.Insert(index, ribbonCntrl);
                }
            }
            ribbonCntrl.Change = GetDeltaChangeValue();
            ribbonCntrl.Value = mDistValue;
            // Angular spinners are 5 wider than the 120 used for other units.
            ribbonCntrl.Width = (mUnitType == UnitType.Angular) ? 125 : 120;
            if (null != mSpinnerCntrlText && (mSpinnerCntrlText.Length > 0))
            {
                // Adjust the width by precisely the length of mSpinnerCntrlText, rounded up.
                ribbonCntrl.Width += System.Math.Ceiling((double)mSpinnerCntrlText.Length);
            }
            ribbonCntrl.IsEditable = true;
            double limit = 0.0;
            // A reanchoring modifier can map any entry, so no minimum is imposed on the spinner.
            if (mDistanceModifier != null && mDistanceModifier.SupportsReanchoring)
            {
                ribbonCntrl.Minimum = double.MinValue;
            }
            else
            {
                // Positive-only sets a minimum of 0 unless an explicit lower limit exists, which
                // is applied next instead.
                if (mPositiveValuesOnly && GetLowerValueLimit(out limit) == false)
                {
                    ribbonCntrl.Minimum = 0.0;
                }
                if (GetLowerValueLimit(out limit))
                {
                    ribbonCntrl.Minimum = limit;
                }
            }
            if (GetUpperValueLimit(out limit))
            {
                ribbonCntrl.Maximum = limit;
            }
            ribbonCntrl.Text = mSpinnerCntrlText;
            ribbonCntrl.ShowText = true;
            ribbonCntrl.Enabled = true;
            // Kept so later value, text and enable updates reach the control.
            mRibbonSpinner = ribbonCntrl;
        }

        public Icon ControlIcon
        {
            set
            {
            }
        }
        public string ControlText
        {
            set
            {
                mSpinnerCntrlText = value;
                if (mRibbonSpinner != null)
                {
                    mRibbonSpinner.Text = mSpinnerCntrlText;
                }
            }
        }

        /// <summary>
        /// Public access for updating spinner control with current distance value.
        /// </summary>
        public void UpdateRibbonControl()
        {
            if (null != mRibbonSpinner)
            {
                // Shows the modifier's reanchored view of the stored distance rather than the raw
                // value.
                double displayValue = mDistValue;
                if (null != mDistanceModifier) // update value with post-reanchored distance.
                {
                    mDistanceModifier.QueryForDimensionReanchoredValue(mDistValue, out displayValue);
                }
                // Values within 1e-6 of zero show as 0, so 3e-9 does not appear as a tiny or
                // negative number.
                if (System.Math.Abs(displayValue) < 0.000001)
                {
                    displayValue = 0.0;
                }
                mRibbonSpinner.Value = displayValue;
            }

        }

        public string ControlRibbonGroupName
        {
            set
            {
                mControlGroupName = value;
            }
            get
            {
                return mControlGroupName;
            }
        }

        /// <summary>
        /// Syncs the stored value from the dragging modifier and forwards progress and completion
        /// as command-state events.
        /// </summary>
        public virtual void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            DistanceModifier modifier = sender as DistanceModifier;
            DistanceModifierEvents modifierEvents = modifierEventArgs as DistanceModifierEvents;
            if (modifierEvents != null)
            {
                if (modifierEvents.mContext == DistanceModifierEvents.ArgContext.ModifierActived)
                {
                    // ModifierActived is fired with the value before it is refreshed from the
                    // modifier, and is marked not to trigger a preview.
                    var cmdArgs = new DistanceCommandStateEventArgs(DistanceCommandStateEventArgs.DistanceModificationState.ModifierActived, mDistValue, modifierEventArgs.mSnappedSelection);
                    cmdArgs.eventTriggersPreview = false;
                    FireCommandStateEvent(cmdArgs);
                }
                // Taken for every distance event before the switch, so both branches report the
                // modifier's current distance.
                mDistValue = modifier.Distance;
                switch (modifierEvents.mContext)
                {
                    case DistanceModifierEvents.ArgContext.DistanceChanging:
                        UpdateRibbonControl();
                        FireCommandStateEvent(new DistanceCommandStateEventArgs(DistanceCommandStateEventArgs.DistanceModificationState.Modifiying, mDistValue, modifierEvents.mSnappedSelection));
                        break;
                    case DistanceModifierEvents.ArgContext.DistanceChangeEnd:
                        UpdateRibbonControl();
                        FireCommandStateEvent(new DistanceCommandStateEventArgs(DistanceCommandStateEventArgs.DistanceModificationState.Completed, mDistValue, modifierEvents.mSnappedSelection));
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The selection is always retained when a modifier drag ends
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Since the values of the edit controls in the ribbon bar need to be derivable
        /// from the distance value a DistanceModifier must be created and provided with the
        /// data it needs to interpret the distance values.
        /// </summary>
        public virtual void SetDataForModifier(DataForModifier dataForModifier)
        {
            // A null argument skips the modifier setup but still refreshes the spinner and
            // activates the state.
            if (dataForModifier != null)
            {
                // The sign rule is copied into the data before the modifier is created or updated,
                // so both see it.
                dataForModifier.mPositiveValuesOnly = mPositiveValuesOnly;
                if (mDistanceModifier == null)
                {
                    FreewayDocument d = null;
                    // If the document is not a FreewayDocument, ModifierCreator receives null.
                    if (mFwInteractor.Document is FreewayDocument)
                        d = mFwInteractor.Document as FreewayDocument;
                    mDistanceModifier = ModifierCreator(d, dataForModifier);
                    // OnModifierEvent is subscribed exactly once, when the modifier is first
                    // created; EndModifier removes it.
                    mDistanceModifier.OnModifierEvent += OnModifierEvent;
                    mDistanceModifier.Enabled = true;
                    mFwInteractor.Document.Modifiers.Add(mDistanceModifier);
                }
                else
                {
                    mDistanceModifier.SetModiferData(dataForModifier);
                }
                if (mDistanceModifier != null)
                {
                    mDistValue = mDistanceModifier.Distance;
                }
                else // no launch data supplied - assume zero distance
                {
                    mDistValue = 0.0;
                }
            }

            UpdateRibbonControl();
            // Supplying modifier data activates an inactive state.
            if (mActive == false)
            {
                base.Activate(false);
            }
        }

        /// <summary>
        /// Forces a specific modifier component's modifier to set its
        /// isActive() to true for the state. Await Distance value until
        /// after activation.
        /// </summary>
        public void ActivateModifierComponent(string modCompId)
        {
            if (null != mDistanceModifier)
            {
                mDistanceModifier.ActivateModifierComponentByID(modCompId);
            }
        }

        /// <summary>
        /// Activate the state
        /// </summary>
        internal override void Activate(bool resuming)
        {
            // A resume only acts if the state was active when suspended; otherwise it stays
            // inactive.
            if (resuming)
            {
                if (!mbSuspendedWhileActive)
                {
                    return;
                }
                ResumeModifier();
            }
            if (null != mRibbonSpinner)
            {
                mRibbonSpinner.Enabled = true;
            }
            base.Activate(resuming);
        }

        /// <summary>
        /// Deactivate the state
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            // A temporary deactivation of an inactive state clears the suspended flag so the later
            // resume does nothing.
            if (mActive == false)
            {
                if (temporary)
                {
                    mbSuspendedWhileActive = false;
                    return;
                }
            }
            if (null != mRibbonSpinner)
            {
                mRibbonSpinner.Enabled = false;
            }
            base.Deactivate(temporary);
            // Temporary deactivation keeps the modifier and value for resuming; only a full
            // deactivation ends the modifier.
            if (temporary)
            {
                mbSuspendedWhileActive = true;
                SuspendModifier();
                return;
            }
            EndModifier();
            // The value is reset after EndModifier, so Value then reads 0 when reset is enabled.
            if (ResetValueOnDeactivation)
            {
                mDistValue = 0.0;
            }
        }

    }
}
