using System;
using System.Linq;
using cmpm = Autodesk.Catalyst.Components.Core.Math;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using System.Drawing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// CommandState for the command that deals with "Symmetry" aspect of Rectangular pattern command.
    /// </summary>
    public class GlyphableSymmetryState : FreewayCommandState, IGlyphable
    {
        /// <summary>
        /// Chooses which of the two icons the glyph shows.
        /// </summary>
        private bool mSymmetric = false;
        
        // Add this bool to control whether or not we add back the state's glyph when we
        // are resuming.
        private bool mShowGlyphOnResuming = false;

        private FreewayGlyph mGlyph = null;

        private Bitmap mSymmetryOnIcon = null;
        private Bitmap mSymmetryOffIcon = null;

        // To make the following variables well accessible for 'all' the methods, I made them class members.
        private int mInitOffsetX = 0;
        /// <summary>
        /// Kept so the glyph position can be recomputed whenever index, shift or position type
        /// changes, including after the glyph is recreated.
        /// </summary>
        private int mInitOffsetY = 0;
        private int mLevelShiftX = 0;
        private int mLevelShiftY = 0;
        private int mIndexU = 0;
        private int mIndexV = 0;
        private bool bAddLevelShift = false;
        
        private Glyph.GlyphPositionTypeEnum mGlyphPositionType;
        private GlyphPositionEnum mGlyphPositionEnum = GlyphPositionEnum.kUpperMiddle;
        

        /// <summary>
        /// Constructor for symmetry state
        /// </summary>
        /// <param name="application"></param>
        /// <param name="interactor"></param>
        /// <param name="symmetric"></param>
        public GlyphableSymmetryState(Autodesk.Catalyst.Components.Framework.Objects.Application application, FreewayCmdInteractor interactor, bool symmetric, Bitmap SymmetryOnIcon, Bitmap SymmetryOffIcon)
            : base(application, interactor)
        {
            mSymmetryOnIcon = SymmetryOnIcon;
            mSymmetryOffIcon = SymmetryOffIcon;
            mSymmetric = symmetric;
            SelectionDependent = false;
        }

        internal override void Activate(bool resuming)
        {
            // The base runs first so this.Active is already true when ShowGlyph checks it.
            base.Activate(resuming);

            if (resuming && mShowGlyphOnResuming)
            {
                ShowGlyph();
            }

            // Only a fresh activation registers and builds the glyph; a resume reuses the existing
            // one.
            if (!resuming)
            {
                // Register with the HUD place manager.
                HUDControls.HUDPlaceManager.Instance(mApplication.ActiveDocument).AddGlyph(this);
                UpdateGlyph();
            }

        }

        /// <summary>
        /// Must be computed before HideGlyph, which clears Active and would make this always false.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            // Need to update this before the deactivation so we don't hide and remove the glyph beforehand.
            mShowGlyphOnResuming = temporary && mGlyph != null && mGlyph.Active;

            // Turn off the HUD.
            HideGlyph();

            base.Deactivate(temporary);
            if (!temporary)
            {
                // Unregister from the HUD place manager.
                HUDControls.HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
                // Dropping the glyph makes the next fresh activation build a new one through
                // UpdateGlyph.
                mGlyph = null;
            }
        }

        #region IGlyphable Members

        public GlyphPositionEnum GlyphPositionEnum
        {
            set
            {
                // Stored even when no glyph exists yet, so UpdateGlyph can use it later.
                mGlyphPositionEnum = value;

                // Update the Background images on Glyph.
                FreewayGlyph.UpdateBackgroundImages(mGlyph, mGlyphPositionEnum);

                // Update Offset and Level-shift as per new GlyphPosition. (Automatic positioning is the only way to do so)
                GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
            }
        }

        /// <summary>
        /// Changes the index of the glyph to specified number.
        /// </summary>
        /// <param name="indexU"></param>
        /// <param name="indexV"></param>
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            
            mInitOffsetX = xInitOffset;
            mInitOffsetY = yInitOffset;
            mIndexU = indexU;
            mIndexV = indexV;

            // update glyph offset and level shift
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        /// <summary>
        /// From the first call on, the level shift is always included in positioning.
        /// </summary>
        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            mLevelShiftX = xShift;
            mLevelShiftY = yShift;
            bAddLevelShift = true;

            // update glyph offset and level shift
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);
        }

        public Glyph.GlyphPositionTypeEnum GlyphPositionType
        {
            get { return mGlyphPositionType;}
            set
            {
                mGlyphPositionType = value;
                if (mGlyph != null)
                {
                    mGlyph.GlyphPositionType = mGlyphPositionType;
                }
            }
        }
                
        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            // Set the offset before or after index shifting
            if (mGlyph != null)
            {
                ((Glyph)mGlyph).SetGlyphTemporaryOffset(xShift, yShift);
            }
            
        }

        /// <summary>
        /// Sets the position of the glyph in world coordinates.
        /// </summary>
        public cmpm.Point3d SetGlyph3DPosition
        {
            set
            {
                if (mGlyph != null)
                {
                    mGlyph.Glyph3DPosition = value;
                }
            }
        }

        public Rectangle GlyphBounds
        {
            get
            {
                if (mGlyph == null)
                {
                    return Rectangle.Empty;
                }

                return mGlyph.GlyphBounds;
            }
        }

        /// <summary>
        /// Sets the base position of the glyph in screen coordinates.
        /// </summary>
        public System.Drawing.Point SetGlyph2DPosition
        {
            set
            {
                // Unlike the other setters this does not check for a glyph, so it must only be
                // used after the glyph has been created.
                mGlyph.GlyphBaseScreenPosition = value;
            }
        }

        /// <summary>
        /// Shows the glyph, this updates the adorners.
        /// </summary>
        public void ShowGlyph()
        {
            // Requires the state to be active, so a glyph is never shown for an inactive state;
            // the Active check also stops the handler being added twice.
            if (mGlyph != null && !mGlyph.Active && this.Active)
            {
                mGlyph.Active = true;
                mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
            }
        }

        /// <summary>
        /// Hides the glyph, this updates the adorners.
        /// </summary>
        public void HideGlyph()
        {
            if (mGlyph != null && mGlyph.Active)
            {
                mGlyph.Active = false;
                // Removal with a new delegate works because delegates to the same method on the
                // same instance compare equal.
                mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
            }
        }

        #endregion


        /// <summary>
        /// Checks for or Sets the Symmetric.
        /// </summary>
        public bool Symmetric
        {
            get { return mSymmetric; }
            set 
            {
                // Only a real change swaps the icon; setting the same value does nothing.
                if (mSymmetric != value)
                {
                    mSymmetric = value;
                    
                    if (mGlyph != null)
                    {
                        mGlyph.GlyphHdlItem.Icon = mSymmetric ? mSymmetryOnIcon : mSymmetryOffIcon;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Recreates the glyph with the icon for the current symmetric flag.
        /// </summary>
        private void UpdateGlyph()
        {
            // Builds a new glyph each time; a glyph that was showing is hidden first so its
            // handler is detached before it is replaced.
            Bitmap icon = mSymmetric ? mSymmetryOnIcon : mSymmetryOffIcon;

            bool bOnScreen = mGlyph == null ? false : mGlyph.Active;
            if (bOnScreen)
            {
                HideGlyph();
            }
            FreewayGlyphStruct gIn = new FreewayGlyphStruct(UniqueIdentifier ,icon, mGlyphPositionEnum);
            mGlyph = new FreewayGlyph(mApplication, gIn);
            mGlyph.GlyphPositionType = mGlyphPositionType;

            // to add glyph at it's old location with updated offset and level shift
            GlyphableOptionCommandState.UpdateGlyphLevelAndOffset(mGlyph, mIndexU, mIndexV, mLevelShiftX, mLevelShiftY, mInitOffsetX, mInitOffsetY, bAddLevelShift, mGlyphPositionEnum);



            if (bOnScreen)
            {
                ShowGlyph(); // again regenerate glyph
            }
        }

        #region GLYPH EVENT MANIPULATIONS

        // ======use of glyph===========
        private void glyph_OnGlyphSelectionEvent(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events.FreewayGlyphEventContext context)
        {
            if ((mGlyph != null) && mGlyph.IsShowing() && this.Active)
            {
                // Routes through the property so the icon follows the new value.
                Symmetric = !mSymmetric;                
                
                // Set the icon appropriately according to the symmetric flag...
                mGlyph.GlyphHdlItem.Icon = mSymmetric ? mSymmetryOnIcon : mSymmetryOffIcon;

                // Fire Command-state event here...
                FireCommandStateEvent(new SymmetryCommandEventArgs(mSymmetric));
            }
        }

        #endregion

        
    }
}
