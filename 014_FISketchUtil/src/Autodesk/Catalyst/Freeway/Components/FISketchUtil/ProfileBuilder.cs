using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
    public partial class ProfileBuilder
    {
        double m_tolerance;
        /// <summary>
        /// The vertex table: the point of each vertex, and the indices of the curves attached to it.
        /// </summary>
        List<AcGePoint3d> m_vertexPoints = new List<AcGePoint3d>();
        List<List<uint>> m_vertexCurves = new List<List<uint>>();

        public ProfileBuilder(double tolerance)
        {
            m_tolerance = tolerance;
        }

        /// <summary>
        /// Read-only here; curves and boxes take tolerance as an argument.
        /// </summary>
        public double Tolerance
        {
            get { return m_tolerance; }
        }

        /// <summary>
        /// Add a vertex at the given point and return its index in the vertex table.
        /// </summary>
        public uint AddVertex(AcGePoint3d point)
        {
            m_vertexPoints.Add(point);
            m_vertexCurves.Add(new List<uint>());
            return (uint)(m_vertexPoints.Count - 1);
        }

        public AcGePoint3d GetVertexPoint(uint vertex)
        {
            return m_vertexPoints[(int)vertex];
        }

        /// <summary>
        /// Record that the curve with the given index has an end at the vertex.
        /// </summary>
        public void AddCurveToVertex(uint vertex, uint curve)
        {
            m_vertexCurves[(int)vertex].Add(curve);
        }

        public void RemoveCurveFromVertex(uint vertex, uint curve)
        {
            m_vertexCurves[(int)vertex].Remove(curve);
        }
    }
}
