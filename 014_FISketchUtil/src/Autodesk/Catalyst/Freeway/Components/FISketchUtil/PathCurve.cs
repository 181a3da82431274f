namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
    public abstract partial class PathCurve
    {
        /// <summary>
        /// Explicit values start at 1, so a zero value matches no curve type.
        /// </summary>
        public enum CurveType
        {
            Line = 1,
            Circle = 2,
            Ellipse = 3,
            Spline = 4
        }

        protected ProfileBuilder m_builder;
        protected BBox m_bbox;
        protected uint m_index;
        /// <summary>
        /// uint.MaxValue marks an end that is attached to no vertex.
        /// </summary>
        protected uint m_startVertex;
        protected uint m_endVertex;
        protected bool m_used;
        protected AcGeVector3d m_startTangent;
        protected AcGeVector3d m_endTangent;
        /// <summary>
        /// Number of points the curve is sampled at when it is drawn.
        /// </summary>
        protected uint m_sampleCount;

        /// <summary>
        /// A curve of the builder at the given index, with both ends attached to no vertex until set.
        /// </summary>
        protected PathCurve(ProfileBuilder builder, uint index)
        {
            m_builder = builder;
            m_index = index;
            m_startVertex = uint.MaxValue;
            m_endVertex = uint.MaxValue;
        }

        public abstract CurveType Type { get; }

        public abstract AcGeCurve3d Curve { get; }

        public AcGeVector3d StartTangent
        {
            get { return m_startTangent; }
        }

        public AcGeVector3d EndTangent
        {
            get { return m_endTangent; }
        }

        public BBox BoundingBox
        {
            get { return m_bbox; }
        }

        protected void SetSampleCount(uint count)
        {
            m_sampleCount = count;
        }

        public void SetUsed(bool val)
        {
            m_used = val;
        }

        /// <summary>
        /// Attach the start of this curve to another vertex, keeping the builder's vertex table in step.
        /// </summary>
        public void SetStartVertex(uint val)
        {
            uint current = m_startVertex;
            // Re-setting the same vertex does nothing, so the builder never gets a duplicate add
            // for this curve.
            if (val != current)
            {
                // Detach from the old vertex before attaching to the new one, so the builder's
                // vertex table never lists this curve under a vertex it has left. MaxValue on
                // either side skips the builder call.
                if (current != uint.MaxValue)
                    m_builder.RemoveCurveFromVertex(current, m_index);

                m_startVertex = val;

                if (val != uint.MaxValue)
                    m_builder.AddCurveToVertex(val, m_index);
            }
        }

        /// <summary>
        /// Attach the end of this curve to another vertex, keeping the builder's vertex table in step.
        /// </summary>
        public void SetEndVertex(uint val)
        {
            uint current = m_endVertex;
            if (val != current)
            {
                if (current != uint.MaxValue)
                    m_builder.RemoveCurveFromVertex(current, m_index);

                m_endVertex = val;

                if (val != uint.MaxValue)
                    m_builder.AddCurveToVertex(val, m_index);
            }
        }

        public AcGePoint3d StartPoint
        {
            // The point comes from the builder's vertex table, so moving a shared vertex moves
            // every curve end attached to it. An unattached end passes uint.MaxValue as the index.
            get { return m_builder.GetVertexPoint(m_startVertex); }
        }

        public AcGePoint3d EndPoint
        {
            get { return m_builder.GetVertexPoint(m_endVertex); }
        }

        /// <summary>
        /// True when the curve has a valid start vertex that differs from its end vertex.
        /// </summary>
        public bool IsOpen()
        {
            // A closed curve shares one vertex at both ends. An unattached curve counts as not
            // open.
            return m_startVertex != m_endVertex && m_startVertex != uint.MaxValue;
        }
    }

    public class PathLine : PathCurve
    {
        AcGeLineSeg3d m_line;

        public PathLine(ProfileBuilder builder, uint index, AcGeLineSeg3d line)
            : base(builder, index)
        {
            m_line = line;
        }

        public override CurveType Type
        {
            get { return CurveType.Line; }
        }

        public override AcGeCurve3d Curve
        {
            get { return m_line; }
        }
    }

    public class PathCircle : PathCurve
    {
        AcGeCircArc3d m_circle;

        public PathCircle(ProfileBuilder builder, uint index, AcGeCircArc3d circle)
            : base(builder, index)
        {
            m_circle = circle;
        }

        public override CurveType Type
        {
            get { return CurveType.Circle; }
        }

        public override AcGeCurve3d Curve
        {
            get { return m_circle; }
        }

        public void UpdateSampleCount()
        {
            // An open arc gets 8 samples, a full circle 5.
            if (IsOpen())
                SetSampleCount(8);
            else
                SetSampleCount(5);
        }
    }

    public class PathEllipse : PathCurve
    {
        AcGeEllipArc3d m_ellipse;

        public PathEllipse(ProfileBuilder builder, uint index, AcGeEllipArc3d ellipse)
            : base(builder, index)
        {
            m_ellipse = ellipse;
        }

        public override CurveType Type
        {
            get { return CurveType.Ellipse; }
        }

        public override AcGeCurve3d Curve
        {
            get { return m_ellipse; }
        }

        /// <summary>
        /// Return a copy of the ellipse, with its parameter reversed if requested.
        /// </summary>
        public AcGeCurve3d CopyCurve(bool reverse)
        {
            // Works on a copy, so reversing never alters m_ellipse.
            AcGeEllipArc3d copy = new AcGeEllipArc3d(m_ellipse);
            if (reverse)
                copy.reverseParam();
            return copy;
        }

        public void UpdateSampleCount()
        {
            SetSampleCount(8);
        }
    }

    public class PathSpline : PathCurve
    {
        AcGeNurbCurve3d m_spline;

        public PathSpline(ProfileBuilder builder, uint index, AcGeNurbCurve3d spline)
            : base(builder, index)
        {
            m_spline = spline;
        }

        public override CurveType Type
        {
            get { return CurveType.Spline; }
        }

        public override AcGeCurve3d Curve
        {
            get { return m_spline; }
        }

        /// <summary>
        /// Return a copy of the spline, with its parameter reversed if requested.
        /// Returns null for a degenerate spline.
        /// </summary>
        public AcGeCurve3d CopyCurve(bool reverse)
        {
            // Degenerate splines yield null, so callers must check the result before use.
            if (!m_spline.isDegenerate())
            {
                AcGeNurbCurve3d copy = new AcGeNurbCurve3d(m_spline);
                if (reverse)
                    copy.reverseParam();
                return copy;
            }
            return null;
        }

        public void UpdateSampleCount()
        {
            // Splines always get a fixed 32 samples, whatever their shape or whether they are
            // open.
            SetSampleCount(32);
        }
    }
}
