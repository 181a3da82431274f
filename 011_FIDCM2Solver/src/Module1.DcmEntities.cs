using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.Components.FIDCM2Solver;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

internal partial class Module1
{
	/// <summary>
	/// The geometry made for an id, or null when the id has none yet (the table at +8 holds one
	/// slot per id, +12 its length).
	/// </summary>
	internal static unsafe DcmGeometry* FindGeometry(SolveSet* self, int geomId)
	{
		if (geomId < 0 || geomId >= *(int*)((byte*)self + 12))
		{
			return null;
		}
		return (DcmGeometry*)((int*)(*(int*)((byte*)self + 8)))[geomId];
	}

	/// <summary>
	/// Puts a new geometry in the table under its id and registers it with the dimension system.
	/// A geometry without an id (-1, such as an end point not in the geometry map) is registered but
	/// not put in the table; a null geometry is left out.
	/// </summary>
	internal static unsafe void AddGeometry(SolveSet* self, DcmGeometry* geom)
	{
		if (geom == null)
		{
			return;
		}
		int geomId = GetGeometryId(geom);
		if (geomId < 0)
		{
			AddGeometryToSystem(geom, (dimension_system*)(*(int*)self));
			return;
		}
		int length = *(int*)((byte*)self + 12);
		if (geomId >= length)
		{
			// The table grows to hold the id; slots of ids not yet made stay null.
			int* table = (int*)@new((uint)((geomId + 1) * 4));
			for (int i = 0; i < length; i++)
			{
				table[i] = ((int*)(*(int*)((byte*)self + 8)))[i];
			}
			for (int i = length; i <= geomId; i++)
			{
				table[i] = 0;
			}
			if (*(int*)((byte*)self + 8) != 0)
			{
				delete((void*)(*(int*)((byte*)self + 8)));
			}
			*(int*)((byte*)self + 8) = (int)table;
			*(int*)((byte*)self + 12) = geomId + 1;
		}
		((int*)(*(int*)((byte*)self + 8)))[geomId] = (int)geom;
		AddGeometryToSystem(geom, (dimension_system*)(*(int*)self));
	}

	/// <summary>
	/// Appends a dimension to the set (+16 the list, +20 the count, +24 the room) and registers it
	/// with the dimension system. A null dimension is left out.
	/// </summary>
	internal static unsafe void AddDimension(SolveSet* self, DcmDimension* dim)
	{
		if (dim == null)
		{
			return;
		}
		int count = *(int*)((byte*)self + 20);
		if (count == *(int*)((byte*)self + 24))
		{
			int room = count * 2 + 4;
			int* list = (int*)@new((uint)(room * 4));
			for (int i = 0; i < count; i++)
			{
				list[i] = ((int*)(*(int*)((byte*)self + 16)))[i];
			}
			if (*(int*)((byte*)self + 16) != 0)
			{
				delete((void*)(*(int*)((byte*)self + 16)));
			}
			*(int*)((byte*)self + 16) = (int)list;
			*(int*)((byte*)self + 24) = room;
		}
		((int*)(*(int*)((byte*)self + 16)))[count] = (int)dim;
		*(int*)((byte*)self + 20) = count + 1;
		AddDimensionToSystem(dim, (dimension_system*)(*(int*)self));
	}

	internal static unsafe DcmSpline* AddSpline(SolveSet* self, SketchSpline sketchSpline, int geomId, SolverGeometries geoms)
	{
		DcmSpline* result = null;
		if (null != (object)sketchSpline)
		{
			result = (DcmSpline*)@new(32u);
			if (result != null)
			{
				InitGeometry((DcmGeometry*)result, geomId);
			}
			AddGeometry(self, (DcmGeometry*)result);
		}
		return result;
	}

	/// <summary>
	/// Clears the geometry base: no node, no system, not changed, and the given id at +12.
	/// </summary>
	internal static unsafe void InitGeometry(DcmGeometry* c, int geomId)
	{
		*(int*)c = 0;
		ClearGeometryNode(c);
		*(int*)((byte*)c + 12) = geomId;
		SetGeometryChanged(c, false);
	}

	internal static unsafe DcmPoint* ConstructPoint(DcmPoint* c, SketchPoint sketchPoint, int geomId)
	{
		InitGeometry((DcmGeometry*)c, geomId);
		Point3d position = sketchPoint.Position;
		*(double*)((byte*)c + 24) = position.x;
		*(double*)((byte*)c + 32) = position.y;
		*(double*)((byte*)c + 40) = position.x;
		*(double*)((byte*)c + 48) = position.y;
		return c;
	}

	/// <summary>
	/// The line goes through its start point, with the direction from start to end.
	/// </summary>
	internal static unsafe DcmLine* ConstructLine(DcmLine* c, SketchLine sketchLine, int geomId)
	{
		InitGeometry((DcmGeometry*)c, geomId);
		Point3d start = ((SketchCurve)sketchLine).StartPoint.Position;
		Point3d end = ((SketchCurve)sketchLine).EndPoint.Position;
		*(double*)((byte*)c + 24) = start.x;
		*(double*)((byte*)c + 32) = start.y;
		*(double*)((byte*)c + 40) = end.x - start.x;
		*(double*)((byte*)c + 48) = end.y - start.y;
		return c;
	}

