using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing
{
    /// <summary>
    /// Used to hold sketch primitives that are candidates for inferencing.
    /// </summary>
    public class SketchInferenceEvaluatorContext
    {
        /// <summary>
        /// Screen snap distance [pixels].
        /// </summary>
        private const double kScreenSnapDistance = 9.0;
        /// <summary>
        /// Maximum number of touched points to keep.
        /// </summary>
        private const int kMaximumTouchedPoints = 3;
        /// <summary>
        /// Maximum number of touched curves to keep.
        /// </summary>
        private const int kMaximumTouchedCurves = 2;
        /// <summary>
        /// Mumber of curve touches before the curve is considered for
        /// inference
        /// </summary>
        private const int kSuccessiveTouchTarget = 9;

        /// <summary>
        /// Used both to size the snap distance through its default model window and, in
        /// AddTouchCurveNew, as a FreewayDocument for selection changes.
        /// </summary>
        private ModelDocument mDocument;
        
        private Sketch mSketch;
        
        /// <summary>
        /// Never null once Populate has run, because a missing plane is replaced with a default
        /// Plane().
        /// </summary>
        private Plane mConstrainedPlane;
        
        private List<SkPointOperand> mPointOperands;
        
        private List<SkCurveOperand> mCurveOperands;

        /// <summary>
        /// Ordered most recent first and capped at kMaximumTouchedPoints; the last node is always
        /// the oldest.
        /// </summary>
        private LinkedList<SkOperand> mTouchedPoints;
        
        /// <summary>
        /// Ordered most recent first; the SkOperand overload of AddTouchCurve caps it at
        /// kMaximumTouchedCurves.
        /// </summary>
        private LinkedList<SkOperand> mTouchedCurves;

        /// <summary>
        /// This holds is the curve that is "being touched".
        /// This is used to keep track of the number of consecutive touches that are received.
        /// This allows us to filter out quick touches that do not lie on the same curve.
        /// </summary>
        private SkOperand mTouchCurveHolding;
        
        /// <summary>
        /// Indicates if inference by line alignment is allowed.
        /// </summary>
        private bool mbInferByLine;
        
        /// <summary>
        /// Indicates if inference by touch is allowed.
        /// </summary>
        private bool mbInferByTouch;
        /// <summary>
        /// Successive times the same curve is touched.
        /// This is used to filter out weird or erroneous behavior.
        /// </summary>
        private int mSuccessiveCurveTouches;
                       
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Parameter <paramref name="sketch"/> cannot be null.
        /// Parameter <paramref name="document"/> cannot be null.
        /// </exception>
        public SketchInferenceEvaluatorContext(ModelDocument document, Sketch sketch)
        {
            // Both arguments are checked before any field is assigned, so a rejected call leaves
            // no partly built instance.
            if (document == null)
            {
                throw new System.ArgumentException("Parameter document cannot be null");
            }
            if (sketch == null)
            {
                throw new System.ArgumentException("Parameter sketch cannot be null");
            }
            // The collections must exist before Populate runs, because Populate clears them and
            // resets the touch state.
            mDocument = document;
            mPointOperands = new List<SkPointOperand>();
            mCurveOperands = new List<SkCurveOperand>();
            mTouchedPoints = new LinkedList<SkOperand>();
            mTouchedCurves = new LinkedList<SkOperand>();

            // Populate sets mSketch and replaces the null plane with a default Plane().
            Populate(sketch,null,null);
        }

        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Parameter <paramref name="sketch"/> cannot be null.
        /// Parameter <paramref name="document"/> cannot be null.
        /// </exception>
        public SketchInferenceEvaluatorContext(ModelDocument document, Sketch sketch, Plane constrainedPlane)
        {
            if (document == null)
            {
                throw new System.ArgumentException("Parameter document cannot be null");
            }
            if (sketch == null)
            {
                throw new System.ArgumentException("Parameter sketch cannot be null");
            }
            mDocument = document;
            mPointOperands = new List<SkPointOperand>();
            mCurveOperands = new List<SkCurveOperand>();
            mTouchedPoints = new LinkedList<SkOperand>();
            mTouchedCurves = new LinkedList<SkOperand>();

            Populate(sketch,constrainedPlane,null);
        }

        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <exception cref="ArgumentException">
        /// Parameter <paramref name="sketch"/> cannot be null.
        /// Parameter <paramref name="document"/> cannot be null.
        /// </exception>
        public SketchInferenceEvaluatorContext(ModelDocument document, Sketch sketch, List<SketchGeometry> geomsToIgnore)
        {
            if (document == null)
            {
                throw new System.ArgumentException("Parameter document cannot be null");
            }
            if (sketch == null)
            {
                throw new System.ArgumentException("Parameter sketch cannot be null");
            }
            mDocument = document;
            mPointOperands = new List<SkPointOperand>();
            mCurveOperands = new List<SkCurveOperand>();
            mTouchedPoints = new LinkedList<SkOperand>();
            mTouchedCurves = new LinkedList<SkOperand>();

            Populate(sketch,null,geomsToIgnore);
        }

        /// <summary>
        /// Gets the document instance.
        /// </summary>
        public ModelDocument Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// Gets the sketch instance.
        /// </summary>
        public Sketch Sketch
        {
            get
            {
                return mSketch;
            }
        }

        /// <summary>
        /// Gets the collection of inference candidate points.
        /// </summary>
        public List<SkPointOperand> PointOperands
        {
            get
            {
                return mPointOperands;
            }
        }

        /// <summary>
        /// Gets the collection of inference candidate curves.
        /// </summary>
        public List<SkCurveOperand> CurveOperands
        {
            get
            {
                return mCurveOperands;
            }
        }

        /// <summary>
        /// Gets the collection of touched points.
        /// </summary>
        public LinkedList<SkOperand> TouchedPoints
        {
            get
            {
                return mTouchedPoints;
            }
        }

        /// <summary>
        /// Gets the collection of touched curves.
        /// </summary>
        public LinkedList<SkOperand> TouchedCurves
        {
            get
            {
                return mTouchedCurves;
            }
        }

        /// <summary>
        /// Gets/sets the option to inference by alignment along the X,Y,Z axes.
        /// </summary>
        public bool InferByLine
        {
            get
            {
                return mbInferByLine;
            }
            set
            {
                mbInferByLine = value;
            }
        }

        /// <summary>
        /// Gets/sets the option to inference by curve touch.
        /// </summary>
        public bool InferByTouch
        {
            get
            {
                return mbInferByTouch;
            }
            set
            {
                mbInferByTouch = value;
            }
        }

        /// <summary>
        /// Gets the sketch construction plane.
        /// </summary>
        public Plane ConstrainedPlane
        {
            get
            {
                return mConstrainedPlane;
            }
        }

        /// <summary>
        /// Indicates if we want to slide the start point along the inferred position.
        /// </summary>
        public bool SlideStartPoint
        {
            get
            {
                // Reads the live keyboard state on every get, so two reads in one operation can
                // disagree. It is true whenever Shift is held, whatever other modifiers are down.
                return (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) > 0;
            }
        }

        /// <summary>
        /// Gets the snap distance [cm].
        /// </summary>
        public double GetSnapDistance(Point3d worldPoint)
        {
            // The fixed pixel tolerance is converted at the depth of worldPoint, so the returned
            // world distance depends on how far that point is from the camera.
            var ray = this.Document.DefaultModelWindow.GetRayFromWorld(worldPoint, kScreenSnapDistance);
            var distFromCamera = worldPoint.distanceTo(ray.pointOnLine);
            return this.Document.DefaultModelWindow.GetDeviceSizeForWorldSize(kScreenSnapDistance, distFromCamera);
        }

        /// <summary>
        /// Add a sketch point to the touched collection.
        /// </summary>
        public void AddTouchPoint(SketchPoint sketchPoint)
        {
            // Points that are not candidates, because they are off the plane or were ignored in
            // Populate, are silently not recorded.
            SkOperand operand = FindPoint(sketchPoint);
            if (operand != null)
            {
                AddTouchPoint(operand);
            }
        }

        /// <summary>
        /// Add a sketch point to the touched collection.
        /// </summary>
        public void AddTouchPoint(SkOperand operand)
        {
            if (operand == null)
            {
                return;
            }
            // Keeps most-recently-used order. A repeated operand moves to the front, and one
            // already at the front leaves the list unchanged.
            if (mTouchedPoints.Contains(operand))
            {
                if ((mTouchedPoints.First.Value) == operand)
                {
                    return;
                }
                mTouchedPoints.Remove(operand);
            }

            mTouchedPoints.AddFirst(operand);
            // Touching A, B, C, D in turn leaves D, C, B; A is dropped as the oldest.
            if (mTouchedPoints.Count > kMaximumTouchedPoints)
            {
                mTouchedPoints.RemoveLast();
            }
        }

        /// <summary>
        /// Add a sketch curve to the touched collection.
        /// </summary>
        public void AddTouchCurve(SketchCurve sketchCurve)
        {
            SkOperand operand = FindCurve(sketchCurve);
            if (operand != null)
            {
                // Unlike the SkOperand overload, this adds at once with no duplicate check and no
                // successive-touch count.
                mTouchedCurves.AddFirst(operand);
                if (mTouchedCurves.Count > kMaximumTouchedCurves)
                {
                    mTouchedCurves.RemoveLast();
                }
            }
        }

        /// <summary>
        /// Add a sketch curve to the touched collection.
        /// </summary>
        public void AddTouchCurve(SkOperand operand)
        {
            if (operand == null)
            {
                return;
            }

            // Under the new sketch constraints with line inference on, the older path is skipped
            // entirely. The touch is recorded only through AddTouchCurveNew, and only when
            // InferByTouch is also set.
            if (Sketch.UseNewSketchConstraint && InferByLine)
            {
                // But also, we want to infer by touch, this might be magnetic sketch creation
                if (InferByTouch)
                {
                    AddTouchCurveNew(operand);
                }
                return;
            }

            if (mTouchedCurves.Contains(operand))
            {
                // Returning here means repeated touches of the front curve never advance the hold
                // counter.
                if ((mTouchedCurves.First.Value) == operand)
                {
                    return;
                }
                // A curve removed here returns to the list only after a fresh run of successive
                // touches completes.
                mTouchedCurves.Remove(operand);
            }

            // Debounce: a curve is accepted only after kSuccessiveTouchTarget consecutive calls
            // with the same operand. Any other operand restarts the count at 1, so touches A×8, B,
            // A leave A held at a count of 1.
            if (operand == mTouchCurveHolding)
            {
                // Pre-increment with the count starting at 1 means the curve is accepted on
                // exactly the 9th consecutive call.
                if (++mSuccessiveCurveTouches == kSuccessiveTouchTarget)
                {
                    mTouchedCurves.AddFirst(mTouchCurveHolding);
                    if (mTouchedCurves.Count > kMaximumTouchedCurves)
                    {
                        mTouchedCurves.RemoveLast();
                    }
                    // Reset so the next touch starts a new hold rather than continuing this one.
                    mTouchCurveHolding = null;
                    mSuccessiveCurveTouches = 0;
                }
            }
            else
            {
                mTouchCurveHolding = operand;
                mSuccessiveCurveTouches = 1;
            }
        }


        /// <summary>
        /// Add a sketch curve to the touched collection.
        /// This adds components differently than the existing method, by adding the curve directly instead of postponing it
        /// </summary>
        public void AddTouchCurveNew(SkOperand operand)
        {
            // Callers must pass a non-null operand, because operand.Source is dereferenced below.
            // The SkOperand overload of AddTouchCurve filters null before calling here.
            if (mTouchedCurves.Contains(operand))
            {
                if ((mTouchedCurves.First.Value) == operand)
                {
                    return;
                }

                mTouchedCurves.Remove(operand);

                var curve = operand.Source as SketchCurve;

                // Known issue where we have an extra curve in the selection set stuck behind the mouse
                // Remove all curves from selection set since we currently cannot select curves anyway
                if (curve is SketchLine)
                {
                    // The path must be pushed in the same order as where the curve is added to the
                    // selection set, so that Remove matches that entry.
                    var dc = this.Document as FreewayDocument;
                    var activeOccPath = dc.FreewayActiveOccurrencePath();
                    activeOccPath.Push(Sketch.BrowserParent());
                    activeOccPath.Push(Sketch);
                    activeOccPath.Push(Sketch.Curves);
                    activeOccPath.Push(curve);
                    // remove from selection set
                    dc.SelectionSet.Remove(activeOccPath);
                }
            }

            // Here a curve is accepted on the 4th consecutive touch, not kSuccessiveTouchTarget.
            if (operand == mTouchCurveHolding)
            {
                if (++mSuccessiveCurveTouches == 4)
                {
                    mTouchedCurves.AddFirst(mTouchCurveHolding);

                    var curve = operand.Source as SketchCurve;

                    // Pre-select addin sketch line for addintion to freeway sketch
                    if (curve is SketchLine)
                    {
                        var dc = this.Document as FreewayDocument;
                        var activeOccPath = dc.FreewayActiveOccurrencePath();
                        activeOccPath.Push(Sketch.BrowserParent());
                        activeOccPath.Push(Sketch);
                        activeOccPath.Push(Sketch.Curves);
                        activeOccPath.Push(curve);
                        // add to selection set
                        dc.SelectionSet.Add(activeOccPath);
                    }

                    // This path does not cap the list at kMaximumTouchedCurves. The oldest entry
                    // is dropped only when it is a SketchLine, and it is deselected at the same
                    // time.
                    if (mTouchedCurves.Count > 1)
                    {
                        var prevTouchedCurve = mTouchedCurves.Last.Value;
                        var prevCurve = prevTouchedCurve.Source as SketchCurve;
                        if (prevCurve is SketchLine)
                        {
                            mTouchedCurves.RemoveLast();
                            var dc = this.Document as FreewayDocument;
                            var activeOccPath = dc.FreewayActiveOccurrencePath();
                            activeOccPath = dc.FreewayActiveOccurrencePath();
                            activeOccPath.Push(Sketch.BrowserParent());
                            activeOccPath.Push(Sketch);
                            activeOccPath.Push(Sketch.Curves);
                            activeOccPath.Push(prevCurve);
                            // remove from selection set
                            dc.SelectionSet.Remove(activeOccPath);
                        }

                    }
                    mTouchCurveHolding = null;
                    mSuccessiveCurveTouches = 0;
                }
            }
            else
            {
                mTouchCurveHolding = operand;
                mSuccessiveCurveTouches = 1;
            }
        }

        /// <summary>
        /// Clears the touch the collection.
        /// </summary>
        public void ClearTouched()
        {
            // The hold state is reset too, so a partial touch count does not carry over into the
            // next interaction.
            mTouchedPoints.Clear();
            mTouchedCurves.Clear();
            mTouchCurveHolding = null;
            mSuccessiveCurveTouches = 0;
        }

        /// <summary>
        /// Populates the collections.
        /// </summary>
        public void Populate(Sketch sketch, Plane plane, List<SketchGeometry> geomsToIgnore)
        {
            // Touched operands are cleared with the candidates because they refer to operands of
            // the previous candidate set.
            mPointOperands.Clear();
            mCurveOperands.Clear();
            ClearTouched();

            mSketch = sketch;
            mConstrainedPlane = plane;
            if (mConstrainedPlane == null)
            {
                mConstrainedPlane = new Plane();
            }

            // A null sketch yields empty candidate collections; the constructors reject null, but
            // this method is public.
            if (sketch != null)
            {
                foreach (SketchPoint point in sketch.Points)
                {
                    // A null ignore list keeps every point. Membership uses List.Contains.
                    if (geomsToIgnore == null || (geomsToIgnore.Contains(point) != true))
                    {
                        AddPoint(point);
                    }
                }
                foreach (SketchCurve curve in sketch.Curves)
                {
                    if (geomsToIgnore == null || (geomsToIgnore.Contains(curve) != true))
                    {
                        AddCurve(curve);
                    }
                }
            }
        }

        private bool OnConstrainedPlane(Point3d position)
        {
            var cp = this.ConstrainedPlane;
            // A point counts as on the plane only within Tol.defaultTol.
            if (cp != null && cp.isOn(position, Tol.defaultTol))
            {
                return true;
            }
            return false;
        }
        private bool OnConstrainedPlane(Curve3d curve)
        {
            var cp = this.ConstrainedPlane;
            if (cp != null && curve != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// geoms must be non-null. The per-item results of Add are discarded.
        /// </summary>
        public void Add(List<SketchGeometry> geoms)
        {
            foreach(var g in geoms)
            {
                this.Add(g);
            }
        }

        /// <summary>
        /// Returns false when the geometry is already a candidate, is not on the plane, or is
        /// neither a point nor a supported curve type.
        /// </summary>
        public bool Add(SketchGeometry geometry)
        {
            if (geometry is SketchPoint)
            {
                var sketchPoint = (SketchPoint)geometry;
                var point = this.FindPoint(sketchPoint);
                if(point == null)
                {
                    return this.AddPoint(sketchPoint);
                }
            }
            else if (geometry is SketchCurve)
            {
                var sketchCurve = (SketchCurve)geometry;
                var container = this.FindCurve(sketchCurve);
                if(container == null)
                {
                    return this.AddCurve(sketchCurve);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null for unsupported geometry types and for geometry that is not a candidate.
        /// </summary>
        public SkOperand Find(SketchGeometry geometry)
        {
            if (geometry is SketchPoint)
            {
                var sketchPoint = (SketchPoint)geometry;
                return this.FindPoint(sketchPoint);
            }
            else if (geometry is SketchCurve)
            {
                var sketchCurve = (SketchCurve)geometry;
                return this.FindCurve(sketchCurve);
            }
            return null;
        }

        private bool AddPoint(SketchPoint sketchPoint)
        {
            if (sketchPoint != null)
            {
                if(OnConstrainedPlane(sketchPoint.Position))
                {
                    var o = new SkPointOperand(sketchPoint.Position, sketchPoint);
                    mPointOperands.Add(o);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Only lines, circular arcs, elliptical arcs and splines become candidates. Any other
        /// curve type returns false.
        /// </summary>
        private bool AddCurve(SketchCurve sketchCurve)
        {
            if (sketchCurve is SketchLine)
            {
                var sketchLine = (SketchLine)sketchCurve;
                var line = sketchLine.LineSeg3d;
                if(line != null && this.OnConstrainedPlane(line))
                {
                    SkCurveOperand lesson = new SkLineOperand(line, sketchLine);
                    mCurveOperands.Add(lesson);
                    return true;
                }
            }
            else if (sketchCurve is SketchCircArc)
            {
                var sketchCircle = (SketchCircArc)sketchCurve;
                var circle = sketchCircle.CircArc3d;
                if(circle != null && this.OnConstrainedPlane(circle))
                {
                    SkCurveOperand lesson = new SkCircleOperand(circle, sketchCircle);
                    mCurveOperands.Add(lesson);
                    return true;
                }
            }
            else if (sketchCurve is SketchEllipArc)
            {
                var sketchEllipse = (SketchEllipArc)sketchCurve;
                var ellipse = sketchEllipse.EllipArc3d;
                if(ellipse != null && this.OnConstrainedPlane(ellipse))
                {
                    SkCurveOperand lesson = new SkEllipseOperand(ellipse, sketchEllipse);
                    mCurveOperands.Add(lesson);
                    return true;
                }
            }
            else if (sketchCurve is SketchSpline)
            {
                var sketchSpline = (SketchSpline)sketchCurve;
                var spline = sketchSpline.NurbCurve3d;
                if(spline != null && this.OnConstrainedPlane(spline))
                {
                    SkCurveOperand lesson = new SkSplineOperand(spline, sketchSpline);
                    mCurveOperands.Add(lesson);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan comparing Source with ==, so lookup cost grows with the number of
        /// candidates.
        /// </summary>
        private SkPointOperand FindPoint(SketchPoint point)
        {
            if (point != null)
            {
                foreach (SkPointOperand p in mPointOperands)
                {
                    if (p.Source == point)
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        private SkCurveOperand FindCurve(SketchCurve curve)
        {
            if (curve != null)
            {
                foreach (SkCurveOperand p in mCurveOperands)
                {
                    if (p.Source == curve)
                    {
                        return p;
                    }
                }
            }
            return null;
        }
    }
}
