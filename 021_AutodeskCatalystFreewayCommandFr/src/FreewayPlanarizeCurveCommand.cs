/*
 * Exposes one planarize action through two controls, a ribbon button and an on-screen glyph, and
 * both lead to FirePlanarizeCurve. That method raises a PlanarizeCommandStateEventArgs
 * command-state event and then resets the button. Glyph placement values are kept in fields so
 * CreateGlyph can apply them when it builds the glyph later. Calls that arrive while no glyph
 * exists only record their values. Activate and Deactivate manage the glyph and use
 * bWasActivePrior to decide whether resuming after a temporary deactivation should activate the
 * base state again.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Carries no data; listeners recognise the planarize request by this type alone.
    /// </summary>
    public class PlanarizeCommandStateEventArgs : CommandStateEventArgs
    {
        public PlanarizeCommandStateEventArgs()
        {
        }
    }

    public class PlanarizeCommandState : FreewayCommandState, IImplementsRibbonUIRepresentation,
                                        Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlButtonHandler,
                                        Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.IGlyphable
    {
        /// <summary>
        /// Set in Deactivate when a temporary deactivation happens; read by Activate when resuming.
        /// </summary>
        private bool bWasActivePrior;
        protected string mControlGroupName;
        protected System.Drawing.Icon mControlIcon =
            Properties.FreewayResource.IconSelect;
        protected string mButtonText;

        Catalyst.Components.Controls.Objects.RibbonControlButton mButton;
        /// <summary>
        /// Starts at the origin, which CreateGlyph treats as "no position given".
        /// </summary>
        private Point3d mGlyphPosition = new Point3d();
        private FreewayGlyph mGlyph;
        /// <summary>
        /// The offset, level-shift and index fields cache placement calls made before the glyph
        /// exists, so CreateGlyph can replay them.
        /// </summary>
        private int mInitOffsetX;
        private int mInitOffsetY;
        private int mLevelShiftX;
        private int mLevelShiftY;
        private int mIndexU;
        private int mIndexV;
        /// <summary>
        /// Becomes true after GlyphTemporaryShift; CreateGlyph then applies the stored level shift
        /// instead of the initial offset and indices.
        /// </summary>
        bool bAddLevelShift;

        public string GlyphToolTipIdentifier
        {
            set { mToolTipIdentifier = value; }
        }

        //
        // Our GUI is this one Glyph
        //
        private string mToolTipIdentifier = "";

        public PlanarizeCommandState(Catalyst.Components.Framework.Objects.Application app,
                                  FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
        }

        #region UI Creation Methods

        //
        // Creates the button RibbonPageGroup the FreewayLayoutView method
        // and the command defines.
        //
        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            //
            // Create the Ribbon Page Group
            //
            RibbonPageGroup ribbonPageGroup = null;

            // Existing groups are matched on this name, so a repeated call reuses the group
            // instead of adding a duplicate.
            string uniqueName = mFwInteractor.Command.UniqueIdentifier + "." + mControlGroupName;
            foreach (RibbonPageGroup rbPageGroup in ribbonPage.Groups)
            {
                if (rbPageGroup.UniqueIdentifier == uniqueName)
                {
                    ribbonPageGroup = rbPageGroup;
                    break;
                }
            }

            if (ribbonPageGroup == null)
            {
                ribbonPageGroup = controlDefinitions.CreateRibbonPageGroup(uniqueName);

                ribbonPageGroup.Text = mControlGroupName;

                // The group's Order comes from the interactor's index, and that index also picks
                // where the group is inserted.
                int groupIndex = CmdInteractor.GetRibbonPageGroupIndex(mControlGroupName);
                ribbonPageGroup.Order = (uint) groupIndex;

                // With 3 groups, index 5 falls past the end, so the group is appended at position
                // 3; index 1 inserts it at position 1.
                if (ribbonPage.Groups.Count <= groupIndex)
                {
                    ribbonPage.Groups.Add(ribbonPageGroup);
                }
                else
                {
                    ribbonPage.Groups.Insert(groupIndex, ribbonPageGroup);
                }
            }

            Catalyst.Components.Controls.Objects.RibbonControlButton ribbonCtrlBtn = null;
            // Spaces are stripped from the group name, so a group "Edit Tools" gives "<command
            // id>.EditToolsCheckBox".
            string label = mFwInteractor.Command.UniqueIdentifier + "." +
                         mControlGroupName.Replace(" ", "") + "CheckBox";

            foreach (Catalyst.Components.Controls.Objects.RibbonControl rbControl in ribbonPageGroup.Controls)
            {
                if (rbControl.UniqueIdentifier == label)
                {
                    ribbonCtrlBtn = (rbControl as Catalyst.Components.Controls.Objects.RibbonControlButton);
                    break;
                }
            }

            if (ribbonCtrlBtn == null)
            {
                // A button already held from Advise or an earlier call is re-added rather than
                // recreated. Only a newly created button gets this state as handler and
                // mControlIcon, so the icon must be set before the first call.
                if (mButton != null)
                {
                    ribbonCtrlBtn = (Catalyst.Components.Controls.Objects.RibbonControlButton)mButton;
                }
                else
                {
                    ribbonCtrlBtn = controlDefinitions.CreateRibbonControlButton(label);
                    ribbonCtrlBtn.Handler = this;
                    ribbonCtrlBtn.Icon = mControlIcon;
                }

                // Text is applied on both paths, so a reused button still picks up the latest
                // mButtonText.
                ribbonCtrlBtn.Text = mButtonText;

                ribbonPageGroup.Controls.Add(ribbonCtrlBtn);
            }

            // Stored so that ControlText and UpdateRibbonControl can reach the button later.
            mButton = ribbonCtrlBtn;
            UpdateRibbonControl();
        }

        public Icon ControlIcon
        {
            set { mControlIcon = value; }
        }

        public string ControlText
        {
            set
            {
                mButtonText = value;
                if (mButton != null)
                {
                    mButton.Text = value;
                }
            }
        }

        public string ControlRibbonGroupName
        {
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }

        #endregion

        /// <summary>
        /// Called after each fire, leaving the button unchecked and enabled so it behaves as a push
        /// button rather than a toggle.
        /// </summary>
        public void UpdateRibbonControl()
        {
            if (mButton != null)
            {
                mButton.IsChecked = false;
                mButton.Enabled = true;
            }
        }

        #region Button/Control Event handlers

        public void OnClick(Catalyst.Components.Interfaces.Controls.Objects.IRibbonControlButton button)
        {
            //
            // Don't process if selection changes have been rolled back due to user
            // changing cancelling an action in Command.
            //
            if (mFwInteractor.CurrentSelChangeAllowMode ==
                FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback)
            {
                return;
            }

           FirePlanarizeCurve();
        }

        public void Advise(Catalyst.Components.Interfaces.Controls.Objects.IControl control)
        {
            // Keeps the control so that later text and state updates reach it.
            mButton = control as Catalyst.Components.Controls.Objects.RibbonControlButton;
            mButton.Enabled = true;
        }

        public void UnAdvise(Catalyst.Components.Interfaces.Controls.Objects.IControl control)
        {
            mButton = null;
        }

        public void OnPreCreate(Catalyst.Components.Interfaces.Controls.Objects.IControl control)
        {
        }

        #endregion

        //
        // Glyph
        //

        public void ShowGlyph()
        {
            // Checking both Active flags keeps Show and Hide idempotent, so the selection handler
            // is attached at most once and is detached only when it was attached.
            if (Active && mGlyph != null && !mGlyph.Active)
            {
                mGlyph.Active = true;
                mGlyph.OnGlyphSelectionEvent += glyph_OnGlyphSelectionEvent;
            }
        }

        public void HideGlyph()
        {
            if (Active && mGlyph != null && mGlyph.Active)
            {
                mGlyph.Active = false;
                mGlyph.OnGlyphSelectionEvent -= glyph_OnGlyphSelectionEvent;
            }
        }

        public Point3d SetGlyph3DPosition
        {
            set
            {
                mGlyphPosition = value;
                if (mGlyph != null)
                {
                    mGlyph.Glyph3DPosition = mGlyphPosition;
                }
            }
        }

        public Point SetGlyph2DPosition
        {
            set
            {
                // Unlike the other setters, this writes straight to the glyph, so CreateGlyph must
                // have run first.
                mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        public Rectangle GlyphBounds {
            // Reports an empty rectangle until the glyph has been created.
            get { return mGlyph == null ? Rectangle.Empty : mGlyph.GlyphBounds; }
        }

        public void GlyphTemporaryShift(int xShift, int yShift)
        {
          if (mGlyph != null)
          {
            mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
          }

          // Stored for CreateGlyph, which replays the values as a level shift rather than as a
          // temporary offset.
          mLevelShiftX = xShift;
          mLevelShiftY = yShift;
          bAddLevelShift = true;
        }

        public Glyph.GlyphPositionTypeEnum GlyphPositionType {
            set { if (mGlyph != null) mGlyph.GlyphPositionType = value; }
            get { return mGlyph != null ? mGlyph.GlyphPositionType : Glyph.GlyphPositionTypeEnum.Void; }
        }

        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset,
                                             int yInitOffset)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphInitialOffset(xInitOffset, yInitOffset);
                mGlyph.SetGlyphLevel(indexU, indexV);
            }

            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            mIndexU = indexU;
            mIndexV = indexV;
        }

        /// <summary>
        /// Nothing is stored here, so this affects only a glyph that already exists.
        /// </summary>
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphLevelShift(xShift, yShift);
            }
        }

        private void glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            FirePlanarizeCurve();
        }

        public void CreateGlyph()
        {
            // Only one glyph is built per state; later calls keep the existing one and its
            // placement.
            if (mGlyph != null)
            {
                return;
            }

            System.Drawing.Bitmap glyphImg = Properties.FreewayResource.StraightenDefImg;
            System.Drawing.Bitmap mouseOverImg =
                Properties.FreewayResource.StraightenHighImg;

            // The default image is used for both the normal and the third image slot; the
            // highlighted image is used on mouse-over.
            GlyphStruct glyphStruct = new GlyphStruct(mToolTipIdentifier, glyphImg
                                                      , mouseOverImg, glyphImg,
                                                      mGlyphPosition);
            mGlyph = new FreewayGlyph(mApplication, glyphStruct);
            mGlyph.GlyphPositionType = Glyph.GlyphPositionTypeEnum.GlyphDefinedByVertex;

            // A recorded temporary shift takes precedence over the initial offset and level
            // indices.
            if (bAddLevelShift)
            {
              mGlyph.SetGlyphLevelShift(mLevelShiftX, mLevelShiftY);
            }
            else
            {
              mGlyph.SetGlyphInitialOffset(mInitOffsetX, mInitOffsetY);
              mGlyph.SetGlyphLevel(mIndexU, mIndexV);
            }

            // If no position is defined, the glyph is put at the middle of the main window
            if (mGlyph.Glyph3DPosition.isEqualTo(Point3d.kOrigin, Tol.defaultTol))
            {
                // A position equal to the origin within the default tolerance counts as unset, so
                // the glyph is placed at the window's middle point.
                mGlyph.Glyph3DPosition = Glyph.GetScreenMidPoint3d(CmdInteractor.Application);
            }
        }

        private void FirePlanarizeCurve()
        {
            // The event is raised first and the button is reset afterwards, whether the call came
            // from the ribbon or from the glyph.
            FireCommandStateEvent(new PlanarizeCommandStateEventArgs());
            UpdateRibbonControl();
        }

        internal override void Activate(bool resuming)
        {
            // Creating the glyph is idempotent, so it can run on every activation, including
            // resumes.
            CreateGlyph();
            // When resuming, the base state is activated again only if it was active when the
            // temporary deactivation happened.
            if (resuming && !bWasActivePrior)
            {
                return;
            }

            base.Activate(resuming);
        }

        internal override void Deactivate(bool temporary)
        {
            HideGlyph();
            // If the state was already inactive during a temporary deactivation, the flag is
            // cleared and the base call is skipped, so a later resume does nothing.
            if (!mActive)
            {
                if (temporary)
                {
                    bWasActivePrior = false;
                    return;
                }
            }

            base.Deactivate(temporary);
            if (temporary)
            {
                bWasActivePrior = true;
            }
        }
    }
}
