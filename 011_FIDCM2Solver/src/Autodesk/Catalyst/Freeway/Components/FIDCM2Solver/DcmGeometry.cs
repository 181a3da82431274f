using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Freeway.Components.FIDCM2Solver
{
	/// <summary>
	/// Native base of every geometry handed to the solver, laid out as the module reads it (32-bit):
	/// +4 the solver node, +8 the dimension system it was added to, +12 the geometry id, +16 the
	/// changed flag. The shapes below extend it from +24.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct DcmGeometry
	{
	}

	/// <summary>
	/// +24/+32 the position, +40/+48 the position the point was made at.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	internal struct DcmPoint
	{
	}

	/// <summary>
	/// +24/+32 a point on the line, +40/+48 its direction, +88 the curve object.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	internal struct DcmLine
	{
	}

	/// <summary>
	/// +24/+32 the centre, +40 the radius, +48 the curve object.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	internal struct DcmCircle
	{
	}

	/// <summary>
	/// +24/+32 the centre, +40/+48 the major axis, +72 the major radius, +80 the minor radius, +88 and
	/// +96 the start and end parameters, +184 the curve object.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 192)]
	internal struct DcmEllipse
	{
	}

	/// <summary>
	/// +20 the curve object, which the solver reads and updates.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	internal struct DcmSpline
	{
	}

	/// <summary>
	/// Native record of a dimension or constraint: +8 the dimension id, +12 the type, +16 the value,
	/// +24 the directed type and +32/+40 its direction, +48 the solver node (+52 when it has a single
	/// geometry), +56 to +68 the geometry nodes, +72 the help parameter, +80 the dimension system.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 88)]
	internal struct DcmDimension
	{
	}

	/// <summary>
	/// A help point or parameter: three doubles.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct HelpData
	{
	}

	/// <summary>
	/// A 2x3 affine matrix, six doubles row-major.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	internal struct MATRIX
	{
	}

	/// <summary>
	/// The set being solved: +0 the dimension system, +4 set once it has been solved, +8 the table
	/// of geometries by id and +12 its length, +16 the dimensions, +20 their count and +24 the room
	/// for them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct SolveSet
	{
	}
}
