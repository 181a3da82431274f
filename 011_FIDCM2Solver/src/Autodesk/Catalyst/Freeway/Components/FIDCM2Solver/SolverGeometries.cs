/*
 * Gives each distinct non-null sketch geometry a sequential id starting at 1, stored in a
 * dictionary keyed by the geometry. Re-adding a geometry returns its original id, and FindGeomId
 * returns -1 for unknown geometries.
 */
using System.Collections.Generic;
using System.Collections;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIDCM2Solver
{
	public class SolverGeometries : IEnumerable
	{
		public int Count
		{
			get { return m_geometries.Count; }
		}

		public SolverGeometries(int capacity)
		{
			m_geometries = new Dictionary<SketchGeometry, int>(capacity);
			m_nextGeomId = 1;
		}

		public virtual IEnumerator GetEnumerator()
		{
			return m_geometries.GetEnumerator();
		}

		/// <summary>
		/// Example: adding A, then B, then A again returns 1, 2, 1. Adding null returns -1 and uses
		/// up no id.
		/// </summary>
		public int Add(SketchGeometry geom)
		{
			int geomId = -1;

			if ((null != geom) && !m_geometries.TryGetValue(geom, out geomId))
			{
				geomId = m_nextGeomId;
				m_nextGeomId++;
				m_geometries.Add(geom, geomId);
			}

			return geomId;
		}

		public int FindGeomId(SketchGeometry geom)
		{
			int geomId = -1;

			if (m_geometries.TryGetValue(geom, out geomId))
			{
				return geomId;
			}

			return -1;
		}
		
		private Dictionary<SketchGeometry, int> m_geometries;
		private int m_nextGeomId;
	}	
}
