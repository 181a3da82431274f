using System;
using cmpcore = Autodesk.Catalyst.Components.Core;
using System.Drawing;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Components.Model.Objects;
using cmpm = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns;
using fpo = Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// People can use the rectangular pattern with or without symmetry. 
    /// </summary>
    /// <remarks>
    /// If you have symmetry enabled then the chosen start point is actually NOT the
    /// start point. It is instead a reference point. 
    /// 
    /// The StartPoint triggers the computation of the actual start point and
    /// takes into consideration that the rectangular pattern may be symmetrical.
    /// 
    /// Ex: User specifies start point, picking the middle of the door.
    /// Without symmetry, this should be the first instance.
    /// With symmetry, this should be the center, halfway between the outermost corners
    /// of the pattern.
    /// 
    /// Dims take the distance between items.
    /// </remarks>
    public class RectangularPatternData : DataForModifier
    {
        /// <summary>
        /// Held only to reach the default model window for the screen and world-size conversions
        /// below.
        /// </summary>
        private fpo.FreewayDocument mDocument = null;

        private RectangularPatternType mPatternType;

        /// <summary>
        /// A null document is rejected here, so every later use of mDocument can assume it is set.
        /// </summary>
        public RectangularPatternData(fpo.FreewayDocument document, ModelSelection selection) : base(selection)
        {
            if(null == document)
            {
                throw new System.ArgumentException("Parameter document cannot be null");
            }
            
            mDocument = document;
        }

        /// <summary>
        /// To apply appropriate limitation on the row and column count.
        /// </summary>
        public static int UpperValue { get { return 1000; } }

        /// <summary>
        /// Gets or Sets the type of the pattern associated with this instance of the data.
        /// </summary>
        public RectangularPatternType PatternType
        {
            // The default enum value selects the symmetric centring in StartPoint; any other value
            // leaves the reference point as the start.
            get { return mPatternType; }
            set { mPatternType = value; }
        }

        private const double kTwoPI = 2 * Math.PI;
        

        /// <summary>
        /// Spacing between neighbouring copies, while the totals below span the whole pattern and
        /// are used only for centring.
        /// </summary>
        private double mDistanceU = 0;
        private double mDistanceV = 0;

        private double mTotalDistanceU = 0;
        private double mTotalDistanceV = 0;

        /// <summary>
        /// Gets or sets the distance in the U direction.
        /// </summary>
        public double DistanceU 
        {
            get { return mDistanceU; }
            set { mDistanceU = value; }
        }
        /// <summary>
        /// Gets or sets the distance in the V direction.
        /// </summary>
        public double DistanceV
        {
            get { return mDistanceV; }
            set { mDistanceV = value; }
        }
        /// <summary>
        /// Gets or sets the total distance in the U direction.
        /// </summary>
        /// <remarks>
        /// Used to compute center for symmetric cases..
        /// </remarks>
        public double TotalDistanceU
        {
            get { return mTotalDistanceU; }
            set { mTotalDistanceU = value; }
        }
        /// <summary>
        /// Gets or sets the total distance in the V direction.
        /// </summary>
        /// <remarks>
        /// Used to compute center for symmetric cases.
        /// </remarks>
        public double TotalDistanceV
        {
            get { return mTotalDistanceV; }
            set { mTotalDistanceV = value; }
        }

        /// <summary>
        /// Kept normalized by the setters, so StartPoint can scale them by a distance directly; a
        /// zero vector stays zero and then moves nothing.
        /// </summary>
        private cmpm.Vector3d mDirectionU = cmpm.Vector3d.kZeroVec;
        private cmpm.Vector3d mDirectionV = cmpm.Vector3d.kZeroVec;

        /// <summary>
        /// Gets the U direction current.
        /// </summary>
        public cmpm.Vector3d DirectionU { get { return mDirectionU; } set { mDirectionU = value.normal(); } }
        /// <summary>
        /// Gets the V direction.
        /// </summary>
        public cmpm.Vector3d DirectionV { get { return mDirectionV; } set { mDirectionV = value.normal(); } }

        private bool mSymmetricU = false;
        private bool mSymmetricV = false;

        /// <summary>
        /// Gets or sets symmetric in the U direction.
        /// </summary>
        public bool SymmetricU { get { return mSymmetricU; } set { mSymmetricU = value; } }
        /// <summary>
        /// Get or sets symmetrin in the V direction.
        /// </summary>
        public bool SymmetricV { get { return mSymmetricV; } set { mSymmetricV = value; } }

        /// <summary>
        /// Stored unchanged; StartPoint derives the real first copy from it when symmetry is on.
        /// </summary>
        private cmpm.Point3d mReferencePoint = cmpm.Point3d.kOrigin;
        
        /// <summary>
        /// Gets or sets the reference point.
        /// </summary>
        /// <remarks>
        /// In the case that the pattern is not symmetric this is the StartPoint, in the 
        /// case that the pattern is symmetric the actual start point has to be determined 
        /// automatically.
        /// </remarks>
        public cmpm.Point3d ReferencePoint { get { return mReferencePoint; } set { mReferencePoint = value; } }
        /// <summary>
        /// Gets the computed start point for the pattern.
        /// </summary>
        /// <remarks>
        /// If symmetric then the start point != the reference point and this value is computed.
        /// Otherwise, the start point == the reference point!
        /// </remarks>
        public cmpm.Point3d StartPoint 
        {
            // Computed on every read, so it follows later changes to totals, directions or
            // symmetry without caching.
            get 
            {
                // First, the reference point.
                cmpm.Point3d startPoint = ReferencePoint;

                // If the pattern type is not the default type then I do not alter the 
                // start point.
                if (PatternType != default(RectangularPatternType))
                {
                    return startPoint;
                }
                
                // Can't use vectors to compute center for lines.
                if (this.SymmetricU && !cmpm.Tol.defaultTol.isZero( this.TotalDistanceU ))
                {
                    // Example: TotalDistanceU 10 along unit U from reference (0,0,0) gives start
                    // (-5,0,0), putting the reference at the pattern centre.
                    double dXOffset = TotalDistanceU * 0.5;
                    startPoint = startPoint - (dXOffset * DirectionU);
                }
                // U and V shifts are independent, so with both on the reference ends up at the
                // centre of the whole rectangle.
                if (this.SymmetricV && !cmpm.Tol.defaultTol.isZero( this.TotalDistanceV ))
                {
                    double dYOffset = TotalDistanceV * 0.5;
                    startPoint = startPoint - (dYOffset * DirectionV);
                }

                return startPoint; 
            }
        }

        /// <summary>
        /// Defaults of 2 by 1 give a single row of two copies until counts are set.
        /// </summary>
        private int mCountU = 2;
        private int mCountV = 1;

        /// <summary>
        /// Gets or sets the count in the U direction.
        /// </summary>
        public int CountU { get { return mCountU; } set { mCountU = value; } }
        /// <summary>
        /// Gets or sets the count in the V direction.
        /// </summary>
        public int CountV { get { return mCountV; } set { mCountV = value; } }

        private cmpm.Plane mPatternPlane;
        /// <summary>
        /// Gets or sets the underlying pattern plane.
        /// </summary>
        public cmpm.Plane PatternPlane { get { return mPatternPlane; } set { mPatternPlane = value; } }

        /// <summary>
        /// Recomputed on each read from the current transform, so it always matches the latest
        /// ComponentToWorldTransform.
        /// </summary>
        internal cmpm.Plane WorldPatternPlane { get { return ComponentToWorldTransform * mPatternPlane; } }

        private cmpm.Matrix3d mComponentToWorldTransform = cmpm.Matrix3d.Identity;
        private cmpm.Matrix3d mWorldToComponentTransform = cmpm.Matrix3d.Identity;

        /// <summary>
        /// Gets or gets the ComponentToWorldTransform.
        /// </summary>
        /// <remarks>
        /// Setter updates the WorldToComponentTransform, 
        /// the WorldToComponentTransform is simply the inverse matrix 
        /// of the component to world transform.
        /// </remarks>
        public cmpm.Matrix3d ComponentToWorldTransform 
        { 
            get { return mComponentToWorldTransform; }
            // Both matrices change together here; the inverse is never set on its own, so the pair
            // stays consistent only if callers go through this setter.
            set 
            { 
                mComponentToWorldTransform = value;
                // The copy is inverted in place, leaving mComponentToWorldTransform untouched.
                mWorldToComponentTransform = value;
                mWorldToComponentTransform.invert();
            } 
        }
        /// <summary>
        /// Gets the WorldToComponentTransform.
        /// </summary>
        public cmpm.Matrix3d WorldToComponentTransform 
        { 
            get { return this.mWorldToComponentTransform; } 
        }

        /// <summary>
        /// Gets the world size relative at this point.
        /// </summary>
        /// <param name="dPixels"></param>
        /// <param name="componentPoint"></param>
        /// <returns></returns>
        public double GetWorldSize(double dPixels, cmpm.Point3d componentPoint)
        {
            // The pixel size depends on how far the point is from the view, so it is converted to
            // world space first.
            cmpm.Point3d worldPoint = ComponentToWorldPoint(componentPoint);
            var ray = mDocument.DefaultModelWindow.GetRayFromWorld(worldPoint, dPixels);
            double distanceToWorldPoint = worldPoint.distanceTo(ray.pointOnLine);

            return mDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(dPixels, distanceToWorldPoint);
        }
        /// <summary>
        /// Converts a component space point to world space point.
        /// </summary>
        /// <param name="componentPoint"></param>
        /// <returns></returns>
        public cmpm.Point3d ComponentToWorldPoint(cmpm.Point3d componentPoint)
        {
            // Have to compute true world space point for glyphs.
            return  ComponentToWorldTransform * componentPoint;
        }

        /// <summary>
        /// Converts a component space point to a screen space point.
        /// </summary>
        /// <param name="componentPoint"></param>
        /// <returns></returns>
        public System.Drawing.Point ComponentToScreenPoint(cmpm.Point3d componentPoint)
        {
            cmpm.Point3d worldPoint = ComponentToWorldPoint(componentPoint);
            return WorldToScreenPoint(worldPoint);
        }
        /// <summary>
        /// Converts a world space point to a screen space point.
        /// </summary>
        /// <param name="worldPoint"></param>
        /// <returns>System.Drawing.Point</returns>
        public System.Drawing.Point WorldToScreenPoint(cmpm.Point3d worldPoint)
        {
            cmpm.Point2d device = mDocument.DefaultModelWindow.WorldToDevice(worldPoint);
            // Device coordinates are truncated, not rounded, toward zero when cast to int.
            System.Drawing.Point point = new System.Drawing.Point((int)device.x, (int)device.y);
            // Device coordinates are relative to the model window, so they are mapped to screen
            // coordinates through its MDI child.
            return  mDocument.DefaultModelWindow.MDIChild.PointToScreen(point); 
        }
    }
}
