/*
 * Draws a canvas cell's preview image as a textured, billboarded quad. Create and display-mode
 * updates build a group holding a translation to the representor's position, billboarding and
 * pixel-scaling attributes, a texture appearance and one two-sided plane sized to the image. Other
 * updates patch single pieces: view updates rescale by the view's pixels per point, position
 * updates replace the translation, and geometry updates swap the texture. Attach, detach and dirty
 * requests go to the base class.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class PreviewDetailViewGraphicsFactory : BaseGraphicsFactory
    {
        #region Fields
        private static PreviewDetailViewGraphicsFactory mInstance;
        #endregion

        #region Properties
        /// <summary>
        /// A lazily created shared instance. The public constructor still allows separate
        /// instances.
        /// </summary>
        public static PreviewDetailViewGraphicsFactory Instance
        {
            get
            {
                if(mInstance == null)
                    mInstance = new PreviewDetailViewGraphicsFactory();
                return mInstance;
            }
        }
        #endregion

        #region Methods
        public PreviewDetailViewGraphicsFactory()
        {
        }

        protected override void OnAttach(Interfaces.Display.DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        protected override void OnCreate(Interfaces.Display.DisplayNodeGraphicsFactoryCreateRequest request)
        {
            //Check if node is CanvasCell
            CanvasCellPreviewDetailViewRepresentor imageRepresentor = request.DisplayNode.Object as CanvasCellPreviewDetailViewRepresentor;
            // Nodes whose object is not a preview representor leave request.Result unset.
            if (imageRepresentor == null)
                return;

            Group topGroup = new Group(imageRepresentor._StorageProvider);
            topGroup.UserData = imageRepresentor;
            Transfer(ref topGroup, imageRepresentor);
            request.Result = topGroup;
        }

        protected override void OnUpdate(Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath path;
            Group topGroup = GetNodeAndPathFromRequest(request, out path) as Group;

            CanvasCellPreviewDetailViewRepresentor imageRepresentor = request.DisplayNode.Object as CanvasCellPreviewDetailViewRepresentor;
            if (topGroup == null || imageRepresentor == null)
                return;

            switch (request.Flags)
            {
                case UpdateFlags.DISPLAY_MODE_UPDATE:
                    // Reset runs before Transfer, because Transfer adds attributes and a plane
                    // node every time it runs.
                    topGroup.Reset();
                    Transfer(ref topGroup, imageRepresentor);
                    break;

                case UpdateFlags.VIEW_UPDATE:
                    View view = imageRepresentor.ModelDocument.ActiveModelSheet.Scene.View;
                    // The scale is the inverse of the view's pixels per point. For example, 2
                    // pixels per point gives a scaling of 0.5.
                    if (view != null)
                        topGroup.Attributes.SetPixelScaling(1.0f / view.PixelsPerPoint, (byte)0);
                    break;

                case UpdateFlags.POSITION_UPDATE:
                    Matrix3d newMatrix = Matrix3d.Identity;
                    newMatrix.setTranslation(imageRepresentor.Position);
                    byte clientId = 197;
                    // The new matrix is a pure translation to the current position. It is passed
                    // with the same client id that Transfer gave the transform attribute.
                    topGroup.Attributes.SetTransform(newMatrix, clientId, false);
                    break;
                case UpdateFlags.GEOMETRY_UPDATE:
                {
                    Bitmap image = imageRepresentor.PreviewImage;
                    // When there is no preview image, the current texture stays in place. The
                    // thumbnail fallback exists only in Transfer.
                    if (image != null)
                        this.UpdateAppearanceAttribute(TextureCacheManager.Instance.GetTexture(image, image), topGroup);
                    break;
                }
                default:
                    break;
            }
        }

        protected override void OnDelete(Interfaces.Display.DisplayNodeGraphicsFactoryDeleteRequest request)
        {

        }

        protected override void OnDetach(Interfaces.Display.DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        protected override void OnDirty(Interfaces.Display.DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }

        private void Transfer(ref Group topNode, CanvasCellPreviewDetailViewRepresentor imageRepresentor)
        {
            Matrix3d matrix = Matrix3d.Identity;
            matrix.setTranslation(imageRepresentor.Position);
            TransformAttribute transform = new TransformAttribute(matrix);
            // The same client id is later given to SetTransform in position updates and to the
            // appearance attribute.
            byte clientId = 197;
            transform.ClientId = clientId;
            topNode.Attributes.Add(transform);

            topNode.Attributes.Add(new BillboardingAttribute());
            topNode.Attributes.Add(new PixelScalingAttribute(1.0f));

            // The preview image is preferred, and the row thumbnail is the fallback. If neither
            // exists, the group gets no appearance attribute.
            if (imageRepresentor.PreviewImage != null)
            {
                Bitmap image = imageRepresentor.PreviewImage;
                UpdateAppearanceAttribute(TextureCacheManager.Instance.GetTexture(image, image), topNode);
            }
            else
            {
                Bitmap image = imageRepresentor.CanvasCell.CanvasRow.ViewRow.GetThumbnail();
                if (image != null)
                {
                    UpdateAppearanceAttribute(TextureCacheManager.Instance.GetTexture(image, image), topNode);
                }
            }

            Size imageSize = imageRepresentor.Size;
            // The corners run lower-left, lower-right, upper-right, upper-left in the z=0 plane,
            // centred on the local origin, which the transform then moves. Size is integral, so
            // halves use integer division: 101 by 60 spans x -50..50 and y -30..30.
            Point3d planePoint1 = new Point3d(Point3d.kOrigin.x - imageSize.Width / 2, Point3d.kOrigin.y - imageSize.Height / 2, 0.0f);
            Point3d planePoint2 = new Point3d(imageSize.Width / 2, -imageSize.Height / 2, 0.0f);
            Point3d planePoint3 = new Point3d(imageSize.Width / 2, imageSize.Height / 2, 0.0f);
            Point3d planePoint4 = new Point3d(-imageSize.Width / 2, imageSize.Height / 2, 0.0f);

            Triangles plane = Geometry.CreatePlane(imageRepresentor._StorageProvider, planePoint1, planePoint2, planePoint3, planePoint4);

            // The plane carries no normals and is drawn from both faces.
            plane.Normals = null;
            plane.TwoSided = true;

            Instance instance = new Instance(plane);
            topNode.AddNode(instance);

            // UserData is set again to the same representor that OnCreate assigned.
            topNode.UserData = imageRepresentor;
        }

        private void UpdateAppearanceAttribute(Texture texture, Group topNode)
        {
            // Removing the old appearance first keeps a single appearance attribute, so repeated
            // geometry updates replace the texture instead of stacking attributes.
            topNode.Attributes.Remove(Attribute.AttributeTypes.AppearanceAttribute);
            //Since the 3D shape will be 2D only, we need to disable lighting
            AppearanceAttribute aa = new AppearanceAttribute(
                new StdMaterial(topNode._StorageProvider)
                {
                    DiffuseTexture = texture,
                    DiffuseColor = Color.Black,
                    EmissiveColor = Color.FromArgb(255, 0, 0, 0)
                });
            // The same client id is used as for the transform attribute in Transfer.
            byte clientId = 197;
            aa.ClientId = clientId;
            topNode.Attributes.Add(aa);
        }
        #endregion
    }
}
