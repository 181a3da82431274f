/*
 * Holds the settings of a pattern laid out along a path (instance count, path curves, start and
 * total distances, mid-plane flag, orientation and a reference point) for a modifier built from a
 * model selection. It keeps a component-to-world matrix together with its inverse, and uses the
 * document's default model window to carry component-space points into world space, onto the
 * screen, and through a pixel-size conversion. The inverse is only recomputed by the
 * ComponentToWorldTransform setter, so the forward matrix must always be set through that
 * property. A static helper sums the lengths of a list of curves.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Freeway.Components.FIUtility;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;

    using System.Collections.Generic;
    using System.Drawing;
    using Autodesk.Catalyst.Components.Framework.Objects;

    public class PathPatternData : DataForModifier
    {
        private FreewayDocument mDocument;
        private PathPatternType mPatternType;
        /// <summary>
        /// Starts at CircularPatternData's lower bound, not at the LowerValue property declared
        /// below.
        /// </summary>
        private int mInstanceCount = CircularPatternData.LowerValue;
        /// <summary>
        /// Stays null until Path is set, and CalLen throws on a null list because foreach
        /// dereferences it.
        /// </summary>
        private List<Curve3d> mPath;
        private Point3d mReferencePoint = Point3d.kOrigin;

        private double mStartPointDistance;
        private double mTotalDistance;
        private bool mbMidPlane;
        private PathPatternOrientationType mOrientation;

        /// <summary>
        /// Both start as identity so the pair agrees before any transform is assigned.
        /// </summary>
        private Matrix3d mComponentToWorldTransform = Matrix3d.Identity;
        private Matrix3d mWorldToComponentTransform = Matrix3d.Identity;

        public PathPatternData(FreewayDocument document, ModelSelection selection)
            : base(selection)
        {
            // The document is needed later by GetWorldSize and ComponentToScreenPoint for its
            // default model window.
            if (document == null)
            {
                throw new System.ArgumentException("Parameter document cannot be null");
            }

            mDocument = document;
        }

        /// <summary>
        /// These bounds are not enforced by the InstanceCount setter, so callers must check them.
        /// </summary>
        public static int LowerValue
        {
            get { return 2; }
        }

        public static int UpperValue
        {
            get { return 1000; }
        }

        public PathPatternType PatternType
        {
            get { return mPatternType; }
            set { mPatternType = value; }
        }

        public Point3d ReferencePoint
        {
            get { return mReferencePoint; }
            set { mReferencePoint = value; }
        }

        public int InstanceCount
        {
            get { return mInstanceCount; }
            set { mInstanceCount = value; }
        }

        public List<Curve3d> Path
        {
            get { return mPath; }
            set
            {
                mPath = value;
            }
        }

        public double StartPointDistance
        {
            get { return mStartPointDistance; }
            set { mStartPointDistance = value; }
        }

        public double TotalDistance
        {
            get { return mTotalDistance; }
            set { mTotalDistance = value; }
        }

        public bool MidPlane
        {
            get { return mbMidPlane; }
            set { mbMidPlane = value; }
        }

        public PathPatternOrientationType Orientation
        {
            get { return mOrientation; }
            set { mOrientation = value; }
        }

        public Matrix3d ComponentToWorldTransform
        {
            get { return mComponentToWorldTransform; }
            set
            {
                // The inverse is rebuilt on every assignment, and there is no setter for
                // WorldToComponentTransform, so the two matrices cannot drift apart.
                mComponentToWorldTransform = value;
                mWorldToComponentTransform = value;
                mWorldToComponentTransform.invert();
            }
        }

        public Matrix3d WorldToComponentTransform
        {
            get { return mWorldToComponentTransform; }
        }

        /// <summary>
        /// Maps the point to world space, asks the window for a ray through it for the given pixel
        /// count, and measures from the point to that ray's pointOnLine. It then passes the pixel
        /// count and that distance to GetDeviceSizeForWorldSize and returns the result.
        /// </summary>
        internal double GetWorldSize(double dPixels, Point3d componentPoint)
        {
            Point3d worldPoint = ComponentToWorldPoint(componentPoint);
            ModelWindow wnd = mDocument.DefaultModelWindow;

            Ray3d rayInCameraXY = wnd.GetRayFromWorld(worldPoint, dPixels);
            double lengthToCamPlane = worldPoint.distanceTo(rayInCameraXY.pointOnLine);

            return wnd.GetDeviceSizeForWorldSize(dPixels, lengthToCamPlane);
        }

        internal Point3d ComponentToWorldPoint(Point3d componentPoint)
        {
            return ComponentToWorldTransform * componentPoint;
        }

        /// <summary>
        /// The int casts truncate device coordinates (for example, 10.7 becomes 10). PointToScreen
        /// on the MDI child then turns window coordinates into desktop screen coordinates.
        /// </summary>
        internal Point ComponentToScreenPoint(Point3d componentPoint)
        {
            Point3d worldPoint = ComponentToWorldPoint(componentPoint);
            ModelWindow wnd = mDocument.DefaultModelWindow;
            Point2d screenPt = wnd.WorldToDevice(worldPoint);
            Point pt = new Point((int)screenPt.x, (int)screenPt.y);
            return wnd.MDIChild.PointToScreen(pt);
        }

        /// <summary>
        /// Adds each curve's length from FICurveUtil, so an empty list gives 0 and lengths 3 and
        /// 4.5 give 7.5.
        /// </summary>
        public static double CalLen(List<Curve3d> curvs)
        {
            double totalLen = 0;
            double curLen;
            foreach (Curve3d curve in curvs)
            {
                curLen = FICurveUtil.GetCurveLength(curve);
                totalLen = totalLen + curLen;
            }

            return totalLen;
        }
    }
}
