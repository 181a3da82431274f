/*
 * Draws a draggable HUD arrow for a pull direction and lets the user reverse it by dragging along
 * its axis. CreateGraphicalRepresentation builds the arrow around the local origin from a disc,
 * two thin cylinders and a cone, then registers it under "arrow" so UpdateGraphicalRepresentation
 * can later move it and turn it. A drag runs OnDragBegin, which records where the pointer ray
 * comes closest to the axis, then OnDragEnd, which takes the direction of the pointer's movement
 * along that axis if it moved far enough on screen and redraws. The arrow can appear reversed in
 * two ways: it is either built with a negated normal or given a half-turn transform, and
 * mGeometryFlipped records which one is in effect.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using DisplayColor = System.Drawing.Color;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
   /// <summary>
   /// Freeway face modifier arrow component for pull direction.
   /// </summary>
   internal class PullDirectionArrowModifierComponent : FreewayHUDModifierComponent
   {
      #region Fields

      /// <summary>
      /// Anchor of the arrow axis; the arrow is drawn at a point shifted left of it on screen.
      /// </summary>
      Point3d mInitialPoint = new Point3d();
      /// <summary>
      /// Axis direction the component was created or last set with; drags measure movement along a
      /// ray with this direction.
      /// </summary>
      Vector3d mDirection = new Vector3d();
      /// <summary>
      /// Direction the arrow currently shows; it equals mDirection until a drag reverses it.
      /// </summary>
      Vector3d mDraggedDirection = new Vector3d();
      /// <summary>
      /// Start of the current drag on the axis; it falls back to the initial point when no closest
      /// point is found.
      /// </summary>
      Point3d mDragBeginPoint = new Point3d();
      /// <summary>
      /// True when the arrow geometry was last built already flipped against mDirection.
      /// </summary>
      bool mGeometryFlipped = false;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      internal PullDirectionArrowModifierComponent(FreewayHUDModifier modifier, Point3d initialPos, Vector3d direction)
         : base(modifier)
      {
         // The dragged direction starts equal to the axis, so the first build is not flipped.
         mInitialPoint = initialPos;
         mDirection = direction;
         mDraggedDirection = direction;
         mDragBeginPoint = initialPos;
         UniqueIdentifier = ModifierIdentification.PullDirectionGrabHandleId;
      }

      #endregion

      #region Properties

      /// <summary>
      /// Get/Set last dragged direction, normalized.
      /// </summary>
      public Vector3d LastDraggedDirection
      {
         get
         {
            // OnDragEnd stores a normalized vector here.
            return mDraggedDirection;
         }
         set
         {
            // Stored unchanged and with no redraw; the arrow only changes on the next graphics
            // update.
            mDraggedDirection = value;
         }
      }
      #endregion

      #region Operations

      /// <summary>
      /// Manually set ray and position of pull direction arrow
      /// </summary>
      /// <param name="initPos">New line position.</param>
      /// <param name="direction">New direction.</param>
      public void SetPositionAndDirection(Point3d initPos, Vector3d direction)
      {
         // Resets the drag state as well, so a new position also discards any earlier reversal.
         mInitialPoint = initPos;
         mDirection = direction;
         mDraggedDirection = direction;
         mDragBeginPoint = initPos;
      }

      /// <summary>
      /// Begin drag of triad arrow.
      /// </summary>
      /// <param name="context">Drag context.</param>
      public override void OnDragBegin(DragEventContext context)
      {
         ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;

         // Ray through the mouse position on the screen, used to find where the pointer is
         // relative to the arrow axis.
         Ray3d ray = doc.DefaultModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location),0);
         Ray3d linear = new Ray3d(mInitialPoint, mDirection);

         Point3d p1 = new Point3d();
         Point3d p2 = new Point3d();
         // When no closest point is found, the previous begin point is kept.
         if (ray.intersectWithClosest(linear, out p1, out p2))
         {
            mDragBeginPoint = p2;
         }

         // Called after the begin point is stored so the base drag handling starts with it in
         // place.
         base.OnDragBegin(context);
      }
      /// <summary>
      /// End drag of triad arrow.
      /// </summary>
      /// <param name="context">Drag context.</param>
      public override void OnDragEnd(DragEventEndContext context)
      {
         // With open-space dragging on, the arrow keeps its direction and only the base handling
         // runs.
         if (!FwModifier.DragOnOpenSpaceEnabled)
         {
            ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;

            Ray3d ray = doc.DefaultModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location),0);
            Ray3d linear = new Ray3d(mInitialPoint, mDirection);

            Point3d p1 = new Point3d();
            Point3d p2 = new Point3d();
            if (ray.intersectWithClosest(linear, out p1, out p2))
            {
               // This is the movement along the axis since OnDragBegin; its sign tells which way
               // the arrow should point.
               Vector3d dirVec = p2 - mDragBeginPoint;

               // World size of one pixel, measured at the world origin.
               double pixelSize = (FwModifier.Document as ModelDocument).ActiveModelSheet.Scene.View.GetPixelSize(Matrix3d.Identity.getTranslation());

               // The threshold is the world length of a quarter of TRIAD_ROTATION_BALL_CENTER
               // pixels, so short accidental moves leave the direction unchanged.
               if (dirVec.length() > .25 * pixelSize * FreewayTriadModifier.TRIAD_ROTATION_BALL_CENTER)
               {
                  // Moving the pointer against mDirection yields the opposite direction, which
                  // later makes the arrow flip.
                  mDraggedDirection = dirVec.normal();
                  UpdateGraphics();
               }
            }
         }

         base.OnDragEnd(context);
      }

      /// <summary>
      /// Aborting a drag changes nothing here, so the begin point from OnDragBegin stays.
      /// </summary>
      internal override void OnDragAbort()
      {
      }

      /// <summary>
      /// Update modifier node.
      /// </summary>
      protected override void UpdateGraphicalRepresentation()
      {
         // Returns null until CreateGraphicalRepresentation has registered the node, and then
         // nothing is updated.
         Node arrow = GetNodeForUpdate("arrow");
         if (arrow != null)
         {
            // Shifts the anchor left by TRIAD_ORIGIN_BALL_RADIUS in device units and maps it back
            // into world space, so the arrow sits beside the triad origin ball.
            Point2d pt = (FwModifier.Document as ModelDocument).DefaultModelWindow.WorldToDevice(mInitialPoint);
            pt += new Vector2d(-FreewayTriadModifier.TRIAD_ORIGIN_BALL_RADIUS, 0.0);
            Point3d point = (FwModifier.Document as ModelDocument).DefaultModelWindow.DeviceToWorld(pt);

            Matrix3d mtrxTranslate = new Matrix3d(true);
            mtrxTranslate.setTranslation(point);

            Matrix3d mtrxRotate = new Matrix3d(true);
            // A half turn about an axis perpendicular to the dragged direction draws the arrow
            // reversed when it no longer matches the direction the geometry was built with.
            if (!mDraggedDirection.isCodirectionalTo(mDirection, Tol.defaultTol) != mGeometryFlipped)
            {
               // The plane's directionU is perpendicular to the dragged direction, so turning
               // about it by pi reverses the arrow.
               Plane plane = new Plane(point, mDraggedDirection);
               mtrxRotate.setRotation(point, plane.directionU, System.Math.PI);
            }

            // The rotation is centred on the placement point.
            Matrix3d mtrx = mtrxRotate * mtrxTranslate;

            arrow.Attributes.SetTransform(mtrx, (byte)117);

            UpdateColor(arrow);
         }
      }

      protected override void CreateGraphicalRepresentation(Group topNode)
      {
         // The plane is only used to get a normal along the axis direction.
         Plane plane = new Plane(mInitialPoint, mDirection);
         Vector3d normal = plane.normal;

         // Records whether this build already points against mDirection, so later updates only
         // turn the arrow when the drag state differs from it.
         mGeometryFlipped = !mDraggedDirection.isCodirectionalTo(mDirection, Tol.defaultTol);
         if (mGeometryFlipped)
         {
            normal *= -1.0;
         }

         // Every piece is tagged with this component, and UpdateColor checks the highlight set for
         // this component.
         Group arrow = new Group(topNode._StorageProvider);
         arrow.UserData = this;

         // Base of the cone, half of TRIAD_AXIS_CONE_POSITION out along the normal; the disc faces
         // back toward the origin to cap it.
         Point3d basePoint = Point3d.kOrigin + normal *(FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION/2);

         // The disc and the cone are set not to be clipped, but the two shaft cylinders are not.
         Geometry geometry = Geometry.CreateDisc(arrow._StorageProvider,
            basePoint,
            -normal,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS);
         geometry.PickPriority = 10;

         Instance instance = new Instance(geometry);
         instance.UserData = this;
         instance.Attributes.SetClipability(false, (byte)117);

         arrow.AddNode(instance);

         // The two thin cylinders run from the origin in opposite directions, each half of
         // TRIAD_AXIS_CONE_POSITION long, forming a shaft centred on the origin.
         geometry = Geometry.CreateCylinder(arrow._StorageProvider,
            Point3d.kOrigin,
            normal,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS / 5,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS / 5,
            FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION/2);
         geometry.PickPriority = 10;

         instance = new Instance(geometry);
         instance.UserData = this;

         arrow.AddNode(instance);

         geometry = Geometry.CreateCylinder(arrow._StorageProvider,
            Point3d.kOrigin,
            -normal,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS / 5,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS / 5,
            FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION/2);
         geometry.PickPriority = 10;

         instance = new Instance(geometry);
         instance.UserData = this;

         arrow.AddNode(instance);
         // A cylinder with one radius of zero and the other equal to the cone radius,
         // TRIAD_AXIS_CONE_LENGTH long, forms the arrow head from the base point.
         geometry =
         Geometry.CreateCylinder(arrow._StorageProvider,
            basePoint,
            normal,
            0.0,
            FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS,
            FreewayTriadModifier.TRIAD_AXIS_CONE_LENGTH);
         geometry.PickPriority = 10;

         instance = new Instance(geometry);
         instance.UserData = this;
         instance.Attributes.SetClipability(false, (byte)117);

         arrow.AddNode(instance);

         // Same screen-space offset as in UpdateGraphicalRepresentation, so both put the arrow in
         // the same place.
         Point2d pt = (FwModifier.Document as ModelDocument).DefaultModelWindow.WorldToDevice(mInitialPoint);
         pt += new Vector2d(-FreewayTriadModifier.TRIAD_ORIGIN_BALL_RADIUS, 0.0);
         Point3d point = (FwModifier.Document as ModelDocument).DefaultModelWindow.DeviceToWorld(pt);

         // Translation only: any reversal is already built into the geometry at this point.
         Matrix3d mtrx = new Matrix3d();
         mtrx.makeIdentity();
         mtrx.setTranslation(point);
         arrow.Attributes.SetTransform(mtrx, (byte)117);

         PixelScalingAttribute pixelScalingAttribute = new PixelScalingAttribute(1.0f);
         arrow.Attributes.Add(pixelScalingAttribute);
         UpdateColor(arrow);
         arrow.Attributes.SetDepthLayer(255, 53);
         arrow.Attributes.SetLongevity(LongevityAttribute.Durations.Forever, 53);
         topNode.AddNode(arrow);
         // The key must match the one UpdateGraphicalRepresentation looks up.
         AddNodeForUpdate("arrow", arrow);
      }

      protected override void UpdateColor(Node node)
      {
         // Red is the color of an enabled component that is not highlighted.
         DisplayColor color = DisplayColor.Red;
         if (Modifier.Enabled)
         {
            // The component counts as selected only when a path to it is in the document's
            // highlight set.
            Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObj = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(this);
            if (Modifier.Document.HighlightSet.Contains(pathedObj))
            {
               color = mSelectionColor;
            }
         }
         else
         {
            color = mDisabledColor;
         }

         // Ambient and diffuse use the same color, at half opacity.
         StdMaterial mat = new StdMaterial(node._StorageProvider);
         new AppearanceAttribute(mat);
         mat.AmbientColor = color;
         mat.DiffuseColor = color;
         mat.Opacity = 0.5f;
         node.Attributes.SetAppearance(mat, (byte)117);
      }

      internal override Rectangle GetOccupied2DArea()
      {
         //get end point of the drag directional arrow
         double arrowLength = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mInitialPoint, mDraggedDirection), 56.0);
         // End point of the arrow in world space: its length matches 56 device units along the
         // dragged direction.
         Vector3d arrowVector = arrowLength * mDraggedDirection;
         Point3d arrowEndPoint = new Point3d(mInitialPoint + arrowVector);

         //convert it to device coordinate
         Point2d beginPointDevice = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mInitialPoint);
         Point2d endPointDevice = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(arrowEndPoint);

         // When the end lies right of and below the start in device coordinates, the extents are
         // used directly.
         if (beginPointDevice.x < endPointDevice.x && beginPointDevice.y < endPointDevice.y)
         {
            return new Rectangle((int)beginPointDevice.x, (int)beginPointDevice.y,
               (int)(endPointDevice.x - beginPointDevice.x), (int)(endPointDevice.y - beginPointDevice.y));
         }
         else
         {
            // Otherwise the rectangle starts at the smaller x and y, for example begin (100, 50)
            // and end (80, 90) give location (80, 50) and size 20 by 40.
            Point rectLocation = Point.Empty;
            Size rectSize = Size.Empty;
            if (beginPointDevice.x < endPointDevice.x)
            {
               rectLocation.X = (int)beginPointDevice.x;
            }
            else
            {
               rectLocation.X = (int)endPointDevice.x;
            }

            // The size is cut to an int before the check, so a width below the point tolerance,
            // such as zero for a vertical arrow, is replaced by 5.
            rectSize.Width = (int)System.Math.Abs(beginPointDevice.x - endPointDevice.x);
            //protection code, working around bug in overlay text component
            if (rectSize.Width < Tol.defaultTol.equalPoint)
            {
               rectSize.Width = 5;
            }

            if (beginPointDevice.y < endPointDevice.y)
            {
               rectLocation.Y = (int)beginPointDevice.y;
            }
            else
            {
               rectLocation.Y = (int)endPointDevice.y;
            }

            // Height gets the same minimum of 5 as width.
            rectSize.Height = (int)System.Math.Abs(beginPointDevice.y - endPointDevice.y);
            if (rectSize.Height < Tol.defaultTol.equalPoint)
            {
               rectSize.Height = 5;
            }

            return new Rectangle(rectLocation, rectSize);
         }
      }

      #endregion
   }
}
