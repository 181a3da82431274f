/*
 * Holds the draggable origin point of a triad modifier and the ways that point can be moved. The
 * position lives in mPoint: the sphere graphics, the HUD X/Y/Z dimensions, the guide lines and the
 * inference source all read it. Mouse drags, satisfied inference results, HUD dimension edits and
 * snaps to vertices, work points or sketch points all rewrite it. Dimension values are mPoint's
 * offsets from the triad origin, projected onto the triad's three axes. The animated tooltip
 * handler is attached to the owning triad while the modifier is enabled and detached when it is
 * disabled.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using SystemMath = System.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// Represents the triad origin's visual and controls their behavior
	/// </summary>
	[DataContract(Namespace = DataContractUtility.PlugInNameSpace)]
	class FreewayTriadOrigin : FreewayModelInferenceModifierComponent, IFreewayTriadModifierComponent,
		IDimensionEditEventHandler, ISupportsInteractiveEntitySnap
	{
		#region Public Methods

		/// <summary>
		/// Only stores the starting position; the scene nodes are built later by
		/// CreateGraphicalRepresentation.
		/// </summary>
		internal FreewayTriadOrigin(FreewayModelInferenceModifier modifier, Point3d pPoint)
			: base(modifier)
		{
			mPoint = pPoint;
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Casts FwModifier with "as", so the result is null when the owner is not a
		/// FreewayTriadModifier; the dimension code below dereferences it without a check.
		/// </summary>
		private FreewayTriadModifier Triad
		{
			get { return FwModifier as FreewayTriadModifier; }
		}

		/// <summary>
		/// Runs for every component's tooltip request but adds nodes only when the hovered
		/// component is this origin. It then adds six arrows at mPoint, one in each direction along
		/// each triad axis. Each offset is start + distance * cos(mTime), so as mTime advances the
		/// arrows swing between start - distance and start + distance. For example, cos(0) = 1
		/// gives start + distance, and cos(pi) = -1 gives start - distance.
		/// </summary>
		private void FreewayTriadOrigin_OnDrawToolTip(object sender, FreewayTriadModifierToolTipEventsArgs args)
		{
			if (args.mToolTipModifierComponent.Object == this)
			{
				var xAxisUpArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					(Modifier as FreewayTriadModifier).GetAxis(0),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(xAxisUpArrow);

				// The down arrow uses the negated axis and its own start constant with the same
				// cosine term, so each pair of arrows moves in step in opposite directions.
				var xAxisDownArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					-(Modifier as FreewayTriadModifier).GetAxis(0),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(xAxisDownArrow);

				var yAxisUpArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					(Modifier as FreewayTriadModifier).GetAxis(1),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(yAxisUpArrow);

				var yAxisDownArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					-(Modifier as FreewayTriadModifier).GetAxis(1),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(yAxisDownArrow);

				var zAxisUpArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					(Modifier as FreewayTriadModifier).GetAxis(2),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(zAxisUpArrow);

				var zAxisDownArrow = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(((Modifier.Document.ActiveSheet as ModelSheet3D).Scene.TopNode as Group),
					mPoint,
					-(Modifier as FreewayTriadModifier).GetAxis(2),
					(FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED *
								SystemMath.Cos(args.mTime)),
								args.mOpacityFactor);
				args.mToolTipNodes.Add(zAxisDownArrow);
			}
		}

		/// <summary>
		/// Sets and gets the point form that the triad arrows like translate,scale,rotate origin point
		/// </summary>
		[DataMember(Name = "FwPoint")]
		public Point3d Point
		{
			set { mPoint = value; }
			get { return mPoint; }
		}

		/// <summary>
		/// Refreshes the node registered as "OriginNode". If CreateGraphicalRepresentation returned
		/// early because the origin was hidden, no node exists and nothing is updated. The
		/// transform is rebuilt from mPoint so that drags, edits and snaps show up.
		/// </summary>
		protected override void UpdateGraphicalRepresentation()
		{
			Node node = null;
			node = GetNodeForUpdate("OriginNode");
			if (node != null)
			{
				UpdateColor(node);
				node.Attributes.SetSelectability(mSelectivity, Attribute.ValidForView.All);
				//Origin Transformed to the proper location
				Matrix3d mat = new Matrix3d(true);
				// The sphere is modelled at (0,0,0), so a pure translation by mPoint places it at
				// the current position.
				mat.setTranslation(mPoint);
				node.Attributes.SetTransform(mat, Attribute.ValidForView.All, true, null);
			}
		}

		protected override void CreateGraphicalRepresentation(Group topNode)
		{
			// When hidden, no nodes are created and "OriginNode" is never registered.
			if (!Visible)
				return;

			// The group carries the transform, pixel scaling, depth layer and longevity, and the
			// sphere child inherits them. UserData points back here so that a pick on either node
			// resolves to this component.
			var origin = new Group(topNode._StorageProvider);
			origin.UserData = this;
			//Translation and Scale Origin will like as a sphere
			double radius = FreewayTriadModifier.TRIAD_ORIGIN_BALL_RADIUS;
			var ball = new Instance(Geometry.CreateSphere(topNode._StorageProvider, new Point3d(0, 0, 0), radius));
			ball.UserData = this;
			UpdateColor(ball);

			ball.Attributes.SetSelectability(mSelectivity, Attribute.ValidForView.All);

			//Origin Transformed to the proper location
			Matrix3d mat = new Matrix3d(true);
			mat.setTranslation(mPoint);
			origin.Attributes.SetTransform(mat, Attribute.ValidForView.All, true, null);

			//we want the origin to stay same size in different views
			PixelScalingAttribute ps = new PixelScalingAttribute(1.0f);
			// A scale of 1.0 pixel units keeps the sphere the same size on screen whatever the
			// zoom level.
			origin.Attributes.Add(ps);

			// Set the Draw order for the origin to the highest priority
			origin.Attributes.SetDepthLayer(Attribute.GeomDepthLayer.GeomObjectEffectsTopmost, Attribute.ValidForView.AllButPick);

			origin.Attributes.SetLongevity(LongevityAttribute.Durations.Eternal, Attribute.ValidForView.AllButPick);
			origin.AddNode(ball);
			topNode.AddNode(origin);

			// Registers the group under the key that UpdateGraphicalRepresentation looks up.
			AddNodeForUpdate("OriginNode", origin);
		}

		/// <summary>
		/// The colour is gray unless the origin is in the document highlight set or is active; in
		/// that case mSelectionColor is used. Opacity is 1 when active, or when both opaque and
		/// selectable; otherwise it is 0.33. For example, an inactive origin with mTransperent set
		/// draws at 0.33 even if it is selectable.
		/// </summary>
		protected override void UpdateColor(Node node)
		{
			Color color = Color.Gray;
			var po = new PathedObject(this);
			if (Modifier.Document.HighlightSet.Contains(po) || Active)
				color = mSelectionColor;

			StdMaterial curMat = new StdMaterial(node._StorageProvider);
			curMat.AmbientColor = color;
			curMat.DiffuseColor = color;
			if (Active || (!mTransperent && mSelectivity))
			{
				curMat.Opacity = 1;
			}
			else
			{
				curMat.Opacity = 0.33f;
			}

			node.Attributes.SetAppearance(curMat, Attribute.ValidForView.AllButPick);
		}

		#endregion Public Methods

		/// <summary>
		/// Records where the mouse ray meets the screen-parallel drag plane, which is the reference
		/// for the first delta in UpdateDragData. If the ray misses the plane, the previous value
		/// of mDragBeginPosition is kept.
		/// </summary>
		public override void OnDragBegin(DragEventContext context)
		{
			var model = base.Modifier.Application.ActiveDocument as ModelDocument;
			Ray3d ray = model.DefaultModelWindow.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location));
			Point3d pickedPoint = new Point3d();
			if (ray.intersectWith(DragPlane(context.MouseEventContext.MouseEventArgs.Location), ref pickedPoint))
			{
				mDragBeginPosition = pickedPoint;
			}

			base.OnDragBegin(context);
		}

		/// <summary>
		/// Accepts the solver result only when it is satisfied: mPoint is replaced and the event is
		/// marked handled. Otherwise both are left unchanged.
		/// </summary>
		protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
		{
			var ret = context as InferenceEvaluatorSolverEventContext;
			if (ret.InferenceSolverContext.Satisfied)
			{
				Point = ret.InferenceSolverContext.WorldPosition;
				context.Handled = true;
			}
		}

		public override void OnDragMove(DragEventContext context)
		{
			// mPoint is moved before the base call, so the base drag handling sees the new
			// position.
			UpdateDragData(context);
			base.OnDragMove(context);
		}

		public override void OnDragEnd(DragEventEndContext context)
		{
			UpdateDragData(context);
			base.OnDragEnd(context);
		}

		/// <summary>
		/// Subscribing here and unsubscribing in OnModifierDisabled keeps exactly one handler
		/// attached for each enable/disable cycle.
		/// </summary>
		public override void OnModifierEnabled()
		{
			(FwModifier as FreewayTriadModifier).OnDrawToolTip += FreewayTriadOrigin_OnDrawToolTip;

			base.OnModifierEnabled();
		}

		public override void OnModifierDisabled()
		{
			(FwModifier as FreewayTriadModifier).OnDrawToolTip -= FreewayTriadOrigin_OnDrawToolTip;

			base.OnModifierDisabled();
		}

		#region Private Methods

		/// <summary>
		/// Builds a plane through the world point under the mouse, with its normal set to the
		/// current view direction, which makes the plane parallel to the screen.
		/// </summary>
		private Plane DragPlane(Point mouseLocation)
		{
			var model = base.Modifier.Application.ActiveDocument as ModelDocument;
			var modelWindow=model.DefaultModelWindow;
			Point3d viewTarget = model.DefaultModelWindow.DeviceToWorld(new Point2d(mouseLocation));

			var curView = ((model as FreewayDocument).Sheet3D as ModelSheet).Scene.View;

			Plane pln = new Plane(viewTarget, curView.Direction);
			return pln;
		}

		// Perform a drag update
		private void UpdateDragData(DragEventContext context)
		{
			// Moves the origin incrementally. The difference between this pick and the previous
			// one is added to mPoint, and this pick becomes the new reference. For example, a
			// previous pick at (1,0,0) and a new one at (1.5,0.2,0) move mPoint by (0.5,0.2,0). If
			// the ray misses the plane, the step is skipped and the reference is left unchanged.
			var model = base.Modifier.Application.ActiveDocument as ModelDocument;
			ModelWindow mw = model.DefaultModelWindow;
			Ray3d ray = mw.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location));
			Point3d pickedPoint = new Point3d();
			if (!ray.intersectWith(DragPlane(context.MouseEventContext.MouseEventArgs.Location), ref pickedPoint))
				return;

			Vector3d transition = pickedPoint - mDragBeginPosition;

			mDragBeginPosition = pickedPoint;

			mPoint += transition;
		}

		internal override void OnDragAbort()
		{
			// An aborted drag still fires End, so listeners finish the interaction in the same way
			// as for a completed one.
			FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
		}
		#endregion Private Methods

		#region IFreewayModifierComponent Members

		public FreewayTriadModifier.ModifierComponentType Type
		{
			get { return FreewayTriadModifier.ModifierComponentType.Origin; }
		}

		/// <summary>
		/// In this class the flag is only read when the graphics are created, so changing it
		/// affects the next rebuild rather than existing nodes.
		/// </summary>
		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}

		public bool Transperancy
		{
			set { mTransperent = value; }
			get { return mTransperent; }
		}

		#endregion IFreewayModifierComponent Members

		#region IModelInferenceModifierComponent Members

		/// <summary>
		/// The inference engine starts from the current position, so snaps are measured from
		/// wherever the origin is now.
		/// </summary>
		internal override Point3d PositionToInfer
		{
			get { return mPoint; }
		}

		#endregion IModelInferenceModifierComponent Members

		#region Data
		/// <summary>
		/// Current position of the origin; every drawing, dimension and inference path reads it.
		/// </summary>
		private Point3d mPoint = new Point3d();
		/// <summary>
		/// Last point picked on the drag plane; each drag step measures its delta from here.
		/// </summary>
		private Point3d mDragBeginPosition;
		private bool mVisible = true;
		private bool mTransperent;
		#endregion Data

		#region UDT: update display dimensions
		/// <summary>
		/// Each coordinate is the dot product of (mPoint - triad origin) with one triad axis. Each
		/// dimension then runs from the triad origin to origin + coordinate * axis. For example,
		/// with origin (0,0,0), unit X/Y/Z axes and mPoint (2,3,-1), the coordinates are x=2, y=3,
		/// z=-1, and the X dimension spans (0,0,0) to (2,0,0).
		/// </summary>
		internal void UpdateDimension(Group topNode)
		{
			/// visual aids:
			double x, y, z;
			x = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(0));
			y = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(1));
			z = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(2));

			var dimensionXPrefix = CommandFrameworkRes.IDS_TRIAD_X_MODIFIER_PREFIX_TEXT;
			var dimensionYPrefix = CommandFrameworkRes.IDS_TRIAD_Y_MODIFIER_PREFIX_TEXT;
			var dimensionZPrefix = CommandFrameworkRes.IDS_TRIAD_Z_MODIFIER_PREFIX_TEXT;

			var dimensionX = new LinearDimensionData(HUDModifier,
				Triad.GetOrigin() + x * Triad.GetAxis(0), Triad.GetOrigin(), Triad.GetAxis(0));
			// Only X is marked first in the collection. The edit box indexes 0, 1 and 2 order the
			// boxes X, Y, Z. The identifiers passed to CreateOrUpdateHUDDimension must match the
			// strings tested in OnDimensionEdit.
			dimensionX.mAttachEditBoxToPrompt = true;
			dimensionX.mFirstInCollection = true;
			dimensionX.mPrefixText = dimensionXPrefix;
			dimensionX.mHUDEditBoxIndex = 0;
			CreateOrUpdateHUDDimension(dimensionX, "DimensionX");

			var dimensionY = new LinearDimensionData(HUDModifier,
				Triad.GetOrigin() + y * Triad.GetAxis(1), Triad.GetOrigin(), Triad.GetAxis(1));
			dimensionY.mAttachEditBoxToPrompt = true;
			dimensionY.mFirstInCollection = false;
			dimensionY.mPrefixText = dimensionYPrefix;
			dimensionY.mHUDEditBoxIndex = 1;
			CreateOrUpdateHUDDimension(dimensionY, "DimensionY");

			var dimensionZ = new LinearDimensionData(HUDModifier,
				Triad.GetOrigin() + z * Triad.GetAxis(2), Triad.GetOrigin(), Triad.GetAxis(2));
			dimensionZ.mAttachEditBoxToPrompt = true;
			dimensionZ.mFirstInCollection = false;
			dimensionZ.mPrefixText = dimensionZPrefix;
			dimensionZ.mHUDEditBoxIndex = 2;
			CreateOrUpdateHUDDimension(dimensionZ, "DimensionZ");

			// Create Prompt text for the triad
			UpdateHUDReferencePoint(Triad.GetCurrentPosition());

			AddDisplayDimensionGraphics(topNode);
		}

		/// <summary>
		/// Draws three red, three blue and three green lines outlining the box between the triad
		/// origin and mPoint. Each colour uses the corner formed by two axis components: red is
		/// y·Y+z·Z, blue is x·X+y·Y and green is z·Z+x·X. From that corner, lines run to mPoint and
		/// to the two single-axis points. Nothing is drawn when topNode is null.
		/// </summary>
		protected override void AddDisplayDimensionGraphics(Group topNode)
		{
			if (topNode == null)
				return;

			FreewayModelInferenceModifier fmim = FwModifier as FreewayModelInferenceModifier;

			double x, y, z;
			x = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(0));
			y = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(1));
			z = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(2));

			// create graphics
			var item1 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + y * Triad.GetAxis(1) + z * Triad.GetAxis(2), mPoint, Color.Red);
			topNode.AddNode(item1);
			var item2 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + y * Triad.GetAxis(1) + z * Triad.GetAxis(2), Triad.GetOrigin() + y * Triad.GetAxis(1), Color.Red);
			topNode.AddNode(item2);
			var item3 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + y * Triad.GetAxis(1) + z * Triad.GetAxis(2), Triad.GetOrigin() + z * Triad.GetAxis(2), Color.Red);
			topNode.AddNode(item3);

			var item4 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + x * Triad.GetAxis(0) + y * Triad.GetAxis(1), mPoint, Color.Blue);
			topNode.AddNode(item4);
			var item5 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + x * Triad.GetAxis(0) + y * Triad.GetAxis(1), Triad.GetOrigin() + x * Triad.GetAxis(0), Color.Blue);
			topNode.AddNode(item5);
			var item6 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + x * Triad.GetAxis(0) + y * Triad.GetAxis(1), Triad.GetOrigin() + y * Triad.GetAxis(1), Color.Blue);
			topNode.AddNode(item6);

			var item7 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + z * Triad.GetAxis(2) + x * Triad.GetAxis(0), mPoint, Color.Green);
			topNode.AddNode(item7);
			var item8 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + z * Triad.GetAxis(2) + x * Triad.GetAxis(0), Triad.GetOrigin() + z * Triad.GetAxis(2), Color.Green);
			topNode.AddNode(item8);
			var item9 = FreewayModifierGraphicsFactory.CreateLine(topNode, Triad.GetOrigin() + z * Triad.GetAxis(2) + x * Triad.GetAxis(0), Triad.GetOrigin() + x * Triad.GetAxis(0), Color.Green);
			topNode.AddNode(item9);

			base.AddDisplayDimensionGraphics(topNode);
		}

		#endregion

		#region IDimensionEditEventHandler Members

		/// <summary>
		/// Recomputes the current x, y and z coordinates along the triad axes, replaces the one
		/// named by the dimension's identifier with the typed value, and rebuilds mPoint. For
		/// example, with x=2, y=3, z=-1 and Y edited to 5, mPoint becomes origin + 2X + 5Y - 1Z. An
		/// unrecognised identifier leaves mPoint unchanged, but the edit is still forwarded.
		/// </summary>
		public virtual void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
		{
			/// visual aids:
			double x, y, z;
			x = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(0));
			y = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(1));
			z = (mPoint - Triad.GetOrigin()).dotProduct(Triad.GetAxis(2));

			if (hudDim.UniqueIdentifier == "DimensionX")
				mPoint = Triad.GetOrigin() + Triad.GetAxis(0) * ctxt.mValue + Triad.GetAxis(1) * y + Triad.GetAxis(2) * z;
			else if (hudDim.UniqueIdentifier == "DimensionY")
				mPoint = Triad.GetOrigin() + Triad.GetAxis(0) * x + Triad.GetAxis(1) * ctxt.mValue + Triad.GetAxis(2) * z;
			else if (hudDim.UniqueIdentifier == "DimensionZ")
				mPoint = Triad.GetOrigin() + Triad.GetAxis(0) * x + Triad.GetAxis(1) * y + Triad.GetAxis(2) * ctxt.mValue;
			OnHUDDimensionEdit(hudDim, ctxt);
		}


		#endregion

		#region ISupportsInteractiveEntitySnap Members

		public SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(System.Collections.Generic.List<object> sources)
		{
			// Returns the bitwise OR of the entity kinds that the snap engine may offer for this
			// component.
			return SnappedSelection.eEntityType.Vertex |
				   SnappedSelection.eEntityType.Model |
				   SnappedSelection.eEntityType.SketchPoint |
				   SnappedSelection.eEntityType.WorkPoint |
				   SnappedSelection.eEntityType.Point3d;
		}

		public bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
		{
			// A snap is accepted only when its source is a Point3d and the entity is a vertex, a
			// work point or a sketch point.
			if (sel.SnapSource is Point3d &&
				(sel.PathedObject.Object is FreewayVertex ||
				 sel.PathedObject.Object is WorkPoint ||
				 sel.PathedObject.Object is SketchPoint))
				return true;
			return false;
		}

		public void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref System.Collections.Generic.Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
		{
			// Registers the current position, keyed by its Point3d value, as a user-defined snap
			// reference.
			sources[PositionToInfer] = SnappedSelection.eSnapReferenceType.UserDefined;
		}

		public void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref System.Collections.Generic.List<Operand> list)
		{
		}

		/// <summary>
		/// Converts the snapped entity's position to world space through the net transform of its
		/// occurrence path, then refreshes the graphics. Point is set only when the snap source is
		/// a Point3d. In the vertex branch, Point is set only when the provider information is the
		/// expected vertex type; otherwise only the graphics refresh happens.
		/// </summary>
		void CalDataAndUpdateGraphic(SnappedSelection sel)
		{
			var pathObj = new FreewayOccurrencePath(sel.PathedObject);
			Matrix3d matrix = pathObj.NetTransformation;

			if (sel.PathedObject.Object is SketchPoint)
			{
				var pick = sel.PathedObject.Object as SketchPoint;

				if (sel.SnapSource is Point3d)
				{
					// The sketch transform is applied first and then the path transform, taking
					// the point from sketch space out to world space.
					Matrix3d matrix3 = matrix * pick.Sketch.Transform;
					Point = matrix3 * pick.Position;
				}
			}
			else if (sel.PathedObject.Object is WorkPoint)
			{
				var pick = sel.PathedObject.Object as WorkPoint;

				if (sel.SnapSource is Point3d)
				{
					Point = matrix * pick.Location;
				}
			}
			else if (sel.PathedObject.Object is Autodesk.Catalyst.Components.Body.Objects.Vertex)
			{
				if (sel.SnapSource is Point3d)
				{
					var pvertex = (sel.PathedObject.Object as FreewayVertex).ProviderInformation as FreewayProviderInformationForVertex;
					if (pvertex != null)
					{
						// The vertex position is looked up by its id through FIBodyUtility, then
						// placed into world space.
						Point = matrix * FIBodyUtility.GetPosFromVertex(pvertex.mVertexID);
					}
				}
			}

			UpdateGraphics();
		}
		public void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
		{
			// The origin is moved before End is fired, so listeners receive the snapped position
			// together with the selection.
			CalDataAndUpdateGraphic(sel);

			FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
		}

		public void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
		{
			// do nothing
		}

		public bool InteractiveEntitySnap_SupportInferenceDuringDragging()
		{
			// Returning true allows snapping to run while the origin is being dragged.
			return true;
		}

		public System.Collections.Generic.List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(System.Collections.Generic.List<SnappedSelection> curSels)
		{
			return null;
		}

		public string InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
		{
			// Chooses the prompt by entity kind for Point3d snaps; any other case returns null.
			if (sel.SnapSource is Point3d)
			{
				if (sel.PathedObject.Object is WorkPoint)
					return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_TOWORKPOINT;
				else if (sel.PathedObject.Object is FreewayVertex)
					return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_TOVERTEX;
				else if (sel.PathedObject.Object is SketchPoint)
					return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_TOSKETCHPOINT;
			}
			return null;
		}

		public void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref System.Collections.Generic.List<Node> nodes)
		{
			// does nothing
		}
		#endregion
	}

}
