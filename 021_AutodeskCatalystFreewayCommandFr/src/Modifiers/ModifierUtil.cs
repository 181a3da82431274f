/*
 * Static helpers for modifiers that snap a pick to curves and draw those curves as dashed
 * overlays. GetClosestBoundedPoint projects a ray onto a curve and clamps the result to the
 * curve's ends. The drag overload of GetClosestCurve casts that ray from the mouse and keeps the
 * curve whose bounded point lands nearest on screen. The other overload compares plain 3D
 * distances and breaks ties by a preferred curve or by start point. AddCurveInstances replaces the
 * overlay group a modifier component keeps under a fixed key with a new group of temporary,
 * non-selectable dashed instances.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Color = System.Drawing.Color;
using Point2d = Autodesk.Catalyst.Components.Core.Math.Point2d;
using Point3f = Autodesk.Catalyst.Components.Core.Math.Point3f;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    class ModifierUtil
    {
        /// <summary>
        /// Key under which AddCurveInstances stores its overlay group on the modifier component, so
        /// the next call can find and remove the previous group.
        /// </summary>
        private const string CurveGroupNodeId = "CurveGroupNode";
        private const byte HitNone = 117;
        private const byte DepthLayerOnTop = 64;
        /// <summary>
        /// The client the command framework sets its node attributes as.
        /// </summary>
        public const byte COMMAND_CLIENT_ID = 66;
        /// <summary>
        /// The key under which a handle keeps its node on the curve for updates.
        /// </summary>
        public const string pointOnCurveKey = "PointOnCurve";

        /// <summary>
        /// Leaves in ptOnCurve the point of inputCurve nearest the ray, clamped to the curve's
        /// start or end when its parameter falls outside the curve's interval. NURBS curves go
        /// through FICurveUtil with a line built from the ray's point and direction; other curves
        /// use the ray's own closest-point query.
        /// </summary>
        public static void GetClosestBoundedPoint(Curve3d inputCurve, Ray3d inputRay, ref Point3d ptOnCurve)
        {
            if (inputCurve is NurbCurve3d)
            {
                var line3D = new Line3d(inputRay.pointOnLine, inputRay.direction);
                FICurveUtil.ClosestPointTo(line3D, inputCurve, ref ptOnCurve, Tol.defaultTol.equalPoint);
            }
            else
            {
                inputRay.closestPointTo(inputCurve, ref ptOnCurve);
            }

            double curveParam = inputCurve.paramOf(ptOnCurve);
            Interval curveDomain = inputCurve.interval;
            // Elliptical arc parameters can wrap past 2π. A parameter below the lower bound is
            // shifted up one turn, and so is one at or above the upper bound of an interval whose
            // normalized lower exceeds its normalized upper. Example: with interval 1.0 to 3.0,
            // parameter 0.5 becomes 0.5 + 2π ≈ 6.78, which is above 3.0, so the end point is
            // chosen below.
            if ((inputCurve is EllipArc3d))
            {
                if (curveDomain.lower > curveParam || (curveParam >= curveDomain.upper &&
                    Interval.adjustPeriod2PI(curveDomain.lower) > Interval.adjustPeriod2PI(curveDomain.upper)))
                {
                    curveParam += 2 * System.Math.PI;
                }
            }

            // Past the upper bound the end point replaces the result, and at or below the lower
            // bound the start point does; inside the interval the projected point is kept.
            if (curveParam > curveDomain.upper)
            {
                inputCurve.hasEndPoint(ref ptOnCurve);
            }
            else if (curveParam <= curveDomain.lower)
            {
                inputCurve.hasStartPoint(ref ptOnCurve);
            }
        }

        /// <summary>
        /// Picks among inputCurves the one whose bounded closest point to the mouse ray appears
        /// nearest the cursor in device coordinates, and writes that curve and point to the ref
        /// arguments. With an empty list both refs keep what the caller passed in; on a tie the
        /// earlier curve wins because the comparison is strict.
        /// </summary>
        public static void GetClosestCurve(DragEventContext context, ModelDocument activeDocument, List<Curve3d> inputCurves, ref Curve3d closestCurve, ref Point3d closestPoint)
        {
            var closestDistance = 1E+09;
            foreach (var inputCurve in inputCurves)
            {
                var mws = activeDocument.DefaultModelWindow;
                var hitDevice = new Point2d(context.MouseEventContext.MouseEventArgs.Location);
                // The ray is rebuilt from the same mouse location on every pass, so each curve is
                // tested against an identical pick ray.
                var ray = mws.GetRayFromDevice(hitDevice, 0);

                // Find closest point to inference curve & get distance
                var inferencePt = new Point3d();
                // for NURBS
                if (inputCurve is NurbCurve3d)
                {
                    var line3D = new Line3d(ray.pointOnLine, ray.direction);
                    FICurveUtil.ClosestPointTo(line3D, inputCurve, ref inferencePt, Tol.defaultTol.equalPoint);
                }
                else
                {
                    ray.closestPointTo(inputCurve, ref inferencePt);
                }

                // need to figure out the endpoints for open ellipses & arcs
                GetClosestBoundedPoint(inputCurve, ray, ref inferencePt);

                // Distance is measured after projecting back to the device, so the choice follows
                // what the user sees rather than 3D depth.
                var screenPt = activeDocument.DefaultModelWindow.WorldToDevice(inferencePt);
                var distance = screenPt.distanceTo(hitDevice);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestCurve = inputCurve;
                    closestPoint = inferencePt;
                }
            }
        }

        /// <summary>
        /// Returns the curve nearest inputPoint in 3D, or null for an empty list. When several
        /// curves lie within tolerance of the minimum distance, preferredCurve is returned if it is
        /// among them; without a preferred curve, a tied curve that starts at inputPoint is chosen.
        /// Otherwise the first curve found at the minimum is returned.
        /// </summary>
        public static Curve3d GetClosestCurve(List<Curve3d> curves, Point3d inputPoint, Curve3d preferredCurve)
        {
            Curve3d closestCurve = null;
            double closestDistance = 1E+20;
            var closestCurveDictionary = new Dictionary<Curve3d, double>();

            foreach (var curve in curves)
            {
                var minDistance = curve.distanceTo(inputPoint);
                // Each curve is a dictionary key, so the same curve instance appearing twice in
                // the list makes Add throw.
                closestCurveDictionary.Add(curve, minDistance);
                if (minDistance < closestDistance)
                {
                    closestDistance = minDistance;
                    closestCurve = curve;
                }
            }

            var sharedCurves = new List<Curve3d>();

            foreach (var curve in closestCurveDictionary.Keys)
            {
                // Collects every curve whose distance is within equalPoint of the minimum, such as
                // two segments meeting at inputPoint.
                if (System.Math.Abs(closestDistance - closestCurveDictionary[curve]) <
                    Tol.defaultTol.equalPoint)
                {
                    sharedCurves.Add(curve);
                }
            }

            if (sharedCurves.Count > 1)
            {
                // If preferredCurve is not among the tied curves, no start-point test is made and
                // the method returns the plain nearest curve.
                if (preferredCurve != null)
                {
                    foreach (var c in sharedCurves)
                    {
                        if (c == preferredCurve)
                        {
                            return c;
                        }
                    }
                }
                else
                {
                    foreach (var c in sharedCurves)
                    {
                        var domain = c.interval;
                        var range = domain.upper - domain.lower;
                        // value is how far inputPoint's parameter sits from the interval's start,
                        // and percentage below divides it by the interval length. Example: for
                        // interval 0 to 10, parameter 0 gives 0, so the curve starts at inputPoint
                        // and is returned; parameter 5 gives 0.5, so the curve is passed over.
                        var value = System.Math.Abs(c.paramOf(inputPoint) - domain.lower);

                        // special case for closed circles
                        if (c is CircArc3d && System.Math.Abs(value - (System.Math.PI * 2)) < Tol.defaultTol.equalPoint)
                        {
                            // A full circle can report 2π at its start point, which is treated as
                            // 0 so that point still counts as the start.
                            value = 0;
                        }

                        var percentage = System.Math.Abs(value / range);

                        // Curves whose interval is not longer than epsilon are skipped, so the
                        // percentage never comes from a near-zero length.
                        if (range.CompareTo(Tol.defaultTol.epsilon) == 1 && percentage.CompareTo(Tol.defaultTol.equalPoint) == -1)
                        {
                            return c;
                        }
                    }
                }
            }

            return closestCurve;
        }

        /// <summary>
        /// Rebuilds the dashed overlay for inputCurves under topNode and records the new group on
        /// fwModifierComp. Line segments, circular arcs, elliptical arcs and NURBS curves each get
        /// one instance with the given weight and colour, no selectability and the same depth
        /// layer; other entity types are skipped. topNode is used without a check when the new
        /// group is created, so it must not be null.
        /// </summary>
        public static void AddCurveInstances(List<Curve3d> inputCurves, FreewayModifierComponent fwModifierComp, float lineWeight, Color color, Group topNode)
        {
            Group group = fwModifierComp.GetNodeForUpdate(CurveGroupNodeId) as Group;

            // Removes the group left by the previous call so overlays do not pile up across calls.
            if (group != null && topNode != null && topNode.ContainsNode(group))
            {
                topNode.RemoveNode(group);
            }

            var drawGroup = new Autodesk.Catalyst.Components.Display.Scene.Group(topNode._StorageProvider);

            foreach (var curve3d in inputCurves)
            {
                if (curve3d.EntityType == Entity3dType.LINESEG3D)
                {
                    var lineSeg = curve3d as LineSeg3d;
                    Point3d startPt = new Point3d();
                    lineSeg.hasStartPoint(ref startPt);
                    Point3d endPt = new Point3d();
                    lineSeg.hasEndPoint(ref endPt);

                    var beamLineGeo = new Lines(topNode._StorageProvider, LineFormat.Segment);
                    // Two vertices as six floats, joined by one segment through indices 0 and 1.
                    var positions = new[] { (float)startPt.x, (float)startPt.y, (float)startPt.z,
                        (float)endPt.x, (float)endPt.y, (float)endPt.z};
                    var indices = new int[] { 0, 1 };
                    beamLineGeo.Positions = positions;
                    beamLineGeo.Indices = indices;
                    beamLineGeo.PrimitiveCount = 1;
                    var lineInstance = new Instance(beamLineGeo);

                    lineInstance.Attributes.SetSelectability(false, HitNone);
                    lineInstance.UserData = fwModifierComp;

                    var dashedGreaterThan = new LineAppearance(topNode._StorageProvider);
                    dashedGreaterThan.Style = LineAppearance.LineStyle.Dashed;
                    dashedGreaterThan.Weight = lineWeight;
                    dashedGreaterThan.Color = color;
                    var dashedGreaterThanAttribute = new LineAppearanceAttribute(dashedGreaterThan);

                    lineInstance.Attributes.Add(dashedGreaterThanAttribute);
                    lineInstance.Attributes.SetDepthLayer(255, DepthLayerOnTop);

                    drawGroup.AddNode(lineInstance);
                }
                else if (curve3d.EntityType == Entity3dType.CIRCARC3D)
                {
                    var circArc = curve3d as CircArc3d;

                    var circleGeo = Geometry.CreateCircle(topNode._StorageProvider, circArc.center, circArc.normal, circArc.refVec,
                        circArc.radius, 300, circArc.startAng, circArc.endAng);

                    var inst = new Instance(circleGeo);

                    inst.Attributes.SetSelectability(false, HitNone);
                    inst.UserData = fwModifierComp;

                    var dashedGreaterThan = new LineAppearance(topNode._StorageProvider);
                    dashedGreaterThan.Style = LineAppearance.LineStyle.Dashed;
                    dashedGreaterThan.Weight = lineWeight;
                    dashedGreaterThan.Color = color;
                    var dashedGreaterThanAttribute = new LineAppearanceAttribute(dashedGreaterThan);

                    inst.Attributes.Add(dashedGreaterThanAttribute);
                    inst.Attributes.SetDepthLayer(255, DepthLayerOnTop);
                    drawGroup.AddNode(inst);
                }
                else if (curve3d.EntityType == Entity3dType.ELLIPARC3D)
                {
                    var elliptArc = curve3d as EllipArc3d;

                    var elipsGeo = Geometry.CreateEllipArc(topNode._StorageProvider, elliptArc.center, elliptArc.majorAxis,
                        elliptArc.minorAxis, elliptArc.startAngParam, elliptArc.endAngParam, 300);

                    var elipsInst = new Instance(elipsGeo);

                    elipsInst.Attributes.SetSelectability(false, HitNone);
                    elipsInst.UserData = fwModifierComp;

                    var dashedGreaterThan = new LineAppearance(topNode._StorageProvider);
                    dashedGreaterThan.Style = LineAppearance.LineStyle.Dashed;
                    dashedGreaterThan.Weight = lineWeight;
                    dashedGreaterThan.Color = color;
                    var dashedGreaterThanAttribute = new LineAppearanceAttribute(dashedGreaterThan);

                    elipsInst.Attributes.Add(dashedGreaterThanAttribute);
                    elipsInst.Attributes.SetDepthLayer(255, DepthLayerOnTop);
                    drawGroup.AddNode(elipsInst);
                }
                else if (curve3d.EntityType == Entity3dType.NURB3D)
                {
                    // NURBS curves are turned into a point list by a tessellator built on the
                    // modifier's document.
                    var tesselator = new CurveTesselator(fwModifierComp.Modifier.Document as ModelDocument);
                    var mPts = tesselator.Tesselate(curve3d);

                    if (mPts == null || mPts.Count < 1)
                    {
                        return;
                    }

                    // Points are packed as x, y, z triples with one index per point. Example: 5
                    // points give 15 floats, indices 0 to 4 and a primitive count of 4.
                    var positions = new float[mPts.Count * 3];
                    var indices = new int[mPts.Count];
                    var i = 0;
                    for (var j = 0; j < mPts.Count; j++)
                    {
                        Point3f mPt = mPts[j];
                        positions[i++] = mPt.x;
                        positions[i++] = mPt.y;
                        positions[i++] = mPt.z;

                        indices[j] = j;
                    }

                    var nurbsCurveGeo = new Lines(topNode._StorageProvider, LineFormat.Segment);
                    nurbsCurveGeo.Positions = positions;
                    nurbsCurveGeo.Indices = indices;
                    nurbsCurveGeo.PrimitiveCount = mPts.Count - 1;
                    var nurbsCurveInst = new Instance(nurbsCurveGeo);

                    nurbsCurveInst.Attributes.SetSelectability(false, HitNone);
                    nurbsCurveInst.UserData = fwModifierComp;

                    var dashedGreaterThan = new LineAppearance(topNode._StorageProvider);
                    dashedGreaterThan.Style = LineAppearance.LineStyle.Dashed;
                    dashedGreaterThan.Weight = lineWeight;
                    dashedGreaterThan.Color = color;
                    var dashedGreaterThanAttribute = new LineAppearanceAttribute(dashedGreaterThan);

                    nurbsCurveInst.Attributes.Add(dashedGreaterThanAttribute);
                    nurbsCurveInst.Attributes.SetDepthLayer(255, DepthLayerOnTop);
                    drawGroup.AddNode(nurbsCurveInst);
                }
            }
            // The group is marked temporary, attached to topNode and stored under CurveGroupNodeId
            // so the next call can remove it.
            drawGroup.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, HitNone);
            topNode.AddNode(drawGroup);
            fwModifierComp.AddNodeForUpdate(CurveGroupNodeId, drawGroup);
        }
    }
}
