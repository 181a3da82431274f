/*
 * Keeps a list of named options, one of which is the current selection, and presents them on the
 * ribbon either as per-option controls or as a single combo box, chosen by SetUIType. Selections
 * arrive through the SelectedOption setter, the combo handler OnSelectedValueChanged, or
 * SelectOption directly. SelectOption updates every option's Selected flag, refreshes the ribbon
 * and raises command-state events. Activate and Deactivate switch the options' enabled and active
 * flags, and a temporary deactivation records which options were already disabled so that resuming
 * restores only the others.
 */
using System;

using System.Collections.Generic;



using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

using Autodesk.Catalyst.Components.Controls.Objects;

using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;




using System.Xml.Schema;

using System.Drawing;



namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class OptionsCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation, IRibbonControlComboBoxHandler
    {
        /// <summary>
        /// Set after a temporary deactivation; a resume does nothing unless it is true.
        /// </summary>
        private bool mWasTempDeactivated;
        /// <summary>
        /// Current selection. It stays null until an option is selected or added as selected, and
        /// until then SelectedOption reads as an empty string.
        /// </summary>
        protected CommandStateOption mSelectedOption = null;
        private IControl mUnderlyingControl;
        private string mOptionsGroupName = "";
        /// <summary>
        /// When true, SelectOption raises PreOptionChange before changing the selection.
        /// </summary>
        private bool mbFirePreOptionChange = false;
        /// <summary>
        /// Combo box minimum width, applied only when greater than zero.
        /// </summary>
        private int mMinWidth = 0;
        /// <summary>
        /// When true, reselecting the already selected option is ignored, so it cannot be toggled
        /// off and no events fire again.
        /// </summary>
        protected bool mRadioButtonBehaviour = false;
        private UIRepEnum mUIType = UIRepEnum.RIBBONBUTTONS;

        /// <summary>
        /// Options in display order. Names are compared by string equality, and lookups stop at the
        /// first match.
        /// </summary>
        protected List<CommandStateOption> mCmdStateOptions = new List<CommandStateOption>();

        /// <summary>
        /// When false, CreateRibbonUIRepresentation builds nothing.
        /// </summary>
        private bool mShowRibbon = true;

        public OptionsCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            mActive = true;
        }

        public OptionsCommandState(Application app, FreewayCmdInteractor interactor, bool radiobuttonBehaviour)
            : base(app, interactor)
        {
            mActive = true;
            mRadioButtonBehaviour = radiobuttonBehaviour;
        }

        public bool ShowRibbon
        {
            get
            {
                return mShowRibbon;
            }
            set
            {
                mShowRibbon = value;
            }
        }

        /// <summary>
        /// This command state will be the one that is fired when its parent command is activated.
        /// </summary>
        public void ActivateThis()
        {
            // Runs a fresh activation, which marks every option active rather than restoring
            // enabled flags.
            Activate(false);
        }

        /// <summary>
        /// On resume it returns early, without calling the base class, unless the last deactivation
        /// was temporary; otherwise it re-enables every option the user had not disabled before. A
        /// fresh activation only marks options active and leaves their enabled flags alone.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (resuming)
            {
                if (!mWasTempDeactivated) return;
                foreach (CommandStateOption option in mCmdStateOptions)
                {
                    if (!option.UserDisabled)
                        option.Enabled = true;
                }
                UpdateRibbonControl();
            }
            else
            {
                foreach (CommandStateOption option in mCmdStateOptions)
                    option.Active = true;
            }
            base.Activate(resuming);

        }

        /// <summary>
        /// When the state is already inactive, a temporary deactivation just clears
        /// mWasTempDeactivated and stops, while a permanent one still runs the full path.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            if (!mActive)
                if (temporary)
                {
                    mWasTempDeactivated = false;
                    return;
                }

            // Records each option's enabled flag as UserDisabled before overwriting it. A
            // temporary deactivation then disables all options and a permanent one enables all.
            // For example, with A enabled and B disabled, a temporary deactivation leaves both
            // disabled with B marked UserDisabled, and the resume re-enables only A.
            foreach (CommandStateOption cmdStateOption in this.mCmdStateOptions)
            {
                if (!cmdStateOption.Enabled)
                    cmdStateOption.UserDisabled = true;
                else
                    cmdStateOption.UserDisabled = false;
                cmdStateOption.Enabled = !temporary;
            }

            // Only a permanent deactivation marks options inactive.
            if (!temporary)
            {
                foreach (CommandStateOption option in mCmdStateOptions)
                    option.Active = false;
            }
            UpdateRibbonControl();

            base.Deactivate(temporary);

            // The flag is set after the base call; the resume check in Activate reads it.
            if (temporary)
                mWasTempDeactivated = true;
        }

        public void SetUIType(UIRepEnum type)
        {
            mUIType = type;
            // Toggle-off protection only applies to button groups. Switching to any other UI type
            // turns it off, even if the constructor asked for it.
            if (type != UIRepEnum.RIBBONBUTTONS)
                mRadioButtonBehaviour = false;
        }

        internal string OptionsRibbonGroupName
        {
            get { return mOptionsGroupName; }
        }

        public bool FirePreOptionChange
        {
            get
            {
                return mbFirePreOptionChange;
            }
            set
            {
                mbFirePreOptionChange = value;
            }
        }

        public int MinWidth
        {
            set
            {
                mMinWidth = value;
            }
        }
		
		/// <summary>
		/// Adds an option without touching the current selection; duplicate names are allowed, but
		/// lookups only reach the first.
		/// </summary>
		public void AddCommandStateOption(string optionName)
        {
            CommandStateOption cmdStateOption = new CommandStateOption(this, optionName);
            mCmdStateOptions.Add(cmdStateOption);
        }

        /// <summary>
        /// A selected option becomes the current selection; earlier options' Selected flags are not
        /// cleared here.
        /// </summary>
        public void AddCommandStateOption(string optionName, bool selected)
        {
            CommandStateOption cmdStateOption = new CommandStateOption(this, optionName);
            cmdStateOption.Selected = selected;
            if (selected)
                mSelectedOption = cmdStateOption;

            mCmdStateOptions.Add(cmdStateOption);
        }

        /// <summary>
        /// Apply/cancel options take their icon from a lookup by option name and are not shown
        /// pressed when selected.
        /// </summary>
        public void AddApplyCancelOption(string optionName)
        {
            CommandStateOption cmdStateOption = new CommandStateOption(this, optionName);
            cmdStateOption.DisplayButtonPressedWhenSelected = false;
            cmdStateOption.ControlIcon = Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn.Statics.GetIcon(optionName);
            mCmdStateOptions.Add(cmdStateOption);
        }

        /// <summary>
        /// Removes every option but leaves mSelectedOption as it was, so SelectedOption can still
        /// return the old name.
        /// </summary>
        public void ClearCommandStateOptions()
        {
            mCmdStateOptions.Clear();
            UpdateRibbonControl();
        }

        public virtual string SelectedOption
        {
            get
            {
                if (mSelectedOption != null)
                    return mSelectedOption.Name;
                else
                    return string.Empty;
            }
            // Selects the first option with the given name through SelectOption, events included;
            // an unknown name is ignored.
            set
            {
                foreach (CommandStateOption option in mCmdStateOptions)
                {
                    if (option.Name == value)
                    {
                        SelectOption(option);
                        return;
                    }
                }
            }
        }
		
		/// <summary>
		/// Changes only the first option with that name and refreshes the ribbon on a match; an
		/// unknown name does nothing.
		/// </summary>
		public virtual void EnableOption(string optionName, bool enable)
        {
            foreach (CommandStateOption option in mCmdStateOptions)
            {
                if (option.Name == optionName)
                {
                    option.Enabled = enable;
                    UpdateRibbonControl();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false for an unknown name.
        /// </summary>
        public virtual bool IsOptionEnabled(string optionName)
        {
            foreach (CommandStateOption option in mCmdStateOptions)
                if (option.Name == optionName)
                    return option.Enabled;
            return false;
        }

        /// <summary>
        /// With radio behaviour, picking the already selected name returns before any event.
        /// Otherwise PreOptionChange fires, if enabled, while mSelectedOption still holds the old
        /// option. Every option whose name equals the new one is then marked selected and all
        /// others cleared, the ribbon is refreshed, and OptionChanged fires last.
        /// </summary>
        internal virtual void SelectOption(CommandStateOption selectedOption)
        {
            if (mRadioButtonBehaviour && mSelectedOption != null && mSelectedOption.Name == selectedOption.Name) return;

            if (FirePreOptionChange)
                FireCommandStateEvent(new OptionCommandStateEventArgs(OptionCommandStateEventArgs.ContextArgs.PreOptionChange));

            mSelectedOption = selectedOption;

            foreach (CommandStateOption option in mCmdStateOptions)
                option.Selected = (option.Name == selectedOption.Name);

            UpdateRibbonControl();

            FireCommandStateEvent(new OptionCommandStateEventArgs(OptionCommandStateEventArgs.ContextArgs.OptionChanged));
        }

        /// <summary>
        /// Creates the page group only while the state is active and removes an existing group once
        /// the state is inactive. Otherwise it fills the group either with one combo box or by
        /// letting each option add its own controls to the page.
        /// </summary>
        public virtual void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            if (!mShowRibbon) return;

            string groupId = CmdInteractor.Command.UniqueIdentifier + "." + mOptionsGroupName;
            RibbonPageGroup group = null;

            foreach (RibbonPageGroup grp in ribbonPage.Groups)
            {
                if (grp.UniqueIdentifier == groupId)
                    group = grp;
            }
            if (group == null)
            {
                // only create this group if it should be visible right now
                if (!Active)
                    return;

                group = controlDefinitions.CreateRibbonPageGroup(groupId);
                int idx = CmdInteractor.GetRibbonPageGroupIndex(mOptionsGroupName);
                group.Order = (uint)idx;

                if (ribbonPage.Groups.Count <= idx)
                {
                    ribbonPage.Groups.Add(group);
                }
                else
                {
                    // Inserts before the first group whose Order is at least idx, keeping groups
                    // sorted by Order. For example, with orders 0, 2, 5, 7 and idx 3, i stops at 2
                    // and the new group lands between 2 and 5.
                    int i = 0;
                    foreach (RibbonPageGroup grp in ribbonPage.Groups)
                    {
                        if (grp.Order >= idx)
                            break;
                        ++i;
                    }
                    ribbonPage.Groups.Insert(i, group);
                }

                group.Text = mOptionsGroupName;
            }
            // if we're no longer active, we have to remove the active ribbon groups.
            if (!Active)
            {
                // The lookup above then finds nothing, so a later call while active creates a new
                // group.
                ribbonPage.Groups.Remove(group);
                return;
            }

            if (mUIType == UIRepEnum.RIBBONCOMBOBOX)
            {
                CreateRibbonComboRepresentation(controlDefinitions, group);
                return;
            }

            foreach (CommandStateOption option in mCmdStateOptions)
                option.CreateRibbonUIRepresentation(controlDefinitions, ribbonPage);

        }

        /// <summary>
        /// Rebuilds the combo on each call: any previous combo with the same identifier is removed
        /// first. The new combo holds only enabled options and gets this state as its handler,
        /// through the combo handler interface this class implements.
        /// </summary>
        public void CreateRibbonComboRepresentation(ControlDefinitions controlDefinitions, RibbonPageGroup ribbonPageGroup)
        {
            RemoveRibbonRepresentationFromGroup(ribbonPageGroup);

            // The identifier is the command identifier, a dot, this state's identifier with spaces
            // removed, and "ComboBox"; RemoveRibbonRepresentationFromGroup builds the same string.
            RibbonControlComboBox combo = controlDefinitions.CreateRibbonControlComboBox(CmdInteractor.Command.UniqueIdentifier + "." + UniqueIdentifier.Replace(" ", "") + "ComboBox");

            foreach (CommandStateOption option in mCmdStateOptions)
            {
                if (option.Enabled)
                    option.FillRibbonComboRepresentation(controlDefinitions, combo);
            }

            combo.Handler = this;
            ribbonPageGroup.Controls.Add(combo);

            if (mMinWidth > 0)
                combo.MinWidth = mMinWidth;
        }

        private void RemoveRibbonRepresentationFromGroup(RibbonPageGroup group)
        {
            // Removes only the first matching control and stops at once, so the loop never
            // continues over the changed collection.
            string id = CmdInteractor.Command.UniqueIdentifier + "." + UniqueIdentifier.Replace(" ", "") + "ComboBox";

            foreach (RibbonControl ctrl in group.Controls)
            {
                if (ctrl.UniqueIdentifier == id)
                {
                    group.Controls.Remove(ctrl);
                    return;
                }
            }
        }

        public System.Drawing.Icon ControlIcon
        {
            set
            { }
        }

        public string ControlText
        {
            set
            {
                mOptionsGroupName = value;
            }
        }

        /// <summary>
        /// In button mode each option refreshes its own control. In combo mode the combo comes from
        /// Advise: nothing happens when no combo is linked or nothing is selected, and otherwise
        /// the item whose text equals the selected name becomes selected.
        /// </summary>
        public virtual void UpdateRibbonControl()
        {
            if (mUIType == UIRepEnum.RIBBONBUTTONS)
            {
                foreach (CommandStateOption option in mCmdStateOptions)
                {
                    option.UpdateRibbonControl();
                }
            }
            else if (mUIType == UIRepEnum.RIBBONCOMBOBOX)
            {
                RibbonControlComboBox combo = mUnderlyingControl as RibbonControlComboBox;
                if (combo != null)
                {
                    if (mSelectedOption != null)
                    {
                        foreach (RibbonControlComboBoxItem item in combo.Items)
                        {
                            if (item.Text == mSelectedOption.Name)
                            {
                                combo.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }
            }

        }

        public string ControlRibbonGroupName
        {
            get
            {
                return mOptionsGroupName;
            }
            set
            {
                mOptionsGroupName = value;
            }
        }

        /// <summary>
        /// The sender is the chosen combo item. Its Value, read as a string, is matched against
        /// option names, and the first match goes through SelectOption; a non-string value matches
        /// no named option.
        /// </summary>
        public void OnSelectedValueChanged(object sender, EventArgs e)
        {
            foreach (CommandStateOption option in mCmdStateOptions)
            {
                RibbonControlComboBoxItem combo = (RibbonControlComboBoxItem)sender;
                if (option.Name == combo.Value as string)
                {
                    SelectOption(option);
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the control UpdateRibbonControl uses in combo mode; UnAdvise clears it whatever
        /// control is passed.
        /// </summary>
        public void Advise(IControl control)
        {
            mUnderlyingControl = control;
        }
        public void UnAdvise(IControl control)
        {
            mUnderlyingControl = null;
        }
        public void OnPreCreate(IControl control)
        { }

    }
}
