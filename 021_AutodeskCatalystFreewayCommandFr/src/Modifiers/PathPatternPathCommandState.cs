/*
 * Keeps a distance value in step between a point-on-path modifier and a numeric spinner on the
 * command's ribbon. Path events from the modifier copy its display value into mDistValue, except
 * while mbUpdatingFromRibbon marks a change that came from the spinner. Spinner edits go the other
 * way: the value is checked, pushed to the modifier as a grab length, graphics are updated and a
 * PathChanged event is fired. CreateRibbonUIRepresentation inserts the page group and spinner
 * while the state is active and removes them when it is not, caching the spinner in mRibbonSpinner
 * for reuse. Subclasses set the spinner's step and bounds through the virtual limit methods.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Freeway = Autodesk.Catalyst.Freeway;
using Fwk = Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class PathPatternPathCommandState : PathbuilderCommandState, IImplementsRibbonUIRepresentation
    {
        /// <summary>
        /// The single value shared by the spinner and the modifier; both directions of update read
        /// and write it.
        /// </summary>
        protected Double mDistValue;

        protected Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner mRibbonSpinner;
        protected String mControlGroupName;
        protected Autodesk.Catalyst.Components.Framework.Objects.UnitType mUnitType = Autodesk.Catalyst.Components.Framework.Objects.UnitType.LINEAR;
        /// <summary>
        /// When true, negative spinner entries are rejected, and the spinner minimum becomes 0
        /// unless a lower limit is supplied.
        /// </summary>
        protected Boolean mPositiveValuesOnly = true;
        /// <summary>
        /// Is set to true when changing the value from the ribbon control, so as not to be treated as a path event.
        /// </summary>
        protected bool mbUpdatingFromRibbon = false;
        /// <summary>
        /// Spinner label text; its length also widens the spinner when the ribbon representation is
        /// built.
        /// </summary>
        protected string mSpinnerCntrlText = null;


        public PathPatternPathCommandState(Fwk.Application app,
            FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        public Boolean PositiveValuesOnly
        {
            get { return mPositiveValuesOnly; }
            set { mPositiveValuesOnly = value; }
        }

        public Double DisplayValue
        {
            get
            {
                return mDistValue;
            }

            set
            {
                mDistValue = value;
            }
        }

        #region Override methods for child classes to handle Ribbon spinner control value type and limits.
        /// <summary>
        /// Returning true makes the out value the spinner Maximum, so by default the spinner tops
        /// out at 1.0.
        /// </summary>
        protected virtual bool GetUpperValueLimit(out double val)
        {
            val = 1.0;          // [0.0, 1.0] are the default bounds 
            return true;
        }

        /// <summary>
        /// Step applied to the spinner's Change property on each build.
        /// </summary>
        protected virtual Double GetDeltaChangeValue()
        {
            return 0.1;
        }

        /// <summary>
        /// Returning false means no lower limit is applied, so with PositiveValuesOnly the minimum
        /// falls back to 0.0.
        /// </summary>
        protected virtual bool GetLowerValueLimit(out double val)
        {
            val = 0.0; // child classes may override this.
            return false;
        }


        internal virtual bool SupportsReanchoring { get { return false; } }

        #endregion

        #region Command state UI update methods

        /// <summary>
        /// Event handler for Modifier Events.
        /// </summary>
        public override void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {
            PointOnPathModifierEventArgs pedaller = modifierEventArgs as PointOnPathModifierEventArgs;
            switch (pedaller.mArgContext)
            {
                case PointOnPathModifierEventArgs.ArgContext.PathChanging:
                case PointOnPathModifierEventArgs.ArgContext.PathChangeEnd:
                    {
                        // Skipped while the ribbon handler is pushing its own value, so the
                        // modifier's display value cannot overwrite the number just entered.
                        if (!mbUpdatingFromRibbon)
                        {
                            mDistValue = mPointOnPathModifier.GetDisplayValue();
                        }
                        break;
                    }
            }
            // The base handler runs for every event context, including those not handled above.
            base.OnModifierEvent(sender, modifierEventArgs);
        }

        public void FreewayRibbonControlSpinner_OnSpinnerValueUpdated(
            Object logicalRibbonControlSpinner)
        {
            Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner spinnerControl =
                (logicalRibbonControlSpinner as Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner);

            // During a preview rollback the entered value is discarded and the spinner is reset to
            // mDistValue.
            if (mFwInteractor.CurrentSelChangeAllowMode ==
                FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                UpdateRibbonControl();
                return;
            }
            Double displayValue = (Double)spinnerControl.Value;
            // An unchanged value does nothing, so no modifier update or event follows.
            if (displayValue != mDistValue)
            {
                if (mPositiveValuesOnly)
                {
                    // A negative entry such as -2.5, with PositiveValuesOnly set, snaps the
                    // spinner back to the stored value and changes nothing else.
                    if (displayValue < 0)
                    {
                        UpdateRibbonControl();
                        return;
                    }
                }
                // The flag stays set across SetGrabLength, graphics update and event firing, so
                // path events raised in between keep the spinner's value.
                mbUpdatingFromRibbon = true;
                if (mPointOnPathModifier != null)
                {
                    mDistValue = displayValue;
                    mPointOnPathModifier.SetGrabLength(mDistValue);
                    mPointOnPathModifier.SetModifierActive();
                }
                else
                {
                    // Without a modifier the value is only stored, and it is applied to the
                    // spinner on the next ribbon build.
                    mDistValue = displayValue;
                }
                // Runs only when a modifier is set, as it needs mPointOnPathModifier to be non-null.
                if (mPointOnPathModifier != null)
                {
                    mPointOnPathModifier.UpdateGraphics();
                
                    // The PathChanged event carries the modifier's output curves and current
                    // position to command-state listeners.
                    FireCommandStateEvent(new PathBuilderCmdStateEventArgs(
                        PathBuilderCmdStateEventArgs.CmdEventContext.PathChanged,
                        mPointOnPathModifier.OutPutCurves, mPointOnPathModifier.CurrentPosition));
                }

                mbUpdatingFromRibbon = false;
            }
        }

        /// <summary>
        /// Update the state of the command's ribbon control.  When the state becomes active,
        /// defined controls are inserted into the document's ribbon.  When the state becomes
        /// inactive, the controls are removed.
        /// </summary>
        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions,
                RibbonPage ribbonPage)
        {
            // If the PageGroup doesn't already exist, need to create it.
            Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup ribbonPageGroup = null;
            // The group is found by the command's identifier joined to the group name with a dot,
            // for example "Cmd" and "Distance" give "Cmd.Distance".
            String qualifiedUniqueIdStr = this.CmdInteractor.Command.UniqueIdentifier + "." + this.mControlGroupName;   

            foreach (RibbonPageGroup rg in ribbonPage.Groups)
            {
                if (rg.UniqueIdentifier == qualifiedUniqueIdStr)
                {
                    ribbonPageGroup = rg;
                    break;
                }
            }      

            if (ribbonPageGroup == null)
            {
                // An inactive state with no existing group has nothing to remove, so it returns
                // without creating one.
                if (!Active)
                {
                    return;
                }

                ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup (qualifiedUniqueIdStr);
                ribbonPageGroup.Text = this.mControlGroupName;

                //
                //  NOTE: Because the UI Definition is extended using ribbonPage.Groups.Add(rpg) API taking a UI
                //  element argument, we use the page group ribbonPageGroup.Order to specify sort position of 
                //  our group among the groups defined within the interaction command template.  To avoid duplicate
                //  labels for a given order position we uniqueify the UIA identifier stings by prepending the UIA 
                //  identifier of the template to which our group belongs.
                //
                int rpgIndex = CmdInteractor.GetRibbonPageGroupIndex(this.mControlGroupName);
                // The same index is both the sort order and the insertion point; an index past the
                // end appends, so index 3 on a page with 2 groups lands at position 2.
                ribbonPageGroup.Order = (uint)rpgIndex;

                if (ribbonPage.Groups.Count <= rpgIndex)
                {
                    ribbonPage.Groups.Add(ribbonPageGroup);
                }
                else
                {
                    ribbonPage.Groups.Insert(rpgIndex, ribbonPageGroup);
                }   
            }

            // Check to see if the Spinner already exists within the PageGroup.
            Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner spinnerControl = null;
            // The spinner is found by the command identifier, ".Real." and this state's
            // identifier, so each state owns one spinner in the group.
            String spinnerCntrlUiaIdStr = mFwInteractor.Command.UniqueIdentifier + ".Real." + this.UniqueIdentifier;

            foreach (RibbonControl c in ribbonPageGroup.Controls)
            {
                if (c.UniqueIdentifier == spinnerCntrlUiaIdStr)
                {
                    spinnerControl = c as Autodesk.Catalyst.Components.Controls.Objects.FreewayRibbonControlSpinner;
                    break;
                }
            }

            if (!Active)
            {
                if (spinnerControl != null)
                {
                    // On deactivation the spinner is removed, then any separator left in first
                    // place, and finally the group itself once it has no controls.
                    ribbonPageGroup.Controls.Remove(spinnerControl);
                    if (ribbonPageGroup.Controls.Count > 0)
                    {
                        if (ribbonPageGroup.Controls[0] is RibbonControlSeperator)
                        {
                            ribbonPageGroup.Controls.Remove(ribbonPageGroup.Controls[0]);
                        }
                    }
                    if (ribbonPageGroup.Controls.Count == 0)
                    {
                        ribbonPage.Groups.Remove(ribbonPageGroup);
                    }
                }
                return;
            }

            if (spinnerControl == null)
            {
                // The cached spinner is reused, so the value-updated handler is attached only
                // once, when the spinner is first created.
                if (mRibbonSpinner != null)
                {
                    spinnerControl = mRibbonSpinner;
                }
                else
                {
                    spinnerControl = new FreewayRibbonControlSpinner(
                        spinnerCntrlUiaIdStr, mApplication, mUnitType);
                    spinnerControl.OnSpinnerValueUpdated +=
                    new FreewayRibbonControlSpinner.FreewayRibbonControlSpinnerEventHandler
                        (FreewayRibbonControlSpinner_OnSpinnerValueUpdated);
                }

                // As for the group, an index past the current control count appends instead of
                // inserting.
                int spinnerIndex =
                    CmdInteractor.GetCommandStateIndexWithinRibbonGroup(mControlGroupName, this);
                if (ribbonPageGroup.Controls.Count <= spinnerIndex)
                {
                    ribbonPageGroup.Controls.Add(spinnerControl);
                }
                else
                {
                    ribbonPageGroup.Controls.Insert(spinnerIndex, spinnerControl);
                }
            }

            spinnerControl.Change = GetDeltaChangeValue();
            spinnerControl.Value = (Double)mDistValue;
            // Width is 125 for angles and 120 otherwise, plus one per label character; for
            // example, an 8-character label on a linear value gives 128.
            spinnerControl.Width =
                mUnitType == Fwk.UnitType.ANGLE ? 125 : 120;
            if (mSpinnerCntrlText != null && mSpinnerCntrlText.Length > 0)
            {
                spinnerControl.Width += (double)Math.Ceiling((double)mSpinnerCntrlText.Length);
            }

            spinnerControl.IsEditable = true;
            {
                double limitVal = 0.0;  // for GetUpperValueLimit(), GetLowerValueLimit()

                // A lower limit from GetLowerValueLimit overrides the 0.0 minimum, which applies
                // only when PositiveValuesOnly is set and no limit is given.
                if (mPositiveValuesOnly && GetLowerValueLimit(out limitVal) == false)
                {
                    spinnerControl.Minimum = 0.0;       // positive values only unless a lower value limit is presented
                }

                if (GetLowerValueLimit(out limitVal))
                {
                    spinnerControl.Minimum = limitVal;
                }

                // With the default overrides the spinner range is [0.0, 1.0].
                if (GetUpperValueLimit(out limitVal))
                {
                    spinnerControl.Maximum = limitVal;    // returned 1.0 unless overridden
                }

                spinnerControl.Text = mSpinnerCntrlText;
                spinnerControl.ShowText = true;
                spinnerControl.Enabled = true;
                // Cached so later builds, ControlText and UpdateRibbonControl act on the same
                // spinner instance.
                mRibbonSpinner = spinnerControl;
            }
        }

        public System.Drawing.Icon ControlIcon
        {
            // The setter ignores the icon it is given.
            set
            {
            }
        }

        public String ControlText
        {
            set
            {
                // Stored text reaches the live spinner at once, but the width only changes on the
                // next CreateRibbonUIRepresentation.
                mSpinnerCntrlText = value;
                if (this.mRibbonSpinner != null)
                {
                    this.mRibbonSpinner.Text = mSpinnerCntrlText;
                }
            }
        }

        public void UpdateRibbonControl()
        {
            // Does nothing before the spinner has been created by CreateRibbonUIRepresentation.
            if (mRibbonSpinner != null)
            {
                mRibbonSpinner.Value = (Double)mDistValue;
            }
        }

        /// <summary>
        /// The name of the ribbon page group in which the appropriate RibbonControls will be inserted.
        /// Page groups are created and cached automatically.
        /// </summary>
        public String ControlRibbonGroupName
        {
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }

        #endregion // Command state UI update methods
    }
}
