#define BUILD_CORE
#if BUILD_CORE

using System;
using System.Runtime.CompilerServices;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
	#region	PathPoint type
	public unsafe partial struct PathPoint
	{ 
		public std.fi m_curveIds; // TYPE std::vector<unsigned int>
		public UInt32 m_index;
	}

	#region PathPoint hand-made methods
	public unsafe partial struct PathPoint
	{
	public std.fi* CurveIds()
	{
		fixed (std.fi* ref_= &m_curveIds) return ref_;
	}

	public UInt32 GetIndex()
	{
		return m_index;
	}

	public void SetIndex(UInt32 val)
	{
		m_index = val;
	}

	}
	#endregion	PathPoint hand-made methods
	#endregion PathPoint type

	#region	PathCurve type
	public unsafe partial class PathCurve
	{ 
		public UInt32 m_id;
		public UInt32 m_startPointId;
		public UInt32 m_endPointId;
	}

	#region PathCurve hand-made methods
	public unsafe partial class PathCurve
	{
	public UInt32 GetId()
	{
		return m_id;
	}

	public UInt32 GetStartPointId()
	{
		return m_startPointId;
	}

	public UInt32 GetEndPointId()
	{
		return m_endPointId;
	}

	}
	#endregion	PathCurve hand-made methods
	#endregion PathCurve type

	#region	PathConnections type
	public unsafe partial struct PathConnections
	{ 
		public ProfileBuilder* m_pBuilder;
	}

	#region PathConnections hand-made methods
	public unsafe partial struct PathConnections
	{
	public AcGePoint3d GetPoint(UInt32 pointId)
	{
		return m_pBuilder->GetVertexPoint(pointId);
	}

	public Boolean IsLoopClosed(ConnectNode* pNode)
	{
		if (pNode == null)
			return true;

		Int32 pointId = pNode->m_pointId;
		for (ConnectNode* node = pNode->m_next; node != null; node = node->m_next)
		{
			if (node->m_pointId == pointId)
				return true;
		}
		return false;
	}

	public Boolean IsCurveInPath(UInt32 curveId, ConnectNode* pFinalPathNode)
	{
		for (ConnectNode* node = pFinalPathNode; node != null; node = node->m_next)
		{
			if (node->m_curveId == (Int32)curveId)
				return true;
		}
		return false;
	}

	}
	#endregion	PathConnections hand-made methods
	#endregion PathConnections type
}
#endif
