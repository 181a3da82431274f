/*
 * Builds and keeps up to date the display-scene graphics for ShapePreview objects, using one
 * shared factory instance. OnCreate makes a Group and fills it through CreatePreviewGroup, which
 * turns the preview's 2D profile into vertices at z = 0 and adds one dashed line mesh per loop. It
 * then places the group at the preview position and sets the group's display attributes. OnUpdate
 * acts on request flags: Rebuild clears and refills the same group, Position replaces the
 * transform, and Visibility copies the model's visibility. Attach, delete, detach and dirty
 * requests go straight to the base class Process methods.
 */
namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    using System.Linq;

    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display.Attributes;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Display.Geometry;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Graphics;
    using Autodesk.Catalyst.Components.Model.Traits;

    internal class ShapePreviewGraphicsFactory : BaseGraphicsFactory
    {
        #region Singleton Implementation
        /// <summary>
        ///     Singleton instance.
        /// </summary>
        private static ShapePreviewGraphicsFactory mInstance;

        /// <summary>
        ///     Singleton instance retrieval property. Creates unique instance on first call
        ///     and retours that same instance for all future calls.
        /// </summary>
        public static ShapePreviewGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ShapePreviewGraphicsFactory();
                }
                return mInstance;
            }
        }

        /// <summary>
        ///     Protected constructor so no instances can be created outside
        ///     the class.
        /// </summary>
        protected ShapePreviewGraphicsFactory()
        {
        }

        #endregion 

        #region "Graphics Implementation"
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // For a node whose object is not a ShapePreview, Result stays unset and no graphics
            // are produced.
            ShapePreview shapePreview = request.DisplayNode.Object as ShapePreview;
            if (shapePreview == null)
            {
                return;
            }


            // The group, its line meshes and its appearance all come from GlobalStorageProvider.
            Group previewGroup = new Group(GlobalStorageProvider.Instance);

            // fill in preview group graphics
            this.CreatePreviewGroup(previewGroup, shapePreview);

            request.Result = previewGroup;
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            this.ProcessAttach(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath = null;
            // The node found for the request must be a Group and the object a ShapePreview;
            // otherwise the update does nothing.
            Group previewGroup = this.GetNodeAndPathFromRequest(request, out nodePath) as Group;
            ShapePreview shapePreview = request.DisplayNode.Object as ShapePreview;
            if (previewGroup == null || shapePreview == null)
            {
                return;
            }
            // Each test masks a single flag, so one request can rebuild, move and change
            // visibility in the same pass.
            if ((request.Flags & UpdateFlags.Rebuild) == UpdateFlags.Rebuild)
            {
                // currently we always rebuild the entire thing
                this.ResetNode(previewGroup);
                
                // Refilling reuses the existing group object, so its place in the scene is kept.
                // CreatePreviewGroup also reapplies the transform and attributes at index 0.
                this.CreatePreviewGroup(previewGroup, shapePreview);
            }

            if ((request.Flags & UpdateFlags.Position) == UpdateFlags.Position)
            {
                Matrix3d transform = Matrix3d.Identity;

                // Only a translation is set, so the preview moves to Position with no rotation or
                // scale.
                transform.setTranslation(shapePreview.Position);
                previewGroup.Attributes.SetTransform(transform, 0);
            }

            if ((request.Flags & UpdateFlags.Visibility) == UpdateFlags.Visibility)
            {
                // ensure visibility matches that of the model
                previewGroup.Attributes.SetVisibility(shapePreview.Visible, 0);
            }
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            this.ProcessDelete(request);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            this.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            this.ProcessDirty(request);
        }
        #endregion // END "Graphics Implementation"

        private void CreatePreviewGroup(Group previewGroup, ShapePreview shapePreview)
        {
            System.Collections.Generic.List<Point2d> profileVerts;
            System.Collections.Generic.List<System.Collections.Generic.List<int>> loopIndices;
            System.Collections.Generic.List<int> holeIndices;
            // profileVerts holds the shared 2D points, and loopIndices holds one list of point
            // indices per loop.
            shapePreview.Profile.GetDiscretization(out profileVerts, out loopIndices, out holeIndices, 0);

            // Flattens the points to x,y,z triples with z fixed at 0, so the profile lies in the
            // group's local XY plane. For example, 4 points give 12 floats, and point 2 sits at
            // offsets 6 to 8.
            float[] vertices = new float[3 * profileVerts.Count];
            for (int vi = 0; vi < profileVerts.Count; ++vi)
            {
                // x component
                vertices[3 * vi] = (float)profileVerts[vi].x;
                // y component
                vertices[3 * vi + 1] = (float)profileVerts[vi].y;
                // z component
                vertices[3 * vi + 2] = 0.0f;
            }

            // need to build profile on 3d plane
            for (int li = 0; li < loopIndices.Count; ++li)
            {
                // Makes one line mesh per loop. All the meshes share the same vertices array and
                // differ only in their index lists.
                Lines lineMesh = new Lines(GlobalStorageProvider.Instance, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Line);
                // build the indices for this loop, 
                int[] indices = loopIndices[li].ToArray();

                lineMesh.Positions = vertices;
                lineMesh.Indices = indices; 
                // One primitive is counted per consecutive pair of indices; for example, the five
                // indices 0,1,2,3,0 give 4.
                lineMesh.PrimitiveCount = indices.Count() - 1;

                Node node = new Instance(lineMesh);
                // Ties each loop's scene node back to the ShapePreview it was built from.
                node.UserData = shapePreview;
                previewGroup.AddNode(node);
            }

            // The line appearance, transform and other attributes below are set once on the group,
            // not on each loop instance.
            LineAppearance lineAppearance = new LineAppearance(GlobalStorageProvider.Instance) { Weight = 2.0f, Style = LineAppearance.LineStyle.Dash };
            previewGroup.Attributes.SetLineAppearance(lineAppearance, 0);

            // The initial transform is built from the preview position. A later Position update
            // replaces it with an identity matrix plus that translation.
            previewGroup.Attributes.SetTransform(new Matrix3d(shapePreview.Position), 0);
            previewGroup.Attributes.Add(new DisabledAttribute(169));
            previewGroup.Attributes.SetDepthLayer(255, 0);
            previewGroup.Attributes.SetViewPlacement(true, 0);
        }
    }
}
