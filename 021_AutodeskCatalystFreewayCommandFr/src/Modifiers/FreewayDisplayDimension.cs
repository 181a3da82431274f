/*
 * Dimensions drawn in the model as scene nodes. The abstract base holds the color, line weight and
 * document shared by its subclasses, and asks each one for its scene node, the point its value is
 * placed at, and the measured value. The linear subclass measures the straight distance between
 * two points and draws it offset from them: an extension line from each point to a dimension line
 * joining the offset points.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A dimension drawn in the model: it builds its own scene nodes, tells where its value is
    /// shown, and measures the value.
    /// </summary>
    public abstract class FreewayDisplayDimension
    {
        /// <summary>
        /// Black and a weight of one until set. The linear dimension reads both when it builds its
        /// node, so later changes show only in nodes built after them.
        /// </summary>
        private Color mDimensionColor = Color.Black;
        private float mDimensionLineWeight = 1.0f;
        private FreewayDocument mDocument;

        /// <summary>
        /// In the linear dimension, parent only lends its storage provider: the new node is
        /// returned, not added under it.
        /// </summary>
        public abstract Node CreateDisplayNode(Node parent);

        /// <summary>
        /// Where the value of the dimension is placed.
        /// </summary>
        public abstract Point3d PointOnDimension { get; }

        public abstract double Value { get; }

        public Color DimensionColor
        {
            get { return mDimensionColor; }
            set { mDimensionColor = value; }
        }

        public float DimensionLineWeight
        {
            get { return mDimensionLineWeight; }
            set { mDimensionLineWeight = value; }
        }

        public FreewayDocument Document
        {
            get { return mDocument; }
            set { mDocument = value; }
        }
    }

    /// <summary>
    /// A linear dimension between two points, drawn offset from them along the extension
    /// direction by the extension distance.
    /// </summary>
    public class FreewayDisplayDimensionLinearPoints : FreewayDisplayDimension
    {
        private Point3d mPoint1;
        private Point3d mPoint2;
        /// <summary>
        /// The zero vector until set, so with no direction there is no offset. The dimension line
        /// then lies on the points, and the extension lines have zero length.
        /// </summary>
        private Vector3d mExtensionDirection = Vector3d.kZeroVec;
        private double mExtensionDistance;

        public FreewayDisplayDimensionLinearPoints(Point3d p1, Point3d p2)
        {
            mPoint1 = p1;
            mPoint2 = p2;
        }

        /// <summary>
        /// Moves the ends but keeps the extension direction and distance, so one dimension can be
        /// reused as its ends change.
        /// </summary>
        public void SetPoints(Point3d p1, Point3d p2)
        {
            mPoint1 = p1;
            mPoint2 = p2;
        }

        public Point3d Point1
        {
            get { return mPoint1; }
        }

        public Point3d Point2
        {
            get { return mPoint2; }
        }

        public Vector3d ExtensionDirection
        {
            get { return mExtensionDirection; }
            set { mExtensionDirection = value; }
        }

        public double ExtensionDistance
        {
            get { return mExtensionDistance; }
            set { mExtensionDistance = value; }
        }

        /// <summary>
        /// The distance between the two points.
        /// </summary>
        public override double Value
        {
            // Measured between the points themselves; the offset does not change it.
            get { return (mPoint2 - mPoint1).length(); }
        }

        /// <summary>
        /// The middle of the dimension line.
        /// </summary>
        public override Point3d PointOnDimension
        {
            get
            {
                // The midpoint of the two points shifted by the offset, which is the middle of the
                // line between the offset points. For points (0,0,0) and (10,0,0), direction
                // (0,1,0) and distance 2, it is (5,2,0).
                Point3d mid = mPoint1 + (mPoint2 - mPoint1) * 0.5;
                return mid + mExtensionDirection * mExtensionDistance;
            }
        }

        /// <summary>
        /// The dimension line between the offset points and the two extension lines leading to
        /// it.
        /// </summary>
        public override Node CreateDisplayNode(Node parent)
        {
            // UserData on the group and on the instance points back to this dimension, and the
            // group is made unselectable.
            Group node = new Group(parent._StorageProvider);
            node.UserData = this;
            node.Attributes.SetSelectability(false, (byte)64);
            node.Attributes.SetDepthLayer((byte)253, (byte)64);

            LineAppearanceAttribute lineAppearanceAttribute = new LineAppearanceAttribute(
                new LineAppearance(node._StorageProvider)
                {
                    Weight = DimensionLineWeight,
                    Color = DimensionColor
                });
            node.Attributes.Add(lineAppearanceAttribute);

            Vector3d offset = mExtensionDirection * mExtensionDistance;
            Point3d d1 = mPoint1 + offset;
            Point3d d2 = mPoint2 + offset;
            Lines lines = new Lines(node._StorageProvider, LineFormat.eLineSegments);
            // Four vertices, narrowed to float: 0 is the first point, 1 its offset, 2 the second
            // point and 3 its offset.
            lines.Positions = new float[]
            {
                (float)mPoint1.x, (float)mPoint1.y, (float)mPoint1.z,
                (float)d1.x, (float)d1.y, (float)d1.z,
                (float)mPoint2.x, (float)mPoint2.y, (float)mPoint2.z,
                (float)d2.x, (float)d2.y, (float)d2.z
            };
            // The index pairs make three segments: 0-1 and 2-3 are the extension lines, and 1-3 is
            // the dimension line. The primitive count must match the three pairs.
            lines.Indices = new int[] { 0, 1, 2, 3, 1, 3 };
            lines.PrimitiveCount = 3;
            Instance instance = new Instance(lines);
            instance.UserData = this;
            node.AddNode(instance);
            return node;
        }
    }
}
