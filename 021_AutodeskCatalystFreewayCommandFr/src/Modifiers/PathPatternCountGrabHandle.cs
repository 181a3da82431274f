/*
 * Lets the user set how many instances a path pattern has, either by dragging a sphere handle
 * along the pattern's path curves or by typing into a HUD count field. The handle's place is kept
 * as an arc length from the path start. SetPatternData derives that length from the pattern data,
 * and dragging recomputes it, then picks the count whose even spacing over the span between
 * StartPointDistance and TotalDistance best matches the dragged distance. Count changes are
 * written into the shared PathPatternData and announced through the owning
 * PathPatternCountModifier. HUD and camera handlers are attached in OnModifierEnabled and detached
 * in OnModifierDisabled.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Most pattern values are read straight through to mPatternData, so this handle and its
    /// modifier see the same state.
    /// </summary>
    class PathPatternCountGrabHandle : FreewayHUDModifierComponent
    {
        private PathPatternCountModifier mCountModifier;
        private PathPatternData mPatternData = null;
        private HUDEditField mCountField = null;
        /// <summary>
        /// Instance count when the current drag began; it caps the largest count that drag can
        /// choose.
        /// </summary>
        private int mDragBeginCount;
        /// <summary>
        /// Handle location on the path, as returned by GetPosition and passed to
        /// ComponentToScreenPoint; it is drawn by the graphics methods and used to place the count
        /// field.
        /// </summary>
        private Point3d mCurrentPosition;
        Point3d mGlyphPoint = Point3d.kOrigin;
        /// <summary>
        /// Arc length of the handle from the start of the path, clamped by SetPatternData and
        /// UpdateCurrentDistanceData.
        /// </summary>
        double mCurrentDistance;
        Curve3d mPreviousClosestCurve;

        /// <summary>
        /// Both arguments are required. SetPatternData places the handle, but the count field is
        /// only created later by UpdateDimension, so it is still null here.
        /// </summary>
        public PathPatternCountGrabHandle(PathPatternCountModifier modifier, PathPatternData patternData)
            : base(modifier)
        {
            if (modifier == null)
            {
                throw new System.ArgumentException("Parameter modifier cannot be null");
            }
            if (patternData == null)
            {
                throw new System.ArgumentException("Parameter patternData cannot be null");
            }

            UniqueIdentifier = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.ModifierIdentification.PathPatternCountModifierId;

            mCountModifier = modifier;
            this.SetPatternData(patternData);
        }
        internal PathPatternData PatternData
        {
            get
            {
                return mPatternData;
            }
        }
        private PathPatternType PatternType
        {
            get
            {
                return mPatternData.PatternType;
            }
        }
        public int InstanceCount
        {
            get
            {
                return mPatternData.InstanceCount;
            }
        }
        public bool MidPlane
        {
            get
            {
                return mPatternData.MidPlane;
            }
        }
        public List<Curve3d> PathCurves
        {
            get
            {
                return mPatternData.Path;
            }
        }
        public double StartPointDistance
        {
            get
            {
                return mPatternData.StartPointDistance;
            }
            set
            {
                mPatternData.StartPointDistance = value;
            }
        }
        public double TotalDistance
        {
            get
            {
                return mPatternData.TotalDistance;
            }
            set
            {
                mPatternData.TotalDistance = value;
            }
        }
        public double TotalDeltaDistance
        {
            get
            {
                // Length of the patterned span whichever end lies further along the path; e.g.
                // start 60 and total 10 give 50.
                return System.Math.Abs(mPatternData.TotalDistance - mPatternData.StartPointDistance);
            }
        }

        public Point3d StartPosition
        {
            get
            {
                return GetPosition(StartPointDistance);
            }
        }
        public Point3d EndPosition
        {
            get
            {
                return GetPosition(TotalDistance);
            }
        }
        public Point3d CurrentPosition
        {
            get
            {
                return mCurrentPosition;
            }
        }

        private Point3d ReferencePoint
        {
            get
            {
                return mPatternData.ReferencePoint;
            }
        }

        private Matrix3d ComponentToWorldTransform
        {
            get
            {
                return mPatternData.ComponentToWorldTransform;
            }
        }

        private Matrix3d WorldToComponentTransform
        {
            get
            {
                return mPatternData.WorldToComponentTransform;
            }
        }

        #region Edit Field Events
        /// <summary>
        /// Flags the typed value as an error when it is not a whole number, lies outside
        /// CircularPatternData's LowerValue to UpperValue range, or is even while MidPlane is set.
        /// A value that fails to parse leaves HasError untouched. E.g. 4.0 passes without MidPlane,
        /// while 4.3 rounds to 4 and fails as non-integral.
        /// </summary>
        private void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            if (context.EditField == mCountField)
            {
                double value;
                if (mCountField.GetValue(out value))
                {
                    // Adding 0.5 and then truncating rounds a positive value to the nearest
                    // integer, e.g. 6.7 becomes 7.
                    int count = (int)(value + 0.5);
                    if (value != count)
                    {
                        mCountField.HasError = true;
                    }
                    if (count < CircularPatternData.LowerValue || count > CircularPatternData.UpperValue)
                    {
                        mCountField.HasError = true;
                    }
                    if (MidPlane == true && count % 2 == 0)
                    {
                        mCountField.HasError = true;
                    }
                }

                context.Handled = true;
            }
        }
        /// <summary>
        /// Applies an accepted edit to the pattern and redraws. The field is unlocked whether or
        /// not the value was applied.
        /// </summary>
        private void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == mCountField)
            {
                if (!mCountField.HasError)
                {
                    double value = 0.0;
                    if (mCountField.GetValue(out value))
                    {
                        UpdateInstanceCount((int)(value + 0.5));
                        mCountModifier.UpdateGraphics();
                    }
                }
                mCountField.Locked = false;

                context.Handled = true;
            }
        }

        /// <summary>
        /// Committing any HUD edit unlocks the count field.
        /// </summary>
        private void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (mCountField != null)
            {
                mCountField.Locked = false;
                context.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Subscribes to HUD edit events and the camera end event. If the count field already
        /// exists, it is then moved to the handle and made the active edit field.
        /// </summary>
        public override void OnModifierEnabled()
        {
            base.OnModifierEnabled();

            #region Event Registration
            HUDEvents hudEvents = HUDController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue += new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged += new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit += new HUDEventContextHandler(hudEvents_OnHUDEventCommit);

            CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd += new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);

            #endregion

            if (mCountField != null)
            {
                UpdateCountFieldsPosition(false);
                HUDController.SetActiveEditField(mCountField, true);
            }

        }

        /// <summary>
        /// Undoes each subscription made in OnModifierEnabled and hides the count field without
        /// destroying it, so it can be shown again later. Each -= builds a new delegate, which
        /// still removes the handler because delegates compare equal by target and method.
        /// </summary>
        public override void OnModifierDisabled()
        {
            base.OnModifierDisabled();
            #region Event deregistration
            HUDEvents hudEvents = HUDController.HUDEvents;

            hudEvents.OnHUDEventValidateEditValue -= new HUDEditEventContextHandler(hudEvents_OnValidateEditValue);
            hudEvents.OnHUDEventEditValueChanged -= new HUDEditEventContextHandler(hudEvents_OnEditValueChanged);
            hudEvents.OnHUDEventCommit -= new HUDEventContextHandler(hudEvents_OnHUDEventCommit);

            CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd -= new CameraEventContextHandler(cameraEvents_OnCameraEventOperationEnd);
            #endregion
            if (mCountField != null)
            {
                mCountField.Owner.Display = false;
            }
        }

        /// <summary>
        /// Clears the count field as the active edit field first if it holds focus. It then hides
        /// and removes the field's HUD group and nulls the field, so UpdateDimension will build a
        /// new one.
        /// </summary>
        protected override void DeleteHUDDimension()
        {
            if (mCountField != null)
            {
                if (mCountField.Active)
                {
                    HUDController.ActiveEditField = null;
                }

                HUDFields owner = mCountField.Owner;
                if (owner != null)
                {
                    owner.Display = false;
                    HUDController.RemoveFields(owner);
                }
                mCountField = null;
            }
            base.DeleteHUDDimension();
        }

        /// <summary>
        /// After the camera stops, the handle's screen projection has changed, so a visible field
        /// is moved to follow it.
        /// </summary>
        private void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            if (mCountField != null && mCountField.Owner.Displayed)
            {
                UpdateCountFieldsPosition(true);
            }
        }

        /// <summary>
        /// Recomputes the handle position, distance and count from the pointer before the base
        /// class handles the move.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            UpdateDragData(context);
            base.OnDragMove(context);
        }
        /// <summary>
        /// Asks the count modifier to redraw once the drag has finished.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
            mCountModifier.UpdateGraphics();
        }
        /// <summary>
        /// Any typed count still being edited is committed before the drag starts. The count at
        /// this moment bounds the counts the drag may pick.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            if (mCountField != null && mCountField.Editing)
            {
                bool editSuccessfull = false;
                mCountField.Controller.CommitEditing(out editSuccessfull);
            }
            mDragBeginCount = this.InstanceCount;
        }
        internal override void OnDragAbort()
        {
        }
        /// <summary>
        /// Moves the handle sphere registered under "pointOnCurveGroup" to the current position and
        /// keeps it selectable only while the modifier is enabled. It then re-adds the path curves
        /// to the modifier's graphics cache.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            // Null when CreateGraphicalRepresentation returned early for a Path-type pattern.
            Node pointOnCurveGroup = GetNodeForUpdate("pointOnCurveGroup");
            if (pointOnCurveGroup != null)
            {
                Matrix3d mat = new Matrix3d(true);
                mat.setTranslation(mCurrentPosition);
                pointOnCurveGroup.Attributes.SetTransform(mat, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));
                pointOnCurveGroup.Attributes.SetSelectability(Modifier.Enabled, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));
                UpdateColor(pointOnCurveGroup);
            }

            #region Line Curves
            Color color = Color.FromArgb(24, 150, 243);
            ModifierUtil.AddCurveInstances(PathCurves, this, 4f, color, FwModifier.GraphicsCache as Group);
            #endregion
        }

        /// <summary>
        /// Builds the handle as a sphere of radius 7 at the current position, drawn always on top,
        /// unclipped and kept for good, with this component stored as UserData. The path curves are
        /// added in the same blue used for updates. A Path-type pattern gets neither the handle nor
        /// the curves.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // Do not show the grab handle for Path Type Pattern
            if (mPatternData.PatternType == PathPatternType.Path)
            {
                return;
            }

            #region Grab Handle
            Geometry handle = Autodesk.Catalyst.Components.Display.Geometry.Geometry.CreateSphere(((StorageObject)topNode)._StorageProvider,
                    new Point3d(0, 0, 0), 7.0);
            handle.PickPriority = (byte)RenderPasses.Other;

            Instance handleInstance = new Instance(handle);
            handleInstance.Attributes.SetSelectability(true, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));
            handleInstance.UserData = this;

            Matrix3d mat = new Matrix3d(true);
            mat.setTranslation(mCurrentPosition);
            handleInstance.Attributes.SetTransform(mat, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));

            PixelScalingAttribute pixelScalingAttribute = new PixelScalingAttribute(1f);
            handleInstance.Attributes.Add(pixelScalingAttribute);
            handleInstance.Attributes.SetClipability(false, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));

            if (Modifier.Enabled)
                handleInstance.Attributes.SetSelectability(true, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));

            handleInstance.Attributes.SetDepthLayer((byte)(DepthLayers.AlwaysOnTop), (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));

            handleInstance.Attributes.SetLongevity(Autodesk.Catalyst.Components.Display.Attributes.LongevityAttribute.Durations.Forever, (byte)(RenderPasses.Interactive | RenderPasses.ShiftInteractive | RenderPasses.CopyInteractive));
            UpdateColor(handleInstance);

            topNode.AddNode(handleInstance);
            // This key must match the one UpdateGraphicalRepresentation looks up.
            AddNodeForUpdate("pointOnCurveGroup", handleInstance);
            #endregion

            #region Line Curves
            Color color = Color.FromArgb(24, 150, 243);
            ModifierUtil.AddCurveInstances(PathCurves, this, 4f, color, topNode);
            #endregion

       }
        
        /// <summary>
        /// Writes the count only when it differs, so the count-changed event fires only on a real
        /// change.
        /// </summary>
        internal void UpdateInstanceCount(int count)
        {
            if (mPatternData.InstanceCount != count)
            {
                mPatternData.InstanceCount = count;
                
                mCountModifier.FireCountChangedEvent();
            }
        }

        /// <summary>
        /// Replaces the pattern data and places the handle. For Fit patterns the handle sits one
        /// spacing step past the start: start + span/(count-1), or with MidPlane start +
        /// span/((count+1)/2 - 1) using integer division. E.g. start 0, total 100 and count 5 give
        /// 25, or 50 with MidPlane. Other types put the handle at TotalDistance. The result is
        /// clamped to the path length, and an existing count field is refreshed. A null argument is
        /// ignored.
        /// </summary>
        internal void SetPatternData(PathPatternData patternData)
        {
            if (patternData != null)
            {
                mPatternData = patternData;
                if (mPatternData.PatternType == PathPatternType.Fit)
                {
                    if (!mPatternData.MidPlane)
                    {
                        mCurrentDistance = mPatternData.StartPointDistance + (mPatternData.TotalDistance - mPatternData.StartPointDistance)/(InstanceCount - 1);
                    }
                    else
                    {
                        mCurrentDistance = mPatternData.StartPointDistance + (mPatternData.TotalDistance - mPatternData.StartPointDistance) / ((InstanceCount+1)/2 - 1);
                    }
                }
                else
                {
                    mCurrentDistance = mPatternData.TotalDistance;
                }

                double dataCurveLength = PathPatternData.CalLen(mPatternData.Path);
                if (mCurrentDistance > dataCurveLength)
                {
                    mCurrentDistance = dataCurveLength;
                }
                mCurrentPosition = GetPosition(mCurrentDistance);

                if (mCountField != null)
                {
                    UpdateCountFieldValue(false);
                    UpdateCountFieldsPosition(false);
                    mCountField.Owner.Update();
                }
            }
        }

        /// <summary>
        /// Snaps the pointer to the nearest point on the path curves and converts it into an arc
        /// length. A count is then derived from how far that length lies from the start point.
        /// </summary>
        protected virtual void UpdateDragData(DragEventContext context)
        {
            Curve3d  closestCurve = null;
            Point3d closestPoint = new Point3d();
            ModelDocument activeDoc = Modifier.Application.ActiveDocument as ModelDocument;
            ModifierUtil.GetClosestCurve(context, activeDoc, PathCurves, ref closestCurve, ref closestPoint);

            mCurrentPosition = closestPoint;

            UpdateCurrentDistanceData(closestPoint, closestCurve);

            // Update the instance count based on Current Distance and Start point distance based on the mouse position
            UpdateInstanceCount(System.Math.Abs(mCurrentDistance - this.StartPointDistance));
            UpdateCountFieldsPosition(true);
        }

        /// <summary>
        /// Measures how far along the path closestPoint lies. Every curve before closestCurve is
        /// collected whole and closestCurve is trimmed to end at the point, then
        /// PathPatternData.CalLen sums their lengths. The result is clamped to the span between
        /// StartPointDistance and TotalDistance.
        /// </summary>
        private void UpdateCurrentDistanceData(Point3d closestPoint, Curve3d closestCurve)
        {
            List<Curve3d> path = new List<Curve3d>();
            //calculate the curve from start to current mouse point
            foreach (Curve3d curve in PathCurves)
            {
                if (curve != closestCurve)
                {
                    path.Add(curve);
                }
                else
                {
                    Point3d start = new Point3d();
                    curve.hasStartPoint(ref start);

                    Point3d end = new Point3d();
                    curve.hasEndPoint(ref end);
                    // A point at the start of an open curve adds nothing from that curve. On a
                    // closed curve the start is also the end, so the check falls through.
                    if (start.distanceTo(closestPoint) < Tol.defaultTol.equalPoint && !curve.isClosed())
                    {
                        break;
                    }
                    else if (end.distanceTo(closestPoint) < Tol.defaultTol.equalPoint)
                    {
                        Curve3d cloneCurve = curve.Clone() as Curve3d;
                        path.Add(cloneCurve);
                        break;
                    }

                    LineSeg3d line = curve as LineSeg3d;
                    CircArc3d arc = curve as CircArc3d;
                    EllipArc3d ellArc = curve as EllipArc3d;
                    NurbCurve3d nurbCurve = curve as NurbCurve3d;

                    if (line != null)
                    {
                        LineSeg3d newLine = new LineSeg3d(start, closestPoint);
                        path.Add(newLine);
                        break;
                    }
                    else if (arc != null)
                    {
                        // The swept angle runs from the start direction to the pointer direction
                        // about the arc's normal. The new arc keeps the original center, radius
                        // and start angle; e.g. a pointer a quarter turn past the start gives an
                        // angle of π/2.
                        Vector3d normalStart = start - arc.center;
                        Vector3d vs = normalStart.normal();
                        Vector3d normalMouse = closestPoint - arc.center;
                        Vector3d vm = normalMouse.normal();
                        Vector3d normal = arc.normal.normal();
                        double ang = vs.angleTo(vm, normal);

                        // On a closed arc, a near-zero angle is taken as a full turn, so the whole
                        // circle is used.
                        if (ang < Tol.defaultTol.equalAngle && arc.isClosed())
                        {
                            ang = 2.0 * System.Math.PI;
                        }

                        CircArc3d newArc = new CircArc3d(arc.center, normal, arc.refVec, arc.radius, arc.startAng, arc.startAng + ang);
                        path.Add(newArc);
                        break;
                    }
                    else if (ellArc != null)
                    {
                        // The trimmed ellipse runs from the angle parameter of the curve's start
                        // to that of the pointer.
                        double startP = EllipArc3d.decomposePointIntoAngParam(ellArc.center, ellArc.majorAxis, ellArc.minorAxis, start);
                        double endP = EllipArc3d.decomposePointIntoAngParam(ellArc.center, ellArc.majorAxis, ellArc.minorAxis, closestPoint);
                        EllipArc3d newArc = new EllipArc3d(ellArc.center, ellArc.majorAxis, ellArc.minorAxis, startP, endP);
                        path.Add(newArc);
                        break;
                    }
                    else if (nurbCurve != null)
                    {
                        // The NURBS curve is trimmed from its lowest parameter up to the pointer's
                        // parameter.
                        double endP = nurbCurve.paramOf(closestPoint);
                        NurbCurve3d newCurve = Autodesk.Catalyst.Freeway.Components.FIUtility.FICurveUtil.GetTrimmedCurve(nurbCurve, nurbCurve.interval.lower, endP);
                        path.Add(newCurve);
                        break;
                    }
                }
            }

            #region Since Path Pattern for kBetween && kEndPoint are same
            // A distance outside the span snaps to its nearer end, and the handle moves to that
            // end point as well. E.g. with start 10 and total 60, 5 becomes 10 at StartPosition,
            // 80 becomes 60 at EndPosition, and 30 is kept at the pointer's point.
            double distance = PathPatternData.CalLen(path);
            if (distance < this.StartPointDistance && distance < this.TotalDistance)
            {
                if (StartPointDistance < TotalDistance)
                {
                    mCurrentDistance = StartPointDistance;
                    mCurrentPosition = StartPosition;
                }
                else
                {
                    mCurrentDistance = TotalDistance;
                    mCurrentPosition = EndPosition;
                }
            }
            else if (distance > this.StartPointDistance && distance > this.TotalDistance)
            {
                if (StartPointDistance > TotalDistance)
                {
                    mCurrentDistance = StartPointDistance;
                    mCurrentPosition = StartPosition;
                }
                else
                {
                    mCurrentDistance = TotalDistance;
                    mCurrentPosition = EndPosition;
                }

            }
            else
            {
                mCurrentDistance = distance;
            }
            #endregion
        }


        /// <summary>
        /// Treats dragDistance as the wanted spacing and picks the count whose even spacing
        /// span/(count-1) is closest. Candidates run from 2 (3 with MidPlane) up to the drag-start
        /// count plus 3 (plus 4), stepping by 2 with MidPlane so counts stay odd; ties keep the
        /// smaller count. E.g. span 100, start count 4, drag 30: counts 2 to 7 give spacings 100,
        /// 50, 33.3, 25, 20, 16.7, so 4 wins. A drag at or beyond the span gives the minimum count.
        /// </summary>
        private void UpdateInstanceCount(double dragDistance)
        {
            if (dragDistance <= 0)
            {
                return;
            }
            int instanceCount = (MidPlane) ? 3 : 2;
            int maxInstanceCount = mDragBeginCount + ( (MidPlane) ? 4 : 3);
            double totalDistance = System.Math.Abs(TotalDeltaDistance);
            double minDifference = totalDistance;
            if (dragDistance > 0 && dragDistance < totalDistance)
            {
                int instanceIncrement = (MidPlane) ? 2 : 1;
                for (int i = instanceCount; i <= maxInstanceCount; i += instanceIncrement)
                {
                    double instanceDistance = (i > 1 ? totalDistance / (i-1) : 0.0);
                    double currentDifference = System.Math.Abs(instanceDistance - dragDistance);
                    if (currentDifference < minDifference)
                    {
                        instanceCount = i;
                        minDifference = currentDifference;
                    }
                }
            }
            // The new count reaches the pattern only through UpdateCountFieldValue, which acts
            // only when a count field exists.
            if (instanceCount != InstanceCount)
            {
                if (instanceCount > 1)
                {
                    UpdateCountFieldValue(instanceCount);
                }
            }
        }
        /// <summary>
        /// Pushes a count from a drag into the field text. Only when the text actually changes is
        /// the count written to the pattern data and the count-changed event fired.
        /// </summary>
        internal void UpdateCountFieldValue(int count)
        {
            if (mCountField != null)
            {
                string value = count.ToString();
                if (value != mCountField.Value)
                {
                    mCountField.Value = value;
                    mCountField.Owner.Update();

                    mPatternData.InstanceCount = count;
                    mCountModifier.FireCountChangedEvent();
                }
            }
        }

        /// <summary>
        /// Treats all path curves as one composite curve and returns the point at the given arc
        /// length from its start.
        /// </summary>
        private Point3d GetPosition(double distance)
        { 
            CompositeCurveUtil utility = new CompositeCurveUtil(PathCurves);
            return utility.GetPointAtArcLength(distance);
        }

        #region HUD Dimension - Count Field
        /// <summary>
        /// While the component is active, the HUD count field is created on first use, filled with
        /// the current count, placed by the handle and made the active edit field. Otherwise an
        /// existing field is hidden.
        /// </summary>
        internal virtual void UpdateDimension(Group topNode)
        {
            if (this.Active == true)
            {
                if (mCountField == null)
                {
                    HUDFields hudFields = HUDController.CreateFields(false);
                    if (hudFields != null)
                    {
                        mCountField = hudFields.CreateEditField(UnitType.Scalar, -1);
                    }
                }

                UpdateCountFieldValue(false);
                UpdateCountFieldsPosition(false);

                // This will temporarily lock the value it will unlock when doing anything else, value will be updated when doing 'Enter'
                HUDController.SetActiveEditField(mCountField, true);
                
            }
            else if (mCountField != null)
            {
                mCountField.Owner.Display = false;
            }
        }

        /// <summary>
        /// Projects the handle to screen coordinates and offsets the field by (-8, 8) pixels. With
        /// display false, the position is stored without refreshing the field.
        /// </summary>
        private void UpdateCountFieldsPosition(bool display)
        {
            if (mCountField == null)
                return;

            if (mPatternData != null)
            {
                Point point = mPatternData.ComponentToScreenPoint(mCurrentPosition);
                point.Offset(-8, 8);
                mCountField.Owner.Position = point;
                if (display)
                    mCountField.Owner.Update();
            }
        }

        /// <summary>
        /// Copies the pattern's InstanceCount into the field, the reverse direction of the int
        /// overload. The field group is refreshed in every case.
        /// </summary>
        internal void UpdateCountFieldValue(bool display)
        {
            if (mCountField != null)
            {
                mCountField.SetValue(this.InstanceCount);
                mCountField.Owner.Update();
            }
        }
        #endregion
    }
}
