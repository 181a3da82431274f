namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
    /// <summary>
    /// Axis aligned bounding box. A box whose minimum x is greater than its maximum x is empty.
    /// </summary>
    public class BBox
    {
        /// <summary>
        /// Bounds per axis. Emptiness is judged by x alone, so y and z are never checked for it.
        /// </summary>
        AcGePoint3d m_min;
        AcGePoint3d m_max;

        public BBox(AcGePoint3d ptMin, AcGePoint3d ptMax)
        {
            m_min = ptMin;
            m_max = ptMax;
            // Corners may be passed in any order. After this swap a box built here is never empty.
            Normalize();
        }

        public bool IsEmpty()
        {
            return m_min.x > m_max.x;
        }

        /// <summary>
        /// Swap the coordinates so that the minimum point is below the maximum point on every axis.
        /// </summary>
        public void Normalize()
        {
            double tmp;
            if (m_min.x > m_max.x)
            {
                tmp = m_min.x;
                m_min.x = m_max.x;
                m_max.x = tmp;
            }
            if (m_min.y > m_max.y)
            {
                tmp = m_min.y;
                m_min.y = m_max.y;
                m_max.y = tmp;
            }
            if (m_min.z > m_max.z)
            {
                tmp = m_min.z;
                m_min.z = m_max.z;
                m_max.z = tmp;
            }
        }

        /// <summary>
        /// Grow the box on every side by its extent times (val - 1).
        /// </summary>
        public void Scale(double val)
        {
            // An empty box is left as it is rather than grown around inverted bounds.
            if (IsEmpty())
                return;

            // A val of 1 gives a factor of 0 and leaves the box unchanged. Below 1 the factor is
            // negative and the box shrinks.
            double factor = val - 1.0;

            double dx = (m_max.x - m_min.x) * factor;
            double dy = (m_max.y - m_min.y) * factor;
            double dz = (m_max.z - m_min.z) * factor;

            m_min.x = m_min.x - dx;
            m_min.y = m_min.y - dy;
            m_min.z = m_min.z - dz;

            m_max.x = dx + m_max.x;
            m_max.y = dy + m_max.y;
            m_max.z = dz + m_max.z;
        }

        public bool Contains(AcGePoint3d pt, double tol)
        {
            if (IsEmpty())
                return false;

            // Tolerance widens the box on each side, and the tests are strict. With min.x 0 and
            // tol 0.01, x = -0.005 is inside but x = -0.01 is not.
            double negTol = -tol;
            return pt.x - m_min.x > negTol
                && pt.y - m_min.y > negTol
                && pt.z - m_min.z > negTol
                && pt.x - m_max.x < tol
                && pt.y - m_max.y < tol
                && pt.z - m_max.z < tol;
        }

        public bool Intersects(BBox rect, double tol)
        {
            // Only this box is tested for emptiness; rect is compared as it stands.
            if (IsEmpty())
                return false;

            double negTol = -tol;
            return m_max.x - rect.m_min.x > negTol
                && m_max.y - rect.m_min.y > negTol
                && m_max.z - rect.m_min.z > negTol
                && m_min.x - rect.m_max.x < tol
                && m_min.y - rect.m_max.y < tol
                && m_min.z - rect.m_max.z < tol;
        }

        /// <summary>
        /// Enlarge the box so that it holds the given point.
        /// </summary>
        public void Extend(AcGePoint3d rhs)
        {
            // Each axis is widened independently, so a point already inside leaves the box
            // unchanged.
            if (m_min.x > rhs.x)
                m_min.x = rhs.x;
            if (m_max.x < rhs.x)
                m_max.x = rhs.x;
            if (m_min.y > rhs.y)
                m_min.y = rhs.y;
            if (m_max.y < rhs.y)
                m_max.y = rhs.y;
            if (m_min.z > rhs.z)
                m_min.z = rhs.z;
            if (m_max.z < rhs.z)
                m_max.z = rhs.z;
        }
    }
}
