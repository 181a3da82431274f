/*
 * Carries the parameters of a shape drawn for a nested sketch, together with a flag passed in as
 * createdsk and exposed read-only as CreatedNewSketch. RectangleData adds four corner points and a
 * normal. CircularData adds a center, a normal, a radius and a point on the circle that can be set
 * after construction. Every value except PtOnCircle is fixed by the constructor.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.CommandUtil
{
    public class NestSketchSharedData
    {
        private bool mCreatedNewSketch;

        public NestSketchSharedData(bool createdsk)
        {
            mCreatedNewSketch = createdsk;
        }

        public bool CreatedNewSketch
        {
            get { return mCreatedNewSketch; }
        }
    }

    public class RectangleData : NestSketchSharedData
    {
        /// <summary>
        /// Corners returns this same list rather than a copy, so a caller that changes it changes
        /// the stored corners.
        /// </summary>
        private List<Point3d> mPoints = new List<Point3d>();
        private Vector3d mNormal = Vector3d.kZeroVec;

        public RectangleData(
            Point3d p1,
            Point3d p2,
            Point3d p3,
            Point3d p4,
            Vector3d normal, bool createdsk)
            : base(createdsk)
        {
            // Corners keep the argument order p1 to p4. Nothing here checks that the points are
            // distinct, coplanar or form a rectangle.
            mPoints.Add(p1);
            mPoints.Add(p2);
            mPoints.Add(p3);
            mPoints.Add(p4);
            mNormal = normal;
        }

        public List<Point3d> Corners
        {
            get { return mPoints; }
        }

        public Vector3d Normal
        {
            get { return mNormal; }
        }
    }

    public class CircularData : NestSketchSharedData
    {
        private Point3d mCenter = Point3d.kOrigin;
        private Vector3d mNormal = Vector3d.kZeroVec;
        /// <summary>
        /// The constructor does not set this, so PtOnCircle reads as the origin until a caller
        /// assigns it.
        /// </summary>
        private Point3d mPtOnCircle = Point3d.kOrigin;
        private double mRadius;

        public CircularData(Point3d center, Vector3d normal, double radius, bool createdsk)
            : base(createdsk)
        {
            mCenter = center;
            mNormal = normal;
            // The radius is stored as given; zero or negative values are not rejected.
            mRadius = radius;
        }

        public Point3d Center
        {
            get { return mCenter; }
        }

        public Vector3d Normal
        {
            get { return mNormal; }
        }

        public double Radius
        {
            get { return mRadius; }
        }

        public Point3d PtOnCircle
        {
            get { return mPtOnCircle; }
            set { mPtOnCircle = value; }
        }
    }
}
