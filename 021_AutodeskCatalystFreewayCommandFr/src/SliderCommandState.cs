/*
 * Ribbon slider backing a command state. Settings (range, step, value, text, enabled) are kept in
 * fields. CreateRibbonUIRepresentation finds or creates the ribbon group and slider and applies
 * them, and UpdateRibbonControl pushes the enabled flag and value to it. OnValueChanged records
 * each user change and reports it as a SliderCommandStateEventArgs. Set Minimum and Maximum before
 * Step, since tick positions are computed in the Step setter and the slider's range is copied only
 * when the slider is first created.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using System.Collections.Generic;
using Autodesk.Catalyst.Freeway.Properties;
using System.Drawing;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// The SliderCommandState class
    /// </summary>
    public class SliderCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation, IRibbonControlSliderHandler
    {
        /// <summary>
        /// The group name is the group's display text and also part of both the group and slider
        /// identifiers, so changing it after creation makes the next lookup miss the existing
        /// controls.
        /// </summary>
        private string mGroupName = Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties.Resources.IDS_NAME_TEXT;
        /// <summary>
        /// Null until the slider is created here or handed over through Advise; UnAdvise clears it
        /// again.
        /// </summary>
        private RibbonControlSlider mSlider = null;
        private bool mEnabled = true;
        private string mSliderText = "";
        private double mMaximum = 1.0;
        private double mMinimum = 0;
        private double mValue = 0.5;
        private double mStep = 0.1;
        private Icon mControlIcon = FreewayResource.IconSelect;
        /// <summary>
        /// Built only by the Step setter; tick values run from mMinimum upward in mStep increments.
        /// </summary>
        private List<double> mTicks;
        /// <summary>
        /// When false, CreateRibbonUIRepresentation adds nothing to the ribbon.
        /// </summary>
        private bool mShowRibbon = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="app"></param>
        public SliderCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            mActive = true;
        }

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.CreateRibbonUIRepresentation
        /// </summary>
        /// <param name="controlDefinitions"></param>
        /// <param name="ribbonPage"></param>
        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            if (mShowRibbon == false)
                return;

            // Group lookup is by unique identifier, so repeated calls for the same command reuse
            // one group instead of adding duplicates.
            RibbonPageGroup cmdGroup = null;
            // check if the cmd group already exists
            string groupName = mFwInteractor.Command.UniqueIdentifier + "." + mGroupName;
            foreach (RibbonPageGroup rpg in ribbonPage.Groups)
            {
                if (rpg.UniqueIdentifier == groupName)
                {
                    cmdGroup = rpg;
                    break;
                }
            }
            // create new group
            if (cmdGroup == null)
            {
                cmdGroup = controlDefinitions.CreateRibbonPageGroup(groupName);
                cmdGroup.Text = mGroupName;
                // The index gives both the display order and the insertion slot. Example: with 3
                // groups and index 5, the group is appended at the end instead of inserted.
                int index = CmdInteractor.GetRibbonPageGroupIndex(mGroupName);
                cmdGroup.Order = (uint)index;
                if (ribbonPage.Groups.Count <= index)
                    ribbonPage.Groups.Add(cmdGroup);
                else
                    ribbonPage.Groups.Insert(index, cmdGroup);
            }

            RibbonControlSlider sl = null;
            // check if the slider already exists in the group
            string controlName = mFwInteractor.Command.UniqueIdentifier + "." + mGroupName.Replace(" ", "") + @"Slider";
            foreach (RibbonControl rc in cmdGroup.Controls)
            {
                if (rc.UniqueIdentifier == controlName)
                {
                    sl = rc as RibbonControlSlider;
                    break;
                }
            }
            // create new slider
            if (sl == null)
            {
                // A slider kept from an earlier call is reused and added to this group without
                // being rebuilt, so its range and ticks keep their first values.
                if (mSlider != null)
                    sl = mSlider;
                else
                {
                    sl = controlDefinitions.CreateRibbonControlSlider(controlName);
                    sl.Minimum = mMinimum;
                    sl.Maximum = mMaximum;
                    sl.TickPlacement = TickPlacement.Both;
                    // mTicks is only built by the Step setter, so the current step is applied here
                    // when Step was never set.
                    if (mTicks == null)
                        Step = mStep;
                    sl.Ticks = mTicks.ToArray();
                    sl.Handler = this;
                }
                sl.Text = mSliderText;
                cmdGroup.Controls.Add(sl);
            }
            // Stores the slider (found, reused or created) so later Enabled, Value and
            // OnValueChanged calls refer to it.
            mSlider = sl;
            // Pushes the stored enabled flag and value onto the slider, which covers changes made
            // before it existed.
            UpdateRibbonControl();
        }

        #region IImplementsRibbonUIRepresentation Members

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.ControlIcon
        /// </summary>
        public Icon ControlIcon
        {
            set { mControlIcon = value; }
        }

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.ControlText
        /// </summary>
        public string ControlText
        {
            get { return mSliderText; }
            set { mSliderText = value; }
        }

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.Enabled
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                // Before the slider exists, only the field changes; UpdateRibbonControl applies it
                // later.
                if (mSlider != null)
                    mSlider.Enabled = mEnabled;
            }
        }

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.ControlRibbonGroupName
        /// </summary>
        public string ControlRibbonGroupName
        {
            get { return mGroupName; }
            set { mGroupName = value; }
        }


        /// <summary>
        /// See IImplementsRibbonUIRepresentation.UpdateRibbonControl
        /// </summary>
        public void UpdateRibbonControl()
        {
           
            if (mSlider != null)
            {
                mSlider.Enabled = mEnabled;
                mSlider.Value = mValue;
            }
        }

        #endregion

        #region IRibbonControlSliderHandler Members

        /// <summary>
        /// See IRibbonControlSliderHandler.OnValueChanged
        /// </summary>
        /// <param name="logicRibbonControlSlider"></param>
        public void OnValueChanged(IRibbonControlSlider logicRibbonControlSlider)
        {
            // Changes from any other slider are ignored, including when mSlider is null and a
            // slider is passed in.
            if (logicRibbonControlSlider as RibbonControlSlider != mSlider) // if not OUR slider do NOT handle
                return;

            RibbonControlSlider rb = logicRibbonControlSlider as RibbonControlSlider;
            // Keeps mValue in step with the UI so the next UpdateRibbonControl does not move the
            // thumb back.
            mValue = rb.Value;
            // The value is narrowed to float for the event.
            FireCommandStateEvent(new SliderCommandStateEventArgs((float)rb.Value));
        }


        #endregion

        #region IControlHandler Members

        /// <summary>
        /// See IControlHandler.Advise
        /// </summary>
        /// <param name="control"></param>
        public void Advise(IControl control)
        {
            // The incoming control becomes the slider this state updates and answers to, and the
            // stored enabled flag is applied to it at once.
            mSlider = control as RibbonControlSlider;
            mSlider.Enabled = mEnabled;
        }

        /// <summary>
        /// See IControlHandler.UnAdvise
        /// </summary>
        /// <param name="control"></param>
        public void UnAdvise(IControl control)
        {
            // Detaches the slider so Enabled and UpdateRibbonControl stop writing to it and its
            // value events are no longer handled.
            mSlider = null;
        }

        /// <summary>
        /// See IControlHandler.OnPreCreate
        /// </summary>
        /// <param name="control"></param>
        public void OnPreCreate(IControl control)
        {
        }

        /// <summary>
        /// min..max the exact value limits.
        /// </summary>
        public double Minimum
        {
            set
            {
                // The slider's range is copied from these fields only when it is created, and the
                // ticks only when Step is set.
                mMinimum = value;
            }
        }

        /// <summary>
        /// min..max the exact value limits.
        /// </summary>
        public double Maximum
        {
            set
            {
                mMaximum = value;
            }
        }

        /// <summary>
        /// A floating-point value that contains the position of the SmallChange button's thumb.
        /// </summary>
        public double Value
        {
            get
            {
                // Reads the live slider, not mValue, so it reflects the latest thumb position.
                return mSlider.Value;
            }
            set
            {
                // Stored first so the value still reaches a slider that is created or advised
                // later.
                mValue = value;
                UpdateRibbonControl();
            }
        }

        /// <summary>
        /// The amount to adjust Value when the scroll thumb is moved a small distance
        /// </summary>
        public double Step
        {
            set
            {
                mStep = value;
                int segs = 10; // default
                if (mStep > 0)
                    segs = (int)((mMaximum - mMinimum) / mStep);
                if (mTicks != null)
                {
                    mTicks.Clear();
                    mTicks = null;
                }
                mTicks = new List<double>(segs);
                // The bound is inclusive, so segs + 1 ticks are produced, the first one at
                // mMinimum.
                for (int x = 0; x <= segs; x++)
                {
                    mTicks.Add((mStep * x) + mMinimum);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the slider value (as a float) to the listeners of the state's command-state events.
    /// </summary>
    public class SliderCommandStateEventArgs : CommandStateEventArgs
    {
        private float mValue;
        public float Value { get { return mValue; } }

        /// <param name="dValue"></param>
        public SliderCommandStateEventArgs(float dValue)
        {
            mValue = dValue;
        }
    }
}
