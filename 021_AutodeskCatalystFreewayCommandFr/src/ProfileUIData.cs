/*
 * Bundles a profile's entities with its editable glyph and the pick data last used to place it:
 * the closest edge's pick item, the nearest point on that edge and the normal direction. Its
 * IGlyphable members pass placement, level shift, temporary shift and position type on to the
 * glyph, so a glyph layout can treat the profile as a glyph. Show, hide and the position setters
 * do nothing here; placement runs only through offsets and levels. Most members check for a
 * missing glyph and then do nothing or return a default.
 */
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using GlyphPositionTypeEnum = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph.GlyphPositionTypeEnum;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class ProfileUIData : IGlyphable
    {
        /// <summary>
        /// The entity list is stored as given, so changes made by the caller are seen through
        /// EntityList.
        /// </summary>
        private List<PathedObject> mEntityList = null;
        private FreewayEditableGlyphWithFoutMenu mGlyph = null;
        /// <summary>
        /// The pick item, point and normal can be replaced through their setters when a new closest
        /// edge takes effect.
        /// </summary>
        private PickItem mPickItem;
        private Point3d mCachedPointOnClosestEdge;
        private Vector3d mNormalDirection; // Cache the normal direction, so we can keep the glyph from moving if there's a jitter


        /// <summary>
        /// constructor for a profileUI
        /// </summary>
        /// <param name="entityList">the list of entities that make up the profile</param>
        /// <param name="glyph">the profile glyph</param>
        /// <param name="pickItem">the pick item result of the closest edge currently in effect</param>
        /// <param name="nearestPoint">the nearest point on the closest edge currently in effect</param>
        /// <param name="normalDir">the normal direction currently in effect</param>
        public ProfileUIData(List<PathedObject> entityList, FreewayEditableGlyphWithFoutMenu glyph, PickItem pickItem, Point3d nearestPoint, Vector3d normalDir)
        {
            mEntityList = entityList;
            mGlyph = glyph;
            mPickItem = pickItem;
            mCachedPointOnClosestEdge = nearestPoint;
            mNormalDirection = normalDir;
        }

        #region public accessors

        public List<PathedObject> EntityList
        {
            get { return mEntityList; }
        }

        public FreewayEditableGlyphWithFoutMenu Glyph
        {
            get { return mGlyph; }
            set { mGlyph = value; }
        }

        public PickItem PickItem
        {
            get { return mPickItem; }
            set { mPickItem = value; }
        }

        public Point3d CachedPointOnClosestEdge
        {
            get { return mCachedPointOnClosestEdge; }
            set { mCachedPointOnClosestEdge = value; }
        }

        public Vector3d NormalDirection
        {
            get { return mNormalDirection;}
            set { mNormalDirection = value; }
        }

        #endregion public accessors

        #region IGlyphable

        /// <summary>
        /// Showing and hiding are not handled here, so these calls have no effect.
        /// </summary>
        public void ShowGlyph()
        {
        }

        public void HideGlyph()
        {
        }

        /// <summary>
        /// Positions set through these setters are discarded.
        /// </summary>
        public Point3d SetGlyph3DPosition
        {
            set { }
        }

        public Point SetGlyph2DPosition
        {
            set { }
        }

        public void GetTemporaryOffsets(out int xOffset, out int yOffset)
        {
            // Reads the glyph's current temporary offset through the out parameters.
            mGlyph.GetGlyphTemporaryOffset(out xOffset, out yOffset);
        }

        // in the init offset, the shifts are already included in the calculations
        public void SetGlyphPlacementIndex(int indexU, int indexV, int xInitOffset, int yInitOffset)
        {
            if (null == mGlyph)
            {
                return;
            }

            // The initial offset is applied to the glyph first, then its level from the two
            // placement indices.
            mGlyph.SetGlyphInitialOffset(xInitOffset, yInitOffset);
            mGlyph.SetGlyphLevel(indexU, indexV);
        }

        public void SetGlyphLevelShift(int xShift, int yShift)
        {
            if (null != mGlyph)
            {
                // Ignored when no glyph is attached.
                mGlyph.SetGlyphLevelShift(xShift, yShift);
            }
        }

        public Rectangle GlyphBounds
        {
            get
            {
                Rectangle bounds = Rectangle.Empty;
                if (null != mGlyph)
                {
                    bounds = mGlyph.GlyphBounds;
                    // With a flyout, widths add and the taller height wins: a 40×20 glyph with a
                    // 30×25 flyout gives 70×25, keeping the glyph's own location.
                    if (mGlyph.FlyoutGlyphBounds != Rectangle.Empty)
                    {
                        bounds.Width += mGlyph.FlyoutGlyphBounds.Width; // may need offset here
                        bounds.Height = mGlyph.FlyoutGlyphBounds.Height > bounds.Height ? mGlyph.FlyoutGlyphBounds.Height : bounds.Height;
                    }
                }
                // Rectangle.Empty is returned when no glyph is attached.
                return bounds;
            }
        }

        public void GlyphTemporaryShift(int xShift, int yShift)
        {
            if (null != mGlyph)
            {
                // The offset is both recorded on the glyph and applied as a shift, so
                // GetTemporaryOffsets afterwards returns these values.
                mGlyph.SetGlyphTemporaryOffset(xShift, yShift);
                mGlyph.GlyphTemporaryShift(xShift, yShift);
            }
        }

        public GlyphPositionTypeEnum GlyphPositionType
        {
            // Without a glyph this reports SnapTypePointOnCurve, and a value set then is dropped.
            get { return null != mGlyph ? mGlyph.GlyphPositionType : GlyphPositionTypeEnum.SnapTypePointOnCurve; }
            set
            {
                if (null != mGlyph)
                {
                    mGlyph.GlyphPositionType = value;
                }
            }
        }

        #endregion IGlyphable

    }
}
