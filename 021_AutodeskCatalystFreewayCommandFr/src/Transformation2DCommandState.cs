/*
 * Keeps a two-axis drag modifier and two ribbon spinners for X and Y offsets in step with each
 * other. Drag events from the modifier reach OnModifierEvent, which writes offsets rounded to two
 * decimals into the spinners while mSynchonizingModifierValOnSpinner is set, so OnValueChanged
 * ignores them; a user edit in a spinner goes the other way through SetOriginOffsetOnAxis.
 * SetDataForModifier creates and registers the modifier on its first call and only updates its
 * data after that. It writes to both spinners without a null check, so
 * CreateRibbonUIRepresentation has to run first. Deactivate hides the modifier when the
 * deactivation is temporary and removes it otherwise; Activate with resuming shows it again.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// A command state that owns one diad modifier and shows its X and Y offsets in a ribbon page
    /// group named by mControlGroupName.
    /// </summary>
    public class Transformation2DCommandState: FreewayCommandState, IInvokesModifier, IImplementsRibbonUIRepresentation, IRibbonControlSpinnerHandler
    {
        /// <summary>
        /// Null until the first SetDataForModifier call, and null again after EndModifier. Most
        /// members check for null first, but GetCurrentPosition and the DraggedDistance properties
        /// do not.
        /// </summary>
        private FreewayDiadModifier mDiadModifier;

        protected string mSpinnerCntrlText;

        // Ribbon Controls for X Transition
        protected RibbonControlSpinner mRibbonSpinner_XTrans;

        // Ribbon Controls for Y Transition
        protected RibbonControlSpinner mRibbonSpinner_YTrans;

        // The name of the column in the command's Orthographic workflow ribbon panel.
        protected string mControlGroupName;

        // Flag is true when the modifier is synchronizing spinner ctrl value,
        // in which case the spinner's OnValueChanged method should not call modifier's OnUserInput.

        protected bool mSynchonizingModifierValOnSpinner = false;

        // Flag whether the translation is limited to be positive.
        // This is intended to use in extruding workflows instead of 2D translation of SAT.
        protected bool mPositiveValuesOnly = true;

        protected bool upperLimitSet = false;

        protected bool lowerLimitSet = false;

        // Remembers active modifier for when applying to entities directly
        private FreewayDiadModifier.ModifierComponentType mActiveModifier;

        /// <summary>
        /// Starts with no modifier and no spinners; both are created later.
        /// </summary>
        public Transformation2DCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        /// <summary>
        /// Lets callers check for a modifier before using GetCurrentPosition or the DraggedDistance
        /// properties, which do not check.
        /// </summary>
        public bool IsModifierPresent()
        {
            if (this.mDiadModifier == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns the modifier's position; a NullReferenceException is thrown if no modifier
        /// exists.
        /// </summary>
        public Point3d GetCurrentPosition()
        {
            return mDiadModifier.GetCurrentPosition();
        }
       
        /// <summary>
        /// The component type recorded by the latest DistanceChanging event that had an active
        /// component. UpdateRibbonControl uses it to choose which spinners to refresh.
        /// </summary>
        public FreewayDiadModifier.ModifierComponentType ActiveModification
        {
            get { return mActiveModifier; }
        }

        /// <summary>
        /// Axis index 0 is X and 1 is Y, matching the indices OnValueChanged passes to
        /// SetOriginOffsetOnAxis.
        /// </summary>
        public double DraggedDistance_X
        {
            get
            {
                return mDiadModifier.GetOriginOffsetOnAxis(0);
            }
        }

        public double DraggedDistance_Y
        {
            get
            {
                return mDiadModifier.GetOriginOffsetOnAxis(1);
            }
        }

        /// <summary>
        /// The modifier is disabled before it leaves the document, and its handler is removed so
        /// that later events cannot reach this state. Clearing the field makes the next
        /// SetDataForModifier build a new modifier.
        /// </summary>
        private void EndModifier()
        {
            if (mDiadModifier == null)
                return;
            mDiadModifier.Enabled = false;
            mFwInteractor.Document.Modifiers.Remove(mDiadModifier);
            mDiadModifier.OnModifierEvent -= this.OnModifierEvent;
            mDiadModifier = null;
        }

        private void EnableAllSpinners(bool enable)
        {
            if (this.mRibbonSpinner_XTrans != null)
                this.mRibbonSpinner_XTrans.Enabled = enable;
            if (this.mRibbonSpinner_YTrans != null)
                this.mRibbonSpinner_YTrans.Enabled = enable;
        }

        /// <summary>
        /// Unlike EndModifier, this keeps the modifier in the document and keeps the event
        /// subscription, so ResumeModifier can bring back the same offsets.
        /// </summary>
        private void SuspendModifier()
        {
            if (mDiadModifier == null)
                return;

            mDiadModifier.Enabled = false;
            mDiadModifier.RemoveVisualization();
        }

        /// <summary>
        /// The UpdateGraphics call redraws the distance and its direction after the visualization
        /// is added again.
        /// </summary>
        private void ResumeModifier()
        {
            if (mDiadModifier == null)
                return;

            mDiadModifier.Enabled = true;
            mDiadModifier.AddVisualization();
            // guaranteed update of distance and its direction
            mDiadModifier.UpdateGraphics();
        }

        /// <summary>
        /// The modifier is resumed and the spinners are enabled before the base class fires its
        /// event, so listeners see a working state.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (resuming == true)
            {
                ResumeModifier();
            }
            EnableAllSpinners(true);
            base.Activate(resuming);
        }

        /// <summary>
        /// The base event fires before the modifier is suspended or ended, so listeners can still
        /// read the modifier's offsets.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            EnableAllSpinners(false);
            base.Deactivate(temporary);
            if (temporary == true)
            {
                SuspendModifier();
            }
            else
            {
                EndModifier();
            }
        }

        /// <summary>
        /// Handles only FreewayDiadModifierEventsArgs; any other argument type is ignored.
        /// </summary>
        public void OnModifierEvent(object sender, ModifierEventArgs modifierEventArgs)
        {

            FreewayDiadModifierEventsArgs fwDiadEventArgs = modifierEventArgs as FreewayDiadModifierEventsArgs;
            if (fwDiadEventArgs != null)
            {
                switch (fwDiadEventArgs.mContext)
                {
                    case FreewayDiadModifierEventsArgs.ArgContext.DistanceChanging:
                        // The flag stops OnValueChanged from sending the spinner values back into
                        // the modifier while they are being written.
                        mSynchonizingModifierValOnSpinner = true;
                        UpdateRibbonControl();
                        mSynchonizingModifierValOnSpinner = false;

                        // The type is stored after UpdateRibbonControl, so that refresh uses the
                        // component recorded by the previous event. On the first drag of a new
                        // component, the spinners are refreshed according to the older type.
                        if (mDiadModifier.ActiveComponent != null)
                            mActiveModifier = (mDiadModifier.ActiveComponent as IFreewayDiadModifierComponent).Type;

                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Modifiying));
                        break;

                    // Refreshes the spinners once more without changing mActiveModifier, then
                    // reports Completed.
                    case FreewayDiadModifierEventsArgs.ArgContext.DistanceChangeEnd:
                        // Ensure that even if the stopping of the modifier did
                        // not update the value in the command, it is updated here.
                        mSynchonizingModifierValOnSpinner = true;
                        UpdateRibbonControl();
                        mSynchonizingModifierValOnSpinner = false;

                        FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Completed));
                        break;

                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// On the first call this creates the modifier, subscribes to its events, enables it, adds
        /// it to the document and shows the dimension line. On later calls it only replaces the
        /// data. The data must be a DataForDiadModifier, because its offsets are read directly.
        /// </summary>
        public void SetDataForModifier(DataForModifier dataForModifier)
        {
            if (mDiadModifier == null)
            {
                FreewayDocument doc = mFwInteractor.Document as FreewayDocument;
                mDiadModifier = FreewayDiadModifier.CreateModifier(doc, dataForModifier);
                mDiadModifier.OnModifierEvent += this.OnModifierEvent;
                mDiadModifier.Enabled = true;
                mFwInteractor.Document.Modifiers.Add(mDiadModifier);
                mDiadModifier.ShowDimensionLine();
            }
            else
            {
                mDiadModifier.SetModiferData(dataForModifier);
            }

            // Offsets are rounded for display; for example, 12.3456 becomes 12.35. The flag keeps
            // these writes out of OnValueChanged.
            DataForDiadModifier diadData = dataForModifier as DataForDiadModifier;
            mSynchonizingModifierValOnSpinner = true;
            mRibbonSpinner_XTrans.Value = Math.Round(diadData.m_xOffset, 2);
            mRibbonSpinner_YTrans.Value = Math.Round(diadData.m_yOffset, 2);
            mSynchonizingModifierValOnSpinner = false;
        }

        /// <summary>
        /// Always reports true; assignments have no effect.
        /// </summary>
        public bool RetainSelectionOnModifierDragEnd
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Does nothing until a modifier exists.
        /// </summary>
        public void ActivateModifierComponent(string modCompId)
        {
            if (mDiadModifier != null)
            {
                mDiadModifier.ActivateModifierComponentByID(modCompId);
            }
        }
        #region IImplementsRibbonUIRepresentation Members
        /// <summary>
        /// Records a ribbon control that presents this state; UnAdvise removes it.
        /// </summary>
        public void Advise(IControl control)
        {
            mUnderlyingControls.Add(control);
        }

        public void UnAdvise(IControl control)
        {
            mUnderlyingControls.Remove(control);
        }

        /// <summary>
        /// PreCreate event
        /// </summary>
        /// <param name="control">logical control</param>
        public void OnPreCreate(IControl control)
        {
            // do nothing
        }

        /// <summary>
        /// Value Changed Event - Called whenever the cotrol value is changed by the user
        /// </summary>
        /// <param name="logicalRibbonControlSpinner">logical control</param>
        public void OnValueChanged(IRibbonControlSpinner logicalRibbonControlSpinner)
        {
            // Returns early during programmatic spinner updates and when no modifier exists.
            if (mSynchonizingModifierValOnSpinner || mDiadModifier == null)
                return;

            // The spinner is identified by reference. A spinner that matches neither field still
            // raises the Modifiying event without changing any offset.
            RibbonControlSpinner spinnerCtrl = logicalRibbonControlSpinner as RibbonControlSpinner;
            double enteredDistance = (double)spinnerCtrl.Value;

            if (spinnerCtrl == this.mRibbonSpinner_XTrans)
            {
                mDiadModifier.SetOriginOffsetOnAxis(0, enteredDistance);
            }

            if (spinnerCtrl == this.mRibbonSpinner_YTrans)
            {
                mDiadModifier.SetOriginOffsetOnAxis(1, enteredDistance);
            }

            FireCommandStateEvent(new TransformationCommandStateEventArgs(TransformationCommandStateEventArgs.TransformationState.Modifiying));
        }
        

        /// <summary>
        /// Create Ribbon UI - Called by the framework to create its ribbon UI
        /// </summary>
        /// <param name="controlDefinitions">controlDefinitions</param>
        /// <param name="ribbonPage">ribbonPage</param>

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            // Finds or creates the page group, then finds or creates the X and Y spinners in it,
            // and sets their values from the modifier.
            RibbonPageGroup orthoGroup = null;

            // It is better to construct the unique identifier in this command state as shown below.
            // The generated code produces a unique identifier of the form TransformData0.BasicVertical.
            // However, when it is not this command state that creates the TransformData0 object,
            // the framework returns its unique identifier as TransformData0.
            string pageUniqueId = this.CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;

            // There is no break, so if several groups share the name, the last one found is used.
            foreach (RibbonPageGroup ctrlGroup in ribbonPage.Groups)
            {
                if (ctrlGroup.UniqueIdentifier == mControlGroupName)
                {
                    orthoGroup = ctrlGroup;
                }
            }

            // The group is placed at the index the interactor reports for it. If that index is
            // past the end, the group is appended instead; for example, with 2 groups and index 3,
            // Add is used.
            if (orthoGroup == null)
            {
                // create page group for orthographic workflow panel
                orthoGroup = controlDefinitions.CreateRibbonPageGroup(mControlGroupName);
                orthoGroup.Text = mControlGroupName;
                int index = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                orthoGroup.Order = (uint)index;
                if (ribbonPage.Groups.Count <= index)
                {
                    ribbonPage.Groups.Add(orthoGroup);
                }
                else
                {
                    ribbonPage.Groups.Insert(index, orthoGroup);
                }
            }

            // orthographic workflow items

            RibbonControlSpinner cntrlSpinX = null;
            // Spinner identifiers are built from the command's identifier, so each command gets
            // its own X and Y controls.
            string controlSpinnerXId = this.mFwInteractor.Command.UniqueIdentifier + ".XDistance";
            foreach (RibbonControl r_control in orthoGroup.Controls)
            {
                if (r_control.UniqueIdentifier == controlSpinnerXId)
                {
                    cntrlSpinX = r_control as RibbonControlSpinner;
                    break;
                }
            }
            // If the group does not hold the spinner but this state still does, the existing
            // spinner is added again, which keeps its handler and settings.
            if (cntrlSpinX == null)
            {
                if (mRibbonSpinner_XTrans != null)
                    cntrlSpinX = mRibbonSpinner_XTrans;
                else
                {
                    cntrlSpinX = controlDefinitions.CreateRibbonControlSpinner(controlSpinnerXId);
                    cntrlSpinX.Handler = this;
                    cntrlSpinX.IsEditable = true;
                    cntrlSpinX.Text = CommandFrameworkRes.IDS_TRANSFORMATION_STATE_X_SPINCTRL_TEXT;
                    cntrlSpinX.ShowText = true;
                    cntrlSpinX.Width = 120;
                }
                orthoGroup.Controls.Add(cntrlSpinX);
            }

            // From here on, mRibbonSpinner_XTrans refers to the spinner that is actually in the
            // group.
            mRibbonSpinner_XTrans = cntrlSpinX;

            // Note: sometimes the modifiers may get dragged in 2D orthogonal views; therefore angled distance isn't meaninful
            // To alleviate the problem disable look up just like we disabled look up for spinners drag values
            if (mDiadModifier != null && mDiadModifier.GetComponent(FreewayDiadModifier.ModifierComponentType.AxisX).Selectivity == true)
                cntrlSpinX.Value = Math.Round(DraggedDistance_X, 2);
            else
                cntrlSpinX.Value = Math.Round(0.0, 2);



            // The Y spinner follows the same find, reuse or create steps as the X spinner.
            RibbonControlSpinner cntrlSpinY = null;
            string controlSpinnerYId = this.mFwInteractor.Command.UniqueIdentifier + ".YDistance";
            foreach (RibbonControl r_control in orthoGroup.Controls)
            {
                if (r_control.UniqueIdentifier == controlSpinnerYId)
                {
                    cntrlSpinY = r_control as RibbonControlSpinner;
                    break;
                }
            }
            if (cntrlSpinY == null)
            {
                if (mRibbonSpinner_YTrans != null)
                    cntrlSpinY = mRibbonSpinner_YTrans;
                else
                {
                    cntrlSpinY = controlDefinitions.CreateRibbonControlSpinner(controlSpinnerYId);
                    cntrlSpinY.Handler = this;
                    cntrlSpinY.Text = CommandFrameworkRes.IDS_TRANSFORMATION_STATE_Y_SPINCTRL_TEXT;
                    cntrlSpinY.ShowText = true;
                    cntrlSpinY.Width = 120;
                    cntrlSpinY.IsEditable = true;
                }
                orthoGroup.Controls.Add(cntrlSpinY);
            }
            mRibbonSpinner_YTrans = cntrlSpinY;

            // The Y spinner shows the dragged distance only when a modifier exists and its AxisY
            // component is selectable; otherwise it shows 0.
            if (mDiadModifier != null && mDiadModifier.GetComponent(FreewayDiadModifier.ModifierComponentType.AxisY).Selectivity == true)
                cntrlSpinY.Value = Math.Round(DraggedDistance_Y, 2);
            else
                cntrlSpinY.Value = Math.Round(0.0, 2);
        }
        #endregion

        #region IRibbonControlSpinnerHandler Members
        /// <summary>
        /// Icon of the Ribbon UI Spinner
        /// </summary>
        public System.Drawing.Icon ControlIcon
        {
            // The icon value is ignored.
            set { /* Not  used. However, must implement this from interface. */ }
        }

        /// <summary>
        /// Text of the Ribbon UI Spinner
        /// </summary>
        public string ControlText
        {
            // Only stores the text given by the framework.
            set
            {
                mSpinnerCntrlText = value;
            }
        }
        #endregion

        /// <summary>
        /// Fills the spinners with the modifier's absolute position, whereas UpdateRibbonControl
        /// uses offsets from the origin. Nothing changes when no modifier exists.
        /// </summary>
        public void UpdateRibbonControlInitialValues()
        {
            mSynchonizingModifierValOnSpinner = true;

            if (mDiadModifier != null)
            {
                if (mRibbonSpinner_XTrans != null)
                {
                    mDiadModifier.GetCurrentPosition();
                    mRibbonSpinner_XTrans.Value = Math.Round(mDiadModifier.GetCurrentPosition().x, 2);
                }
                if (mRibbonSpinner_YTrans != null)
                {
                    mRibbonSpinner_YTrans.Value = Math.Round(mDiadModifier.GetCurrentPosition().y, 2);
                }
            }

            mSynchonizingModifierValOnSpinner = false;
        }

        /// <summary>
        /// A spinner is refreshed and enabled only when the recorded component moves its axis:
        /// AxisX refreshes X, AxisY refreshes Y, and PlaneXY or Origin refresh both. Offsets below
        /// 1e-06 in magnitude are written as exactly 0.0; for example, 3e-07 shows as 0.
        /// </summary>
        public void UpdateRibbonControl()
        {
            mSynchonizingModifierValOnSpinner = true;

            if (mDiadModifier != null)
            {
                if (mRibbonSpinner_XTrans != null)
                {
                    if (mActiveModifier == FreewayDiadModifier.ModifierComponentType.AxisX
                        || mActiveModifier == FreewayDiadModifier.ModifierComponentType.PlaneXY
                        || mActiveModifier == FreewayDiadModifier.ModifierComponentType.Origin)
                    {
                        mRibbonSpinner_XTrans.Enabled = true;
                        if (Math.Abs(DraggedDistance_X) < 1e-06)
                        {
                            mRibbonSpinner_XTrans.Value = 0.0;
                        }
                        else
                        {
                            mRibbonSpinner_XTrans.Value = Math.Round(DraggedDistance_X, 2);
                        }
                    }
                }
                if (mRibbonSpinner_YTrans != null)
                {
                    if (mActiveModifier == FreewayDiadModifier.ModifierComponentType.AxisY
                        || mActiveModifier == FreewayDiadModifier.ModifierComponentType.PlaneXY
                        || mActiveModifier == FreewayDiadModifier.ModifierComponentType.Origin)
                    {
                        mRibbonSpinner_YTrans.Enabled = true;
                        if (Math.Abs(DraggedDistance_Y) < 1e-06)
                        {
                            mRibbonSpinner_YTrans.Value = 0.0;
                        }
                        else
                        {
                            mRibbonSpinner_YTrans.Value = Math.Round(DraggedDistance_Y, 2);
                        }
                    }
                }
            }
            mSynchonizingModifierValOnSpinner = false;
        }

        /// <summary>
        /// Used as both the identifier and the caption of the ribbon group, so it should be set
        /// before CreateRibbonUIRepresentation runs.
        /// </summary>
        public string ControlRibbonGroupName
        {
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }
    }
}
