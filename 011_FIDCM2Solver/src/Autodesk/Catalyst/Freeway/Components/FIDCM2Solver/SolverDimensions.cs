/*
 * Defines constraint records for a sketch solver and a collection that maps each record to an
 * integer id. SolverDimension holds a numeric Value, a DatumGeometryId that starts at -1, and an
 * over-constrained-check flag. Each subclass adds the sketch entities its constraint relates.
 * Measured kinds (radius, distance, angle) pass their number to the base, while relation-only
 * kinds start Value at 0.0. SolverDimensions keys its dictionary by the dimension object itself,
 * rejects null and duplicate adds, and reports -1 for unknown dimensions.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIDCM2Solver
{
	/// <summary>
	/// Common base for every constraint kind. None of the classes shown override Equals or
	/// GetHashCode, so dictionaries compare instances by reference.
	/// </summary>
	public class SolverDimension
	{
		public double Value
		{ 
			set 
			{
				m_value = value; 
			}

			get
			{
				return m_value;
			}
		}

		/// <summary>
		/// Stays -1 after construction until a caller assigns an id. The subclasses never set it.
		/// </summary>
		public int DatumGeometryId
		{
			get { return m_datumGeomId; }
			set { m_datumGeomId = value; }
		}

		public bool IgnoreOverConstrainedCheck
		{
			get { return m_ignoreOverConstrainedCheck; }
			set { m_ignoreOverConstrainedCheck = value; }
		}

		/// <summary>
		/// Only Value and the datum id are set here, so IgnoreOverConstrainedCheck starts as false.
		/// </summary>
		public SolverDimension( double val )
		{
			m_value = val;
			m_datumGeomId = -1;
		}

		private double m_value;
		private int m_datumGeomId;
		private bool m_ignoreOverConstrainedCheck;
	}

	/// <summary>
	/// The radius becomes the base Value. IsMajor is stored as given and, like the arc, has no
	/// setter.
	/// </summary>
	public class SolverEllipArcDimension : SolverDimension
	{
		public SketchEllipArc EllipArc
		{
			get { return m_ellipArc; }
		}

		public bool IsMajor
		{
			get { return m_isMajor; }
		}

		public SolverEllipArcDimension( SketchEllipArc ellipArc, double radius, bool isMajor ) : base(radius)
		{
			m_ellipArc = ellipArc;
			m_isMajor = isMajor;
		}

		private SketchEllipArc m_ellipArc;
		private bool m_isMajor;
	}

	public class SolverCircleDimension : SolverDimension
	{
		public SketchCircArc Circle
		{
			get { return m_circle; }
		}

		/// <summary>
		/// The radius is forwarded as Value. The circle reference is fixed after construction.
		/// </summary>
		public SolverCircleDimension( SketchCircArc circle, double radius ) : base(radius)
		{
			m_circle = circle;
		}

		private SketchCircArc m_circle;
	}

	public class SolverLineLineDimension : SolverDimension
	{
		public SketchLine Line1
		{
			get { return m_line1; }
		}

		public SketchLine Line2
		{
			get { return m_line2; }
		}

		public SolverLineLineDimension( SketchLine line1, SketchLine line2, double distance ) : base(distance)
		{
			m_line1 = line1;
			m_line2 = line2;
		}

		private SketchLine m_line1;
		private SketchLine m_line2;
	}

	public class SolverPointLineDimension : SolverDimension
	{
		public SketchPoint Point
		{
			get { return m_point; }
		}

		public SketchLine Line
		{
			get { return m_line; }
		}

		/// <summary>
		/// The distance becomes Value. Point and line are read-only afterwards.
		/// </summary>
		public SolverPointLineDimension( SketchPoint point, SketchLine line, double distance ) : base(distance)
		{
			m_point = point;
			m_line = line;
		}

		private SketchPoint m_point;
		private SketchLine m_line;
	}

	public class SolverAngularDimension : SolverDimension
	{
		public SketchLine Line1
		{
			get { return m_line1; }
		}

		public SketchLine Line2
		{
			get { return m_line2; }
		}

		/// <summary>
		/// The angle is stored in Value exactly as passed, with no unit conversion or range check.
		/// </summary>
		public SolverAngularDimension( SketchLine line1, SketchLine line2, double angle ) : base(angle)
		{
			m_line1 = line1;
			m_line2 = line2;
		}

		private SketchLine m_line1;
		private SketchLine m_line2;
	}

	public class SolverPointPointDimension : SolverDimension
	{
		public SketchPoint Point1
		{
			get { return m_point1; }
		}

		public SketchPoint Point2
		{
			get { return m_point2; }
		}

		public SolverPointPointDimension( SketchPoint point1, SketchPoint point2, double distance ) : base(distance)
		{
			m_point1 = point1;
			m_point2 = point2;
		}

		private SketchPoint m_point1;
		private SketchPoint m_point2;
	}

	/// <summary>
	/// Unlike the other kinds, the reference here is a Line3d rather than a sketch entity.
	/// DatumLine can be replaced after construction, while OffsetLine cannot.
	/// </summary>
	public class SolverOffsetLineDimension : SolverDimension
	{
		public SketchLine OffsetLine
		{
			get { return m_line; }
		}
		
		public Line3d DatumLine
		{
			get { return m_datum; }
			set { m_datum = value; }
		}

		public SolverOffsetLineDimension( SketchLine offsetLine, Line3d datumLine, double distance ) : base(distance)
		{
			m_line = offsetLine;
			m_datum = datumLine;
		}

		private SketchLine m_line;
		private Line3d m_datum;
	}

	public class SolverParallelDimension : SolverDimension
	{
		public SketchLine Line1
		{
			get { return m_line1; }
		}

		public SketchLine Line2
		{
			get { return m_line2; }
		}

		/// <summary>
		/// This and the following relation-only kinds start Value at 0.0. Only the referenced
		/// entities describe the constraint, though Value stays settable through the base.
		/// </summary>
		public SolverParallelDimension( SketchLine line1, SketchLine line2 ) : base(0.0)
		{
			m_line1 = line1;
			m_line2 = line2;
		}

		private SketchLine m_line1;
		private SketchLine m_line2;
	}

	public class SolverCollinearDimension : SolverDimension
	{
		public SketchLine Line1
		{
			get { return m_line1; }
		}

		public SketchLine Line2
		{
			get { return m_line2; }
		}

		public SolverCollinearDimension( SketchLine line1, SketchLine line2 ) : base(0.0)
		{
			m_line1 = line1;
			m_line2 = line2;
		}

		private SketchLine m_line1;
		private SketchLine m_line2;
	}

	public class SolverPerpendicularDimension : SolverDimension
	{
		public SketchCurve Curve1
		{
			get { return m_curve1; }
		}

		public SketchCurve Curve2
		{
			get { return m_curve2; }
		}

		public SolverPerpendicularDimension( SketchCurve curve1, SketchCurve curve2 ) : base(0.0)
		{
			m_curve1 = curve1;
			m_curve2 = curve2;
		}

		private SketchCurve m_curve1;
		private SketchCurve m_curve2;
	}

	public class SolverCocentricDimension : SolverDimension
	{
		public SketchCurve Curve1
		{
			get { return m_curve1; }
		}

		public SketchCurve Curve2
		{
			get { return m_curve2; }
		}

		public SolverCocentricDimension( SketchCurve curve1, SketchCurve curve2 ) : base(0.0)
		{
			m_curve1 = curve1;
			m_curve2 = curve2;
		}

		private SketchCurve m_curve1;
		private SketchCurve m_curve2;
	}

	public class SolverHorizontalDimension : SolverDimension
	{
		public SketchLine Line
		{
			get { return m_line; }
		}

		public SolverHorizontalDimension( SketchLine line ) : base(0.0)
		{
			m_line = line;
		}

		private SketchLine m_line;
	}

	public class SolverVerticalDimension : SolverDimension
	{
		public SketchLine Line
		{
			get { return m_line; }
		}

		public SolverVerticalDimension( SketchLine line ) : base(0.0)
		{
			m_line = line;
		}

		private SketchLine m_line;
	}

	public class SolverTangentDimension : SolverDimension
	{
		public SketchCurve Curve1
		{
			get { return m_curve1; }
		}

		public SketchCurve Curve2
		{
			get { return m_curve2; }
		}

		public SolverTangentDimension( SketchCurve curve1, SketchCurve curve2 ) : base(0.0)
		{
			m_curve1 = curve1;
			m_curve2 = curve2;
		}

		private SketchCurve m_curve1;
		private SketchCurve m_curve2;
	}

	/// <summary>
	/// Relates two arbitrary geometries through a third entity, a line, which is held separately
	/// from the pair.
	/// </summary>
	public class SolverSymmetricDimension : SolverDimension
	{
		public SketchGeometry Geom1
		{
			get { return m_geom1; }
		}

		public SketchGeometry Geom2
		{
			get { return m_geom2; }
		}

		public SketchLine Line
		{
			get { return m_line; }
		}

		public SolverSymmetricDimension( SketchGeometry geom1, SketchGeometry geom2, SketchLine line ) : base(0.0)
		{
			m_geom1 = geom1;
			m_geom2 = geom2;
			m_line = line;
		}

		private SketchGeometry m_geom1;
		private SketchGeometry m_geom2;
		private SketchLine m_line;
	}

	public class SolverCoincidentDimension : SolverDimension
	{
		public SketchGeometry Geom1
		{
			get { return m_geom1; }
		}

		public SketchGeometry Geom2
		{
			get { return m_geom2; }
		}

		public SolverCoincidentDimension( SketchGeometry geom1, SketchGeometry geom2 ) : base(0.0)
		{
			m_geom1 = geom1;
			m_geom2 = geom2;
		}

		private SketchGeometry m_geom1;
		private SketchGeometry m_geom2;
	}
	
	/// <summary>
	/// The fields are named geom1 and geom2 but are typed as a point and a line. Point returns
	/// geom1 and Line returns geom2.
	/// </summary>
	public class SolverMidPointDimension : SolverDimension
	{
		public SketchPoint Point
		{
			get { return m_geom1; }
		}

		public SketchLine Line
		{
			get { return m_geom2; }
		}

		public SolverMidPointDimension( SketchPoint geom1, SketchLine geom2 ) : base(0.0)
		{
			m_geom1 = geom1;
			m_geom2 = geom2;
		}

		private SketchPoint m_geom1;
		private SketchLine m_geom2;
	}

	public class SolverEqualDimension : SolverDimension
	{
		public SketchCurve Curve1
		{
			get { return m_curve1; }
		}

		public SketchCurve Curve2
		{
			get { return m_curve2; }
		}

		public SolverEqualDimension( SketchCurve curve1, SketchCurve curve2 ) : base(0.0)
		{
			m_curve1 = curve1;
			m_curve2 = curve2;
		}

		private SketchCurve m_curve1;
		private SketchCurve m_curve2;
	}

	public class SolverSmoothDimension : SolverDimension
	{
		public SketchCurve Curve1
		{
			get { return m_curve1; }
		}

		public SketchCurve Curve2
		{
			get { return m_curve2; }
		}

		public SolverSmoothDimension( SketchCurve curve1, SketchCurve curve2 ) : base(0.0)
		{
			m_curve1 = curve1;
			m_curve2 = curve2;
		}

		private SketchCurve m_curve1;
		private SketchCurve m_curve2;
	}

	/// <summary>
	/// The two lists are stored by reference, not copied. Changes the caller later makes to them
	/// are visible through Points and Lines.
	/// </summary>
	public class SolverPolygonDimension : SolverDimension
	{
		public SketchPoint Center
		{
			get { return m_center; }
		}

		public List<SketchPoint> Points
		{
			get { return m_points; }
		}

		public List<SketchLine> Lines
		{
			get { return m_lines; }
		}

		public SolverPolygonDimension( SketchPoint center, List<SketchPoint> points, List<SketchLine> lines ) : base(0.0)
		{
			m_center = center;
			m_points = points;
			m_lines = lines;
		}

		private SketchPoint m_center;
		private List<SketchPoint> m_points;
		private List<SketchLine> m_lines;
	}

	/// <summary>
	/// The value paired with each dimension is the id supplied to Add. The collection never
	/// generates ids itself.
	/// </summary>
	public class SolverDimensions : IEnumerable
	{
		public int Count
		{
			get { return m_dimensions.Count; }
		}

		public SolverDimensions()
		{
			// Five is only the starting capacity; the dictionary grows as more dimensions are
			// added.
			m_dimensions = new Dictionary<SolverDimension, int>(5); // default it a reasonable number
		}

		/// <summary>
		/// Enumeration yields KeyValuePair&lt;SolverDimension, int&gt; entries through the
		/// non-generic interface, so callers must cast each item.
		/// </summary>
		public virtual IEnumerator GetEnumerator()
		{
			return m_dimensions.GetEnumerator();
		}

		/// <summary>
		/// The result is marshalled as a one-byte boolean for callers across an interop boundary.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Add(SolverDimension dimension, int dimId)
		{
			// The null test comes first because Dictionary throws on a null key. A duplicate keeps
			// its first id: Add(d, 7) returns true, Add(d, 9) returns false, and
			// FindDimensionId(d) still gives 7.
			if ((null != dimension) && !m_dimensions.ContainsKey(dimension))
			{
				m_dimensions.Add(dimension, dimId);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool Contains(SolverDimension dimension)
		{
			// Unlike Add, there is no null guard here, so a null argument reaches
			// Dictionary.ContainsKey, which throws.
			return m_dimensions.ContainsKey(dimension);
		}

		public void Remove( SolverDimension dimension )
		{
			// Removing a dimension that is not present does nothing. A null argument throws from
			// ContainsKey.
			if ( m_dimensions.ContainsKey( dimension ) )
				m_dimensions.Remove( dimension );
		}

		public int FindDimensionId(SolverDimension dimension)
		{
			int dimId = -1;

			// TryGetValue fills dimId only on a hit. A miss falls through to the explicit -1.
			if (m_dimensions.TryGetValue(dimension, out dimId))
			{
				return dimId;
			}
			return -1;
		}

		private Dictionary<SolverDimension, int> m_dimensions;
	}
}
