/*
 * Wraps geometry handed to the sketch inference solvers, together with an opaque source object. A
 * point operand holds a position. Curve operands hold a curve and cache its bounding box at
 * construction. The on-curve solver tests that box against the inferred position bounds before
 * computing a closest point. Line, circle, ellipse and spline subclasses keep a typed reference to
 * the same curve the base holds. Everything is fixed at construction except the bounding box and
 * the line's created-by-line flag.
 */
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// Operand for inferencing
    /// </summary>
    public abstract class SkOperand
    {
        /// <summary>
        /// The source is never inspected here; it is only returned through Source, so callers can
        /// trace an inference back to where it came from.
        /// </summary>
        object mSource;
        public SkOperand(object source)
        {
            mSource = source;
        }
        public object Source
        {
            get
            {
                return mSource;
            }
        }
    }
    /// <summary>
    /// Point operand
    /// </summary>
    public class SkPointOperand : SkOperand
    {
        Point3d mPosition;
        public SkPointOperand(Point3d position, object source)
            : base(source)
        {
            mPosition = position;
        }
        public Point3d Position
        {
            get
            {
                return mPosition;
            }
        }
    }
    /// <summary>
    /// Curve operand
    /// </summary>
    public abstract class SkCurveOperand : SkOperand
    {
        Curve3d mCurve;
        BoundBlock3d mBounds;
        public SkCurveOperand(Curve3d curve, object source)
            : base(source)
        {
            // A null curve must be rejected here because boundBlock is called on it right below.
            if (null == curve)
            {
                throw new System.ArgumentException("Parameter source cannot be null");
            }
            mCurve = curve;
            // The bounds are computed once and never recomputed, so they reflect the curve at
            // construction unless BoundBox is assigned.
            mBounds = curve.boundBlock();
        }
        public Curve3d Curve3d
        {
            get
            {
                return mCurve;
            }
        }
        /// <summary>
        /// This default bounding box is the curve bounds, but could be extended to include some tolerance
        /// </summary>
        public BoundBlock3d BoundBox
        {
            get
            {
                return mBounds;
            }
            // Assigning a larger box lets the on-curve solver's disjoint test accept positions
            // just outside the curve. Assigning null makes that solver skip the overlap test
            // entirely.
            set
            {
                mBounds = value;
            }
        }
    }
    /// <summary>
    /// Line operand
    /// </summary>
    public class SkLineOperand : SkCurveOperand
    {
        LineSeg3d mLineSeg;   // Note that mCurve holds the LineSeg3d curve, as well.
        Point3d mMidPoint;
        /// <summary>
        /// This stays false unless a caller sets CreatedByLine; the constructor never touches it.
        /// </summary>
        bool mbCreatedByLine;
        public SkLineOperand(LineSeg3d lineSeg, object source)
            : base(lineSeg, source)
        {
            mLineSeg = lineSeg;
            // The midpoint is cached once, like the base bounds.
            mMidPoint = lineSeg.midPoint;
        }
        public LineSeg3d LineSeg3d
        {
            get
            {
                return mLineSeg;
            }
        }
        public Line3d Line3d
        {
            get
            {
                // A new Line3d through the segment's start and end is built on every get, so each
                // caller receives its own object.
                Line3d line = new Line3d(mLineSeg.start, mLineSeg.end);
                return line;
            }
        }
        public Point3d MidPoint
        {
            get
            {
                return mMidPoint;
            }
        }
        public bool CreatedByLine
        {
            get
            {
                return mbCreatedByLine;
            }
            set
            {
                mbCreatedByLine = value;
            }
        }
    }
    /// <summary>
    /// Circle operand
    /// </summary>
    public class SkCircleOperand : SkCurveOperand
    {
        /// <summary>
        /// This is the same object as the base Curve3d, kept with its concrete type. The on-curve
        /// solver does not use it; it casts the base curve to CircArc3d itself.
        /// </summary>
        CircArc3d mCircArc;
        public SkCircleOperand(CircArc3d circArc, object source)
            : base(circArc, source)
        {
            mCircArc = circArc;
        }
        public CircArc3d CircArc3d
        {
            get
            {
                return mCircArc;
            }
        }
    }
    /// <summary>
    /// Ellipse operand
    /// </summary>
    public class SkEllipseOperand : SkCurveOperand
    {
        /// <summary>
        /// This is the same object as the base Curve3d, typed as an elliptical arc for callers that
        /// need it.
        /// </summary>
        EllipArc3d mEllipArc;
        public SkEllipseOperand(EllipArc3d ellipArc, object source)
            : base(ellipArc, source)
        {
            mEllipArc = ellipArc;
        }
        public EllipArc3d EllipArc3d
        {
            get
            {
                return mEllipArc;
            }
        }
    }
    /// <summary>
    /// Spline operand
    /// </summary>
    public class SkSplineOperand : SkCurveOperand
    {
        /// <summary>
        /// This is the same object as the base Curve3d, typed as a NURBS curve.
        /// </summary>
        NurbCurve3d mNurbCurve;
        public SkSplineOperand(NurbCurve3d nurbCurve, object source)
            : base(nurbCurve, source)
        {
            mNurbCurve = nurbCurve;
        }
        public NurbCurve3d NurbCurve3d
        {
            get
            {
                return mNurbCurve;
            }
        }
    }
}
