using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Freeway.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Args for toggle option command state event handler.
    /// </summary>
	public class ToggleOptionCommandStateEventArgs : CommandStateEventArgs
	{
        /// <summary>
        /// Defines all the event's context args
        /// </summary>
        /// <remarks>
        /// Consideration should be given to using this as a bitmap (values of 1, 2, 4, 8...) when/if the need
        /// arises for a single event to possess multiple contextual states.
        /// </remarks>
		public enum ContextArgs
        {
            Idle,
            Checked,
            Unchecked,
            Toggled,
            PreOptionToggle,
        }

        /// <summary>
        /// Holds a single context value; the enum is not a flag set, so one event carries exactly
        /// one of these states.
        /// </summary>
        public ToggleOptionCommandStateEventArgs.ContextArgs mContextArg;

        /// <summary>
        /// Initialize a  ToggleOptionCommandStateEventArgs instance
        /// The behaviour of the ToggleOptionCommandState determines the Preview settings.
        /// </summary>
		public ToggleOptionCommandStateEventArgs( ToggleOptionCommandStateEventArgs.ContextArgs arg, bool bTriggerPreview)
		{
			this.mContextArg = arg;
            // A pre-toggle event never requests a preview, whatever the caller passes, so
            // listeners can react before the value changes without starting a preview.
            if( this.mContextArg == ToggleOptionCommandStateEventArgs.ContextArgs.PreOptionToggle )
            {
                this.eventTriggersPreview = false;
            }
            else
            {
                this.eventTriggersPreview = bTriggerPreview;
            }
		}
	}

	/// <summary>
	/// Class that implements user interface for a ToggleOption
	/// </summary>
	public class ToggleOptionCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation, IRibbonControlButtonHandler
	{
        /// <summary>
		/// The text that will be diplayed as the checkbox text.
		/// </summary>
		public string CheckBoxText
		{
			set
			{
				// This setter writes straight to the ribbon button and throws if no button has
				// been created or advised yet. ControlText stores text that survives until the
				// button exists.
				this.mCheckBox.Text = value;
				this.mCheckBoxText = value;
			}
		}

		public bool Checked
		{
			set
			{
                this.mChecked = value;
				// The value is kept in mChecked so that it still holds before a button is
				// attached. Advise later copies it onto the button.
				if (this.mCheckBox != null)
				{
					this.mCheckBox.IsChecked = this.mChecked;
				}
			}
		}

        /// <summary>
        /// When true, fires a pre-toggle event before the option is toggled by a click.
        /// </summary>
        public bool FirePreToggle
        {
            get { return this.mbFirePreToggle; }
            set { this.mbFirePreToggle = value; }
        }

		/// <summary>
		/// Gets whether the command state is currently checked.
		/// </summary>
		public bool IsChecked
		{
			get
			{
				// Once a button is attached, its state is authoritative over mChecked. A value set
				// directly on the button is reported here even if mChecked differs.
				if (this.mCheckBox != null)
				{
					return this.mCheckBox.IsChecked;
				}
				return this.mChecked;
			}
		}

        private string mGroupName = Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties.Resources.IDS_NAME_TEXT;
        private bool mEnabled = true;
        private RibbonControlButton mCheckBox = null;
        private string mCheckBoxText = "";
        private System.Drawing.Icon mControlIcon = global::Autodesk.Catalyst.Freeway.Properties.FreewayResource.IconSelect;
        private bool mChecked = false;
		private bool mbFirePreToggle = false;
        private bool mbTriggerPreview = true;
        private bool mShowRibbon = true;

		/// <summary>
		/// Should this option trigger a preview change?
		/// </summary>
		public bool TriggerPreview
        {
			get { return mbTriggerPreview; }
			set { this.mbTriggerPreview = value; }
		}

		public bool ShowRibbon
		{
			get { return mShowRibbon; }
			set { mShowRibbon = value; }
		}

		/// <summary>
		/// Constructor for a ToggleOptionCommandState.
		/// </summary>
		/// <param name="interactor">The interactor that is to interact with the data model</param>
        public ToggleOptionCommandState( Application app, FreewayCmdInteractor interactor )
            : base( app, interactor )
        {
            // The toggle state starts active, so the option is usable as soon as it is
            // constructed.
            this.mActive = true;
        }

		/// <summary>
		/// Method that is invoked when state is resumed
		/// </summary>
		internal override void Activate(bool resuming)
		{
			if (this.mCheckBox != null)
			{
				this.mCheckBox.Enabled = true;
			}

			base.Activate(resuming);
		}

		/// <summary>
		/// Method that is invoked when state changes from active to inactive
		/// </summary>
		internal override void Deactivate(bool temporary)
		{
			// The button is disabled and the state made inactive.
			if (this.mCheckBox != null)
			{
				this.mCheckBox.Enabled = false;
			}
			base.Deactivate(temporary);
		}

		/// <summary>
		/// Create the ribbon page command button that interfaces with this state
		/// </summary>
		public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
		{
			// When ShowRibbon is false, no group or button is created, and mCheckBox stays as it
			// was.
			if (!this.mShowRibbon)
			{
				return;
			}

			//loop through RibbonPageGroups to find existing UI named the same as mGroupName
			RibbonPageGroup ribbonGroup = null;
			// The group id is the command id plus the group name. Options of the same command that
			// share a group name therefore reuse one ribbon group instead of adding duplicates.
			string commandStateUniqueId = this.mFwInteractor.Command.UniqueIdentifier + "." + this.mGroupName;
			foreach (var groups in ribbonPage.Groups)
			{
				if (groups.UniqueIdentifier == commandStateUniqueId)
				{
					ribbonGroup = groups;
					break;
				}
			}

			//create RibbonPageGroup if not existing
			if (ribbonGroup == null)
			{
				ribbonGroup = controlDefinitions.CreateRibbonPageGroup(commandStateUniqueId);
				ribbonGroup.Text = this.mGroupName;
				// If the requested index is at or past the end of the group list, the group is
				// appended. This avoids an out-of-range Insert. For example, with 2 groups and
				// index 5, the group is added as the third.
				int index = this.CmdInteractor.GetRibbonPageGroupIndex(this.mGroupName);
				ribbonGroup.Order = (uint)index;
				if (ribbonPage.Groups.Count <= index)
				{
					ribbonPage.Groups.Add(ribbonGroup);
				}
				else
				{
					ribbonPage.Groups.Insert(index, ribbonGroup);
				}
			}

			//loop through RibbonControls of RibbonPageGroup to detect and update existing CheckBox
            RibbonControlButton cb = null;
			// Spaces are removed from the state id when building the control id. For example,
			// "Snap Mode" under command "Cmd" gives "Cmd.SnapModeCheckBox".
			string commandStateWithCheckBoxId = this.mFwInteractor.Command.UniqueIdentifier + "." + this.UniqueIdentifier.Replace(" ", "") + "CheckBox";
			foreach (RibbonControl ribbonControl in ribbonGroup.Controls)
			{
				if (ribbonControl.UniqueIdentifier != commandStateWithCheckBoxId)
				{
					continue;
				}
                cb = ribbonControl as RibbonControlButton;
				break;
			}

            if( cb == null )
            {
                //if checkbox is not already created atFreewayCommandState level, create new control
                if (this.mCheckBox != null)
                {
                    // An already advised button is reused, so its handler and icon are kept. Only
                    // a newly created button is wired to this state.
                    cb = this.mCheckBox;
                }
                else
                {
                    //management of RibbonPageGroup control
                    cb = controlDefinitions.CreateRibbonControlButton(commandStateWithCheckBoxId);
                    cb.Handler = this;
                    cb.Icon = mControlIcon;
                }
                cb.Text = this.mCheckBoxText;
                //update ribbon page
                ribbonGroup.Controls.Add(cb);
            }
			// A button found in the group under the same id replaces any button held before, so
			// later state changes go to the control that is actually shown.
			this.mCheckBox = cb;

			//update the visual state of CheckBoxControl
			this.UpdateRibbonControl();
		}

		/// <summary>
		/// The Icon to go with the ribbon UI button
		/// </summary>
        public System.Drawing.Icon ControlIcon
        { 
            set
            {
                this.mControlIcon = value;
                if(this.mCheckBox != null)
                {
					this.mCheckBox.Icon = mControlIcon;
				}
		    }
        }

		/// <summary>
		/// The Text to go with the ribbon UI button
		/// </summary>
        public string ControlText
        { 
            get { return mCheckBoxText; }
            set
            {
                mCheckBoxText = value;
		    }
        }

		/// <summary>
		/// Update UI checkbox based on the current enabled and checked state
		/// </summary>
        public void UpdateRibbonControl()
        {
			if( this.mCheckBox != null )
            {
				this.mCheckBox.Enabled = this.mEnabled;
				this.mCheckBox.Text = this.mCheckBoxText;
				this.mCheckBox.Icon = this.mControlIcon;
				((IRibbonControlButton)this.mCheckBox).Pressed = this.mCheckBox.IsChecked;
            }
		}

        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                if( this.mCheckBox != null )
                {
					this.mCheckBox.Enabled = this.mEnabled;
				}
			}
		}

		/// <summary>
		/// Get/Set the ribbon group name of this button
		/// </summary>
        public string ControlRibbonGroupName
        {
            get { return mGroupName; }
            set
            {
				mGroupName = value;
			}
		}

		/// <summary>
		/// Replace the Tooltip of this button
		/// </summary>
        public void UpdateToolTip(string newToolTipUniqueID)
        {
			// mCheckBox is used without a null check, so this may only be called after the button
			// exists.
			mCheckBox.ToolTips.Clear();
			mCheckBox.ToolTips = new ToolTips(newToolTipUniqueID);
			mCheckBox.UpdateTooTip();
		}

		/// <summary>
		/// Method that is invoked when check box is clicked
		/// </summary>
		public virtual void OnClick(IRibbonControlButton button)
		{
            // If we are already processing a preview rollback, we don't want to do anything.
            if( this.mFwInteractor.CurrentSelChangeAllowMode == FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback )
            {
                return;
            }

            if (this.FirePreToggle)
            {
            	// The pre-toggle event fires before the button identity is checked, so it fires
            	// even when the click came from a different button that is then ignored.
            	ToggleOptionCommandStateEventArgs t1 = new ToggleOptionCommandStateEventArgs(ToggleOptionCommandStateEventArgs.ContextArgs.PreOptionToggle, mbTriggerPreview);
                this.FireCommandStateEvent(t1);
            }

            // Only clicks on this state's own button toggle it. A reference comparison is used, so
            // another button instance with the same id does not count.
            if( ((button as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton ) != this.mCheckBox))
            {
                return;
            }
				// The state flips before the event fires, so listeners of Checked or Unchecked
				// read the new value through IsChecked.
				this.Checked = !this.IsChecked;

            // Fire the state events
            this.OnChecked();

            this.UpdateRibbonControl();
        }

        /// <summary>
        /// Method that fires the checked event hooked up by other state
        /// </summary>
        public void OnChecked()
        {
			if (this.IsChecked)
			{
				ToggleOptionCommandStateEventArgs tF = new ToggleOptionCommandStateEventArgs(ToggleOptionCommandStateEventArgs.ContextArgs.Checked, mbTriggerPreview);
                this.FireCommandStateEvent(tF);
			}
			else
			{
				ToggleOptionCommandStateEventArgs tF = new ToggleOptionCommandStateEventArgs(ToggleOptionCommandStateEventArgs.ContextArgs.Unchecked, mbTriggerPreview);
                this.FireCommandStateEvent(tF);
			}
        }

		/// <summary>
		/// Method that is invoked when command state is associated with check box
		/// </summary>
		public void Advise(IControl control)
		{
			// The cast gives null for a control that is not a RibbonControlButton, and the next
			// line would then throw.
			this.mCheckBox = control as RibbonControlButton;
			this.mCheckBox.Enabled = this.mEnabled;
			// The stored checked value is pushed onto the newly advised button so that a value set
			// before it existed is not lost.
			this.mCheckBox.IsChecked = this.mChecked;
			this.UpdateRibbonControl();
		}

		/// <summary>
		/// Method that is invoked when command state is dissociated from check box
		/// </summary>
		public void UnAdvise(IControl control)
		{
			// Checked and enabled values set after this are kept only in the fields until another
			// button is advised.
			this.mCheckBox = null;
		}

		/// <summary>
		/// Method that is invoked before the checkbox is created
		/// </summary>
		public void OnPreCreate(IControl control)
		{
		}
    }
}
