/*
 * Builds an arrowhead's display geometry from public properties set before each create or update
 * request. OnCreate makes a new group and OnUpdate clears and refills the existing one. Both pass
 * the group to CreateArrowhead, which reads the points, colours, halo settings and occlusion IDs
 * as they are at that moment. The state lives on the factory, not on the node, so it must describe
 * the right arrow just before each request.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    /// <summary>
    /// Builds an arrowhead from the state its subclass sets before each create or update: a filled
    /// triangle whose tip is the start point, pointing away from the end point, and, with a halo,
    /// the triangle's outline drawn behind it in the halo colour and width.
    /// </summary>
    public class BaseArrowHeadGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// The length of the head as a part of the distance from the start point to the end point.
        /// </summary>
        private const double HeadLengthRatio = 0.125;

        /// <summary>
        /// Protected, so only subclasses can create it.
        /// </summary>
        protected BaseArrowHeadGraphicsFactory() { }

        #region Arrowhead State

        public Point3d StartPoint { get; set; }

        public Point3d EndPoint { get; set; }

        /// <summary>
        /// Occlusion group of the filled head; the halo uses HaloOcclusionGroupID instead.
        /// </summary>
        public Guid OcclusionID { get; set; }

        public Color Color { get; set; }

        public bool Halo { get; set; }

        public Color HaloColor { get; set; }

        /// <summary>
        /// The width of the halo line.
        /// </summary>
        public float HaloGap { get; set; }

        public Guid HaloOcclusionGroupID { get; set; }

        #endregion

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            Group group = new Group(GlobalStorageProvider.Instance);
            // Tags the group with the display node's object, which OnUpdate keeps across its
            // rebuild.
            group.UserData = request.DisplayNode.Object;
            CreateArrowhead(group);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath path;
            Group group = GetNodeAndPathFromRequest(request, out path) as Group;
            // A node that is not a Group is left unchanged.
            if (group == null)
            {
                return;
            }

            // ResetNode runs between saving and restoring UserData, so the group keeps its tag
            // after the clear.
            object userData = group.UserData;
            ResetNode(group);
            group.UserData = userData;
            CreateArrowhead(group);
        }

        private void CreateArrowhead(Group group)
        {
            Vector3d direction = EndPoint - StartPoint;
            Vector3d along = direction * HeadLengthRatio;
            // Example: start (0,0,0) and end (8,0,0) give along (1,0,0). The base centre is
            // (1,0,0), and the two base corners sit one third of a unit to either side of the
            // axis.
            Vector3d across = direction.perpVector().normal() * (along.length() / 3.0);
            Point3d baseCenter = StartPoint + along;
            Point3d[] corners = { StartPoint, baseCenter + across, baseCenter - across };

            // Three corners with x, y and z each, in the same order as corners.
            float[] positions = new float[9];
            for (int i = 0; i < corners.Length; i++)
            {
                positions[3 * i] = (float)corners[i].x;
                positions[3 * i + 1] = (float)corners[i].y;
                positions[3 * i + 2] = (float)corners[i].z;
            }

            if (Halo)
            {
                Lines outline = new Lines(GlobalStorageProvider.Instance, LineFormat.Polylines);
                outline.Positions = positions;
                // Returns to index 0, so the outline closes back on the tip.
                outline.Indices = new int[] { 0, 1, 2, 0 };
                outline.PrimitiveCount = 3;
                Instance haloInstance = new Instance(outline);

                LineAppearance haloAppearance = new LineAppearance(GlobalStorageProvider.Instance);
                haloAppearance.Color = HaloColor;
                haloAppearance.Weight = HaloGap;
                haloAppearance.Style = LineAppearance.LineStyle.SOLID;
                haloInstance.Attributes.Add(new LineAppearanceAttribute(haloAppearance));
                haloInstance.Attributes.Add(new OcclusionGroupAttribute(0, HaloOcclusionGroupID));
                // The halo is added to the group before the head.
                group.AddNode(haloInstance);
            }

            // Uses the same nine positions as the outline, so halo and head share corners exactly.
            Triangles head = new Triangles(GlobalStorageProvider.Instance, TriangleFormat.Pos, 1, positions, new int[] { 0, 1, 2 });
            head.TwoSided = true;
            Instance headInstance = new Instance(head);

            StdMaterial material = new StdMaterial(GlobalStorageProvider.Instance);
            material.DiffuseColor = Color;
            headInstance.Attributes.Add(new AppearanceAttribute(material));
            headInstance.Attributes.Add(new OcclusionGroupAttribute(0, OcclusionID));
            group.AddNode(headInstance);
        }
    }
}
