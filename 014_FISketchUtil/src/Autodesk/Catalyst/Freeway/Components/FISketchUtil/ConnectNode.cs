#define BUILD_CORE
#if BUILD_CORE

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
	/// <summary>
	/// Which edge of a connection a node stands on; a new node stands on none.
	/// </summary>
	public enum ConnectNodeEdge
	{
		eNoEdge
	}

	#region	ConnectNode type
	public unsafe partial struct ConnectNode
	{ 
		public Int32 m_pointId;
		public Int32 m_curveId;
		public ConnectNodeEdge m_edge;
		public ConnectNode* m_next;
		public AcGeVector3d m_startDir; // TYPE AcGeVector3d
		public AcGeVector3d m_outwardDir; // TYPE AcGeVector3d
	}

	#region ConnectNode hand-made methods
	public unsafe partial struct ConnectNode
	{
	public ConnectNode(UInt32 pointId)
	{
            m_pointId = (Int32)pointId;
            m_curveId = -1;
            m_edge = ConnectNodeEdge.eNoEdge;
            m_next = null;
            m_startDir = new AcGeVector3d();
            m_outwardDir = new AcGeVector3d();	

	}	
	

	public ConnectNode(UInt32 pointId, UInt32 curveId, AcGeVector3d startDir, AcGeVector3d outwardDir)
	{
            m_pointId = (Int32)pointId;
            m_curveId = (Int32)curveId;
            m_edge = ConnectNodeEdge.eNoEdge;
            m_next = null;
            m_startDir = startDir;
            m_outwardDir = outwardDir;
	}	

	}
	#endregion	ConnectNode hand-made methods
	#endregion ConnectNode type

	#region	Path type
	public unsafe partial struct Path
	{ 
		public byte* begin; // TYPE unsigned int*, read as a byte address
		public byte* end;
	}

	#region Path hand-made methods
	public unsafe partial struct Path
	{
	public Boolean IsValid()
	{
		return begin == end;
	}

	public UInt32 Length()
	{
		return (UInt32)((end - begin) / sizeof(UInt32));	
	}

	}
	#endregion	Path hand-made methods
	#endregion Path type

	#region	Segment type
	public unsafe partial struct Segment
	{ 
		public PathCurve* m_pCurve;
		public Boolean m_reversed;
	}

	#region Segment hand-made methods
	public unsafe partial struct Segment
	{
	public Segment(PathCurve* curve, [MarshalAs(UnmanagedType.U1)] Boolean reversed)
	{
        	m_pCurve = curve;
        	m_reversed = reversed;

	}	

	}
	#endregion	Segment hand-made methods
	#endregion Segment type

	#region	Loop type
	public unsafe partial struct Loop
	{ 
		public std.hg m_pathSegments; // TYPE std::vector<Segment>
	}

	#region Loop hand-made methods
	public unsafe partial struct Loop
	{
	public std.hg* PathSegments()
	{
		fixed (std.hg* ref_= &m_pathSegments) return ref_;
	}

	}
	#endregion	Loop hand-made methods
	#endregion Loop type

	#region	ProfileBuilder type
	public unsafe partial class ProfileBuilder
	{ 
		public AcGeVector3d m_normal; // TYPE AcGeVector3d
	}

	#region ProfileBuilder hand-made methods
	public unsafe partial class ProfileBuilder
	{
	public AcGeVector3d* GetNormal()
	{
		fixed (AcGeVector3d* ref_= &m_normal) return ref_;
	}

	}
	#endregion	ProfileBuilder hand-made methods
	#endregion ProfileBuilder type

	#region	Loops type
	public unsafe partial struct Loops
	{ 
		public IntPtr m_head;
		public IntPtr m_pendingNode;
		public IntPtr m_pendingDrawNode;
	}

	#region Loops hand-made methods
	public unsafe partial struct Loops
	{
	public void Initialize()
	{
        	m_head = IntPtr.Zero;
        	m_pendingNode = IntPtr.Zero;
        	m_pendingDrawNode = IntPtr.Zero;

	}	
	

	}
	#endregion	Loops hand-made methods
	#endregion Loops type
}
#endif
