#define BUILD_CORE
#if BUILD_CORE

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using StdCpp;
using Autodesk.Catalyst.Freeway.Modeling;
using Autodesk.Catalyst.Core;
using Autodesk.Catalyst.Core.Model;
using Autodesk.Catalyst.Core.Base;
using Autodesk.Catalyst.Math;
using Autodesk.Catalyst.Core.Display;
using Autodesk.Catalyst.Core.Rendering;
using Autodesk.Catalyst.Core.Tag;
using Autodesk.Catalyst.Core.Geometry;

using IZRange = Autodesk.Catalyst.Freeway.Tag.Range;
using IZSolidOf = Autodesk.Catalyst.Freeway.Modeling.SolidOf;
using IZString = StdCpp.String;
using IZELESEM_ELE_CLONE_VIS = Autodesk.Catalyst.Freeway.Modeling.ELESEM.CLONE_VIS;
using IZApplyMaterial = Autodesk.Catalyst.Freeway.Tag.ApplyMaterial;
using IZApplyMaterials = Autodesk.Catalyst.Freeway.Tag.ApplyMaterials;
using IZSelection = Autodesk.Catalyst.Freeway.Modeling.Selection;
using IZConstruction = Autodesk.Catalyst.Freeway.Modeling.Construction;
using IZUtility = Autodesk.Catalyst.Freeway.Utility;
using IZFlagSet = Autodesk.Catalyst.Freeway.Utility.FlagSet;
using IZProcedure = Autodesk.Catalyst.Freeway.Utility.Procedure;
using IZFrame = Autodesk.Catalyst.Freeway.Framework.NFrame;

namespace Autodesk.Catalyst.Freeway.Components.FISketchUtil
{
	#region	ConnectNode type
	public unsafe partial struct ConnectNode
	{ 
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
	public unsafe partial struct ProfileBuilder
	{ 
		public AcGeVector3d m_normal; // TYPE AcGeVector3d
	}

	#region ProfileBuilder hand-made methods
	public unsafe partial struct ProfileBuilder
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
