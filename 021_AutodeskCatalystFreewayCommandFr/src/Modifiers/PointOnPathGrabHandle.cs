/*
 * Lets the user place a point along an ordered chain of path curves and keeps a list of output
 * curves that runs from the path's start up to that point. The point moves in three ways. A drag
 * snaps the picked point to a snap point within 3 device units. SetCurrentPosition places it
 * directly. A typed HUD value, read as a fraction or a distance, goes through CompositeCurveUtil
 * arc lengths. Every route ends in UpdateCurveData, which rebuilds mOutPutCurves from mPathCurves
 * using the shared mCurrentPosition and closest curve. The HUD handlers are attached on enable and
 * detached on disable, and the edit field is created lazily by UpdateDimension and released by
 * DeleteHUDDimension.
 */
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class PointOnPathGrabHandle : FreewayHUDModifierComponent
    {
        /// <summary>
        /// Measured in device units: IsCloseToSnapPosition compares it, inclusively, with the
        /// distance between the WorldToDevice projections of the handle and a snap point.
        /// </summary>
        public const double SNAP_THRESHOLD = 3.0;
        /// <summary>
        /// World position of the handle. It is seeded from a curve start or end point and then
        /// overwritten by drag picks, snap points, direct calls or arc-length lookups.
        /// </summary>
        protected Point3d mCurrentPosition;
        /// <summary>
        /// Null disables snapping. When the list is non-empty, UpdateGraphicalRepresentation
        /// rebuilds the sphere instead of just moving it.
        /// </summary>
        protected List<Point3d> mSnapPoints = null;
        /// <summary>
        /// Ordered path the handle travels along. The setter and constructor hold the caller's list
        /// by reference.
        /// </summary>
        protected List<Curve3d> mPathCurves = new List<Curve3d>();
        /// <summary>
        /// Rebuilt from scratch by each UpdateCurveData call. Its last element is the curve trimmed
        /// at the handle, which GetCurvatureDirection and the kIncreased branch of InputCurves rely
        /// on.
        /// </summary>
        protected List<Curve3d> mOutPutCurves = new List<Curve3d>();
        /// <summary>
        /// Decides where InputCurves reseats the handle when a new path list arrives.
        /// </summary>
        PathBuildingStatus mPathStatus = PathBuildingStatus.kUnChanged;
        /// <summary>
        /// When true, the handle is pinned to the end of the last path curve, drags are ignored and
        /// the HUD field is hidden.
        /// </summary>
        bool mUseFullPath = false;
        /// <summary>
        /// Null until UpdateDimension creates it. DeleteHUDDimension sets it back to null.
        /// </summary>
        HUDEditField mParameterField;
        /// <summary>
        /// Hint passed to ModifierUtil.GetClosestCurve. SetCurrentPosition and
        /// GetPercentCoveredOnClosestCurve store the result back here; UpdateGrabPoint only
        /// overrides it at the end of a composite path.
        /// </summary>
        Curve3d mPreviousClosestCurve = null;

        /// <summary>
        /// True measures the typed fraction or distance along the whole path; false measures it
        /// along the closest curve alone.
        /// </summary>
        bool mTreatCurveAsComposite;

        /// <summary>
        /// Value of parameter input: true - distance; false - default
        /// </summary>
        bool mbDisplayDistance = false;


        /// <summary>
        /// The handle starts at the start point of the first input curve. With an empty list,
        /// mCurrentPosition keeps its default value and no output curves exist.
        /// </summary>
        internal PointOnPathGrabHandle(FreewayHUDModifier modifier, List<Curve3d> inputCurves) : base( modifier )
        {
            mPathCurves = inputCurves;

            if (inputCurves.Count > 0)
            {
                Curve3d curve = inputCurves[0];
                // The return value of hasStartPoint is ignored, so a curve with no start point
                // leaves the position unchanged.
                curve.hasStartPoint(ref mCurrentPosition);
            }

            UniqueIdentifier = ModifierIdentification.PointOnPathGrabHandleId;
        }

        internal List<Curve3d> OutPutCurves
        {
            get { return mOutPutCurves; }
        }

        internal Point3d CurrentPosition
        {
            get { return mCurrentPosition; }
        }

        public PathBuildingStatus PathBuildingStatus
        {
            set { mPathStatus = value; }
        }

        /// <summary>
        /// Takes effect at once by reseating the handle. The dimension refresh then hides the HUD
        /// field while full-path mode is on, because UpdateDimension shows it only when
        /// mUseFullPath is false.
        /// </summary>
        public bool UseFullPath
        {
            set
            {
                mUseFullPath = value;
                UpdateCurvesWithFullPath();
                PointOnPathModifier pointOnPathModifier = Modifier as PointOnPathModifier;

                if (pointOnPathModifier.DisplayDim)
                {
                     UpdateDimension();
                }
            }
        }

        internal bool TreatCurvesAsComposite
        {
            set { mTreatCurveAsComposite = value; }
        }

        internal bool DisplayDistance
        {
            set { mbDisplayDistance = value; }
        }

        /// <summary>
        /// After the list is swapped, mPathStatus picks the new handle position. kUnChanged, or an
        /// empty output, puts the handle at the first curve's start with no output. kIncreased
        /// moves it to the end of the last previous output curve. kDecreased moves it to the end of
        /// the new last path curve.
        /// </summary>
        public List<Curve3d> InputCurves
        {
            set 
            {                
                // The caller's list is taken as given; the previous list is left to its owner.
                mPathCurves = value;

                if (mUseFullPath)
                {
                    UpdateCurvesWithFullPath();
                    return;
                }

                // An empty path list with kUnChanged leaves both the position and the old output
                // curves untouched.
                if( mPathStatus == PathBuildingStatus.kUnChanged || mOutPutCurves.Count == 0 )
                {
                    if (mPathCurves.Count > 0)
                    {
                        Curve3d curve = mPathCurves[0];
                        curve.hasStartPoint(ref mCurrentPosition);
                        // Clearing here gives the same empty result that UpdateCurveData produces
                        // when the handle sits on an open curve's start.
                        mOutPutCurves.Clear();
                    }
                }
                else if (mPathStatus == PathBuildingStatus.kIncreased)
                {
                    if (mOutPutCurves.Count >= 1)
                    {
                        // This curve object comes from the previous output. If it is not an
                        // element of the new list, UpdateCurveData finds no match and copies every
                        // path curve into the output.
                        Curve3d newCurve = mOutPutCurves[mOutPutCurves.Count - 1];
                        newCurve.hasEndPoint(ref mCurrentPosition);
                        UpdateCurveData(mCurrentPosition, newCurve);
                    }
                }
                else if (mPathStatus == PathBuildingStatus.kDecreased)
                {
                    if (mPathCurves.Count >= 1)
                    {
                        Curve3d curve = mPathCurves[mPathCurves.Count - 1];
                        // The handle lands on this curve's end, so UpdateCurveData takes its
                        // end-point branch and the output holds the whole path, with this last
                        // curve cloned.
                        curve.hasEndPoint(ref mCurrentPosition);
                        UpdateCurveData(mCurrentPosition, curve);
                    }
                }
            }
        }

        public List<Point3d> SnapPoints
        {
            set { mSnapPoints = value; }
        }

        /// <summary>
        /// The point is used as given, not projected onto a curve. Only the closest-curve hint and
        /// the output curves are updated from it.
        /// </summary>
        internal virtual void SetCurrentPosition(Point3d pt)
        {
            mCurrentPosition = pt;
            Curve3d closestCurve = ModifierUtil.GetClosestCurve(mPathCurves, mCurrentPosition, mPreviousClosestCurve);
            mPreviousClosestCurve = closestCurve;
            UpdateCurveData(mCurrentPosition, closestCurve);            
        }
        
        //update color when it is active
        protected override void UpdateGraphicalRepresentation()
        {
            if (mSnapPoints != null && mSnapPoints.Count > 0)
            {
                ClearNodesForThisComponent();
                CreateGraphicalRepresentation(FwModifier.GraphicsCache as Group);
                return;                
            }

            Node node = GetNodeForUpdate(ModifierUtil.pointOnCurveKey);
            if (node != null)
            {
                Matrix3d m = new Matrix3d(true);
                m.setTranslation(mCurrentPosition);  
                node.Attributes.SetTransform(m, ModifierUtil.COMMAND_CLIENT_ID);
                node.Attributes.SetSelectability(Modifier.Enabled, ModifierUtil.COMMAND_CLIENT_ID);

                UpdateColor(node);
            }

            Color color = Color.FromArgb(24, 150, 243);
            // The path curves go to ModifierUtil.AddCurveInstances with the same 4f and color that
            // CreateGraphicalRepresentation uses.
            ModifierUtil.AddCurveInstances(mPathCurves, this, 4f, color, FwModifier.GraphicsCache as Group);
        }

        /// <summary>
        /// Create graphical representation
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            //draw for representing the grab point
            Point3d point;
            point = Point3d.kOrigin;
            // The radius is 7, or 7 × 1.5 = 10.5 while a drag is running and the handle is within
            // SNAP_THRESHOLD of a snap point.
            double multipleInActive = (IsCloseToSnapPosition(mCurrentPosition, ref point) && DragBegun == true) ? 1.5 : 1; //makes sphere bigger when its in suggestive point and dragging

            // The sphere is built at the origin and placed by a translation transform, so
            // UpdateGraphicalRepresentation only has to replace that transform to move it.
            Geometry geom = Geometry.CreateSphere(topNode._StorageProvider, new Point3d(0, 0, 0), multipleInActive * 7);
            geom.PickPriority = (byte)PickPriority.kModTangible;
            Instance instance = new Instance(geom);
            instance.Attributes.SetSelectability(true, ModifierUtil.COMMAND_CLIENT_ID);
            // Links the instance back to this handle.
            instance.UserData = this;

            Matrix3d matrix = new Matrix3d(true);
            matrix.setTranslation(mCurrentPosition);
            instance.Attributes.SetTransform(matrix, ModifierUtil.COMMAND_CLIENT_ID);

            PixelScalingAttribute pixelScalingAttribute = new PixelScalingAttribute(1f);
            pixelScalingAttribute.ClientId = ModifierUtil.COMMAND_CLIENT_ID;
            instance.Attributes.Add(pixelScalingAttribute);
            instance.Attributes.SetClipability(false, ModifierUtil.COMMAND_CLIENT_ID);

            if (Modifier.Enabled)
            {
                instance.Attributes.SetSelectability(true, ModifierUtil.COMMAND_CLIENT_ID);
            }
            instance.Attributes.SetDepthLayer((byte)RenderDepth.kModTop, ModifierUtil.COMMAND_CLIENT_ID);
            UpdateColor(instance);
            instance.Attributes.SetLongevity(LongevityAttribute.Durations.kUnspecifiedDuration, ModifierUtil.COMMAND_CLIENT_ID);

            topNode.AddNode(instance);
            // UpdateGraphicalRepresentation finds this instance again through the same key.
            AddNodeForUpdate(ModifierUtil.pointOnCurveKey, instance);

            Color color = Color.FromArgb(24, 150, 243);
            ModifierUtil.AddCurveInstances(mPathCurves, this, 4f, color, topNode);
        }

        /// <summary>
        /// Builds an arrow at the origin along the tangent at the handle, then translates the whole
        /// group to mCurrentPosition. From a shaft radius of 4: the shaft is 32 long, a disc facing
        /// backwards caps its tail, and a cone with base radius 8 and height 24 starts where the
        /// shaft ends. The arrow also records its bounds in mBounds.
        /// </summary>
        protected void CreateArrow(ref Group arrow)
        {
            double radiusCylinder = 4.0;
            double radiusOut = radiusCylinder;
            double radiusIn = radiusCylinder;
            double lenOut = radiusCylinder * 8;
            double radiusConeBase = radiusCylinder * 2;
            double heightCone = radiusCylinder * 6;

            Vector3d vector = GetCurvatureDirection();
            Vector3d curveDir = vector;
            Point3d start = new Point3d(0, 0, 0);
            Point3d end = start + curveDir * lenOut;

            //cylinder to represent dragging part from grab handle to updated position
            Geometry GeomCylinderBody = Geometry.CreateCylinder(arrow._StorageProvider, start, curveDir, radiusIn, radiusOut, lenOut);
            GeomCylinderBody.PickPriority = (byte)PickPriority.kModTangible;
            
            Instance instCylinderBody = new Instance(GeomCylinderBody);
            instCylinderBody.UserData = this;
            arrow.AddNode(instCylinderBody);
            
            Geometry GeomCylinderHeader = Geometry.CreateDisc(arrow._StorageProvider, start, -curveDir, radiusOut);
            GeomCylinderHeader.PickPriority = (byte)PickPriority.kModTangible;

            Instance instCylinderHeader = new Instance(GeomCylinderHeader);
            instCylinderHeader.UserData = this;
            arrow.AddNode(instCylinderHeader);

            //cone to represent direction
            Geometry GeomCone = Geometry.CreateCylinder(arrow._StorageProvider, end, curveDir, 0, radiusConeBase, heightCone);
            GeomCone.PickPriority = (byte)PickPriority.kModTangible;
            
            Instance instCone = new Instance(GeomCone);
            instCone.UserData = this;
            arrow.AddNode(instCone);

            Point3d position = mCurrentPosition;
            Matrix3d matrix = new Matrix3d(); 
            matrix.makeIdentity();
            matrix.setTranslation(position);
            TransformAttribute transformAttribute = new TransformAttribute(matrix);
            arrow.Attributes.Add(transformAttribute);

            PixelScalingAttribute pixelScalingAttribute = new PixelScalingAttribute(1f);
            arrow.Attributes.Add(pixelScalingAttribute);
            arrow.Attributes.SetClipability(false, ModifierUtil.COMMAND_CLIENT_ID);

            if (Modifier.Enabled)
            {
                arrow.Attributes.SetSelectability(mSelectivity, ModifierUtil.COMMAND_CLIENT_ID);
            }
            arrow.Attributes.SetDepthLayer((byte)RenderDepth.kModTop, (byte)64);

            // Selection color when the handle is highlighted in the document or active, disabled
            // color when the modifier is disabled, otherwise the display color.
            Color modColor = mDisplayColor;
            if (Modifier.Enabled)
            {
                PathedObject pathedObject = new PathedObject(this);
                if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
                {
                    modColor = mSelectionColor;
                }
            }
            else
            {
                modColor = mDisabledColor;
            }
            StdMaterial mat = new StdMaterial(arrow._StorageProvider);
            AppearanceAttribute appearanceAttribute = new AppearanceAttribute(mat);
            mat.AmbientColor = modColor;
            mat.DiffuseColor = modColor;
            arrow.Attributes.Add(appearanceAttribute);
            mBounds = arrow.Bounds;
            arrow.Attributes.SetLongevity(LongevityAttribute.Durations.kUnspecifiedDuration, ModifierUtil.COMMAND_CLIENT_ID);
        }

        /// <summary>
        /// Uses the last output curve, which is the one cut at the handle. With no output yet, the
        /// handle is at the path start and the first path curve is used, so the path must not be
        /// empty.
        /// </summary>
        protected Vector3d GetCurvatureDirection()
        {
            Vector3d curveDir = Vector3d.kZeroVec;
            Curve3d closestCrv = null;
            if (mOutPutCurves.Count > 0)
            {
                closestCrv = mOutPutCurves[mOutPutCurves.Count - 1];
            }
            else
            {
                closestCrv = mPathCurves[0];
            }
            curveDir = GetCurveTangentAtPoint(closestCrv, mCurrentPosition);
            return curveDir;
        }

        /// <summary>
        /// Returns a unit direction at pt. For a line it is the line's direction. For an arc it is
        /// the radial direction crossed with the arc normal. For an ellipse it is the radial
        /// direction crossed with the plane normal, i.e. perpendicular to the radius within the
        /// plane. For a NURBS it is the first derivative at paramOf(pt). Other types, or a failed
        /// derivative, leave the zero vector.
        /// </summary>
        public static Vector3d GetCurveTangentAtPoint(Curve3d curve, Point3d pt)
        {
            Vector3d curveDir = new Vector3d();
            if (curve.EntityType == Entity3dType.kLinSeg3d)
            {
                LineSeg3d line = curve as LineSeg3d;
                curveDir = line.direction;
            }
            else if (curve.EntityType == Entity3dType.kCircArc3d)
            {
                CircArc3d circ = curve as CircArc3d;
                Vector3d diff = pt - circ.center;
                Vector3d norm = diff.normal();
                curveDir = norm.crossProduct(circ.normal);
            }
            else if (curve.EntityType == Entity3dType.kEllip3d)
            {
                EllipArc3d ell = curve as EllipArc3d;
                Vector3d norm = ell.majorAxisDir.crossProduct(ell.minorAxisDir);
                Vector3d diff = pt - ell.center;
                Vector3d ellNorm = diff.normal();
                curveDir = ellNorm.crossProduct(norm);
            }
            else if (curve.EntityType == Entity3dType.kNC3d)
            {
                List<double> curveDerivation = new List<double>();
                double param = curve.paramOf(pt);
                bool getDerivation = FICurveUtil.GetSplineDerivative(curve as NurbCurve3d, param, 1, curveDerivation);
                if (getDerivation)
                {
                    curveDir.set(curveDerivation[0], curveDerivation[1], curveDerivation[2]);
                }
            }

            curveDir.normalize();

            // Line and NURBS directions already follow the curve's parameter direction. Arc and
            // ellipse directions are only perpendicular to the radius, so their sign is fixed
            // below.
            if (curve.EntityType == Entity3dType.kLinSeg3d || curve.EntityType == Entity3dType.kNC3d)
            {
                return curveDir;
            }

            Point3d start = Point3d.kOrigin;
            Point3d end = Point3d.kOrigin;
            // v2 is the normal of the plane through the start and the samples at 30% and 50% of
            // the parameter range, so it shows which way the curve turns. Example: a
            // counter-clockwise unit circle about the origin with normal +Z, starting at (1,0,0),
            // with the handle at (0,1,0). The first direction is (1,0,0). v2 points along +Z, (pt
            // − start) × curveDir = (0,0,−1), the product is negative, and the direction flips to
            // (−1,0,0), the direction of travel.
            if (curve.hasStartPoint(ref start) && curve.hasEndPoint(ref end))
            {
                double dbLowerParam = 0;
                double dbHihgParam = curve.paramOf(end);
                
                // A closed curve has its end at its start, so both parameters are 0. Using π as
                // the upper bound keeps the two samples distinct.
                if (dbLowerParam == dbHihgParam)
                {
                    dbHihgParam = Math.PI;
                }
                double piece1 = dbLowerParam + (dbHihgParam - dbLowerParam) * 0.3;
                double piece2 = dbLowerParam + (dbHihgParam - dbLowerParam) * 0.5;
                Point3d pt1 = curve.evalPoint(piece1);
                Point3d pt2 = curve.evalPoint(piece2);
                // At the start point, pt − start is zero, so the chord from the first sample back
                // to the start stands in for it.
                if (pt.isEqualTo(start, Tol.defaultTol))
                {
                    Vector3d v1 = pt1 - start;
                    Vector3d v2 = v1.crossProduct(pt2 - pt1);
                    Vector3d v3 = start - pt1;
                    double result = v2.dotProduct(v3.crossProduct(curveDir));
                    if (result < 0)
                    {
                        curveDir = -curveDir;
                    }
                }
                else
                {
                    Vector3d v1 = pt1 - start;
                    Vector3d v2 = v1.crossProduct(pt2 - pt1);
                    double result = v2.dotProduct((pt - start).crossProduct(curveDir));
                    if (result < 0)
                    {
                        curveDir = -curveDir;
                    }

                }
            }
            return curveDir;
        }
    
        #region events
         
        /// <summary>
        /// The position and output curves are recomputed before the base class handles the move, so
        /// anything the base class triggers sees the new values.
        /// </summary>
        public override void OnDragMove(Autodesk.Catalyst.Components.Framework.Events.DragEventContext context)
        {
            UpdateDragData(context);

            base.OnDragMove(context);
        }

        public override void OnDragEnd(Autodesk.Catalyst.Components.Framework.Events.DragEventEndContext context)
        {
            UpdateDragData(context);

            base.OnDragEnd(context);
        }

        /// <summary>
        /// An aborted drag keeps the position and output curves from the last drag move.
        /// </summary>
        internal override void OnDragAbort()
        {
        }

        /// <summary>
        /// Each enable attaches the three HUD handlers once and OnModifierDisabled detaches them.
        /// The handlers ignore events for fields other than mParameterField.
        /// </summary>
        public override void OnModifierEnabled()
        {
            base.OnModifierEnabled();

            HUDEvents hudEvents = HUDController.HUDEvents;

            hudEvents.OnHUDEventValidateEditValue += new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }
        public override void OnModifierDisabled()
        {
            base.OnModifierDisabled();

            HUDEvents hudEvents = HUDController.HUDEvents;

            hudEvents.OnHUDEventValidateEditValue -= new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);
        }
        #endregion

        #region Helper functions
        /// <summary>
        /// The handle lands on the last curve's end, so the output becomes the whole path with the
        /// last curve cloned. The path must be non-empty when the flag is set.
        /// </summary>
        private void UpdateCurvesWithFullPath()
        {
            if (mUseFullPath)
            {
                Curve3d newCurve = mPathCurves[ mPathCurves.Count - 1];
                newCurve.hasEndPoint(ref mCurrentPosition);
                UpdateCurveData(mCurrentPosition, newCurve); 

                FwModifier.UpdateGraphics();
            }
        }
        /// <summary>
        /// Path curves before closestCurve are added unchanged, closestCurve is replaced by its
        /// part from its start to closestPoint, and later curves are dropped. Example: path [A, B,
        /// C], with the point halfway along line B, gives [A, segment from B's start to the point].
        /// A closestCurve that is null or not in the list adds every path curve.
        /// </summary>
        private void UpdateCurveData(Point3d closestPoint, Curve3d closestCurve)
        {
            mOutPutCurves.Clear();

            foreach (Curve3d curve in mPathCurves)
            {
                if (curve != closestCurve)
                {
                    mOutPutCurves.Add(curve);
                    continue;
                }
                else
                {
                    Point3d start = new Point3d();
                    curve.hasStartPoint(ref start);

                    Point3d end = new Point3d();
                    curve.hasEndPoint(ref end);

                    //in case the mouse is without any movement
                    if (start.distanceTo(closestPoint) < Tol.defaultTol.equalPoint &&
                        curve.isClosed() == false)
                    {
                        break;
                    }

                    //in case the mouse pointer hits the end
                    if (end.distanceTo(closestPoint) < Tol.defaultTol.equalPoint)
                    {
                        Curve3d newCurve = curve.Clone() as Curve3d;
                        mOutPutCurves.Add(newCurve);
                        break;
                    }


                    // A closest curve of any other type matches none of the branches below, adds
                    // nothing, and the loop goes on to the later curves.
                    LineSeg3d line = curve as LineSeg3d;
                    CircArc3d circle = curve as CircArc3d;
                    EllipArc3d ellip = curve as EllipArc3d;
                    NurbCurve3d nurb = curve as NurbCurve3d;
                    if(line != null)
                    {
                        LineSeg3d newLine = new LineSeg3d(start,closestPoint);

                        mOutPutCurves.Add(newLine);
                        break;
                    }

                    if (circle != null)
                    {
                        // The sweep is the signed angle from the start radius to the point radius,
                        // measured about the normal. The new arc keeps the center, reference
                        // vector, radius and start angle. A near-zero sweep on a closed circle
                        // becomes a full 2π turn.
                        Vector3d refVector = start - circle.center;
                        Vector3d refNormalizedVector = refVector.normal();

                        Vector3d newVector = closestPoint - circle.center;
                        Vector3d newNormalizedVector = newVector.normal();
                        Vector3d dirVector = circle.normal.normal();
                        double radians = refNormalizedVector.angleTo(newNormalizedVector, dirVector);

                        if (radians < Tol.defaultTol.equalAngle && circle.isClosed())
                        {
                            radians = Math.PI * 2;
                        }
                        CircArc3d newCircle = new CircArc3d(circle.center, dirVector, circle.refVec, circle.radius, circle.startAng, circle.startAng + radians);
                        mOutPutCurves.Add(newCircle);
                        break;
                    }

                    if (ellip != null)
                    {
                        // The start and handle points are converted to angle parameters, and a new
                        // arc on the same axes spans between them.
                        double startAngle = EllipArc3d.decomposePointIntoAngParam(ellip.center, ellip.majorAxis, ellip.minorAxis, start);
                        double endAngle = EllipArc3d.decomposePointIntoAngParam(ellip.center, ellip.majorAxis, ellip.minorAxis, closestPoint);

                        EllipArc3d newEllip = new EllipArc3d(ellip.center, ellip.majorAxis, ellip.minorAxis, startAngle, endAngle);
                        mOutPutCurves.Add(newEllip);
                        break;
                    }

                    if (nurb != null)
                    {
                        // The NURBS is trimmed from the lower end of its interval to the parameter
                        // of the handle point.
                        double endParm = nurb.paramOf(closestPoint);
                        NurbCurve3d trimmedCurve = FICurveUtil.GetTrimmedCurve(nurb, nurb.interval.lower, endParm);

                        mOutPutCurves.Add(trimmedCurve);
                        break;
                    }
                }        
            }
        }

        /// <summary>
        /// Derived class can do update accordingly
        /// </summary>
        protected virtual void UpdateDragData(DragEventContext context)
        {
            if (mUseFullPath)
            {
                return;
            }

            Curve3d closestCurve = null;
            Point3d pickPoint = new Point3d();

            ModelDocument modelDoc = Modifier.Application.ActiveDocument as ModelDocument;
            
            ModifierUtil.GetClosestCurve(context, modelDoc, mPathCurves, ref closestCurve, ref pickPoint);

            Point3d snapedPoint = Point3d.kOrigin;
            if (IsCloseToSnapPosition(pickPoint, ref snapedPoint))
            {
                pickPoint = snapedPoint;
            }

            mCurrentPosition = pickPoint;
            UpdateCurveData(pickPoint, closestCurve);
        }

        /// <summary>
        /// Returns the arc length covered by the handle, either as a fraction of the total or as a
        /// raw distance when mbDisplayDistance is set. Example: if the helper reports 15 covered
        /// out of 40, the result is 0.375, or 15 in distance mode. It also updates the
        /// closest-curve hint.
        /// </summary>
        internal double GetPercentCoveredOnClosestCurve()
        {
            Curve3d closestCurve = ModifierUtil.GetClosestCurve(mPathCurves, mCurrentPosition, mPreviousClosestCurve);
            mPreviousClosestCurve = closestCurve;

            List<Curve3d> inputCurves = new List<Curve3d>();

            if (mTreatCurveAsComposite)
            {
                inputCurves = mPathCurves;
            }
            else
            {
                inputCurves.Add(closestCurve);
            }

            CompositeCurveUtil helper = new CompositeCurveUtil(inputCurves);
            double dbLength = helper.GetArcLengthCoveredByPoint(mCurrentPosition);
            double dbTotalLength = helper.GetTotalArcLength();

            if (mbDisplayDistance)
            {
                return dbLength;
            }

            return (dbLength / dbTotalLength);
                
        }

        /// <summary>
        /// Both points are projected to device coordinates. The first snap point in list order
        /// within the threshold wins. snapedPos is left untouched when the result is false.
        /// </summary>
        bool IsCloseToSnapPosition(Point3d pos, ref Point3d snapedPos)
        {
            if (mSnapPoints == null)
            {
                return false;
            }

            foreach (Point3d pt in mSnapPoints)
            {
                Point2d ptSrc = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(pt);
                Point2d ptDest = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(pos);

                if (ptSrc.distanceTo(ptDest) <= SNAP_THRESHOLD)
                {
                    snapedPos = pt;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The field is shown only for an active handle on a non-empty path outside full-path mode.
        /// It is created once through HUDController with no unit, then its value and position are
        /// refreshed and it is made the active edit field. Otherwise an existing field is hidden,
        /// not destroyed.
        /// </summary>
        internal void UpdateDimension()
        {
            if( Active && mPathCurves.Count > 0 && !mUseFullPath )
            {
                if( mParameterField == null )
                {
                    HUDFields hudFields = HUDController.CreateFields();
                    if( hudFields != null )
                    {
                        mParameterField = hudFields.CreateEditField(UnitType.kUnitNone);
                    }
                }
                UpdateParameterFieldValue();
                UpdateParameterFieldPosition();
                HUDController.SetActiveEditField(mParameterField, true);
            }
            else
            {
                if (mParameterField != null)
                {
                    mParameterField.Owner.Display = false;
                }
            }
        }

        /// <summary>
        /// Releases the active edit field if it is this one, hides and removes its field group, and
        /// clears mParameterField so the next UpdateDimension creates a new one.
        /// </summary>
        protected override void DeleteHUDDimension(  )
        {
            if( mParameterField != null )
            {
                if( mParameterField.Active )
                {
                    HUDController.ActiveEditField = null;
                }

                HUDFields hudFields = mParameterField.Owner;
                if (hudFields != null)
                {
                    hudFields.Display = false;
                    HUDController.RemoveFields(hudFields);
                }

                mParameterField = null;
            }
            
            base.DeleteHUDDimension();
        }
        
        /// <summary>
        /// The value comes from GetPercentCoveredOnClosestCurve. Owner.Update runs only when the
        /// formatted text differs from what the field already shows.
        /// </summary>
        internal void UpdateParameterFieldValue()
        {
            if( mParameterField != null )
            {                
                string strEditValue = mParameterField.GetString(GetPercentCoveredOnClosestCurve());

                if (strEditValue != mParameterField.Value)
                {
                    mParameterField.Value = strEditValue;
                    mParameterField.Owner.Update();
                }
            }
        }

        /// <summary>
        /// Places the field 15 device units to the right of the handle's projection, truncated to
        /// integers, then converts that point to screen coordinates through the window's MDIChild.
        /// </summary>
        void UpdateParameterFieldPosition()
        {
            if (mParameterField != null)
            {
                ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
                ModelWindow window = doc.DefaultModelWindow;

                Point2d pt2 = window.WorldToDevice(mCurrentPosition);

                Point ptScreen = new Point((int)pt2.x + 15, (int)pt2.y);

                mParameterField.Owner.Position = window.MDIChild.PointToScreen(ptScreen);
            }
        }
        /// <summary>
        /// Works the opposite way to GetPercentCoveredOnClosestCurve. A fraction is multiplied by
        /// the total length (0.25 × 40 = 10), while a distance is used as is. In per-curve mode the
        /// curve chosen for the old position is kept. In composite mode the curve is chosen again
        /// at the new point, after the hint is set to the last path curve when the input is within
        /// tolerance of 1.0.
        /// </summary>
        internal virtual void UpdateGrabPoint(double percentDis)
        {
            Curve3d closestCurve = ModifierUtil.GetClosestCurve(mPathCurves, mCurrentPosition, mPreviousClosestCurve);
            
            List<Curve3d> inputCurves = new List<Curve3d>();

            if (mTreatCurveAsComposite)
            {
                inputCurves = mPathCurves;
            }
            else
            {
                inputCurves.Add(closestCurve);
            }

            CompositeCurveUtil helper = new CompositeCurveUtil(inputCurves);
            double dbTotalLength = helper.GetTotalArcLength();
            double dbLength = 0;
           
            if (mbDisplayDistance)
            {
                dbLength = percentDis;
            }
            else
            {
                dbLength = percentDis * dbTotalLength;
            }

            mCurrentPosition = helper.GetPointAtArcLength(dbLength);

            if (mTreatCurveAsComposite)
            {
                if (Math.Abs(percentDis - 1.0) < Tol.defaultTol.equalPoint )
                {
                    mPreviousClosestCurve = mPathCurves[mPathCurves.Count - 1];
                }
                closestCurve = ModifierUtil.GetClosestCurve(mPathCurves, mCurrentPosition, mPreviousClosestCurve);
            }

            UpdateCurveData(mCurrentPosition, closestCurve);
        }
        #endregion

        #region HUD

        /// <summary>
        /// In fraction mode a value outside [0, 1] is flagged as an error; in distance mode only
        /// negative values are. A value that fails to parse sets no error. The event is marked
        /// handled for this field in every case.
        /// </summary>
        private void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            if (context.EditField == mParameterField)
            {
                
                double editValue = 0.0;
                if (mParameterField.GetValue(out editValue))
                {
                    if (!mbDisplayDistance)
                    {
                        if ( editValue < 0.0 || editValue > 1.0 )
                        {
                            mParameterField.HasError = true;
                        }
                    }
                    else
                    {
                        if (editValue < 0.0)
                        {
                            mParameterField.HasError = true;
                        }
                    }
                }

                context.Handled = true;
            }
        }

        /// <summary>
        /// A valid, parsable value moves the handle, raises an End component event and redraws. The
        /// field is unlocked whether or not the value was applied.
        /// </summary>
        private void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == mParameterField)
            {
                if (!mParameterField.HasError)
                {
                    double percentDis = 0.0;
                    if (mParameterField.GetValue(out percentDis))
                    {
                        UpdateGrabPoint(percentDis);
                        FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
                        UpdateGraphics();
                    }
                }

                mParameterField.Locked = false;
                context.Handled = true;
            }
        }

        /// <summary>
        /// Unlocks the field on any HUD commit once a field exists, without checking which field
        /// the context refers to.
        /// </summary>
        void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (mParameterField != null)
            {
                mParameterField.Locked = false;
                context.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// A 5 × 5 device-unit rectangle whose top-left corner is the handle's projection.
        /// </summary>
        internal override System.Drawing.Rectangle GetOccupied2DArea()
        {
            Point2d pt2 = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            
            return new Rectangle((int)pt2.x, (int)pt2.y, 5, 5);
        }
    }
}
