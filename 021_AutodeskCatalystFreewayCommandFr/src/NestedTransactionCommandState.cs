using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using System.Drawing;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using GlyphPositionTypeEnum = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Properties;
using ips= Autodesk.Catalyst.Freeway.Components.ComponentUtility;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
	/// <summary>
	/// The NestedTransactionState class allows for a "sub"
	///  command to be run that is open on the input queue in 
	///  the listener and doesn't traverse the state machine of the 
	///  command tags
	/// </summary>
    public class NestedTransactionState : FreewayCommandState, IImplementsRibbonUIRepresentation, IGlyphable
	{
		private RibbonControlButton mTransactionBtn = null;
		private System.Drawing.Icon mControlIcon = FreewayResource.IconSelect;
		protected string mControlGroupName;

        #region GlyphSupport
        /// <summary>
        /// The glyph exists only between CreateGlyph and DeleteGlyph, so every member that uses it
        /// checks for null first.
        /// </summary>
        private FreewayGlyph mGlyph;

        private int mInitOffsetX;
        private int mInitOffsetY;
        private int mLevelShiftX;
        private int mLevelShiftY;

        private int mIndexU;
        private int mIndexV;

        /// <summary>
        /// Once set, CreateGlyph places the glyph by level shift rather than by initial offset and
        /// UV index.
        /// </summary>
        private bool bAddLevelShift;

        private FreewayGlyphStruct mGlyphStruct;

        /// <summary>
        /// Passed to each new glyph in CreateGlyph.
        /// </summary>
        private GlyphPositionTypeEnum mGlyphPositionType;


        #endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="app"></param>
		public NestedTransactionState(Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {
			mActive = true;
            // Set false so this state is not tied to the current selection.
            this.SelectionDependent = false;
		}

		#region IImplementsRibbonUIRepresentation Members

        public void CreateRibbonUIRepresentation(ControlDefinitions controlDefinitions, RibbonPage ribbonPage)
        {
            
		}

		/// <summary>
		/// See IImplementsRibbonUIRepresentation.ControlIcon
		/// </summary>
		public System.Drawing.Icon ControlIcon
		{
			set{}
        }

		/// <summary>
		/// See IImplementsRibbonUIRepresentation.ControlText
		/// </summary>
		public string ControlText
        {
			set{}
        }

		/// <summary>
		/// See IImplementsRibbonUIRepresentation.ControlRibbonGroupName
		/// </summary>
		public string ControlRibbonGroupName
        {
            get { return mControlGroupName; }
            set { mControlGroupName = value; }
        }

		/// <summary>
		/// Gets and Sets the Glyph Struct for creating a new Glyph
		/// </summary>
		public FreewayGlyphStruct GlyphStruct {
			set { mGlyphStruct = value; }
		}

        /// <summary>
        /// See IImplementsRibbonUIRepresentation.UpdateRibbonControl
        /// </summary>
        public void UpdateRibbonControl()
        {
             // For this state, updating the ribbon control means showing the glyph, since it has
             // no ribbon button.
             ShowGlyph();
        }

		/// <summary>
		/// Gets and Sets the Glyph's Position Type
		/// </summary>
		public GlyphPositionTypeEnum GlyphPositionType {
			get {
				if (mGlyph != null) {
					return mGlyph.GlyphPositionType;
				}

				// Reports WORLD when there is no glyph; the setter still keeps the value for the next glyph.
				return GlyphPositionTypeEnum.WORLD;
			}
			set {
				mGlyphPositionType = value;
				if (mGlyph != null) {
					mGlyph.GlyphPositionType = value;
				}
			}
		}

		/// <summary>
		/// Sets the Glyph's 2D Position
		/// </summary>
		public System.Drawing.Point SetGlyph2DPosition {
			set {
				if (mGlyph != null) {
					mGlyph.GlyphBaseScreenPosition = value;
				}
			}
		}

		/// <summary>
		/// Sets the Glyph's 3D Position
		/// </summary>
		public Point3d SetGlyph3DPosition {
			set {
				if (mGlyph != null) {
					// Positions within the default equal-point tolerance are skipped, so small
					// jitter does not reposition the glyph.
					if (mGlyph.Glyph3DPosition.distanceTo(value) > Tol.defaultTol.equalPoint){
                        mGlyph.Glyph3DPosition = value;
                    }
				}
			}
		}

		/// <summary>
		/// Gets the Bounds of the Glyph
		/// </summary>
		public System.Drawing.Rectangle GlyphBounds {
			get {
				if (mGlyph == null) {
					return System.Drawing.Rectangle.Empty;
				}

				return mGlyph.GlyphBounds;
			}
		}

		/// <summary>
		/// Sets the Location for the Glyph contained within the state
		/// </summary>
		/// <param name="indexU"></param>
		/// <param name="indexV"></param>
		/// <param name="xInitOffset"></param>
		/// <param name="yInitOffset"></param>
		public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset) {
			mInitOffsetX = xInitOffset;
			mInitOffsetY = yInitOffset;
			mIndexU = indexU;
			mIndexV = indexV;
		}

		/// <summary>
		/// Sets the U and V locations relative to where the last glyph in the stack is placed at
		/// </summary>
		/// <param name="xShift"></param>
		/// <param name="yShift"></param>
		public void SetGlyphLevelShift(int xShift, int yShift) {
			mLevelShiftX = xShift;
			mLevelShiftY = yShift;
			// From here on, level shift placement wins over SetGlyphPlacementIndex for every glyph
			// made by CreateGlyph.
			bAddLevelShift = true;
		}

        /// <summary>
		/// Sets the internal members of the glyph and shows it in the UI
		/// </summary>
		public void ShowGlyph()
        {
            // The Active check keeps the selection handler from being subscribed twice when
            // ShowGlyph is called again.
            if (mGlyph != null && !mGlyph.Active) {
				mGlyph.Active = true;
				mGlyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
			}
        }

        /// <summary>
		/// Sets the internal members of the glyph and hides it in the UI
		/// </summary>
		public void HideGlyph() {
			// Unsubscribes only when active, matching ShowGlyph, so subscribe and unsubscribe stay
			// paired.
			if (mGlyph != null && mGlyph.Active) {
				mGlyph.Active = false;
				mGlyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(Glyph_OnGlyphSelectionEvent);
			}
        }

		/// <summary>
		/// NOTE: FireStateEvent Firing For The Glyph's Notifications
		/// </summary>
		/// <param name="context"></param>
		protected virtual void Glyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context) {
			// Clicks on a glyph that is not showing raise no command state event.
			if (mGlyph != null && mGlyph.IsShowing()) {
				//NOTE: Fire State Event For The Glyph
				FireCommandStateEvent(new NestedTransactionCommandStateEventArgs());
			}
        }

		/// <summary>
		/// Shifts the glyph by an offset through SetGlyphTemporaryOffset; this does nothing when
		/// there is no glyph.
		/// </summary>
		public void GlyphTemporaryShift(int xShift, int yShift) {
			if (mGlyph != null) {
				mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
			}
		}

		/// <summary>
		/// The old glyph is only deactivated, not unsubscribed; without a GlyphStruct the old glyph
		/// reference is kept.
		/// </summary>
		public void CreateGlyph() {
			//Deactivates the Old Glyph
			if (mGlyph != null) {
				mGlyph.Active = false;
			}

			//NOTE: Only creates a Glyph when our GlyphStruct is not null
			if (mGlyphStruct != null) {
				//Creates The Glyph
				mGlyph = new FreewayGlyph(mApplication, mGlyphStruct);
				mGlyph.GlyphPositionType = mGlyphPositionType;

				//Sets the Glyph's Relative Location To The Other Glyphs
				if (bAddLevelShift) {
					mGlyph.SetGlyphLevelShift(mLevelShiftX, mLevelShiftY);
				}
				else {
					mGlyph.SetGlyphInitialOffset(mInitOffsetX, mInitOffsetY);
					mGlyph.SetGlyphLevel(mIndexU, mIndexV);
				}

				//NOTE: Positions the Glyph to the Screen's Midpoint
				if (mGlyph.Glyph3DPosition.isEqualTo(Point3d.kOrigin, Tol.defaultTol)) {
					mGlyph.Glyph3DPosition = Glyph.GetScreenMidPoint3d(CmdInteractor.Application);
				}
			}
		}

		/// <summary>
		/// Deletes glyph from facility
		/// </summary>
		protected void DeleteGlyph() {
            // Hide runs first so the selection handler is unsubscribed while mGlyph is still set.
            HideGlyph();
			mGlyph = null;

			//Removes This Glyph From The Preferred Logic Data
            HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
		}

        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);
            // On a fresh activation a new glyph is built and registered; when resuming, the
            // existing glyph is shown again.
            if (!resuming)
            {
                CreateGlyph();

                //NOTE: Cache This Glyph For Its Preffered Location Logic
                HUDPlaceManager.Instance(mApplication.ActiveDocument).AddGlyph(this);
            }
            else
            {
                ShowGlyph();
            }
        }

        internal override void Deactivate(bool temporary)
        {
            base.Deactivate(temporary);
            if (!temporary)
            {
                DeleteGlyph();

                //NOTE: Remove This Glyph From Its Preferred Location Logic
                HUDPlaceManager.Instance(mApplication.ActiveDocument).RemoveGlyph(this);
            }
            else
            {
                // A temporary deactivation hides the glyph only when the interactor is suspended;
                // otherwise it stays visible.
                if (CmdInteractor.IsSuspended)
                    HideGlyph();
            }

        }

        #endregion

    }

	/// <summary>
	/// Raised when the glyph of a nested transaction state is clicked while showing.
	/// </summary>
	public class NestedTransactionCommandStateEventArgs : CommandStateEventArgs
	{
		public NestedTransactionCommandStateEventArgs()
		{
		}
	}
}
