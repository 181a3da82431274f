/*
 * Draws a curvature comb as a set of separate 3D line segments taken from Geometry, sent to the
 * renderer as one segment-list Lines primitive inside its own group. CreateGraphicalRepresentation
 * builds that group under the given top node and registers it under UniqueIdentifier.
 * UpdateGraphicalRepresentation then finds the group again, empties it and rebuilds the geometry
 * and line style in place; if it is not found, a new group is created under the modifier's
 * GraphicsCache. Geometry must be assigned before either call, because UpdateGeometry reads every
 * segment from it. Drag begin and end only defer to the base class, and an aborted drag does
 * nothing.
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
	/// This visual component displays a comb. It is a collection of line segments that do not have to
	/// be continuous (although in this component they are).
	/// </summary>
	internal class CurvatureComb : CurvatureComponent
	{
		/// <summary>
		/// Holds the list passed to the Geometry setter by reference, so changes the caller makes
		/// to that list appear on the next rebuild.
		/// </summary>
		private	List<LineSeg3d> mCurrentLineSegments;

		internal CurvatureComb(FreewayModifier modifier) : base(modifier)
		{}

		internal List<LineSeg3d> Geometry
		{
			get { return mCurrentLineSegments; }
			set { mCurrentLineSegments = value; }
		}

		protected override void UpdateGraphicalRepresentation()
		{
			// Reuses the group registered under UniqueIdentifier; clearing its children first
			// keeps the old Lines instance from being drawn next to the new one.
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
			Group combNode = new Group(topNode._StorageProvider);
			combNode.UserData = this;

			this.UpdateGeometry(combNode);
			this.UpdateColor(combNode);

			topNode.AddNode(combNode);
			AddNodeForUpdate(UniqueIdentifier, combNode);
		}

		private bool UpdateGeometry(Group combNode)
		{

			CurveEvaluationModifier m = Modifier as CurveEvaluationModifier;
			int sampleCount = mCurrentLineSegments.Count;
			// Each segment needs two endpoints of three floats: segment i fills floats 6i to 6i+5,
			// start before end, so 2 segments need 12 floats.
			float[] positions = new float[sampleCount * 3 * 2];

			for(int i = 0; i < sampleCount; i++)
			{
				positions[6 * i] = (float) (mCurrentLineSegments[i].start.x);
				positions[6 * i + 1] = (float) mCurrentLineSegments[i].start.y;
				positions[6 * i + 2] = (float) mCurrentLineSegments[i].start.z;
				positions[6 * i + 3] = (float) (mCurrentLineSegments[i].end.x);
				positions[6 * i + 4] = (float) (mCurrentLineSegments[i].end.y);
				positions[6 * i + 5] = (float) (mCurrentLineSegments[i].end.z);
			}

			int[] indices = new int[sampleCount * 2];
			// The endpoints are already stored in draw order, so the indices are just 0 to 2n-1.
			// With the Segments format each consecutive pair forms one line, which is why
			// PrimitiveCount equals the segment count.
			for(int i = 0; i < sampleCount * 2; i++)
					{
				indices[i] = i;
			}

			Autodesk.Catalyst.Components.Display.Geometry.Lines comb = new Autodesk.Catalyst.Components.Display.Geometry.Lines(combNode._StorageProvider, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Segments);
			comb.Positions = positions;
			comb.Indices = indices;
			comb.PrimitiveCount = sampleCount;
			comb.PickPriority = (byte)(Autodesk.Catalyst.Components.Display.Geometry.Geometry.kDefaultPickPriority - 1);

			Instance combInstance = new Instance(comb);
			combNode.AddNode(combInstance);

			combNode.Attributes.SetDepthLayer(255, kDefaultPriority);
			// Applies the modifier's XformMatrix to the group, so segment coordinates are read
			// relative to that transform.
			combNode.Attributes.SetTransform(m.XformMatrix, kDefaultPriority, false, null);
			combNode.Attributes.SetSelectability(false, kDefaultPriority);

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
	}
}
