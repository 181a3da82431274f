using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Properties;
using System.Drawing;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Ribbon checkbox bound to one CheckboxGroupCommandState; clicks are forwarded to that group,
    /// which decides what the selection means.
    /// </summary>
    public class CommandStateCheckbox : IImplementsRibbonUIRepresentation, IRibbonControlButtonHandler
    {
        #region Class Variables

        private CheckboxGroupCommandState mGroupCmdState;
        private string mName = "";

        private Icon mControlIcon = Autodesk.Catalyst.Freeway.Properties.FreewayResource.IconSelect;
        private IControl mUnderlyingControl;
        private bool mEnabled = true;
        private bool mSelected = false;
        private object mValue = null;

        #endregion

        /// <summary>
        /// Constructs a CommandStateCheckbox that belongs to the passed in CheckboxGroupCommandState with the passed in display name and Value.
        /// There is no need for unique ID for each checbox since it already association with a parent CommandState (either ribbon commandstate or window commandstate)
        /// and processing will be based on which one is checked.
        /// A check box command state option will be constructed from a check box, and this class will be the means by which 
        /// FreewayCommandStates retrieve and communicate with Win Forms or UI controls
        /// </summary>
        /// <param name="groupCmdState">CheckboxGroupCommandState that is the parent of this checkbox,
        /// there could be more than one checkboxes within one checkboxGroupCommandState (window or ribbon)</param>
        /// <param name="name">display for the choicebox control</param>
        /// <param name="value">value to be associated with this checkbox</param>
        public CommandStateCheckbox(CheckboxGroupCommandState groupCmdState, string name, object value)
        {
            this.mGroupCmdState = groupCmdState;
            this.mName = name;
            this.mValue = value;
        }

        #region Public Properties

        /// <summary>
        /// name of the checkbox button, use Localizable(true) to be localizeable
        /// </summary>
        public string Name
        {
            set { this.mName = value; }
            get { return this.mName; }
        }

        /// <summary>
        /// whether this check box is marked selected (checked) or not.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool Selected
        {
            set { this.mSelected = value; }
            get { return this.mSelected; }
        }

        public bool Enabled
        {
            set { this.mEnabled = value; }
            get { return this.mEnabled; }
        }

        /// <summary>
        /// Value to be return when the parent CheckboxGroupCommandState (window or ribbon) 
        /// returns this checkbox chosen
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object Value
        {
            get { return this.mValue; }
        }

        public Icon Icon
        {
            set { this.mControlIcon = value; }
            get { return this.mControlIcon; }
        }

        public IControl UnderlyingControl
        {
            set { this.mUnderlyingControl = value; }
            get { return this.mUnderlyingControl; }
        }

        #endregion

        #region IRibbonControlButtonHandler

        #region IRibbonControlButtonHandler Inherited

        public void OnClick(IRibbonControlButton checkBox)
        {
            // A click can arrive after another interactor took over, so only the group's own
            // interactor may act on it.
            Interactor activeInteractor = mGroupCmdState.CmdInteractor.Application.ActiveDocument.Interactors.ActiveInteractor;
            if (activeInteractor != mGroupCmdState.CmdInteractor)
                return; // similar to CommandStatePushButton, the active interactor has changed, no need to handle this message.

            // The flag is toggled before the group is told, so SelectItem sees the new checked
            // state.
            this.mSelected = !this.mSelected;

            // whether enabled or disabled, continue to select this item, command state will take care of it.
            this.mGroupCmdState.SelectItem(this);
        }

        #endregion

        #endregion

        #region IImplementUIRepresentation

        public void Advise(IControl control)
        {
            mUnderlyingControl = control;

            // Only ribbon checkboxes get the enabled state pushed; any other control is kept but
            // left untouched.
            IRibbonControlCheckBox ribbonCheckBox = this.UnderlyingControl as IRibbonControlCheckBox;
            if (ribbonCheckBox != null)
            {
                ribbonCheckBox.Enabled = mEnabled;
            }
        }

        public void UnAdvise(IControl control)
        {
            mUnderlyingControl = null;
        }

        public void OnPreCreate(IControl control)
        {
            // nothing
        }

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            // first let's form the right ribbon group name. It should include the command name.

            RibbonPageGroup rpGroup = null;
            // The group id is the command's unique identifier, a dot, then the options group name,
            // so each command gets its own group on a shared page.
            string curGroupName = mGroupCmdState.CmdInteractor.Command.UniqueIdentifier + "." + mGroupCmdState.OptionsRibbonGroupName;
            foreach (RibbonPageGroup rpg in ribbonPage.Groups)
            {
                if (rpg.UniqueIdentifier == curGroupName)
                {
                    rpGroup = rpg;
                }
            }

            // The control id is the group state id followed by the display name, with no
            // separator, so two checkboxes with the same name in one group collide and share one
            // ribbon control.
            string controlUniqueID = this.mGroupCmdState.UniqueIdentifier + this.Name;
            bool isNew = false;
            RibbonControlCheckBox ribbonControl = null;
            // rpGroup is null when no group with the expected id exists on the page, and this loop
            // then throws; the group must be created before this call.
            foreach (RibbonControl rc in rpGroup.Controls)
            {
                if (rc.UniqueIdentifier == controlUniqueID) // already created
                    ribbonControl = rc as RibbonControlCheckBox;
            }

            // An existing control is reused and only refreshed, so calling this again does not add
            // a duplicate.
            if (ribbonControl == null)
            {
                ribbonControl = controlDefinitions.CreateRibbonControlCheckBox(mGroupCmdState.UniqueIdentifier + this.Name);
                isNew = true;
            }

            if (this.mControlIcon != null)
                ribbonControl.Icon = this.mControlIcon;

            ribbonControl.Enabled = this.mEnabled;
            ribbonControl.IsChecked = this.mSelected;
            ribbonControl.Text = this.mName;
            ribbonControl.Handler = this;
            // Only a newly created control is added, because a found one is already in the group.
            if (isNew)
                rpGroup.Controls.Add(ribbonControl);
        }

        internal void RemoveRibbonRepresentationFromGroup(RibbonPageGroup group)
        {
            RibbonControl control = null;
            // The id must match the one built at creation; renaming through Name or ControlText
            // first leaves the old control in place.
            string controlUniqueID = mGroupCmdState.UniqueIdentifier + this.Name;
            foreach (RibbonControl rc in group.Controls)
            {
                if (rc.UniqueIdentifier == controlUniqueID)
                {
                    control = rc;
                    break;
                }
            }

            if (control != null)
                group.Controls.Remove(control);
        }

        public Icon ControlIcon
        {
            set
            {
                mControlIcon = value;
            }
        }

        public string ControlText
        {
            set
            {
                mName = value;
            }
        }

        public void UpdateRibbonControl()
        {
            if (mUnderlyingControl is IRibbonControlCheckBox)
            {
                IRibbonControlCheckBox ribbonNode = mUnderlyingControl as IRibbonControlCheckBox;
                ribbonNode.CheckState = mSelected;
            }
        }

        /// <summary>
        /// The setter ignores its value; the group name always comes from the parent group state.
        /// </summary>
        public string ControlRibbonGroupName
        {
            set { }
            get
            {
                return this.mGroupCmdState.ControlRibbonGroupName;
            }
        }

        #endregion
    }

}
