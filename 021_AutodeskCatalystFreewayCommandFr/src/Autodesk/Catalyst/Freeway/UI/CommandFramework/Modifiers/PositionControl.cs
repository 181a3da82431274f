/*
 * Shows one HUD edit field near a screen point and passes the numbers typed into it to an
 * InputPositionCommandState for validation, live change and commit. The first Show creates the
 * field through UpdateHUDControl and subscribes to HUD edit events and the camera operation-end
 * event. Hide removes the field, drops the subscriptions and clears mIsCreated, so the next Show
 * builds everything again. The stored value, screen point and visibility flag are kept between
 * calls and applied again on each update, including after every camera operation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers
{
    public class PositionControl
    {
        HUDEditField mEditField;
        HUDController mHudController;
        double mValue;
        bool mbVisible;
        System.Drawing.Point mScreenPt;
        InputPositionCommandState mInputPositionCommandState;
        /// <summary>
        /// True from CreateHUDControl until a Hide that finds a field, so the field and its event
        /// handlers are created once per show/hide cycle.
        /// </summary>
        bool mIsCreated;
        Autodesk.Catalyst.Components.Framework.Objects.UnitType mUnitType;
        /// <summary>
        /// Read only in UpdateHUDControl: when false, the field keeps whatever position its owner
        /// already has.
        /// </summary>
        public bool mbNeedPosition = false;
        /// <summary>
        /// Read only in CreateHUDControl, where it enables and shows the flyout menu glyph when
        /// true and disables and hides it when false, so a change takes effect only when the field
        /// is next created.
        /// </summary>
        public bool mbNeedMeasure = false;
        /// <summary>
        /// Copied to the field's PreText only at creation, so setting PrefixText while the field
        /// exists does not change the visible text.
        /// </summary>
        String mPrefixText = "";

        public PositionControl(HUDController hudController, bool bVisible, InputPositionCommandState InputPoscmdState, Autodesk.Catalyst.Components.Framework.Objects.UnitType unitType, string prefixText)
        {
            mHudController = hudController;
            mbVisible = bVisible;
            mInputPositionCommandState = InputPoscmdState;
            mUnitType = unitType;
            mPrefixText = prefixText;
        }

        public bool Visible
        {
            get
            {
                return mbVisible;
            }
            set
            {
                mbVisible = value;
            }
        }

        public string PrefixText
        {
            set
            {
                mPrefixText = value;
            }
        }

        public HUDController HudController
        {
            set
            {
                mHudController = value;
            }
        }

        /// <summary>
        /// Builds the field in the controller's current descriptor fields, configures it from the
        /// stored unit type and prefix, and subscribes the handlers that Hide later removes.
        /// </summary>
        void CreateHUDControl()
        {
            HUDFields hudfields = null;
            hudfields = mHudController.DescriptorFields;
            mEditField = hudfields.CreateEditField(-1);
            if (!mbNeedMeasure)
            {
                HUDPlaceManager.Instance(mHudController.Document).EnableFlyoutMenuGlyph = false;
                HUDPlaceManager.Instance(mHudController.Document).ShowHUDFlyoutMenuGlyph = false;
            }
            else
            {
                HUDPlaceManager.Instance(mHudController.Document).EnableFlyoutMenuGlyph = true;
                HUDPlaceManager.Instance(mHudController.Document).ShowHUDFlyoutMenuGlyph = true;
            }
            mEditField.UnitType = mUnitType;
            mEditField.Initialize(true);
            mEditField.PreText = mPrefixText;

            HUDEvents hudEvents = mHudController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue += new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);

            // The camera event source is looked up by the same name here and in Hide, so the
            // handler added here is the one Hide removes.
            CameraEvents cameraEvts = mHudController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvts.OnCameraEventOperationEnd += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);

            mIsCreated = true;
        }

        /// <summary>
        /// Creates the field if needed, then pushes the cached value, position and visibility into
        /// it and redraws its owner.
        /// </summary>
        void UpdateHUDControl()
        {
            if (!mIsCreated)
            {
                CreateHUDControl();
            }
            if (mEditField != null)
            {
                HUDFields fields = mEditField.Owner;
                mEditField.SetValue(mValue);

                Point pt = mScreenPt;
                // The offset is applied to a copy, so mScreenPt is not changed and repeated
                // updates do not add up; a 5-character prefix moves the field 40 pixels left and
                // 10 up.
                if (mEditField.PreText != null && mEditField.PreText != string.Empty)
                {
                    pt.X -= mEditField.PreText.Length * 8;
                    pt.Y -= mEditField.PreText.Length * 2;
                }
                if (mbNeedPosition)
                {
                    fields.SetPosition(pt);
                }

                fields.Display = mbVisible;
                fields.Update();
            }
        }

        /// <summary>
        /// Needs a created field: before the first Show or after Hide mEditField is null.
        /// </summary>
        public Size GetSize()
        {
            return mEditField.Size;
        }

        /// <summary>
        /// The point is moved 20 pixels right before it is stored, so (100, 50) is kept as (120,
        /// 50), before any prefix offset in UpdateHUDControl.
        /// </summary>
        public void Show(Point screenPt, double value)
        {
            mbVisible = true;
            mScreenPt = screenPt;
            mScreenPt.X += 20;
            mValue = value;

            UpdateHUDControl();
        }

        /// <summary>
        /// Returns at once if the field was never created or is already hidden, so repeated calls
        /// do not unsubscribe twice.
        /// </summary>
        public void Hide()
        {
            if (!mIsCreated || !mbVisible)
            {
                return;
            }

            if (mEditField != null)
            {
                mEditField.Displayed = false;
                HUDFields fields = mEditField.Owner;
                // The field is removed only if its owner is still the controller's current
                // descriptor fields.
                if (fields == mHudController.DescriptorFields)
                {
                    fields.Remove(mEditField);
                }
                mEditField = null;
                fields.Update();
                // Clearing the flag makes the next Show create a new field and subscribe again.
                mIsCreated = false;
            }
            HUDEvents hudEvents = mHudController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue -= new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);

            CameraEvents cameraEvts = mHudController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvts.OnCameraEventOperationEnd -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
            mbVisible = false;
        }

        void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            HUDEditField hudEditField = context.EditField as HUDEditField;
            // Events for other edit fields on the same controller are ignored and left unhandled.
            if (hudEditField != null && hudEditField == mEditField)
            {
                double inputValue;
                double doubleValue;
                if (double.TryParse(hudEditField.Value, out inputValue))
                {
                    if (hudEditField.GetValue(out doubleValue))
                    {
                        // A true result from the command state marks the field as in error; text
                        // that does not parse leaves the error flag as it was.
                        if (mInputPositionCommandState.ValidateEditValue(doubleValue, this))
                        {
                            hudEditField.HasError = true;
                        }
                        else if (hudEditField.HasError)
                        {
                            // The owner is redrawn only when an existing error is cleared.
                            hudEditField.HasError = false;
                            HUDFields fields = mEditField.Owner;
                            fields.Update();
                        }
                    }
                }
                // The event is marked handled for this control's field, whether or not its text
                // parsed.
                context.Handled = true;
            }
        }

        void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == mEditField)
            {
                // A field that is being edited and has an error forwards nothing, but the event is
                // still marked handled.
                bool bFailed = mEditField.Editing && mEditField.HasError;
                if (!bFailed)
                {
                    double doubleValue = 0.0;
                    if (mEditField.GetValue(out doubleValue))
                    {
                        mInputPositionCommandState.EditValueChanged(doubleValue, this);
                        // The command state sees the new value before it is cached here, and later
                        // updates and camera moves redisplay this cached value.
                        mValue = doubleValue;
                    }

                }
                context.Handled = true;
            }
        }

        void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            // The match uses the controller's active edit field rather than the event context.
            if (mHudController.ActiveEditField == mEditField)
            {
                bool bFailed = mEditField.Editing && mEditField.HasError;
                if (!bFailed)
                {
                    double doubleValue = 0.0;
                    if (mEditField.GetValue(out doubleValue))
                    {
                        mInputPositionCommandState.EditValueCommit(doubleValue, this);
                    }
                }
                context.Handled = true;
            }
        }

        void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            // Applies the cached value, position and visibility again once the view has changed.
            this.UpdateHUDControl();
        }
    }
} // namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers
