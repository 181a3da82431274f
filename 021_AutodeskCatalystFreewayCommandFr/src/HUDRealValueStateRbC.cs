using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Command state for one real number, shown both in a HUD edit field and a ribbon spinner;
    /// mValue is the stored copy that the two are synced from.
    /// </summary>
    public class HUDRealValueStateRbC : FreewayCommandState, IImplementsRibbonUIRepresentation
    {
        private bool mAllowReactivation;
        private UnitType mUnitType = UnitType.kAngle;
        private string mPrefixText = string.Empty;
        private HUDEditField mEditField = null;
        private Point3d mHUDPosition = Point3d.kOrigin;
        protected string mSpinnerCntrlText;
        protected FreewayRibbonControlSpinner mRibbonSpinner = null;
        protected string mControlGroupName;
        protected bool mPositiveValuesOnly;
        private double mValue;
        private int mXShift;
        private int mYShift;

        public HUDRealValueStateRbC(Application app, FreewayHUDCmdInteractor interactor)
            : base(app, interactor)
        {
        }
        /// <summary>
        /// Unit type of the value
        /// </summary>
        public UnitType UnitType
        {
            get { return mUnitType; }
            set
            {
                mUnitType = value;
                // The unit is pushed to this state's own edit field, when one exists.
                if (mEditField != null)
                    mEditField.UnitType = value;
                UpdateHUDEditField();
                if (mRibbonSpinner != null)
                    mRibbonSpinner.UnitType = value;
            }
        }

        public string HUDPrefixText
        {
            get
            {
                return mPrefixText;
            }
            set
            {
                mPrefixText = value;
            }
        }

        /// <summary>
        /// Location of the HUD edit field
        /// </summary>
        public Point3d HUDPosition
        {
            get { return mHUDPosition; }
            set
            {
                mHUDPosition = value;
                UpdateHUDEditField();
            }
        }

        // Lock the HUD Field to the current value
        public void LockHUD()
        {
            // attempting to lock after the HUD is gone does not make sense.
            if (HUDController != null)
                HUDController.UpdateLockValue();
        }
        public double Value
        {
            get
            {
                if (mEditField != null)
                {
                    Double value = 0.0;
                    if (mEditField.GetValue(out value))
                    {
                        return value;
                    }
                }
                // The edit field's parsed text wins over mValue; mValue is only returned when
                // there is no field or its text does not parse.
                return mValue;
            }
            set
            {
                mValue = value;
                UpdateHUDEditField();
                if (mRibbonSpinner != null)
                    UpdateRibbonControl();
            }
        }
        private HUDController HUDController
        {
            get
            {
                // Assumes the interactor is a FreewayHUDCmdInteractor; any other type makes the
                // cast null and this throws.
                return (mFwInteractor as FreewayHUDCmdInteractor).HUDController;
            }
        }
        internal override void Activate(bool resuming)
        {
            // a resuming activation is ignored while reactivation is not allowed
            if (resuming && !mAllowReactivation)
                return;
            //create the edit field on HUD
            HUDFields fields = HUDController.CreateFields(false);
            mEditField = fields.CreateEditField(-1);
            mEditField.UnitType = mUnitType;
            mEditField.Initialize(true);
            mEditField.PreText = HUDPrefixText;
            // A fresh activation keeps the field hidden until something shows it (see
            // ActivateStateWithoutModifier); a resumed one shows it at once at its last position
            // and value.
            if (resuming) {
                mEditField.Displayed = true;
                UpdateHUDEditField();
            }
            else {
                mEditField.Displayed = false;
            }
            //attach to HUD event
            HUDEvents epHUDEvents = HUDController.HUDEvents;
            // Handlers added here are removed in Deactivate only while mEditField is set, so each
            // Activate must be paired with one Deactivate.
            epHUDEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
            epHUDEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
            //attach to camera event
            CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);

            // Enable ribbon spinner
            if (mRibbonSpinner != null)
                mRibbonSpinner.Enabled = true;
            // Base activation runs last, after the field and event hooks exist.
            base.Activate (resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            // A temporary deactivate of a state that is not active only blocks the next resuming
            // Activate; nothing is torn down.
            if (mActive == false && temporary == true)
            {
                mAllowReactivation = false;
                return;
            }
            if (mEditField != null)
            {
                HUDFields fields = mEditField.Owner;
                HUDController.RemoveFields(fields);
                // Cleared before the value reset and unsubscribes so the Value getter falls back
                // to mValue from here on.
                mEditField = null;
                fields.Display = false;
                // if we are not deactivating temporarily then zero out the value
                
                if (temporary == false)
                    mValue = 0.0;

                HUDEvents epHUDEvents = HUDController.HUDEvents;
                epHUDEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
                epHUDEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);

                CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
                cameraEvents.OnCameraEventOperationEnd -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
            }
            base.Deactivate (temporary);
            // if we are not doing a temporary deactivate then
            // disable the ribbon spinner else set the guard boolean to true
            // to allow reactivation
            if (temporary == true)
                mAllowReactivation = true;
            else
                if (mRibbonSpinner != null)
                    mRibbonSpinner.Enabled = false;
        }

        /// <summary>
        /// updateRibbon is not used; the field is shown even though Activate(false) created it
        /// hidden.
        /// </summary>
        public void ActivateStateWithoutModifier(bool updateRibbon)
        {
            Activate(false);
            // Throws if Activate returned early, since mEditField is then null.
            mEditField.Displayed = true;
        }
        /// <summary>
        /// Sync model data to HUD edit field
        /// </summary>
        private void UpdateHUDEditField()
        {
            if (mEditField != null)
            {
                HUDFields fields = mEditField.Owner;

                mEditField.SetValue(mValue);
                // The HUD anchor is a world point, converted to window device coordinates and then
                // to screen coordinates.
                Point2d p2d = ((CmdInteractor.Document as ModelDocument).DefaultModelWindow).WorldToDevice(HUDPosition);
                
                System.Drawing.Point position = new System.Drawing.Point((int)p2d.x, (int)p2d.y);
                System.Drawing.Point point = (CmdInteractor.Document as ModelDocument).DefaultModelWindow.MDIChild.PointToScreen(position);

                // shift the edit box based on the length of the prefix
                if (mEditField.PreText != null && mEditField.PreText != string.Empty)
                {
                    // Moves the box up-left by a fixed 8 x 2 pixels per prefix character, e.g. a
                    // 5-character prefix moves it 40 left and 10 up.
                    point.X -= mEditField.PreText.Length * 8;
                    point.Y -= mEditField.PreText.Length * 2;
                }
                // add any additional shifting applied to valueStates in the Ribbon Controls
                point.X += mXShift;
                point.Y += mYShift;

                // Setting the position also displays the fields, so any call here makes the edit
                // field visible again.
                fields.Position = point;
                fields.Display = true;
                fields.Update();
            }
        }

        /// <summary>
        /// To sync up the edit box to the X and Y positions of other ribbon controls
        /// </summary>
        /// <param name="xShift">The ammmount of shifting in the X direction</param>
        /// <param name="yShift">The ammmount of shifting in the Y direction</param>
        public void SetShiftValuesForHUDEditField(int xShift, int yShift)
        {
            // Only stored; the new shift takes effect on the next UpdateHUDEditField call.
            mXShift = xShift;
            mYShift = yShift;
        }
        #region Event Handler
        /// <summary>
        /// Event handler when camera changed
        /// </summary>
        /// <param name="context"></param>
        void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            // Screen position depends on the camera, so the field is repositioned after every
            // camera move.
            UpdateHUDEditField();
        }

        /// <summary>
        /// Event handler for when user commit value in the HUD edit field (eg, hit Enter)
        /// </summary>
        /// <param name="context"></param>
        void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (HUDController.ActiveEditField == mEditField)
            {
                // A value with an error is only rejected while the user is still editing it.
                bool errorInValues = mEditField.Editing && mEditField.HasError;
                if (!errorInValues)
                {
                    Double dValue = 0.0;
                    if (mEditField.GetValue(out dValue))
                    {
                        FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanged, dValue));
                    }
                }
                // Handled even when no event was fired, so an invalid commit is not passed on.
                context.Handled = true;
            }
        }

        /// <summary>
        /// Event handler for when user type in the HUD edit field
        /// </summary>
        /// <param name="context"></param>
        void hudEvents_OnHUDEventEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == mEditField)
            {
                bool errorInValues = mEditField.Editing && mEditField.HasError;
                if (!errorInValues)
                {
                    Double value = 0.0;
                    if (mEditField.GetValue(out value))
                    {
                        // Value is assigned only when GetValue succeeded.
                        FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanging, value));
                        this.Value = value;
                    }
                }
                context.Handled = true;
            }
        }
        #endregion

        #region IImplementsRibbonUIRepresentation Members
        /// <summary>
        /// Ribbon spinner value change event handler
        /// </summary>
        /// <param name="logicalRibbonControlSpinner"></param>
        public void FreewayRibbonControlSpinner_OnSpinnerValueUpdated(object logicalRibbonControlSpinner)
        {
            FreewayRibbonControlSpinner spinner = logicalRibbonControlSpinner as FreewayRibbonControlSpinner;

            //some ribbon spinners aren't triggered by user input, for example,
            //the ribbon spinners may get their value changed globally.
            //in this case, we don't want to fire the state events, just update the
            //value of the ribbon spinner
            if (mFwInteractor.CurrentSelChangeAllowMode == FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                UpdateRibbonControl();
                return;
            }
            //we still need to check the value of the ribbon spinner.
            //because when ribbon spinner gains focus, ribbon framework will generate an event.
            double val = (double)spinner.Value;
            // Only a real change fires; the event the ribbon raises when the spinner gains focus
            // carries the same value and is dropped here.
            if (val != mValue)
            {
                // local update
                mValue = val;
                
                // update HUD edit field to match new value.
                UpdateHUDEditField();
                FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanged, mValue));
            }
        }
        #region IImplementsRibbonUIRepresentation Members

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            RibbonPageGroup ribbonPageGroup = null;
            // The group key joins the command identifier and the group name, so states that share
            // a group name within one command share one ribbon group.
            string cmdStateName = this.CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;
            foreach (RibbonPageGroup candidatePageGroup in ribbonPage.Groups)
            {
                if (candidatePageGroup.UniqueIdentifier == cmdStateName)
                {
                    ribbonPageGroup = candidatePageGroup;
                    break;
                }
            }
            //No ribbon page group exists
            if (ribbonPageGroup == null)
            {
                   //if the command state is not active
                   //we don't want to build the ribbon
                   if (!Active)
                       return;
                   ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup(cmdStateName);
                   ribbonPageGroup.Text = mControlGroupName;
                   // preserve UI/UX ordering which requires that the ribbon control group for a given
                   // command state always appear in a well known order, this way commands created
                   // on their own have their own distinct order as well as have a particular impact
                   // on the ribbon ribbon layout as well
                   int ribbonPageGroupIndex = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                   ribbonPageGroup.Order = (uint)ribbonPageGroupIndex;
                   // add control group to ribbon tab at correct index
                   if (ribbonPage.Groups.Count <= ribbonPageGroupIndex)
                   {
                       ribbonPage.Groups.Add(ribbonPageGroup);
                   }
                   else
                   {
                       ribbonPage.Groups.Insert(ribbonPageGroupIndex, ribbonPageGroup);
                   }
            }

            FreewayRibbonControlSpinner spinner = null;
            string spinnerUniqueName = mFwInteractor.Command.UniqueIdentifier + ".Real." + UniqueIdentifier;
            foreach (RibbonControl ctrl in ribbonPageGroup.Controls)
            {
                if (ctrl.UniqueIdentifier == spinnerUniqueName)
                {
                    spinner = ctrl as FreewayRibbonControlSpinner;
                    break;
                }
            }
            // An inactive state takes its spinner out, drops a leading separator that would be
            // left first, and removes the group once it is empty.
            if (!Active)
            {
                if (spinner != null)
                {
                    ribbonPageGroup.Controls.Remove(spinner);
                    if (ribbonPageGroup.Controls.Count > 0 && ribbonPageGroup.Controls[0] is RibbonControlSeperator)
                    {
                        ribbonPageGroup.Controls.Remove(ribbonPageGroup.Controls[0]);
                    }
                    if (ribbonPageGroup.Controls.Count == 0)
                    {
                        ribbonPage.Groups.Remove(ribbonPageGroup);
                    }
                }
                return;
            }
            if (spinner == null)
            {
                // The existing spinner is reused so the value-updated handler is attached only
                // once.
                if (mRibbonSpinner != null)
                    spinner = mRibbonSpinner;
                else
                {
                    spinner = new FreewayRibbonControlSpinner(spinnerUniqueName, mApplication, mUnitType);
                    spinner.OnSpinnerValueUpdated += new FreewayRibbonControlSpinner.FreewayRibbonControlSpinnerEventHandler(FreewayRibbonControlSpinner_OnSpinnerValueUpdated);
                }
                // preserve UI/UX ordering which requires that the ribbon control group for a given
                // command state always appear in a well known order, this way commands created
                // on their own have have their own disctinct order as well as have a particular impact
                // on the ribbon ribbon layout as well
                int index = CmdInteractor.GetCommandStateIndexWithinRibbonGroup(mControlGroupName, this);
                if (ribbonPageGroup.Controls.Count <= index)
                {
                    ribbonPageGroup.Controls.Add(spinner);
                }
                else
                {
                    ribbonPageGroup.Controls.Insert(index, spinner);
                }
            }
            spinner.Change = GetDeltaChangeValue();
            spinner.Value = mValue;
            // Angle spinners are 5 wider; the label then adds one unit per character, e.g. a
            // 6-character label on an angle gives 131.
            spinner.Width = (mUnitType == UnitType.kAngle) ? 125 : 120;
            if (mSpinnerCntrlText != null && mSpinnerCntrlText.Length > 0)
            {
                spinner.Width += Math.Ceiling((double)(mSpinnerCntrlText.Length));
            }
            spinner.IsEditable = true;
            double val = 0.0;
            // Without a lower limit from a subclass the minimum is unbounded, or 0 when only
            // positive values are allowed.
            spinner.Minimum = double.MinValue;
            if (mPositiveValuesOnly)
            {
                if (GetLowerValueLimit(out val) == false)
                {
                    spinner.Minimum = 0.0;
                }
                else
                {
                    spinner.Minimum = val;
                }
            }
            else
            {
                    if (GetLowerValueLimit(out val) == true)
                    {
                        spinner.Minimum = val;
                    }
            }
            // Maximum is left untouched when no upper limit is given.
            if (GetUpperValueLimit(out val) == true)
            {
                    spinner.Maximum = val;
            }
            spinner.Text = mSpinnerCntrlText;
            spinner.ShowText = true;
            spinner.Enabled = true;
            // Remembered so later value, text and unit changes reach the spinner.
            mRibbonSpinner = spinner;
        }
  
        public System.Drawing.Icon ControlIcon
        {
            // Icons are ignored for this control.
            set { }
        }

        public string ControlText
        {
            set
            {
                mSpinnerCntrlText = value;
                if (mRibbonSpinner != null)
                    mRibbonSpinner.Text = value;
            }
        }

        public void UpdateRibbonControl()
        {
            if (mRibbonSpinner != null)
            {
                double localVal = mValue;                                
                mRibbonSpinner.Value = localVal;
            }
        }
        /// <summary>
        /// ControlGroupName is used in CmdInteractor to separate ribbon spinners
        /// into logical group
        /// </summary>
        public string ControlRibbonGroupName
        {
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }

        #endregion

        #endregion
        /// <summary>
        /// Subclasses override to supply an upper limit; returning false means no limit.
        /// </summary>
        protected virtual bool GetUpperValueLimit(out double val)
        {
            val = 0.0;
            return (false);	// whether or not the interval is valid
        }
    
        /// <summary>
        /// Spinner step per click; subclasses override for another step than 1.
        /// </summary>
        protected virtual double GetDeltaChangeValue()
        {
            double delta = 1.0;
            return delta;
        }
  

    
        /// <summary>
        /// Subclasses override to supply a lower limit; returning false means none, or 0 under
        /// mPositiveValuesOnly.
        /// </summary>
        protected virtual bool GetLowerValueLimit(out double val)
        {
            val = 0.0;
            return (false);	// whether or not the interval is valid
        }

    }

    public class RealValueCommandStateEventArgs : CommandStateEventArgs
    {
        public enum RealValueChangeContext
        { 
            Idle=0, 
            ValueChanging=1, 
            ValueChanged=2, 
            ValueChangeCancelled=3 
        }

        /// <summary>
        /// Public fields read by handlers of the state event: the kind of change and the new value.
        /// </summary>
        public RealValueChangeContext mChangeContext;
        public double mValue;

        public RealValueCommandStateEventArgs(RealValueChangeContext context, double dValue)
        {
            mChangeContext = context;
            mValue = dValue;
        }
    }

    public class DistanceCommandStateEventArgs : CommandStateEventArgs
    {
        public enum DistanceModificationState
        {
            Idle,
            Begun,
            Modifiying,
            Completed,
            ModifierActived
        }

        public DistanceModificationState mModificationState;
        public double mValue;
        public SnappedSelection mSnappedSel;
        public DistanceCommandStateEventArgs(DistanceModificationState state, double dValue, SnappedSelection sel)
        {
            mModificationState = state;
            mValue = dValue;
            mSnappedSel = sel;
        }
    }
}
