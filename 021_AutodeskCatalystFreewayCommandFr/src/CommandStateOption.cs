/*
 * Represents one selectable option of an options command state, shown either as a ribbon button or
 * as an item in a ribbon combo box. It keeps selection, enabled and icon state in its own fields
 * and pushes that state onto whatever control is attached through Advise, either when the control
 * is attached or when UpdateRibbonControl is called. A button click is ignored unless the owning
 * interactor is the document's active one; otherwise the option marks itself selected and passes
 * itself to the owning state's SelectOption. Creating, reusing and removing ribbon buttons all
 * match on the owning state's identifier joined to the option name, so they depend on that name
 * staying the same.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using System.Drawing;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.PlugIn;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class CommandStateOption : IImplementsRibbonUIRepresentation, IRibbonControlButtonHandler
    {

        public CommandStateOption(OptionsCommandState optionsCmdState, String name)
        {
            mOptionsCmdState = optionsCmdState;
            mName = name;
        }


        public bool DisplayButtonPressedWhenSelected
        {
            set
            {
                mbDisplayButtonPressedWhenSelected = value;
            }
        }


        public String Name
        {
            get
            {
                return mName;
            }
        }

        public System.Drawing.Icon Icon
        {
            get
            {
                return mControlIcon;
            }
        }

        public bool Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                mSelected = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return mEnabled;
            }
            set
            {
                mEnabled = value;
            }
        }

        /// <summary>
        /// Set to retain the contents of icon. If false, avoids searching, and sets icon to null.
        /// </summary>
        public bool Active
        {
            set
            {
                if (value)
                {
                    // The icon is looked up by the name as it is now, so a later ControlText
                    // change does not refresh the icon until Active is set to true again.
                    mControlIcon = UI.CommandFramework.PlugIn.Statics.GetIcon(mName);

                } else
                {
                    mControlIcon = null;
                }
            }
        }




        internal bool UserDisabled
        {
            get { return mbUserDisabled; }
            set 
            {
                mbUserDisabled = value; 
            }
        }

        #region IControlHandler stuff

        public void OnClick(IRibbonControlButton button)
        {
            // Clicks that arrive while another interactor is active are dropped, so this option
            // changes only while its own command is the active interactor.
            if (mOptionsCmdState.CmdInteractor.Application.ActiveDocument.Interactors.ActiveInteractor != mOptionsCmdState.CmdInteractor)
            {
                return;
            }

            // The flag is set before SelectOption runs, so the owning state already sees this
            // option as selected.
            mSelected = true;
            mOptionsCmdState.SelectOption(this);
        }

        public void Advise(IControl control)
        {
            mUnderlyingControl = control;

            // Only button controls receive state. Pressed is copied only when
            // DisplayButtonPressedWhenSelected is true, which is the default; Enabled is always
            // copied.
            if (mUnderlyingControl is IRibbonControlButton)
            {
                
                 if (mbDisplayButtonPressedWhenSelected)
                 {
                     (mUnderlyingControl as IRibbonControlButton).Pressed = mSelected;
                 }
                (mUnderlyingControl as IRibbonControlButton).Enabled = mEnabled;
            }
        }

        public void UnAdvise(IControl control)
        {
            mUnderlyingControl = null;
        }

        public void OnPreCreate(IControl control)
        {
        }

        #endregion IControlHandler stuff

        #region Ribbon stuff

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            // first find the right group for this option
            RibbonPageGroup ribbonGroupForOptions = null;

            // The options group is identified by the command identifier, a dot, and the group
            // name. If several groups match, the last match wins.
            String groupRegisteredIdentifier = mOptionsCmdState.CmdInteractor.Command.UniqueIdentifier + "." + mOptionsCmdState.OptionsRibbonGroupName;
            foreach (RibbonPageGroup group in ribbonPage.Groups)
            {
                if (group.UniqueIdentifier == groupRegisteredIdentifier)
                {
                    ribbonGroupForOptions = group;
                }
            }

            // No separator is added, so a state identifier "Cmd.State" and the name "Fine" give
            // "Cmd.StateFine".
            String registeredIdentifier = mOptionsCmdState.UniqueIdentifier + Name;

            // see if a control already exists
            bool isNewControl = false;
            RibbonControlButton controlButton = null;

            foreach (RibbonControl existingControl in ribbonGroupForOptions.Controls)
            {
                if (existingControl.UniqueIdentifier == registeredIdentifier)
                {
                    controlButton = existingControl as RibbonControlButton;
                }
            }
            
            // A reused button keeps its place in the group; only a newly created button is
            // appended.
            if (controlButton == null)
            {
                controlButton = controlDefinitions.CreateRibbonControlButton(mOptionsCmdState.UniqueIdentifier + Name);
                isNewControl = true;
            }

            // A null icon leaves any icon already on a reused button unchanged.
            if (mControlIcon != null)
            {
                controlButton.Icon = mControlIcon;
            }
            controlButton.Enabled = mEnabled;
            // IsChecked mirrors selection whatever DisplayButtonPressedWhenSelected says.
            controlButton.IsChecked = mSelected;
            controlButton.Text = mName;
            // Registering this object as the handler routes clicks to OnClick and attachment to
            // Advise.
            controlButton.Handler = this;


            // if it is new, add it
            if (isNewControl)
            {
                ribbonGroupForOptions.Controls.Add(controlButton);
            }
        }

        internal void RemoveRibbonRepresentationFromGroup(RibbonPageGroup group)
        {
            
            String registeredIdentifier = mOptionsCmdState.UniqueIdentifier + Name;
            // The break after the first match also stops enumeration of a collection that has just
            // been modified.
            foreach (RibbonControl control in group.Controls)
            {
                if (control.UniqueIdentifier == registeredIdentifier)
                {
                    group.Controls.Remove(control);
                    break;
                }
            }
        }


        public void FillRibbonComboRepresentation(ControlDefinitions controlDefinitions, RibbonControlComboBox box)
        {
            // use our same name for ribbon combo boxes
            RibbonControlComboBoxItem comboItem = controlDefinitions.CreateRibbonControlComboBoxItem((box.UniqueIdentifier + ".Item" + mName));
            comboItem.Value = mName;
            comboItem.Text = mName;
            if (this.Selected)
            {
                box.SelectedItem = comboItem;
            }

            comboItem.Enabled = this.Enabled;

            box.Items.Add(comboItem);
        }

        #endregion Ribbon stuff

       

        public System.Drawing.Icon ControlIcon
        {
            set { mControlIcon = value; }
        }

        public String ControlText
        {
            set { mName = value; }
        }

        /// <summary>
        /// Call this after changing Selected or Enabled, because those setters only store the
        /// value. It does nothing when no button is attached.
        /// </summary>
        public void UpdateRibbonControl()
        {
            if (mUnderlyingControl is IRibbonControlButton)
            {

                IRibbonControlButton button = mUnderlyingControl as IRibbonControlButton;
                if (mbDisplayButtonPressedWhenSelected)
                {
                    button.Pressed = mSelected;
                }
                button.Enabled = this.mEnabled;
            }
           
        }

        public String ControlRibbonGroupName
        {
            get { return mOptionsCmdState.ControlRibbonGroupName; }
            set { /* Do nothing, cannot set this, have to use mOptionsCmdState.OptionsRibbonGroupName for all options */ }
        }



        /// <summary>
        /// The owning state supplies the interactor, the identifiers and the group name used above.
        /// </summary>
        OptionsCommandState mOptionsCmdState;
        private String mName = "";

        // icon will be nulled unless option is active.
        private System.Drawing.Icon mControlIcon;

        private bool mSelected = false;
        private bool mEnabled = true;
        private bool mbUserDisabled = false;

        /// <summary>
        /// Advise sets this field and UnAdvise clears it; while it is null, UpdateRibbonControl has
        /// no effect.
        /// </summary>
        IControl mUnderlyingControl;

        private bool mbDisplayButtonPressedWhenSelected = true;

    }
}
