/*
 * Draws a two-sided shaded surface strip from a list of points and a matching list of per-point
 * normals. They are sent to the renderer as a quad-strip Triangles primitive.
 * CreateGraphicalRepresentation builds a group and registers it under UniqueIdentifier.
 * UpdateGraphicalRepresentation finds that group, clears it and rebuilds the geometry and colour
 * in place, or creates the group under the modifier's GraphicsCache when it is not found. Point j
 * is paired with normal j, so both lists must be given in the same order.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// This component uses a mesh representation of a shade (a quad mesh) to produce a shaded result given it has information about points and normals.
	/// </summary>
	internal class CurvatureShade : CurvatureComponent
	{
		/// <summary>
		/// Both lists start empty, so an update made before any assignment draws nothing instead of
		/// failing on Count.
		/// </summary>
		private List<Point3d>	mCurrentPoints = new List<Point3d>();
		private List<Autodesk.Catalyst.Components.Core.Math.Vector3d> mCurrentNormals = new List<Autodesk.Catalyst.Components.Core.Math.Vector3d>();

		public CurvatureShade(FreewayModifier modifier) : base(modifier)
		{}

		// This is the container for the geometry or UV shape of the component.
		// For the shade piece, this will be the set of points and normals.
		internal List<Point3d> Geometry
		{
			get	{	return mCurrentPoints;	}
			set	{	mCurrentPoints = value;	}
		}

		// Unique to Shade:
		internal List<Autodesk.Catalyst.Components.Core.Math.Vector3d> Normals
		{
			get	{	return mCurrentNormals;	}
			set	{	mCurrentNormals = value; }
		}

		override public void OnDragBegin(DragEventContext context)
		{
			base.OnDragBegin(context);
		}
		override public void OnDragEnd(DragEventEndContext context)
		{
			base.OnDragEnd(context);
		}
		internal override void OnDragAbort()
		{
		}

		protected override void UpdateGraphicalRepresentation()
		{
			// Reuses and clears the registered group when it is present; otherwise builds a new
			// one under the modifier's GraphicsCache.
			Group node = GetNodeForUpdate(UniqueIdentifier) as Group;
			if(node != null)
			{
				node.ClearNodes();
				UpdateGeometry(node);
				UpdateColor(node);
			}
			else
			{
				Group modifierRepresentation = ModelModifier.GraphicsCache as Group;
				CreateGraphicalRepresentation(modifierRepresentation);
			}
		}

		protected override void CreateGraphicalRepresentation(Group topNode)
		{
			Group shadeNode = new Group(topNode._StorageProvider);
			shadeNode.UserData = this;

			this.UpdateGeometry(shadeNode);
			this.UpdateColor(shadeNode);

			topNode.AddNode(shadeNode);
			AddNodeForUpdate(UniqueIdentifier, shadeNode);
		}

		private bool UpdateGeometry(Group shadeNode)
		{
			CurveEvaluationModifier m = Modifier as CurveEvaluationModifier;
			int sampleCount = mCurrentPoints.Count;
			// With no points there is nothing to draw: the group gets no instance, and none of its
			// depth, transform or selectability attributes are set.
			if(sampleCount == 0)
			{
				return true;
			}
			float[] positions = new float[sampleCount * 3];
			
			int j = 0;
			foreach (Point3d p in mCurrentPoints)
			{
				positions[3 * j] = (float)(p.x); 
				positions[3 * j + 1] = (float)(p.y);
				positions[3 * j + 2] = (float)(p.z);
				j++;
			}
			// The normals buffer is sized from the point count, not the normal count, so normal j
			// lines up with point j.
			float[] normals = new float[sampleCount * 3];
			j = 0;
			foreach (Autodesk.Catalyst.Components.Core.Math.Vector3d n in mCurrentNormals)
			{
				normals[3 * j] = (float)(n.x);
				normals[3 * j + 1] = (float)(n.y);
				normals[3 * j + 2] = (float)(n.z);
				j++;
			}
			// The indices simply follow the point order, so the caller must list points in the
			// order the quad strip expects.
			int[] indices = new int[sampleCount];
			for(int i = 0; i < sampleCount; i++)
			{
				indices[i] = i;
			}

			Autodesk.Catalyst.Components.Display.Geometry.Triangles shade = new Autodesk.Catalyst.Components.Display.Geometry.Triangles(shadeNode._StorageProvider, Autodesk.Catalyst.Components.Interfaces.Display.TriangleFormat.QuadStrips);
			shade.Positions = positions;
			shade.Indices = indices;
			shade.Normals = normals;
			// The primitive count is two less than the point count; for example, 6 points give 4.
			shade.PrimitiveCount = sampleCount - 2;
			shade.PickPriority = (byte)(Autodesk.Catalyst.Components.Display.Geometry.Geometry.kDefaultPickPriority - 1);
			// Marked two-sided, so the strip is drawn from both sides.
			shade.TwoSided = true;

			Instance shadeInstance = new Instance(shade);
			shadeNode.AddNode(shadeInstance);

			shadeNode.Attributes.SetDepthLayer(255, kDefaultPriority);
			shadeNode.Attributes.SetTransform(m.XformMatrix, kDefaultPriority, false, null);
			shadeNode.Attributes.SetSelectability(false, kDefaultPriority);

			return true;
		}
	}
}
