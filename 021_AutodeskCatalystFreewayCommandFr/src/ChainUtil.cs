namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    using System;

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
    using Autodesk.Catalyst.Freeway.Components.FITag;
    using Autodesk.Catalyst.Freeway.Components.FIUtility;
    using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;

    /// <summary>
    /// Class containing common utility functions dealing with Chains and Curves.
    /// </summary>
    public class ChainUtil
    {
        /// <summary>
        /// This function recursively gets all the curves connected at a sketch point
        /// </summary>
        /// <param name="point">the point to find the curve connected to</param>
        /// <param name="allCurves">All the curves found so far</param>
        public static void GetConnectedCurvesAtSketchPoint(SketchPoint point, System.Collections.Generic.List<SketchCurve> allCurves)
        {
            if (point == null)
            {
                return;
            }

            // Stops at branch points: a point shared by more than two curves is not walked
            // through, so only simple runs of curves are gathered. Curves already added before
            // reaching such a point stay in the list.
            if (point.CurveUses.Count > 2) 
            {             
                return;
            }

            foreach (SketchCurve crv in point.CurveUses)
            {
                // The Contains check is what ends the recursion on a closed loop. Without it, two
                // curves sharing both end points would call each other forever.
                if (!allCurves.Contains(crv))
                {
                    allCurves.Add(crv);
                    // Both ends are followed because the order of the curve's points does not tell
                    // which end the walk arrived from. The end already visited finds only curves
                    // that are already listed and returns.
                    GetConnectedCurvesAtSketchPoint(crv.StartPoint, allCurves);
                    GetConnectedCurvesAtSketchPoint(crv.EndPoint, allCurves);                 
                }
            }
        }

        /// <summary>
        /// This method takes in a sketch curve and returns a Curve3d after incorporating the sketch transform
        /// </summary>
        /// <param name="inputParentCurve">The sketch curve for which to get the transformed Curve3d</param>
        /// <returns>Returns the transformed freeway curve</returns>
        public static Curve3d GetSketchOutPutCurve(PathedObject inputParentCurve)
        {
            // Stays null when the picked object is not a sketch curve or is a sketch curve of some
            // other kind, so callers get null rather than an exception.
            Curve3d freewayCurve = null;

            SketchCurve inputCurve = inputParentCurve.Object as SketchCurve;

            if (inputCurve != null)
            {
                // Sketch geometry is stored in sketch space, and every branch below maps it
                // through this transform so the result is in model space.
                Matrix3d transform = inputCurve.Sketch.Transform;

                SketchLine line = inputCurve as SketchLine;
                SketchCircArc arc = inputCurve as SketchCircArc;
                SketchEllipArc ellipArc = inputCurve as SketchEllipArc;
                SketchSpline spline = inputCurve as SketchSpline;

                if (line != null)
                {
                    // A line is rebuilt from its two sketch points rather than read from Curve3d,
                    // so its orientation always runs from StartPoint to EndPoint.
                    Point3d startPoint = inputCurve.StartPoint.Position;
                    Point3d endPoint = inputCurve.EndPoint.Position;

                    LineSeg3d temp = new LineSeg3d(startPoint, endPoint);
                    temp = temp.transformBy(transform) as LineSeg3d;

                    freewayCurve = temp;
                }
                else if (arc != null)
                {
                    CircArc3d temp = arc.Curve3d as CircArc3d;

                    temp = temp.transformBy(transform) as CircArc3d;

                    freewayCurve = temp;
                }
                else if (ellipArc != null)
                {
                    EllipArc3d temp = ellipArc.Curve3d as EllipArc3d;

                    temp = temp.transformBy(transform) as EllipArc3d;

                    freewayCurve = temp;
                }
                else if (spline != null)
                {
                    NurbCurve3d temp = spline.Curve3d as NurbCurve3d;

                    temp = temp.transformBy(transform) as NurbCurve3d;

                    freewayCurve = temp;
                }
            }

            return freewayCurve;
        }

        // This function gets the connected curves in a PathedObjectChain 
        // for a PathedTrack that is sent in.
        /// <summary>
        /// This function gets the connected curves in a PathedObjectChain for a PathedTrack that is sent in. 
        /// </summary>
        /// <param name="pObj">The pickTrack to expand to get back the chain</param>
        /// <param name="newPickChain">The output chain</param>
        public static void GetChain(PathedObject pObj, ref PathedObjectChain newPickChain)
        {
            // Only sketch curves can be chained; any other pick leaves the chain untouched.
            SketchCurve selectedCurve = pObj.Object as SketchCurve;

            if (selectedCurve == null)
            {
                return;
            }

            System.Collections.Generic.List<SketchCurve> connectedSketchCurves = new System.Collections.Generic.List<SketchCurve>();

            GetConnectedSketchCurves(selectedCurve, ref connectedSketchCurves);

            foreach (SketchCurve currentSketchCurve in connectedSketchCurves)
            {
                // The picked curve keeps the caller's own path object. Every other curve gets a
                // copy of that path with its last entry swapped for the neighbour, so all tracks
                // share the same parent path.
                PathedObject pathedSketchCurve = pObj;
                if (currentSketchCurve != selectedCurve)
                {
                    pathedSketchCurve = new PathedObject(pObj);
                    pathedSketchCurve.Pop();
                    pathedSketchCurve.Push(currentSketchCurve);
                }

                // Now we call this function to get the Curve3d - this has the sketch 
                // transform incorporated in the conversion now.
                Curve3d freewayCurve = GetSketchOutPutCurve(pathedSketchCurve);

                bool addCurveFirst = false;
                bool curveNeedsReverse = false;
                // The first curve goes in as it is. Later curves are compared with the chain's
                // current end points, which moves as tracks are added.
                if (newPickChain.TrackCount() > 0)
                {
                    // The orientation test uses a fresh, unreversed copy of the curve, so the
                    // answer depends only on the sketch orientation. When no chain end matches,
                    // the flag keeps its initial value and the curve is not reversed.
                    curveNeedsReverse = FindAttachCurveAtStartOrEndOfChain(GetSketchOutPutCurve(pathedSketchCurve), newPickChain, ref addCurveFirst);
                }

                if (curveNeedsReverse)
                {
                    // Reversal makes each curve start where the previous one ended, so the chain
                    // runs in one direction throughout.
                    freewayCurve = FICurveUtil.GetReversedCurve(freewayCurve);
                }

                PathedTrack pcourse = new PathedTrack(pathedSketchCurve, freewayCurve);

                newPickChain.AddTrack(pcourse, addCurveFirst);
            }
        }

        /// <summary>
        /// Gets the connected curves in a PathedObjectChain for a PathedTrack that is sent in. 
        /// </summary>
        /// <param name="pObj">The pickTrack to expand to get back the chain</param>
        /// <param name="collectedSketchCurves">all the curves between both sketch faces</param>
        /// <param name="chainedCurves">all the connected rails besides trim curve</param>
        public static void GetConnectedSketchCurves(PathedObject pObj, ref System.Collections.Generic.List<PathedObject> collectedSketchCurves, ref System.Collections.Generic.List<Curve3d> chainedCurves)
        {
            // The trimming curve itself is not added to collectedSketchCurves; only its neighbours
            // are, each with its own path object.
            SketchCurve trimmingCurve = pObj.Object as SketchCurve;

            if (trimmingCurve == null)
            {
                return;
            }

            // Search the connected curves at the trimming curve's both ends.
            System.Collections.Generic.List<SketchCurve> connectedSketchCurves = new System.Collections.Generic.List<SketchCurve>();
            GetConnectedSketchCurves(trimmingCurve, ref connectedSketchCurves); //first a recursive call get all the connected curves

            // Now wrap each connected sketch curve in a pathedtrack so that we can make a chain out of them.
            PathedObjectChain pathedCourses = new PathedObjectChain();
            foreach (SketchCurve currentSketchCurve in connectedSketchCurves)
            {
                PathedObject pathedSketchCurve = pObj;
                if (currentSketchCurve != trimmingCurve)
                {
                    pathedSketchCurve = new PathedObject(pObj);
                    pathedSketchCurve.Pop();
                    pathedSketchCurve.Push(currentSketchCurve);
                    collectedSketchCurves.Add(pathedSketchCurve);
                }

                // Now we call this function to get the Curve3d - this has the sketch 
                // transform incorporated in the conversion now.
                Curve3d freewayCurve = GetSketchOutPutCurve(pathedSketchCurve);

                // Unlike GetChain, this starts the flag as true. A curve that touches neither end
                // of the chain is passed to AddTrack with true.
                bool addCurveFirst = true;
                bool curveNeedsReverse = false;
                if (pathedCourses.TrackCount() > 0)
                {
                    curveNeedsReverse = FindAttachCurveAtStartOrEndOfChain(GetSketchOutPutCurve(pathedSketchCurve), pathedCourses, ref addCurveFirst);
                }

                if (curveNeedsReverse)
                {
                    freewayCurve = FICurveUtil.GetReversedCurve(freewayCurve);
                }

                PathedTrack pCourse = new PathedTrack(pathedSketchCurve, freewayCurve);

                pathedCourses.AddTrack(pCourse, addCurveFirst);
            }

            // The caller's list is replaced, not extended, so anything it held before is
            // discarded.
            chainedCurves = pathedCourses.GetOutputCurves();
        }

        // This function gets the curves connected at a sketch point
        /// <summary>
        /// This function gets the curves connected at a sketch point
        /// </summary>
        /// <param name="selectedCurve">the curve to find the curves connected to</param>
        /// <param name="connectedSketchCurves">All the curves found so far</param>
        public static void GetConnectedSketchCurves(SketchCurve selectedCurve, ref System.Collections.Generic.List<SketchCurve> connectedSketchCurves)
        {
            if (selectedCurve == null)
            {
                return;
            }

            // A closed curve has no free ends to follow, so it is returned on its own even if
            // other curves touch it.
            if (selectedCurve.Curve3d.isClosed())
            {
                connectedSketchCurves.Add(selectedCurve);
                return;
            }

            SketchPoint tempStartPt = selectedCurve.StartPoint;
            SketchPoint tempEndPt = selectedCurve.EndPoint;

            System.Collections.Generic.List<SketchCurve> connectedSketchCurvesFromEndPoint = new System.Collections.Generic.List<SketchCurve>();
            // The seed is listed before walking so the walk from this end cannot come back through
            // the seed and cross into the other side.
            connectedSketchCurvesFromEndPoint.Add(selectedCurve);
            GetConnectedCurvesAtSketchPoint(tempEndPt, connectedSketchCurvesFromEndPoint);

            System.Collections.Generic.List<SketchCurve> connectedSketchCurvesFromStartPoint = new System.Collections.Generic.List<SketchCurve>();
            connectedSketchCurvesFromStartPoint.Add(selectedCurve);
            GetConnectedCurvesAtSketchPoint(tempStartPt, connectedSketchCurvesFromStartPoint);

            // The curves found from the start side are added before those from the end side. A
            // curve reached from both sides is listed only once, because of the Contains check.
            foreach (SketchCurve crv in connectedSketchCurvesFromStartPoint)
            {
                if (!connectedSketchCurves.Contains(crv))
                {
                    connectedSketchCurves.Add(crv);
                }
            }

            foreach (SketchCurve crv in connectedSketchCurvesFromEndPoint)
            {
                if (!connectedSketchCurves.Contains(crv))
                {
                    connectedSketchCurves.Add(crv);
                }
            }
        }

        /// <summary>
        /// function to find the curve that is connected to the chain created between the start and end point of the collector curve
        /// </summary>
        /// <param name="newPickChain">the chian to check if it is connected to the collector</param>
        /// <param name="collectorStart">collector start point</param>
        /// <param name="collectorEnd">collector end point</param>
        /// <param name="addAtEnd">true if the curvee has to be added at end</param>
        /// <returns>returns true ir the curev is to be reversed</returns>
        public static Boolean FindAttachChainAtStartOrEndOfCollector(PathedObjectChain newPickChain, Point3d collectorStart, Point3d collectorEnd, ref bool addAtEnd)
        {
            // This funtion tells if we need to reverse the chain and also where to add the chain - at the beginning or at the end
            Boolean reverse = false;
            
            // Worked example with the collector running P to Q. If the chain starts at Q, it is
            // added at the end unreversed. If only its end lies at Q, it is reversed so that it
            // starts at Q.
            Point3d chainStart = newPickChain.ChainStartPoint;
            Point3d chainEnd = newPickChain.ChainEndPoint;

            // The collector's end is tested first. A chain touching both collector ends is
            // therefore always attached at the end.
            if (chainStart.distanceTo(collectorEnd) < Tol.defaultTol.equalPoint || chainEnd.distanceTo(collectorEnd) < Tol.defaultTol.equalPoint)
            {
                addAtEnd = true;
                // When both chain ends lie on the collector end, as with a closed chain, no
                // reversal is asked for.
                if (chainStart.distanceTo(collectorEnd) > Tol.defaultTol.equalPoint && chainEnd.distanceTo(collectorEnd) < Tol.defaultTol.equalPoint)
                { 
                    reverse = true;
                }
            }
            else if (chainStart.distanceTo(collectorStart) < Tol.defaultTol.equalPoint || chainEnd.distanceTo(collectorStart) < Tol.defaultTol.equalPoint)
            {
                // Attaching before the collector start requires the chain to end at that start
                // point. A chain that starts there is reversed.
                addAtEnd = false;
                if (chainStart.distanceTo(collectorStart) < Tol.defaultTol.equalPoint && chainEnd.distanceTo(collectorStart) > Tol.defaultTol.equalPoint)
                { 
                    reverse = true;
                }
            }

            // If neither collector end is within tolerance, addAtEnd keeps the caller's value and
            // false is returned.
            return reverse;
        }       

        // given a curve and a chain, find if this particular curve aligns with the ends of the chain - i.e. is attached to the chain
        // returns true if the curve needs to be reversed/flipped
        /// <summary>
        /// given a curve and a chain, find if this particular curve aligns with the ends of the chain - i.e. is attached to the chain
        /// </summary>
        /// <param name="curve">the curve to compare wuth the chain</param>
        /// <param name="newPickChain">the chian ot compare with</param>
        /// <param name="addAtEnd">true if the curve has to be added at ned</param>
        /// <returns>true if reverse needed</returns>
        public static Boolean FindAttachCurveAtStartOrEndOfChain(Curve3d curve, PathedObjectChain newPickChain, ref bool addAtEnd)
        {
            // This funtion tells if we need to reverse the chain and also where to add the chain - at the beginning or at the end
            Boolean reverse = false;
            // This uses a fixed distance instead of Tol.defaultTol, so it can disagree with the
            // other connectivity tests in this class.
            Double tolerance = 0.0001;
            
            Point3d rail1StartPoint;
            rail1StartPoint = new Point3d();

            Point3d rail1EndPoint;
            rail1EndPoint = new Point3d();

            curve.hasStartPoint(ref rail1StartPoint);

            curve.hasEndPoint(ref rail1EndPoint);

            // The chain's end is checked first. A curve that meets both chain ends, closing the
            // loop, is attached at the end.
            if (Math.Abs(rail1StartPoint.distanceTo(newPickChain.ChainEndPoint)) < tolerance || Math.Abs(rail1EndPoint.distanceTo(newPickChain.ChainEndPoint)) < tolerance)
            {
                addAtEnd = true;
                // The curve is reversed when only its end point meets the chain end, so that after
                // reversal it starts there.
                if (Math.Abs(rail1StartPoint.distanceTo(newPickChain.ChainEndPoint)) > tolerance && Math.Abs(rail1EndPoint.distanceTo(newPickChain.ChainEndPoint)) < tolerance)
                { 
                    reverse = true;
                }
            }

            else if (Math.Abs(rail1StartPoint.distanceTo(newPickChain.ChainStartPoint)) < tolerance || Math.Abs(rail1EndPoint.distanceTo(newPickChain.ChainStartPoint)) < tolerance)
            {
                addAtEnd = false;
                // The curve is reversed when only its start point meets the chain start, so that
                // after reversal it ends there. If neither end matches, addAtEnd is unchanged.
                if (Math.Abs(rail1StartPoint.distanceTo(newPickChain.ChainStartPoint)) < tolerance && Math.Abs(rail1EndPoint.distanceTo(newPickChain.ChainStartPoint)) > tolerance)
                { 
                    reverse = true;
                }
            }           
          
            return reverse;
        }

        // Given a list of curve3d's, it returns a new list by reversing the input list and flipping each curve3d
        /// <summary>
        /// Given a list of curve3d's, it returns a new list by reversing the input list and flipping each curve3d
        /// </summary>
        /// <param name="inputList">the input curves</param>
        /// <returns>the reversed curves</returns>
        public static System.Collections.Generic.List<Curve3d> GetReversedList(System.Collections.Generic.List<Curve3d> inputList)
        {
            System.Collections.Generic.List<Curve3d> output = new System.Collections.Generic.List<Curve3d>();

            // Both the list order and each curve are reversed, so the path is traversed backwards.
            // For example, [A, B, C] becomes [C', B', A'], where ' is a reversed copy. The input
            // list is left as it is.
            for (int i = inputList.Count - 1; i >= 0; i--)
            {
                Curve3d temp = inputList[i];
                output.Add(FICurveUtil.GetReversedCurve(temp));
            }

            return output;
        }

        /// <summary>
        /// Gets the tangent direction of the curve at its end point
        /// </summary>
        /// <param name="list1Curve">the curve to evaluate</param>
        /// <returns>the tangent at the end point</returns>
        public static Vector3d GetCurveTangentAtEndPoint(Curve3d list1Curve)
        {
            Vector3d tangent;
            tangent = new Vector3d();

            Point3d end;
            end = new Point3d();
            list1Curve.hasEndPoint(ref end);

            // Any other curve type returns the zero vector, and so does a spline whose derivative
            // is not found. Callers get no error in either case.
            if (list1Curve.EntityType == Entity3dType.kLineSeg3d)
            {
                LineSeg3d lineTemp = list1Curve as LineSeg3d;
                tangent = lineTemp.direction;
            }
            else if (list1Curve.EntityType == Entity3dType.kCircArc3d)
            {
                CircArc3d circArcTemp = list1Curve as CircArc3d;
                // For an arc, the tangent is taken as the arc normal crossed with the
                // center-to-end direction. For example, with center at the origin, normal +Z and the end at
                // (1,0,0): Z × X = (0,1,0).
                Vector3d tempRadius = end - circArcTemp.center;
                Vector3d radiusDir = tempRadius.normal();
                tangent = circArcTemp.normal.crossProduct(radiusDir);
            }
            else if (list1Curve.EntityType == Entity3dType.kEllipArc3d)
            {
                EllipArc3d tempEllip = list1Curve as EllipArc3d;
                Vector3d majorDir = tempEllip.majorAxisDir;
                // The ellipse normal is rebuilt from its two axes. The tangent is then taken
                // perpendicular to the center-to-end direction within that plane.
                Vector3d ellipNormal = majorDir.crossProduct(tempEllip.minorAxisDir);
                Vector3d radiusDir = (end - tempEllip.center).normal();
                tangent = ellipNormal.crossProduct(radiusDir);
            }
            else if (list1Curve.EntityType == Entity3dType.kNurbCurve3d)
            {
                System.Collections.Generic.List<double> derivative = new System.Collections.Generic.List<double>();
                // The derivative is evaluated at the upper end of the parameter interval, which is
                // the curve's end point. The first three values are read as x, y and z.
                bool found = FICurveUtil.GetSplineDerivative(list1Curve as NurbCurve3d, list1Curve.interval.upper, 1, derivative);
                if (found)
                {
                    tangent.set(derivative[0], derivative[1], derivative[2]);
                }
            }

            return tangent;
        }

        /// <summary>
        /// This finds the curve between two vaariable points : List 1 - Start ot Split and List 2 - split to end
        /// </summary>
        /// <param name="inputCurve">the sketch curve</param>
        /// <param name="inputPoint">The point to split the curve at</param>
        /// <param name="firstCurve">set to the fist of the two curves after the split</param>
        /// <param name="secondCurve">set to second of the two curves after split</param>
        public static void SplitCurveInTwo(Curve3d inputCurve, Point3d inputPoint, ref Curve3d firstCurve, ref Curve3d secondCurve)
        {
            Point3d start;
            start = new Point3d();
            inputCurve.hasStartPoint(ref start);

            Point3d end;
            end = new Point3d();
            inputCurve.hasEndPoint(ref end);

            // The split point is used as given. It is not projected onto the curve, so it should
            // already lie on it. For types not listed here, both outputs keep the values the
            // caller passed in.
            if (inputCurve.EntityType == Entity3dType.kLineSeg3d)
            {
                firstCurve = new LineSeg3d(start, inputPoint);
                secondCurve = new LineSeg3d(inputPoint, end);
            }
            else if (inputCurve.EntityType == Entity3dType.kCircArc3d)
            {
                CircArc3d circArcTemp = inputCurve as CircArc3d;
                Vector3d v1 = (start - circArcTemp.center).normal();

                Vector3d tempRadius = inputPoint - circArcTemp.center;
                Vector3d v2 = tempRadius.normal();

                Vector3d tempEndVec = (end - circArcTemp.center).normal();

                // Both angles are measured about the arc normal. The first piece sweeps from
                // the start direction to the split point; the second starts at the split direction and runs to
                // the old end.
                double angle1 = v1.angleTo(v2, circArcTemp.normal);
                double angle2 = v2.angleTo(tempEndVec, circArcTemp.normal);

                firstCurve = new CircArc3d(circArcTemp.center, circArcTemp.normal, v1, circArcTemp.radius, 0, angle1);
                secondCurve = new CircArc3d(circArcTemp.center, circArcTemp.normal, v2, circArcTemp.radius, 0, angle2);
            }
            else if (inputCurve.EntityType == Entity3dType.kEllipArc3d)
            {
                EllipArc3d tempEllip = inputCurve as EllipArc3d;

                // The ellipse is re-parameterised from the actual start, split and end points, so
                // each piece's angles come from its own end points.
                double angleToStart = EllipArc3d.decomposePointIntoAngParam(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, start);
                double angleToSplit = EllipArc3d.decomposePointIntoAngParam(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, inputPoint);

                firstCurve = new EllipArc3d(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, angleToStart, angleToSplit);

                angleToStart = EllipArc3d.decomposePointIntoAngParam(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, inputPoint);
                angleToSplit = EllipArc3d.decomposePointIntoAngParam(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, end);

                secondCurve = new EllipArc3d(tempEllip.center, tempEllip.majorAxis, tempEllip.minorAxis, angleToStart, angleToSplit);
            }
            else if (inputCurve.EntityType == Entity3dType.kNurbCurve3d)
            {
                // The split point is mapped to a parameter, and the spline is trimmed into two
                // parts over [lower, param] and [param, upper].
                double param = inputCurve.paramOf(inputPoint);
                firstCurve = FICurveUtil.GetTrimmedCurve(inputCurve as NurbCurve3d, inputCurve.interval.lower, param);
                secondCurve = FICurveUtil.GetTrimmedCurve(inputCurve as NurbCurve3d, param, inputCurve.interval.upper);
            }
        }

        // Given a list of curve3d's (a path selected by the user)
        // this function modifies it's structure to start a point 
        // selected by a user
        /// <summary>
        /// Given a list of curve3d's (a path selected by the user) this function modifies it's structure to start a point selected by a user
        /// </summary>
        /// <param name="inputPoint">the input point</param>
        /// <param name="curveContainingPoint">the curve about to contain the input point</param>
        /// <param name="pathCurves">the collection of curves to make the modification in</param>
        /// <param name="list1">the list of modified curves</param>
        public static void ModifyPathCurvesToStartAtPoint(Point3d inputPoint
                                                        , Curve3d curveContainingPoint
                                                        , System.Collections.Generic.List<Curve3d> pathCurves
                                                        , ref System.Collections.Generic.List<Curve3d> list1)
        {
            Boolean needToSplit = true;

            Point3d start;
            start = new Point3d();
            curveContainingPoint.hasStartPoint(ref start);

            Point3d end;
            end = new Point3d();
            curveContainingPoint.hasEndPoint(ref end);

            // if the input point is cloe to the end points of the curves - no need to slit the curve or re-arrange the path order
            if (inputPoint.distanceTo(start) < Tol.defaultTol.equalPoint || inputPoint.distanceTo(end) < Tol.defaultTol.equalPoint)
            {
                needToSplit = false;
            }

            if (needToSplit)
            {
                Curve3d list1StartCurve = null;
                Curve3d list1EndCurve = null;
                SplitCurveInTwo(curveContainingPoint, inputPoint, ref list1StartCurve, ref list1EndCurve);
                
                list1 = new System.Collections.Generic.List<Curve3d>();

                // Worked example: path [A, B, C, D] with the pick inside C gives [C2, D, A, B,
                // C1]. The second half of C leads, and the first half closes the loop. This
                // assumes the path is closed.
                int crvIndex = pathCurves.IndexOf(curveContainingPoint);

                list1.Add(list1EndCurve);

                // The inner bounds checks never fail under these loop limits. They change nothing.
                for (int i = crvIndex + 1; i < pathCurves.Count; i++)
                {
                    if (i < pathCurves.Count)
                    {
                        list1.Add(pathCurves[i]);
                    }
                }

                for (int i = 0; i < crvIndex; i++)
                {
                    if (i >= 0)
                    {
                        list1.Add(pathCurves[i]);
                    }
                }

                list1.Add(list1StartCurve);
            }
            else
            {
                list1 = new System.Collections.Generic.List<Curve3d>();
                int crvIndex = pathCurves.IndexOf(curveContainingPoint);

                // A pick at the curve's end means the path must run the other way to start there.
                // The reversed list is a new local one, so the caller's pathCurves is not changed.
                if (inputPoint.distanceTo(end) < Tol.defaultTol.equalPoint)
                {
                    // We need to reverse the whole list in this situation
                    pathCurves = GetReversedList(pathCurves);
                    // The same curve's index is mirrored in the reversed list. For example, with
                    // [A, B, C, D] and the pick at the end of C, index 2 becomes 1 in [D', C', B',
                    // A'], giving [C', B', A', D'].
                    crvIndex = (pathCurves.Count - 1) - crvIndex; //dont forget to search for the same curve in the reverse list                    
                }

                // A pick at the curve's start keeps the original direction. For example, with the
                // pick at the start of C, [A, B, C, D] gives [C, D, A, B].
                for (int i = crvIndex; i < pathCurves.Count; i++)
                {
                    if (i < pathCurves.Count)
                    {
                        list1.Add(pathCurves[i]);
                    }
                }

                for (int i = 0; i < crvIndex; i++)
                {
                    if (i >= 0)
                    {
                        list1.Add(pathCurves[i]);
                    }
                }
            }
        }

        // Given a list of curve3d's (a path selected by the user)
        // this function splits it into two parts at the point 
        // selected by the user
        /// <summary>
        /// Given a list of curve3d's (a path selected by the user) this function splits it into two parts at the point selected by the user
        /// </summary>
        /// <param name="splitPoint">The point to split the curves</param>
        /// <param name="curveContainingPoint">the curve containing the input point</param>
        /// <param name="pathCurves">the curves to be split</param>
        /// <param name="list1">the list of curves to be returned - they are split at the input point</param>
        /// <param name="list2">the list of curves to be returned - they are split at the input point</param>
        public static void SplitPathSectionInTwoAtPoint(Point3d splitPoint
                                                        , Curve3d curveContainingPoint
                                                        , System.Collections.Generic.List<Curve3d> pathCurves
                                                        , ref System.Collections.Generic.List<Curve3d> list1
                                                        , ref System.Collections.Generic.List<Curve3d> list2)
        {
            Curve3d list1EndCurve = null;
            Curve3d list2StartCurve = null;

            Boolean needToSplit = true;

            Point3d start;
            start = new Point3d();
            curveContainingPoint.hasStartPoint(ref start);

            Point3d end;
            end = new Point3d();
            curveContainingPoint.hasEndPoint(ref end);

            // if the input point is cloe to the end points of the curves - no need to slit the curve or re-arrange the path order
            if (splitPoint.distanceTo(start) < Tol.defaultTol.equalPoint || splitPoint.distanceTo(end) < Tol.defaultTol.equalPoint)
            {
                needToSplit = false;
            }

            if (needToSplit)
            {
                // Worked example: path [A, B, C, D] split inside B gives list1 [A, B1] and list2
                // [B2, C, D]. Unlike ModifyPathCurvesToStartAtPoint, the order is not wrapped.
                SplitCurveInTwo(curveContainingPoint, splitPoint, ref list1EndCurve, ref list2StartCurve);

                list1 = new System.Collections.Generic.List<Curve3d>();
                for (int i = 0; i < pathCurves.Count; i++)
                {
                    // Curves are matched by reference or Equals. The loop stops at the first
                    // match, so the curves after it go only to list2.
                    if (pathCurves[i] != curveContainingPoint)
                    {
                        list1.Add(pathCurves[i]);
                    }
                    else
                    {
                        list1.Add(list1EndCurve);
                        break;
                    }
                }
               
                int curveIndex = pathCurves.IndexOf(curveContainingPoint);
                
                list2 = new System.Collections.Generic.List<Curve3d>();
                list2.Add(list2StartCurve);
                for (int i = curveIndex + 1; i < pathCurves.Count; i++)
                {
                    list2.Add(pathCurves[i]);
                }
            }
            else
            {
                // if the point is close to one of the ends of the curve, then we do not need to use the extenal list to the tool in order to 
                // draw the path

                Boolean addCurveAtEnd = true;
                // A split at the start of the curve puts that whole curve in list2. A split at its
                // end puts it in list1. For example, at the start of B: [A] and [B, C, D]; at the
                // end of B: [A, B] and [C, D].
                if (splitPoint.distanceTo(start) < Tol.defaultTol.equalPoint)
                {
                    addCurveAtEnd = false;
                }

                list1 = new System.Collections.Generic.List<Curve3d>();
                for (int i = 0; i < pathCurves.Count; i++)
                {
                    if (pathCurves[i] != curveContainingPoint)
                    {
                        list1.Add(pathCurves[i]);
                    }
                    else
                    {
                        if (!addCurveAtEnd)
                        {
                            break;
                        }

                        list1.Add(curveContainingPoint);
                        break;
                    }
                }

                int curveIndex = pathCurves.IndexOf(curveContainingPoint);
                list2 = new System.Collections.Generic.List<Curve3d>();

                if (!addCurveAtEnd)
                {
                    list2.Add(curveContainingPoint);
                }

                for (int i = curveIndex + 1; i < pathCurves.Count; i++)
                {
                    list2.Add(pathCurves[i]);
                }
            }
        }

        // After modifying the path - we have not added copies of the input curve3d to the path - hence when the 
        // user selects the path after splitting the first time - all subsequent split points will not work
        // as the copies are returned from GetChain. To solce this problem - we need a way to deep copy our
        // curve3d's and rebuild our path out of these curve3d's copies. 
        /// <summary>
        /// ater modifying the path - we have not added copies of the input curve3d to the path - hence when the user selects the path after splitting the first time - all subsequent split points will not work as the copies are returned from GetChain. To solce this problem - we need a way to deep copy our curve3d's and rebuild our path out of these curve3d's copies. 
        /// </summary>
        /// <param name="inputList">the input list of Curve3d's</param>
        /// <returns>the list of copied curves</returns>
        public static System.Collections.Generic.List<Curve3d> DeepCopyChainCurves(System.Collections.Generic.List<Curve3d> inputList)
        {
            System.Collections.Generic.List<Curve3d> retList = new System.Collections.Generic.List<Curve3d>();
            // Only the four curve types built by this class are copied. Entries of any other type
            // are dropped silently, so the result can be shorter than the input.
            foreach (Curve3d entry in inputList)
            {
                if (entry is LineSeg3d)
                {
                    LineSeg3d temp = entry.Clone() as LineSeg3d;
                    retList.Add(temp);
                }
                else if (entry is CircArc3d)
                {
                    CircArc3d temp = entry.Clone() as CircArc3d;
                    retList.Add(temp);
                }
                else if (entry is EllipArc3d)
                {
                    EllipArc3d temp = entry.Clone() as EllipArc3d;
                    retList.Add(temp);
                }
                else if (entry is NurbCurve3d)
                {
                    NurbCurve3d temp = entry.Clone() as NurbCurve3d;
                    retList.Add(temp);
                }
            }

            return retList;
        }

        /// <summary>
        /// Function to check wether two curevs are connected - at any of their ends
        /// </summary>
        /// <param name="crv1">the curve 1</param>
        /// <param name="crv2">the curve 2</param>
        /// <returns>bool indicating if erther of the 4 end points of the curve are connected</returns>
        public static Boolean AreCurvesConnected(PathedObject crv1, PathedObject crv2)
        {               
            bool connected = false;
            SketchCurve tempCrv1 = crv1.Object as SketchCurve;
            SketchCurve tempCrv2 = crv2.Object as SketchCurve;
            // Only sketch curves are compared. Anything else reports not connected. The test is on
            // positions in model space, after the sketch transform.
            if (tempCrv1 != null && tempCrv2 != null) 
            {
                Curve3d sketchCurve1 = GetSketchOutPutCurve(crv1);
                Curve3d sketchCurve2 = GetSketchOutPutCurve(crv2);
                Point3d start1 = new Point3d();
                Point3d end1 = new Point3d();
                sketchCurve1.hasStartPoint(ref start1);
                sketchCurve1.hasEndPoint(ref end1);
                Point3d start2 = new Point3d();
                Point3d end2 = new Point3d();
                sketchCurve2.hasStartPoint(ref start2);
                sketchCurve2.hasEndPoint(ref end2);

                if (start1.distanceTo(start2) < Tol.defaultTol.equalPoint
                    || start1.distanceTo(end2) < Tol.defaultTol.equalPoint
                    || end1.distanceTo(start2) < Tol.defaultTol.equalPoint
                    || end1.distanceTo(end2) < Tol.defaultTol.equalPoint)
                {
                    connected = true;
                }
            }

            return connected;
        }

        /// <summary>
        /// Function to check wether crv1 and chain are connected - at any of their ends
        /// </summary>
        /// <param name="crv1">the curve to check</param>
        /// <param name="chain">the chain to check against</param>
        /// <returns>bool indicating if erther of the 4 end points of the curve are connected</returns>
        public static Boolean IsCurveConnectedToChain(PathedObject crv1, PathedObjectChain chain)
        {               
            bool connected = false;
            SketchCurve tempCrv1 = crv1.Object as SketchCurve;
            if (tempCrv1 != null) 
            {
                Curve3d sketchCurve1 = GetSketchOutPutCurve(crv1);
                Point3d start1 = new Point3d();
                Point3d end1 = new Point3d();
                sketchCurve1.hasStartPoint(ref start1);
                sketchCurve1.hasEndPoint(ref end1);
                Point3d start2 = new Point3d();
                Point3d end2 = new Point3d();
                // Only the chain's two open ends are compared, so a curve touching the chain in
                // its middle counts as not connected.
                start2 = chain.ChainStartPoint;
                end2 = chain.ChainEndPoint;

                if (start1.distanceTo(start2) < Tol.defaultTol.equalPoint
                    || start1.distanceTo(end2) < Tol.defaultTol.equalPoint
                    || end1.distanceTo(start2) < Tol.defaultTol.equalPoint
                    || end1.distanceTo(end2) < Tol.defaultTol.equalPoint)
                {
                    connected = true;
                }
            }

            return connected;
        }

        /// <summary>
        /// Checks if the list of curves make for a closed loop
        /// </summary>
        /// <param name="curves">list to check</param>
        /// <returns>bool indicating wether yes or no</returns>
        public static Boolean IsClosed(System.Collections.Generic.List<Curve3d> curves)
        {
            bool isClosed = false;
            // An empty list is not closed. Only the first curve's start and the last curve's end
            // are compared, so a single closed curve, or a list given in the right order, passes.
            // The joins between curves are not checked.
            if (curves.Count > 0)
            {
                Point3d startPoint = new Point3d();
                Point3d endPoint = new Point3d();

                if (curves[0].hasStartPoint(ref startPoint) &&
                    curves[(curves.Count - 1)].hasEndPoint(ref endPoint) &&
                    startPoint.isEqualTo(endPoint, Tol.defaultTol))
                {
                    isClosed = true;
                }
            }

            return isClosed;
        }

        /// <summary>
        /// Edges are connected when they share a vertex in any orientation. Start-to-start and
        /// end-to-end matches are ignored for the same edge. An edge can still match itself
        /// end-to-start when its two vertices are the same.
        /// </summary>
        private static Boolean IsEdgesConnected(TagIdType startEdge, TagIdType endEdge)
        {
            return FIBodyUtility.GetEdgeEndVertex(startEdge) == FIBodyUtility.GetEdgeStartVertex(endEdge) ||
                   FIBodyUtility.GetEdgeStartVertex(startEdge) == FIBodyUtility.GetEdgeEndVertex(endEdge) ||
                   (startEdge != endEdge &&
                   (FIBodyUtility.GetEdgeStartVertex(startEdge) == FIBodyUtility.GetEdgeStartVertex(endEdge) ||
                    FIBodyUtility.GetEdgeEndVertex(startEdge) == FIBodyUtility.GetEdgeEndVertex(endEdge)));
        }

        /// <summary>
        /// This function creates a plane for the edge provided
        /// </summary>
        /// <param name="edgeId">The edge to construct the plane for</param>
        public static Plane ConstructDefaultPlane(TagIdType edgeId, Matrix3d tranformation)
        {
            // +Z is the fallback normal when the edge supplies none. The plane is built in the
            // edge's own space and then moved by the transformation.
            Vector3d facenormal = Vector3d.kAxisZ;

            bool isEdgeLinear = FIBodyUtility.IsEdgeLinear(edgeId);

            if (isEdgeLinear)
            {
                facenormal = FIBodyUtility.GetEdgeNormalVector(edgeId);
            }
            else
            {
                FIBodyUtility.IsEdgePlanar(edgeId, ref facenormal);
            }

            Point3d edgeMidPosition = FIBodyUtility.GetEdgeMidPoint(edgeId);

            Plane defaultPlane = new Plane(edgeMidPosition, facenormal);

            return defaultPlane.transformBy(tranformation) as Plane;
        }

        /// <summary>
        /// Recusively adds the coplanar connected edges to the input Edge List
        /// </summary>
        public static void GetConnectedCoplanarFreeEdges(TagIdType seedEdge, System.Collections.Generic.List<TagIdType> edgeList,
                                                          ref Plane plane, ref System.Collections.Generic.List<TagIdType> connectedEdgeList, Matrix3d transformation)
        {
            // The seed is always recorded first, so it is part of the result even when no other
            // edge qualifies.
            if (!connectedEdgeList.Contains(seedEdge))
            {
                connectedEdgeList.Add(seedEdge);
            }

            // A plane the caller passes in is reused as it is. Only a null plane is fitted here,
            // so repeated calls can share one plane.
            if (plane == null)
            {
                // With no other candidate edges, the plane comes from the seed alone, and nothing
                // more is collected.
                if (edgeList.Count == 0 || ((edgeList.Count == 1) && (!connectedEdgeList.Contains(edgeList[0]))))
                {
                    plane = ConstructDefaultPlane(seedEdge, transformation);

                    return;
                }

                // A closed edge already bounds a planar loop, so its own plane is used, and the
                // search for neighbours is skipped.
                bool isClosed = FIBodyUtility.IsEdgeClosed(seedEdge);

                if (isClosed)
                {
                    plane = ConstructDefaultPlane(seedEdge, transformation);

                    return;
                }

                bool isEdgeLinear = FIBodyUtility.IsEdgeLinear(seedEdge);

                if (!isEdgeLinear)
                {
                    Vector3d edgeNormal = Vector3d.kZeroVec;

                    FIBodyUtility.IsEdgePlanar(seedEdge, ref edgeNormal);

                    edgeNormal.normalize();

                    // A zero normal, meaning the curve is not planar, falls back to the default
                    // plane.
                    if (!edgeNormal.isZeroLength(Tol.defaultTol))
                    {
                        Point3d edgeMidPoint = FIBodyUtility.GetEdgeMidPoint(seedEdge);
                        plane = new Plane(edgeMidPoint, edgeNormal);
                        plane = plane.transformBy(transformation) as Plane;
                    }
                    else
                    {
                        plane = ConstructDefaultPlane(seedEdge, transformation);
                    }
                }
                else
                {
                    // A copy is passed because GetFirstConnectedNonCollinearEdge removes edges
                    // from the list it is given. The caller's edgeList must stay whole for the
                    // extraction below.
                    System.Collections.Generic.List<TagIdType> tempEdgeList = new System.Collections.Generic.List<TagIdType>();

                    tempEdgeList.AddRange(edgeList);

                    TagIdType firstNoCollinearEdge = GetFirstConnectedNonCollinearEdge(seedEdge, ref tempEdgeList);

                    if (firstNoCollinearEdge != null)
                    {
                        Point3d firstNoCollinearEdgeMidPoint = FIBodyUtility.GetEdgeMidPoint(firstNoCollinearEdge);
                        Point3d seedEdgeMidPoint = FIBodyUtility.GetEdgeMidPoint(seedEdge);

                        // The plane passes through the midpoint of the two edges' midpoints. For
                        // example, midpoints (0,0,0) and (2,4,0) give (1,2,0).
                        Point3d middlePoint = new Point3d((firstNoCollinearEdgeMidPoint.x + seedEdgeMidPoint.x) * 0.5,
                                                          (firstNoCollinearEdgeMidPoint.y + seedEdgeMidPoint.y) * 0.5,
                                                          (firstNoCollinearEdgeMidPoint.z + seedEdgeMidPoint.z) * 0.5);

                        Point3d seedStartPos = FIBodyUtility.GetEdgeStartPos(seedEdge);
                        Point3d firstNoCollinearStartStartPos = FIBodyUtility.GetEdgeStartPos(firstNoCollinearEdge);
                        Point3d seedEndPos = FIBodyUtility.GetEdgeEndPos(seedEdge);
                        Point3d firstNoCollinearStartEndPos = FIBodyUtility.GetEdgeEndPos(firstNoCollinearEdge);


                        // The normal is the cross product of the two edge directions. For example,
                        // (1,0,0) × (0,1,0) gives (0,0,1). Parallel edges give the zero vector,
                        // which leads to the default plane.
                        Vector3d normal = (seedStartPos - seedEndPos).crossProduct(firstNoCollinearStartStartPos - firstNoCollinearStartEndPos);

                        normal.normalize();

                        if (!normal.isZeroLength(Tol.defaultTol))
                        {
                            plane = new Plane(middlePoint, normal);
                            plane = plane.transformBy(transformation) as Plane;
                        }
                        else
                        {
                            plane = ConstructDefaultPlane(seedEdge, transformation);
                        }
                    }
                    else
                    {
                        plane = ConstructDefaultPlane(seedEdge, transformation);
                    }
                }
            }

            if (plane != null)
            {
                if (edgeList.Count > 0)
                {
                    // Extraction removes collected edges from the caller's edgeList, so the list
                    // is changed in place.
                    ExtractConnectedCoplanarFreeEdges(plane, seedEdge, edgeList, ref connectedEdgeList, transformation);
                }
            }
            else
            {
                plane = ConstructDefaultPlane(seedEdge, transformation);

                if (edgeList.Count > 0)
                {
                    ExtractConnectedCoplanarFreeEdges(plane, seedEdge, edgeList, ref connectedEdgeList, transformation);
                }
            }
        }

        private static void ExtractConnectedCoplanarFreeEdges(Plane plane, TagIdType seedEdge, System.Collections.Generic.List<TagIdType> edgeList, ref System.Collections.Generic.List<TagIdType> connectedEdgeList, Matrix3d transformation)
        {
            if (edgeList.Count == 0)
            {
                return;
            }

            TagIdTypeComparer comparer = new TagIdTypeComparer();

            bool connectedEdgeFound = false;

            foreach (TagIdType freeEdge in edgeList)
            {
                // Edges already collected are skipped. This keeps the recursion below from adding
                // an edge twice.
                if (!comparer.Equals(seedEdge, freeEdge) && !connectedEdgeList.Contains(freeEdge))
                {
                    bool isConnected = IsEdgesConnected(seedEdge, freeEdge);

                    if (isConnected)
                    {
                        Vector3d normalEdgeFreeEdge = Vector3d.kZeroVec;

                        bool freeEdgeLinear = false;

                        bool isFreeEdgeLinear = FIBodyUtility.IsEdgeLinear(freeEdge);

                        if (isFreeEdgeLinear)
                        {
                            freeEdgeLinear = true;
                        }
                        else
                        {
                            freeEdgeLinear = FIBodyUtility.IsEdgePlanar(freeEdge, ref normalEdgeFreeEdge);
                        }

                        if (isConnected)
                        {
                            if (freeEdgeLinear)
                            {
                                Point3d startPosition = FIBodyUtility.GetEdgeStartPos(freeEdge);
                                Point3d endPosition = FIBodyUtility.GetEdgeEndPos(freeEdge);

                                // Edge geometry is in body space, while the plane was already
                                // transformed, so the end points and normal are mapped the same
                                // way before they are compared.
                                startPosition = transformation * startPosition;
                                endPosition = transformation * endPosition;

                                normalEdgeFreeEdge = transformation * normalEdgeFreeEdge;

                                if (isFreeEdgeLinear)
                                {
                                    // A straight edge qualifies when both of its ends lie on the
                                    // plane.
                                    if (plane.isOn(startPosition) && plane.isOn(endPosition))
                                    {
                                        connectedEdgeFound = true;

                                        if (!connectedEdgeList.Contains(freeEdge))
                                        {
                                            connectedEdgeList.Add(freeEdge);
                                        }
                                    }
                                }
                                else
                                {
                                    // A curved planar edge must also have a normal parallel to the
                                    // plane's normal. Two points on the plane do not show that the
                                    // whole curve lies in it.
                                    bool parallel = normalEdgeFreeEdge.isParallelTo(plane.normal, Tol.defaultTol);

                                    if (plane.isOn(startPosition) && plane.isOn(endPosition))
                                    {
                                        if (parallel)
                                        {
                                            connectedEdgeFound = true;

                                            if (!connectedEdgeList.Contains(freeEdge))
                                            {
                                                connectedEdgeList.Add(freeEdge);
                                            }
                                        }
                                    }
                                }                              
                            }
                        }
                    }
                }
            }

            if (connectedEdgeFound)
            {
                // Collected edges are removed from the candidates before recursing. Each pass then
                // works on a smaller list, which is what ends the recursion.
                foreach (TagIdType edgeFound in connectedEdgeList)
                {
                    if (edgeList.Contains(edgeFound))
                    {
                        edgeList.Remove(edgeFound);
                    }
                }

                if (edgeList.Count == 0)
                {
                    return;
                }

                System.Collections.Generic.List<TagIdType> edgeListTemp = new System.Collections.Generic.List<TagIdType>();

                // A snapshot is iterated because the recursive calls add to connectedEdgeList, and
                // a List cannot be changed while it is being enumerated.
                edgeListTemp.AddRange(connectedEdgeList);

                foreach (TagIdType seEdgeTemp in edgeListTemp)
                {
                    // Every collected edge is used again as a seed, so edges are gathered across
                    // chains of any length, not just neighbours of the first seed.
                    ExtractConnectedCoplanarFreeEdges(plane, seEdgeTemp, edgeList, ref connectedEdgeList, transformation);
                }
            }
        }

        private static TagIdType GetFirstConnectedNonCollinearEdge(TagIdType seedEdge, ref System.Collections.Generic.List<TagIdType> edgeList)
        {
            if (edgeList.Count == 0)
            {
                return null;
            }

            TagIdTypeComparer comparer = new TagIdTypeComparer();

            try
            {
                TagIdType foundConnectedCollinearIgnoredEdge = null;

                TagIdType foundConnectedIgnoredEdge = null;

                bool collinearAlreadyChecked = false;

                Curve3d seedEdgeSegment = FIBodyUtility.GetEdgeSegment(seedEdge);

                Line3d seedEdgeLine = null;

                bool seedEdgeLinear = FIBodyUtility.IsEdgeLinear(seedEdge);

                // An edge counts as linear only if its segment also yields a Line3d, because the
                // direction comparison below needs one.
                if (seedEdgeLinear)
                {
                    seedEdgeLinear = seedEdgeSegment.isLinear(out seedEdgeLine);
                }

                foreach (TagIdType edge in edgeList)
                {
                    if (!comparer.Equals(seedEdge, edge))
                    {
                        bool isConnected = IsEdgesConnected(seedEdge, edge);

                        if (isConnected)
                        {
                            foundConnectedIgnoredEdge = edge;

                            Curve3d edgeSegment = FIBodyUtility.GetEdgeSegment(foundConnectedIgnoredEdge);

                            Line3d edgeLine = null;

                            bool edgeLinear = FIBodyUtility.IsEdgeLinear(foundConnectedIgnoredEdge);

                            if (edgeLinear)
                            {
                                edgeLinear = edgeSegment.isLinear(out edgeLine);
                            }

                            if (seedEdgeLinear)
                            {
                                if (edgeLinear)
                                {
                                    if (seedEdgeLine != null && edgeLine != null)
                                    {
                                        double angle = 0.0;
                                        angle = seedEdgeLine.direction.angleTo(edgeLine.direction);

                                        // Direction pairs that compare equal to these values are
                                        // treated as collinear. The loop then stops with no edge
                                        // found.
                                        if (Math.Abs(angle).Equals(0.0) || Math.Abs(angle).Equals(Math.PI))
                                        {
                                            break;
                                        }

                                        foundConnectedCollinearIgnoredEdge = edge;

                                        break;
                                    }
                                }
                            }

                            bool seedPlanar = false;
                            bool connectedPlanar = false;
                            Vector3d normal = Vector3d.kZeroVec;

                            if (seedEdgeLinear)
                            {
                                seedPlanar = true;
                            }
                            else
                            {
                                seedPlanar = FIBodyUtility.IsEdgePlanar(seedEdge, ref normal);
                            }

                            if (edgeLinear)
                            {
                                connectedPlanar = true;
                            }
                            else
                            {
                                connectedPlanar = FIBodyUtility.IsEdgePlanar(foundConnectedIgnoredEdge, ref normal);
                            }

                            // When either edge is not linear, a connected pair that are both
                            // planar is accepted as the result.
                            if (seedPlanar)
                            {
                                if (connectedPlanar)
                                {
                                    foundConnectedCollinearIgnoredEdge = foundConnectedIgnoredEdge;

                                    break;
                                }
                            }

                            // The search stops at the first connected neighbour, whether or not it
                            // qualifies.
                            collinearAlreadyChecked = true;

                            break;
                        }
                    }
                }

                if (foundConnectedIgnoredEdge != null)
                {
                    if (foundConnectedCollinearIgnoredEdge == null)
                    {
                        // Both edges are removed before recursing so they cannot be found again.
                        // Each call therefore works on a shorter list, which ends the recursion.
                        if (edgeList.Contains(seedEdge))
                        {
                            edgeList.Remove(seedEdge);
                        }

                        if (edgeList.Contains(foundConnectedIgnoredEdge))
                        {
                            edgeList.Remove(foundConnectedIgnoredEdge);
                        }

                        if (!collinearAlreadyChecked)
                        {
                            // A neighbour rejected as collinear becomes the new seed, so the
                            // search walks along the straight run to its far end.
                            return GetFirstConnectedNonCollinearEdge(foundConnectedIgnoredEdge, ref edgeList);
                        }
                        else
                        {
                            return GetFirstConnectedNonCollinearEdge(seedEdge, ref edgeList);
                        }
                    }
                    
                    return foundConnectedCollinearIgnoredEdge;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
