/*
 * Runs a two-axis drag manipulator with a plane handle that moves one shared Transformation
 * position and keeps its three components in step. When an axis or the plane reports a drag,
 * ModifierComponentEventSink copies the sender's point into the transformation. It then moves the
 * other components onto lines through that point, recomputes their signed dragged distances and
 * re-raises the drag as DistanceChanging or DistanceChangeEnd events. A static WinForms timer is
 * hooked in OnEnabled and unhooked in OnDisabled; on each tick it asks OnDrawToolTip handlers for
 * tooltip nodes for the highlighted component and puts them in the scene, fading them out after
 * the highlight leaves. CreateModifier and SetModiferData build or refresh the modifier from
 * DataForDiadModifier values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;

using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{

	public class FreewayDiadModifier : FreewayModelInferenceModifier, IDisplaysTemporaryModifierGraphics
	{
		/// <summary>
		/// Static, so one timer is shared by every instance; the constructor creates it only when
		/// it is still null, and each instance adds its own Tick handler while it is enabled.
		/// </summary>
		private static System.Windows.Forms.Timer mTimer = null;
		
		/// <summary>
		/// Base size in pixel units from which the readonly sizes below are computed. Those are
		/// fixed once, when the type is initialized, so assigning this field later leaves them
		/// unchanged.
		/// </summary>
		public static double DIAD_ORIGIN_BALL_RADIUS = 8;
		/// <summary>
		/// With the base of 8: cone position 104, cone radius 8.8, cone length 28, plane side 48.
		/// </summary>
		public static readonly double DIAD_AXIS_CONE_POSITION = DIAD_ORIGIN_BALL_RADIUS * 13;
		public static readonly double DIAD_AXIS_CONE_RADIUS = DIAD_ORIGIN_BALL_RADIUS * 1.1;
		public static readonly double DIAD_AXIS_CONE_LENGTH = DIAD_ORIGIN_BALL_RADIUS * 3.5;
		public static readonly double DIAD_PLANE_SIDE_LENGTH = DIAD_ORIGIN_BALL_RADIUS * 6;
		
		/// <summary>
		/// 104 + 28 = 132, the far end of an axis cone, where an upward tooltip arrow starts; a
		/// downward one starts at the ball radius, 8.
		/// </summary>
		public static readonly double DIAD_ARROW_TOOLTIP_UP_START_POINT = DIAD_AXIS_CONE_POSITION + DIAD_AXIS_CONE_LENGTH;
		public static readonly double DIAD_ARROW_TOOLTIP_DOWN_START_POINT = DIAD_ORIGIN_BALL_RADIUS;
		/// <summary>
		/// 10 * 8 / 8 = 10 pixel units.
		/// </summary>
		public static readonly double DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED = 10 * DIAD_ORIGIN_BALL_RADIUS / 8;

		/// <summary>
		/// Raised from the timer tick. Handlers add scene nodes to the context's mToolTipNodes, and
		/// the tick then adds those nodes to the scene and keeps track of them.
		/// </summary>
		internal delegate void DrawToolTipHandler(object sender, FreewayDiadModifierToolTipEventsArgs context);
		internal event DrawToolTipHandler OnDrawToolTip;
		
		/// <summary>
		/// Animation phase, raised by 0.1 on every tick that draws a tooltip and reset to 0 once it
		/// passes 2π; tooltip contexts get twice this value.
		/// </summary>
		double mCurTime;

		private Transformation mTransformation;
		/// <summary>
		/// Index 0 is the red X axis and index 1 the green Y axis; GetOriginOffsetOnAxis and
		/// SetOriginOffsetOnAxis index this array directly, so only 0 and 1 are valid there.
		/// </summary>
		private FreewayDiadAxis[] mAxis = new FreewayDiadAxis[2];
		private FreewayDiadPlane mXYPlane;
		private Color mToolTipColor = Color.Black;
		/// <summary>
		/// Nodes this modifier has added to the active sheet's scene top node; every tick removes
		/// all of them before adding new ones, and OnDisabled and dragging clear them too.
		/// </summary>
		private List<Node> mToolTipNodes = new List<Node>();
		private ModifierComponentType mVisibleComponents = ModifierComponentType.All;
		private ModifierComponentType mSelectableComponent = ModifierComponentType.All;
		/// <summary>
		/// Built lazily by ActiveComponentPathedObject in the fixed order X axis, Y axis, plane.
		/// </summary>
		private List<Autodesk.Catalyst.Components.Core.Utility.PathedObject> mComponentsPathedObjectList;
		/// <summary>
		/// True after a tick has drawn tooltips, so that the first idle tick redraws once to wipe
		/// them off the screen.
		/// </summary>
		private bool mbShowingTooltips;
		/// <summary>
		/// Component whose tooltip keeps fading after its highlight is gone.
		/// </summary>
		private Autodesk.Catalyst.Components.Core.Utility.PathedObject mLastActivePathedObject;
		/// <summary>
		/// Tooltip opacity during a fade: it starts at 1 and drops by 1/20 per tick, so a fade
		/// lasts about 20 ticks, roughly 1.2 seconds at the 60 ms interval.
		/// </summary>
		private double mFadingFactor = 1;

		/// <summary>
		/// Bit flags that callers combine with |; every test in this class checks one bit with
		/// &amp; and &gt; 0.
		/// </summary>
		[Flags]
		public enum ModifierComponentType
		{
			Unknown = 0x0000,
			Origin = 0x0001,
			AxisX = 0x0002,
			AxisY = 0x0004,
			PlaneXY = 0x0008,
            /// <summary>
            /// Sets every defined bit and more besides, so each per-component test succeeds.
            /// </summary>
            All = 0xFFFF
		}

		/// <summary>
		/// The axes start on the world X and Y lines through the origin. For a current position
		/// (3,5,0), the X axis starts at (0,5,0), its closest point on the Y line, and the Y axis
		/// starts at (3,0,0).
		/// </summary>
		public FreewayDiadModifier( FreewayDocument document, Transformation xForm )
			: base( document )
		{
			mTransformation = xForm;

			Autodesk.Catalyst.Components.Core.Math.Line3d xLine =  new Autodesk.Catalyst.Components.Core.Math.Line3d( Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin, Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisX );
			Autodesk.Catalyst.Components.Core.Math.Line3d yLine =  new Autodesk.Catalyst.Components.Core.Math.Line3d( Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin, Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisY );
			
			mAxis[0] = new FreewayDiadAxis(this, yLine.closestPointTo( mTransformation.CurrentPosition ), mTransformation.CurrentPosition, mTransformation.OriginalDirection(0), ModifierComponentType.AxisX );
			mAxis[0].DisplayColor = Color.Red;
			mAxis[1] = new FreewayDiadAxis(this, xLine.closestPointTo( mTransformation.CurrentPosition ), mTransformation.CurrentPosition, mTransformation.OriginalDirection(1), ModifierComponentType.AxisY );
			mAxis[1].DisplayColor = Color.Green;
			mAxis[0].BiDirectionalChange = true;
			mAxis[1].BiDirectionalChange = true;
			
			AddModifierComponent(mAxis[0]);
			AddModifierComponent(mAxis[1]);
			
			// The plane takes the original position, the current position, OriginalDirection(2) as
			// its normal and OriginalDirection(0) as its in-plane direction.
			mXYPlane = new FreewayDiadPlane( this, mTransformation.OriginalPosition, mTransformation.CurrentPosition, mTransformation.OriginalDirection(2), mTransformation.OriginalDirection(0), ModifierComponentType.PlaneXY);
			mXYPlane.DisplayColor = Color.Blue;
			
			AddModifierComponent(mXYPlane);
			
			UniqueIdentifier = ModifierIdentification.FreewayDiadModifierId;
			mAxis[0].UniqueIdentifier = ModifierIdentification.FreewayDiadAxisXId;
			mAxis[1].UniqueIdentifier = ModifierIdentification.FreewayDiadAxisYId;
			mXYPlane.UniqueIdentifier = ModifierIdentification.FreewayDiadPlaneXYId;
			
			// The Tick handler is not attached here; that happens in OnEnabled, so a new modifier
			// draws no tooltips until it is enabled.
			if( mTimer == null )
			{
				mTimer = new global::System.Windows.Forms.Timer();
				mTimer.Interval = 60;
			}
		}
		
		public Color ToolTipColor	
		{
			get { return mToolTipColor; }
		}

        /// <summary>
        /// Device-space bounding box of the origin and both arrow tips. The pixel size measured at
        /// a default-constructed point turns pixel units into world length, so each tip lies 132 *
        /// ratio along its axis. For example, an origin at (100,200) with tips at (232,200) and
        /// (100,68) gives a box at (100,68) of size 132 by 132.
        /// </summary>
        public Rectangle ScreenRectangle
        {
            get
            {
                double worldToPixelRatio = ModelDocument.ActiveModelSheet.Scene.View.GetPixelSize(new Point3d());

                Point3d originPosition = GetCurrentPosition();
                Point3d xArrowPosition = GetCurrentPosition() + mAxis[0].DragDirection * (DIAD_AXIS_CONE_POSITION + DIAD_AXIS_CONE_LENGTH) * worldToPixelRatio;
                Point3d yArrowPosition = GetCurrentPosition() + mAxis[1].DragDirection * (DIAD_AXIS_CONE_POSITION + DIAD_AXIS_CONE_LENGTH) * worldToPixelRatio;

                Point2d originTooltipPoint = ModelDocument.DefaultModelWindow.WorldToDevice(originPosition);
                Point2d xTooltipPos = ModelDocument.DefaultModelWindow.WorldToDevice(xArrowPosition);
                Point2d yTooltipPos = ModelDocument.DefaultModelWindow.WorldToDevice(yArrowPosition);

                // Get the solid bounds of the current modifier.
                Point minPoint = Point.Empty, maxPoint = Point.Empty;

                // The casts to int truncate the device coordinates toward zero.
                minPoint.X = (int)Math.Min(Math.Min(originTooltipPoint.x, xTooltipPos.x), yTooltipPos.x);
                minPoint.Y = (int)Math.Min(Math.Min(originTooltipPoint.y, xTooltipPos.y), yTooltipPos.y);
                maxPoint.X = (int)Math.Max(Math.Max(originTooltipPoint.x, xTooltipPos.x), yTooltipPos.x);
                maxPoint.Y = (int)Math.Max(Math.Max(originTooltipPoint.y, xTooltipPos.y), yTooltipPos.y);

                Size cursorSize = new Size(maxPoint.X - minPoint.X, maxPoint.Y - minPoint.Y);

                return new Rectangle(minPoint, cursorSize);
            }
        }
		
		/// <summary>
		/// Bits are tested in the order X, Y, plane, so a mask with several bits returns the first
		/// match: AxisY|PlaneXY returns the Y axis and All returns the X axis. Origin or Unknown
		/// alone returns null.
		/// </summary>
		public FreewayModifierComponent GetComponent(ModifierComponentType componentType)
		{
			if((componentType & ModifierComponentType.AxisX) > 0)
			{
				return mAxis[0];
			}
			else if((componentType & ModifierComponentType.AxisY) > 0)
			{
				return mAxis[1];
			}
			else if((componentType & ModifierComponentType.PlaneXY) > 0)
			{
				return mXYPlane;
			}
			return null;
		}
		
		/// <summary>
		/// When no other component is active, the plane is used.
		/// </summary>
		protected override FreewayModifierComponent AskDefaultActiveComponent
		{
			get
			{	// Default to the XY plane 
				return mXYPlane;
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////
		public override void OnEnabled()
		{
			// Each call adds one Tick subscription and OnDisabled removes one, so the two calls
			// should come in pairs; a second enable without a disable would run the handler twice
			// per tick.
			mTimer.Enabled = true;
			mTimer.Start();
			mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
			base.OnEnabled();
		}

		///////////////////////////////////////////////////////////////////////////////
		public override void OnDisabled()
		{
			// Tooltip nodes are taken out of the scene before the timer stops, so none stay
			// visible after the modifier is disabled.
			foreach( Node iNode in mToolTipNodes )
			{
				( Document.ActiveSheet as ModelSheet ).Scene.TopNode.RemoveNode(iNode);
			}
			
			mToolTipNodes.Clear();
			mTimer.Stop();
			// A newly built delegate removes the earlier one because delegates compare equal when
			// their target and method match.
			mTimer.Tick -= new System.EventHandler(this.mTimer_Tick);
			
			base.OnDisabled();
		}
		
		/// <summary>
		/// Three branches. A highlighted, selectable component draws at full opacity while no drag
		/// is in progress. Otherwise the last component keeps fading while the fade factor is above
		/// 0. Failing both, the state is reset and the method returns before time advances and
		/// before the scene is redrawn.
		/// </summary>
		private void mTimer_Tick(object sender, System.EventArgs e)
		{
			foreach( Node iNode in mToolTipNodes )
			{
				( Document.ActiveSheet as ModelSheet ).Scene.TopNode.RemoveNode(iNode);
			}
			mToolTipNodes.Clear();
			// The list behind ActiveComponentPathedObject holds only modifier components, so the
			// cast has a Selectivity to read; unselectable components show no tooltip.
			if( !Dragging && ActiveComponentPathedObject != null && ( ActiveComponentPathedObject.Object as FreewayModifierComponent ).Selectivity ) 
			{
				mbShowingTooltips = true;
				FreewayDiadModifierToolTipEventsArgs ctxt = new FreewayDiadModifierToolTipEventsArgs(FreewayDiadModifierToolTipEventsArgs.ArgContext.Show, 2 * mCurTime);
				ctxt.mToolTipModifierComponent = ActiveComponentPathedObject;
				if( OnDrawToolTip != null )
				{
					OnDrawToolTip(this, ctxt);
				}
			
				foreach( Node iNode in ctxt.mToolTipNodes )
				{
					( Document.ActiveSheet as ModelSheet ).Scene.TopNode.AddNode(iNode);
					mToolTipNodes.Add(iNode);
				}
				
				// Storing the component and resetting the factor to 1 lets the fade branch take
				// over at full opacity once the highlight moves away.
				mLastActivePathedObject = ActiveComponentPathedObject;
				mFadingFactor = 1;
			}
			else if((mFadingFactor > 0) && (mLastActivePathedObject != null) && !Dragging )
			{
				if( mLastActivePathedObject != null )
                {
					mbShowingTooltips = true;
					FreewayDiadModifierToolTipEventsArgs ctxt = new FreewayDiadModifierToolTipEventsArgs(FreewayDiadModifierToolTipEventsArgs.ArgContext.Show, 2 * mCurTime);
					ctxt.mToolTipModifierComponent = mLastActivePathedObject;
					// The context carries the fading opacity so handlers can draw the arrow more
					// transparently on each tick.
					ctxt.mOpacityFactor = (float)mFadingFactor;
					if( OnDrawToolTip != null )
					{
						OnDrawToolTip(this, ctxt);
					}
				
					foreach( Node iNode in ctxt.mToolTipNodes )
					{
						( Document.ActiveSheet as ModelSheet ).Scene.TopNode.AddNode(iNode);
						mToolTipNodes.Add(iNode);
					}
					// For example 1 → 0.95 → 0.90; Math.Max clamps the value at 0, which ends the
					// fade branch.
					mFadingFactor = Math.Max(mFadingFactor - (1.0/20), 0.0);
				}
			}
			else
			{
                // Redraws only if tooltips were on screen, so idle ticks cause no drawing.
                if (mbShowingTooltips)
                {
					Document.Draw();
				}
                mLastActivePathedObject = null;
				mbShowingTooltips = false;
				mFadingFactor =1;
				return;
			}
			// After about 63 ticks the phase passes 2π ≈ 6.28 and starts over at 0.
			mCurTime += 0.1;
			if( mCurTime > (2*System.Math.PI) )
			{
				mCurTime = 0;
			}
			Document.Draw();
		}

		/// <summary>
		/// The setter pushes each bit to the matching component's Visible flag; the Origin bit has
		/// no component here.
		/// </summary>
		public ModifierComponentType VisibleComponents
		{
			get
			{
				return mVisibleComponents;
			}
			set
			{
				mVisibleComponents = value;
				mAxis[0].Visible = (mVisibleComponents & ModifierComponentType.AxisX) > 0 ;
				mAxis[1].Visible = (mVisibleComponents & ModifierComponentType.AxisY) > 0 ;
				mXYPlane.Visible = (mVisibleComponents & ModifierComponentType.PlaneXY) > 0 ;
			}
		}
		
		/// <summary>
		/// The setter sets each component's Selectivity from its bit; the tick handler reads the
		/// same flag to decide whether to show a tooltip.
		/// </summary>
		public ModifierComponentType SelectableComponents
		{
			get
			{
				return mSelectableComponent;
			}
			set
			{
				mSelectableComponent = value;
				mAxis[0].Selectivity = (mSelectableComponent & ModifierComponentType.AxisX) > 0 ;
				mAxis[1].Selectivity = (mSelectableComponent & ModifierComponentType.AxisY) > 0 ;
				mXYPlane.Selectivity = (mSelectableComponent & ModifierComponentType.PlaneXY) > 0 ;
			}
		}


		/// <summary>
		/// Returns the signed distance that axis i has been dragged; i must be 0 or 1.
		/// </summary>
		public double GetOriginOffsetOnAxis(int i)
		{
			return mAxis[i].DraggedDistance;
		}

		public Autodesk.Catalyst.Components.Core.Math.Point3d GetCurrentPosition()
		{
			return mTransformation.CurrentPosition;
		}
		
		/// <summary>
		/// Sets axis i's distance and uses that axis's resulting point as the new current position.
		/// Every axis not codirectional with axis i, never axis i itself, then moves onto the line
		/// through the new point in its original direction, at the point closest to its initial
		/// position. The plane follows, and the graphics are rebuilt.
		/// </summary>
		public void SetOriginOffsetOnAxis(int i, double set)
		{
			mAxis[i].DraggedDistance = set;
			mTransformation.CurrentPosition = mAxis[i].CurrentPosition;
			Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint = mTransformation.CurrentPosition, ipoint;
			Autodesk.Catalyst.Components.Core.Math.Line3d xLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint,mTransformation.OriginalDirection(0));
			Autodesk.Catalyst.Components.Core.Math.Line3d yLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint,mTransformation.OriginalDirection(1));
			Autodesk.Catalyst.Components.Core.Math.Line3d zLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint,mTransformation.OriginalDirection(2));
			
		    Autodesk.Catalyst.Components.Core.Math.Vector3d axiSDir = mAxis[0].DragDirection;
			if(! axiSDir.isCodirectionalTo( mAxis[i].DragDirection, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol ) )
            {
				mAxis[0].SetPositionAndDirection(xLine.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));
			}
			if(! mAxis[1].DragDirection.isCodirectionalTo( mAxis[i].DragDirection, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol ) )
            {
				mAxis[1].SetPositionAndDirection(yLine.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));
			}
			mXYPlane.CurrentPosition = currentPoint;
			UpdateGraphics();
		}
		
		/// <summary>
		/// Returns the first of the three cached pathed objects found in the document's highlight
		/// set, or null when none is highlighted. Because the list is cached, the same wrapper
		/// instances are checked on every call.
		/// </summary>
		private Autodesk.Catalyst.Components.Core.Utility.PathedObject ActiveComponentPathedObject
		{
			get
			{
				if( mComponentsPathedObjectList == null )
				{
					mComponentsPathedObjectList = new List <Autodesk.Catalyst.Components.Core.Utility.PathedObject>();
					
					// mComponentsPathedObjectList[0]
					mComponentsPathedObjectList.Add(new Autodesk.Catalyst.Components.Core.Utility.PathedObject( mAxis[0] ));

					// mComponentsPathedObjectList[1]
					mComponentsPathedObjectList.Add(new Autodesk.Catalyst.Components.Core.Utility.PathedObject( mAxis[1] ));

					// mComponentsPathedObjectList[2]
					mComponentsPathedObjectList.Add(new Autodesk.Catalyst.Components.Core.Utility.PathedObject( mXYPlane ));
				}
				
				return mComponentsPathedObjectList.Find(obj => Document.HighlightSet.Contains(obj));
			}
		}
		
		///////////////////////////////////////////////////////////////////////////////
		public override void CreateGraphicalRepresentation( Autodesk.Catalyst.Components.Display.Scene.Group topNode )
		{
			// Reading this property first also builds mComponentsPathedObjectList, which the loop
			// below needs to be non-null.
			Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObject = ActiveComponentPathedObject;
			foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject iPathedObject in mComponentsPathedObjectList )
			{
				// With a highlighted component every other component turns transparent; with none
				// highlighted all stay opaque.
				if (pathedObject != null)
				{
					(iPathedObject.Object as IFreewayDiadModifierComponent).Transperancy  = (pathedObject != iPathedObject);
				}
				else
				{
					(iPathedObject.Object as IFreewayDiadModifierComponent).Transperancy  = false;
				}
			}
			// Setting the fade factor to 0 during a drag stops the tick's fade branch from
			// bringing the old tooltip back after the drag ends.
			if( Dragging )
			{
				foreach( Node iNode in mToolTipNodes )
				{
					( Document.ActiveSheet as ModelSheet ).Scene.TopNode.RemoveNode(iNode);
				}
				mToolTipNodes.Clear();
				mFadingFactor = 0;
			}
			base.CreateGraphicalRepresentation( topNode );
		}
		
		/// <summary>
		/// Keeps all components tied to the point of the component being dragged, then translates
		/// the component's Changing and End contexts into modifier events; other contexts fire no
		/// event.
		/// </summary>
		internal override void ModifierComponentEventSink(Object sender, ModifierComponentEventArgs cmdEvent)
		{
			if( sender is FreewayDiadAxis )
			{
				Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint = (sender as FreewayDiadAxis).CurrentPosition; 
				mTransformation.CurrentPosition = currentPoint;
				
				Autodesk.Catalyst.Components.Core.Math.Line3d xLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint, mTransformation.OriginalDirection(0));
				Autodesk.Catalyst.Components.Core.Math.Line3d yLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint, mTransformation.OriginalDirection(1));
				
			    Autodesk.Catalyst.Components.Core.Math.Vector3d axiSDir = mAxis[0].DragDirection;
				// Only an axis not parallel to the dragged one is moved. Its new distance is the
				// length from the foot point, the point on the line through the current point that
				// is closest to the axis's initial position, to the current point. That length is
				// negated unless the foot-to-current direction matches the line direction. For
				// example, direction (1,0,0), initial (0,0,0) and current (4,2,0) give foot
				// (0,2,0) and +4; current (-4,2,0) gives -4.
				if(! axiSDir.isCodirectionalTo( (sender as FreewayDiadAxis).DragDirection, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol ) )
	            {
				    Autodesk.Catalyst.Components.Core.Math.Vector3d iLineDirection = xLine.direction, line2normal = iLineDirection.normal();
				    Autodesk.Catalyst.Components.Core.Math.Vector3d xVector = currentPoint - xLine.closestPointTo(mAxis[0].InitialPosition);
					double dotProduct = line2normal.dotProduct(xVector.normal());
					mAxis[0].DraggedDistance = xLine.closestPointTo(mAxis[0].InitialPosition).distanceTo(currentPoint) * (Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(dotProduct, 1 ) ? 1 : -1);
					mAxis[0].SetPositionAndDirection(xLine.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));
				}
			    Autodesk.Catalyst.Components.Core.Math.Vector3d yAxiSDir = mAxis[1].DragDirection;
				if(! yAxiSDir.isCodirectionalTo( (sender as FreewayDiadAxis).DragDirection, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol ) )
	            {
				    Autodesk.Catalyst.Components.Core.Math.Vector3d iLineDirection = yLine.direction, line2normal = iLineDirection.normal();
				    Autodesk.Catalyst.Components.Core.Math.Vector3d xVector = currentPoint - yLine.closestPointTo(mAxis[1].InitialPosition);
					double dotProduct = line2normal.dotProduct(xVector.normal());
					mAxis[1].DraggedDistance = yLine.closestPointTo(mAxis[1].InitialPosition).distanceTo(currentPoint) * (Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(dotProduct, 1 ) ? 1 : -1);
					mAxis[1].SetPositionAndDirection(yLine.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));
				}
				mXYPlane.CurrentPosition = currentPoint;
 				UpdateGraphics();
			}
			else if( sender is FreewayDiadPlane )
			{
				Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint = ((sender as FreewayDiadPlane)).CurrentPosition;
				mTransformation.CurrentPosition = currentPoint;
				Autodesk.Catalyst.Components.Core.Math.Line3d XLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint, mTransformation.OriginalDirection(0));
				Autodesk.Catalyst.Components.Core.Math.Line3d YLine = new Autodesk.Catalyst.Components.Core.Math.Line3d(currentPoint, mTransformation.OriginalDirection(1));
				
				Autodesk.Catalyst.Components.Core.Math.Vector3d dirZ = mXYPlane.DirZ;
				// The plane is moved only when its normal differs from the sender's normal.
				if(! dirZ.isCodirectionalTo( ((sender as FreewayDiadPlane)).DirZ, Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol ) )
	            {
					mXYPlane.CurrentPosition = currentPoint;
				}
				
				// When the plane is dragged, both axes are always moved and both signed distances
				// recomputed, using the same foot-point rule as for an axis drag.
				mAxis[0].SetPositionAndDirection(XLine.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));
				mAxis[1].SetPositionAndDirection(YLine.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));

				Autodesk.Catalyst.Components.Core.Math.Vector3d iLineDirection = XLine.direction, line2normal = iLineDirection.normal();
				Autodesk.Catalyst.Components.Core.Math.Vector3d xVector = currentPoint - XLine.closestPointTo(mAxis[0].InitialPosition);
				double dotProduct = line2normal.dotProduct(xVector.normal());
				mAxis[0].DraggedDistance = XLine.closestPointTo(mAxis[0].InitialPosition).distanceTo(currentPoint) * (Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(dotProduct, 1 ) ? 1 : -1);
				
				iLineDirection = YLine.direction;
				line2normal = iLineDirection.normal();
				dotProduct = line2normal.dotProduct((currentPoint - YLine.closestPointTo(mAxis[1].InitialPosition)).normal());
				mAxis[1].DraggedDistance = YLine.closestPointTo(mAxis[1].InitialPosition).distanceTo(currentPoint) * (Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(dotProduct, 1 ) ? 1 : -1);
				
				UpdateGraphics();
			}
			// Axis and plane senders raise the same event kinds and pass on the snapped selection;
			// a sender of any other type raises nothing.
			switch (cmdEvent.mArgContext)
			{
			case ModifierComponentEventArgs.ArgContext.Changing:
 				if( sender is FreewayDiadAxis )
 				{
					FireModifierEvent( new FreewayDiadModifierEventsArgs(FreewayDiadModifierEventsArgs.ArgContext.DistanceChanging, cmdEvent.mSnappedSelection));
				}
				else if( sender is FreewayDiadPlane )
				{
					FireModifierEvent( new FreewayDiadModifierEventsArgs(FreewayDiadModifierEventsArgs.ArgContext.DistanceChanging, cmdEvent.mSnappedSelection));
				}
				break;
			case ModifierComponentEventArgs.ArgContext.End:
 				if( sender is FreewayDiadAxis )
 				{
					FireModifierEvent( new FreewayDiadModifierEventsArgs(FreewayDiadModifierEventsArgs.ArgContext.DistanceChangeEnd, cmdEvent.mSnappedSelection));
				}
				else if( sender is FreewayDiadPlane )
				{
					FireModifierEvent( new FreewayDiadModifierEventsArgs(FreewayDiadModifierEventsArgs.ArgContext.DistanceChangeEnd, cmdEvent.mSnappedSelection));
				}
				break;
			}
		}
		
		/// <summary>
		/// The data must be a DataForDiadModifier, because the result of the as-cast is
		/// dereferenced at once. The coordinate system uses the normalized vectors, and the start
		/// position is (xOffset, yOffset, 0). The selectable and visible flags are applied after
		/// construction through their setters, so the components pick them up.
		/// </summary>
		internal static FreewayDiadModifier CreateModifier( FreewayDocument document, DataForModifier dataForModifier )
		{
			DataForDiadModifier currentData = dataForModifier as DataForDiadModifier;
			Autodesk.Catalyst.Components.Core.Math.Matrix3d xForm = new Autodesk.Catalyst.Components.Core.Math.Matrix3d();
			xForm.setCoordinateSystem( currentData.m_Origin, currentData.m_xVect.normal(), currentData.m_yVect.normal(), currentData.m_zVect.normal() );
			Transformation xform = new Transformation( xForm );
			xform.CurrentPosition = new Autodesk.Catalyst.Components.Core.Math.Point3d( currentData.m_xOffset, currentData.m_yOffset, 0 );
			FreewayDiadModifier diadModifier = new FreewayDiadModifier( document,xform );
			diadModifier.InferencingEnabled = dataForModifier.mEnableInferencing;
			diadModifier.DisplayDim = dataForModifier.mEnableDimensions;
			diadModifier.SelectableComponents = currentData.m_SelectableComponents;
			diadModifier.VisibleComponents = currentData.m_VisibleModifiers;
			diadModifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);

			return diadModifier;
		}

		/// <summary>
		/// Refreshes an existing modifier in place: it writes the offsets straight into the axes'
		/// dragged distances and updates dimensions for active components when dimensions are
		/// shown. It then reapplies the flags, redraws, and raises an Idle event with no selection.
		/// </summary>
		internal override void SetModiferData(DataForModifier modifierData)
		{
			DataForDiadModifier currentData = modifierData as DataForDiadModifier;
			Autodesk.Catalyst.Components.Core.Math.Matrix3d xForm = new Autodesk.Catalyst.Components.Core.Math.Matrix3d();
			xForm.setCoordinateSystem( currentData.m_Origin, currentData.m_xVect.normal(), currentData.m_yVect.normal(), currentData.m_zVect.normal() );
			InferencingEnabled = modifierData.mEnableInferencing;
			DisplayDim = modifierData.mEnableDimensions;
			mAxis[0].DraggedDistance = currentData.m_xOffset;
			mAxis[1].DraggedDistance = currentData.m_yOffset;
			if(DisplayDim)
			{
				// Unlike AddModifierTemporaryDisplay, this updates every active axis and the plane
				// too, with no early return.
				for( int iAxis = 0; iAxis < 2; iAxis++ )
				{
                    if( mAxis[iAxis].Active )
                    {
                        mAxis[iAxis].UpdateDimension(GraphicsCache as Autodesk.Catalyst.Components.Display.Scene.Group);
					}
				}
				if( mXYPlane.Active )
				{
                    mXYPlane.UpdateDimension(GraphicsCache as Autodesk.Catalyst.Components.Display.Scene.Group);
				}
			}
			SelectableComponents = currentData.m_SelectableComponents;
			VisibleComponents = currentData.m_VisibleModifiers;
			UpdateGraphics();
			FireModifierEvent( new FreewayDiadModifierEventsArgs(FreewayDiadModifierEventsArgs.ArgContext.Idle, null) );
		}

		/// <summary>
		/// Builds an arrow in a group translated to point: a shaft, two discs at the shaft end
		/// facing backward and forward, and a cone beyond them. With maxAttributesState 4 the shaft
		/// calls pass 2 and 2, the cone call passes 0 and maxRadius 4, and shaft and cone are each
		/// 20 long. With a unit vect and an offset of 132, the shaft runs from 132 to 152 and the
		/// cone from 152 to 172.
		/// </summary>
		public Autodesk.Catalyst.Components.Display.Scene.Group createTranslationArrowToolTip( Autodesk.Catalyst.Components.Display.Scene.Node topNode, Autodesk.Catalyst.Components.Core.Math.Point3d point, Autodesk.Catalyst.Components.Core.Math.Vector3d vect, double offset, float opacity)
		{
			Autodesk.Catalyst.Components.Display.Scene.Group group = new Autodesk.Catalyst.Components.Display.Scene.Group(topNode._StorageProvider);
			// Every node and the group itself have this modifier as UserData.
			group.UserData = this;
			double maxAttributesState = 4;
			double cylinderSuburbRatio = maxAttributesState * 0.05/ 0.1;
			double cylinderUrbanRatio = maxAttributesState * 0.05/ 0.1;
			double coneLength = maxAttributesState * 5;
			double maxRadius = cylinderSuburbRatio + cylinderUrbanRatio;
			double xArrow1 = cylinderSuburbRatio * 10;//x value of the second 3d arrow tip
		    Autodesk.Catalyst.Components.Core.Math.Vector3d dir = vect;
		    Autodesk.Catalyst.Components.Core.Math.Point3d start = new Autodesk.Catalyst.Components.Core.Math.Point3d(0, 0,0) + vect * offset;
		    Autodesk.Catalyst.Components.Core.Math.Point3d fin = start + dir * coneLength;
			
			///////////////////////////////////////////////////////////////////////////////
			// Add a filled cylinder as the shaft of the arrow
			var cylinder = Geometry.CreateCylinder(group._StorageProvider, start, dir, cylinderUrbanRatio, cylinderSuburbRatio, coneLength);
			cylinder.PickPriority = 10;
			Instance cylinder_instance = new Autodesk.Catalyst.Components.Display.Scene.Instance(cylinder);
			cylinder_instance.UserData = this;
			group.AddNode(cylinder_instance);
			
			///////////////////////////////////////////////////////////////////////////////
			//Create solid disc and add to display group
			var solidDisc = Geometry.CreateDisc( group._StorageProvider, fin, -dir, cylinderUrbanRatio);
			solidDisc.PickPriority = 10;
			Instance solidDisc_instance = new Autodesk.Catalyst.Components.Display.Scene.Instance(solidDisc);
			solidDisc_instance.UserData = this;
			group.AddNode(solidDisc_instance);
			
			solidDisc = Geometry.CreateDisc( group._StorageProvider, fin, dir, cylinderUrbanRatio);
			solidDisc.PickPriority = 10;
			solidDisc_instance = new Instance(solidDisc);
			solidDisc_instance.UserData = this;
			group.AddNode(solidDisc_instance);
			
			var cone = Autodesk.Catalyst.Components.Display.Geometry.Geometry.CreateCylinder(group._StorageProvider, fin, dir, 0, maxRadius, xArrow1);
			cone.PickPriority = 10;
			Autodesk.Catalyst.Components.Display.Scene.Instance iCone = new Autodesk.Catalyst.Components.Display.Scene.Instance(cone);
			iCone.UserData = this;
			group.AddNode(iCone);


			Autodesk.Catalyst.Components.Core.Math.Point3d initPoint = point;
			Autodesk.Catalyst.Components.Core.Math.Matrix3d initPointMatrix = new Autodesk.Catalyst.Components.Core.Math.Matrix3d();
			initPointMatrix.makeIdentity();
			initPointMatrix.setTranslation(initPoint);

			// Geometry is built around the local origin; only this translation places it at the
			// requested point.
			var transform = new TransformAttribute(initPointMatrix);
			group.Attributes.Add(transform);
			
			//Set Pixel scaling to 1/camera distance units
			var groupScale = new PixelScalingAttribute(1);
			group.Attributes.Add(groupScale);			
			
			// Exclude this group from being clipped or snapped
			group.Attributes.SetClipability(false);
			group.Attributes.SetSelectability(false);
			
			// The material uses ToolTipColor for both colour terms and the caller's opacity, which
			// is how the fade becomes visible.
			StdMaterial mat1 = new StdMaterial(group._StorageProvider);
			AppearanceAttribute appearance1 = new AppearanceAttribute(mat1);
			mat1.AmbientColor = ToolTipColor;
			mat1.DiffuseColor = ToolTipColor;
			mat1.Opacity = opacity;
			group.Attributes.Add(appearance1);

			//put lowest priority in DepthLayer
			group.Attributes.SetDepthLayer(byte.MaxValue, 54);
			
			return group;
		}
		
		/// <summary>
		/// When dimensions are shown, only the first active axis gets its dimension updated before
		/// the method returns. The plane's dimension is drawn only when neither axis is active.
		/// </summary>
		public void AddModifierTemporaryDisplay(Autodesk.Catalyst.Components.Display.Scene.Group topNode)
		{
			if(DisplayDim)
			{
				for( int iAxis = 0; iAxis < 2; iAxis++ )
				{
                    if( mAxis[iAxis].Active )
                    {
                        mAxis[iAxis].UpdateDimension(topNode);
                        return;
					}
				}
				if( mXYPlane.Active )
				{
					mXYPlane.UpdateDimension(topNode);
				}
				   
			}
		}
		public void ShowDimensionLine()
		{
			// trigger an update of the graphics, which will cause the dimension to be drawn
			    mXYPlane.FwModifier.UpdateGraphics();
		}
	}

} // end namespace.
