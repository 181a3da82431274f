using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;

using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Plugin;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Option command state shown as an on-screen glyph. Placement values are cached so they can be
    /// applied to a glyph created later.
    /// </summary>
    public class GlyphableOptionCommandState : OptionsCommandState, IGlyphable
    {
        protected FreewayGlyph mGlyph;
        private FreewayGlyphStruct mGlyphStruct;				// the Glyph associated with this group of options

        private bool mbHideAtStart = true;						// if true hide the glyph until mouse entrance
        /// <summary>
        /// When false, no glyph is created or registered, whatever the mouse does.
        /// </summary>
        private bool mbInterestedInGlyph = true;                // used to hide the glyph, even though mouse entrance or not. 
                                                                // useful when the command still stuck in the command loop but out interactor loop (command is executing or stuck in command loop),
                                                                // and need to lost control.
        private Glyph.GlyphPositionTypeEnum mGlyphPositionType = Glyph.GlyphPositionTypeEnum.CursorBased;

        // cached dash's each coordinate before calling glyph level control until glyph is created.
        int mIndexU = 0;            // Let caller use different UV based on these model coordinates to get appropriate U and V for dashes.
        int mIndexV = 0;
        int mLevelShiftX = 0;
        int mLevelShiftY = 0;
        int mInitOffsetX = 0;
        int mInitOffsetY = 0;
        /// <summary>
        /// Picks which placement is used: true uses the level shift set by SetGlyphLevelShift,
        /// false uses the option index and the initial offset.
        /// </summary>
        bool bAddLevelShift = false;   // if false then likely caller is calling initial offset, once the glyph is created.
                                       // this is to do different type of logic to adjust the coordinates

        private GlyphPositionEnum mGlyphPositionEnum = GlyphPositionEnum.Center;  // default is center.
        private bool mbValidForGlyphShow = true;        // should only be used under spline command
        

        public GlyphableOptionCommandState(Application app, FreewayCmdInteractor interactor) : base(app, interactor) 
        {
            SelectionDependent = false;
        }

        public GlyphableOptionCommandState(Application app, FreewayCmdInteractor interactor, bool radiobuttonBehaviour)
            :
            base(app, interactor, radiobuttonBehaviour)
        {
            SelectionDependent = false;
        }
       
        #region Glyph Support
        public bool IsGlyphNeeded
        {
            set
            {
                mbInterestedInGlyph = value;
            }
        }
        public bool ValidForGlyphShow
        {
            set
            {
                mbValidForGlyphShow = value;
            }
        }

        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (mGlyph != null)
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
        }

        public Point3d SetGlyph3DPosition
        {
            set
            {
                // The position is only written when it has moved beyond the equal-point tolerance,
                // which avoids repositioning for a negligible change.
                if (mGlyph != null)
                    if (mGlyph.Glyph3DPosition.distanceTo(value) > Tol.defaultTol.equalPoint) 
                        mGlyph.Glyph3DPosition = value;
            }
        }

        /// <summary>
        /// The selection handler is attached only when the glyph goes from inactive to active, so
        /// it is never added twice; HideGlyph removes it on the reverse change.
        /// </summary>
        public void ShowGlyph()
        {
            if (mGlyph != null
                && !mGlyph.Active
                && (this.Active)
                && (mbValidForGlyphShow))
            {
                mGlyph.Active = true;
                mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
            }
        }

        public void HideGlyph()
        {
            if (mGlyph != null
                && mGlyph.Active)
            {
                mGlyph.Active = false;
                // Removing a new delegate instance works because delegate equality compares the
                // target and the method.
                mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
            }
        }

        public System.Drawing.Rectangle GlyphBounds
        {
            get
            {
                return (mGlyph != null) ? mGlyph.GlyphBounds : System.Drawing.Rectangle.Empty;
            }
        }

        /// <summary>
        /// This is the 2D position normally where the glyph is going to show. However, this could be different
        /// if the mouse position actually outside of the boundary of a glyph.
        /// </summary>
        public System.Drawing.Point SetGlyph2DPosition
        {
            set
            {
                if (mGlyph != null)
                    mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        /// <summary>
        /// Position type for Glyph - this defines whether the glyph is to be fixed relative to the window
        /// representing a dockable pane of some description. It can also be set to relative to the document window
        /// (the default), or cursor based, which attempts to cleverly position the glyph at the mouse cursor position
        /// In other words, this hints from where the Glyph Location shift should be calculated from and where the glyph
        /// that is placed should reside.
        /// </summary>
        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get
            {
                return mGlyphPositionType;
            }
            set
            {
                mGlyphPositionType = value;
            }
        }

        /// <summary>
        /// Let caller use different approach to figure out the dash's initial offset and final location of the dashes.
        /// </summary>
        /// <param name="indexU">index u of the dashes image</param>
        /// <param name="indexV">index V of the dashes image</param>
        /// <param name="xInitOffset"></param>
        /// <param name="yInitOffset"></param>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset = 0, int yInitOffset = 0)
        {
            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            mIndexU = indexU;
            mIndexV = indexV;
            
            // A null glyph is ignored by the update; the cached values are applied again when
            // CreateGlyph runs.
            UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        // this enum and GlyphPositionType are different. GlyphPositionType indicate how do mouse cursor to loc glyph
        // GlyphPositionEnum is different type of control direction
        public GlyphPositionEnum GlyphPositionEnum
        {
            get
            {
                return mGlyphPositionEnum;
            }
            set
            {
                mGlyphPositionEnum = value;
                FreewayGlyph.UpdateBackgroundImages(mGlyph, mGlyphPositionEnum);
                UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
            }
        }

        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            mLevelShiftX = xShift;
            mLevelShiftY = yShift;
            // Once set, the level shift wins over the index placement for every later update;
            // nothing here sets it back to false.
            bAddLevelShift = true;
            UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        /// <summary>
        /// Create OptionCommandState glyph and hold the reference to it until it is released
        /// </summary>
        public void CreateGlyph()
        {
            // When no glyph is wanted, any existing glyph is kept as it is.
            if (!mbInterestedInGlyph)       // probably glyph is not needed while spline is executing.
                return;

            // destroy any old glyph just to be safe..
            if (mGlyph != null)
                mGlyph.Active = false;

            // There is no struct until an option has been added, so a state with no options never
            // gets a glyph.
            if (mGlyphStruct != null)
            {
                mGlyph = new FreewayGlyph(mApplication, mGlyphStruct);
                mGlyph.GlyphPositionType = mGlyphPositionType;
                UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
            }
        }

        /// <summary>
        /// Applies either the level shift or the index-based shift to the glyph, then sets the icon
        /// offset for the given direction. A null glyph is a no-op.
        /// </summary>
        public static void UpdateGlyphLevelAndOffset(FreewayGlyph glyph, int indexU, int indexV, int levelShiftX, int levelShiftY, int initOffsetX, int initOffsetY, bool bAddLevelShift, GlyphPositionEnum posEnum)
        {
            if (glyph != null)
            {
                int finalShiftX = 0;
                int finalShiftY = 0;

                if (bAddLevelShift)     // update level control loc by adding it up.
                {
                    finalShiftX = levelShiftX;
                    finalShiftY = levelShiftY;
                }
                else    // update the hdl location where corresponding to option selection
                {
                    // For example, indexU 2 with a handle 15 wide and indexV 1 with regions 20
                    // high gives a shift of (30, 20) before the line length is taken off.
                    finalShiftX = indexU * Statics.GlyphLeftHdlDefault.Width; // width based. 15x15
                    finalShiftY = indexV * glyph.ImageForRegions.Height;
                    
                    // calc mouse position in hdl that would be the same as initial position where this glyph would be created.
                    glyph.SetGlyphInitialOffset(initOffsetX, initOffsetY);

                    int lineLength = 0;

                    // total line length to set. separate regular left/right offset
                    // 3 here is the 1 pixel space between dash/dot + (last space + next item) width
                    if ((posEnum == GlyphPositionEnum.Right) || (posEnum == GlyphPositionEnum.Left))
                    {
                        // Continuing that example for Left or Right, (2-1)*3 = 3 is subtracted,
                        // giving an X shift of 27. With indexU 0 the result is -3, which adds 3.
                        lineLength = ((indexU - 1) * 3);
                    }

                    finalShiftX -= lineLength;
                }

                glyph.SetGlyphLevelShift(finalShiftX, finalShiftY);

                // setup the icon offset here
                if (posEnum == GlyphPositionEnum.Top)
                    glyph.GlyphHdlItem.SetIconOffset(0.75, 0.40);
                else if (posEnum == GlyphPositionEnum.Left)
                    glyph.GlyphHdlItem.SetIconOffset(0.25, 0.40);
                else    // right or center
                    glyph.GlyphHdlItem.SetIconOffset(0.50, 0.40);                   
            }
        }

        /// <summary>
        /// Used in InCommand
        /// </summary>
        public FreewayGlyphStruct GlyphStruct
        {
            get
            {
                return mGlyphStruct;
            }
        }

        #region Glyph Event Handlers

        private void Glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            if ((mGlyph != null) && (mGlyph.IsShowing()) && (Active))
            {
                // A selection with no flyout id cannot be matched to an option, so it is ignored.
                if (context.GlyphFlyoutID == null) // this should not happen..
                    return;

                // Selecting a different option sets it and refreshes the icons. The retained event
                // below fires only when the clicked option was already the selected one.
                if ((mSelectedOption == null) || (SelectedOption != context.GlyphFlyoutID))
                {
                    // manually select item.
                    SelectedOption = context.GlyphFlyoutID;

                    // then refresh the selected glyph icon regardless of the Selected value. (this handles the the case where the icon is not update in controlled mode.
                    // If in automatic mode this would end up refreshing twice. when the optionstate was set) 
                    if (mGlyph != null)
                        mGlyph.RefreshGlyphIconImages(SelectedOption);
                }

                // if the retained state, fire the click option again even though clicking on same option is not desired for 
                // automatic mode. (due to possibility this may cause infinite loop).

                else if ((mSelectedOption != null) && (SelectedOption == context.GlyphFlyoutID))
                {
                    // if we clicked on the right option state the corresponds to the current selected, then it accepted..
                    FireCommandStateEvent(new OptionCommandStateEventArgs(OptionCommandStateEventArgs.ContextArgs.OptionRetained));
                }
            }
        }

        #endregion

        #endregion

        #region Overrides

        /// <summary>
        /// The glyph is rebuilt only on a fresh activation. On resume the existing glyph is reshown
        /// only if it was showing when the state was suspended.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);

            if (mbInterestedInGlyph)
            {
                if (!resuming)
                {
                    // this creates the local rep of the Glyph and then shows the glyph icon in the Glyph, using the
                    // current selected state. It is created afresh each time, in case the owner of this command state
                    // wants to add or remove options events, which works on a per select-click basis??
                    CreateGlyph();

                    if (mGlyph != null)
                    {
                        // make sure all flyouts are enabled at start.
                        foreach (CommandStateOption item in mCmdStateOptions)
                        {
                            mGlyph.EnableFMenuItem(item.Name, true);
                        }

                        // A new glyph starts inactive, so with hide-at-start on it stays hidden
                        // until something calls ShowGlyph.
                        if ((mbHideAtStart) && (!mGlyph.Active)) // if hide-at-start constant is true then do not show the glyph
                        {
                            HideGlyph();
                        }
                        else                    // show glyph at start
                        {
                            ShowGlyph();
                        }
                    }
                }

                // Then show it if needed.. 
                if (resuming && mShowGlyphOnResuming)
                {
                    ShowGlyph();
                }

                if (mGlyph != null)
                    mGlyph.RefreshGlyphIconImages(SelectedOption);

                // Add to ManageGlyphs.
                if (!resuming)
                {
                    // Registered only on a fresh activation so the place manager never lists it
                    // twice; Deactivate removes it only when the deactivation is not temporary.
                    HUDPlaceManager.Instance(mApplication.ActiveDocument).AddGlyph(this);
                }
            }

        }

        bool mShowGlyphOnResuming = false;

        internal override void Deactivate(bool temporary)
        {
            if (mGlyph != null)
            {
                // if temporary and glyph is currently showing - this glyph should be re-activated when this command state is resumed!
                mShowGlyphOnResuming = temporary && (mGlyph != null) && (mGlyph.Active);

                // hide it - necessary? This does a callback to remove from the manage glyphs.
                HideGlyph();
            }
            // The base call clears Active, which ShowGlyph requires, so the glyph cannot be
            // reshown until the state is activated again.
            base.Deactivate(temporary);     // set active to false, and also call remove read rep

            // Only remove all when not active and not temporary... doesn't happen to often these days!
            if ((!temporary) && (mbInterestedInGlyph))
            {
                // Remove from manage glyphs - might happen in deactive anyway
                HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);

                mGlyph = null;  // and get rid of it
            }
        }

        public override void EnableOption(string optionName, bool enable)
        {
            // FWE - #15755
            if (enable && !Active)
                Activate(false);

            base.EnableOption(optionName, enable);
            
            if(mGlyph != null)
                mGlyph.EnableFMenuItem(optionName, enable);
        }

        public bool HideAtStart
        {
            set
            {
                mbHideAtStart = value;
            }
        }

        public void AddCommandStateOption(FreewayOptionGlyphMenuStruct menuInfo)
        {
            if (menuInfo == null)
                return;
            // The first option added supplies the handle images and the glyph name for the whole
            // set; images on later options are not used for the struct.
            base.AddCommandStateOption(menuInfo.mUniqueID);

            if (mGlyphStruct == null)
                mGlyphStruct = new FreewayGlyphStruct(menuInfo.mHdlDefault, menuInfo.mHdlHighlight, Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GetScreenMidPoint3d(CmdInteractor.Application), Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.GlyphNames.OptionCmdStateGlyph);  // default to this as the Glyph name for now
            mGlyphStruct.AddMenuItem(menuInfo, true);		// add the menu item
        }

        public void AddCommandStateOption(FreewayOptionGlyphMenuStruct menuInfo, bool bSelected)
        {
            if (menuInfo == null)
                return;
            // Same as the overload above, but the option's initial selected state comes from
            // bSelected.
            base.AddCommandStateOption(menuInfo.mUniqueID, bSelected);

            if (mGlyphStruct == null)
                mGlyphStruct = new FreewayGlyphStruct(menuInfo.mHdlDefault, menuInfo.mHdlHighlight, Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GetScreenMidPoint3d(CmdInteractor.Application), Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.GlyphNames.OptionCmdStateGlyph);  // default to this as the Glyph name for now
            mGlyphStruct.AddMenuItem(menuInfo, bSelected);		// add the menu item
        }

        public void ClearCommandStateOptions()
        {

            base.ClearCommandStateOptions();
            // The glyph is hidden, then both the struct and the glyph are dropped.
            HideGlyph();
            mGlyphStruct = null;
            mGlyph = null;
        }

        public bool Contains(string optionName)
        {
            foreach (CommandStateOption opt in mCmdStateOptions)
            {
                if (opt.Name == optionName)
                    return true;
            }

            return false;
        }

        internal override void SelectOption(CommandStateOption selectedOption)
        {
            base.SelectOption(selectedOption);

            /* since activate / deactivate routine has been modified, option state select needs to take care of glyph icon selection as well. */
            if (mGlyph != null)
                mGlyph.RefreshGlyphIconImages(selectedOption.Name); // considered selected due to this command state request.
        }

        public override string SelectedOption
        {
            set
            {
                base.SelectedOption = value;
                if (mGlyph != null)
                {
                    // A null or empty selection is passed to the base only, and the glyph icons
                    // are not refreshed.
                    if (value != null)
                        if (value != string.Empty)
                            mGlyph.RefreshGlyphIconImages(value);
                }
            }
            get
            {
                return base.SelectedOption;
            }
        }

        #endregion

    }
}
