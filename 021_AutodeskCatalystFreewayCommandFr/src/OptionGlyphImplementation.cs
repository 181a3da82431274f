using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;

using GlyphPositionTypeEnum = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum;



namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Option behavior implementation type for implementing something that is GLYPHABLE.
    /// A glyphable is a little application that floats near the mouse.  It implements
    /// a specific position in relation to the mouse as well as a custom X and Y offset.
    /// It supports swapping between multiple options loaded within it, and supports
    /// 2D or 3D display.
    /// </summary>
    /// 
    public abstract class OptionGlyphImplementation : OptionBehaviorImplementation, IGlyphable
    {
        #region Protected Data Members


        protected GlyphPositionEnum mGlyphPositionEnum = GlyphPositionEnum.RIGHT_OF_CURSOR;
        protected FreewayGlyph mGlyph = null;
        protected Dictionary<string, Bitmap> mOptionGlyphIcons = new Dictionary<string, Bitmap>();
        /// <summary>
        /// The level shifts stored by SetGlyphLevelShift, which the placement calls pass on.
        /// </summary>
        protected int mxShift = 0;
        protected int myShift = 0;
        protected int mInitOffsetX;
        protected int mInitOffsetY;
        protected int mLevelShiftX;
        protected int mLevelShiftY;
        protected int mIndexU;
        protected int mIndexV;
        /// <summary>
        /// When true, level shifts move the whole glyph; otherwise they move only the level views.
        /// </summary>
        protected bool bAddLevelShift = true;

        #endregion


        #region Public methods


        /// 
        /// <summary>
        /// Adds the option identifier along with the icon which best represents it.
        /// </summary>
        /// <param name="optionIdentifier">The option identifier.</param>
        /// <param name="optionGlyphIcon">Option option glyph icon.</param>
        /// 
        public virtual void AddOption(string optionIdentifier, Bitmap optionGlyphIcon)
        {
            // The icon is keyed by identifier, so a repeated identifier replaces its icon, while
            // the list gains another node.
            AddOption(optionIdentifier);
            mOptionGlyphIcons[optionIdentifier] = optionGlyphIcon;
        }


        /// 
        /// <summary>
        /// Sets the glyph placement index. Initial offset is used to set the
        /// position of the first option in the ui pallete.  The other options 
        /// will be set to have a position relative to this.
        /// The LevelShift value will define, in the ui pallete, the number 
        /// of ui view glyphs and vertical spacing in between each of them.
        /// The user can change the number without recomputing everything.
        /// 
        /// If bAddLevelShift is true, uiShiftX and uiShiftY will move all the glyph.
        /// otherwise, only move the Level views.
        /// </summary>
        /// <param name="indexU">Signifies the position along the X axis in the glyph tooltip level palette.</param>
        /// <param name="indexV">Signifies the position along the Y axis in the glyph tooltip level palette.</param>
        /// <param name="xInitOffset">The x init offset.</param>
        /// <param name="yInitOffset">The y init offset.</param>
        /// 
        public void SetGlyphPlacementIndex(int indexU, int indexV,
                                                    int xInitOffset, int yInitOffset)
        {
            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            mIndexU = indexU;
            mIndexV = indexV;

            // Placement is recomputed at once. mGlyph may be null here, and is passed through as
            // it is.
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV,
                                                        mxShift, myShift,
                                                        mInitOffsetX, mInitOffsetY,
                                                        bAddLevelShift,
                                                        mGlyphPositionEnum);
        }


        /// 
        /// <summary>
        /// Sets the temporary offset.
        /// </summary>
        /// <param name="xShift">The x shift.</param>
        /// <param name="yShift">The y shift.</param>
        /// 
        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (mGlyph != null)
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
        }


        /// 
        /// <summary>
        /// Shows the tooltip.
        /// </summary>
        /// 
        public void ShowGlyph()
        {
            // The Active check keeps the selection handler from being subscribed twice.
            if (mGlyph != null && mGlyph.Active == false)
            {
                mGlyph.Active = true;
                mGlyph.OnGlyphSelectionEvent += Glyph_OnGlyphSelectionEvent;
            }
        }


        /// 
        /// <summary>
        /// Hides the tooltip.
        /// </summary>
        /// 
        public void HideGlyph()
        {
            // Unsubscribing is paired with the Active check, so it undoes only the subscription
            // ShowGlyph made.
            if (mGlyph != null && mGlyph.Active == true)
            {
                mGlyph.Active = false;
                mGlyph.OnGlyphSelectionEvent -= Glyph_OnGlyphSelectionEvent;
            }
        }


        /// <summary>
        /// Each click moves to the next option and wraps from the last back to the first. For
        /// example, with options A, B, C, a click on C activates A.
        /// </summary>
        protected virtual void Glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            if (mGlyph != null && mGlyph.IsShowing())
            {
                mActiveOption = mActiveOption.Next;

                if (mActiveOption == null)
                {
                    mActiveOption = mOptions.First;
                }

                // The glyph is rebuilt between hide and show, so the new option's icon appears,
                // and the handler is moved onto the new glyph.
                HideGlyph();
                CreateGlyph();
                ShowGlyph();

                // Listeners are told about the change only after the glyph shows the new option.
                FireOptionChangeEvent();
            }
        }


        /// 
        /// <summary>
        /// Creates the tooltip.
        /// </summary>
        /// 
        public virtual void CreateGlyph()
        {
        }



        /// <summary>
        /// This only drops the reference; it neither hides the glyph nor unsubscribes its handler.
        /// </summary>
        public virtual void DestroyGlyph()
        {
            mGlyph = null;
        }


        /// 
        /// <summary>
        /// Sets the level shift of the glyph and updates its placement accordingly.
        /// </summary>
        /// <param name="xShift">The x shift.</param>
        /// <param name="yShift">The y shift.</param>
        /// 
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            mxShift = xShift;
            myShift = yShift;
            bAddLevelShift = true;

            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV,
                                                        mxShift, myShift,
                                                        mInitOffsetX, mInitOffsetY,
                                                        bAddLevelShift,
                                                        mGlyphPositionEnum);
        }


        /// <summary>
        /// This looks up newOptionString and activates it. If it is not found, it steps one
        /// option forward, with wrap-around, whenever the string differs from the current one.
        /// </summary>
        public override void UpdateForOptionChange(string newOptionString)
        {
            if (newOptionString == mActiveOption.Value)
            {
                return;
            }

            var requestedOption = mOptions.Find(newOptionString);
            mActiveOption = requestedOption ?? mActiveOption.Next;

            if (mActiveOption == null)
            {
                mActiveOption = mOptions.First;
            }

            // No change event fires here, unlike a glyph click, so an outside update does not echo
            // back to listeners.
            HideGlyph();
            CreateGlyph();
            ShowGlyph();
        }


        #endregion

        #region Public Properties


        public GlyphPositionTypeEnum GlyphPositionType
        {
            get
            {
                if (mGlyph != null)
                {
                    return mGlyph.GlyphPositionType;
                }

                // With no glyph, this reports IN_AXES_OF_OVERLAY, and the setter does nothing.
                return GlyphPositionTypeEnum.IN_AXES_OF_OVERLAY;
            }
            set
            {
                if (mGlyph != null)
                {
                    mGlyph.GlyphPositionType = value;
                }
            }
        }



        public GlyphPositionEnum GlyphPositionEnum
        {
            get
            {
                return mGlyphPositionEnum;
            }
            set
            {
                mGlyphPositionEnum = value;

                // Background images are refreshed before the offset update, with the new position
                // value.
                FreewayGlyph.UpdateBackgroundImages(mGlyph, mGlyphPositionEnum);


                GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV,
                                                        mxShift, myShift,
                                                        mInitOffsetX, mInitOffsetY,
                                                        bAddLevelShift,
                                                        mGlyphPositionEnum);
            }
        }


        ///
        /// <summary>
        /// Return the 3D position of the glyph.  A 3D position informs how the
        /// glyph will be drawn asif it is floating in 3D, as opposed to being
        /// stuck on the camera.
        /// </summary>
        ///
        public Point3d SetGlyph3DPosition
        {
            set
            {
                if (mGlyph != null)
                {
                    mGlyph.Glyph3DPosition = value;
                }
            }
        }


        ///
        /// <summary>
        /// Return the gyph bounds.
        /// </summary>
        ///
        public Rectangle GlyphBounds
        {
            get
            {
                if (mGlyph != null)
                {
                    return mGlyph.GlyphBounds;
                }

                return Rectangle.Empty;
            }
        }


        ///
        /// <summary>
        /// Return the gyph base 2D position in the 3D world.
        /// </summary>
        ///
        public Point SetGlyph2DPosition
        {
            set
            {
                mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        #endregion
    }
}
