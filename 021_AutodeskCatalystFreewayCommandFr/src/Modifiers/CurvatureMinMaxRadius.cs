/*
 * Marks where a curve's radius is smallest and where it is largest. For each extreme it draws an
 * arrow aimed at the stored position along the stored direction, plus a text label giving the
 * radius to three decimals. Once the six properties are set, CreateGraphicalRepresentation builds
 * all four pieces inside one group registered under UniqueIdentifier.
 * UpdateGraphicalRepresentation clears that group and rebuilds them. Arrows and labels are built
 * at the origin and moved into place by a transform on their own sub-group, and the labels are
 * also turned to follow the active camera. Drag begin and end only defer to the base class.
 */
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
	/// This visual component displays the MinMaxRadius of a surface. This component takes in a min and max radius value, as well as the min and
	/// max radii directions and the points on the curve where the radii are minimal and maximal. From this data, this component draws two arrows
	/// pointing to these places, as well as a 3D text notation stating the actual value of the min and max radius.
	/// </summary>
	internal class CurvatureMinMaxRadius : CurvatureComponent
	{
		/// <summary>
		/// The radius values only feed the label text; they do not change the length or placement
		/// of the arrows.
		/// </summary>
		private double mMinRadius;
		private double mMaxRadius;
		/// <summary>
		/// The directions set the heading of each arrow and the offset of each label. Both uses
		/// normalize them, so only their heading matters.
		/// </summary>
		private Vector3d mMinRadiusDirection = new Vector3d();
		private Vector3d mMaxRadiusDirection = new Vector3d();
		/// <summary>
		/// The positions are where each arrow tip is translated to and where each label offset
		/// starts, in the space of the group's XformMatrix.
		/// </summary>
		private Point3d mMinRadiusPosition = new Point3d();
		private Point3d mMaxRadiusPosition = new Point3d();

		public CurvatureMinMaxRadius(FreewayModifier modifier) : base(modifier)
		{}

		internal double MinRadius
		{
			get { return mMinRadius; }
			set { mMinRadius = value; }
		}

		internal double MaxRadius
		{
			get { return mMaxRadius; }
			set { mMaxRadius = value; }
		}

		internal Vector3d MinRadiusDirection
		{
			get	{ return mMinRadiusDirection; }
			set	{ mMinRadiusDirection = value; }
		}
		
		internal Vector3d MaxRadiusDirection
		{
			get	{ return mMaxRadiusDirection; }
			set	{ mMaxRadiusDirection = value; }
		}

		internal Point3d MinRadiusPosition
		{
			get { return mMinRadiusPosition; }
			set { mMinRadiusPosition = value; }
		}
		
		internal Point3d MaxRadiusPosition
		{
			get { return mMaxRadiusPosition; }
			set { mMaxRadiusPosition = value; }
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
			// Rebuilds in place when the group already exists. Clearing it first drops the
			// previous arrows and labels, so each update shows only the current extremes.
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
			Group extremaNode = new Group(topNode._StorageProvider);
			extremaNode.UserData = this;

			this.UpdateGeometry(extremaNode);
			this.UpdateColor(extremaNode);

			topNode.AddNode(extremaNode);
			AddNodeForUpdate(UniqueIdentifier, extremaNode);
		}

		private bool UpdateGeometry(Group extremaNode)
		{
			CurveEvaluationModifier m = Modifier as CurveEvaluationModifier;

			// Create the min radius arrow
			Group minArrowGroupNode = new Group(extremaNode._StorageProvider);
			// Each arrow and each label gets its own sub-group, so a per-group transform can place
			// geometry that was built around the origin.
			extremaNode.AddNode(minArrowGroupNode);

			// Built at the origin with a fixed length of 100 along the min direction; the
			// sub-group's translation then moves the tip onto mMinRadiusPosition.
			Node minArrowNode = CreateArrow(extremaNode._StorageProvider, Point3d.kOrigin, mMinRadiusDirection, 100d, System.Drawing.Color.Black);
			minArrowGroupNode.AddNode(minArrowNode);

			Matrix3d minTranslateMatrix = new Matrix3d(true);
			minTranslateMatrix.setTranslation(mMinRadiusPosition);
			TransformAttribute minTranslateAttrib = new TransformAttribute(minTranslateMatrix);
			// This single PixelScalingAttribute instance is added to all four sub-groups, rather
			// than a new one per group.
			PixelScalingAttribute pixelScalingAttrib = new PixelScalingAttribute(1.0f);
			minArrowGroupNode.Attributes.Add(minTranslateAttrib);
			minArrowGroupNode.Attributes.Add(pixelScalingAttrib);

			// Create the min text
			Group minTextGroupNode = new Group(extremaNode._StorageProvider);
			extremaNode.AddNode(minTextGroupNode);

			// Appends the value with three decimals to the modifier's label text; for example, a
			// radius of 12.34567 gives the suffix " = 12.346".
			string minText = m.MinRadiusText + string.Format(" = {0:F3}", mMinRadius);

			Node minTextNode = CreateTextGlyph(extremaNode._StorageProvider, Point3d.kOrigin, minText, System.Drawing.Color.Black);
			minTextGroupNode.AddNode(minTextNode);

			// The active sheet must be a FreewaySheet3D; with any other sheet the as-cast yields
			// null and reading ActiveCamera throws.
			Autodesk.Catalyst.Components.Model.Objects.Camera camera = (m.Document.ActiveSheet as Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewaySheet3D).ActiveCamera;
			Matrix3d minTextMatrix = camera.ViewingMatrix;
			// Inverting the viewing matrix gives the camera's orientation in world space. Text
			// built flat at the origin then faces the view once this matrix is applied.
			minTextMatrix.invert();
			// Scales 200 by the ratio of the camera Width to the window's pixel width; for
			// example, a Width of 50 in a 1000-pixel window gives 10. It is recomputed from the
			// current camera on every rebuild.
			double unscaleFactor = 200.0d * camera.Width / camera.Window.Size.Width;

			// Replaces only the translation and keeps the inverted view rotation, so the label
			// sits unscaleFactor units past the point along the normalized direction.
			minTextMatrix.setTranslation(mMinRadiusPosition + mMinRadiusDirection.normal() * unscaleFactor);
			TransformAttribute minTextTransformAttrib = new TransformAttribute(minTextMatrix);

			minTextGroupNode.Attributes.Add(minTextTransformAttrib);
			minTextGroupNode.Attributes.Add(pixelScalingAttrib);

			// Create the max radius arrow
			Group maxArrowGroupNode = new Group(extremaNode._StorageProvider);
			extremaNode.AddNode(maxArrowGroupNode);

			Node maxArrowNode = CreateArrow(extremaNode._StorageProvider, Point3d.kOrigin, mMaxRadiusDirection, 100d, System.Drawing.Color.Black);
			maxArrowGroupNode.AddNode(maxArrowNode);

			Matrix3d maxTranslateMatrix = new Matrix3d(true);
			maxTranslateMatrix.setTranslation(mMaxRadiusPosition);
			TransformAttribute maxTranslateAttrib = new TransformAttribute(maxTranslateMatrix);
			maxArrowGroupNode.Attributes.Add(maxTranslateAttrib);
			maxArrowGroupNode.Attributes.Add(pixelScalingAttrib);

			// Create the max text
			Group maxTextGroupNode = new Group(extremaNode._StorageProvider);
			extremaNode.AddNode(maxTextGroupNode);

			string maxText = m.MaxRadiusText + string.Format(" = {0:F3}", mMaxRadius);

			Node maxTextNode = CreateTextGlyph(extremaNode._StorageProvider, Point3d.kOrigin, maxText, System.Drawing.Color.Black);
			maxTextGroupNode.AddNode(maxTextNode);

			// Starts from the min label's matrix only to reuse its inverted view rotation. Setting
			// the translation next places this label at the max point instead.
			Matrix3d maxTextMatrix = minTextMatrix;
			maxTextMatrix.setTranslation(mMaxRadiusPosition + mMaxRadiusDirection.normal() * unscaleFactor);
			TransformAttribute maxTextTransformAttrib = new TransformAttribute(maxTextMatrix);

			maxTextGroupNode.Attributes.Add(maxTextTransformAttrib);
			maxTextGroupNode.Attributes.Add(pixelScalingAttrib);

			// Depth layer, transform and non-selectability go on the outer group, so they cover
			// both arrows and both labels.
			extremaNode.Attributes.SetDepthLayer(255, kDefaultPriority);
			extremaNode.Attributes.SetTransform(m.XformMatrix, kDefaultPriority, false, null);
			extremaNode.Attributes.SetSelectability(false, kDefaultPriority);

			return true;
		}

		private Node CreateTextGlyph(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, Point3d position, string text, System.Drawing.Color color)
		{
			Text t;
			t = new Text(provider, text);
			t.Bold = false;
			t.FontSize = 16;
			t.Position = position;
			t.Color = color;
			return new Instance(t);
		}

		/// <summary>
		/// Builds an arrow whose head points at origin. A disc 10 units out along dir closes the
		/// head, cylinder geometry runs from the disc back along -dir toward origin, and a dashed
		/// line runs from the disc out to origin + dir * length.
		/// </summary>
		private Node CreateArrow(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, Point3d origin, Vector3d dir, double length, System.Drawing.Color color)
		{
			Group localGroup = new Group(provider);
			localGroup.UserData = this;

			// Normalizing first means the 10-unit head offset and the length argument are measured
			// in model units, whatever dir's magnitude.
			dir.normalize();
			Point3d disc_pos = origin + dir * 10;
			Geometry discGeometry = Geometry.CreateDisc(provider, disc_pos, dir, 4);
			discGeometry.PickPriority = (byte)(Geometry.kDefaultPickPriority + 1);
			Instance discInstance = new Instance(discGeometry);
			discInstance.UserData = this;
			discInstance.Attributes.SetClipability(false, Geometry.kDefaultPriority);
			discInstance.Attributes.SetSelectability(false, Geometry.kDefaultPriority);
			localGroup.AddNode(discInstance);
			Geometry coneGeometry = Geometry.CreateCylinder(localGroup._StorageProvider, disc_pos, -dir, 0, 4, 10);
			coneGeometry.PickPriority = (byte)(Geometry.kDefaultPickPriority + 1);
			Instance coneInstance = new Instance(coneGeometry);
			coneInstance.UserData = this;
			coneInstance.Attributes.SetClipability(false, Geometry.kDefaultPriority);
			coneInstance.Attributes.SetSelectability(false, Geometry.kDefaultPriority);
			localGroup.AddNode(coneInstance);

			Point3d end_pos = origin + dir * length;
			Node normalLineNode = FreewayModifierGraphicsFactory.CreateLine(localGroup, disc_pos, end_pos, color);
			normalLineNode.Attributes.SetSelectability(false, kDefaultPriority);

			localGroup.AddNode(normalLineNode);

			LineAppearance normalLineAppearance = new LineAppearance(provider);
			normalLineAppearance.Color = color;
			normalLineAppearance.Style = LineAppearance.LineStyle.Dashed;
			normalLineAppearance.Space = LineAppearance.WeightSpace.Screen;
			normalLineAppearance.Weight = 1.0f;
			LineAppearanceAttribute normalLineAppearanceAttrib = new LineAppearanceAttribute(normalLineAppearance);
			// Attaches a dashed, one-pixel, screen-space style to the arrow's group, tagged with
			// kLineAppearanceClientId.
			normalLineAppearanceAttrib.ClientId = kLineAppearanceClientId;
			localGroup.Attributes.Add(normalLineAppearanceAttrib);

			return localGroup;
		}
	}
}
