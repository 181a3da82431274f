using System;
using System.Drawing;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;



namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	public class FreewayHUDDimEditContext
	{
		public enum EditContext
		{
			None,
			ValueChanging,
			ValueChanged,
			ValueChangeCancelled
		}
		/// <summary>
		/// Reports how far the user's edit has progressed, with mValue holding the value at that
		/// point.
		/// </summary>
		public EditContext mEditContext;
		public double mValue;

		public FreewayHUDDimEditContext(double value, EditContext ctx)
		{
			mEditContext = ctx;
			mValue = value;
		}
	}

	/// <summary>
	/// This class contains the core data members that are common to all types of dimensions
	/// that can be displayed using the FreewayHUDModifier
	/// </summary>
	public abstract class DimensionData
	{
		private const double kDegreesToRadians = Math.PI / 180;

		// Derived classes need to setup the plane on which to display the circle
		public Autodesk.Catalyst.Components.Core.Math.Plane mDimensionPlane;

		// Bool to indicate if the box selected by user will be attached to 
		// its close by prompt or displayed in the HUD panel
		public bool mAttachEditBoxToPrompt;

		// Bool to indicate if the dim line should indicate the "zero" 
		// user value through a line break with the actual orientation
		// for example, angular can indicate user value of zero with
		// a line break indicating the orig angular direction.
		public bool mAttachZeroDimValueToPrompt;

		// Bool to indicate if the DragDirection should be ignored even
		// if triad axis is not active
		public bool mIgnoreDirection;

		// Set it to true to disable negative value input and 
		// show only positive values even for + and - case
		// For example Translate dimension only accepts positive value
		// but shows it as + and -, so we dont include - sign in keyboard
		public bool mPositiveValuesOnly;

		// Used only for multi HUD edit boxes.
		// TextEdit will have first value by default
		public int mHUDEditBoxIndex = -1;

		// We save which value is being editted by the user to fill in e.g., 
		// AngularDimensionData can show the Beta as positive or negative value based on 
		// if the user is using the positive or negative value
		public bool mUsingPositiveValue = true;

		// Indicate if we should draw the origin extension lines while drawing the HUD
		public bool mDrawExtensionLines = true;

		// Indicate if this dimension is the first dimension in the dimension collection
		// This could be used to draw some special graphics indicating the dim is first in the list
		public bool mFirstInCollection = true;

		// The strings that should be shown in the flyout menu rendered by the
		// user glyph
		public System.Collections.Generic.List<string> mSupportedUserGlyphFlyoutStrings = new System.Collections.Generic.List<string>();

		// When drawing this dimension, prefix text to be displayed
		public string mPrefixText = string.Empty;

		// A string representing value to be shown in hud dim instead of
		// live value when dimension drawing is requested
		public string mFreezeHUDValueString = string.Empty;

		// The dimension lines are drawn in the opposite direction to indicate 
		// the zero position. We offset this in case of overlapping dimension lines
		public int mZeroValueOffset = 20;

		// Save HUD if we have one
		public FreewayHUDModifier mHudModifier;

		public DimensionData(FreewayHUDModifier hudModifier)
		{
			mHudModifier = hudModifier;
		}

		public static double RadiansToDegrees(double radians)
		{
			// Dividing by pi/180 gives degrees; for example pi/2 radians becomes 90.
			return radians / kDegreesToRadians;
		}

		public static double DegreesToRadians(double degrees)
		{
			// For example 180 degrees becomes pi radians.
			return degrees * kDegreesToRadians;
		}
	}

	/// <summary>
	/// This dimension is defined with current and initial position and can use an optional
	/// direction or editing axis to force the dimension in a particular direction
	/// For example, HUD dimension for translate
	/// </summary>
	public class LinearDimensionData : DimensionData
	{
		// The point to display the HUD Dimension
		public Autodesk.Catalyst.Components.Core.Math.Point3d mCurrentPos;

		// Initial Position - used if DimensionText is to be displayed
		public Autodesk.Catalyst.Components.Core.Math.Point3d mInitialPos;
		
		// This should be the dimension direction while editing in positive way
		// Normally the PotentialEditingAxis is used for the drag direction.
		// Set this value to force the drag to orient a specific direction,
		// otherwise this is defaulted to 'Z'.
		public Autodesk.Catalyst.Components.Core.Math.Vector3d mDirectionOfIncrement = Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisZ;

		//Specifies whether reanchoring is supported in the modifier or not.
		public Boolean mbSupportsReanchor = false;

		// The type of unit which will be used at runtime for unit selection.
		public Autodesk.Catalyst.Components.Framework.Objects.UnitType mUnitType = Autodesk.Catalyst.Components.Framework.Objects.UnitType.AUT_LENGTH;

		public LinearDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d curPos, Autodesk.Catalyst.Components.Core.Math.Point3d initialPos, Autodesk.Catalyst.Components.Core.Math.Vector3d dir)
			: base(hudModifier)
		{
			mCurrentPos = curPos;
			mInitialPos = initialPos;
			// Normalizing here means callers may pass a direction of any length; a zero vector
			// cannot be normalized into a usable direction.
			mDirectionOfIncrement = dir; mDirectionOfIncrement.normalize();
		}
	}

	/// <summary>
	/// This dimension displays an angle by using a drag curve and it supports clamping.
	/// </summary>
	public class AngularDimensionData : DimensionData
	{
		// Origin of the angular dim
		public Autodesk.Catalyst.Components.Core.Math.Point3d mOrigin;

		// The initial position for reference to compute the angular dimension
		public Autodesk.Catalyst.Components.Core.Math.Point3d mRefStartPos;

		// Current point to construct the dimension or to update the
		// current angle
		public Autodesk.Catalyst.Components.Core.Math.Point3d mCurrentPos;

		// Orientation of reference angle 0
		// The dimension is drawn in the direction of mRefStartPos from Origin
        public Autodesk.Catalyst.Components.Core.Math.Vector3d mOrientation;

        // Lower Limit of Angle that can be edited
		public double mLowerLimit;

		// Upper Limit of Angle that can be edited
		public double mUpperLimit = 2 * Math.PI;

		// Dim line for BETA should be at the half radius to actual radius of the arc
		public Boolean mDisplayCircleAtHalfRadius;

		// Arc Length
		public double mArcLength;

        public AngularDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d origin, Autodesk.Catalyst.Components.Core.Math.Point3d referenceStartPosition, Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint, Autodesk.Catalyst.Components.Core.Math.Vector3d orientation)
            : base(hudModifier)
        {
            mOrigin = origin;
            mRefStartPos = referenceStartPosition;
            mCurrentPos = currentPoint;
            mOrientation = orientation;
            // This constructor limits the angle to positive values; the other two let the caller
            // choose.
            mPositiveValuesOnly = true;
        }

        public AngularDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d origin, Autodesk.Catalyst.Components.Core.Math.Point3d referenceStartPosition, Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint, Autodesk.Catalyst.Components.Core.Math.Vector3d orientation, double lowerlimit, double upperlimit, bool positiveValueOnly, bool displayCircleAtHalfRadius, double arcLength)
			: base(hudModifier)
		{
			mOrigin = origin;
			mRefStartPos = referenceStartPosition;
			mCurrentPos = currentPoint;
			mOrientation = orientation;
			mLowerLimit = lowerlimit;
			mUpperLimit = upperlimit;
			mPositiveValuesOnly = positiveValueOnly;
			mDisplayCircleAtHalfRadius = displayCircleAtHalfRadius;
			mArcLength = arcLength;
		}

        public AngularDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d origin, Autodesk.Catalyst.Components.Core.Math.Point3d referenceStartPosition, Autodesk.Catalyst.Components.Core.Math.Point3d currentPoint, Autodesk.Catalyst.Components.Core.Math.Vector3d orientation, double lowerlimit, double upperlimit, bool displayCircleAtHalfRadius, double arcLength, bool usingPositiveValue)
            : base(hudModifier)
        {
            mOrigin = origin;
            mRefStartPos = referenceStartPosition;
            mCurrentPos = currentPoint;
            mOrientation = orientation;
            mLowerLimit = lowerlimit;
            mUpperLimit = upperlimit;
            mUsingPositiveValue = usingPositiveValue;
            mDisplayCircleAtHalfRadius = displayCircleAtHalfRadius;
            mArcLength = arcLength;
            // Negative input is allowed here, and mUsingPositiveValue records which signed value
            // the user is editing.
            mPositiveValuesOnly = false;
        }
	}

	/// <summary>
	/// This dim class represents a radial dimension measured from a segment point
	/// on a circle.
	/// 
	/// For now it supports and enforces only positive values
	/// </summary>
	public class RadialDimensionData : DimensionData
	{
		// The segment of the radial dim measured from.
		public Autodesk.Catalyst.Components.Core.Math.Point3d mSegPt;

		// Current length of the segment
		public double mLen;

		// Based on the dim type (diameter or radial) -
		//    eitherthe containing circle or the radial circle
		public Autodesk.Catalyst.Components.Core.Math.CircArc3d mCircle;

		public RadialDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d segPt, double len, Autodesk.Catalyst.Components.Core.Math.CircArc3d circle)
			: base(hudModifier)
		{
			mCircle = circle;
			mLen = len;
			mSegPt = segPt;
			mPositiveValuesOnly = true;
		}
	}

	/// <summary>
	/// This dim class represents a diameter dimension of a circle
	/// </summary>
	public class DiameterDimensionData : DimensionData
	{
		// The initial segment of the radial dim measured from another axis.
		public Autodesk.Catalyst.Components.Core.Math.Point3d mSegPt;

		public Autodesk.Catalyst.Components.Core.Math.CircArc3d mCircle;

		public DiameterDimensionData(FreewayHUDModifier hudModifier, Autodesk.Catalyst.Components.Core.Math.Point3d segPt, Autodesk.Catalyst.Components.Core.Math.CircArc3d circle)
			: base(hudModifier)
		{
			mCircle = circle;
			mSegPt = segPt;
			mPositiveValuesOnly = true;
		}
	}

	public class DataForDiadModifier : DataForModifier
	{
		// Optional offset to home the component
		public double m_xOffset = 0;
		/// <summary>
		/// Together with m_xOffset this shifts the diad away from m_Origin.
		/// </summary>
		public double m_yOffset = 0;

		// Visible and selectable parts of the modifier
		public FreewayDiadModifier.ModifierComponentType m_VisibleModifiers = FreewayDiadModifier.ModifierComponentType.All;
		/// <summary>
		/// Visible and selectable sets are independent, so a component can be shown but not
		/// pickable.
		/// </summary>
		public FreewayDiadModifier.ModifierComponentType m_SelectableComponents = FreewayDiadModifier.ModifierComponentType.All;

		// The orientation of the Diad
		public Point3d m_Origin = new Point3d();
		public Autodesk.Catalyst.Components.Core.Math.Vector3d m_xVect = Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisX;
		public Autodesk.Catalyst.Components.Core.Math.Vector3d m_yVect = Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisY;
		public Autodesk.Catalyst.Components.Core.Math.Vector3d m_zVect = Autodesk.Catalyst.Components.Core.Math.Vector3d.kAxisZ;


		public DataForDiadModifier(Autodesk.Catalyst.Components.Model.Objects.ModelSelection selectionForModifier)
			: base(selectionForModifier)
		{
		}
	}

	/// <summary>
	/// This class defines the context which will be sent various marking menu routines
	/// </summary>
	class FreewayDiadModifierEventsArgs : ModifierEventArgs
	{
		internal enum ArgContext
		{
			Idle
		  , DistanceChanging
		  , DistanceChangeEnd
		}

		internal ArgContext mContext;

		internal FreewayDiadModifierEventsArgs(ArgContext context, SnappedSelection sel)
		{
			mContext = context;
			mSnappedSelection = sel;
		}
	}

	/// <summary>
	/// This class defines the event arguments which will be sent to draw the tool tips of the Diad
	/// </summary>
	class FreewayDiadModifierToolTipEventsArgs : ModifierEventArgs
	{
		internal enum ArgContext
		{
			Idle
			, Show
		}

		internal ArgContext mContext;

		/// <summary>
		/// Animation time passed to Math.Cos by each axis to place its hint arrows.
		/// </summary>
		public double mTime;
		public List<Autodesk.Catalyst.Components.Display.Scene.Node> mToolTipNodes = new List<Autodesk.Catalyst.Components.Display.Scene.Node>();
		public Catalyst.Components.Core.Utility.PathedObject mToolTipModifierComponent;
		/// <summary>
		/// Scales the opacity of the hint arrows, for example to fade them in or out; 1 draws them
		/// fully opaque.
		/// </summary>
		public float mOpacityFactor = 1;

		internal FreewayDiadModifierToolTipEventsArgs(ArgContext context, double time)
		{
			mContext = context;
			mTime = time;
		}
	}

	/// <summary>
	/// This class represents each component of a Diad.  In this case, the individual arrows.
	/// </summary>
	class FreewayDiadAxis : Autodesk.Catalyst.Freeway.CommandFramework.Modifiers.LinearGrabHandle, IFreewayDiadModifierComponent
	{
		private FreewayDiadModifier.ModifierComponentType mType;

		private bool mVisible = true;

		private bool mTransperent = false;

		public FreewayDiadAxis(FreewayModelInferenceModifier modifier, Point3d initialPos, Point3d currentPos, Vector3d direction, FreewayDiadModifier.ModifierComponentType type) :
		base(modifier, initialPos, currentPos, direction)
		{
			// The cast assumes the owning modifier is a FreewayDiadModifier; any other modifier
			// type leaves model null and the subscription throws.
			FreewayDiadModifier model = modifier as FreewayDiadModifier;
			// Subscribing here ties this axis to the modifier's tooltip event for the axis's whole
			// lifetime; nothing shown unsubscribes it.
			model.OnDrawToolTip += new FreewayDiadModifier.DrawToolTipHandler(FreewayDiadAxis_OnDrawToolTip);
			mType = type;
		}

		void FreewayDiadAxis_OnDrawToolTip(object sender, FreewayDiadModifierToolTipEventsArgs args)
		{
			// Every axis subscribes to the same event, so each one only answers for the component
			// the tooltip is being drawn for.
			if (args.mToolTipModifierComponent.Object == this)
			{
				// Cos(mTime) swings between -1 and 1, so the hint arrow oscillates between
				// START_POINT minus and plus DISTANCE_TRAVELLED as time advances.
				Group tooltip_positive = (base.Modifier as FreewayDiadModifier).createTranslationArrowToolTip((base.Modifier.Document.ActiveSheet as Catalyst.Components.Model.Objects.ModelSheet).Scene.TopNode,
				mCurrentPosition,
				mDirection,
				FreewayDiadModifier.DIAD_ARROW_TOOLTIP_UP_START_POINT + FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime),
				args.mOpacityFactor);
				args.mToolTipNodes.Add(tooltip_positive);

				// The second hint arrow uses the negated direction so both drag senses along this
				// axis are shown, with the same animation phase as the positive one.
				Group tooltip_negative = (base.Modifier as FreewayDiadModifier).createTranslationArrowToolTip((base.Modifier.Document.ActiveSheet as Catalyst.Components.Model.Objects.ModelSheet).Scene.TopNode,
					mCurrentPosition,
					-mDirection,
					FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DOWN_START_POINT + FreewayDiadModifier.DIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime),
					args.mOpacityFactor);
				args.mToolTipNodes.Add(tooltip_negative);
			}
		}

		protected  override void CreateGraphicalRepresentation(Group topNode)
		{
			// Invisible axes add no nodes at all, so they are neither drawn nor pickable.
			if (!Visible)
				return;

			//get the storage provide from the topnode because the line geometry we create has to be stored with the grip to avoid memory leaks.
			Group axisNode = new Group(topNode._StorageProvider);
			axisNode.UserData = this;

			// The cone is built at the local origin and moved to mCurrentPosition by the transform
			// attribute added below, so geometry need not be rebuilt when the handle moves.
			Point3d coneBaseCenter = Point3d.kOrigin + (mDirection * FreewayDiadModifier.DIAD_AXIS_CONE_POSITION);
			// The disc normal points against the arrow so the flat base of the cone faces back
			// toward the origin and closes the cone visually.
			Geometry coneBaseGeom = Geometry.CreateDisc(axisNode._StorageProvider, coneBaseCenter, -mDirection, FreewayDiadModifier.DIAD_AXIS_CONE_RADIUS);
			coneBaseGeom.PickPriority = 10;
			Instance coneBaseAnnulusNode = new Instance(coneBaseGeom);
			coneBaseAnnulusNode.UserData = this;
			coneBaseAnnulusNode.Attributes.SetClipability(false);
			coneBaseAnnulusNode.Attributes.SetSelectability(mSelectivity);
			axisNode.AddNode(coneBaseAnnulusNode);

			// A zero start radius turns the cylinder into a cone whose tip points along
			// mDirection, DIAD_AXIS_CONE_LENGTH away from its base.
			Geometry coneGeom = Geometry.CreateCylinder(axisNode._StorageProvider, coneBaseCenter, mDirection, 0d, FreewayDiadModifier.DIAD_AXIS_CONE_RADIUS, FreewayDiadModifier.DIAD_AXIS_CONE_LENGTH);
			coneGeom.PickPriority = 10;
			Instance coneNode = new Instance(coneGeom);
			coneNode.UserData = this;
			coneNode.Attributes.SetClipability(false);
			coneNode.Attributes.SetSelectability(mSelectivity);
			axisNode.AddNode(coneNode);

			// Add a transform atribute
			Point3d arrowTranslation = mCurrentPosition;
			Matrix3d arrowTranslationMat = new Matrix3d();
			arrowTranslationMat.makeIdentity();
			arrowTranslationMat.setTranslation(arrowTranslation);
			TransformAttribute translationAtt = new TransformAttribute(arrowTranslationMat);
			axisNode.Attributes.Add(translationAtt);
			// A factor of 1 keeps the arrow a constant pixel size, so the cone constants act as
			// screen sizes rather than model distances.
			PixelScalingAttribute pixelScalingAtt = new PixelScalingAttribute(1f);
			axisNode.Attributes.Add(pixelScalingAtt);


			System.Drawing.Color dispColor = mDisplayColor;
			// Disabled modifiers always use the disabled color, even when the axis is highlighted
			// or active.
			if (Modifier.Enabled)
			{
				PathedObject thisPath = new PathedObject(this);
				if (Modifier.Document.HighlightSet.Contains(thisPath) || Active)
					dispColor = mSelectionColor;
			}
			else
				dispColor = mDisabledColor;

			axisNode.Attributes.SetSelectability(mSelectivity);

			// Create a new Standard Material and Appearance Attribute
			//using topnode ensures that the material is freed when the grips are Destroyed.
			StdMaterial material = new StdMaterial(axisNode._StorageProvider);
			AppearanceAttribute appMaterial = new AppearanceAttribute(material);

			// Set it's Ambient and Diffuse color to the indicated color
			material.AmbientColor = dispColor;
			material.DiffuseColor = dispColor;

			// The arrow is faded to 0.2 opacity when it is transparent and not the active drag
			// handle, or when it cannot be selected at all.
			if ((mTransperent == true && Active == false) || !mSelectivity)
				material.Opacity = (float)0.2;
			else
				material.Opacity = 1;

			axisNode.Attributes.Add(appMaterial);

			// Both depth layer and longevity use layer 54, so the arrow node is drawn on its layer
			// and discarded as transient each time the graphics are rebuilt.
			axisNode.Attributes.SetDepthLayer(255, 54);

			// Bounds are captured before the node is added to topNode; they reflect the
			// translated, pixel-scaled group built above.
			mBounds = axisNode.Bounds;

			(axisNode).Attributes.SetLongevity(LongevityAttribute.Durations.kTransient, 54);
			topNode.AddNode(axisNode);

            // Registered under "arrowNode" so later updates can find and replace this node instead
            // of adding a second copy.
            AddNodeForUpdate("arrowNode", axisNode);
		}

		/// <summary>
		/// Updates the dimension so that it can show the live HUD value
		/// as well as the arrow in performing the activity.
		/// </summary>
		/// <param name="topNode"></param>
		public override void UpdateDimension(Group topNode)
		{
			// A fresh dimension record is built each update from the current drag state; the
			// direction is normalized by the LinearDimensionData constructor.
			LinearDimensionData lineData = new LinearDimensionData(this.HUDModifier, mCurrentPosition, mInitialPosition, DragDirection);

			CreateOrUpdateHUDDimension(lineData);
			// The reference point follows the arrow so the HUD readout stays attached to the
			// handle while it is dragged.
			UpdateHUDReferencePoint(mCurrentPosition);
			AddDisplayDimensionGraphics(topNode);
		}

		public FreewayDiadModifier.ModifierComponentType Type
		{
			get { return mType; }
		}

		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}

		public bool Transperancy
		{
			get { return mTransperent; }
			set { mTransperent = value; }
		}
	}
}
