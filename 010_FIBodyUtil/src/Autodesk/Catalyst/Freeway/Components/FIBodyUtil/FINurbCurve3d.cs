/*
 * Fits a 3D NURBS curve through a list of points with given start and end tangents. CreateFitCurve
 * rejects a null or one-point list, then calls GetFitDefinitionData. That method copies the points
 * and tangents into native arrays, runs the native fit, and reads back the degree, the rational
 * and closed flags, the knots, the control points and the weights. It then deletes the native
 * curve and frees the arrays. ReadDoubles copies a native double array into a managed list.
 * CreateFitCurve builds the managed NurbCurve3d from these values, or returns null when the fit
 * produced no control points.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.Components.FIBodyUtil
{
    public partial class FINurbCurve3d
    {
        /// <summary>
        /// Create an 3d fit curve
        /// </summary>
        /// <param name="fitPnts"> All the Interpolation Points </param>
        /// <param name="startTangent"> The tangent value in start Point </param>
        /// <param name="endTangent"> The tangent value in end point </param>
        /// <returns> A Nurb curve in 3d </returns>
        public static Autodesk.Catalyst.Components.Core.Math.NurbCurve3d
            CreateFitCurve(List<Autodesk.Catalyst.Components.Core.Math.Point3d> fitPnts,
            Autodesk.Catalyst.Components.Core.Math.Vector3d startTangent,
            Autodesk.Catalyst.Components.Core.Math.Vector3d endTangent)
        {
            // At least two fit points are needed, so a Count of 0 or 1 returns null before any
            // native call; a Count of 2 goes on to the fit.
            if (null == fitPnts || fitPnts.Count <= 1)
            { return null; }

            // These are placeholders that GetFitDefinitionData overwrites when the fit succeeds;
            // on failure they are never read.
            int degree = 1;
            bool rational = false;
            bool isClosed = false;
            List<double> knots = null;
            List<Autodesk.Catalyst.Components.Core.Math.Point3d> controlPoints = null;
            List<double> weights = null;

            if (GetFitDefinitionData(fitPnts, startTangent, endTangent,
                ref degree, ref rational, ref isClosed, ref knots, ref controlPoints, ref weights))
            {
                Autodesk.Catalyst.Components.Core.Math.KnotVector newKnots = new Autodesk.Catalyst.Components.Core.Math.KnotVector(knots);
                return new Autodesk.Catalyst.Components.Core.Math.NurbCurve3d(degree, newKnots, controlPoints, weights, isClosed);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fit a native curve through the points with the given end tangents, and read back its
        /// definition. The native arrays keep their buffers in 32-bit fields, so they are allocated
        /// with the native allocator.
        /// </summary>
        /// <returns>False when the fit gives no control points; the values are then left as they were</returns>
        private static unsafe bool GetFitDefinitionData(List<Autodesk.Catalyst.Components.Core.Math.Point3d> fitPnts,
            Autodesk.Catalyst.Components.Core.Math.Vector3d startTangent,
            Autodesk.Catalyst.Components.Core.Math.Vector3d endTangent,
            ref int degree, ref bool rational, ref bool isClosed, ref List<double> knots,
            ref List<Autodesk.Catalyst.Components.Core.Math.Point3d> controlPoints, ref List<double> weights)
        {
            Point3dVector* fitArray = (Point3dVector*)Module1.AllocateAsmBuffer(16u);
            // The array is initialised with the number of fit points, and the points are then
            // appended in list order.
            Module1.InitPoint3dVector(fitArray, fitPnts.Count, 8);
            AcGePoint3d* point = (AcGePoint3d*)Module1.AllocateAsmBuffer(24u);
            // One scratch point is reused: each fit point is written into it and then appended.
            foreach (Autodesk.Catalyst.Components.Core.Math.Point3d fitPnt in fitPnts)
            {
                point->x = fitPnt.x;
                point->y = fitPnt.y;
                point->z = fitPnt.z;
                Module1.AppendPoint3d(fitArray, point);
            }
            // Slot 0 holds the start tangent and slot 1 the end tangent, and the fit call receives
            // them as two separate pointers.
            AcGeVector3d* tangents = (AcGeVector3d*)Module1.AllocateAsmBuffer(48u);
            tangents[0].x = startTangent.x;
            tangents[0].y = startTangent.y;
            tangents[0].z = startTangent.z;
            tangents[1].x = endTangent.x;
            tangents[1].y = endTangent.y;
            tangents[1].z = endTangent.z;
            AcGeNurbCurve3d* curve = Module1.acge_fit_nurb_curve_(fitArray, tangents, tangents + 1);

            // The three slots receive the degree as an int in slot 0 and the rational and closed
            // flags as bools in slots 1 and 2.
            int* values = (int*)Module1.AllocateAsmBuffer(12u);
            DoubleVector* nativeKnots = (DoubleVector*)Module1.AllocateAsmBuffer(16u);
            Point3dVector* nativeControlPoints = (Point3dVector*)Module1.AllocateAsmBuffer(16u);
            DoubleVector* nativeWeights = (DoubleVector*)Module1.AllocateAsmBuffer(16u);
            // The output arrays start with length zero, so their final lengths are exactly what
            // the definition call fills in.
            Module1.InitDoubleVector(nativeKnots, 0, 8);
            Module1.InitPoint3dVector(nativeControlPoints, 0, 8);
            Module1.InitDoubleVector(nativeWeights, 0, 8);
            Module1.acge_nurb_definition_(curve, values, (bool*)(values + 1), (bool*)(values + 2), nativeKnots, nativeControlPoints, nativeWeights);
            // The native curve is deleted as soon as its definition has been read; everything
            // after this point uses only the output arrays.
            Module1.DeleteCurve((AcGeCurve3d*)curve, 1u);

            // The logical length of a native array is at offset 8 and its buffer at offset 0.
            int controlPointCount = *(int*)((byte*)nativeControlPoints + 8);
            // Zero control points marks a failed fit: the ref outputs are then left untouched and
            // CreateFitCurve returns null.
            bool fitted = controlPointCount > 0;
            if (fitted)
            {
                degree = values[0];
                rational = *(bool*)(values + 1);
                isClosed = *(bool*)(values + 2);
                knots = ReadDoubles(nativeKnots);
                weights = ReadDoubles(nativeWeights);
                controlPoints = new List<Autodesk.Catalyst.Components.Core.Math.Point3d>(controlPointCount);
                // Each control point's x, y and z are copied in native order, so the managed list
                // has controlPointCount entries.
                AcGePoint3d* data = (AcGePoint3d*)(*(int*)nativeControlPoints);
                for (int i = 0; i < controlPointCount; i++)
                {
                    controlPoints.Add(new Autodesk.Catalyst.Components.Core.Math.Point3d(data[i].x, data[i].y, data[i].z));
                }
            }
            // These frees run whether or not the fit succeeded, and only after every read, because
            // the managed lists hold copies of the data.
            Module1.FreePoint3dVector(fitArray);
            Module1.FreeDoubleVector(nativeKnots);
            Module1.FreePoint3dVector(nativeControlPoints);
            Module1.FreeDoubleVector(nativeWeights);
            return fitted;
        }

        private static unsafe List<double> ReadDoubles(DoubleVector* array)
        {
            // Each double array uses the same layout as the control point array, so a count of 7
            // gives a list of 7 doubles in native order.
            int count = *(int*)((byte*)array + 8);
            double* data = (double*)(*(int*)array);
            List<double> result = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                result.Add(data[i]);
            }
            return result;
        }
    }
}
