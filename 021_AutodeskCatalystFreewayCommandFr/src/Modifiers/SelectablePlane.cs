using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// A selectable plane handle rendered as a translucent quad with an outline.
	/// </summary>
	public class SelectablePlane : FreewayModifierComponent
	{
		/// <summary>
		/// Constructor for SelectablePlane.
		/// </summary>
        internal SelectablePlane(FreewayModifier modifier, int index, Point3d origin, Vector3d normal, Point3d[] boundary)
            : base(modifier)
		{
            mIndex = index;
            mOrigin = origin;
            mNormal = normal;
            mBoundary = boundary;

            // The node cache is keyed by this string, which is built from origin and normal only.
            // Two planes with equal origin and normal map to the same cached node.
            this.UniqueIdentifier = "SelectablePlane" + mOrigin.ToString() + mNormal.ToString();
		}

        /// <summary>
        /// Gets or sets whether this plane is selected.
        /// </summary>
        public bool Selected
        {
            get { return mbSelected; }
            set { mbSelected = value; }
        }

        /// <summary>
        /// Index of the plane. This corresponds to the index in the mesh used to
        /// even out the edges of the models.
        /// </summary>
        public int Index
        {
            get { return mIndex; }
        }

        /// <summary>
        /// Gets the origin of this plane.
        /// </summary>
        public Point3d Origin
        {
            get { return mOrigin; }
        }

        /// <summary>
        /// Gets the normal of this plane.
        /// </summary>
        public Vector3d Normal
        {
            get { return mNormal; }
        }

        /// <summary>
        /// Nothing happens if no node was ever built for this plane. The node is hidden before it
        /// is detached from the group.
        /// </summary>
        public void Clear(Group ModifierGroup)
		{
            Node node = GetNodeForUpdate(this.UniqueIdentifier);

			if (node != null)
			{
                // Can potentially speed up NodeCollection by manually adding child nodes to specific mask
                node.Attributes.SetVisibility(false, TraverseMasks.kAll);
                ModifierGroup.RemoveNode(node);
			}
		}

		/// <summary>
		/// Effeciently updates the graphics for the sub model.
		/// </summary>
		protected override void UpdateGraphicalRepresentation()
		{
            // Rebuilds into the modifier's graphics cache. CreateSelectablePlaneNode reuses the
            // cached group for this identifier instead of making a new one.
            this.CreateGraphicalRepresentation(this.ModelModifier.GraphicsCache as Group);
        }

        #region Node Life

        /// <summary>
        /// Creates the graphical representation of the plane.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            Group planeGroup = CreateSelectablePlaneNode(topNode);
            
            // Null when this plane is not owned by a PlaneSelectionModifier, in which case nothing
            // is drawn.
            if (planeGroup == null)
				return;

            // UpdateColor uses mLineAppearance and mMtl, which are only assigned in
            // CreateSelectablePlaneNode, so it must run after it.
            UpdateColor(planeGroup);

            topNode.AddNode(planeGroup);

            AddNodeForUpdate(UniqueIdentifier, planeGroup);
        }
        #endregion


		/// <summary>
        /// Event triggered at the beginnig of a drag gesture.
		/// </summary>
		public override void OnDragBegin(DragEventContext context)
        {
			base.OnDragBegin (context);
		}

		/// <summary>
        /// Event triggered at during a drag gesture.
		/// </summary>
		public override void OnDragMove(DragEventContext context)
		{
            base.OnDragMove (context);
		}

		/// <summary>
        /// Event triggered at the end of a drag gesture.
		/// </summary>
        public override void OnDragEnd(DragEventEndContext context)
		{
			base.OnDragEnd (context);
		}

        /// <summary>
        /// Event triggered when the current drag gesture is aborted.
        /// </summary>
        internal override void OnDragAbort()
        {
        }

        /// <summary>
        /// Builds one quad from four corners given in order around its edge, lifted along the
        /// normal by lift. For example, normal (0,0,2) with lift 0.5 gives an offset of (0,0,0.5)
        /// for every corner. The vertex normals use the unscaled normal.
        /// </summary>
        public static Geometry CreateGeometry(
            IStorageProvider node,
            double lift,
            Point3d p1, 
            Point3d p2,
            Point3d p3, 
            Point3d p4,
            Vector3d normal,
            bool bReversed)
        {
            // The negated normal is only used for the reversed face.
            Vector3d backwards = -normal;

            Vector3d direction = normal;
            direction.normalize();
            direction *= lift;

            p1 += direction;
            p2 += direction;
            p3 += direction;
            p4 += direction;

            if (!bReversed)
            {
                Triangles triangles = new Triangles(node, Autodesk.Catalyst.Components.Interfaces.Display.TriangleFormat.kTriangleFormatDefault);
                triangles.Positions = new float[12] { (float)p1.x, (float)p1.y, (float)p1.z, 
                        (float)p2.x, (float)p2.y, (float)p2.z,
                        (float)p3.x, (float)p3.y, (float)p3.z,
                        (float)p4.x, (float)p4.y, (float)p4.z };

                triangles.Normals = new float[12] { (float)normal.x, (float)normal.y, (float)normal.z, 
                        (float)normal.x, (float)normal.y, (float)normal.z,
                        (float)normal.x, (float)normal.y, (float)normal.z,
                        (float)normal.x, (float)normal.y, (float)normal.z };
                triangles.PrimitiveCount = 2;
                triangles.Indices = new int[] { 0, 1, 2, 3, 0 };

                return triangles;
            }
            else
            {
                Triangles triangles = new Triangles(node, Autodesk.Catalyst.Components.Interfaces.Display.TriangleFormat.kTriangleFormatDefault);
                // With bReversed, the corners are listed p4 to p1 and the vertex normals point
                // backwards, so this face is the mirror of the unreversed one.
                triangles.Positions = new float[12] { (float)p4.x, (float)p4.y, (float)p4.z, 
                        (float)p3.x, (float)p3.y, (float)p3.z,
                        (float)p2.x, (float)p2.y, (float)p2.z,
                        (float)p1.x, (float)p1.y, (float)p1.z };

                triangles.Normals = new float[12] { (float)backwards.x, (float)backwards.y, (float)backwards.z, 
                        (float)backwards.x, (float)backwards.y, (float)backwards.z,
                        (float)backwards.x, (float)backwards.y, (float)backwards.z,
                        (float)backwards.x, (float)backwards.y, (float)backwards.z };
                triangles.PrimitiveCount = 2;
                triangles.Indices = new int[] { 0, 1, 2, 3, 0 };

                return triangles;
            }
        }

        /// <summary>
        /// Outline of the quad: the five indices run p1, p2, p3, p4 and back to p1, giving the four
        /// edges counted in PrimitiveCount.
        /// </summary>
        public static Geometry CreateLinesGeometry(
			IStorageProvider	node,
            Point3d p1,
            Point3d p2,
            Point3d p3,
            Point3d p4)
		{
            Lines lines = new Lines(node, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.kLine3Format);
            lines.Positions = new float[12] { (float)p1.x, (float)p1.y, (float)p1.z, 
                        (float)p2.x, (float)p2.y, (float)p2.z,
                        (float)p3.x, (float)p3.y, (float)p3.z,
                        (float)p4.x, (float)p4.y, (float)p4.z };
            lines.PrimitiveCount = 4;
            lines.Indices = new int[] { 0, 1, 2, 3, 0 };  

            return lines;
        }

        /// <summary>
        /// Creates a node to render the plane.
        /// </summary>
        internal Group CreateSelectablePlaneNode(Node topNode)
		{
            // Colors, line weights and the transform all come from the owning
            // PlaneSelectionModifier. Without one, no node is built.
            PlaneSelectionModifier psm = this.Modifier as PlaneSelectionModifier;
            if (psm == null)
				return null;

            // Reusing the cached group keeps one node per identifier across rebuilds.
            Group selPlaneGroup = (GetNodeForUpdate(UniqueIdentifier)) as Group;

            if (selPlaneGroup == null)
            {
				// Creation of a new version of the handle - it does not already exist
                selPlaneGroup = new Group(topNode._StorageProvider);
            }
			
            // The group and every instance carry this plane as UserData, so a pick on any part of
            // the handle refers back to it.
            selPlaneGroup.UserData = this;
            selPlaneGroup.Reset();

            // Only the first four boundary points are used; fewer throws IndexOutOfRangeException.
            // Front and back faces sit at the same place with opposite orientation, so one of them
            // faces the viewer from either side.
            Geometry frontFace = CreateGeometry(selPlaneGroup._StorageProvider, 0.0, mBoundary[0], mBoundary[1], mBoundary[2], mBoundary[3], Normal, false);
            mFrontFace = new Instance(frontFace);
            mFrontFace.UserData = this;
            selPlaneGroup.AddNode(mFrontFace);

            Geometry backFace = CreateGeometry(selPlaneGroup._StorageProvider, 0.0, mBoundary[0], mBoundary[1], mBoundary[2], mBoundary[3], Normal, true);
            mBackFace = new Instance(backFace);
            mBackFace.UserData = this;
            selPlaneGroup.AddNode(mBackFace);

            // Kept in a field so UpdateColor can later change its color and weight for hot
            // tracking.
            mLineAppearance = new LineAppearance(selPlaneGroup._StorageProvider, psm.LineColor);
            mLineAppearance.Weight = psm.LineWeight;
            mLineAppearance.Space = LineAppearance.WeightSpace.kSpace_Screen;
            mLineAppearance.Style = LineAppearance.LineStyle.kLineStyle_Default;

            LineAppearanceAttribute lineAppearanceAttribute = new LineAppearanceAttribute(mLineAppearance);
            lineAppearanceAttribute.Priority = 0xFF;
            selPlaneGroup.Attributes.Add(lineAppearanceAttribute);

            Geometry lineGeometry = CreateLinesGeometry(selPlaneGroup._StorageProvider, mBoundary[0], mBoundary[1], mBoundary[2], mBoundary[3]);
            mLines = new Instance(lineGeometry);
            mLines.UserData = this;
            selPlaneGroup.AddNode(mLines);

            Color fillColor = psm.PlaneColor;

            selPlaneGroup.Attributes.SetSelectability(true, TraverseMasks.kAll);

            mMtl = new StdMaterial(selPlaneGroup._StorageProvider);
            AppearanceAttribute fillAppearance = new AppearanceAttribute(mMtl);
            mMtl.AmbientColor = fillColor;
            mMtl.DiffuseColor = fillColor;
            // 25% opaque, so geometry behind the plane stays visible. UpdateColor uses the same
            // value.
            mMtl.Opacity = 0.25f;
            fillAppearance.Priority = 0xFF;
            selPlaneGroup.Attributes.Add(fillAppearance);

            // The modifier's matrix applies to the faces and the outline alike.
            selPlaneGroup.Attributes.SetTransform(psm.XformMatrix, TraverseMasks.kAll, true );

			return selPlaneGroup;
		}

        /// <summary>
        /// The plane is hot while the document's HighlightSet contains it. This requires the owning
        /// modifier to be a PlaneSelectionModifier and node to be a Group; otherwise a
        /// NullReferenceException is thrown.
        /// </summary>
        protected override void UpdateColor(Autodesk.Catalyst.Components.Display.Scene.Node node)
        {
            PlaneSelectionModifier psm = this.Modifier as PlaneSelectionModifier;

            // Color the model highlighted color if appropriate
            bool isHot = false;

            PathedObject id = new PathedObject(this);

            if (Modifier.Document.HighlightSet.Contains(id))
                isHot = true;

            Color lineColor  = isHot ? psm.HighlightLineColor : psm.LineColor;
            float lineWeight = isHot ? psm.HighlightLineWeight : psm.LineWeight;
            Color fillColor = isHot ? psm.HighlightPlaneColor : psm.PlaneColor;
            float planeOpacity = 0.25f;

            LinkedList<Node> nodes = (node as Group).GetChildrenList();
            // Only instances holding Lines get the line color; the face instances take their color
            // from the material.
            foreach (Node child in nodes)
            {
                Instance instance = child as Instance;

                if (instance != null)
                {
                    Lines lines = instance.Geometry as Lines;
                    if (lines != null)
                        lines.Colors = new Color[] { lineColor };
                }
            }

            // Both the shared line appearance and the material built in CreateSelectablePlaneNode
            // are updated here, switching between normal and highlight values.
            mLineAppearance.Color = lineColor;
            mLineAppearance.Weight = lineWeight;
            mLineAppearance.Space = LineAppearance.WeightSpace.kSpace_Screen;
            mLineAppearance.Style = LineAppearance.LineStyle.kLineStyle_Default;

            LineAppearanceAttribute lineAppearanceAttribute = new LineAppearanceAttribute(mLineAppearance);
            lineAppearanceAttribute.Priority = 0xFF;
            node.Attributes.Add(lineAppearanceAttribute);


            mMtl.AmbientColor = fillColor;
            mMtl.DiffuseColor = fillColor;
            mMtl.Opacity = planeOpacity;

            AppearanceAttribute fillAppearance = new AppearanceAttribute(mMtl);
            fillAppearance.Priority = 0xFF;
            node.Attributes.Add(fillAppearance);
        }

        #region Private Members

        /// <summary>
        /// Index of the plane. This corresponds to the index in the mesh used to
        /// even out the edges of the models.
        /// </summary>
        int mIndex = -1;

        /// <summary>
        /// Have you been selected
        /// </summary>
        bool mbSelected = false;

        /// <summary>
        /// Origin of this plane
        /// </summary>
        Point3d mOrigin;

        /// <summary>
        /// Normal of this plane
        /// </summary>
        Vector3d mNormal;

        /// <summary>
        /// Corner points of this plane
        /// </summary>
        Point3d[] mBoundary;

        /// <summary>
        /// Color used to render the line forming the outer edge of the manipulator.
        /// </summary>
        Color mLineColor = Color.Blue;

        /// <summary>
        /// Color used to render the line forming the outer edge of the manipulator.
        /// </summary>
        Color mHighlightLineColor = Color.Red;

        /// <summary>
        /// Color used to render the interior of the manipulator.
        /// </summary>
        Color mPlaneColor = Color.Pink;

        /// <summary>
        /// Color used to render the interior of the manipulator.
        /// </summary>
        Color mHighlightPlaneColor = Color.Blue;

        StdMaterial mMtl;

        Instance mLines;

        Instance mBackFace;

        Instance mFrontFace;

        LineAppearance mLineAppearance;
        #endregion Private Members
	}
}
