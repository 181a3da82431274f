/*
 * Shows a clickable on-screen glyph for a toggle option, and clicking the glyph flips the option's
 * checked state. No glyph exists until CreateGlyph runs. CreateGlyph uses the stored images,
 * tooltip identifier and placement settings, so set those first. ShowGlyph and HideGlyph switch
 * the glyph on and off and subscribe or unsubscribe its selection handler. On resume, Activate
 * re-shows or hides the glyph. Deactivate hides it and drops it unless the deactivation is
 * temporary.
 */
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;



namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class CurveLockSignCommandState : ToggleOptionCommandState,  IGlyphable
    {
        /// <summary>
        /// Null until CreateGlyph runs, and set back to null by a non-temporary Deactivate, so
        /// every member that uses it checks for null except SetGlyph2DPosition.
        /// </summary>
        private FreewayGlyph mGlyph;
        private Bitmap mOnDefaultImage;
        private Bitmap mOnHighlightImage;
        private int mInitOffsetX = 0;
        private int mInitOffsetY = 0;
        private int mLevelShiftX = 0;
        private int mLevelShiftY = 0;
        private int mIndexU = 0;
        private int mIndexV = 0;
        /// <summary>
        /// Defaults to true, so on resume the glyph stays hidden unless it was already active.
        /// </summary>
        private bool mbHideAtStart = true;
        /// <summary>
        /// Once SetGlyphLevelShift sets this, nothing here clears it, so every later CreateGlyph
        /// uses the level shift instead of the initial offset and level indices.
        /// </summary>
        private bool bAddLevelShift = false;

        private Glyph.GlyphPositionTypeEnum mGlyphPositionType;
        private string mToolTipIdentifier = "";
        private TagIdType mRelatedEdgeId;
        private bool mVisible = true;

        public CurveLockSignCommandState(Application application, FreewayCmdInteractor interactor, Bitmap onDefaultImage, Bitmap onHighlightImage) : base(application, interactor)
        {
            mOnDefaultImage = onDefaultImage;
            mOnHighlightImage = onHighlightImage;
            SelectionDependent = false;
        }

        public TagIdType RelatedEdgeId
        {
            get { return mRelatedEdgeId; }
            set { mRelatedEdgeId = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// Does something only when resuming with an existing glyph, because a temporary Deactivate
        /// keeps mGlyph and a full one clears it.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);
            // Only supporting resuming for right now (copy from the slider command state if you need to support other things)
            if (null != mGlyph)
            {
                if (resuming)
                {
                    if (mGlyph != null)
                    {
                        // A glyph left at the origin gets the screen midpoint so it appears on
                        // screen.
                        if (mGlyph.Glyph3DPosition.isEqualTo(Point3d.kOrigin))
                        {
                            // holding onto a white glyph after UnDo destroys it UnDo works with snapped selection, but does
                            // not give the 3D position of the undone item,  we could probably keep last glyph position stored
                            // and replace it , but for right now just work around it by putting in the middle of the screen
                            // rather than off into space.
                            mGlyph.Glyph3DPosition = Glyph.GetScreenMidPoint3d(CmdInteractor.Application);
                        }
                    }

                    // With the default HideAtStart, an inactive glyph stays hidden. Otherwise
                    // ShowGlyph runs, but it only activates the glyph if this state reports
                    // Active.
                    if (mbHideAtStart && mGlyph.Active == false)
                    {
                        HideGlyph();
                    }
                    else
                        ShowGlyph();
                }
            }

        }
        internal override void Deactivate(bool temporary)
        {
            // The glyph is hidden before base deactivation, which also unhooks its selection
            // handler.
            if (mGlyph != null)
                HideGlyph();
            base.Deactivate(temporary);
            // A temporary deactivation keeps the glyph so that Activate(resuming) can show it
            // again.
            if (!temporary)
                mGlyph = null;
        }

        public bool HideAtStart
        {
            set { mbHideAtStart = value; }
        }

        /// <summary>
        /// Passes the offset straight to the glyph, and does nothing if no glyph has been created.
        /// </summary>
        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (mGlyph != null)
            {
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
            }
        }

        public Point3d SetGlyph3DPosition
        {
            set
            {
                if (null != mGlyph )
                {
                    // Moves smaller than the equal-point tolerance are ignored, so repeated
                    // setting of an unchanged position does not touch the glyph.
                    if (mGlyph.Glyph3DPosition.distanceTo(value) > Tol.defaultTol.equalPoint)
                    {
                        mGlyph.Glyph3DPosition = value;
                    }
                }
            }
        }
 

        public void ShowGlyph()
        {
            if (mGlyph != null)
            {
                // The Active checks here and in HideGlyph keep the handler subscribed at most
                // once. Removing it with a new delegate works because delegates compare by target
                // and method.
                if (mGlyph.Active == false && Active == true)
                {
                    mGlyph.Active = true;
                    mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
                }
            }
        }
        public void HideGlyph()
        {
            if (mGlyph != null)
            {
                if (mGlyph.Active == true)
                {
                    mGlyph.Active = false;
                    mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
                }
            }
        }

        public Rectangle GlyphBounds
        {
            get
            {
                if (null == mGlyph)
                    return Rectangle.Empty;
                return mGlyph.GlyphBounds;
            }
        }

        /// <summary>
        /// No null check here, so CreateGlyph must have run first.
        /// </summary>
        public Point SetGlyph2DPosition
        {
            set
            {
                mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get { return mGlyphPositionType; }
            set { mGlyphPositionType = value; }
        }

        /// <summary>
        /// Only stores the values, which take effect at the next CreateGlyph and only while no
        /// level shift has been set.
        /// </summary>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            mIndexU = indexU;
            mIndexV = indexV;
        }
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            mLevelShiftX = xShift;
            mLevelShiftY = yShift;
            bAddLevelShift = true;
        }
        /// <summary>
        /// Reuses an existing glyph by hiding it, or builds a new one at the origin with the
        /// current images and tooltip identifier. It never shows the glyph, so ShowGlyph must
        /// follow.
        /// </summary>
        public void CreateGlyph()
        {
            if (mGlyph != null)
            {
                HideGlyph();
            }
            else
            {
                FreewayGlyphStruct struc = new FreewayGlyphStruct(mOnDefaultImage, mOnHighlightImage, Point3d.kOrigin, mToolTipIdentifier);
                mGlyph = new FreewayGlyph(mFwInteractor.Application, struc);

            }
            if (bAddLevelShift)
            {
                mGlyph.SetGlyphLevelShift(mLevelShiftX, mLevelShiftY);
            }
            else
            {
                mGlyph.SetGlyphInitialOffset(mInitOffsetX, mInitOffsetY);
                mGlyph.SetGlyphLevel(mIndexU, mIndexV);
            }
            // Overwrite specific icons...
            mGlyph.SetNewIcons(mOnDefaultImage, mOnHighlightImage);

            mGlyph.GlyphPositionType = mGlyphPositionType;
        }

        /// <summary>
        /// Each click of the glyph inverts the checked state and then raises the checked
        /// notification.
        /// </summary>
        public void Glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            Checked = !(this.IsChecked);
            this.OnChecked();
        }

        /// <summary>
        /// The call is ignored unless both images are given. The hide-then-show cycle re-registers
        /// the handler, and it also shows a previously hidden glyph when this state is Active.
        /// </summary>
        public void UpdateGlyphImage(Bitmap defaultImage, Bitmap highlightImage)
        {
            if (defaultImage == null || highlightImage == null)
                return;

            mOnDefaultImage = defaultImage;
            mOnHighlightImage = highlightImage;
           
            if (mGlyph != null)
                mGlyph.SetNewIcons(defaultImage, highlightImage);
            HideGlyph();
            ShowGlyph();
        }

        /// <summary>
        /// Sets up a tooltip identifier for the InputManager Component to set a tooltip when this Glyph is on HoverOver.
        /// </summary>
        public string GlyphToolTipIdentifier
        {
            // Read only when CreateGlyph builds a new glyph, so a value set after that has no
            // effect on the existing glyph.
            set
            {
                mToolTipIdentifier = value;
            }
        }
    }
}
