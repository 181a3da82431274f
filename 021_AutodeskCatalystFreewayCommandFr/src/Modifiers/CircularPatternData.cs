using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Geometry of a circular pattern in component space, together with the transforms to world
    /// space and the screen mapping of the document's default window.
    /// </summary>
    public class CircularPatternData : DataForModifier
    {
        /// <summary>
        /// Initializes a new instance for the given document and selection.
        /// </summary>
        public CircularPatternData(FreewayDocument document, ModelSelection selection)
            : base(selection)
        {
            if (document == null)
            {
                throw new ArgumentException("Parameter document cannot be null");
            }

            this.mDocument = document;
        }

        /// <summary>
        /// The Lower Value Limit
        /// </summary>
        public static int LowerValue
        {
            // This is also the initial instance count, and the smallest count accepted from typing
            // or dragging.
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The Upper Value Limit
        /// </summary>
        public static int UpperValue
        {
            get
            {
                return 1000;
            }
        }
        /// <summary>
        /// Gets or sets the mPatternType
        /// </summary>
        public CircularPatternType PatternType
        {
            get
            {
                return this.mPatternType;
            }

            set
            {
                this.mPatternType = value;
            }
        }

        /// <summary>
        /// Gets or sets the mTotalAngle
        /// </summary>
        public double TotalAngle
        {
            get
            {
                return this.mTotalAngle;
            }

            set
            {
                this.mTotalAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the Center Point
        /// </summary>
        public Point3d CenterPoint
        {
            get
            {
                return this.mCenterPoint;
            }

            set
            {
                this.mCenterPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the Normal
        /// </summary>
        public Vector3d Normal
        {
            get
            {
                return this.mNormal;
            }

            set
            {
                this.mNormal = value;
            }
        }

        /// <summary>
        /// Gets or sets the Reference Point
        /// </summary>
        public Point3d ReferencePoint
        {
            get
            {
                return this.mReferencePoint;
            }

            set
            {
                this.mReferencePoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the Instance Count
        /// </summary>
        public int InstanceCount
        {
            get
            {
                return this.mInstanceCount;
            }

            set
            {
                this.mInstanceCount = value;
            }
        }

        /// <summary>
        /// Gets the Circle Plane which contains the pattern
        /// </summary>
        public Plane CirclePlane
        {
            get
            {
                // Built from the component-space centre and normal, unlike WorldCirclePlane.
                Plane plane = new Plane(this.mCenterPoint, this.mNormal);
                return plane;
            }
        }

        /// <summary>
        /// Gets the Circle Plane of the pattern in world space.
        /// </summary>
        internal Plane WorldCirclePlane
        {
            get
            {
                Point3d worldCenter = this.mComponentToWorldTransform * this.mCenterPoint;
                Vector3d worldNormal = this.mComponentToWorldTransform * this.mNormal;
                Plane plane = new Plane(worldCenter, worldNormal);
                return plane;
            }
        }

        /// <summary>
        /// Gets the Radius
        /// </summary>
        public double Radius
        {
            get
            {
                // The radius comes from the reference point, not from a stored value, so moving
                // either point changes it.
                return this.CenterPoint.distanceTo(this.ReferencePoint);
            }
        }

        /// <summary>
        /// Gets the Reference Direction from the Center Point to the Reference Point
        /// </summary>
        public Vector3d ReferenceDirection
        {
            get
            {
                // Undefined if the reference point equals the centre; the grab handle skips
                // drawing in that case.
                return (this.ReferencePoint - this.CenterPoint).normal();
            }
        }

        /// <summary>
        /// Gets the StartPoint
        /// </summary>
        public Point3d StartPoint
        {
            get
            {
                // A Mid pattern is symmetric about the reference direction, so it starts at
                // −TotalAngle/2.
                if (this.PatternType == CircularPatternType.Mid)
                {
                    double angle = this.StartAngle;
                    Vector3d direction = this.ReferenceDirection.rotateBy(angle, this.Normal);
                    direction.normalize();
                    return this.CenterPoint + this.Radius * direction;
                }
                else
                {
                    return this.ReferencePoint;
                }
            }
        }

        /// <summary>
        /// Gets the end point of the pattern
        /// </summary>
        public Point3d EndPoint
        {
            get
            {
                if (PatternType == CircularPatternType.Angle ||
                    PatternType == CircularPatternType.Mid)
                {
                    double angle = this.EndAngle;
                    // A full 2π end lands back on the reference point, so that point is returned
                    // directly.
                    if (!Tol.defaultTol.isEqual(angle, CircularPatternData.kTwoPI))
                    {
                        Vector3d direction = this.ReferenceDirection.rotateBy(angle, this.Normal);
                        direction.normalize();
                        return this.CenterPoint + this.Radius * direction;
                    }
                }

                return this.ReferencePoint;
            }
        }

        /// <summary>
        /// Gets the StartAngle
        /// </summary>
        public double StartAngle
        {
            get
            {
                if (this.PatternType == CircularPatternType.Mid)
                {
                    return -(this.TotalAngle * 0.5);
                }
                else
                {
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Gets the EndAngle
        /// </summary>
        public double EndAngle
        {
            get
            {
                if (this.PatternType == CircularPatternType.Mid)
                {
                    return this.TotalAngle * 0.5;
                }
                else if (this.PatternType == CircularPatternType.Angle)
                {
                    return this.TotalAngle;
                }
                else
                {
                    return CircularPatternData.kTwoPI;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ComponentToWorldTransform
        /// </summary> 
        public Matrix3d ComponentToWorldTransform
        {
            get
            {
                return this.mComponentToWorldTransform;
            }

            // The inverse is cached on every set, so both matrices stay consistent; set the
            // transform as a whole rather than changing the returned copy.
            set
            {
                this.mComponentToWorldTransform = value;
                this.mWorldToComponentTransform = value;
                this.mWorldToComponentTransform.invert();
            }
        }

        /// <summary>
        /// Gets the WorldToComponentTransform.
        /// </summary>
        public Matrix3d WorldToComponentTransform
        {
            get
            {
                return this.mWorldToComponentTransform;
            }
        }

        /// <summary>
        /// Gets the size of the pixels in world.
        /// </summary>
        /// <param name="dPixels">Pixel size.</param>
        /// <param name="componentPoint">Component point.</param>
        /// <returns>The size in world of a specified number of pixels.</returns>
        internal double GetWorldSize(double dPixels, Point3d componentPoint)
        {
            Point3d worldPoint = this.ComponentToWorldPoint(componentPoint);
            // Measures the depth of the point along the view ray, then converts the pixel count to
            // a world length at that depth, so the result grows as the point moves away from the
            // camera.
            Ray3d r3d = this.mDocument.DefaultModelWindow.GetRayFromWorld(worldPoint, dPixels);
            double dDepth = worldPoint.distanceTo(r3d.pointOnLine);
            return this.mDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(dPixels, dDepth);
        }

        internal Point3d ComponentToWorldPoint(Point3d componentPoint)
        {
            return this.ComponentToWorldTransform * componentPoint;
        }

        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <param name="componentPoint">Component point to be converted to world space.</param>
        /// <returns>The screen coordinates or point.</returns>
        internal Point ComponentToScreenPoint(Point3d componentPoint)
        {
            Point3d worldPoint = this.ComponentToWorldPoint(componentPoint);

            Point2d p2d = this.mDocument.DefaultModelWindow.WorldToDevice(worldPoint);
            // Truncates device coordinates to whole pixels, then converts from window to screen
            // coordinates for HUD placement.
            Point p = new Point((int)p2d.x, (int)p2d.y);
            p = this.mDocument.DefaultModelWindow.MDIChild.PointToScreen(p);
            return p;
        }

        /// <summary>
        /// Gets the Pattern Type
        /// </summary>
        private CircularPatternType mPatternType;

        /// <summary>
        /// Total Angle
        /// </summary>
        private double mTotalAngle = CircularPatternData.kTwoPI;

        /// <summary>
        /// Instance Count of the Pattern
        /// </summary>
        private int mInstanceCount = CircularPatternData.LowerValue;

        /// <summary>
        /// The center of circle which is the pivot of the pattern
        /// </summary>
        private Point3d mCenterPoint = Point3d.kOrigin;

        /// <summary>
        /// The positive direction for twisting objects upon the circle
        /// </summary>
        private Vector3d mNormal = Vector3d.kAxisZ;

        /// <summary>
        /// The reference point which defines the rotation of the circle around the center point and the reference direction
        /// </summary>
        private Point3d mReferencePoint = Point3d.kOrigin;

        /// <summary>
        /// The transform matrix from component space to world space
        /// </summary>
        private Matrix3d mComponentToWorldTransform = Matrix3d.Identity;

        /// <summary>
        /// The transform matrix from world space to component space
        /// </summary>
        private Matrix3d mWorldToComponentTransform = Matrix3d.Identity;
        private FreewayDocument mDocument;

        private const double kTwoPI = 2 * Math.PI;
    }
}
