using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Option behavior that implements a ribbon UI representation with an (active) icon, supports having ribbon text,
    /// has a ribbon group that the command will be attached to, and also allows the ribbon page group to be added or removed.
    /// Ribbon controls are instances of the Controls class which implement the command pattern for loose coupling with the
    /// ribbon controls themselves.  They are instantiated by a given instance of the ControlDefinitions class.
    /// </summary>
    /// 
    public abstract class OptionRibbonImplementation : OptionBehaviorImplementation, IImplementsRibbonUIRepresentation
    {
        #region Protected Data Members

        protected RibbonPageGroup mRibbonPageGroup = null;
        protected bool mbSupportRibbonPageRemoval = false;
        protected string mGroupName = "Name";
        protected Dictionary<string, Icon> mOptionRibbonIcons = new Dictionary<string, Icon>();
        protected Dictionary<string, string> mOptionRibbonTexts = new Dictionary<string, string>();

        #endregion


        #region Public methods


        /// <summary>
        /// The dictionaries use indexers, so re-adding an identifier replaces its icon and text,
        /// while the option list gains another node.
        /// </summary>
        public void AddOption(string optionIdentifier, Icon ribbonIcon, string ribbonText)
        {
            AddOption(optionIdentifier);
            mOptionRibbonIcons[optionIdentifier] = ribbonIcon;
            mOptionRibbonTexts[optionIdentifier] = ribbonText;
        }


        /// <summary>
        /// The group is removed only when removal is enabled, since a group found by identifier may
        /// be shared with other options.
        /// </summary>
        public virtual void RemoveRibbonUIRepresentation(RibbonPage ribbonPage)
        {
            if (mRibbonPageGroup != null && SupportRibbonPageRemoval == true)
            {
                ribbonPage.Groups.Remove(mRibbonPageGroup);
            }
        }


        public virtual void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            mRibbonPageGroup = null;

            // The group is keyed by command identifier plus group name, so options of the same
            // command with the same group name share one group.
            string ribbonGroupUniqueIdentifier = mFwInteractor.Command.UniqueIdentifier + "." + mGroupName;

            // is it created before, search for it
            foreach (RibbonPageGroup pageGroup in ribbonPage.Groups)
            {
                if (pageGroup.UniqueIdentifier == ribbonGroupUniqueIdentifier)
                {
                    mRibbonPageGroup = pageGroup;
                    break;
                }
            }

            // if we didn't find, create one
            if (mRibbonPageGroup == null)
            {
                mRibbonPageGroup = controlDefinitions.CreateRibbonPageGroup(ribbonGroupUniqueIdentifier);
                mRibbonPageGroup.Text = mGroupName;
                // The index also becomes the group's order. If it is beyond the current count, the
                // group is appended instead of inserted, which keeps Insert from throwing.
                int index = mFwInteractor.GetRibbonPageGroupIndex(mGroupName);
                mRibbonPageGroup.Order = (uint)index;

                if (ribbonPage.Groups.Count <= index)
                {
                    ribbonPage.Groups.Add(mRibbonPageGroup);
                }
                else
                {
                    ribbonPage.Groups.Insert(index, mRibbonPageGroup);
                }
            }
        }

        #endregion

        #region Public Properties


        public virtual Icon ControlIcon
        {
            set
            {}
        }


        public virtual string ControlText
        {
            set
            {}
        }


        public bool SupportRibbonPageRemoval
        {
            get
            {
                return mbSupportRibbonPageRemoval;
            }
            set
            {
                mbSupportRibbonPageRemoval = value;
            }
        }


        public string ControlRibbonGroupName
        {
            get
            {
                return mGroupName;
            }
            set
            {
                mGroupName = value;
            }
        }


        public virtual void UpdateRibbonControl()
        {
        }


        /// <summary>
        /// Matching the current option returns early, so the control is not refreshed for no
        /// change. An unknown string makes Find return null.
        /// </summary>
        public override void UpdateForOptionChange(string newOptionString)
        {
            if (mActiveOption.Value == newOptionString)
            {
                return;
            }

            mActiveOption = mOptions.Find(newOptionString);

            UpdateRibbonControl();
        }

        #endregion
    }
}
