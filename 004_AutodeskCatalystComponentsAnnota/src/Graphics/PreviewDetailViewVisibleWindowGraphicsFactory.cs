/*
 * Builds and rebuilds the display graphics for a preview detail-view visible window: a filled
 * two-sided triangle mask plus a group of polyline borders, both taken from one discretization of
 * the window's profile. OnCreate fills a fresh group, and OnUpdate resets the existing group and
 * refills it through the same builder, so both paths give the same node layout. Mask and borders
 * share the window's occlusion guid but with different occlusion values. The outer group is placed
 * by the window's position, and one lazily created factory is shared through Instance.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
   
    public class PreviewDetailViewVisibleWindowGraphicsFactory : BaseGraphicsFactory
    {
        

        private static PreviewDetailViewVisibleWindowGraphicsFactory mInstance;

        public static PreviewDetailViewVisibleWindowGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new PreviewDetailViewVisibleWindowGraphicsFactory();
                }

                return mInstance;
            }
        }


        /// <summary>
        /// Protected, so outside callers reach the factory through Instance.
        /// </summary>
        protected PreviewDetailViewVisibleWindowGraphicsFactory() { }
        #region Graphics Factory

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            PreviewDetailViewVisibleWindow maskWindow = request.DisplayNode.Object as PreviewDetailViewVisibleWindow;

            // Display nodes whose object is not a visible window get no result assigned.
            if (maskWindow == null)
            { return; }

            var result = new Group(GlobalStorageProvider.Instance);
           
            

            CreateVisibleWindowGroup(result, maskWindow);

            request.Result = result;

        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
         
            
            // Attach handling is left entirely to the base class.
            ProcessAttach(request);

            
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath updateNodePath;
            var graphicsNode = GetNodeAndPathFromRequest(request, out updateNodePath) as Group;

            PreviewDetailViewVisibleWindow maskWindow = request.DisplayNode.Object as PreviewDetailViewVisibleWindow;

            if (graphicsNode == null || maskWindow == null )
            {
                return;
            }

            // The builder only appends nodes, so the group is reset first to avoid keeping the
            // previous mask and borders next to the new ones.
            ResetNode(graphicsNode);

            CreateVisibleWindowGroup(graphicsNode, maskWindow);
        }

        #endregion

        private Group CreateVisibleWindowGroup(Group maskWindowGroup, PreviewDetailViewVisibleWindow maskWindow)
        {
            Group borderGroup = new Group(GlobalStorageProvider.Instance);

            List<Point2d> windowLoopPoints;
            List<List<int>> loopIndexes;

            List<int> triangleIndexes;

            // Yields one shared point list, one index list per loop for the borders, and a flat
            // triangle index list for the fill.
            maskWindow.Profile.GetDiscretization(out windowLoopPoints, out loopIndexes, out triangleIndexes, 0);

            // Each 2D point becomes an x, y, z triple with z = 0, so point i starts at 3 * i; for
            // example, 4 points give 12 floats.
            float[] maskPoints = new float[3 * windowLoopPoints.Count];

            for (int i = 0; i < windowLoopPoints.Count; i++)
            {
                maskPoints[3 * i] = (float)windowLoopPoints[i].x;
                maskPoints[3 * i + 1] = (float)windowLoopPoints[i].y;
                maskPoints[3 * i + 2] = 0;
            }

            // Each loop becomes its own polyline over the shared positions. A loop of n indices
            // gets a primitive count of n - 1; for example, a square listed with 5 indices gives
            // 4.
            for (int i = 0; i < loopIndexes.Count; i++)
            {
                var borderLine1 = new Lines(borderGroup._StorageProvider, LineFormat.Polylines);
                var lineIndexes = loopIndexes[i].ToArray();

                borderLine1.Positions = maskPoints;
                borderLine1.Indices = lineIndexes;
                borderLine1.PrimitiveCount = lineIndexes.Count() - 1;

                Instance lineInstance = new Instance(borderLine1);
                // Each border instance, like the mask, carries the window object as its user data.
                lineInstance.UserData = maskWindow;
                borderGroup.AddNode(lineInstance);
            }

            Triangles mask = new Triangles(borderGroup._StorageProvider);
            mask.Positions = maskPoints;
            mask.Indices = triangleIndexes.ToArray();
            // Every three indices form one triangle, so 6 indices give 2 triangles.
            mask.PrimitiveCount = triangleIndexes.Count / 3;
            mask.TwoSided = true;
            Instance maskInstance = new Instance(mask);
            maskInstance.UserData = maskWindow;


            maskWindowGroup.AddNode(maskInstance);

            maskWindowGroup.AddNode(borderGroup);

            var lineAppearance = new LineAppearance(GlobalStorageProvider.Instance);
            lineAppearance.Color = Color.Black;
            lineAppearance.Weight = 2.0f;
            lineAppearance.Style = LineAppearance.LineStyle.Invisible;
            lineAppearance.Space = LineAppearance.WeightSpace.Object;
            
            var lineAppAttrib = new LineAppearanceAttribute(lineAppearance);

            // Set on the border group, so the appearance covers every polyline beneath it rather
            // than the mask.
            borderGroup.Attributes.Add(lineAppAttrib);

            // The same guid places mask and borders in one occlusion group with different byte
            // values, mask first and border second.
            OcclusionGroupAttribute attrib = new OcclusionGroupAttribute((byte)2, maskWindow.MaskOcclusionGuid);

            OcclusionGroupAttribute borderOccAttrib = new OcclusionGroupAttribute((byte)0, maskWindow.MaskOcclusionGuid);

            maskInstance.Attributes.Add(attrib);

            // The mask fill cannot be selected.
            maskInstance.Attributes.Add(new SelectabilityAttribute(Selectability.Disabled));

            borderGroup.Attributes.Add(borderOccAttrib);



            var modelSheet = ApplicationInstance.ActiveDocument.ActiveSheet as ModelSheet;
            var view = modelSheet.Scene.View;


            // Position becomes the group transform, so the profile points stay in the window's own
            // coordinates.
            maskWindowGroup.Attributes.SetTransform(
             new Matrix3d(maskWindow.Position),
             0,
             false);

            maskWindowGroup.Attributes.Add(new DisabledAttribute((byte)169));

            maskWindowGroup.Attributes.SetViewPlacement(true, 0);

            // Returns the group it was given; neither caller uses the return value.
            return maskWindowGroup;
        }
    }
}
