/*
 * A linear grab handle whose value is read as an angle in the plane of a dimension circle. The
 * current angle is measured at the circle center between the reversed other-modifier direction and
 * the vector to the grip. An angle is turned back into a drag amount by rotating that reversed
 * direction and intersecting it with the drag line through the reference point. The handle draws
 * an angular HUD dimension within the stored limits, sends edits to the modifier, and reports the
 * screen rectangle it covers.
 */
using System;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    internal class ChamferAngleValueGrabHandle : LinearGrabHandle
    {
        /// <summary>
        /// Its center, normal and radius are used for measuring, rotating and drawing the angle.
        /// </summary>
        CircArc3d mDimensionCircle;
        double mLowerAngleLimit;
        double mUpperAngleLimit = Math.PI * 2.0; // How far the dimension can go
        /// <summary>
        /// Angles are measured from the reverse of this vector, and it is the zero vector until it
        /// is set through OtherModifierDirection.
        /// </summary>
        Vector3d mOtherModDir = Vector3d.kZeroVec;
        Point3d mRefPoint = Point3d.kOrigin;

        internal ChamferAngleValueGrabHandle(FreewayModelInferenceModifier modifier, Point3d initialPos, Vector3d direction, CircArc3d dimensionPlane, double lowerLimit, double upperLimit)
            : base(modifier, initialPos, direction)
        {
            mDimensionCircle = dimensionPlane;
            mLowerAngleLimit = lowerLimit;
            mUpperAngleLimit = upperLimit;

            UniqueIdentifier = ModifierIdentification.ChamferAngleValueModifierId;
        }

        public CircArc3d DimensionPlane
        {
            get
            {
                return mDimensionCircle;
            }
            set
            {
                mDimensionCircle = value;
            }
        }

        public Vector3d OtherModifierDirection
        {
            get
            {
                return mOtherModDir;
            }
            set
            {
                mOtherModDir = value;
            }
        }

        public Point3d ReferencePoint
        {
            get
            {
                return mRefPoint;
            }
            set
            {
                mRefPoint = value;
            }
        }

        public double GetCurrentAngleInRad
        {
            get
            {
                Vector3d modTogrip = CurrentPosition - DimensionPlane.center;
                // A grip at the circle center gives no direction, so the angle is reported as 0.
                if (modTogrip.isZeroLength(Tol.defaultTol))
                {
                    return 0.0;
                }
                Vector3d modDir = mOtherModDir * -1.0;
                double angle = modDir.angleTo(modTogrip);
                return angle;
            }
        }

        public double GetDistanceFromAngleInRad(double angleInRadian)
        {
            // The rotation is about the circle normal, so the angle is measured in the dimension
            // plane.
            Vector3d newModDir = (-mOtherModDir).rotateBy(angleInRadian, mDimensionCircle.normal);
            double mectime;
            double himdist;
            
            // Intersects the line from the circle center along the rotated direction with the line
            // from the reference point along the drag direction, and returns the value written to
            // the last out parameter.
            Vector3d.intersect(mDimensionCircle.center, newModDir, mRefPoint, DragDirection, out mectime, out himdist);
            return himdist;         
        }

        /// <summary>
        /// Create or update Dimension graphics to make newly modified angle.
        /// </summary>
        /// <param name="topNode"></param>
        public override void UpdateDimension(Group topNode)
        {
            double angleInRad = GetCurrentAngleInRad;

            // The circle radius is scaled by the angle in radians, so radius 2 and angle π/4 give
            // about 1.571.
            double radius = mDimensionCircle.radius * angleInRad;
            AngularDimensionData dimData = new AngularDimensionData(HUDModifier, mDimensionCircle.center, mInitialPosition, CurrentPosition, mDimensionCircle.normal, mLowerAngleLimit, mUpperAngleLimit, true, false, radius);
            dimData.mPrefixText = CommandFrameworkRes.IDS_CHAMFER_ANG_PREFIX_TEXT;
            // Create or update the angle dimension
            CreateOrUpdateHUDDimension(dimData);

            UpdateHUDReferencePoint(mCurrentPosition);

            // Most important: add graphics for the dimensions
            AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// If the HUD dimension is edited, update the geometry accordingly.
        /// </summary>
        public override void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            // Convert the Distance value to the angle in rad and set that value
            ChamferAngleValueModifier myModifier = HUDModifier as ChamferAngleValueModifier;
            // The edited value is written straight to the modifier's Distance property.
            myModifier.Distance = ctxt.mValue;

            // Finally call the HUD dimension graphics update
            FreewayHUDModifier mod = FwModifier as FreewayHUDModifier;
            // The dimension graphics are rebuilt only when the modifier displays dimensions, and
            // OnHUDDimensionEdit runs in every case.
            if (mod.DisplayDim)
            {
                UpdateDimension(FwModifier.GraphicsCache as Group);
            }
            OnHUDDimensionEdit(hudDim, ctxt);
        }

        public double LowerLimit
        {
            get
            {
                return mLowerAngleLimit;
            }
            set
            {
                mLowerAngleLimit = value;
            }
        }

        public double UpperLimit
        {
            get
            {
                return mUpperAngleLimit;
            }
            set
            {
                mUpperAngleLimit = value;
            }
        }

        /// <summary>
        /// Gets the rectangle occupied by the linear CG Handle
        /// </summary>
        /// <returns>Rectangle occupied by the linear CG Handle</returns>
        internal override Rectangle GetOccupied2DArea()
        {
            // Converts 56 device units at the grip into a world length along the handle direction,
            // so the area keeps the same size on screen at any zoom.
            double worldSize = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mCurrentPosition, mDirection), 56.0);

            Vector3d worldOffset = worldSize * mDirection;
            Point3d p1;
            // With a base-leading reference the second corner lies ahead of the grip along the
            // direction; otherwise it lies behind it.
            if (LeadingReference == DataForModifier.LeadingReference.BaseLeading)
            {
                p1 = new Point3d(mCurrentPosition + worldOffset);
            }
            else
            {
                p1 = new Point3d(mCurrentPosition - worldOffset);
            }

            Point2d d1 = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            Point2d d2 = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(p1);

            // There are two cases:
            // 1. the CurrentPosition is at the bottom-left, P1 is at the top right.
            if (d1.x < d2.x && d1.y < d2.y)
            {
                return new Rectangle((int)d1.x, (int)d1.y, (int)(d2.x - d1.x), (int)(d2.y - d1.y));
            }
            else
            {
                // other cases
                Point loc = Point.Empty;
                Size sizeToUse = Size.Empty;

                // Takes the smaller coordinate as the corner and the absolute difference as the
                // size, so (100, 200) and (140, 180) give a rectangle at (100, 180) of size 40 by
                // 20.
                loc.X = d1.x < d2.x ? (int)d1.x : (int)d2.x;
                sizeToUse.Width = (int)Math.Abs(d1.x - d2.x);
                // Width is a non-negative int, so the tolerance test is true only for zero, and a
                // zero width becomes 5 pixels so the area never collapses.
                if (sizeToUse.Width < Tol.defaultTol.equalPoint)
                {
                    sizeToUse.Width = 5;
                }
                loc.Y = d1.y < d2.y ? (int)d1.y : (int)d2.y;
                sizeToUse.Height = (int)Math.Abs(d1.y - d2.y);
                if (sizeToUse.Height < Tol.defaultTol.equalPoint)
                {
                    sizeToUse.Height = 5;
                }

                return new Rectangle(loc, sizeToUse);
            }
        }
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
