/*
 * Selection command states that appear as a ribbon button and, in the subclass, also as an
 * on-screen glyph. The base class finds or creates a ribbon group and button keyed by the
 * command's identifier. Button clicks are routed to Activate, and the class keeps a list of
 * advised controls whose Pressed flag mirrors activation. The glyph subclass rebuilds its glyph on
 * selection changes and on activation, and registers it with HUDPlaceManager for placement.
 * CreateRibbonUIRepresentation must run before Enable and ControlText can reach the button, and
 * ControlRibbonGroupName should be set before that call.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Adorners;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Ribbon-backed selection state. It implements the handler interfaces so that the button it
    /// creates reports clicks and control lifetime back to it.
    /// </summary>
    public class SelectionCommandStateRbC : SelectionCommandState, IImplementsRibbonUIRepresentation, IRibbonControlButtonHandler
    {
        public SelectionCommandStateRbC(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor, string name, bool useSelectionFromDefaultSet) : base(app, interactor, name, useSelectionFromDefaultSet)
        {
        }

        /// <summary>
        /// Only controls that are ribbon buttons get Pressed set; any other control kinds in the
        /// advised list are skipped.
        /// </summary>
        private void PressControls(bool bPress)
        {
            foreach (IControl ctrl in mUnderlyingControls)
            {
                IRibbonControlButton btn = ctrl as IRibbonControlButton;
                if(btn != null)
                    btn.Pressed = bPress;
            }
        }

        #region Fields

        /// <summary>
        /// Stays null until ControlText is set, and while null CreateRibbonUIRepresentation leaves
        /// the button's text and enabled state alone.
        /// </summary>
        private string mRbControlText;
        /// <summary>
        /// Used both as the group's display text and as the suffix of its identifier, and passed to
        /// GetRibbonPageGroupIndex to pick the group's position.
        /// </summary>
        private string mControlGroupName;

        /// <summary>
        /// Null until CreateRibbonUIRepresentation finds or creates the button, so Enable and
        /// ControlText only store their values before that call.
        /// </summary>
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mRSelectButton;
        /// <summary>
        /// The icon is applied only to a button created after it is set; a reused button keeps its
        /// own icon.
        /// </summary>
        private Icon mRbControlIcon = FreewayResource.IconSelect;
        
        /// <summary>
        /// When false, CreateRibbonUIRepresentation returns at once and no group or button is made.
        /// </summary>
        private bool mShowRibbon = true;
        private bool mEnabled = true;
        #endregion

        #region Properties

        /// <summary>
        /// A button found in the group later gets this value, while a newly created one gets it
        /// only when ControlText is non-null.
        /// </summary>
        public virtual bool Enable
        {
            get { return mEnabled; }
            set
            { 
                mEnabled = value;
                if (mRSelectButton != null)
                    mRSelectButton.Enabled = mEnabled;
            }
        }

        public bool ShowRibbon
        {
            get { return mShowRibbon; }
            set { mShowRibbon = value; }
        }

        #endregion

		/// <summary>
		/// Find-or-create: the group identifier is "&lt;command id&gt;.&lt;group name&gt;", so
		/// command "Cmd" with group "Edit" gives "Cmd.Edit". The button identifier is built the
		/// same way from mSelStateName.
		/// </summary>
		public virtual void CreateRibbonUIRepresentation(Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions, Autodesk.Catalyst.Components.Controls.Objects.RibbonPage ribbonPage)
        {
            if (!mShowRibbon)
                return;

            // True only when the group was created in this call, so the first button in a new
            // group gets no separator, but a button added to an existing group is preceded by one.
            bool hasSeperator = false;

            Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup group = null;
            string groupName = CmdInteractor.Command.UniqueIdentifier + "." + mControlGroupName;
            // The loop has no break, so if several groups share the identifier, the last match is
            // used.
            foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup grp in ribbonPage.Groups)
            {
                if (grp.UniqueIdentifier == groupName)
                {
                    group = grp;
                }
            }

            if (group == null)
            {
                group = controlDefinitions.CreateRibbonPageGroup(groupName);
                group.Text = mControlGroupName;
                // The same index sets both Order and the list position. For example, index 5 with
                // 3 existing groups appends the group, while index 1 inserts it at position 1.
                int iIndexOfNewItem = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                group.Order = (uint)iIndexOfNewItem;
                if (ribbonPage.Groups.Count <= iIndexOfNewItem)
                {
                    ribbonPage.Groups.Add(@group);
                }
                else
                {
                    ribbonPage.Groups.Insert(iIndexOfNewItem, @group);
                }
                hasSeperator = true;
            }

            string controlName = mSelStateName;
            string controlId = CmdInteractor.Command.UniqueIdentifier + "." + controlName;
            // An existing control with the same identifier is reused rather than duplicated, and
            // it gets the stored enabled state.
            foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControl ctrl in group.Controls)
            {
                if (ctrl.UniqueIdentifier == controlId)
                {
                    mRSelectButton = ctrl as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton;
                    mRSelectButton.Enabled = mEnabled;
                    break;
                }
            }

			// Only a newly made button receives the icon and this object as its handler, which
			// routes its clicks to OnClick below.
			if (mRSelectButton == null)
            {
                mRSelectButton = controlDefinitions.CreateRibbonControlButton(controlId);
                if (mRbControlIcon != null)
                    mRSelectButton.Icon = mRbControlIcon;
                mRSelectButton.Handler = this;

                if (!hasSeperator)
                {
                    Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSeperator btnSeperator = controlDefinitions.CreateRibbonControlSeparator();
                    group.Controls.Add(btnSeperator);
                }
                group.Controls.Add(mRSelectButton);
            }

            // Text and enabled state are pushed only once a text has been set.
            if (mRbControlText != null)
            {
                mRSelectButton.Text = mRbControlText;
                mRSelectButton.Enabled = mEnabled;
            }
        }

        /// <summary>
        /// Write-only, and it affects only buttons created after the assignment.
        /// </summary>
        public Icon ControlIcon
        {
            set { mRbControlIcon = value; }
        }

        public string ControlText
        {
            get
            {
                return mRbControlText;
            }
            set
            {
                mRbControlText = value;
                if (mRSelectButton != null)
                {
                    mRSelectButton.Text = value;
                }
            }
        }

        public string ControlRibbonGroupName
        {
            get
            {
                return mControlGroupName;
            }
            set
            {
                mControlGroupName = value;
            }
        }

        /// <summary>
        /// Updates checked states for ribbon buttons
        /// </summary>
        public virtual void UpdateRibbonControl()
        {
            // Every advised ribbon button is shown pressed exactly when the state is active.
            PressControls(mActive);
        }
  
        #region IRibbonControlButtonHandler Members

        /// <summary>
        /// A ribbon click activates the state with resuming true. In the glyph subclass that path
        /// only calls ShowGlyph, not CreateGlyph. Auto-selection in the sibling filter mode is then
        /// turned off, if there is one.
        /// </summary>
        void IRibbonControlButtonHandler.OnClick(IRibbonControlButton button)
        {
            Activate(true);

            if (mSiblingFilterMode != null)
                mSiblingFilterMode.AutoSelect = false;
        }

        #endregion

        #region IControlHandler Members

        /// <summary>
        /// Advise and UnAdvise keep the list that PressControls walks.
        /// </summary>
        void IControlHandler.Advise(IControl control)
        {
            this.mUnderlyingControls.Add(control);
        }

        void IControlHandler.OnPreCreate(IControl control)
        {

        }

        void IControlHandler.UnAdvise(IControl control)
        {
            this.mUnderlyingControls.Remove(control);
        }

        #endregion

    }

    /// <summary>
    /// Adds an on-screen glyph whose status and tooltip identifier follow activation and selection.
    /// The constructor turns MultiSelection off.
    /// </summary>
    public class GlyphableSelectionCommandStateRbC : SelectionCommandStateRbC, IGlyphable
    {
        #region Construction

        public GlyphableSelectionCommandStateRbC(Autodesk.Catalyst.Components.Framework.Objects.Application application, FreewayCmdInteractor interactor, string name, bool useSelectionFromDefaultSet)
            : base(application, interactor, name, useSelectionFromDefaultSet)
        {
            MultiSelection = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the base identifier, and CreateGlyph appends a state suffix to it.
        /// </summary>
        public string GlyphToolTipIdentifier
        {
            set
            {
                mToolTipIdentifier = value;
            }
        }

        public bool HasRibbonRepresentation
        {
            get { return mbHasRibbonRepresentation; }
            set { mbHasRibbonRepresentation = value; }
        }

        /// <summary>
        /// When false, both ribbon creation and pressed-state updates are skipped, whatever
        /// ShowRibbon says.
        /// </summary>
        private bool mbHasRibbonRepresentation = true;
        private string mToolTipIdentifier = "";

        public override void CreateRibbonUIRepresentation(Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions, Autodesk.Catalyst.Components.Controls.Objects.RibbonPage ribbonPage)
        {
            if (mbHasRibbonRepresentation)
            {
                base.CreateRibbonUIRepresentation(controlDefinitions, ribbonPage);
            }
        }
        /// <summary>
        /// Updates checked states for ribbon buttons and glyph 
        /// </summary>
        public override void UpdateRibbonControl()
        {
            if (mbHasRibbonRepresentation)
            {
                base.UpdateRibbonControl();
            }
        }

        public string GlyphText
        {
            set
            {
                mGlyphText = value;
            }
        }

        /// <summary>
        /// The suffix is chosen from two flags: active and satisfied gives "S", active and
        /// unsatisfied gives "US", inactive and satisfied gives "SS", and inactive and unsatisfied
        /// gives "USS". For example, "Pick" when inactive with an empty selection becomes
        /// "PickUSS".
        /// </summary>
        private void GlyphImagesAndToolTips(ref string tooltipIdentifier)
        {
            if (this.Active)
                if (mbInputSatisfied)
                    tooltipIdentifier += "S";
                else
                    tooltipIdentifier += "US";
            else
                if (mbInputSatisfied)
                    tooltipIdentifier += "SS";
                else
                    tooltipIdentifier += "USS";
        }
        #endregion

        /// <summary>
        /// Clicking the glyph of an inactive state activates it with resuming true, which only
        /// shows the glyph, and then rebuilds the glyph explicitly. An active state ignores the
        /// click.
        /// </summary>
        private void glyph_OnGlyphSelectionEvent(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events.FreewayGlyphEventContext context)
        {
            if (!this.Active)
            {
                Activate(true);
                CreateGlyph();
            }
        }

        /// <summary>
        /// CreateGlyph overwrites this with the screen midpoint, so a value set through
        /// SetGlyph3DPosition lasts only until the next rebuild.
        /// </summary>
        Point3d mGlyphPosition = Point3d.kOrigin;
        public Point3d SetGlyph3DPosition
        {
            set
            {
                mGlyphPosition = value;
                if (mGlyph != null)
                    mGlyph.Glyph3DPosition = mGlyphPosition;
            }
        }

        /// <param name="xShift"> 0 means no shift 1 means right by one UI glyph size 2 = 2 times UIGlpyhSize and -1 means left by one UI glyph size</param>
        /// <param name="yShift">similar to xShift except for Y axis</param>
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            // Like the other glyph setters, this is silently ignored while no glyph exists, that
            // is, before CreateGlyph or after DeleteGlyph.
            if (mGlyph != null)
            {
                mGlyph.SetGlyphLevelShift(xShift, yShift);
            }
        }

        /// <summary>
        /// For multiple glyphs on the same 3d point, the placement index
        /// determines where it is placed along a set of concentric circles
        /// around the base placement point with a radius of UIGlpyhSize
        /// 
        ///       5
        ///         6 3
        ///       7 X 2
        ///       0 4 1
        /// 
        /// [5] = 0p - GlyphSizeY, [4] = 0p + GlyphSizeY
        /// [1] = 0p + GlyphSizeX, [0] = 0p - GlyphSizeX
        /// 
        /// [2] = 0p + {GlyphSizeX, -GlyphSizeY}, [3] = 0p + {GlyphSizeX, GlyphSizeY}
        /// [6] = 0p + {-GlyphSizeX, GlyphSizeY}, [7] = 0p + {-GlyphSizeX, -GlyphSizeY}
        /// </summary>
        /// <param name="indexU">The 1st, 2nd 3rd etc glyphs on the U=0 axis</param>
        /// <param name="indexV">The 1st, 2nd 3rd etc glyphs on the V=0 axis</param>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphInitialOffset(xInitOffset, yInitOffset);
                mGlyph.SetGlyphLevel(indexU, indexV);
            }
        }

        /// <summary>
        /// Shift is only for a visual effect, it is not saved to the model for future references
        /// Used for interactive glyph repositioning
        /// </summary>
        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
            }
        }

        /// <summary>
        /// Write-only, and it is dropped when there is no glyph.
        /// </summary>
        public Point SetGlyph2DPosition
        {
            set
            {
                if (mGlyph != null)
                    mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        public Rectangle GlyphBounds
        {
            get
            {
                // A state without a glyph reports empty bounds.
                if (mGlyph == null)
                    return Rectangle.Empty;
                return mGlyph.GlyphBounds;
            }
        }

        public void ShowGlyph()
        {
        }

        public void HideGlyph()
        {
        }

        /// <summary>
        /// With no glyph, the getter reports fixed screen coordinates, the same type CreateGlyph
        /// assigns.
        /// </summary>
        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get
            {
                if (mGlyph != null)
                    return mGlyph.GlyphPositionType;
                return Glyph.GlyphPositionTypeEnum.eFixedScreenCoord;
            }
            set
            {
                if (mGlyph != null)
                    mGlyph.GlyphPositionType = value;
            }
        }

        /// <summary>
        /// Selection counts as satisfied when it holds at least one item. The glyph object is built
        /// and subscribed only once; later calls reuse it and refresh its status, tooltip
        /// identifier, images and position type, then redraw the document.
        /// </summary>
        protected void CreateGlyph()
        {
            if (!mbInterestedInGlyph)
                return;

            mbInputSatisfied = GetSelectionSet().Count > 0;
            
            Bitmap SelGlyphBkgDef = FreewayResource.SelGlyphBkgDef;
            Bitmap SelGlyphBkgHilite = FreewayResource.SelGlyphBkgHilite;
            mGlyphPosition = Glyph.GetScreenMidPoint3d(CmdInteractor.Application);
            string toolTipID = mToolTipIdentifier;
            GlyphImagesAndToolTips(ref toolTipID);
            
            if (mGlyph == null)
            {
                GlyphStruct glyphStruct = new GlyphStruct("", SelGlyphBkgDef, SelGlyphBkgHilite, SelGlyphBkgDef, Point3d.kOrigin);
                // Text is added only when it is non-null and non-empty, offset by 50% and 25%
                // after its size has been computed.
                if (mGlyphText != null && !mGlyphText.Equals(string.Empty))
                {
                    glyphStruct.GlyphText = new Text(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance, mGlyphText);
                    glyphStruct.GlyphText.ComputeSize();
                    glyphStruct.AddTextOffsetPercent(0.50, 0.25);
                }
        
                mGlyph = new FreewaySelCmdStateGlyph(mApplication, glyphStruct);
                // The handler is attached only when the glyph is created, so repeated rebuilds do
                // not subscribe it again.
                mGlyph.OnGlyphSelectionEvent += glyph_OnGlyphSelectionEvent;
            }

            // The glyph is reported as active only while the state is active and ForceShownAnchor
            // is false.
            mGlyph.SetSelStateStatus(mbInputSatisfied, (this.Active && !ForceShownAnchor));

            // The tooltip identifier, with its suffix, is stored as the handle item's
            // UniqueIdentifier.
            mGlyph.GlyphHdlItem.UniqueIdentifier = toolTipID;
            // The default image is passed twice, and the highlight image is set separately on the
            // next line.
            mGlyph.SetImages(SelGlyphBkgDef, SelGlyphBkgDef);
            mGlyph.GlyphHdlItem.ImageForHighlight = SelGlyphBkgHilite;
            mGlyph.GlyphPositionType = Glyph.GlyphPositionTypeEnum.eFixedScreenCoord;

            ShowGlyph();
            mApplication.ActiveDocument.Draw();
        }

        /// <summary>
        /// Dropping the reference makes the next CreateGlyph build a new glyph. The glyph is also
        /// removed from the document's HUD placement manager.
        /// </summary>
        protected void DeleteGlyph()
        {
            if (!mbInterestedInGlyph)
                return;

            HideGlyph();
            mGlyph = null;
            HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
            mApplication.ActiveDocument.Draw();
        }

        #region Events

        /// <summary>
        /// After the base class handles the selection, the glyph is rebuilt so its satisfied status
        /// and suffix follow the new selection count.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventSelect(Autodesk.Catalyst.Components.Framework.Events.SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventSelect(context);
            if (mbInterestedInGlyph)
                CreateGlyph();
        }

        /// <summary>
        /// Handled the same way as select, so emptying the selection switches the glyph to its
        /// unsatisfied status.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventUnSelect(Autodesk.Catalyst.Components.Framework.Events.SelectionEventContext context)
        {
            base.selectionEvents_OnSelectionEventUnSelect(context);
            if (mbInterestedInGlyph)
                CreateGlyph();
        }

        #endregion

        #region IActivation overrides

        /// <summary>
        /// A fresh activation creates the glyph and registers it for HUD placement, while a resumed
        /// one only shows it.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);
            if (mbInterestedInGlyph)
                if (!resuming)
                {
                    CreateGlyph();
                    HUDPlaceManager.Instance(mApplication.ActiveDocument).AddGlyph(this);
                }
                else
                    ShowGlyph();
        }

        /// <summary>
        /// Permanent deactivation deletes the glyph, and DeleteGlyph already removes it from the
        /// HUD manager. Temporary deactivation hides it, but only while the interactor is
        /// suspended.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            base.Deactivate(temporary);
            if (mbInterestedInGlyph)
                if (!temporary)
                {
                    DeleteGlyph();
                    HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
                }
                else if (this.CmdInteractor.IsSuspended)
                {
                    HideGlyph();
                }
        }
        #endregion

        /// <summary>
        /// When true, CreateGlyph reports the glyph as not active even while the state is active.
        /// </summary>
        bool mForceShownAnchor = false;
        public bool ForceShownAnchor
        {
            get { return mForceShownAnchor; }
            set { mForceShownAnchor = value; }
        }

        /// <summary>
        /// Besides updating the ribbon button, this calls ShowGlyph or HideGlyph depending on the
        /// value.
        /// </summary>
        public override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                if (value == true)
                    ShowGlyph();
                else
                    HideGlyph();
            }
        }

        #region private variables

        /// <summary>
        /// Within this class it stays at its default of false, which makes every glyph path return
        /// early.
        /// </summary>
        protected bool mbInterestedInGlyph;
        /// <summary>
        /// Recomputed from the selection count each time CreateGlyph runs.
        /// </summary>
        private bool mbInputSatisfied;
        private FreewaySelCmdStateGlyph mGlyph;
        private string mGlyphText;
        #endregion
    }

}
