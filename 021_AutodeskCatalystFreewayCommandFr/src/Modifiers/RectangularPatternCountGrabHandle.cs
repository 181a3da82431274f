using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A modifier component that allows the user to drag the grab handle
    /// </summary>
    public abstract class RectangularPatternCountGrabHandle : FreewayHUDModifierComponent
                                                       , IDimensionEditEventHandler
    {
        #region Constants

        // The screen radius of the grab point
        private const double kScreenRadius = 3;
        // The screen offset (along the direction and perpendicular from the first point) of the grab point
        private const double kScreenOffset = 15;
        /// <summary>
        /// Screen-space distance that the sphere is pulled back from the grab point along the
        /// direction.
        /// </summary>
        private const double kScreenSphereOffset = 8;
        /// <summary>
        /// Sphere radius in pixels; a PixelScalingAttribute keeps it the same size on screen.
        /// </summary>
        private const double kSphereScreenRadius = 6.0;

        #endregion

        #region Members

        // The modifier that contains this component
        private RectangularPatternCountModifier mCountModifier;
        // The center point of the grab point (which can be dragged)
        private Point3d mGrabPoint = Point3d.kOrigin;
        private RectangularPatternData mPatternData;
        private HUDEditField mCountField;

        /// <summary>
        /// Set only when OnDragBegin accepts the drag; move and end updates check it.
        /// </summary>
        private bool mDragAllowed;
        /// <summary>
        /// Count at drag start; it caps how far one drag can raise the count.
        /// </summary>
        private int mDragBeginCount;

        #endregion

        #region Constructors

        public RectangularPatternCountGrabHandle ( RectangularPatternCountModifier modifier,
                                                    RectangularPatternData patternData )
            : base ( modifier )
        {
            if ( modifier == null )
            {
                throw new ArgumentException ( "Parameter modifier cannot be null" );
            }

            if ( patternData == null )
            {
                throw new ArgumentException ( "Parameter patternData cannot be null" );
            }

            mCountModifier = modifier;
            SetPatternData ( patternData );
        }

        #endregion

        #region Abstract Members
        /// <summary>
        /// Each subclass maps these onto the U or V half of the pattern data, and the Perpendicular
        /// members onto the other half.
        /// </summary>
        internal abstract              int            InstanceCount { get; set; }
        protected abstract      double          Distance { get; }
        protected abstract      Vector3d        Direction { get; }
        protected abstract      double          TotalDistance { get; }
        protected abstract      Vector3d        PerpendicularDirection { get; }
        protected abstract      double          PerpendicularTotalDistance { get; }

        protected abstract      bool            Symmetric { get; }
        protected abstract      bool            PerpendicularSymmetric { get; }
        #endregion


        #region Properties

        internal RectangularPatternData PatternData
        {
            get { return mPatternData; }
        }

        private RectangularPatternType PatternType
        {
            get { return mPatternData.PatternType; }
        }

        private Point3d ReferencePoint
        {
            get { return mPatternData.ComponentToWorldTransform * mPatternData.ReferencePoint; }
        }

        private Point3d StartPoint
        {
            get { return mPatternData.ComponentToWorldTransform * mPatternData.StartPoint; }
        }

        private Point3d EndPoint
        {
            get
            {
                // Start point in world space plus the full span along the world direction.
                return mPatternData.ComponentToWorldTransform * mPatternData.StartPoint +
                       TotalDistance * Direction;
            }
        }

        private Plane WorldPatternPlane
        {
            get { return mPatternData.WorldPatternPlane; }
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

        /// <summary>
        /// Gets or sets the grab point location
        /// </summary>
        private Point3d GrabPoint
        {
            get { return mGrabPoint; }
            set { mGrabPoint = value; }
        }

        /// <summary>
        /// Gets the radius of the cylinders
        /// </summary>
        private double CylinderRadius
        {
            get { return mPatternData.GetWorldSize(kScreenRadius, GrabPoint); }
        }

        /// <summary>
        /// Gets the cylinder offset
        /// </summary>
        private double CylinderOffset
        {
            // Fixed screen distance of 23 pixels converted to world units at the grab point.
            get { return mPatternData.GetWorldSize(23.0, GrabPoint); }
        }

        #endregion

        #region Base Class Overrides

        private void hudEvents_OnValidateEditValue(HUDEditEventContext context)
        {
            if ( context.EditField == mCountField )
            {
                // Get the count value
                double count;
                if ( mCountField.GetValue(out count) )
                {
                    // Rounds to the nearest whole number, e.g. 3.2 gives 3; the value that was
                    // typed is then compared with this rounded value.
                    int intCount = (int) (count + 0.5);
                    // A fractional entry such as 3.2 is flagged even though it rounds.
                    if ( count != intCount )
                    {
                        // Number must be whole, error out!
                        mCountField.HasError = true;
                    }

                    // Range check on the rounded value, from 1 up to
                    // RectangularPatternData.UpperValue.
                    if ( intCount < 1 || intCount > RectangularPatternData.UpperValue )
                    {
                        // Out of range, error out!
                        mCountField.HasError = true;
                    }

                    // Symmetric patterns have a middle instance, so only odd counts such as 1, 3
                    // or 5 are accepted.
                    if ( Symmetric && intCount % 2 == 0 )
                    {
                        // In symmetric mode, count must be odd
                        mCountField.HasError = true;
                    }
                }

                // Tell the HUD Component we have handled the validate edit event already
                context.Handled = true;
            }
        }

        private void hudEvents_OnEditValueChanged(HUDEditEventContext context)
        {
            if ( context.EditField == mCountField )
            {
                // The value is applied only if validation set no error; the field is unlocked
                // either way.
                if ( !mCountField.HasError )
                {
                    double count = 0;
                    if ( mCountField.GetValue(out count) )
                    {
                        // The count goes first because the grab point is placed from the count.
                        UpdateInstanceCount((int)(count + 0.5));
                        UpdateGrabPoint();
                        mCountModifier.UpdateGraphics();
                    }
                }

                // Clear the lock so that we can dragging again
                mCountField.Locked = false;

                // Tell the HUD Component we have handled the edit event already
                context.Handled = true;
            }
        }

        private void hudEvents_OnHUDEventCommit(HUDEventContext context)
        {
            if ( mCountField != null )
            {
                // Clear the lock so that we can dragging again
                mCountField.Locked = false;

                // Tell the HUD Component we have handled the commit event already
                context.Handled = true;
            }
        }

        /// <summary>
        /// Update the graphics for the component
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Node node = GetNodeForUpdate ( "RectangularCountSphere" );
            if ( node != null )
            {
                Point3d slideSpherePos = GrabPoint -
                 mPatternData.GetWorldSize(kScreenSphereOffset, GrabPoint) *
                 Direction;

                // Create a translation matrix
                Matrix3d matTranslate = new Matrix3d ( true );
                matTranslate.setTranslation ( slideSpherePos );
                node.Attributes.SetTransform ( matTranslate );

                // The sphere can be picked only while the modifier is enabled.
                node.Attributes.SetSelectability(Modifier.Enabled);
                UpdateColor ( node );
            }
        }

        /// <summary>
        /// Update the graphics representation of this component
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // Between patterns get no drag sphere; OnDragBegin refuses drags for them as well.
            if ( PatternType != RectangularPatternType.Between )
            {
                Color displayColor = mDisplayColor;
                if ( Modifier.Enabled )
                {
                    PathedObject pathedObject = new PathedObject ( this );
                    if ( Modifier.Document.HighlightSet.Contains ( pathedObject )
                        || Active )
                    {
                        displayColor = mSelectionColor;
                    }
                }
                else 
                {
                    displayColor = mDisabledColor;
                }
                // The sphere uses 40 percent light gray blended into the state color.
                Color sphereColor = ResourceUtilities.BlendColor(displayColor, Color.LightGray, 0.4);

                Point3d slideSpherePos = GrabPoint -
                                         mPatternData.GetWorldSize(kScreenSphereOffset, GrabPoint) *
                                         Direction;

                MarkSphereAtPosition ( slideSpherePos, kSphereScreenRadius, sphereColor, topNode );
            }
        }

        public override void OnModifierEnabled()
        {
            base.OnModifierEnabled();

            // Register for the hud events
            HUDEvents hudEvents = HUDController.HUDEvents;
            // These subscriptions must stay paired with the removals in OnModifierDisabled, or
            // handlers keep running after the modifier is disabled.
            hudEvents.OnHUDEventValidateEditValue += hudEvents_OnValidateEditValue;
            hudEvents.OnHUDEventEditValueChanged += hudEvents_OnEditValueChanged;
            hudEvents.OnHUDEventCommit += hudEvents_OnHUDEventCommit;

            CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd += cameraEvents_OnCameraEventOperationEnd;
        }

        public override void OnModifierDisabled()
        {
            base.OnModifierDisabled();

            // Deregister for the hud events
            HUDEvents hudEvents = HUDController.HUDEvents;
            hudEvents.OnHUDEventValidateEditValue -= hudEvents_OnValidateEditValue;
            hudEvents.OnHUDEventEditValueChanged -= hudEvents_OnEditValueChanged;
            hudEvents.OnHUDEventCommit -= hudEvents_OnHUDEventCommit;

            CameraEvents cameraEvents = HUDController.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            cameraEvents.OnCameraEventOperationEnd -= cameraEvents_OnCameraEventOperationEnd;
        }

        /// <summary>
        /// Delete the HUD dimension
        /// </summary>
        protected override void DeleteHUDDimension()
        {
            if ( mCountField != null )
            {
                // Deactivate the edit field first
                if ( mCountField.Active )
                {
                    // The field is deactivated before its fields are removed so the controller
                    // does not keep an active field that has gone.
                    HUDController.ActiveEditField = null;
                }

                // Remove the HUD fields the edit field belongs to
                HUDFields fields = mCountField.Owner;
                if ( fields != null )
                {
                    fields.Display = false;
                    HUDController.RemoveFields ( fields );
                }
                mCountField = null;
            }

            base.DeleteHUDDimension();
        }

        private void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            // After a camera move, the field is placed again at the new screen position of the
            // grab point.
            if (mCountField != null && mCountField.Owner.Displayed)
            {
                UpdateCountFieldsPosition();
            }
        }

        public override void OnDragBegin(DragEventContext context)
        {
            // Reset on every drag so a refused drag ignores all later move and end updates.
            mDragAllowed = false;

            if ( PatternType != RectangularPatternType.Between )
            {
                // Dragging is refused when the whole span is no more than 15 pixels on screen,
                // since counts would be too cramped to pick.
                if ( Math.Abs(TotalDistance) > mPatternData.GetWorldSize(kScreenOffset, GrabPoint)
                    )
                {
                    mDragAllowed    = true;
                    mDragBeginCount = InstanceCount;

                    // Clean up the edit field in case we are in edit mode
                    if ( mCountField != null && mCountField.Editing )
                    {
                        // This will release the lock!
                        bool res = false;
                        // Any edit in progress is committed so that typed and dragged values
                        // cannot conflict.
                        mCountField.Controller.CommitEditing ( out res );
                    }

                    base.OnDragBegin(context);
                }
            }
        }

        public override void OnDragMove(DragEventContext context)
        {
            if ( mDragAllowed )
            {
                UpdateDragData(context);
            }
            base.OnDragMove(context);
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
            if ( mDragAllowed )
            {
                // The grab point snaps from the raw mouse position to the spacing of the chosen
                // count.
                UpdateGrabPoint();
                mCountModifier.UpdateGraphics();
            }
        }

        internal override void OnDragAbort()
        {
            // Nothing to do
        }

        public virtual void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            return;
        }
        #endregion

        #region Instance Methods

        internal void  UpdateInstanceCount ( int count )
        {
            // The event fires only on a real change.
            if ( InstanceCount != count )
            {
                InstanceCount   = count;
                mCountModifier.FireCountChangedEvent();
            }
        }

        /// <summary>
        /// Get the world coordinates of the cylinder axis and length
        /// </summary>
        /// <param name="basePoint">The bottom of the cylinder</param>
        /// <param name="direction">The direction of the cylinder</param>
        /// <param name="length">The length of the cylinder</param>
        private bool GetGraphicsData ( out Point3d  basePoint,
                                        out Vector3d direction,
                                        out double   length )
        {
            basePoint       = GrabPoint;
            // The base point is the grab point; the cylinder runs along the perpendicular
            // direction with length equal to the perpendicular span.
            direction       = PerpendicularDirection;
            double offset   = CylinderOffset;
            length          = PerpendicularTotalDistance;
            basePoint       = GrabPoint;

            // A short span is widened by the offset at each end, e.g. length 5 with offset 10
            // becomes 25, starting 10 before the grab point.
            if ( length <= offset )
            {
                // Ensure longer than grab point
                basePoint   = basePoint - offset * direction;
                length      = length + 2 * offset;
            }

            if ( direction.isZeroLength() )
            {
                return false;
            }

            // Returns false for a zero span or fewer than two instances; callers then use the
            // fallback layout.
            if ( Tol.defaultTol.isZero ( TotalDistance )
                || InstanceCount < 2 )
            {
                return false;
            }

            return true;
        }

        internal void  SetPatternData( RectangularPatternData patternData )
        {
            if ( patternData != null )
            {
                mPatternData = patternData;

                // Update grab point position
                if ( !DragBegun )
                {
                    UpdateGrabPoint();
                }

                if ( mCountField != null && mCountField.Owner.Display )
                {
                    UpdateCountFieldsPosition();
                    UpdateCountFieldValue();
                }
            }
        }

        /// <summary>
        /// Updates the bimensions based on the last grab location
        /// </summary>
        protected virtual void UpdateDragData ( DragEventContext context )
        {
            // Get the mouse coordinate
            ModelDocument activeDoc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow modelWindow = activeDoc.DefaultModelWindow;
            Ray3d ray = modelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0);

            // Find where the ray intersects the plane
            Point3d pickedPoint = Point3d.kOrigin;

            // A ray parallel to the plane does not intersect it, and the drag step is then
            // skipped.
            if ( ray.intersectWith ( WorldPatternPlane, ref pickedPoint ) )
            {
                Point3d intermediatePoint = pickedPoint;

                Vector3d direction  = Direction;
                if ( !direction.isZeroLength () )
                {
                    // Line with our direction from the current grab point
                    Line3d line = new Line3d(StartPoint, direction);

                    // Find the point on the line closest to the picked point
                    // Set it to be our grab point
                    GrabPoint       = line.closestPointTo(intermediatePoint);

                    // Update the instance count from the dragged distance
                    double distance = StartPoint.distanceTo(GrabPoint);
                    // Picks the double overload, which snaps the distance to the nearest count.
                    UpdateInstanceCount(distance);
                }
            }
        }

        /// <summary>
        /// Create or update the dimensions on the component
        /// </summary>
        /// <param name="topNode">The topNode to update</param>
        public virtual void UpdateDimension ( Group topNode )
        {
            if (Active)
            {
                if (mCountField == null)
                {
                    // The field is created on first use; if CreateFields returns null, mCountField
                    // stays null.
                    HUDFields fields = HUDController.CreateFields(false);

                    if (fields != null)
                    {
                        // Built as a Distance field, but it holds a count.
                        mCountField = fields.CreateEditField(UnitType.Distance, -1);
                    }
                }

                UpdateCountFieldValue();
                UpdateCountFieldsPosition();
                HUDController.SetActiveEditField(mCountField, true);

                LinearDimensionData linearDimensionData = new LinearDimensionData(HUDModifier, EndPoint, StartPoint, Direction);
                linearDimensionData.mbSupportsReanchor = true;
                linearDimensionData.mPositiveValuesOnly = false;
                linearDimensionData.mAttachZeroDimValueToPrompt = true;
                CreateOrUpdateHUDDimension(linearDimensionData);
                
                // Update our reference point
                UpdateHUDReferencePoint(GrabPoint);

                // HACK - we often need to be able to update the dimension without telling 
                // it to display itself in order to handle the context switching between
                // 2D and 3D components.
                AddDisplayDimensionGraphics(topNode);
            }
            else
            {
                if ( mCountField != null )
                {
                    mCountField.Owner.Display = false;
                }
            }
        }

        private
        double      DeltaDistance(int instanceCount)
        {
            // mbSymmetricPattern
            // Number of Instance  Delta Distance
            // Symmetric   Always Non-Symmetric
            //     1           0               x
            //     3           2             2/2
            //     5           4             2/4

            // Non-Symmetric
            //     1           0
            //     2           1             1/1
            //     3           2             2/2

            double deltaDistance = 0.0;


            // The count includes the start point, e.g. span 10 with 3 instances gives a spacing of
            // 10/2 = 5.
            if ( instanceCount > 1 )
            {
                // The count includes the start point, so subtract one
                deltaDistance = TotalDistance / (instanceCount - 1);
            }

            return deltaDistance;
        }

        private
        void UpdateInstanceCount(double dragDistance)
        {
            // Searches counts from 2 upward, or odd counts from 3 when symmetric; a single
            // instance is never chosen by dragging.
            int minCount = Symmetric ? 3 : 2;
            // The upper bound depends on the count at drag start, e.g. starting at 4 (not
            // symmetric) allows at most 7.
            int maxCount = mDragBeginCount + (Symmetric ? 4 : 3);
            double span = Math.Abs(TotalDistance);
            double deltaToFind = span;
            
            // A drag at or beyond the span, or at zero, leaves minCount as it is, 2 or 3.
            if (dragDistance > 0.0 && dragDistance < span)
            {
                int increment = Symmetric ? 2 : 1;
                for (int count = minCount; count <= maxCount; count += increment)
                {
                    // Finds the count whose spacing is closest to the drag distance, e.g. span 12
                    // and drag 5: count 3 gives spacing 6, off by 1, which is the best.
                    double deltaDistance = count > 1 ? span / (count - 1) : 0.0;

                    double compare = Math.Abs(deltaDistance - dragDistance);
                    if (compare < deltaToFind)
                    {
                        deltaToFind = compare;
                        minCount = count;
                    }
                }
            }

            // The field is refreshed here but no change event is fired; the modifier's Distance
            // path and the typed-edit path do fire one.
            if (minCount != InstanceCount &&
                minCount > 1)
            {
                InstanceCount = minCount;
                UpdateCountFieldValue();
            }
        }

        internal void UpdateGrabPoint()
        {
            int instanceCount = InstanceCount;
            if ( instanceCount > 1 )
            {
                // With two or more instances the grab point sits at the spacing distance along the
                // direction from the start point.
                GrabPoint = StartPoint + Distance * Direction;
            }
            else
            {
                GrabPoint = StartPoint;
            }
        }

        /// <summary>
        /// Update the position of the count fields to be above the grab point
        /// </summary>
        private void UpdateCountFieldsPosition()
        {
            if ( mCountField != null
                && mPatternData != null )
            {
                Point3d basePoint; 
                Vector3d direction;
                double length;
                
                if ( GetGraphicsData(out basePoint, out direction, out length ) )
                {
                    // Perpendicular direction from pattern plane
                    Point p0 = mPatternData.WorldToScreenPoint(basePoint);
                    Point p1 = mPatternData.WorldToScreenPoint(basePoint + length * direction);

                    int height = mCountField.Owner.Size.Height;
                    int width  = mCountField.Owner.Size.Width;

                    // Start the position with the cylinder at the middle of the width
                    // of the imperial unit HUD field
                    Point pos = p0;
                    // Center the field on the cylinder's start in screen space.
                    pos.X -= width / 2;

                    // Center the HUD field about the target point so that it always
                    // is relative to its position - sometimes the window layout is too
                    // small to support it which results in a protrusion
                    pos.Y -= height/2;
                  
                    // Find the vector formed by the cylinder endpoints in screen space
                    Point2d p0Screen = new Point2d ( p0.X, p0.Y );
                    Point2d p1Screen = new Point2d ( p1.X, p1.Y );
                    // A 10-pixel step along the screen direction that points away from the
                    // cylinder.
                    Vector2d vectorOnScreen = (p0Screen - p1Screen).normal()*10;

                    // Move the document window until the cylinder's direction doesn't overlap it
                    if ( !Tol.defaultTol.isZero ( vectorOnScreen.length() ) )
                    {
                        int horizontalDelta = (int)(vectorOnScreen.x + .5);
                        int verticalDelta   = (int)(vectorOnScreen.y + .5);
                        Rectangle docSpace;
                        // Keeps stepping until the field, with a 10-pixel margin, no longer covers
                        // the cylinder start point.
                        do
                        {
                            pos.X				+= horizontalDelta;
                            pos.Y				+= verticalDelta;
                            docSpace             = new Rectangle ( pos.X, pos.Y, width, height)
                            ;
                            docSpace.Inflate(10,10);
                         } while ( docSpace.Contains ( p0 ) );
                    }

                    mCountField.Owner.Position  = pos;
                }
                else 
                {
                    // There is no valid extrusion, so position count field apart from grab sphere
                    double worldSpaceOffset = mPatternData.GetWorldSize(23.0, GrabPoint);
                    // Fallback used when GetGraphicsData returns false: 92 pixels back along the
                    // perpendicular and 23 pixels back along the direction.
                    Vector3d vector = -4 * worldSpaceOffset * PerpendicularDirection;
                    Vector3d otherVector = -1 * worldSpaceOffset * Direction;
                    Point3d worldDisplayPoint = GrabPoint + vector + otherVector;
                    Point screenPos = mPatternData.WorldToScreenPoint(worldDisplayPoint);
                    mCountField.Owner.Position = screenPos;
                }
            }
        }

        internal void UpdateCountFieldValue()
        {
            if ( mCountField != null )
            {
                string newValue = mCountField.GetString ( InstanceCount );
                // The field and its owner are rewritten only when the displayed text would change.
                if ( newValue != mCountField.Value )
                {
                    mCountField.Value = newValue;
                    mCountField.Owner.Update();
                }
            }
        }

        #endregion

        #region instance private methods
        private void MarkSphereAtPosition(Point3d position, double radius, Color color, Group topNode)
        {
            // Using a generic shape without a half edge data structure works when
            // applying lighting and shadowing effects to it.
            // Create a sphere at the wand location
            Geometry sphere = Geometry.CreateSphere(topNode._StorageProvider, Point3d.kOrigin, radius);

            // Create an instance to apply a color to to the sphere
            Instance instance = new Instance(sphere);

            // Create a translation matrix
            Matrix3d matTranslate = Matrix3d.Identity;
            matTranslate.setTranslation(position);
            instance.Attributes.SetTransform(matTranslate);

            // Make sure the node is the same size always
            PixelScalingAttribute pixelScalingAttrib = new PixelScalingAttribute(1.0f);
            instance.Attributes.Add(pixelScalingAttrib);

            // Change the instance color
            UpdateColor ( instance );

            // Move it to the top most layer (not clipable), so that it is always visible
            instance.Attributes.SetDepthLayer((byte)255, (byte) OpenGLComponentState.Overlay);

            instance.Attributes.SetClipability(false, (byte)OpenGLComponentState.Overlay);

			// This will be a temporary graphic element so let the system know that
			// we want to get rid of it when we're done
			instance.Attributes.SetLongevity(LongevityAttribute.Durations.WhileOperationIsRunning, (byte)OpenGLComponentState.Overlay);

			// Add a data pointer back to us, so that it is identified in hit tests
            instance.UserData = this;

            // Add the instances to the top node
            topNode.AddNode(instance);
            // The name must match the one used in UpdateGraphicalRepresentation, so that method
            // can find the sphere.
            AddNodeForUpdate ( "RectangularCountSphere", instance );
        }
        #endregion
    }

    /// <summary>
    /// A modifier component that allows the user to drag the grab handle
    /// </summary>
    public class RectangularPatternCountUGrabHandle : RectangularPatternCountGrabHandle
    {
        #region Constructors

        public RectangularPatternCountUGrabHandle(RectangularPatternCountUModifier modifier, RectangularPatternData patternData)
            : base(modifier, patternData)
        {
            UniqueIdentifier = ModifierIdentification.RectangularPatternCountUGrabHandleId;
        }

        #endregion

        #region RectangularPatternCountGrabHandle Base Class Overrides

        /// <summary>
        /// The U handle edits CountU and treats V as the perpendicular; the V handle below is the
        /// mirror image.
        /// </summary>
        internal override              int            InstanceCount
        {
            get { return PatternData.CountU; }
            set { PatternData.CountU = value; }
        }

        protected override double          Distance
        {
            get { return PatternData.DistanceU; }
        }

        protected override Vector3d        Direction
        {
            get { return PatternData.ComponentToWorldTransform * PatternData.DirectionU; }
        }

        protected override double          TotalDistance
        {
            get { return PatternData.TotalDistanceU; }
        }

        protected override Vector3d        PerpendicularDirection
        {
            get { return PatternData.ComponentToWorldTransform * PatternData.DirectionV; }
        }

        protected override double          PerpendicularTotalDistance
        {
            get { return PatternData.TotalDistanceV; }
        }

        protected override bool Symmetric
        {
            get { return PatternData.SymmetricU; }
        }

        protected override bool PerpendicularSymmetric
        {
            get { return PatternData.SymmetricV; }
        }
        #endregion
    }

    /// <summary>
    /// A modifier component that allows the user to drag the grab handle
    /// </summary>
    public class RectangularPatternCountVGrabHandle : RectangularPatternCountGrabHandle
    {
        #region Constructors

        public RectangularPatternCountVGrabHandle(RectangularPatternCountVModifier modifier, RectangularPatternData patternData)
            : base(modifier, patternData)
        {
            UniqueIdentifier = ModifierIdentification.RectangularPatternCountVGrabHandleId;
        }

        #endregion

        #region RectangularPatternCountGrabHandle Base Class Overrides

        internal override              int            InstanceCount
        {
            get { return PatternData.CountV; }
            set { PatternData.CountV = value; }
        }

        protected override double          Distance
        {
            get { return PatternData.DistanceV; }
        }

        protected override Vector3d        Direction
        {
            get { return PatternData.ComponentToWorldTransform * PatternData.DirectionV; }
        }

        protected override double          TotalDistance
        {
            get { return PatternData.TotalDistanceV; }
        }

        protected override Vector3d        PerpendicularDirection
        {
            get { return PatternData.ComponentToWorldTransform * PatternData.DirectionU; }
        }

        protected override double          PerpendicularTotalDistance
        {
            get { return PatternData.TotalDistanceU; }
        }

        protected override bool Symmetric
        {
            get { return PatternData.SymmetricV; }
        }

        protected override bool PerpendicularSymmetric
        {
            get { return PatternData.SymmetricU; }
        }
        #endregion
    }
}
