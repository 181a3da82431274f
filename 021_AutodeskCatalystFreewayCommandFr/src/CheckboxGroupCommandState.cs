/*
 * Manages a set of ribbon checkboxes for a command: an optional master checkbox plus sub-items
 * kept in named groups, with each group shown as its own ribbon sub-group. Items are added through
 * the AddCheckboxItem overloads. CreateRibbonUIRepresentation then builds or refreshes the ribbon
 * group. Later changes flow through SelectItem, EnableOption, Activate and Deactivate, which
 * update item flags and call UpdateRibbonControl to push them to the controls. Checking the master
 * copies its state to every sub-item, while changing a sub-item sets the master checked only when
 * every sub-item is checked, and each change raises a checkbox command-state event.
 */
using Autodesk.Catalyst.Components.Controls.Objects;


using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

using Autodesk.Catalyst.Freeway.Components.FIUtility;

using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;

using ControlSizeEnum = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSize;

using System;

using System.Collections.Generic;




namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class CheckboxGroupCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation
    {

        /// <summary>
        /// Master checkbox, kept outside mCmdStateItems, so loops over the groups never touch it
        /// and SelectedValues never reports its value.
        /// </summary>
        private CommandStateCheckbox mMasterStateItem = null;
        /// <summary>
        /// Name SelectItem uses to recognise the master; it stays empty while no master has been
        /// added.
        /// </summary>
        private string mMasterItemName = "";

        /// <summary>
        /// Sub-items keyed by group name. Each key becomes one ribbon sub-group whose identifier is
        /// the key itself, and list order is the order in which the checkboxes are placed.
        /// </summary>
        protected Dictionary<string, List<CommandStateCheckbox>> mCmdStateItems = new Dictionary<string, List<CommandStateCheckbox>>();
        private IControl mUnderlyingControl;

        /// <summary>
        /// Ribbon group caption and the suffix of its identifier, set through ControlText or
        /// ControlRibbonGroupName.
        /// </summary>
        private string mOptionsGroupName = "";

        private CommandStateCheckbox mLastSelectedItem = null;

        /// <summary>
        /// Disabled small button appended to the last sub-group when the sub-groups are first
        /// built, kept so UpdateRibbonControl can disable it again.
        /// </summary>
        private RibbonControlButton mPlacementHolder = null;

        public CheckboxGroupCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            mActive = true; ;
        }

        public CheckboxGroupCommandState(Application app, FreewayCmdInteractor interactor, bool radiobuttonBehaviour)
            : base(app, interactor)
        {
            mActive = true; ;
        }

        /// <summary>
        /// Most recent item passed to SelectItem, master or sub-item, recorded before any other
        /// handling.
        /// </summary>
        public CommandStateCheckbox LastSelectedItem
        {
            get
            {
                return mLastSelectedItem;
            }
        }
		
		/// <summary>
		/// When bIsMaster is set the item becomes the master and groupName is ignored; a later
		/// master replaces an earlier one rather than adding a second.
		/// </summary>
		public void AddCheckboxItem(string itemName, string groupName, object itemValue, System.Drawing.Icon controlIcon, bool bSelected, bool bIsMaster)
        {
            CommandStateCheckbox item = new CommandStateCheckbox(this, itemName, itemValue);
            item.Selected = bSelected;
            item.Icon = controlIcon;
            if (bIsMaster)
            {
                mMasterItemName = itemName;
                mMasterStateItem = item;
            }
            else
                AddSubItem(groupName, item);
        }

        /// <summary>
        /// Master handling matches the icon overload; the icon is left unset.
        /// </summary>
        public void AddCheckboxItem(string itemName, string groupName, object itemValue, bool bSelected, bool bIsMaster)
        {
            CommandStateCheckbox item = new CommandStateCheckbox(this, itemName, itemValue);
            item.Selected = bSelected;
            if (bIsMaster)
            {
                mMasterItemName = itemName;
                mMasterStateItem = item;
            }
            else
                AddSubItem(groupName, item);
        }

        /// <summary>
        /// Always adds a sub-item; no master can be made through this overload.
        /// </summary>
        public void AddCheckboxItem(string itemName, string groupName, object itemValue, bool bSelected)
        {
            CommandStateCheckbox item = new CommandStateCheckbox(this, itemName, itemValue);
            item.Selected = bSelected;
            AddSubItem(groupName, item);
        }

        public void AddCheckboxItem(string itemName, string groupName, object itemValue, System.Drawing.Icon controlIcon, bool bSelected)
        {
            CommandStateCheckbox item = new CommandStateCheckbox(this, itemName, itemValue);
            item.Selected = bSelected;
            item.Icon = controlIcon;

            AddSubItem(groupName, item);
        }
		
		/// <summary>
		/// Selection is not set here, so the item keeps whatever Selected state a new
		/// CommandStateCheckbox starts with.
		/// </summary>
		public void AddCheckboxItem(string itemName, string groupName, object itemValue, System.Drawing.Icon controlIcon)
        {
            CommandStateCheckbox item = new CommandStateCheckbox(this, itemName, itemValue);
            item.Icon = controlIcon;

            AddSubItem(groupName, item);
        }


        /// <summary>
        /// Creates the group's list the first time a group name is seen, then appends to it. Names
        /// are not checked for duplicates, so one name can appear twice in a group or across
        /// groups.
        /// </summary>
        internal void AddSubItem(string groupName, CommandStateCheckbox item)
        {            
            List<CommandStateCheckbox> items = null;

            if (!mCmdStateItems.ContainsKey(groupName))
            {
                items = new List<CommandStateCheckbox>();
                mCmdStateItems.Add(groupName, items);
            }
            else
                items = mCmdStateItems[groupName];

            items.Add(item);
        }

        /// <summary>
        /// Only a resume re-enables the sub-items and refreshes the ribbon; a fresh activation
        /// leaves item flags as they are. The base class runs after the items are updated.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            if (resuming)
            {
                foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
                {
                    foreach (CommandStateCheckbox item in kvp.Value)
                    {
                        item.Enabled = true;
                    }
                }
                UpdateRibbonControl();
            }
            base.Activate(resuming);
        }

        /// <summary>
        /// A temporary deactivation disables every sub-item. The ribbon is refreshed before the
        /// base class is notified, and the master's Enabled flag is not touched here.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
            {
                foreach (CommandStateCheckbox item in kvp.Value)
                {
                    // A permanent deactivation re-enables every item.
                    item.Enabled = !temporary;
                }
            }
            UpdateRibbonControl();
            base.Deactivate(temporary);
        }

        internal string OptionsRibbonGroupName
        {
            get { return mOptionsGroupName; }
        }

        /// <summary>
        /// Removes all sub-items and groups but keeps the master item and its name, so SelectItem
        /// still recognises the master afterwards.
        /// </summary>
        public void ClearCommandStateOptions()
        {
            mCmdStateItems.Clear();
            UpdateRibbonControl();
        }
		
		/// <summary>
		/// Changes the first sub-item with the given name, searching groups in dictionary order,
		/// and refreshes the ribbon only on a match. An unknown name does nothing, and the master
		/// cannot be reached this way.
		/// </summary>
		public void EnableOption(string itemName, bool enable)
        {
            foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
            {
                foreach (CommandStateCheckbox item in kvp.Value)
                {
                    if (item.Name == itemName)
                    {
                        item.Enabled = enable;
                        UpdateRibbonControl();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the master's checked state onto every sub-item and refreshes each item's own
        /// control; mMasterStateItem must be set before this runs.
        /// </summary>
        internal void SelectMasterItem()
        {

            foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
            {
                foreach (CommandStateCheckbox item in kvp.Value)
                {
                    item.Selected = mMasterStateItem.Selected;
                    item.UpdateRibbonControl();
                }
            }
        }

        /// <summary>
        /// Only the master's name has an effect: it forces the master checked and runs the full
        /// master path, which checks every sub-item and raises SelectedAll. Any other name is
        /// ignored.
        /// </summary>
        public void SelectItem(string itemName)
        {
            if (itemName == mMasterItemName)
            {
                mMasterStateItem.Selected = true;
                SelectItem(mMasterStateItem);
            }
        }

        /// <summary>
        /// Reads the item's current Selected flag to decide the outcome, so callers set that flag
        /// before calling, as SelectItem(string) does.
        /// </summary>
        public void SelectItem(CommandStateCheckbox selectedItem)
        {
            // store it for possible future use
            mLastSelectedItem = selectedItem;
            // Master toggled: its state is pushed to all sub-items, and the event reports
            // SelectedAll or UnSelectedAll from the master's new state.
            if (selectedItem.Name == mMasterItemName)
            {
                SelectMasterItem();
                UpdateRibbonControl();
                if (selectedItem.Selected)
                {
                    this.FireCommandStateEvent(new CheckboxCommandStateEventArgs(CheckboxCommandStateEventArgs.ContextArgs.SelectedAll));
                }
                else
                {
                    this.FireCommandStateEvent(new CheckboxCommandStateEventArgs(CheckboxCommandStateEventArgs.ContextArgs.UnSelectedAll));
                }
            }
            else
            {
                // A sub-item changed, so the master becomes checked only if every sub-item is
                // checked. For example, with three sub-items of which two are checked, allSelected
                // ends false and the master is unchecked; checking the third makes it true.
                bool allSelected = true;
                foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
                {
                    foreach (CommandStateCheckbox item in kvp.Value)
                    {
                        if (item.Selected == false)
                        {
                            allSelected = false;
                        }
                    }
                }
                // Without a master the scan still runs, but only the refresh and the ItemChanged
                // event follow.
                if (mMasterStateItem != null)
                {
                    mMasterStateItem.Selected = allSelected;
                }
                UpdateRibbonControl();
                this.FireCommandStateEvent(new CheckboxCommandStateEventArgs(CheckboxCommandStateEventArgs.ContextArgs.ItemChanged));
            }
        }

        /// <summary>
        /// The master matches only when both its name and its ControlRibbonGroupName equal the
        /// arguments. Sub-items are looked up only in the list for groupName, and an unknown group
        /// or name returns false.
        /// </summary>
        public bool IsItemChecked(string name, string groupName)
        {
            if (mMasterStateItem != null && mMasterStateItem.ControlRibbonGroupName == groupName && mMasterStateItem.Name == name)
                return mMasterStateItem.Selected;

            if (mCmdStateItems.ContainsKey(groupName))
            {
                var items = mCmdStateItems[groupName];
                foreach (var item in items)
                {
                    if (item.Name == name)
                        return item.Selected;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new list on each read holding the values of checked sub-items, in group and
        /// then insertion order. The master's value is never included, and an empty state gives an
        /// empty list.
        /// </summary>
        public List<Object> SelectedValues
        {
            get
            {
                List<object> checkList = new List<object>();

                foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
                {
                    foreach (CommandStateCheckbox item in kvp.Value)
                    {
                        if (item.Selected)
                        {
                            checkList.Add(item.Value);
                        }
                    }
                }
                return checkList;
            }
        }

        /// <summary>
        /// Builds the ribbon group on first use and refreshes it on later calls. Each control is
        /// looked up by identifier and reused if present, so only missing controls are created and
        /// added, while existing ones get their enabled, checked, text and handler values
        /// rewritten.
        /// </summary>
        public virtual void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            // The group identifier joins the command's identifier and the group caption with a
            // dot; the search keeps the last group with that identifier.
            string groupId = CmdInteractor.Command.UniqueIdentifier + "." + mOptionsGroupName;
            RibbonPageGroup group = null;

            foreach (RibbonPageGroup grp in ribbonPage.Groups)
            {
                if (grp.UniqueIdentifier == groupId)
                    group = grp;
            }

            if (group == null)
            {
                group = controlDefinitions.CreateRibbonPageGroup(groupId);
                // The position comes from the interactor. An index at or past the end of the
                // current group list appends instead of inserting; for example, index 4 with 3
                // groups appends.
                int idx = CmdInteractor.GetRibbonPageGroupIndex(mOptionsGroupName);
                group.Order = (uint)idx;

                if (ribbonPage.Groups.Count <= idx)
                {
                    ribbonPage.Groups.Add(group);
                }
                else
                {
                    ribbonPage.Groups.Insert(idx, group);
                }

                group.Text = mOptionsGroupName;
            }

            /****** ADD ROW BREAK *************/
            RibbonControlSeperator cntrlSep2 = controlDefinitions.CreateRibbonControlSeparator();
            cntrlSep2.SeparatorStyle = RibbonControlSeparatorStyle.PanelTitle;

            RibbonControlSeperator cntrlSep = controlDefinitions.CreateRibbonControlSeparator();
            cntrlSep.SeparatorStyle = RibbonControlSeparatorStyle.BorderRight;

            // One row-break instance is shared: the same object is added after every newly created
            // sub-item checkbox.
            RibbonControlRowBreak rowBreak = controlDefinitions.CreateRibbonControlRowBreak();

            if (mMasterStateItem != null)
            {
                /****** Master Item *************/
                RibbonControlCheckBox masterItem = null;
                // The master's identifier uses a dot separator, unlike sub-item identifiers, which
                // join the state's identifier and the item name with no separator.
                string masterItemName = this.UniqueIdentifier + "." + mMasterStateItem.Name;

                foreach (RibbonControl rc in group.Controls)
                {
                    if (rc.UniqueIdentifier == masterItemName)
                    {
                        masterItem = rc as RibbonControlCheckBox;
                        break;
                    }
                }

                bool bAdd = false;
                if (masterItem == null)
                {
                    masterItem = controlDefinitions.CreateRibbonControlCheckBox(masterItemName);
                    bAdd = true;
                }
                if (mMasterStateItem.Icon != null)
                {
                    masterItem.Icon = mMasterStateItem.Icon;
                }

                masterItem.Enabled = mMasterStateItem.Enabled;
                masterItem.IsChecked = mMasterStateItem.Selected;
                masterItem.Text = mMasterStateItem.Name;
                masterItem.Handler = mMasterStateItem;
                // The master and the panel-title separator are added only when the master control
                // is new, and the separator is skipped when there are no sub-groups.
                if (bAdd)
                {
                    group.Controls.Add(masterItem);

                    if (mCmdStateItems.Count > 0)
                        group.Controls.Add(cntrlSep2);
                }
            }

            // Counts sub-groups created during this call. The placeholder is added only when the
            // count reaches the total number of groups, which happens on the last group only when
            // every sub-group was new; for example, three new groups add it to the third.
            int iLastCheck = 0;
            foreach (KeyValuePair<string, List<CommandStateCheckbox>> kvp in mCmdStateItems)
            {
                bool bNewControl = false;
                // Add a subgroup for each key.
                RibbonPageSubGroup cbGroup = null;
                foreach (RibbonControl rc in group.Controls)
                {
                    if (rc.UniqueIdentifier == kvp.Key)
                        cbGroup = rc as RibbonPageSubGroup;

                }
                if (cbGroup == null)
                {
                    bNewControl = true;
                    cbGroup = controlDefinitions.CreateRibbonPageSubGroup(kvp.Key);
                }

                // Add a checkbox control linked to the CommandStateCheckbox item.
                foreach (CommandStateCheckbox item in kvp.Value)
                {                        
                    // For example, a state identifier "Filter" and item "Walls" give
                    // "FilterWalls".
                    var itemUID = this.UniqueIdentifier + item.Name;

                    RibbonControlCheckBox control = null;
                    foreach (RibbonControl rc in cbGroup.Controls)
                    {
                        if (rc.UniqueIdentifier == itemUID)
                        {
                            control = rc as RibbonControlCheckBox;
                            break;
                        }
                    }

                    bool bAdd = false;
                    if (control == null)
                    {
                        control = controlDefinitions.CreateRibbonControlCheckBox(this.UniqueIdentifier + item.Name);
                        // New sub-item checkboxes are small and, with ShowText set false below,
                        // appear without their text.
                        control.RibbonControlSize = ControlSizeEnum.Small;
                        bAdd = true;
                    }
                    if (item.Icon != null)
                    {
                        control.Icon = item.Icon;
                    }
                    control.Enabled = item.Enabled;
                    control.IsChecked = item.Selected;
                    control.Text = item.Name;
                    control.ShowText = false;
                    control.Handler = item;

                    // Links the item to its control so the item's own UpdateRibbonControl, called
                    // from this class, can refresh it.
                    item.UnderlyingControl = control;

                    if (bAdd)
                    {
                        /****** ADD ROW BREAK *************/
                        cbGroup.Controls.Add(control);
                        cbGroup.Controls.Add(rowBreak);
                    }
                }

                // Only a new sub-group is added to the page group; an existing one is already
                // there with its checkboxes updated in place.
                if (bNewControl)
                {
                    iLastCheck++;
                    if (iLastCheck == mCmdStateItems.Count)
                    {
                        mPlacementHolder = controlDefinitions.CreateRibbonControlButton("SpaceHolder");
                        mPlacementHolder.RibbonControlSize = ControlSizeEnum.Small;
                        mPlacementHolder.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
                        mPlacementHolder.Enabled = false;
                        cbGroup.Controls.Add(mPlacementHolder);
                    }
                    group.Controls.Add(cbGroup);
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
        /// Pushes state to the ribbon in three steps. The master's checked state is written to its
        /// control when one is linked, then each sub-item refreshes its own control, and finally
        /// the placeholder is disabled again.
        /// </summary>
        public virtual void UpdateRibbonControl()
        {

            if (mMasterStateItem != null && mMasterStateItem.UnderlyingControl != null)
            {

                IRibbonControlCheckBox masterControl = mMasterStateItem.UnderlyingControl as IRibbonControlCheckBox;
                masterControl.CheckState = mMasterStateItem.Selected;
            }

            foreach (List<CommandStateCheckbox> list in mCmdStateItems.Values)
            {
                foreach (CommandStateCheckbox item in list)
                {
                    item.UpdateRibbonControl();
                }
            }
            // If we've allowed space on the first menu item, disable it to 
            // eliminate having an actionable menu item for no reason.
            if (mPlacementHolder != null)
            {
                mPlacementHolder.Enabled = false;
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
        /// Stores the control handed in; UnAdvise clears it whatever control is passed.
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
