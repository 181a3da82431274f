/*
 * Draws a surface outline supplied as an ordered list of points, joined into one connected line
 * strip inside its own group. CreateGraphicalRepresentation builds that group under the given top
 * node and registers it under UniqueIdentifier. UpdateGraphicalRepresentation then finds the
 * group, empties it and rebuilds the strip and its solid one-pixel line style; if it is not found,
 * a new group is created under the modifier's GraphicsCache. Geometry must be set before either
 * call, because UpdateGeometry reads every point. Drag begin and end defer to the base class, and
 * an aborted drag does nothing.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// This visual component displays the outline (silhouette from the camera) of a surface. It is input as a Curve (need not be continuous).
	/// This curve is then displayed as line segments based on a Line Node under the component's group node.
	/// </summary>
	internal class CurvatureOutline : CurvatureComponent
	{
		/// <summary>
		/// Holds the list passed to the Geometry setter by reference. Consecutive points are
		/// joined, so their order defines the drawn path.
		/// </summary>
		private List<Point3d>		mCurrentPoints;

		public CurvatureOutline(FreewayModifier modifier) : base(modifier)
		{}

		// This is the container for the geometry or UV shape of the component.
		internal List<Point3d> Geometry
		{
			get	{	return mCurrentPoints;		}
			set	{	mCurrentPoints = value;		}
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
			// Clearing the existing group's children before rebuilding keeps only one strip
			// instance in it.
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
			Group outlineNode = new Group(topNode._StorageProvider);
			outlineNode.UserData = this;

			this.UpdateGeometry(outlineNode);
			this.UpdateColor(outlineNode);

			topNode.AddNode(outlineNode);
			AddNodeForUpdate(UniqueIdentifier, outlineNode);
		}

		private bool UpdateGeometry(Group outlineNode)
		{

			CurveEvaluationModifier m = Modifier as CurveEvaluationModifier;
			int sampleCount = mCurrentPoints.Count;
			// Uses three floats per point: point i fills floats 3i to 3i+2.
			float[] positions = new float[sampleCount * 3];

			for(int i = 0; i < sampleCount; i++)
			{
				positions[3 * i] = (float)(mCurrentPoints[i].x); 
				positions[3 * i + 1] = (float)(mCurrentPoints[i].y);
				positions[3 * i + 2] = (float)(mCurrentPoints[i].z);
			}

			int[] indices = new int[sampleCount];
			for(int i = 0; i < sampleCount; i++)
			{
				indices[i] = i;
			}

			// The Strip format joins each point to the next, so n points yield n-1 segments; for
			// example, 4 points give 3 segments, hence PrimitiveCount = sampleCount - 1.
			Autodesk.Catalyst.Components.Display.Geometry.Lines outline = new Autodesk.Catalyst.Components.Display.Geometry.Lines(outlineNode._StorageProvider, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Strip);
			outline.Positions = positions;
			outline.Indices = indices;
			outline.PrimitiveCount = sampleCount - 1;
			outline.PickPriority = (byte)(Autodesk.Catalyst.Components.Display.Geometry.Geometry.kDefaultPickPriority - 1);

			Instance outlineInstance = new Instance(outline);
			outlineNode.AddNode(outlineInstance);

			outlineNode.Attributes.SetDepthLayer(255, kDefaultPriority);
			// Applies the modifier's XformMatrix to the group, so the points are read relative to
			// that transform.
			outlineNode.Attributes.SetTransform(m.XformMatrix, kDefaultPriority, false, null);
			outlineNode.Attributes.SetSelectability(false, kDefaultPriority);

			return true;
		}

		protected override void UpdateColor(Node node)
		{
			LineAppearance appearance = new LineAppearance(node._StorageProvider);
			appearance.Color = DisplayColor;
			appearance.Weight = 1.0f;
			appearance.Space = LineAppearance.WeightSpace.Screen;
			appearance.Style = LineAppearance.LineStyle.Solid;
			node.Attributes.SetLineAppearance(appearance, kDefaultPriority);
			node.Attributes.LineAppearanceAttribute.Priority = 255;
		}
	}
}
