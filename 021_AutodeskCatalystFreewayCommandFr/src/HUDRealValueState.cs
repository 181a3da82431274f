/*
 * Shows a HUD edit field for a single real value, anchored at a 3D point projected to the screen,
 * and reports what the user types as command state events. Activate builds the field from
 * HUDController, copies the stored unit type and prefix into it, subscribes to HUD edit-change,
 * commit and camera operation-end events, and then positions the field. Deactivate removes the
 * field and unsubscribes. The Value and HUDPosition setters push into the field through
 * UpdateHUDEditField, which does nothing while no field exists. mActivatedBeforeSuspended decides
 * whether a resume rebuilds the field.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class HUDRealValueState : FreewayCommandState
    {
        /// <summary>
        /// Set to true when a temporary Deactivate runs on an active state, and to false when it
        /// runs on an inactive one. Activate(resuming: true) returns early unless it is true, so a
        /// state that was not showing before suspension stays hidden after resume.
        /// </summary>
        private bool mActivatedBeforeSuspended;
        public HUDRealValueState(Application app, FreewayHUDCmdInteractor interactor) : base(app, interactor)
        {
        }

        public UnitType UnitType
        {
            get
            {
                return mUnitType;
            }
            set
            {
                mUnitType = value;
                // Also writes to this state's own field when it exists. A field created later takes
                // mUnitType when Activate creates it.
                if (mEditField != null)
                {
                    mEditField.UnitType = value;
                }
            }
        }
        
        /// <summary>
        /// Read only when Activate creates the field, so changing it while the field is shown does
        /// not change the displayed prefix until the next activation.
        /// </summary>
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
        /// World-space anchor for the field. Setting it re-projects and moves an existing field at
        /// once.
        /// </summary>
        public Point3d HUDPosition
        {
            get
            {
                return mHUDPosition;
            }
            set
            {
                mHUDPosition = value;
                UpdateHUDEditField();
            }
        }

        /// <summary>
        /// The getter prefers the number parsed from the field and falls back to the last value set
        /// here when there is no field or the text does not parse. Typed values are never written
        /// back to mValue. For example, after setting 5 and typing 7 the getter returns 7, but
        /// after Deactivate it returns 5 again.
        /// </summary>
        public double Value
        {
            get
            {
                if (mEditField != null)
                {
                    double val = 0;
                    if (mEditField.GetValue(out val))
                    {
                        return val;
                    }
                }
                return mValue;
            }
            set
            {
                mValue = value;
                UpdateHUDEditField();
            }
        }

        /// <summary>
        /// Relies on mFwInteractor being a FreewayHUDCmdInteractor, the type the constructor takes.
        /// With any other type the as-cast gives null and reading HUDController throws.
        /// </summary>
        private HUDController HUDController
        {
            get
            {
                FreewayHUDCmdInteractor fhci = mFwInteractor as FreewayHUDCmdInteractor;
                return fhci.HUDController;
            }
        }
        internal override void Activate(bool resuming)
        {
            // A resume with no active suspension before it skips creating the field and also skips
            // base.Activate.
            if (resuming && !mActivatedBeforeSuspended)
            {
                return;
            }

            //---- Create the appropriate HUD Edit Field
            HUDFields fields = HUDController.CreateFields(false);
            mEditField = fields.CreateEditField(-1);
            // The unit type and prefix are copied here because HUDPrefixText never writes to the
            // field, and UnitType only writes to it once the field exists.
            mEditField.UnitType = mUnitType;
            mEditField.Initialize(true);
            mEditField.PreText = HUDPrefixText;
            //---- Register to receive Change and Commit events.
            HUDEvents hudEvents = HUDController.HUDEvents;
            // The handlers compare against mEditField, so events raised by other HUD fields are
            // ignored.
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
            // When a camera operation ends, the screen projection of HUDPosition changes, so the
            // field is moved to follow the model point.
            CameraEvents camEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            camEvents.OnCameraEventOperationEnd += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
            //---- Update appearance of the Edit Field
            UpdateHUDEditField();

            // Called last, so the field and the subscriptions already exist when base activation
            // runs.
            base.Activate(resuming);
        }
        internal override void Deactivate(bool temporary)
        {
            // A temporary suspension of an inactive state only clears the flag. A non-temporary
            // deactivate always goes on to dispose of the field.
            if (!mActive)
            {
                if (temporary)
                {
                    mActivatedBeforeSuspended = false;
                    return;
                }
            }
            //---- Dispose of HUD Edit Field
            if (mEditField != null)
            {
                // Owner is read before mEditField is cleared, because removal and hiding act on
                // the whole fields group.
                HUDFields fields = mEditField.Owner;
                HUDController.RemoveFields(fields);
                mEditField    = null;
                fields.Display = false;
                //---- Unregister the events.
                HUDEvents hudEvents = HUDController.HUDEvents;
                // Removal with new delegate instances still detaches the handlers added in
                // Activate, because C# delegate removal matches on target and method.
                hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnHUDEventEditValueChanged);
                hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
                CameraEvents camEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
                camEvents.OnCameraEventOperationEnd -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
            }
            base.Deactivate(temporary);
            // The flag is set only after the field has been torn down, so the next Activate(true)
            // rebuilds the field from scratch.
            if (temporary)
            {
                mActivatedBeforeSuspended = true;
            }
        }

        /// <summary>
        /// Resets the field's text to mValue, which discards any unsaved typing. It then projects
        /// HUDPosition to device coordinates in the default model window and converts them to
        /// screen coordinates through its MDI child window.
        /// </summary>
        private void UpdateHUDEditField()
        {
            if (mEditField != null)
            {
                HUDFields fields = mEditField.Owner;
                //---- Update the EditField's Value
                mEditField.SetValue(mValue);
                //---- Update the HUD positioning
                Point2d p2d = (CmdInteractor.Document as ModelDocument).DefaultModelWindow.WorldToDevice(HUDPosition);
                // Device coordinates are truncated to whole pixels.
                System.Drawing.Point wndpt = new System.Drawing.Point((int)p2d.x, (int)p2d.y);
                System.Drawing.Point scrpt = ((Window)(CmdInteractor.Document as ModelDocument).DefaultModelWindow).MDIChild.PointToScreen(wndpt);
                // With a prefix, the field is shifted 8 px left and 2 px up per character. For
                // example, a 5-character prefix moves it 40 px left and 10 px up.
                if (mEditField.PreText != null && mEditField.PreText != String.Empty)
                {
                    scrpt.X -= mEditField.PreText.Length * 8;
                    scrpt.Y -= mEditField.PreText.Length * 2;
                }
                fields.Position = scrpt;
                //---- Turn on the display of the edit field and context menu
                fields.Display = true;
                fields.Update();
            }
        }

        #region -------- Event Handling methods. -----------

        void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            UpdateHUDEditField();
        }


        void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (HUDController.ActiveEditField == mEditField)
            {
                // Events are suppressed only while the field is both being edited and showing an
                // error.
                bool editing = mEditField.Editing && mEditField.HasError;
                if (!editing)
                {
                    double editValue = 0.0f;
                    if (mEditField.GetValue(out editValue))
                    {
                        FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanged, editValue));
                    }
                }
                // Marked handled even when the text does not parse and no event is fired.
                context.Handled = true;
            }
        }

        void hudEvents_OnHUDEventEditValueChanged(HUDEditEventContext context)
        {
            // Only edits to this state's own field are handled, and they are reported as
            // ValueChangeCancelled or ValueChanging.
            if (context.EditField == mEditField)
            {
                bool editing = mEditField.Editing && mEditField.HasError;
                if (!editing)
                {
                    double editValue = 0.0f;
                    if (mEditField.GetValue(out editValue))
                    {
                        if (context.EditCancelled)
                        {
                            FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChangeCancelled, editValue));
                        }
                        else
                        {
                            FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanging, editValue));
                        }
                    }
                }
                context.Handled = true;
            }
        }

        /// <summary>
        /// Retrieve the updated userValue and inject it into the various modifiers.
        /// </summary>
        public void Poke()
        {
            // mEditField is dereferenced without a null check, so call this only between Activate
            // and Deactivate. It re-sends the current text as ValueChanging, the same as a live
            // edit.
            bool editing = mEditField.Editing && mEditField.HasError;
            if (!editing)
            {
                double editValue = 0.0f;
                if (mEditField.GetValue(out editValue))
                {
                    FireCommandStateEvent(new RealValueCommandStateEventArgs(RealValueCommandStateEventArgs.RealValueChangeContext.ValueChanging, editValue));
                }
            }
        }
        #endregion

        //---------------------- Begin Fields
        #region Protected Member Data

        UnitType                    mUnitType       = UnitType.Linear;
        string                      mPrefixText     = string.Empty;
        /// <summary>
        /// The last value set through the Value property, which UpdateHUDEditField writes back into
        /// the field.
        /// </summary>
        double                      mValue          = 0.0f;

        HUDEditField                mEditField      = null;

        /// <summary>
        /// Starts at the world origin until HUDPosition is set.
        /// </summary>
        Point3d                     mHUDPosition    = Point3d.kOrigin;

        #endregion
    }
}