	internal static unsafe DcmCircle* ConstructCircle(DcmCircle* c, SketchCircArc sketchCircle, int geomId)
	{
		InitGeometry((DcmGeometry*)c, geomId);
		Point3d center = sketchCircle.CenterPoint.Position;
		*(double*)((byte*)c + 24) = center.x;
		*(double*)((byte*)c + 32) = center.y;
		*(double*)((byte*)c + 40) = sketchCircle.Radius;
		return c;
	}

	internal static unsafe DcmEllipse* ConstructEllipse(DcmEllipse* c, SketchEllipArc sketchEllipArc, int geomId)
	{
		InitGeometry((DcmGeometry*)c, geomId);
		Point3d center = sketchEllipArc.CenterPoint.Position;
		Vector3d majorDir = sketchEllipArc.MajorAxis.normal();
		*(double*)((byte*)c + 24) = center.x;
		*(double*)((byte*)c + 32) = center.y;
		*(double*)((byte*)c + 40) = majorDir.x;
		*(double*)((byte*)c + 48) = majorDir.y;
		*(double*)((byte*)c + 72) = sketchEllipArc.MajorAxis.length();
		*(double*)((byte*)c + 80) = sketchEllipArc.MinorAxis.length();
		*(double*)((byte*)c + 88) = 0.0;
		*(double*)((byte*)c + 96) = 0.0;
		return c;
	}

	/// <summary>
	/// A dimension of a type between two geometry nodes, with its value; handles and other slots
	/// start cleared.
	/// </summary>
	internal static unsafe DcmDimension* ConstructDimension(DcmDimension* c, DCM_d_type type, g_node* gn1, g_node* gn2, double value)
	{
		ClearDimension(c);
		SetDimensionId(c, -1);
		*(int*)((byte*)c + 12) = (int)type;
		SetDimensionValue(c, value);
		*(int*)((byte*)c + 24) = 0;
		*(double*)((byte*)c + 32) = 0.0;
		*(double*)((byte*)c + 40) = 0.0;
		*(int*)((byte*)c + 56) = (int)gn1;
		*(int*)((byte*)c + 60) = (int)gn2;
		*(double*)((byte*)c + 72) = 0.0;
		return c;
	}

	/// <summary>
	/// The line follows its end points, which are written back through their own geometries, so
	/// there is nothing more to write.
	/// </summary>
	internal static unsafe void WriteLineToSketchLine(DcmLine* c, SketchLine sketchLine)
	{
	}

	/// <summary>
	/// Writes the solved radius to the arc when the circle changed.
	/// </summary>
	internal static unsafe void WriteCircleToSketchArc(DcmCircle* c, SketchCircArc sketchCircle)
	{
		WriteCircleRadius(c, sketchCircle);
	}

	/// <summary>
	/// Writes the solved radii to the elliptical arc's axes when the ellipse changed.
	/// </summary>
	internal static unsafe void WriteEllipseToSketchArc(DcmEllipse* c, SketchEllipArc sketchEllipArc)
	{
		if (null != (object)sketchEllipArc && IsGeometryChanged((DcmGeometry*)c))
		{
			sketchEllipArc.MajorAxis = sketchEllipArc.MajorAxis.normal() * *(double*)((byte*)c + 72);
			sketchEllipArc.MinorAxis = sketchEllipArc.MinorAxis.normal() * *(double*)((byte*)c + 80);
		}
	}

	/// <summary>
	/// The first derivative of the spline's curve object at the parameter.
	/// </summary>
	internal static unsafe void GetSplineDerivative(DcmSpline* c, AcGeVector2d* result, double param)
	{
		CurveEvalDerivative((AcGeCurve2d*)((byte*)c + 20), result, param);
	}

	/// <summary>
	/// The solver moved control point i, so the spline is flagged for write-back.
	/// </summary>
	internal static unsafe void UpdateSpline(DcmSpline* c, uint i)
	{
		*(sbyte*)((byte*)c + 16) = 1;
	}

	/// <summary>
	/// The help parameter kept for the dimension at +72; the geometry is not needed to find it.
	/// </summary>
	internal static unsafe double GetDimensionHelpParameter(DcmDimension* c, DcmGeometry* geom)
	{
		return *(double*)((byte*)c + 72);
	}

	internal static unsafe void SetDimensionHelpParameter(DcmDimension* c, DcmGeometry* geom, double t)
	{
		*(double*)((byte*)c + 72) = t;
	}

	/// <summary>
	/// Reports the first dimension whose solver status maps to an error; no error when every
	/// dimension is solved.
	/// </summary>
	internal static unsafe void GetSolveError(SolveSet* self, SketchSolveErr* error)
	{
		error->ErrorCode = SketchSolveErrCode.seNone;
		int count = *(int*)((byte*)self + 20);
		for (int i = 0; i < count; i++)
		{
			DcmDimension* dim = (DcmDimension*)((int*)(*(int*)((byte*)self + 16)))[i];
			d_node* node = GetDimensionNode(dim);
			if (node != null)
			{
				SketchSolveErrCode code = StatusToErrorCode(self, (int)NodeStatus(*self, node));
				if (code != SketchSolveErrCode.seNone)
				{
					error->ErrorCode = code;
					return;
				}
			}
		}
	}
}
