/*
 * Holds a string value that the user types into a ribbon text box while a command runs. The state
 * is active as soon as it is built, and deactivating it does nothing. CreateRibbonUIRepresentation
 * finds or creates a page group named by the command and the group name, then adds a text box to
 * it and keeps that box in mTextBox. TextBoxText reads the live box text into a cached string, and
 * ControlText reads and writes that same cache. StringValueCommandEventArgs carries a context
 * value and a string to whoever handles the command's events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    #region StringValueCommandState

    public class StringValueCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation
    {
        #region Constructors

        public StringValueCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            //All string value states will be active directly
            mActive = true;
        }

        #endregion

        #region Properties

        public RibbonControlTextBox RibbonTextBox
        {
            get { return mTextBox; }
        }

        public string TextBoxText
        {
            get
            {
                // When there is no box yet, this returns the last cached value: empty at first, or
                // whatever ControlText last set.
                if (mTextBox != null)
                    mTextBoxText = mTextBox.Text;
                return mTextBoxText;
            }
        }

        #endregion

        #region RibbonControl

        /// <summary>
        /// Left empty, so the state keeps mActive set to true and keeps its text box.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
        }

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            //Create ribbon page group
            RibbonPageGroup rGroup = null;
            // Prefixing the command's identifier means each command gets at most one group per
            // group name on a page, and a later call finds and reuses it.
            string strGroupID = mFwInteractor.Command.UniqueIdentifier + "." + mGroupName;

            foreach (RibbonPageGroup group in ribbonPage.Groups)
                if (group.UniqueIdentifier == strGroupID)
                {
                    rGroup = group;
                    break;
                }

            if (rGroup == null)
            {
                rGroup = controlDefinitions.CreateRibbonPageGroup(strGroupID);
                rGroup.Text = mGroupName;
                int iDisplayOrder = CmdInteractor.GetRibbonPageGroupIndex(mGroupName);
                rGroup.Order = (uint)iDisplayOrder;
                //If there are not enough groups, just add the group.
                if (ribbonPage.Groups.Count <= iDisplayOrder)
                    ribbonPage.Groups.Add(rGroup);
                else
                    ribbonPage.Groups.Insert(iDisplayOrder, rGroup); //Otherwise insert it at the display order position.
            }


            //Create text box
            RibbonControlTextBox rTextBox = null;
            // Spaces are stripped from the group name, so a group named "My Group" gives the box
            // the identifier suffix ".MyGroup".
            string strTextBoxID = mFwInteractor.Command.UniqueIdentifier + "." + mGroupName.Replace(" ", "");

            //If already exist, remove it.
            foreach (RibbonControl control in rGroup.Controls)
                if (control.UniqueIdentifier == strTextBoxID)
                {
                    rTextBox = control as RibbonControlTextBox;
                    break;
                }
            // A matching box already in the group is removed and mTextBox is dropped, so a new box
            // is created below. A kept mTextBox is reused only when the group held no matching
            // control.
            if (rTextBox != null)
            {
                rGroup.Controls.Remove(rTextBox);
                rTextBox = null;
                mTextBox = null;
            }

            // This is always true at this point, because the block above clears rTextBox.
            if (rTextBox == null)
            {
                if (mTextBox != null)
                    rTextBox = mTextBox;
                else
                {
                    rTextBox = controlDefinitions.CreateRibbonControlTextBox(strTextBoxID);
                    rTextBox.Prompt = CommandFrameworkRes.IDS_STRINGSTATE_TEXT_PROMPT;
                }
                rGroup.Controls.Add(rTextBox);
            }

            // After this, mTextBox always refers to the box that is now in the group.
            mTextBox = rTextBox;
        }

        public Icon ControlIcon
        {
            // The icon is ignored, because a text box shows no icon here.
            set { }
        }

        public string ControlText
        {
            // Unlike TextBoxText, this never reads the live box, so it can lag behind what the
            // user typed.
            get { return mTextBoxText; }
            set { this.mTextBoxText = value; }
        }

        public void UpdateRibbonControl()
        {
        }

        public string ControlRibbonGroupName
        {
            set { mGroupName = value; }
            get { return mGroupName; }
        }

        #endregion

        #region Data

        private RibbonControlTextBox mTextBox;

        private string mGroupName = Resources.IDS_NAME_TEXT;
        private string mTextBoxText = "";

        #endregion
    }

    #endregion

    #region StringValueCommandEventArgs

    public class StringValueCommandEventArgs : CommandStateEventArgs
    {
        #region Inner Class

        public enum ContextArgs
        {
            Idle,
            ValueChanged
        };

        #endregion

        public StringValueCommandEventArgs(StringValueCommandEventArgs.ContextArgs arg, string strValue)
        {
            this.mContextArg = arg;
            this.mValue = strValue;
        }

        /// <summary>
        /// These are public fields that handlers read directly. mValue defaults to empty if the
        /// constructor is given nothing else.
        /// </summary>
        public StringValueCommandEventArgs.ContextArgs mContextArg;
        public string mValue = string.Empty;
    }

    #endregion
}
