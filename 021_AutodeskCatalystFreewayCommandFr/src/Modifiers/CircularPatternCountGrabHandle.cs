/*
 * Provides a draggable ring with a marker and a typed HUD field that both set the instance count
 * of a circular pattern. Pattern geometry and the count live in a CircularPatternData object
 * shared with the owning CircularPatternCountModifier, and count changes go through
 * UpdateInstanceCount, which fires the modifier's count-changed event. While dragging,
 * UpdateDragData projects the cursor onto the pattern's circle, moves the grab point there and
 * snaps the angle to the nearest candidate count; at drag end the grab point jumps to that count's
 * grid position. Typed values are validated, then applied directly. The HUD field is created
 * lazily in UpdateDimension, shown while the modifier is enabled and removed in
 * DeleteHUDDimension.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A grab handle used by the circular pattern count by modifier CircularPatternCountModifier to define the instance count.
    /// </summary>
    internal class CircularPatternCountGrabHandle : FreewayHUDModifierComponent
    {

        /// <summary>
        /// PatternData and every property after it up to WorldToComponentTransform read straight
        /// from mPatternData, so they report whatever object SetPatternData last stored rather than
        /// a snapshot.
        /// </summary>
        internal CircularPatternData PatternData
        {
            get
            {
                return this.mPatternData;
            }
        }

        private CircularPatternType PatternType
        {
            get
            {
                return this.mPatternData.PatternType;
            }
        }

        public int InstanceCount
        {
            get
            {
                return this.mPatternData.InstanceCount;
            }
        }

        private Point3d CenterPoint
        {
            get
            {
                return this.mPatternData.CenterPoint;
            }
        }

        private Vector3d Normal
        {
            get
            {
                return this.mPatternData.Normal;
            }
        }

        private Point3d ReferencePoint
        {
            get
            {
                return this.mPatternData.ReferencePoint;
            }
        }

        private Point3d StartPoint
        {
            get
            {
                return this.mPatternData.StartPoint;
            }
        }

        /// <summary>
        /// Gets the end point of the pattern
        /// </summary>
        private Point3d EndPoint
        {
            get
            {
                return this.mPatternData.EndPoint;
            }
        }

        private double StartAngle
        {
            get
            {
                return this.mPatternData.StartAngle;
            }
        }

        private double EndAngle
        {
            get
            {
                return this.mPatternData.EndAngle;
            }
        }

        /// <summary>
        /// Gets the total angle of the pattern. Note that the value is always positive
        /// </summary>
        private double TotalAngle
        {
            get
            {
                return this.mPatternData.TotalAngle;
            }
        }

        private double Radius
        {
            get
            {
                return this.mPatternData.Radius;
            }
        }

        private Vector3d ReferenceDirection
        {
            get
            {
                return this.mPatternData.ReferenceDirection;
            }
        }

        private Plane CirclePlane
        {
            get
            {
                return this.mPatternData.CirclePlane;
            }
        }

        private Plane WorldCirclePlane
        {
            get
            {
                return this.mPatternData.WorldCirclePlane;
            }
        }

        private Matrix3d ComponentToWorldTransform
        {
            get
            {
                return this.mPatternData.ComponentToWorldTransform;
            }
        }

        private Matrix3d WorldToComponentTransform
        {
            get
            {
                return this.mPatternData.WorldToComponentTransform;
            }
        }

        /// <summary>
        /// Gets or sets the GrabPoint
        /// </summary>
        private Point3d GrabPoint
        {
            get
            {
                return this.mGrabPoint;
            }
            set
            {
                this.mGrabPoint = value;
            }
        }

        /// <summary>
        /// Angle of the grab point from ReferenceDirection about Normal, as set by UpdateDragData;
        /// UpdateGrabPoint reads it to decide which side of the ring the grab point goes on.
        /// </summary>
        internal double CurrentAngle
        {
            get
            {
                return this.mCurrentAngle;
            }

            set
            {
                // The value is stored before snapping because UpdateGrabPoint later reads it to
                // choose a side.
                this.mCurrentAngle = value;
                // mCurrentAngle is a double, so this resolves to the snapping overload
                // UpdateInstanceCount(double), not the int overload that writes the count
                // directly.
                this.UpdateInstanceCount(this.mCurrentAngle);
            }
        }

        private double RingThickness
        {
            get
            {
                // Converts kRingScreenThickness pixels into a world length at the grab point, so
                // the ring's width is recomputed each time the graphics are rebuilt.
                return this.mPatternData.GetWorldSize(kRingScreenThickness, this.GrabPoint);
            }
        }

        #region HUD event handlers

        private void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            if (context.EditField == this.mCountField)
            {
                double dInstanceCount;
                if (this.mCountField.GetValue(out dInstanceCount))
                {
                    int instanceCount = (int)(dInstanceCount + 0.5); // an "int" typecast only takes the integer part of the value, so add 0.5 to get the rounded value.
                    // Rejects non-integers: typing 4.5 gives instanceCount 5, which differs from
                    // 4.5 and flags an error, while 4.0 passes.
                    if (dInstanceCount != instanceCount)
                    {
                        this.mCountField.HasError = true;
                    }

                    // The allowed range comes from CircularPatternData, currently 2 to 1000, so 1
                    // or 1001 is flagged.
                    if (instanceCount < CircularPatternData.LowerValue || instanceCount > CircularPatternData.UpperValue)
                    {
                        this.mCountField.HasError = true;
                    }

                    // A mid pattern needs an odd count, so 6 is flagged and 7 passes.
                    if (this.PatternType == CircularPatternType.Mid && instanceCount % 2 == 0)
                    {
                        this.mCountField.HasError = true;
                    }
                }

                // The event is marked handled even when GetValue fails, and in that case nothing
                // is flagged.
                context.Handled = true;
            }
        }

        private void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if (context.EditField == this.mCountField)
            {
                // A value flagged by the validator is not applied, but the field is still unlocked
                // below.
                if (!this.mCountField.HasError)
                {
                    double count = 0;
                    if (this.mCountField.GetValue(out count))
                    {
                        // The int cast selects the int overload, which writes the count without
                        // the drag candidate list, so a typed 7 or 100 is accepted for a full
                        // pattern even though dragging never offers them.
                        this.UpdateInstanceCount((int)(count + 0.5));
                        // Moves the grab point to the grid position of the typed count before the
                        // modifier redraws.
                        this.UpdateGrabPoint();

                        this.mCountModifier.UpdateGraphics();
                    }
                }

                // Unlock the HUD edit field so that it keeps track of the mouse move position
                this.mCountField.Locked = false;

                context.Handled = true;
            }
        }

        private void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if (this.mCountField != null)
            {
                this.mCountField.Locked = false;

                // No matter the Edit Control is doing something else, we need to active the HUD
                context.Handled = true;
            }
        }

        #endregion

        #region UI life cycle functions

        /// <see cref="IModifierComponent.OnModifierEnabled"/>
        public override void OnModifierEnabled()
        {
            base.OnModifierEnabled();

            // Hook onto the HUD event
            HUDEvents hudEvents = this.HUDController.HUDEvents;
            // These three subscriptions are undone with the same handlers in OnModifierDisabled; a
            // handler added here but not removed there would keep firing after the modifier is
            // disabled.
            hudEvents.OnHUDEventValidateEditValue += this.hudEvents_OnValidateEditValue;
            hudEvents.OnHUDEventEditValueChanged += this.hudEvents_OnEditValueChanged;
            hudEvents.OnHUDEventCommit += this.hudEvents_OnHUDEventCommit;

            // Add to Camera Event, so that when the camera event ends, update the position of the HUD
            CameraEvents cameraEvents = this.HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            // The HUD field sits at a screen position derived from the grab point, so it must be
            // repositioned once the camera stops moving.
            cameraEvents.OnCameraEventOperationEnd += this.cameraEvents_OnCameraEventOperationEnd;

            // Activate HUD controls
            if (this.mCountField != null)
            {
                // The field is positioned before it is activated, so it does not appear at a stale
                // location.
                this.UpdateCountFieldsPosition(false);
                this.HUDController.SetActiveEditField(this.mCountField, true);
            }
        }

        /// <see cref="IModifierComponent.OnModifierDisabled"/>
        public override void OnModifierDisabled()
        {
            base.OnModifierDisabled();

            // Unhook from the HUD events
            HUDEvents hudEvents = this.HUDController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue -= this.hudEvents_OnValidateEditValue;
            hudEvents.OnHUDEventEditValueChanged -= this.hudEvents_OnEditValueChanged;
            hudEvents.OnHUDEventCommit -= this.hudEvents_OnHUDEventCommit;

            // Unhook from the Camera Event
            CameraEvents cameraEvents = this.HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd -= this.cameraEvents_OnCameraEventOperationEnd;

            // Hide the HUD controls
            if (this.mCountField != null)
            {
                // The fields are only hidden here; DeleteHUDDimension is what removes them from
                // the controller.
                this.mCountField.Owner.Display = false;
            }
        }

        /// <see cref="FreewayHUDModifierComponent.DeleteHUDDimension"/>
        protected override void DeleteHUDDimension()
        {
            // Remove and delete the HUD edit field
            if (this.mCountField != null)
            {
                // The active field is cleared before its fields are removed, so the controller
                // does not keep a removed field as its active one.
                if (this.mCountField.Active)
                {
                    this.HUDController.ActiveEditField = null;
                }

                HUDFields fields = this.mCountField.Owner;
                if (fields != null)
                {
                    fields.Display = false;
                    this.HUDController.RemoveFields(fields);
                }

                // Clearing the reference lets UpdateDimension create a fresh field on its next
                // active call.
                this.mCountField = null;
            }

            base.DeleteHUDDimension();
        }

        /// <summary>
        /// When camera event ends, update the positions of the HUD Edit fields
        /// </summary>
        /// <param name="context"></param>
        private void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            // Only a displayed field is moved, and true asks for an immediate refresh.
            if (this.mCountField != null && this.mCountField.Owner.Displayed)
            {
                this.UpdateCountFieldsPosition(true);
            }
        }

        /// <see cref="FreewayHUDModifierComponent.OnDragBegin"/>
        public override void OnDragBegin(DragEventContext context)
        {
            // An edit still being typed is committed first, so it is finished before the drag
            // starts changing the count.
            if (this.mCountField != null && this.mCountField.Editing)
            {
                bool committed;
                this.mCountField.Controller.CommitEditing(out committed);
            }

            base.OnDragBegin(context);
        }

        public override void OnDragMove(DragEventContext context)
        {
            // The grab point and count are updated from the cursor before the base class handles
            // the move.
            this.UpdateDragData(context);
            base.OnDragMove(context);
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);

            // During the drag the grab point followed the cursor; here it snaps to the grid
            // position of the final count.
            this.UpdateGrabPoint();
            this.mCountModifier.UpdateGraphics();
        }

        /// <summary>
        /// Nothing is restored on abort; the count and grab point keep the values last set during
        /// the drag.
        /// </summary>
        internal override void OnDragAbort()
        {
        }

        #endregion

        #region Graphical Representation & Updates

        /// <see cref=" FreewayHUDModifierComponent.UpdateGraphicalRepresentation"/>
        protected override void UpdateGraphicalRepresentation()
        {
            // Existing nodes for this component are cleared first so the ring and marker are not
            // drawn twice.
            this.ClearNodesForThisComponent();
            this.CreateGraphicalRepresentation(this.FwModifier.GraphicsCache as Group);
        }

        /// <see cref="FreewayHUDModifierComponent.CreateGraphicalRepresentation"/>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            double radius = this.Radius;
            // A zero radius means the centre and reference point coincide, so no ring can be built
            // and nothing is added to topNode.
            if (Tol.defaultTol.isZero(radius))
            {
                return;
            }

            // Create the ring
            Group patternGroup = new Group(topNode._StorageProvider);
            topNode.AddNode(patternGroup);

            // Transform the group to wrap the ring around the base of the cylinder
            TransformAttribute tf;
            // The component-to-world transform is attached only when it is not the identity; the
            // ring itself is built in component space.
            if (!this.ComponentToWorldTransform.isIdentity())
            {
                tf = new TransformAttribute(this.ComponentToWorldTransform);
                patternGroup.Attributes.Add(tf);
            }

            // Create the ring around the circle which is around the base of the cylinder.
            double ringThickness = this.RingThickness;
            // Splits the thickness evenly around the radius, for example radius 10 and thickness
            // 0.4 give an inner radius of 9.8 and an outer radius of 10.2.
            double halfRingThickness = ringThickness * 0.5;
            double innerRadius = radius - halfRingThickness;
            double outerRadius = radius + halfRingThickness;
            int nSegments = 160;
            // The arc runs from StartAngle to EndAngle: 0 to 2π for a full pattern, 0 to
            // TotalAngle for an angle pattern, and -TotalAngle/2 to TotalAngle/2 for a mid
            // pattern.
            Geometry geom = Geometry.CreateRing(topNode._StorageProvider, this.CenterPoint, this.Normal, this.ReferenceDirection,
                innerRadius, outerRadius, nSegments, this.StartAngle, this.EndAngle);
            geom.PickPriority = 10;
            Instance ringRepresentation = new Instance(geom);
            // Tags the ring instance with this handle, as MarkPosition does for the sphere.
            ringRepresentation.UserData = this;

            // Color material
            StdMaterial stdMaterial = new StdMaterial(topNode._StorageProvider);
            stdMaterial.AmbientColor = Color.Red;
            stdMaterial.DiffuseColor = Color.Red;
            stdMaterial.Opacity = 0.8f;
            Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute matAtt = new Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute(stdMaterial);
            ringRepresentation.Attributes.Add(matAtt);

            // Display Order
            ringRepresentation.Attributes.SetDepthLayer(255, 132);
            ringRepresentation.Attributes.SetClipability(false, 132);
            patternGroup.AddNode(ringRepresentation);

            // Mark the position where the grab point is at now
            Color posColor = ResourceUtilities.BlendColor(Color.Yellow, Color.LightGray, 0.4);
            // The marker is drawn at the current GrabPoint, so during a drag it sits where the
            // cursor projects onto the circle.
            this.MarkPosition(this.GrabPoint, kSphereScreenRadius, posColor, patternGroup);

            // Display Type
            patternGroup.Attributes.SetLongevity(LongevityAttribute.Durations.Transient, 132);

            // Registered under "patternGroup"; UpdateGraphicalRepresentation clears this
            // component's nodes before building the group again.
            this.AddNodeForUpdate("patternGroup", patternGroup);
        }

        #endregion

        internal override Autodesk.Catalyst.Components.Core.Math.Point3d? HUDReferencePosition
        {
            get
            {
                // Returns null while the modifier's dimension display is on; otherwise the HUD is
                // referenced to the grab point.
                Autodesk.Catalyst.Components.Core.Math.Point3d? position = null;
                if (!this.HUDModifier.DisplayDim)
                {
                    position = this.GrabPoint;
                }

                return position;
            }
        }

        internal void UpdateInstanceCount(int count)
        {
            // The event fires only on a real change, so drag moves that land on the same count
            // raise no event; no range check is made here.
            if (this.mPatternData.InstanceCount != count)
            {
                this.mPatternData.InstanceCount = count;
                this.mCountModifier.FireCountChangedEvent();
            }
        }

        /// <summary>
        /// A null argument is ignored and the current data is kept.
        /// </summary>
        internal void SetPatternData(CircularPatternData patternData)
        {
            if (patternData != null)
            {
                this.mPatternData = patternData;

                // Update the GrabPoint
                if (!this.DragBegun)
                {
                    this.UpdateGrabPoint();
                }

                // The constructor reaches this before any field exists, so on first call only the
                // grab point is set.
                if (this.mCountField != null)
                {
                    this.UpdateCountFieldValue(false);
                    this.UpdateCountFieldsPosition(false);

                    // Update UI controls
                    this.mCountField.Owner.Update();
                }
            }
        }

        /// <summary>
        /// Mark a position with a sphere
        /// </summary>
        private void MarkPosition(Point3d position, double radius, Color color, Group topNode)
        {
            // Create sphere
            Geometry geom = Geometry.CreateSphere(topNode._StorageProvider, Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin, radius);
            // The sphere is built at the origin and placed by a translation-only transform; its
            // radius argument is kSphereScreenRadius, documented in pixels, paired with a pixel
            // scaling attribute.
            Instance instance = new Instance(geom);

            // Create Transform
            Matrix3d transform = Matrix3d.Identity;
            transform.setTranslation(position);
            TransformAttribute tfAtt = new TransformAttribute(transform);
            instance.Attributes.Add(tfAtt);

            // Define the pixel scaling
            PixelScalingAttribute pixelSizeAtt = new PixelScalingAttribute(1f);
            instance.Attributes.Add(pixelSizeAtt);

            // Create Material
            StdMaterial stdMaterial = new StdMaterial(topNode._StorageProvider);
            stdMaterial.AmbientColor = color;
            stdMaterial.DiffuseColor = color;
            stdMaterial.Opacity = 1f;
            Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute matAtt = new Autodesk.Catalyst.Components.Display.Attributes.AppearanceAttribute(stdMaterial);
            instance.Attributes.Add(matAtt);

            // Display Order
            instance.Attributes.SetDepthLayer(255, 132);
            instance.Attributes.SetClipability(false, 132);
            // Tags the sphere with this handle, as is done for the ring.
            instance.UserData = this;

            topNode.AddNode(instance);
        }

        /// <summary>
        /// Update the information for dragging.
        /// </summary>
        /// <param name="context">The drag event info.</param>
        protected virtual void UpdateDragData(DragEventContext context)
        {
            ModelDocument document = this.Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow window = document.DefaultModelWindow;
            // Builds a world ray through the mouse position in the document's default model
            // window.
            Ray3d ray = window.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.0);

            Point3d hitPoint = Point3d.kOrigin;
            // If the ray misses the circle plane, the grab point and count stay unchanged.
            if (ray.intersectWith(this.WorldCirclePlane, ref hitPoint))
            {
                // The hit is brought back into component space, where CenterPoint, Radius and
                // Normal are defined.
                Point3d newReferencePoint = this.WorldToComponentTransform * hitPoint;

                Vector3d referredDirection = newReferencePoint - this.CenterPoint;
                // A cursor exactly over the centre gives no direction, so that move is skipped.
                if (!referredDirection.isZeroLength(Tol.defaultTol))
                {
                    referredDirection.normalize();
                    // The grab point is put back onto the circle, so it stays on the ring however
                    // far the cursor is from it.
                    this.GrabPoint = this.CenterPoint + this.Radius * referredDirection;
                    double angle = Vector3d.getAngleBetweenVectors(referredDirection, this.ReferenceDirection, this.Normal);
                    this.CurrentAngle = angle;
                }
            }
        }

        #region Count Display UI update

        internal virtual void UpdateDimension()
        {
            // The field is created only on first use, filled with the count, placed and then made
            // the active edit field; when inactive, any existing field is just hidden.
            if (this.Active)
            {
                // Create the Count UI control
                if (this.mCountField == null)
                {
                    // Create HUD fields
                    // Do NOT Enable UvUfToggle
                    HUDFields newFields = this.HUDController.CreateFields(false);
                    if (newFields != null)
                    {
                        this.mCountField = newFields.CreateEditField(UnitType.Decimal, -1);
                    }
                }

                // Update the UI control Values
                this.UpdateCountFieldValue(false);

                // Update the UI control position
                this.UpdateCountFieldsPosition(false);

                // Activate the input field
                this.HUDController.SetActiveEditField(this.mCountField, true);
            }
            else
            {
                if (this.mCountField != null)
                {
                    this.mCountField.Owner.Display = false;
                }
            }
        }

        /// <summary>
        /// Snaps a drag angle to the candidate count whose grid angle is closest. For a full
        /// pattern with TotalAngle 2π and angle 1.6, count 4 gives π/2 with a gap of about 0.03,
        /// beating 3 (2.09) and 5 (1.26), so 4 is chosen.
        /// </summary>
        private void UpdateInstanceCount(double angle)
        {
            // Angles past π are mirrored, so 4.7 becomes 2π minus 4.7, about 1.58, and both sides
            // of the reference direction map to the same counts.
            if (angle > Math.PI)
            {
                angle = CircularPatternCountGrabHandle.kTwoPI - angle;
            }

            int patternCount = 1;
            double minAngle = kTwoPI;

            // Create count candidates based on pattern type
            List<int> candidates = new List<int>(kMaxInstanceCount);
            // Full and angle patterns try 1 to 8 except 7; a mid pattern tries only 3, 5 and 7,
            // matching the odd counts the validator requires.
            if (this.PatternType == CircularPatternType.Full ||
                this.PatternType == CircularPatternType.Angle)
            {
                for (int i = 1; i <= kMaxInstanceCount; i++)
                {
                    if (i != kExcludedInstanceCount)
                    {
                        candidates.Add(i);
                    }
                }
            }
            else if (this.PatternType == CircularPatternType.Mid)
            {
                for (int i = 3; i <= kMaxInstanceCount; i += 2)
                {
                    candidates.Add(i);
                }
            }

            foreach (int candidate in candidates)
            {
                double gridAngle = this.DeltaAngle(candidate);
                double delta = Math.Abs(gridAngle - angle);
                // The strict comparison keeps the earlier, smaller candidate when two gaps are
                // equal.
                if (delta < minAngle)
                {
                    patternCount = candidate;
                    minAngle = delta;
                }
            }

            // Candidate 1 has a grid angle of 0, so an angle near 0 picks it; it is raised to 2,
            // the lowest allowed count.
            if (patternCount == 1)
            {
                patternCount = 2;
            }

            // The count and the HUD value change only when the snapped count differs from the
            // current one.
            if (patternCount != this.InstanceCount && patternCount > 1)
            {
                this.UpdateInstanceCount(patternCount);
                this.UpdateCountFieldValue(true);
            }
        }

        /// <summary>
        /// Gets angle in grid.
        /// </summary>      
        private double DeltaAngle(int count)
        {
            // Returns the angle between neighbouring instances for count, or 0 when count is 1 or
            // less.
            double deltaAngle = 0;
            if (count > 1)
            {
                // A full turn spreads count instances over count gaps because the last would land
                // on the first; a partial arc has count minus 1 gaps with an instance at each end.
                // For example, TotalAngle 2π and count 4 give π/2, while TotalAngle π/2 and count
                // 3 give π/4.
                int defaultCount = this.TotalAngle > CircularPatternCountGrabHandle.kTwoPI - Tol.defaultTol.equalPoint ? count : count - 1;
                deltaAngle = this.TotalAngle / defaultCount;
            }

            return deltaAngle;
        }

        /// <summary>
        /// Places the grab point on the first grid position after the reference point, for example
        /// a quarter turn when a full pattern has 4 instances.
        /// </summary>
        internal void UpdateGrabPoint()
        {
            int instanceCount = this.InstanceCount;
            if (instanceCount > 1)
            {
                double gridAngle = this.DeltaAngle(instanceCount);
                // When the drag last ended on the far side of π, the mirrored position is used
                // instead, for example 3π/2 rather than π/2, so the grab point stays on the side
                // the user dragged.
                if (this.CurrentAngle > Math.PI)
                {
                    gridAngle = kTwoPI - gridAngle;
                }

                Vector3d direction = this.ReferenceDirection.rotateBy(gridAngle, this.Normal);
                direction.normalize();
                this.GrabPoint = this.CenterPoint + this.Radius * direction;
            }
            else
            {
                // With fewer than two instances there is no grid step, so the grab point falls
                // back to the reference point.
                this.GrabPoint = this.ReferencePoint;
            }
        }

        /// <summary>
        /// Update Positions of the UI Controls
        /// </summary>
        /// <param name="display">Indicates whether the UI Controls needs to update to be shown</param>
        private void UpdateCountFieldsPosition(bool display)
        {
            if (this.mCountField == null)
            {
                return;
            }

            if (this.mPatternData != null)
            {
                // Calculate the offset location of the HUD display
                double patternWorldSize = this.mPatternData.GetWorldSize(kScreenOffset, this.GrabPoint);
                // Offsets from the grab point towards the centre by kScreenOffset pixels converted
                // to world length, so the field sits just inside the ring; with radius 10 and an
                // offset worth 0.5, a grab point at (10,0,0) about the origin gives (9.5,0,0).
                Vector3d fingerDirection = -(this.GrabPoint - this.CenterPoint).normal() * patternWorldSize;
                Point3d componentPoint = this.GrabPoint + fingerDirection;
                // The offset point is converted to screen coordinates, which is what the HUD
                // fields use for their position.
                Point p = this.mPatternData.ComponentToScreenPoint(componentPoint);
                this.mCountField.Owner.Position = p;
                if (display)
                {
                    this.mCountField.Owner.Update();
                }
            }
        }

        internal void UpdateCountFieldValue(bool display)
        {
            if (this.mCountField != null)
            {
                // Shows the pattern's current count and refreshes the field's owner whenever the
                // field exists.
                this.mCountField.SetValue(this.InstanceCount);
                this.mCountField.Owner.Update();
            }
        }

        #endregion

        /// <summary>
        /// The ring thickness in screen pixels.
        /// </summary>
        private const double kRingScreenThickness = 5.0;

        /// <summary>
        /// Full-turn angle used for mirroring drag angles and testing whether the pattern covers a
        /// full circle.
        /// </summary>
        private const double kTwoPI = 2 * Math.PI;

        /// <summary>
        /// The sphere radius in screen pixels.
        /// </summary>
        private const double kSphereScreenRadius = 6;

        /// <summary>
        /// The screen offset from the pattern in pixel. Used for HUD
        /// </summary>
        private const double kScreenOffset = 12;

        /// <summary>
        /// The largest instance count offered while dragging.
        /// </summary>
        private const int kMaxInstanceCount = 8;

        /// <summary>
        /// The instance count that is not offered while dragging a full or angle pattern.
        /// </summary>
        private const int kExcludedInstanceCount = 7;

        /// <summary>
        /// Keep a reference to the modifier, rather than using the type cast everywhere
        /// </summary>
        private CircularPatternCountModifier mCountModifier;

        // This is the class contains Circular Pattern info
        private CircularPatternData mPatternData;

        /// <summary>
        /// HUD indication for indicating count change
        /// </summary>
        private HUDEditField mCountField;

        /// <summary>
        /// The GrabPoint
        /// </summary>        
        private Point3d mGrabPoint = Point3d.kOrigin;

        // The angle between Grabpoint and Reference Direction
        private double mCurrentAngle;

        public CircularPatternCountGrabHandle(CircularPatternCountModifier modifier, CircularPatternData patternData)
            : base(modifier)
        {
            // Both arguments are required, since every geometry property reads mPatternData and
            // count changes notify mCountModifier.
            if (modifier == null)
            {
                throw new ArgumentException("Parameter modifier cannot be null");
            }

            if (patternData == null)
            {
                throw new ArgumentException("Parameter patternData cannot be null");
            }

            // Sets the identifier that marks this component as the circular pattern count grab
            // handle.
            this.UniqueIdentifier = ModifierIdentification.CircularPatternCountGrabHandleId;

            this.mCountModifier = modifier;
            // The pattern data is applied last, after mCountModifier is set, so the grab point
            // starts at its grid position for the initial count.
            this.SetPatternData(patternData);
        }
    }
}
