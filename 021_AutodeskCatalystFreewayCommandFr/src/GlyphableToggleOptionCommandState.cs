using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Class for toggle option command that can be accessed via a glyph
    /// </summary>
    public class GlyphableToggleOptionCommandState : ToggleOptionCommandState, IGlyphable
    {
        private FreewayGlyph mGlyph = null;
        private Bitmap mIcon = null;
        private string mToolTipIdentifier = "";
        private bool mbHideAtStart = true;
        private int mInitOffsetX = 0;
        private int mInitOffsetY = 0;
        private int mLevelShiftX = 0;
        private int mLevelShiftY = 0;
        private int mIndexU = 0;
        private int mIndexV = 0;
        private bool bAddLevelShift = false;
        private Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum mGlyphPositionType;
        GlyphPositionEnum mGlyphPositionEnum = GlyphPositionEnum.ConcentricLower;
        private bool mShowGlyphOnResuming = false;

        /// <summary>
        /// Construct an association between a Freeway command interactor, image and a text tool tip.
        /// </summary>
        public GlyphableToggleOptionCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application application, FreewayCmdInteractor interactor, Bitmap icon)
            : base(application, interactor)
        {
            // The icon is kept until CreateGlyph runs on the first non-resuming activation. No
            // glyph exists before that.
            this.mIcon = icon;
            // A glyph toggle is not tied to the current selection.
            this.SelectionDependent = false;
        }

        /// <summary>
        /// Method that is invoked when state is activated
        /// </summary>
        internal override void Activate(bool resuming)
        {
            // The base activation runs first so that the state is active before ShowGlyph checks
            // this.Active. Otherwise the glyph would never appear.
            base.Activate(resuming);

            if( !resuming )
            {
                this.CreateGlyph();
                if (this.mGlyph != null)
                {
                    // Only update position that is not set by user before
                    if (this.mGlyph.Glyph3DPosition.isEqualTo(Point3d.kOrigin, Tol.defaultTol))
                    {
                        this.mGlyph.Glyph3DPosition = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GetScreenMidPoint3d(this.CmdInteractor.Application);
                    }
                }

                // mGlyph is not null-checked here. CreateGlyph always leaves a glyph in place, so
                // this depends on CreateGlyph never failing.
                if (this.mbHideAtStart && !this.mGlyph.Active)
                {
                    this.HideGlyph();
                }
                else
                {
                    this.ShowGlyph();
                }

                // The glyph is registered with the placement manager on every non-resuming
                // activation, including repeated calls through ActivateThis.
                HUDPlaceManager.Instance(mApplication.ActiveDocument).AddGlyph(this);
            }
            else
            {
                // On resume, the glyph is shown again only if it was visible when a temporary
                // deactivation hid it.
                if (mShowGlyphOnResuming)
                {
                    this.ShowGlyph();
                }
            }
        }

        /// <summary>
        /// Method that is invoked when state is deactivated
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            if ((this.mGlyph != null))
            {
                // The visibility is remembered only for temporary deactivation. A permanent
                // deactivation clears it, so a later resume does not show the glyph.
                this.mShowGlyphOnResuming = temporary && this.mGlyph != null && this.mGlyph.Active;
                this.HideGlyph();
            }

            base.Deactivate(temporary);
            if( !temporary )
            {
                HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
                // After a permanent deactivation the glyph is dropped, and the next activation
                // builds a fresh one with a default position.
                mGlyph = null;
            }
        }

        /// <summary>
        /// Should the icon be hidden at startup?
        /// </summary>
        public bool HideAtStart
        {
            set { this.mbHideAtStart = value; }
        }

        ///<summary>
        /// Set an offset from the user input position for the glyph to be displayed at.
        ///</summary>
        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (this.mGlyph != null)
            {
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
            }
        }

        /// <summary>
        /// Sets the Glyph3DPosition of this item.
        /// </summary>
        public Point3d SetGlyph3DPosition
        {
            set
            {
                if (this.mGlyph != null)
                {
                    // A new position within the point tolerance of the current one is ignored,
                    // which avoids needless glyph updates.
                    if (this.mGlyph.Glyph3DPosition.distanceTo(value) > Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.equalPoint )
                    {
                        this.mGlyph.Glyph3DPosition = value;
                    }
                }
            }
        }

        /// <summary>
        /// Method to activate this state and make the glyph appear in the model.
        /// </summary>
        public void ActivateThis()
        {
            this.Activate(false);
        }

        /// <summary>
        /// Method to show this glyphs representation in the model.
        /// </summary>
        public void ShowGlyph()
        {
            if (this.mGlyph != null && !this.mGlyph.Active)
            {
                // The glyph is shown only while the state is active. This call does nothing on an
                // inactive state.
                if (this.Active)
                {
                    this.mGlyph.Active = true;
                    // add event processor only when glyph is activated
                    this.mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
                }
            }
        }
        /// <summary>
        /// Method to hide this glyphs representation in the model.
        /// </summary>
        public void HideGlyph()
        {
            if (this.mGlyph != null && this.mGlyph.Active)
            {
                this.mGlyph.Active = false;
                // remove event processor when glyph is hidden
                this.mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
            }
        }

        /// <summary>
        /// Retrieves the current glyph screen bounds.
        /// </summary>
        public Rectangle GlyphBounds
        {
            get
            {
                if (this.mGlyph == null)
                {
                    return Rectangle.Empty;
                }
                return this.mGlyph.GlyphBounds;
            }
        }

        /// <summary>
        /// Sets the position for this object in 2d space.
        /// </summary>
        public Point SetGlyph2DPosition
        {
            set
            {
                // mGlyph is not null-checked, so this setter may only be used once the glyph has
                // been created by activation.
                this.mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        /// <summary>
        /// Get/Set the glyph coordinate reference system
        /// </summary>
        public Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get
            {
                return this.mGlyphPositionType;
            }
            set
            {
                // Only the stored value changes. An existing glyph picks up the new type the next
                // time CreateGlyph runs.
                this.mGlyphPositionType = value;
            }
        }

        /// <summary>
        /// Set the glyph placement index
        /// </summary>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            //update member variables
            this.mIndexU = indexU;
            this.mIndexV = indexV;
            // Called with a null mGlyph before activation; the stored indices and offsets are
            // applied again by CreateGlyph.
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        /// <summary>
        /// Set Additional shift caused by level concept
        /// </summary>
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            this.mLevelShiftX = xShift;
            this.mLevelShiftY = yShift;
            // Once a level shift is set, it stays in effect for every later placement update.
            // Nothing here turns it off.
            this.bAddLevelShift = true;
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        /// <summary>
        /// Set the Glyph position
        /// </summary>
        public GlyphPositionEnum GlyphPositionEnum
        {
            set
            {
                this.mGlyphPositionEnum = value;
                // swap background
                FreewayGlyph.UpdateBackgroundImages(mGlyph, mGlyphPositionEnum);
                GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
            }
        }

        /// <summary>
        /// Creates the glyph for this option, or resets the existing one.
        /// </summary>
        public void CreateGlyph()
        {
            if (this.mGlyph != null)
            {
                // An existing glyph is hidden and its handler detached, so ShowGlyph can reattach
                // the handler without adding it twice.
                this.mGlyph.Active = false;
                this.mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
            }
            else
            {
                FreewayGlyphStruct glyphData = new FreewayGlyphStruct(this.mToolTipIdentifier, this.mIcon, this.mGlyphPositionEnum);
                this.mGlyph = new FreewayGlyph(this.mFwInteractor.Application, glyphData);
            }
            this.mGlyph.GlyphPositionType = this.mGlyphPositionType;
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        /// <summary>
        /// Toggles the option when the glyph is selected.
        /// </summary>
        public void Glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            // A glyph click toggles and fires the event but, unlike OnClick, skips the
            // preview-rollback check, the pre-toggle event and the ribbon refresh.
            this.Checked = !this.IsChecked;
            this.OnChecked();
        }

        /// <summary>
        /// Method invoked when button is clicked
        /// </summary>
        public override void OnClick(IRibbonControlButton button)
        {
            base.OnClick(button);
        }

        /// <summary>
        /// Set the tooltip identifier of the glyph
        /// </summary>
        public string GlyphToolTipIdentifier
        {
            set { this.mToolTipIdentifier = value; }
        }
    }
}
