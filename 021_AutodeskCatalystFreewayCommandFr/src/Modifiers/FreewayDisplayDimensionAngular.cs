/*
 * Builds the scene-graph display for an angular dimension about a center point, measured from a
 * reference point to a current point in a plane given by a normal. CreateDisplayNode draws a Group
 * holding up to two extension lines from the center, an arc spanning the measured angle, and an
 * arrowhead at each arc end. Value reports the same angle as a number, clamped to the stored
 * limits. Both paths first measure the raw angle and then pass it through
 * AdjustRotationAngleValueForArcLength, which uses the stored arc length to tell a full turn from
 * no turn. They then apply the positive or negative working mode.
 */
using System;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;

using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using Autodesk.Catalyst.Components.Styles.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class FreewayDisplayDimensionAngular : FreewayDisplayDimension
    {
        Point3d mCenter;
        Point3d mRefStart;
        Point3d mCurPos;
        Vector3d mPlaneNormal;
        /// <summary>
        /// In positive working mode, lets the displayed sweep snap to 0 when it is within angle
        /// tolerance and lets Value clamp negative results to 0.
        /// </summary>
        bool mPositiveValueOnly = true;
        double mLowerLimit;
        /// <summary>
        /// Upper clamp for the angle in radians; the default allows a full turn.
        /// </summary>
        double mUpperLimit = 2.0 * System.Math.PI;
        private bool mbShowCurrentExtensionLine = true;
        private bool mbShowReferenceExtensionLine = true;
        private bool mDisplayCircleAtHalfRadius;
        /// <summary>
        /// Compared against the circumference 2π·|current − center| to decide between a zero and a
        /// full-turn angle, so it is in the same length units as the points.
        /// </summary>
        private double mArcLength;
        /// <summary>
        /// When false, the angle is taken the other way round the center: the drawn arc covers the
        /// complement and Value becomes negative.
        /// </summary>
        bool mWorkingWithPositiveValues = true;
        //
        // Constructors
        //

        public FreewayDisplayDimensionAngular()
        {
        }

        /// <summary>
        /// Unlike the PlaneNormal setter, this constructor stores a normalized copy of the
        /// orientation vector.
        /// </summary>
        public FreewayDisplayDimensionAngular(Point3d center, Point3d refStart, Point3d curPos, Vector3d orientation, bool positiveValueOnly, double lowerLimit, double upperLimit, bool circleAtHalfRadius, double arcLength, bool usingPositiveValue)
        {
            mCenter = center;
            mRefStart = refStart;
            mCurPos = curPos;
            mPlaneNormal = orientation.normal();
            mPositiveValueOnly = positiveValueOnly;
            mLowerLimit = lowerLimit;
            mUpperLimit = upperLimit;
            mDisplayCircleAtHalfRadius = circleAtHalfRadius;
            mArcLength = arcLength;
            mWorkingWithPositiveValues = usingPositiveValue;
        }

        //
        //
        //
        public override Node CreateDisplayNode(Node parent)
        {
            Group node;
            LineAppearanceAttribute lineAppearanceAttribute;
            AppearanceAttribute appearanceAttribute;
            Vector3d degVec;
            Vector3d refVec;
            double deg;

            Vector3d vec;
            Vector3d arrowVec;
            Point3d curPt;
            Point3d refPt;
            Lines lines;
            float[] positions;
            int[] lineIndices;
            Instance instance;

            Vector3d refNormalVec;
            Lines lines2;
            double len;
            float[] positions2;
            int[] lineIndices2;
            Instance instance2;

            Matrix3d M;
            Geometry circle;
            Instance circleInstance;

            TransformAttribute transformAttribute;

            Group arrowNode;
            Triangles arrow;
            Instance arrowInstance;

            PixelScalingAttribute pixelScalingAttribute;
            
            Group refArrowNode;
            Triangles refArrow;
            Instance refArrowInstance;

            // The node and every line instance carry this object as UserData, so a hit on any part
            // of the display can be traced back to the dimension.
            node = new Group(parent._StorageProvider);
            node.UserData = this;
            node.Attributes.SetSelectability(false, (byte)64);
            node.Attributes.SetDepthLayer((byte)253, (byte)64);

            // All line geometry under the node inherits this hidden-style, world-space-weight
            // appearance in the dimension color. The very-top priority is meant to keep it over
            // other appearance settings.
            lineAppearanceAttribute = new LineAppearanceAttribute(
                new LineAppearance(node._StorageProvider)
                {
                    Style = LineAppearance.LineStyle.LINE_HIDDEN,
                    Space = LineAppearance.WeightSpace.WEIGHT_WORLD,
                    Weight = DimensionLineWeight,
                    Color = DimensionColor
                }
            );
            lineAppearanceAttribute.Priority = (byte)Attribute.LayerPriority.eVeryTop;
            node.Attributes.Add(lineAppearanceAttribute);

            // Add color appearance
            appearanceAttribute = new AppearanceAttribute(
                new StdMaterial(node._StorageProvider)
                {
                    DiffuseColor = DimensionColor,
                    AmbientColor = DimensionColor,
                    EmissiveColor = DimensionColor,
                    SpecularColor = DimensionColor
                }

            );
            appearanceAttribute.Priority = (byte)Attribute.LayerPriority.eVeryTop;
            node.Attributes.Add(appearanceAttribute);

            // Both directions are unit vectors from the center, so the angle depends only on where
            // the points lie around the center and not on their distances.
            degVec = mCurPos - mCenter;
            degVec.normalize();
            refVec = mRefStart - mCenter;
            refVec.normalize();

            refNormalVec = mPlaneNormal;
            deg = Vector3d.getAngleBetweenVectors(degVec, refVec, refNormalVec);

            // Resolves the case where the current point sits back on the reference and the raw
            // angle cannot show whether the user went a full turn or none.
            AdjustRotationAngleValueForArcLength(ref deg);


            if( !mWorkingWithPositiveValues )
            {
                if (System.Math.Abs(deg) > Tol.defaultTol.equalAngle)
                {
                    deg = 2 * System.Math.PI - deg;
                }
                refNormalVec = -1 * refNormalVec;
                if ( deg < mLowerLimit )
                {
                    deg = mLowerLimit;
                }
                if ( deg > mUpperLimit )
                {
                    deg = mUpperLimit;
                }
            }
            else
            {
                if (deg < mLowerLimit)
                {
                    deg = mLowerLimit;
                }
                if (deg > mUpperLimit)
                {
                    deg = mUpperLimit;
                }
                // Near-zero sweeps snap to exactly 0 so the arc does not flicker as a tiny sliver
                // around the reference.
                if (deg < Tol.defaultTol.equalAngle && mPositiveValueOnly)
                {
                    deg = 0.0;
                }
            }

            // Any sweep within tolerance of a full turn is drawn as exactly 2π.
            if (deg + Tol.defaultTol.equalAngle > 2 * System.Math.PI)
            {
                deg = 2 * System.Math.PI;
            }

            // The radius comes from the current point. The reference extension line is drawn at
            // this length along the reference direction, whatever the reference point's own
            // distance from the center.
            len = (mCurPos - mCenter).length();
            vec = (mRefStart - mCenter).normal();
            curPt = mCenter;
            refPt = mCenter + len * vec;

            if (ShowReferenceExtensionLine)
            {
                lines = new Lines(node._StorageProvider, LineFormat.eLineSegments);
                positions = new float[]      { (float)curPt.x, (float)curPt.y, (float)curPt.z,
                                         (float)refPt.x, (float)refPt.y, (float)refPt.z
                                       };
                lineIndices = new int[]  { 0, 1 };
                lines.Positions = positions;
                lines.Indices = lineIndices;
                lines.PrimitiveCount = 1;
                instance = new Instance(lines);
                instance.UserData = this;
                node.AddNode(instance);
            }

            refPt = mCurPos;
            // Direction of the arc's end, found from the clamped sweep rather than from mCurPos.
            // When the angle was clamped by the limits, the end line and arrow stop at the limit
            // instead of following the cursor.
            vec = refVec.rotateBy(deg, refNormalVec);
            vec.normalize();

            if (ShowCurrentExtensionLine)
            {
                lines2 = new Lines(node._StorageProvider, LineFormat.eLineSegments);
                refPt = mCenter + vec * len;
                positions2 = new float[]      { (float)curPt.x, (float)curPt.y, (float)curPt.z,
                                         (float)refPt.x, (float)refPt.y, (float)refPt.z
                                       };
                lineIndices2 = new int[] { 0, 1 };
                lines2.Positions = positions2;
                lines2.Indices = lineIndices2;
                lines2.PrimitiveCount = 1;
                instance2 = new Instance(lines2);
                instance2.UserData = this;
                node.AddNode(instance2);
            }

            M = Matrix3d.Identity;

            // Halving happens after both extension lines are built, so they keep full length while
            // the arc and both arrows move in to half radius.
            if( mDisplayCircleAtHalfRadius )
            {
                len = len / 2.0;
            }

            // The arc is built at the origin, starting along refVec and sweeping deg about
            // refNormalVec with 300 segments. The translation below moves it onto the center.
            // Because it uses refNormalVec, negative mode draws it in the reversed sense.
            circle = Geometry.CreateCircle(node._StorageProvider, Point3d.kOrigin, refNormalVec, refVec, len, 300, 0.0, deg);
            circleInstance = new Instance(circle);

            M.setTranslation(mCenter);
            transformAttribute = new TransformAttribute(M);
            circleInstance.Attributes.Add(transformAttribute);
            node.AddNode(circleInstance);

            //////////////////////////////////////////////////////////////////////////
            arrowNode = new Group(node._StorageProvider);
            // Tangent to the arc at its end, pointing in the sweep direction, so the arrowhead
            // follows the arc.
            arrowVec = vec.rotateBy(System.Math.PI / 2.0, refNormalVec);
            arrowVec.normalize();
            arrow = new Triangles(node._StorageProvider);
            arrow = CommonStyle.LeaderLibrary.CreateLeader(node._StorageProvider, arrowVec, new Point3d(0.0, 0.0, 0.0), refNormalVec, 10.0, ArrowType.ARROW_SOLID, DimensionColor) as Triangles;
            
            // M is reused for each arrow. Resetting it to identity drops the previous translation
            // before the new one is set.
            M.makeIdentity();
            M.setTranslation(mCenter + vec * len);
            arrow.TwoSided = true;
            arrowInstance = new Instance(arrow);
            arrowNode.AddNode(arrowInstance);
            transformAttribute = new TransformAttribute(M);
            arrowNode.Attributes.Add(transformAttribute);
            // Arrowheads are excluded from clipping and selection. The pixel-scaling attribute
            // applies to their fixed leader size of 10.
            arrowNode.Attributes.SetClipability(false, (byte)132);
            arrowNode.Attributes.SetSelectability(false, (byte)132);
            pixelScalingAttribute = new PixelScalingAttribute(1.0f);
            arrowNode.Attributes.Add(pixelScalingAttribute);

            node.AddNode(arrowNode);

            //////////////////////////////////////////////////////////////////////////
            refArrowNode = new Group(node._StorageProvider);
            // Tangent at the arc's start. It is negated in the leader call so this head points
            // backwards out of the arc, opposite to the end arrow.
            arrowVec = refVec.rotateBy(System.Math.PI / 2.0, refNormalVec);
            arrowVec.normalize();
            refArrow = new Triangles(node._StorageProvider);
            refArrow = CommonStyle.LeaderLibrary.CreateLeader(node._StorageProvider, -arrowVec, new Point3d(0.0, 0.0, 0.0), refNormalVec, 10.0, ArrowType.ARROW_SOLID, DimensionColor) as Triangles;

            M.makeIdentity();
            // Placed at the start of the arc at the same (possibly halved) radius as the arc and
            // the end arrow.
            M.setTranslation(mCenter + refVec * len);
            refArrow.TwoSided = true;
            refArrowInstance = new Instance(refArrow);
            refArrowNode.AddNode(refArrowInstance);
            transformAttribute = new TransformAttribute(M);
            refArrowNode.Attributes.Add(transformAttribute);
            refArrowNode.Attributes.SetClipability(false, (byte)132);
            refArrowNode.Attributes.SetSelectability(false, (byte)132);
            pixelScalingAttribute = new PixelScalingAttribute(1.0f);
            refArrowNode.Attributes.Add(pixelScalingAttribute);

            node.AddNode(refArrowNode);

            return node;
        }

        /// <summary>
        /// Anchor for the dimension's text, placed along the current point's direction rather than
        /// the clamped arc end. It is pushed beyond the arc: for a radius of 10 it lies at distance
        /// 12, or 6 with the half-radius option.
        /// </summary>
        public override Point3d PointOnDimension
        {
            get
            {
                double len;
                Vector3d orientationVec;

                orientationVec = (mCurPos - mCenter).normal();
                len = (mCurPos - mCenter).length();
                
                // Display dimension at half radius if option set
                if (mDisplayCircleAtHalfRadius)
                {
                    len = 0.5 * len;
                }
                
                // Extend display to 120% of radius so it will not create a confusion, when there is a another display number at the current point
                len = 1.20 * len;
                return mCenter + orientationVec * len;
            }
        }

        /// <summary>
        /// Gets the point on the dimension arc.
        /// Use this if end point are too close to each other.
        /// </summary>
        public Point3d PointOnDimensionArc
        {
            // Projects the midpoint of the chord from the reference point to the current point
            // onto the circle of the current radius. For example, with center at the origin,
            // reference (10,0,0) and current (0,10,0), the chord midpoint (5,5,0) gives about
            // (7.07,7.07,0). The bisected chord always puts the point on the shorter of the two
            // arcs between the points.
            get
            {
                double radius;
                double chordLength;
                Vector3d chordDir;
                Point3d chordMidPoint;
                Vector3d midDir;

                radius = (mCurPos - mCenter).length();
                chordLength = (mCurPos - mRefStart).length();
                chordDir = (mCurPos - mRefStart).normal();
                chordMidPoint = mRefStart + chordLength / 2.0 * chordDir;
                midDir = (chordMidPoint - mCenter).normal();
                return mCenter + radius * midDir;
            }
        }

        /// <summary>
        /// Handles the two cases where the raw angle is ambiguous. If the arc length equals the
        /// full circumference and the angle is about 0, it becomes 2π. If the arc length is about 0
        /// and the angle is about 2π, it becomes 0. Any other angle passes through unchanged. Both
        /// tolerances use the point tolerance.
        /// </summary>
        private void AdjustRotationAngleValueForArcLength(ref double draggedRotationValue)
        {
            if (System.Math.Abs(mArcLength - 2.0 * System.Math.PI * (mCurPos - mCenter).length()) < Tol.defaultTol.equalPoint && System.Math.Abs(draggedRotationValue) < Tol.defaultTol.equalPoint)
            {
                draggedRotationValue = 2.0 * System.Math.PI;
                return;
            }

            if (System.Math.Abs(mArcLength) < Tol.defaultTol.equalPoint && System.Math.Abs(draggedRotationValue - 2.0 * System.Math.PI) < Tol.defaultTol.equalPoint)
            {
                draggedRotationValue = 0.0;
            }
        }

        /// <summary>
        /// Value is the angle
        /// </summary>
        public override double Value
        {
            // Repeats the angle logic of CreateDisplayNode but returns the signed number, so
            // display and value agree on clamping.
            get
            {
                double val;
                Vector3d cur;
                Vector3d refer;
            
                cur = mCurPos - mCenter;
                cur.normalize();
                
                refer = mRefStart - mCenter;
                refer.normalize();
                val = Vector3d.getAngleBetweenVectors(cur, refer, mPlaneNormal);

                AdjustRotationAngleValueForArcLength(ref val);

                if( !mWorkingWithPositiveValues )
                {
                    // In negative mode, a full turn becomes −2π and other nonzero angles shift by
                    // −2π. For example, π/2 becomes −3π/2, and 0 stays 0. The limits are then
                    // applied to this negative value, so for it to survive they must cover
                    // negative ranges.
                    if ( Tol.defaultTol.isEqual(val, 2 * System.Math.PI ) )
                    {
                        val *= -1;
                    }
                    else if ( System.Math.Abs(val) > Tol.defaultTol.equalAngle )
                    {
                        val = val - 2 * System.Math.PI;
                    }
                    if ( val < mLowerLimit )
                    {
                        val = mLowerLimit;
                    }
                    if ( val > mUpperLimit )
                    {
                        val = mUpperLimit;
                    }
                }
                else
                {
                    if (val < mLowerLimit)
                    {
                        val = mLowerLimit;
                    }
                    if (val > mUpperLimit)
                    {
                        val = mUpperLimit;
                    }
                    // Unlike the drawing path, which zeroes angles below tolerance, this only
                    // zeroes strictly negative values.
                    if (val < 0.0 && mPositiveValueOnly)
                    {
                        val = 0.0;
                    }
                }

                return val;
            }
        }

        /// <summary>
        /// Property to set/get the center point of dimension
        /// </summary>
        public Point3d Center
        {
            // Setters only store the value; a display node already created keeps its old geometry
            // until CreateDisplayNode is called again.
            set
            {
                mCenter = value;
            }
            get
            {
                return mCenter;
            }

        }

        /// <summary>
        /// Property to set/get the reference start point of dimension
        /// </summary>
        public Point3d RefrenceStart
        {
            set
            {
                mRefStart = value;
            }
            get
            {
                return mRefStart;
            }

        }
        
        /// <summary>
        /// Property to set/get the current position point of dimension
        /// </summary>
        public Point3d CurrentPosition
        {
            set
            {
                mCurPos = value;
            }
            get
            {
                return mCurPos;
            }

        }

        /// <summary>
        /// Property to set/get the normal vector of the dimension's plane
        /// </summary>
        public Vector3d PlaneNormal
        {
            // Stored as given without normalizing, unlike the constructor; it is passed straight
            // to the angle measurement and the arc orientation.
            set
            {
                mPlaneNormal = value;
            }
            get
            {
                return mPlaneNormal;
            }

        }

        /// <summary>
        /// Property to set/get the lower limit value
        /// </summary>
        public double LowerLimit
        {
            // Applied after the working-mode conversion in both Value and CreateDisplayNode.
            set
            {
                mLowerLimit = value;
            }
            get
            {
                return mLowerLimit;
            }

        }

        /// <summary>
        /// Property to set/get the upper limit value
        /// </summary>
        public double UpperLimit
        {
            set
            {
                mUpperLimit = value;
            }
            get
            {
                return mUpperLimit;
            }

        }

        /// <summary>
        /// Property to set/get the flag if dimension circle needs to show on half radius or full radius
        /// </summary>
        public bool DisplayDimensionCircleAtHalfRadius
        {
            // Affects the arc, both arrows and PointOnDimension, but not the extension lines.
            set
            {
                mDisplayCircleAtHalfRadius = value;
            }
            get
            {
                return mDisplayCircleAtHalfRadius;
            }

        }

        /// <summary>
        /// Property to set/get the arc length used to decide between a full turn and zero angle
        /// </summary>
        public double ArcLength
        {
            set
            {
                mArcLength = value;
            }
            get
            {
                return mArcLength;
            }

        }

        /// <summary>
        /// Property to set/get the flag to show current extension line
        /// </summary>
        public bool ShowCurrentExtensionLine
        {
            // Only hides the line; the end arrow is still drawn.
            set
            {
                mbShowCurrentExtensionLine = value;
            }
            get
            {
                return mbShowCurrentExtensionLine;
            }

        }

        /// <summary>
        /// Property to set/get the flag to show reference extension line
        /// </summary>
        public bool ShowReferenceExtensionLine
        {
            // Read in CreateDisplayNode; the reference-side arrow is drawn whether or not this
            // line is shown.
            set
            {
                mbShowReferenceExtensionLine = value;
            }
            get
            {
                return mbShowReferenceExtensionLine;
            }
        }

        /// <summary>
        /// Property gets or sets the intended working with value
        /// </summary>
        public bool WorkingWithPositiveValues
        {
            // Chooses between the two angle paths in Value and CreateDisplayNode. Changing it
            // flips the sign of Value and the sense of the drawn arc.
            get
            {
                return mWorkingWithPositiveValues;
            }
            set
            {
                mWorkingWithPositiveValues = value;
            }
        }


    }
}
