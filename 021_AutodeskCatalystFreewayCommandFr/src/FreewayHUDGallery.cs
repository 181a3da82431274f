using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// A specialized Command that implments the IRibbonControlGalleryHandler and
    /// IRibbonControlHandler so that the command sstate can participate in the
    /// HUD.
    /// </summary>
    public class GalleryCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation, IRibbonControlGalleryHandler, IRibbonControlHandler, IControlHandler
    {
        #region Construction

        /// <summary>
        /// Constructor that associates the command state with an Application and an Interactor
        /// </summary>
        /// <param name="app"></param>
        /// <param name="interactor"></param>
        public GalleryCommandState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
            // A new state starts active, so CreateRibbonUIRepresentation builds its page group on
            // the first call.
            mActive = true;
        }

        #endregion

        #region Public properties
        /// <summary>
        /// RibbonControlGallery class of this GalleryCommandState
        /// </summary>
        public RibbonControlGallery RibbonGallery
        {
            get
            {
                return mGallery;
            }
        }
        
        /// <summary>
        /// The currently selected RibbonControlGalleryItem
        /// </summary>
        public RibbonControlGalleryItem SelectedGalleryItem
        {
            get
            {
                if (mGallery != null)
                {
                    // The selection is cached so the last known item is still returned once the
                    // gallery reference is gone or was never created.
                    mGalleryItem = mGallery.SelectedItem;

                }
                return mGalleryItem;

            }
        }
		
        /// <summary>
        /// Width of an item, this is not the RibbonControlGalleryItem itself
        /// </summary>
        public double Width
        {
            set
            {
                mWidth = value;
            }
        }

        /// <summary>
        /// The size of the RibbonControlGalleryItem
        /// </summary>
        public System.Drawing.Size ItemSize
        {
            set
            {
                mItemSize = value;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Deactivate the state
        /// </summary>
        /// <param name="temporary"></param>
        internal override void Deactivate(bool temporary)
        {
        }

        #endregion

        #region Gallery Control Creation

        /// <summary>
        /// Reset the RibbonControlGalleryItems to values contained in itemDataList
        /// </summary>
        /// <param name="itemDataList"></param>
        public void ResetGalleryItems(List<GalleryItemData> itemDataList)
        {
            // Both fields are set only by CreateRibbonUIRepresentation, so calling this before the
            // ribbon is built changes nothing, not even the stored item data.
            if (mControlDefinitions != null && mGalleryGroup != null)
            {
                // The stored list is replaced as well, so a later rebuild of the gallery group
                // shows the same items as the live control.
                mGalleryItemDataList.Clear();
                mGalleryItemDataList.AddRange(itemDataList);

                mGalleryGroup.Items.Clear();
                foreach (GalleryItemData itemData in itemDataList)
                {
                    string text = itemData.mText;
                    RibbonControlGalleryItem item = mControlDefinitions.CreateRibbonControlGalleryItem(text);
                    item.Text = text;
                    item.ToolTipContentText = text;
                    // The tag carries the caller's parameter; SetSelectedItemByTag and the
                    // chosen-item event rely on it to identify the item.
                    item.Tag = itemData.mPara;
                    item.LargeImage = itemData.mBitmap;
                    item.Image = itemData.mBitmap;

                    mGalleryGroup.Items.Add(item);
                }

                RibbonGallery.Update();
            }
        }
        
        /// <summary>
        /// Add a new RibbonControlGalleryItem to the RibbonUIRepresentation 
        /// </summary>
        /// <param name="text"></param>
        /// <param name="bitmap"></param>
        /// <param name="para"></param>
        public void AddGalleryItem(string text, System.Drawing.Bitmap bitmap, object para)
        {
            // Only the stored data changes here; the item appears once the gallery group is built
            // or ResetGalleryItems runs again.
            mGalleryItemDataList.Add(new GalleryItemData(text, bitmap, para));
        }

        /// <summary>
        /// Set the selected RibbonControlGalleryItem based on the provided text
        /// </summary>
        /// <param name="text"></param>
        public void SetSelectedItemByText(string text)
        {
            if (mGallery != null && mGalleryGroup != null)
            {
                foreach (RibbonControlGalleryItem item in mGalleryGroup.Items)
                {

                    // The first item whose text matches wins; when none matches, the selection is
                    // left as it was.
                    if (item.Text == text)
                    {
                        mGallery.SelectedItem = item;
                        break;
                    }
                }
            }
        }
		
        /// <summary>
        /// Set the selected RibbonControlGalleryItem based on the provided tag
        /// </summary>
        /// <param name="tag"></param>
        public void SetSelectedItemByTag(object tag)
        {
            if (mGallery != null && mGalleryGroup != null)
            {
                foreach (RibbonControlGalleryItem item in mGalleryGroup.Items)
                {

                    // Each item's tag is compared with object.Equals, so items with a null
                    // parameter are handled as well.
                    if (object.Equals(item.Tag, tag))
                    {
                        mGallery.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        #endregion

        #region IImplementsRibbonUIRepresentation members

        /// <summary>
        /// Create the Ribbon UI representation for this state
        /// </summary>
        /// <param name="controlDefinitions">ControlDefinitions object to use to get Controls</param>
        /// <param name="ribbonPage">RibbonPage object to add UI representation to</param>
        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            RibbonPageGroup ribbonPageGroup = null;
            // The page group id is built from the command id plus the group name, so commands that
            // share a group name still get separate page groups.
            string pageGroupId = CmdInteractor.Command.UniqueIdentifier + "." + mGroupName;

            foreach (RibbonPageGroup rpg in ribbonPage.Groups)
            {
                if (rpg.UniqueIdentifier == pageGroupId)
                {
                    ribbonPageGroup = rpg;
                    break;
                }
            }

            // An existing group is reused, so calling this again keeps the ribbon from gaining
            // duplicate groups.
            if (ribbonPageGroup == null)
            {
                // don't create the page group until we are supposed to show it
                if (!Active)
                {
                    return;
                }
                ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup(pageGroupId);
                ribbonPageGroup.Text = mGroupName;

                int orderIndex = CmdInteractor.GetRibbonPageGroupIndex(mGroupName);
                // The order index also decides the insert position; an index past the end just
                // appends the group.
                ribbonPageGroup.Order = (uint)orderIndex;

                if (ribbonPage.Groups.Count <= orderIndex)
                    ribbonPage.Groups.Add(ribbonPageGroup);

                else
                    ribbonPage.Groups.Insert(orderIndex, ribbonPageGroup);
            }

            RibbonControlGallery gallery = null;
            foreach (RibbonControl rc in ribbonPageGroup.Controls)
            {
                if (rc.UniqueIdentifier == UniqueIdentifier)
                {
                    gallery = rc as RibbonControlGallery;
                    break;
                }
            }

            // The gallery is looked up by this state's own identifier, and the handler is set only
            // when the gallery is first created.
            if (gallery == null)
            {
                gallery = controlDefinitions.CreateRibbonControlGallery(UniqueIdentifier);
                gallery.ImageSize = mItemSize;
                gallery.Handler = this;
                gallery.Width = mWidth;
                gallery.ShowText = true;
                ribbonPageGroup.Controls.Add(gallery);
            }

            mGallery = gallery;

            RibbonControlGalleryGroup galleryGroup = null;
            foreach (RibbonControlGalleryGroup rcgg in gallery.Groups)
            {
                if (rcgg.UniqueIdentifier == mGroupName)
                {
                    galleryGroup = rcgg;
                    break;
                }
            }
            // Items are filled in only when the gallery group is first made; later changes to the
            // data must go through ResetGalleryItems.
            if (galleryGroup == null)
            {
                galleryGroup = controlDefinitions.CreateRibbonControlGalleryGroup(mGroupName);

                foreach (GalleryItemData itemData in mGalleryItemDataList)
                {
                    string text = itemData.mText;
                    RibbonControlGalleryItem item =
                                        controlDefinitions.CreateRibbonControlGalleryItem(text);
                    item.Text = text;
                    item.ToolTipContentText = text;
                    item.Tag = itemData.mPara;
                    item.LargeImage = itemData.mBitmap;
                    item.Image = itemData.mBitmap;

                    galleryGroup.Items.Add(item);
                }

                gallery.Groups.Add(galleryGroup);
            }

            mGalleryGroup = galleryGroup;
            // These two fields are set last because ResetGalleryItems treats their presence as
            // proof that the ribbon has been built.
            mControlDefinitions = controlDefinitions;
        }

        /// <summary>
        /// Update control 
        /// </summary>
        public void UpdateRibbonControl()
        {
        }

        /// <summary>
        /// Get/set the group name of the control
        /// </summary>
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
        #endregion

        #region ICommandStateRibbonUIRepresentation

        /// <summary>
        /// Provides a method for updating the icon for the dropdown on the Ribbon
        /// </summary>
        public System.Drawing.Icon ControlIcon
        {
            set
            {
                // Nothing to do, gallery does not have an icon
            }
        }

        /// <summary>
        /// Provides a method for updating the text for the dropdown on the Ribbon
        /// </summary>
        public string ControlText
        {
            set
            {
                // Nothing to do, gallery does not have an text
            }
        }
        #endregion

        #region Gallery Handler

        /// <summary>
        /// User is Previewing a new RibbonControlGalleryItem. Do nothing
        /// </summary>
        /// <param name="galleryItem"></param>
        void IRibbonControlGalleryHandler.OnPreview(IRibbonControlGalleryItem galleryItem)
        {
            // Do nothing
        }

        /// <summary>
        /// User has committed to the RibbonControlGalleryItem. Fire event to notify 
        /// that the item was chosen
        /// </summary>
        void IRibbonControlGalleryHandler.OnPreviewCommit()
        {
            // Only a commit with a selected item raises the event; previews and aborts do nothing.
            if (mGallery != null && mGallery.SelectedItem != null)
            {
                FireCommandStateEvent(new GalleryCommandEventArgs(mGallery.SelectedItem));
            }
        }

        /// <summary>
        /// User abandoned Preview on RibbonControlGalleryItem. Do nothing
        /// </summary>
        /// <param name="galleryItemPeek"></param>
        void IRibbonControlGalleryHandler.OnPreviewAbort(IRibbonControlGalleryItem galleryItemPeek)
        {
            // Do nothing
        }
        #endregion

        #region IControlHandler Members

        /// <summary>
        /// Do nothing on pre-created.
        /// </summary>
        /// <param name="control"></param>
        void IControlHandler.OnPreCreate(IControl control)
        {
            // nothing to do
        }

        /// <summary>
        /// Adds the control to the list of controls.
        /// </summary>
        /// <param name="control"></param>
        void IControlHandler.Advise(IControl control)
        {
            // Controls reported here are only added to or removed from the list, so the list holds
            // whatever the framework has advised.
            mUnderlyingControls.Add(control);
        }

        /// <summary>
        /// Removes the control from the list of controls
        /// </summary>
        /// <param name="control"></param>
        void IControlHandler.UnAdvise(IControl control)
        {
            mUnderlyingControls.Remove(control);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The gallery control on the ribbon
        /// </summary>
        private RibbonControlGallery mGallery;

        /// <summary>
        /// The group holding the gallery items
        /// </summary>
        private RibbonControlGalleryGroup mGalleryGroup;

        /// <summary>
        /// The last selected gallery item
        /// </summary>
        private RibbonControlGalleryItem mGalleryItem;

        /// <summary>
        /// Control definitions used to create gallery items
        /// </summary>
        private ControlDefinitions mControlDefinitions;

        /// <summary>
        /// Name of the ribbon group of the control
        /// </summary>
        private string mGroupName = Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Properties.Resources.IDS_NAME_TEXT;

        /// <summary>
        /// Data of the gallery items
        /// </summary>
        private List<GalleryItemData> mGalleryItemDataList = new List<GalleryItemData>();

        /// <summary>
        /// Width of the gallery
        /// </summary>
        private double mWidth = 100d;

        /// <summary>
        /// Size of a gallery item image
        /// </summary>
        private System.Drawing.Size mItemSize = new System.Drawing.Size(48, 48);

        #endregion
    }

    /// <summary>
    /// Event arg used in Command argument when the GalleryCommandState is fired
    /// </summary>
    public class GalleryCommandEventArgs : CommandStateEventArgs
    {
        /// <summary>
        /// This is the gallery item that was selected when the user committed the choice.
        /// </summary>
        public RibbonControlGalleryItem mSelectedGalleryItem;

        public GalleryCommandEventArgs(RibbonControlGalleryItem selectedGalleryItem)
            : base()
        {
            mSelectedGalleryItem = selectedGalleryItem;
        }
    }

}
