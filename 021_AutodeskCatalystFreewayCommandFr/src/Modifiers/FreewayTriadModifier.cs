/*
 * Builds and drives a 3D manipulator triad made of one origin handle, three axis arrows, three
 * planes and three rotation handles, all placed from one shared Transformation. When a component
 * is dragged, ModifierComponentEventSink moves the other components onto the new position,
 * rebuilds the current transformation from a translation and three inverted rotations, and raises
 * modifier events. The public setters and SetModiferData change the same component state without a
 * drag. A static timer redraws fading hover tooltips, and mouse moves set an opacity factor from
 * the cursor's distance to the triad. A reorientation mode swaps in a priority selection mode so a
 * picked face, edge or point can realign the triad, showing a ghost triad as a preview.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Color = System.Drawing.Color;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using System.Windows;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Rectangle = System.Drawing.Rectangle;
using PointF = System.Drawing.PointF;
using View = Autodesk.Catalyst.Components.Display.Scene.View;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public partial class FreewayTriadModifier : FreewayModelInferenceModifier, IDisplaysTemporaryModifierGraphics
    {
        //Upscaling Values for Ghost
        public static double TRIAD_ORIGIN_BALL_RADIUS = 7.2;

        /// <summary>
        /// Every readonly size below is computed once, when the type is initialised, from the
        /// starting ball radius of 7.2. Assigning TRIAD_ORIGIN_BALL_RADIUS later does not change
        /// them. Here 7.2 * 13 = 93.6 is the distance from the triad centre to the base of each
        /// axis cone.
        /// </summary>
        public static readonly double TRIAD_AXIS_CONE_POSITION = TRIAD_ORIGIN_BALL_RADIUS * 13;

        /// <summary>
        /// Cone base radius: 7.2 * 1.1 = 7.92.
        /// </summary>
        public static readonly double TRIAD_AXIS_CONE_RADIUS = TRIAD_ORIGIN_BALL_RADIUS * 1.1;

        /// <summary>
        /// Cone length: 7.2 * 3.5 = 25.2, so a cone tip lies at 93.6 + 25.2 = 118.8 from the
        /// centre, which is the reach ScreenRectangle measures.
        /// </summary>
        public static readonly double TRIAD_AXIS_CONE_LENGTH = TRIAD_ORIGIN_BALL_RADIUS * 3.5;

        /// <summary>
        /// Side length of a plane handle: 7.2 * 6 = 43.2.
        /// </summary>
        public static readonly double TRIAD_PLANE_SIDE_LENGTH = TRIAD_ORIGIN_BALL_RADIUS * 6;

        /// <summary>
        /// Distance of the rotation handles from the centre: 7.2 * 11 = 79.2. The swept disc and
        /// the rotation tooltip radius below are half of it, 39.6.
        /// </summary>
        public static readonly double TRIAD_ROTATION_BALL_CENTER = TRIAD_ORIGIN_BALL_RADIUS * 11;

        public static readonly double TRIAD_ROTATION_SWEPT_DISC_RADIUS = TRIAD_ROTATION_BALL_CENTER / 2;

        /// <summary>
        /// Start of the upward tooltip arrow: the cone tip at 118.8.
        /// </summary>
        public static readonly double TRIAD_ARROW_TOOLTIP_UP_START_POINT = TRIAD_AXIS_CONE_POSITION + TRIAD_AXIS_CONE_LENGTH;

        /// <summary>
        /// Start of the downward tooltip arrow: the ball surface at 7.2.
        /// </summary>
        public static readonly double TRIAD_ARROW_TOOLTIP_DOWN_START_POINT = TRIAD_ORIGIN_BALL_RADIUS;

        /// <summary>
        /// Distance the tooltip arrow travels: 10 * 7.2 / 8 = 9.
        /// </summary>
        public static readonly double TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED = 10 * TRIAD_ORIGIN_BALL_RADIUS / 8;

        public static readonly double TRIAD_ROTATION_TOOLTIP_RADIUS = TRIAD_ROTATION_BALL_CENTER / 2;

        public static readonly double TRIAD_ROTATION_ARC_BALL_GAP_ANGLE = 10;

        /// <summary>
        /// CreateArrowHead and CreateAxisGraphics multiply sizes by this factor for the ghost
        /// preview. For example, the cone position shrinks from 93.6 to 70.2 and the cone length
        /// from 25.2 to 18.9.
        /// </summary>
        public static readonly double TRIAD_GHOST_SCALE_FACTOR = 0.75;

        /// <summary>
        /// One Windows Forms timer is shared by every triad instance. Each instance attaches its
        /// own Tick handler in EnableDisable3dToolTipTimer, so starting or stopping it affects the
        /// handlers of all instances.
        /// </summary>
        private static Timer mTimer = null;

        /// <summary>
        /// Creates a FreewayTriadModifier from the given DataForModifier.
        /// </summary>
        /// <param name="dataForModifier">The data populate the modifier with</param>
        internal static FreewayTriadModifier CreateModifier(Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayDocument document, DataForModifier dataForModifier)
        {
            // The data must be a DataForTriadModifier. With any other type, the as cast yields
            // null and the next line throws a NullReferenceException.
            DataForTriadModifier triadModData = dataForModifier as DataForTriadModifier;

            // When the selection path ends at a ComponentInstance, that last entry is popped, so
            // the occurrence path and its net transformation below are taken from the path without
            // it. MovementTransformation applies the same pop, so both use the same reference
            // frame.
            PathedObject pathedObject = new Catalyst.Components.Core.Utility.PathedObject(triadModData.mSelectionForModifier.PathedObject);
            if (pathedObject.Object is ComponentInstance)
            {
                pathedObject.Pop();
            }

            FreewayOccurrencePath path = new FreewayOccurrencePath(pathedObject);
            // The frame places the triad origin and its normalised X, Y and Z directions in the
            // occurrence's local space. Left-multiplying by the path's net transformation moves
            // that frame into world space before it is wrapped in a Transformation.
            Matrix3d frame = new Matrix3d();
            frame.setCoordinateSystem(triadModData.m_Origin,
                       triadModData.m_xVect.normal(),
                       triadModData.m_yVect.normal(),
                       triadModData.m_zVect.normal());
            Transformation transform = new Transformation(path.NetTransformation * frame);

            FreewayTriadModifier triadModifier = new FreewayTriadModifier(document, transform);

            // The settings are copied after construction. Setting ReOrientationAllowed calls
            // ShowReorientationGraphics, which makes the glyph visible and subscribes its event
            // only when the value is true.
            triadModifier.InferencingEnabled = dataForModifier.mEnableInferencing;

            triadModifier.DisplayDim = dataForModifier.mEnableDimensions;
            triadModifier.SelectableComponents = triadModData.m_SelectableComponents;
            triadModifier.VisibleComponents = triadModData.m_VisibleModifiers;
            triadModifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            triadModifier.ReOrientationAllowed = triadModData.m_bAllowReorientation;
            // The unpopped selection path is stored here. MovementTransformation pops it again if
            // needed.
            triadModifier.TriadOwnerPathedObject = triadModData.mSelectionForModifier.PathedObject;
            triadModifier.HideComponentsWhileDragging = triadModData.m_bHideComponentsWhileDragging;
            return triadModifier;
        }

        /// <summary>
        /// Contructor
        /// </summary>
        public FreewayTriadModifier(Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayDocument document, Transformation xForm)
            : base(document)
        {
            // mTransformation must be assigned first, because every component below is built from
            // its CurrentPosition and OriginalDirection.
            mTransformation = xForm;

            mOrigin = new FreewayTriadOrigin(this, mTransformation.CurrentPosition);
            AddModifierComponent(mOrigin);

            // The axes are coloured red, green and blue for X, Y and Z. The planes and rotations
            // reuse the same colours for the direction at their index.
            mAxis[0] = new FreewayTriadAxis(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(0), ModifierComponentType.AxisX);
            mAxis[0].DisplayColor = Color.Red;
            mAxis[1] = new FreewayTriadAxis(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(1), ModifierComponentType.AxisY);
            mAxis[1].DisplayColor = Color.Green;
            mAxis[2] = new FreewayTriadAxis(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(2), ModifierComponentType.AxisZ);
            mAxis[2].DisplayColor = Color.Blue;

            mAxis[0].BiDirectionalChange = true;
            mAxis[1].BiDirectionalChange = true;
            mAxis[2].BiDirectionalChange = true;

            AddModifierComponent(mAxis[0]);
            AddModifierComponent(mAxis[1]);
            AddModifierComponent(mAxis[2]);

            // resetComponentsPositions treats the first direction passed here as DirZ and the
            // second as DirX. Plane 0 therefore has its normal along X, matching its YZ type.
            // Plane 1 has its normal along Y (ZX) and plane 2 along Z (XY).
            mPlane[0] = new FreewayTriadPlane(this, mTransformation.CurrentPosition,
                mTransformation.OriginalDirection(0), mTransformation.OriginalDirection(1), ModifierComponentType.PlaneYZ);
            mPlane[0].DisplayColor = Color.Red;

            mPlane[1] = new FreewayTriadPlane(this, mTransformation.CurrentPosition,
                mTransformation.OriginalDirection(1), mTransformation.OriginalDirection(2), ModifierComponentType.PlaneZX);
            mPlane[1].DisplayColor = Color.Green;

            mPlane[2] = new FreewayTriadPlane(this, mTransformation.CurrentPosition,
                mTransformation.OriginalDirection(2), mTransformation.OriginalDirection(0), ModifierComponentType.PlaneXY);
            mPlane[2].DisplayColor = Color.Blue;

            AddModifierComponent(mPlane[0]);
            AddModifierComponent(mPlane[1]);
            AddModifierComponent(mPlane[2]);

            // Each rotation turns about its own axis. Its reference start point is one unit along
            // the next axis in the cycle X to Y, Y to Z, Z to X. Later calls to SetParameters use
            // half a unit instead.
            mRotation[0] = new FreewayTriadRotation(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(0), ModifierComponentType.RotationX);
            mRotation[0].DisplayColor = Color.Red;
            mRotation[0].ReferenceStartPosition = mTransformation.CurrentPosition + mTransformation.OriginalDirection(1);

            mRotation[1] = new FreewayTriadRotation(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(1), ModifierComponentType.RotationY);
            mRotation[1].DisplayColor = Color.Green;
            mRotation[1].ReferenceStartPosition = mTransformation.CurrentPosition + mTransformation.OriginalDirection(2);

            mRotation[2] = new FreewayTriadRotation(this, mTransformation.CurrentPosition, mTransformation.OriginalDirection(2), ModifierComponentType.RotationZ);
            mRotation[2].DisplayColor = Color.Blue;
            mRotation[2].ReferenceStartPosition = mTransformation.CurrentPosition + mTransformation.OriginalDirection(0);

            AddModifierComponent(mRotation[0]);
            AddModifierComponent(mRotation[1]);
            AddModifierComponent(mRotation[2]);

            // The modifier and each of the ten components get a fixed identifier from
            // ModifierIdentification.
            UniqueIdentifier = ModifierIdentification.FreewayTriadModifierId;
            mOrigin.UniqueIdentifier = ModifierIdentification.FreewayTriadOriginId;
            mAxis[0].UniqueIdentifier = ModifierIdentification.FreewayTriadAxisXId;
            mAxis[1].UniqueIdentifier = ModifierIdentification.FreewayTriadAxisYId;
            mAxis[2].UniqueIdentifier = ModifierIdentification.FreewayTriadAxisZId;
            mPlane[0].UniqueIdentifier = ModifierIdentification.FreewayTriadPlaneYZId;
            mPlane[1].UniqueIdentifier = ModifierIdentification.FreewayTriadPlaneXZId;
            mPlane[2].UniqueIdentifier = ModifierIdentification.FreewayTriadPlaneXYId;
            mRotation[0].UniqueIdentifier = ModifierIdentification.FreewayTriadRotationXId;
            mRotation[1].UniqueIdentifier = ModifierIdentification.FreewayTriadRotationYId;
            mRotation[2].UniqueIdentifier = ModifierIdentification.FreewayTriadRotationZId;

            // The list order is origin, then axes, planes and rotations.
            // HilightedComponentPathedObject, GetActiveModifierComponent, AddReorientationPrompt
            // and ObjectPermittedForReorientation use List.Find, which returns the first match in
            // this order.
            mComponentsPathedObjectList.Add(new PathedObject(mOrigin));
            mComponentsPathedObjectList.Add(new PathedObject(mAxis[0]));
            mComponentsPathedObjectList.Add(new PathedObject(mAxis[1]));
            mComponentsPathedObjectList.Add(new PathedObject(mAxis[2]));

            mComponentsPathedObjectList.Add(new PathedObject(mPlane[0]));
            mComponentsPathedObjectList.Add(new PathedObject(mPlane[1]));
            mComponentsPathedObjectList.Add(new PathedObject(mPlane[2]));

            mComponentsPathedObjectList.Add(new PathedObject(mRotation[0]));
            mComponentsPathedObjectList.Add(new PathedObject(mRotation[1]));
            mComponentsPathedObjectList.Add(new PathedObject(mRotation[2]));

            // Only the first constructed triad creates the shared timer. Its 60 millisecond
            // interval sets the tooltip animation and fade rate in mTimer_Tick.
            if (mTimer == null)
            {
                mTimer = new Timer();
                mTimer.Interval = 60;
            }

            // The base IsAlignCS returns false, so by default the reorientation glyph singleton is
            // initialised with the application. A subclass that returns true skips this.
            if (!IsAlignCS())
            {
                FreewayTriadReorientationGlyph.Instance.Initialize(Application);
            }
        }

        internal override void ActivateModifierComponent(FreewayModifierComponent modifierComp)
        {
            // Both values are read before the base call, because base.ActivateModifierComponent
            // may change what they return.
            var lastActiveComponents = GetCurrentActiveComponent();
            var wasActiveComponent = mWasActiveComponent;
            
            base.ActivateModifierComponent(modifierComp);

            // If the active component has changed OR someone has selected the already active component in a new toolbar command, then activate the component and handle any events
            if (lastActiveComponents != modifierComp && wasActiveComponent != modifierComp)
            {
                FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.ActiveComponentChanged,null));
            }
            // While reorientation mode is on, every activation shows the prompt again.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                AddReorientationPrompt();
            }
        }

        internal bool ReOrientationAllowed
        {
            get { return mbReorientationAllowed; }
            // Setting false does not hide an already visible glyph. Hiding happens in
            // HideReorientationGraphics, which is driven by mouse moves and OnDisabled.
            set
            {
                mbReorientationAllowed = value;
                ShowReorientationGraphics();
            }
        }
        internal FreewayTriadOrigin TriadOrigin
        {
            get { return mOrigin;}
            set { mOrigin = value; }
        }

        /// <summary>
        /// Reading it also returns true whenever reorientation mode is on.
        /// </summary>
        internal bool RecreateGraphics
        {
            get { return FreewayTriadReorientationGlyph.Instance.ReorientationModeOn || mbRecreateGraphics; }
            set { mbRecreateGraphics = value; }
        }

        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs cmdEvent)
        {
            // While reorientation mode is on, component drags are ignored completely: there is no
            // visibility change, no repositioning, no transformation update and no event.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                return;
            }

            // Delegate the graphical update to the Updated graphics method 
            if (cmdEvent.mArgContext == ModifierComponentEventArgs.ArgContext.Changing)
            {
                SetModifierComponentsVisibility((sender as IFreewayTriadModifierComponent).Type);
            }
            else
            {
                SetModifierComponentsVisibility(ModifierComponentType.Unknown);
            }
            // Changes due to the transformation of a component should generally all be delegated to a single graphics display method

            Point3d curPos = mTransformation.CurrentPosition;

            // Git component position and orientation are changed to align with the current component
            if (!(sender is FreewayTriadRotation))
            {
                // Origin drag. Each axis is moved to the point on the line through the new origin,
                // along its original direction, that lies closest to the axis's InitialPosition.
                // For example, with an X axis at (0,0,0) along (1,0,0) and the origin dragged to
                // (3,2,0), the projected point is (0,2,0).
                if (sender is FreewayTriadOrigin) 
                {
                    Point3d orgn = (sender as FreewayTriadOrigin).Point;
                    curPos = orgn;
                    Line3d lineX = new Line3d(orgn, mTransformation.OriginalDirection(0));
                    mAxis[0].SetPositionAndDirection(lineX.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));

                    // The unit direction and the unit vector from the projected point to the
                    // origin are collinear, so their dot product is about +1 or -1, and only a
                    // tolerance match with +1 gives a positive sign. In the example the vector is
                    // (3,0,0), the dot product is 1, and DraggedDistance becomes +3. If the origin
                    // sits on the projected point, the distance factor is 0.
                    Vector3d step = lineX.direction;
                    Vector3d stepDirection = step.normal();
                    Vector3d curpos = orgn - lineX.closestPointTo(mAxis[0].InitialPosition);
                    double sign = stepDirection.dotProduct(curpos.normal());
                    mAxis[0].DraggedDistance = lineX.closestPointTo(mAxis[0].InitialPosition).distanceTo(orgn) * (Tol.defaultTol.isEqual(sign, 1.0) ? 1 : -1);

                    // The same projection and signed distance as for X, here along the original Y
                    // direction.
                    Line3d lineY = new Line3d(orgn, mTransformation.OriginalDirection(1));
                    mAxis[1].SetPositionAndDirection(lineY.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));

                    Vector3d step1 = lineY.direction;
                    Vector3d stepDirection1 = step1.normal();
                    Vector3d curpos1 = orgn - lineY.closestPointTo(mAxis[1].InitialPosition);
                    double sign1 = stepDirection1.dotProduct(curpos1.normal());
                    mAxis[1].DraggedDistance = lineY.closestPointTo(mAxis[1].InitialPosition).distanceTo(orgn) * (Tol.defaultTol.isEqual(sign1, 1.0) ? 1 : -1);

                    // The same projection and signed distance, here along the original Z
                    // direction.
                    Line3d lineZ = new Line3d(orgn, mTransformation.OriginalDirection(2));
                    mAxis[2].SetPositionAndDirection(lineZ.closestPointTo(mAxis[2].InitialPosition), mTransformation.OriginalDirection(2));

                    Vector3d step2 = lineZ.direction;
                    Vector3d stepDirection2 = step2.normal();
                    Vector3d curpos2 = orgn - lineZ.closestPointTo(mAxis[2].InitialPosition);
                    double sign2 = stepDirection2.dotProduct(curpos2.normal());
                    mAxis[2].DraggedDistance = lineZ.closestPointTo(mAxis[2].InitialPosition).distanceTo(orgn) * (Tol.defaultTol.isEqual(sign2, 1.0) ? 1 : -1);

                    // The planes' starting point follows the origin, so a later plane drag starts
                    // from here.
                    mPlane[0].InitialPosition = orgn;
                    mPlane[1].InitialPosition = orgn;
                    mPlane[2].InitialPosition = orgn;

                    // Each rotation is re-centred at the new origin, keeping its original axis.
                    // Its reference point is half a unit along the next axis in the X, Y, Z cycle.
                    mRotation[0].SetParameters(orgn, mTransformation.OriginalDirection(0), orgn + mTransformation.OriginalDirection(1) * 0.5);
                    mRotation[1].SetParameters(orgn, mTransformation.OriginalDirection(1), orgn + mTransformation.OriginalDirection(2) * 0.5);
                    mRotation[2].SetParameters(orgn, mTransformation.OriginalDirection(2), orgn + mTransformation.OriginalDirection(0) * 0.5);
                }
                else if (sender is FreewayTriadAxis)
                {
                    // Axis drag. The dragged axis has already moved itself, and its
                    // CurrentPosition becomes the new triad position.
                    Point3d curPosition = (sender as FreewayTriadAxis).CurrentPosition;
                    curPos = curPosition;
                    Line3d lineX = new Line3d(curPosition, mTransformation.OriginalDirection(0));
                    Line3d lineY = new Line3d(curPosition, mTransformation.OriginalDirection(1));
                    Line3d lineZ = new Line3d(curPosition, mTransformation.OriginalDirection(2));

                    // Axes whose DragDirection is codirectional with the dragged axis are skipped,
                    // so the dragged axis keeps the distance it set itself. The other axes get the
                    // same projected point and signed distance as in the origin branch.
                    if (!mAxis[0].DragDirection.isCodirectionalTo((sender as FreewayTriadAxis).DragDirection, Tol.defaultTol))
                    {
                        Vector3d step = lineX.direction;
                        Vector3d stepDirection = step.normal();
                        Vector3d curpos = curPosition - lineX.closestPointTo(mAxis[0].InitialPosition);
                        double sign = stepDirection.dotProduct(curpos.normal());
                        mAxis[0].DraggedDistance = lineX.closestPointTo(mAxis[0].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(sign, 1.0) ? 1 : -1);

                        mAxis[0].SetPositionAndDirection(lineX.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));
                    }
                    if (!mAxis[1].DragDirection.isCodirectionalTo((sender as FreewayTriadAxis).DragDirection, Tol.defaultTol))
                    {

                        Vector3d step1 = lineY.direction;
                        Vector3d stepDirection1 = step1.normal();
                        Vector3d curpos1 = curPosition - lineY.closestPointTo(mAxis[1].InitialPosition);
                        double sign1 = stepDirection1.dotProduct(curpos1.normal());
                        mAxis[1].DraggedDistance = lineY.closestPointTo(mAxis[1].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(sign1, 1.0) ? 1 : -1);

                        mAxis[1].SetPositionAndDirection(lineY.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));
                    }
                    if (!mAxis[2].DragDirection.isCodirectionalTo((sender as FreewayTriadAxis).DragDirection, Tol.defaultTol))
                    {

                        Vector3d step2 = lineZ.direction;
                        Vector3d stepDirection2 = step2.normal();
                        Vector3d curpos2 = curPosition - lineZ.closestPointTo(mAxis[2].InitialPosition);
                        double sign2 = stepDirection2.dotProduct(curpos2.normal());
                        mAxis[2].DraggedDistance = lineZ.closestPointTo(mAxis[2].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(sign2, 1.0) ? 1 : -1);

                        mAxis[2].SetPositionAndDirection(lineZ.closestPointTo(mAxis[2].InitialPosition), mTransformation.OriginalDirection(2));
                    }

                    // The planes, rotations and origin handle all follow the dragged axis
                    // position.
                    mPlane[0].InitialPosition = curPosition;
                    mPlane[1].InitialPosition = curPosition;
                    mPlane[2].InitialPosition = curPosition;

                    mRotation[0].SetParameters(curPosition, mTransformation.OriginalDirection(0), curPosition + mTransformation.OriginalDirection(1) * 0.5);
                    mRotation[1].SetParameters(curPosition, mTransformation.OriginalDirection(1), curPosition + mTransformation.OriginalDirection(2) * 0.5);
                    mRotation[2].SetParameters(curPosition, mTransformation.OriginalDirection(2), curPosition + mTransformation.OriginalDirection(0) * 0.5);

                    mOrigin.Point = curPosition;
                }
                else if (sender is FreewayTriadPlane)
                {
                    // Plane drag. The plane whose normal (DirZ) is codirectional with the dragged
                    // plane is left alone, and the other two get the new position as their
                    // InitialPosition.
                    Point3d curPosition = (sender as FreewayTriadPlane).CurrentPosition;
                    curPos = curPosition;
                    Line3d lineX = new Line3d(curPosition, mTransformation.OriginalDirection(0));
                    Line3d lineY = new Line3d(curPosition, mTransformation.OriginalDirection(1));
                    Line3d lineZ = new Line3d(curPosition, mTransformation.OriginalDirection(2));

                    if (!mPlane[0].DirZ.isCodirectionalTo((sender as FreewayTriadPlane).DirZ, Tol.defaultTol))
                    {
                        mPlane[0].InitialPosition = curPosition;
                    }
                    if (!mPlane[1].DirZ.isCodirectionalTo((sender as FreewayTriadPlane).DirZ, Tol.defaultTol))
                    {
                        mPlane[1].InitialPosition = curPosition;
                    }
                    if (!mPlane[2].DirZ.isCodirectionalTo((sender as FreewayTriadPlane).DirZ, Tol.defaultTol))
                    {
                        mPlane[2].InitialPosition = curPosition;
                    }

                    // All three axes, including the two that span the dragged plane, are projected
                    // onto lines through the new position. Their signed distances are then
                    // recomputed as in the origin branch.
                    mAxis[0].SetPositionAndDirection(lineX.closestPointTo(mAxis[0].InitialPosition), mTransformation.OriginalDirection(0));
                    mAxis[1].SetPositionAndDirection(lineY.closestPointTo(mAxis[1].InitialPosition), mTransformation.OriginalDirection(1));
                    mAxis[2].SetPositionAndDirection(lineZ.closestPointTo(mAxis[2].InitialPosition), mTransformation.OriginalDirection(2));

                    Vector3d xstep = lineX.direction;
                    Vector3d xstepDirection = xstep.normal();
                    Vector3d xcurpos = curPosition - lineX.closestPointTo(mAxis[0].InitialPosition);
                    double xsign = xstepDirection.dotProduct(xcurpos.normal());
                    mAxis[0].DraggedDistance = lineX.closestPointTo(mAxis[0].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(xsign, 1.0) ? 1 : -1);

                    Vector3d ystep = lineY.direction;
                    Vector3d ystepDirection = ystep.normal();
                    Vector3d ycurpos = curPosition - lineY.closestPointTo(mAxis[1].InitialPosition);
                    // The same local xsign is reused for the Y and Z sign tests.
                    xsign = ystepDirection.dotProduct(ycurpos.normal());
                    mAxis[1].DraggedDistance = lineY.closestPointTo(mAxis[1].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(xsign, 1.0) ? 1 : -1);

                    Vector3d zstep = lineZ.direction;
                    Vector3d zstepDirection = zstep.normal();
                    Vector3d zcurpos = curPosition - lineZ.closestPointTo(mAxis[2].InitialPosition);
                    xsign = zstepDirection.dotProduct(zcurpos.normal());
                    mAxis[2].DraggedDistance = lineZ.closestPointTo(mAxis[2].InitialPosition).distanceTo(curPosition) * (Tol.defaultTol.isEqual(xsign, 1.0) ? 1 : -1);

                    // The rotations and origin handle follow the plane position just as they do in
                    // the other branches.
                    mRotation[0].SetParameters(curPosition, mTransformation.OriginalDirection(0), curPosition + mTransformation.OriginalDirection(1) * 0.5);
                    mRotation[1].SetParameters(curPosition, mTransformation.OriginalDirection(1), curPosition + mTransformation.OriginalDirection(2) * 0.5);
                    mRotation[2].SetParameters(curPosition, mTransformation.OriginalDirection(2), curPosition + mTransformation.OriginalDirection(0) * 0.5);

                    mOrigin.Point = curPosition;
                }
            }

            // Update graphics in case of a changing mod component
            if (cmdEvent.mArgContext != ModifierComponentEventArgs.ArgContext.End)
            {
                UpdateGraphics();
            }

            // Modify the current transformation
            Vector3d vec = curPos - mTransformation.OriginalPosition;
            // Translation from the original position to the new one. For example, an original
            // position of (0,0,0) and a curPos of (10,0,0) give a pure shift of (10,0,0).
            Matrix3d transformMat = new Matrix3d(vec);
            // Each rotation is built about the current position by its dragged angle and then
            // inverted, so the transformation applies the negative of each DraggedRotationValue.
            // SetRotationOnAxis uses the same sign by negating the angle instead.
            Matrix3d rotationCompX = new Matrix3d(true);
            rotationCompX.setRotation(mTransformation.CurrentPosition,    // origin
                                        mRotation[0].AxisOfRotation,     // vector
                                        mRotation[0].DraggedRotationValue);  // angle
            rotationCompX.invert();
            Matrix3d rotationCompY = new Matrix3d(true);
            rotationCompY.setRotation(mTransformation.CurrentPosition,    // origin
                                        mRotation[1].AxisOfRotation,     // vector
                                        mRotation[1].DraggedRotationValue);  // angle
            rotationCompY.invert();
            Matrix3d rotationCompZ = new Matrix3d(true);
            rotationCompZ.setRotation(mTransformation.CurrentPosition,    // origin
                                        mRotation[2].AxisOfRotation,     // vector
                                        mRotation[2].DraggedRotationValue);  // angle
            rotationCompZ.invert();

            // The current transformation is always rebuilt from the original one, not accumulated,
            // so repeated events never compound. With all three rotation values at 0 the rotation
            // matrices are identity, and the result is just the translation times the original
            // transform.
            mTransformation.CurrentTransformation = rotationCompX * rotationCompY * rotationCompZ * transformMat * mTransformation.OriginalTransformation;

            // Axis and plane drags both report DistanceChanging and DistanceChangeEnd. Contexts
            // other than Changing and End raise no modifier event.
            switch (cmdEvent.mArgContext)
            {
                case ModifierComponentEventArgs.ArgContext.Changing:
                    if (sender is FreewayTriadOrigin)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.OriginPositionChanging, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadAxis)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.DistanceChanging, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadPlane)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.DistanceChanging, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadRotation)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.RotationChanging, cmdEvent.mSnappedSelection));
                    } 
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    if (sender is FreewayTriadOrigin)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.OriginPositionChangeEnd, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadAxis)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.DistanceChangeEnd, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadPlane)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.DistanceChangeEnd, cmdEvent.mSnappedSelection));
                    }
                    else if (sender is FreewayTriadRotation)
                    {
                        FireModifierEvent(new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.RotationChangeEnd, cmdEvent.mSnappedSelection));
                    }
                    break;
                default: break;
            }
        }

        internal override void SetModiferData(DataForModifier modifierData)
        {
            // Like CreateModifier, this needs a DataForTriadModifier and pops a trailing
            // ComponentInstance before taking the net transformation.
            DataForTriadModifier triadData = modifierData as DataForTriadModifier;
            
            PathedObject pathedObject = new Catalyst.Components.Core.Utility.PathedObject(triadData.mSelectionForModifier.PathedObject);
            if (pathedObject.Object is ComponentInstance)
            {
                pathedObject.Pop();
            }

            FreewayOccurrencePath path = new FreewayOccurrencePath(pathedObject);
            mTriadOwnerPathedObject = triadData.mSelectionForModifier.PathedObject;
            Matrix3d frame = new Matrix3d();
            frame.setCoordinateSystem(triadData.m_Origin,
                                        triadData.m_xVect.normal(),
                                        triadData.m_yVect.normal(),
                                        triadData.m_zVect.normal());
            // The reset zeroes every DraggedDistance and DraggedRotationValue and, unless
            // IsAlignCS is true, makes this frame the new original transformation.
            resetComponentsPositions(path.NetTransformation * frame);

            InferencingEnabled = modifierData.mEnableInferencing;
            DisplayDim = modifierData.mEnableDimensions;
            // The stored rotations and offsets are assigned after the reset, so the values from
            // triadData are the ones that remain.
            mRotation[0].DraggedRotationValue = triadData.m_xRotation;
            mRotation[1].DraggedRotationValue = triadData.m_yRotation;
            mRotation[2].DraggedRotationValue = triadData.m_zRotation;
            mAxis[0].DraggedDistance = triadData.m_xOffset;
            mAxis[1].DraggedDistance = triadData.m_yOffset;
            mAxis[2].DraggedDistance = triadData.m_zOffset;

            // The dimension update receives GraphicsCache only when it is a Group, because the as
            // cast gives null otherwise.
            UpdateActiveComponentDimension(GraphicsCache as Group);

            SelectableComponents = triadData.m_SelectableComponents;
            VisibleComponents = triadData.m_VisibleModifiers;
            ReOrientationAllowed = triadData.m_bAllowReorientation;
            HideComponentsWhileDragging = triadData.m_bHideComponentsWhileDragging;

            // The method ends with a redraw and then an Idle event, so listeners see the new state
            // after it has been drawn.
            UpdateGraphics();
            FireModifierEvent(new FreewayTriadModifierEventsArgs(  FreewayTriadModifierEventsArgs.ArgContext.Idle ,null));
        }

        /// <summary>
        /// Builds a tooltip arrow in a local frame and then moves it to point. With length 4, the
        /// shaft radius is 4 * 0.05 / 0.1 = 2 and the shaft runs 20 along vect, starting offset
        /// along vect. Two back-to-back discs close the shaft end at 20. A cone of radius 4 and
        /// length 20 follows.
        /// </summary>
        public Group createTranslationArrowToolTip(Node topNode, Point3d point,
                                                   Vector3d vect, double offset, float opacity)
        {
            // Every node carries this modifier as UserData, so picks on the tooltip resolve back
            // to the triad.
            Group group = new Group(topNode._StorageProvider);
            group.UserData = this;

            double length = 4;

            // Main Cone
            double tradius = length * 0.05 / 0.1;
            double bradius = length * 0.05 / 0.1;
            double midZ = length * 5;
            // transition cone
            double tUpScaleConePosition = tradius + bradius;
            double tConeLength = tradius * 10;
            //Origin
            Vector3d dir = vect;

            Point3d origin = new Point3d(0, 0, 0) + vect * offset;

            Point3d conemiddle = origin + dir * midZ;

            Geometry cyl = Geometry.CreateCylinder(group._StorageProvider, origin, dir, bradius, tradius, midZ);
            cyl.PickPriority = 10;
            Instance geomt = new Instance(cyl);
            geomt.UserData = this;
            group.AddNode(geomt);

            cyl = Geometry.CreateDisc(group._StorageProvider, conemiddle,
                                            -dir, bradius);
            cyl.PickPriority = 10;
            geomt = new Instance(cyl);
            geomt.UserData = this;
            group.AddNode(geomt);

            cyl = Geometry.CreateDisc(group._StorageProvider, conemiddle,
                                            dir, bradius);
            cyl.PickPriority = 10;
            geomt = new Instance(cyl);
            geomt.UserData = this;
            group.AddNode(geomt);

            cyl = Geometry.CreateCylinder(group._StorageProvider, conemiddle,
                                            dir, 0, tUpScaleConePosition, tConeLength);
            cyl.PickPriority = 10;
            geomt = new Instance(cyl);
            geomt.UserData = this;
            group.AddNode(geomt);


            // The geometry is built around (0,0,0) and moved to point through a TransformAttribute
            // on the group, not by offsetting the vertices.
            Point3d m_CenterPoint = point;
            Matrix3d mat = new Matrix3d();
            mat.makeIdentity();
            mat.setTranslation(m_CenterPoint);
            TransformAttribute transAtt = new TransformAttribute(mat);
            group.Attributes.Add(transAtt);

            // A PixelScalingAttribute of 1 is attached, as in CreateAxisGraphics.
            PixelScalingAttribute pixelScaleAttribute = new PixelScalingAttribute(1f);
            group.Attributes.Add(pixelScaleAttribute);

            // Clipping and selection are switched off for the whole tooltip group.
            group.Attributes.SetClipability(false, 0x75);

            group.Attributes.SetSelectability(false, 0x75);

            // The arrow uses ToolTipColor for ambient and diffuse colour. The opacity passed in
            // lets mTimer_Tick fade the tooltip out.
            StdMaterial mateval = new StdMaterial(group._StorageProvider);
            AppearanceAttribute appAtt = new AppearanceAttribute(mateval);
            mateval.AmbientColor = ToolTipColor;
            mateval.DiffuseColor = ToolTipColor;
            mateval.Opacity = opacity;
            group.Attributes.Add(appAtt);

            group.Attributes.SetDepthLayer(0xFF, 0x35);
            return group;
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            // This is the IDisplaysTemporaryModifierGraphics entry point and only redraws the
            // active component's dimension into the given group.
            UpdateActiveComponentDimension(topNode);
        }

        private void UpdateActiveComponentDimension(Group topNode)
        {
            // Nothing is drawn while dimensions are off, which is the case during reorientation
            // mode.
            if (DisplayDim)
            {
                // The origin takes precedence. Otherwise the indexes 0 to 2 are scanned, checking
                // axis, plane and rotation at each index, and the first active component found is
                // the only one updated. For example, if plane 0 and axis 1 were both active, plane
                // 0 would win at index 0.
                if (mOrigin.Active)
                {
                    mOrigin.UpdateDimension(topNode);
                }
                else
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (mAxis[i].Active)
                        {
                            mAxis[i].UpdateDimension(topNode);
                            break;
                        }
                        else if (mPlane[i].Active)
                        {
                            mPlane[i].UpdateDimension(topNode);
                            break;
                        }
                        else if (mRotation[i].Active)
                        {
                            mRotation[i].UpdateDimension(topNode);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised from mTimer_Tick. Handlers add nodes to the args' mToolTipNodes, and the tick
        /// moves them into the scene and tracks them for removal.
        /// </summary>
        internal event DrawToolTipHandler OnDrawToolTip;

        internal delegate void DrawToolTipHandler(object sender, FreewayTriadModifierToolTipEventsArgs context);

        internal override Rectangle Occupied2DArea()
        {
            // The occupied area is the screen bounding box of the origin and the three axis cone
            // tips.
            return ScreenRectangle;
        }
      
        /// <summary>
        /// Draws a dashed, world-weighted line of weight 1 between two points as one polyline
        /// primitive with two vertices. The double coordinates are cast to float.
        /// </summary>
        private static Node CreateLine(Node parent, Point3d p1, Point3d p2, Color color)
        {
            LineAppearanceAttribute attr =
            new LineAppearanceAttribute(
                new LineAppearance(parent._StorageProvider)
                {
                    Color = color,
                    Style = LineAppearance.LineStyle.LongDash,
                    Space = LineAppearance.WeightSpace.World,
                    Weight = 1.0F
                });
           // CreateAxisGraphics uses the same value for its depth layer and selectability calls.
           attr.ClientId = 0x92;

            Lines geom = new Lines(parent._StorageProvider, LineFormat.Polyline);
            geom.Positions = new float[] {
                                    (float) p1.x, (float) p1.y, (float) p1.z,
                                    (float) p2.x, (float) p2.y, (float) p2.z };
            geom.PrimitiveCount = 1;
            geom.Indices = new Int32[2] { 0, 1 };

            Instance conepoint = new Instance(geom);
            conepoint.Attributes.Add(attr);
            return conepoint;

        }
        /// <summary>
        /// Builds the ghost arrow head as a backward-facing disc closing a cone that starts at
        /// posCone. With the ghost factor, the radius is 7.92 * 0.75 = 5.94 and the length is 25.2
        /// * 0.75 = 18.9.
        /// </summary>
        private static Group CreateArrowHead(Group topNode, Point3d posCone,
                                    Vector3d direction)
        {

            Group lineHead = new Group(topNode._StorageProvider);

            Geometry disc1 = Geometry.CreateDisc(topNode._StorageProvider,
                posCone, -direction, TRIAD_AXIS_CONE_RADIUS * TRIAD_GHOST_SCALE_FACTOR);
            // Both head parts get pick priority 40. The tooltip arrow uses 10.
            disc1.PickPriority = 40;
            Instance conepoint = new Instance(disc1);
            lineHead.AddNode(conepoint);

            Geometry conegeom = Geometry.CreateCylinder(topNode._StorageProvider, posCone, direction,
                0.0, TRIAD_AXIS_CONE_RADIUS * TRIAD_GHOST_SCALE_FACTOR, TRIAD_AXIS_CONE_LENGTH * TRIAD_GHOST_SCALE_FACTOR);
            conegeom.PickPriority = 40;
            Instance coneinstance = new Instance(conegeom);
            lineHead.AddNode(coneinstance);

            return lineHead;
        }

        /// <summary>
        /// Builds one ghost axis: a grey dashed shaft from the local origin to direction * 70.2,
        /// then an arrow head at its end, with the whole group translated to pt. direction is not
        /// normalised here, so a non-unit vector changes the arrow's length.
        /// </summary>
        public static Node CreateAxisGraphics(Node parent, Point3d pt,
                Vector3d direction, Color color)
        {
            Group lineGeom2 = new Group(parent._StorageProvider);

            Point3d start = Point3d.kOrigin;
            Point3d end = start + direction * TRIAD_AXIS_CONE_POSITION * TRIAD_GHOST_SCALE_FACTOR;

            // The shaft's own line appearance keeps it grey. The group material set below colours
            // the arrow head.
            Node line = CreateLine(lineGeom2, start, end, Color.Gray);
            lineGeom2.AddNode(line);

            Group lineHead = CreateArrowHead(lineGeom2, end, direction);

            lineGeom2.AddNode(lineHead);

            Matrix3d mat = new Matrix3d();
            mat.makeIdentity();
            mat.setTranslation(pt);
            TransformAttribute transAtt = new TransformAttribute(mat);
            lineGeom2.Attributes.Add(transAtt);

            PixelScalingAttribute pixelScaleAttribute = new PixelScalingAttribute(1f);
            lineGeom2.Attributes.Add(pixelScaleAttribute);

           AppearanceAttribute old = lineGeom2.Attributes.AppearanceAttribute;
            if (old != null)
            {
                lineGeom2.Attributes.Remove(old);
            }
            StdMaterial mateval = new StdMaterial(lineGeom2._StorageProvider);
            AppearanceAttribute appAtt = new AppearanceAttribute(mateval);
            mateval.AmbientColor = color;
            mateval.DiffuseColor = color;
            lineGeom2.Attributes.Add(appAtt);

            // The ghost axis is placed in a depth layer and made unselectable, so it shows as a
            // preview and cannot be picked.
            lineGeom2.Attributes.SetDepthLayer(0xFF, 0x92);

            lineGeom2.Attributes.SetSelectability(false, 0x92);

            return lineGeom2;
        }

        /// <summary>
        /// Builds the whole ghost triad as three axes (X red, Y green, Z blue) from one point.
        /// AddRemoveGhostTriadGraphics adds the returned group to the scene and later removes it
        /// again.
        /// </summary>
        public static Node CreateTriadGraphicsForPreview(Node parent, Point3d pt, Vector3d xVect, Vector3d yVect, Vector3d zVect)
        {
            Group topgrp = new Group(parent._StorageProvider);

            topgrp.AddNode(CreateAxisGraphics(topgrp, pt,
                                   xVect, Color.Red));
            topgrp.AddNode(CreateAxisGraphics(topgrp, pt,
                                   yVect, Color.Green));
            topgrp.AddNode(CreateAxisGraphics(topgrp, pt,
                                   zVect, Color.Blue));

            return topgrp;

        }

        public ModifierComponentType VisibleComponents
        {
            get { return mVisibleComponents; }
            // Visibility is re-applied at once through the Unknown (not dragging) path.
            // SetModifierComponentsVisibility never reads the Origin bit, so the origin handle's
            // visibility is not set by this mask.
            set
            {
                mVisibleComponents = value;
                SetModifierComponentsVisibility(ModifierComponentType.Unknown);
            }
        }

        public ModifierComponentType SelectableComponents
        {
            get { return mSelectableComponent; }
            // Each component is selectable only when its flag bit is set. For example, AxisX |
            // RotationZ = 2 | 64 = 66 leaves only the X axis and the Z rotation selectable, and
            // All = 65535 enables every component.
            set
            {
                mSelectableComponent = value;

                mAxis[0].Selectivity = (mSelectableComponent & ModifierComponentType.AxisX) > 0;
                mAxis[1].Selectivity = (mSelectableComponent & ModifierComponentType.AxisY) > 0;
                mAxis[2].Selectivity = (mSelectableComponent & ModifierComponentType.AxisZ) > 0;

                mPlane[0].Selectivity = (mSelectableComponent & ModifierComponentType.PlaneYZ) > 0;
                mPlane[1].Selectivity = (mSelectableComponent & ModifierComponentType.PlaneZX) > 0;
                mPlane[2].Selectivity = (mSelectableComponent & ModifierComponentType.PlaneXY) > 0;

                mRotation[0].Selectivity = (mSelectableComponent & ModifierComponentType.RotationX) > 0;
                mRotation[1].Selectivity = (mSelectableComponent & ModifierComponentType.RotationY) > 0;
                mRotation[2].Selectivity = (mSelectableComponent & ModifierComponentType.RotationZ) > 0;

                mOrigin.Selectivity = (mSelectableComponent & ModifierComponentType.Origin) > 0;
            }
        }

        /// <summary>
        /// Returns the component for the first set bit, checked in the order AxisX, AxisY, AxisZ,
        /// PlaneYZ, PlaneZX, PlaneXY, RotationX, RotationY, RotationZ. For example, AxisY | PlaneXY
        /// (4 | 128) returns the Y axis and All returns the X axis. Unknown and Origin fall through
        /// to the origin handle.
        /// </summary>
        public FreewayModifierComponent GetComponent(ModifierComponentType componentType)
        {
            if ((componentType & ModifierComponentType.AxisX) > 0)
            {
                return mAxis[0];
            }
            if ((componentType & ModifierComponentType.AxisY) > 0)
            {
                return mAxis[1];
            }
            if ((componentType & ModifierComponentType.AxisZ) > 0)
            {
                return mAxis[2];
            }
            if ((componentType & ModifierComponentType.PlaneYZ) > 0)
            {
                return mPlane[0];
            }
            if ((componentType & ModifierComponentType.PlaneZX) > 0)
            {
                return mPlane[1];
            }
            if ((componentType & ModifierComponentType.PlaneXY) > 0)
            {
                return mPlane[2];
            }
            if ((componentType & ModifierComponentType.RotationX) > 0)
            {
                return mRotation[0];
            }
            if ((componentType & ModifierComponentType.RotationY) > 0)
            {
                return mRotation[1];
            }
            if ((componentType & ModifierComponentType.RotationZ) > 0)
            {
                return mRotation[2];
            }
            return mOrigin;
        }

        /// <summary>
        /// Expresses the triad's local movement in the owner's frame as inverse(N) *
        /// LocalCurrentTransform * N, where N is the owner path's net transformation. It needs
        /// TriadOwnerPathedObject to be set, and it pops a trailing ComponentInstance just as
        /// CreateModifier does.
        /// </summary>
        public Matrix3d MovementTransformation
        {
            get
            {
                FreewayOccurrencePath path = new FreewayOccurrencePath(mTriadOwnerPathedObject);
                if (mTriadOwnerPathedObject.Object is ComponentInstance)
                {
                    path.Pop();
                }

                return Transformation.getInverseOf(path.NetTransformation)
                    * mTransformation.LocalCurrentTransform 
                    * path.NetTransformation;
            }
        }

        public Matrix3d OriginalTransformation
        {
            get
            {
                return mTransformation.OriginalTransformation;
            }
        }

        /// <summary>
        /// The index i is 0, 1 or 2 for X, Y or Z. Any other value is outside the three-element
        /// arrays and throws.
        /// </summary>
        public double GetOriginOffsetOnAxis(int i)
        {
            return mAxis[i].DraggedDistance;
        }

        public double GetRotationOnAxis(int i)
        {
            return mRotation[i].DraggedRotationValue;
        }

        /// <summary>
        /// Returns the direction from the original transformation. GetCurrentAxis returns the
        /// direction after drag rotations.
        /// </summary>
        public Vector3d GetAxis(int i)
        {
            return mTransformation.OriginalDirection(i);
        }

        public Point3d GetOrigin()
        {
            return mTransformation.OriginalPosition;
        }

        public Vector3d GetCurrentAxis(int i)
        {
            return mTransformation.CurrentDirection(i);
        }

        public Point3d GetCurrentPosition()
        {
            return mTransformation.CurrentPosition;
        }

        /// <summary>
        /// Moves the triad along axis i by a given signed distance. It then copies that axis's
        /// CurrentPosition into the transformation and re-aligns every other component, just as an
        /// axis drag would.
        /// </summary>
        public void SetOriginOffsetOnAxis(int i, double set)
        {
            mAxis[i].DraggedDistance = set;
            mTransformation.CurrentPosition = mAxis[i].CurrentPosition;
            Point3d curPosition = mTransformation.CurrentPosition;

            // Update linked components
            Line3d lineX = new Line3d(curPosition, mTransformation.OriginalDirection(0));
            Line3d lineY = new Line3d(curPosition, mTransformation.OriginalDirection(1));
            Line3d lineZ = new Line3d(curPosition, mTransformation.OriginalDirection(2));
            Vector3d axisX = mAxis[0].DragDirection;
            // Axes codirectional with axis i keep their state, and the other axes are projected
            // onto lines through the new position. Unlike the event sink, this does not recompute
            // their DraggedDistance.
            if (!axisX.isCodirectionalTo(mAxis[i].DragDirection, Tol.defaultTol))
            {
                mAxis[0].SetPositionAndDirection(lineX.closestPointTo(mAxis[0].InitialPosition),
                    mTransformation.OriginalDirection(0));
            }
            Vector3d axisY = mAxis[1].DragDirection;
            if (!axisY.isCodirectionalTo(mAxis[i].DragDirection, Tol.defaultTol))
            {
                mAxis[1].SetPositionAndDirection(lineY.closestPointTo(mAxis[1].InitialPosition),
                    mTransformation.OriginalDirection(1));
            }
            Vector3d axisZ = mAxis[2].DragDirection;
            if (!axisZ.isCodirectionalTo(mAxis[i].DragDirection, Tol.defaultTol))
            {
                mAxis[2].SetPositionAndDirection(lineZ.closestPointTo(mAxis[2].InitialPosition),
                    mTransformation.OriginalDirection(2));
            }

            // This relies on plane i having its normal along axis i. The plane whose normal
            // matches moves its InitialPosition, and the other two move their CurrentPosition. For
            // example, with i = 0, plane 0 (YZ) gets InitialPosition, and planes 1 and 2 get
            // CurrentPosition.
            Vector3d planeZX_Y = mPlane[0].DirZ;
            if (planeZX_Y.isCodirectionalTo(mPlane[i].DirZ, Tol.defaultTol))
            {
                mPlane[0].InitialPosition = curPosition;
            }
            else
            {
                mPlane[0].CurrentPosition = curPosition;
            }
            Vector3d planeXY_Z = mPlane[1].DirZ;
            if (planeXY_Z.isCodirectionalTo(mPlane[i].DirZ, Tol.defaultTol))
            {
                mPlane[1].InitialPosition = curPosition;
            }
            else
            {
                mPlane[1].CurrentPosition = curPosition;
            }
            if (mPlane[2].DirZ.isCodirectionalTo(mPlane[i].DirZ, Tol.defaultTol))
            {
                mPlane[2].InitialPosition = curPosition;
            }
            else
            {
                mPlane[2].CurrentPosition = curPosition;
            }

            // The rotations are re-centred with half-unit reference points along the next axis,
            // and the origin handle follows.
            mRotation[0].SetParameters(curPosition, mTransformation.OriginalDirection(0), curPosition + mTransformation.OriginalDirection(1) * 0.5);
            mRotation[1].SetParameters(curPosition, mTransformation.OriginalDirection(1), curPosition + mTransformation.OriginalDirection(2) * 0.5);
            mRotation[2].SetParameters(curPosition, mTransformation.OriginalDirection(2), curPosition + mTransformation.OriginalDirection(0) * 0.5);

            mOrigin.Point = curPosition;

            UpdateGraphics();
        }
        /// <summary>
        /// Stores the angle for axis i and rebuilds the current transformation from the original
        /// one and all three rotations. The translation is left out, then the saved position is put
        /// back, so the triad turns in place.
        /// </summary>
        public void SetRotationOnAxis(int i, double set)
        {
            mRotation[i].DraggedRotationValue = set;

            Point3d curPosition = mTransformation.CurrentPosition;
            Matrix3d rotationCompX = new Matrix3d(true);
            // The rotation is about each handle's AxisOrigin by the negated angle, which gives the
            // same sign as the inverted matrices in ModifierComponentEventSink.
            rotationCompX.setRotation(mRotation[0].AxisOrigin,    // origin
                                        mRotation[0].AxisOfRotation,     // vector
                                        -mRotation[0].DraggedRotationValue);  // angle
            Matrix3d rotationCompY = new Matrix3d(true);
            rotationCompY.setRotation(mRotation[1].AxisOrigin,    // origin
                                        mRotation[1].AxisOfRotation,     // vector
                                        -mRotation[1].DraggedRotationValue);  // angle
            Matrix3d rotationCompZ = new Matrix3d(true);
            rotationCompZ.setRotation(mRotation[2].AxisOrigin,    // origin
                                        mRotation[2].AxisOfRotation,     // vector
                                        -mRotation[2].DraggedRotationValue);  // angle

            mTransformation.CurrentTransformation =  rotationCompX * rotationCompY*rotationCompZ * mTransformation.OriginalTransformation;

            // Restore position
            mTransformation.CurrentPosition = curPosition;
            UpdateGraphics();
        }
        protected override void UpdateModifierDisplayNode()
        {
            // Transparency is refreshed before the active dimension is redrawn into the cached
            // graphics.
            UpdateVisibilityOfNodes();
            UpdateActiveComponentDimension(GraphicsCache as Group);
        }
        public override void CreateGraphicalRepresentation(Group topNode)
        {
            // Transparency is set before the base builds the nodes, so new graphics start in the
            // right state.
            UpdateVisibilityOfNodes();

            base.CreateGraphicalRepresentation(topNode);
        }

        /// <summary>
        /// Sets each component's transparency. When a component is highlighted, everything else is
        /// transparent. During a drag with nothing highlighted, every inactive component is
        /// transparent. Otherwise nothing is. HilightedComponentPathedObject returns an entry from
        /// this same list, so the comparison picks out exactly that entry.
        /// </summary>
        private void UpdateVisibilityOfNodes()
        {
            PathedObject hilightedComponent = HilightedComponentPathedObject;
            foreach (PathedObject pobj in mComponentsPathedObjectList)
            {
                IFreewayTriadModifierComponent triadComponent = pobj.Object as IFreewayTriadModifierComponent;
                if (hilightedComponent != null)
                {
                    triadComponent.Transperancy = hilightedComponent != pobj;
                }
                else if (Dragging)
                {
                    triadComponent.Transperancy = !(pobj.Object as FreewayModifierComponent).Active;
                }
                else
                {
                    triadComponent.Transperancy = false;
                }
            }

            // While dragging, tooltip nodes are taken out of the scene and the fade is zeroed, so
            // no tooltip fades in over the drag.
            if (Dragging)
            {
                foreach (Node node in mToolTipNodes)
                {
                    (Document.ActiveSheet as ModelSheet3D).Scene.TopNode.RemoveNode(node);
                }
                mToolTipNodes.Clear();
                mFadingFactor = 0;
            }
        }

        /// <summary>
        /// With Unknown, or when hiding during drags is off, the VisibleComponents mask decides.
        /// Otherwise only the parts related to the dragged type remain visible. A combined flag
        /// such as AxisX | AxisY matches no branch and leaves visibility unchanged.
        /// </summary>
        private void SetModifierComponentsVisibility(ModifierComponentType draggingComp)
        {
            if (draggingComp == ModifierComponentType.Unknown || !HideComponentsWhileDragging)
            {
                mAxis[0].Visible = (mVisibleComponents & ModifierComponentType.AxisX) > 0;
                mAxis[1].Visible = (mVisibleComponents & ModifierComponentType.AxisY) > 0;
                mAxis[2].Visible = (mVisibleComponents & ModifierComponentType.AxisZ) > 0;

                mPlane[0].Visible = (mVisibleComponents & ModifierComponentType.PlaneYZ) > 0;
                mPlane[1].Visible = (mVisibleComponents & ModifierComponentType.PlaneZX) > 0;
                mPlane[2].Visible = (mVisibleComponents & ModifierComponentType.PlaneXY) > 0;

                mRotation[0].Visible = (mVisibleComponents & ModifierComponentType.RotationX) > 0;
                mRotation[1].Visible = (mVisibleComponents & ModifierComponentType.RotationY) > 0;
                mRotation[2].Visible = (mVisibleComponents & ModifierComponentType.RotationZ) > 0;
                return;
            }

            // Dragging the origin shows all three axes whatever the mask says, and hides the
            // planes and rotations.
            if (draggingComp == ModifierComponentType.Origin)
            {
                mAxis[0].Visible = true;
                mAxis[1].Visible = true;
                mAxis[2].Visible = true;
                mPlane[0].Visible = false;
                mPlane[1].Visible = false;
                mPlane[2].Visible = false;
                mRotation[0].Visible = false;
                mRotation[1].Visible = false;
                mRotation[2].Visible = false;
            }
            else if (draggingComp == ModifierComponentType.AxisX
                || draggingComp == ModifierComponentType.AxisY
                || draggingComp == ModifierComponentType.AxisZ)
            {
                // Only the dragged axis stays visible
                mAxis[0].Visible = draggingComp == ModifierComponentType.AxisX;
                mAxis[1].Visible = draggingComp == ModifierComponentType.AxisY;
                mAxis[2].Visible = draggingComp == ModifierComponentType.AxisZ;
                mPlane[0].Visible = false;
                mPlane[1].Visible = false;
                mPlane[2].Visible = false;
                mRotation[0].Visible = false;
                mRotation[1].Visible = false;
                mRotation[2].Visible = false;
            }
            else if (draggingComp == ModifierComponentType.PlaneXY
                || draggingComp == ModifierComponentType.PlaneYZ
                || draggingComp == ModifierComponentType.PlaneZX)
            {
                // The dragged plane and the two axes spanning it stay visible
                mPlane[0].Visible = draggingComp == mPlane[0].Type;
                mPlane[1].Visible = draggingComp == mPlane[1].Type;
                mPlane[2].Visible = draggingComp == mPlane[2].Type;
                // The axes that span the plane come from its type. PlaneYZ shows the Y and Z axes,
                // PlaneZX shows X and Z, and PlaneXY shows X and Y.
                mAxis[0].Visible = draggingComp == ModifierComponentType.PlaneXY || draggingComp == ModifierComponentType.PlaneZX;
                mAxis[1].Visible = draggingComp == ModifierComponentType.PlaneYZ || draggingComp == ModifierComponentType.PlaneXY;
                mAxis[2].Visible = draggingComp == ModifierComponentType.PlaneYZ || draggingComp == ModifierComponentType.PlaneZX;
                mRotation[0].Visible = false;
                mRotation[1].Visible = false;
                mRotation[2].Visible = false;
            }
            else if (draggingComp == ModifierComponentType.RotationX
                || draggingComp == ModifierComponentType.RotationY
                || draggingComp == ModifierComponentType.RotationZ)
            {
                // The dragged rotation and its axis stay visible
                mRotation[0].Visible = draggingComp == mRotation[0].Type;
                mRotation[1].Visible = draggingComp == mRotation[1].Type;
                mRotation[2].Visible = draggingComp == mRotation[2].Type;
                mPlane[0].Visible = false;
                mPlane[1].Visible = false;
                mPlane[2].Visible = false;
                // Each rotation shows the axis it turns about. For example, RotationY shows only
                // the Y axis.
                mAxis[0].Visible = draggingComp == ModifierComponentType.RotationX;
                mAxis[1].Visible = draggingComp == ModifierComponentType.RotationY;
                mAxis[2].Visible = draggingComp == ModifierComponentType.RotationZ;
            }
        }

        protected override FreewayModifierComponent AskDefaultActiveComponent
        {
            get
            {
                // The default active component is the first selectable one in the order origin,
                // axes, planes, rotations. If nothing is selectable, the origin is returned
                // anyway.
                if (mOrigin.Selectivity)
                {
                    return mOrigin;
                }
                else
                {
                    foreach (FreewayTriadAxis axis in mAxis)
                    {
                        if (axis.Selectivity)
                        {
                            return axis;
                        }
                    }
                    foreach (FreewayTriadPlane plane in mPlane)
                    {
                        if (plane.Selectivity)
                        {
                            return plane;
                        }
                    }
                    foreach (FreewayTriadRotation rotation in mRotation)
                    {
                        if (rotation.Selectivity)
                        {
                            return rotation;
                        }
                    }
                }
                return mOrigin;
            }
        }


        protected PathedObject HilightedComponentPathedObject
        {
            
            get
            {    
                // Returns the first component entry, in list order, that the document's highlight
                // set contains, or null when none is highlighted.
                if(mComponentsPathedObjectList != null)
                    return mComponentsPathedObjectList.Find(obj => { return Document.HighlightSet.Contains(obj); });
                return null;
            }
        }

        protected IFreewayTriadModifierComponent GetActiveModifierComponent()
        {
            // Needs one component to be active. If none is, Find returns null and reading Object
            // throws.
            return mComponentsPathedObjectList.Find(pobj => ((pobj.Object as FreewayModifierComponent).Active)).Object as IFreewayTriadModifierComponent;
        }

        public override void UpdateGraphics()
        {
            // While the reorientation code swaps SelectableComponents, redraws are suppressed
            // through this flag.
            if (mbReorientationGrphicsUpdateInProgress)
            {
                return;
            }
            // The reorientation glyph is repositioned under the triad before each redraw, so it
            // follows the triad on screen.
            if (ReOrientationAllowed)
            {
                SetReorientationGlyphPosition();
            }
            base.UpdateGraphics();
        }

        public override void OnEnabled()
        {
            // Starts the tooltip timer and listens for mouse moves. OnDisabled undoes both.
            EnableDisable3dToolTipTimer(true);
            Application.EventManager.MouseEvents.OnMouseEventMove += new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            base.OnEnabled();
        }

        public bool ShowToolTips
        {
            // There is only a setter. mTimer_Tick checks the flag first and draws nothing while it
            // is false.
            set { mShowToolTips = value; }
        }
        public void EnableDisable3dToolTipTimer(bool enable)
        {
            // Each enable call adds another Tick handler to the shared timer, and each disable
            // call removes one. Disabling also takes every tooltip node out of the scene and
            // resets the fade.
            if (enable)
            {
                mTimer.Enabled = true;
                mTimer.Start();
                mTimer.Tick += new EventHandler(mTimer_Tick);
            }
            else
            {
                foreach (Node node in mToolTipNodes)
                {
                    (Document.ActiveSheet as ModelSheet3D).Scene.TopNode.RemoveNode(node);
                }
                mFadingFactor = 0;
                mToolTipNodes.Clear();
                mTimer.Stop();
                mTimer.Tick -= new EventHandler(mTimer_Tick);
            }
        }

        /// <summary>
        /// Runs on each timer tick. It always removes the previous frame's tooltip nodes first.
        /// Then it either draws a full-opacity tooltip for the hovered component or fades out the
        /// last one.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            if (!mShowToolTips)
            {
                return;
            }
            foreach (Node node in mToolTipNodes)
            {
                (Document.ActiveSheet as ModelSheet3D).Scene.TopNode.RemoveNode(node);
            }
            mToolTipNodes.Clear();

            bool drawAgain = false;
            // A tooltip is shown only when not dragging and the highlighted component is
            // selectable.
            if (!Dragging && HilightedComponentPathedObject != null &&
                (HilightedComponentPathedObject.Object as FreewayModifierComponent).Selectivity)
            {
                // A single args object is created once and reused. The time passed is 2 *
                // mCurTime, so the animation phase advances twice as fast as mCurTime.
                if (mToolTipArgs == null)
                {
                    mToolTipArgs = new FreewayTriadModifierToolTipEventsArgs(FreewayTriadModifierToolTipEventsArgs.ArgContext.Show, 2 * mCurTime);
                }
                else
                {
                    mToolTipArgs.mContext = FreewayTriadModifierToolTipEventsArgs.ArgContext.Show;
                    mToolTipArgs.mTime = 2 * mCurTime;
                    mToolTipArgs.mOpacityFactor = 1;
                }

                mbShowingTooltips = true;
                mToolTipArgs.mToolTipModifierComponent = HilightedComponentPathedObject;
                if (OnDrawToolTip != null)
                {
                    OnDrawToolTip.Invoke(this, mToolTipArgs);
                }
                // The handler-created nodes are moved into the scene and tracked in mToolTipNodes.
                // Clearing the args list keeps the next tick from adding them again.
                foreach (Node node in mToolTipArgs.mToolTipNodes)
                {
                    (Document.ActiveSheet as ModelSheet3D).Scene.TopNode.AddNode(node);
                    mToolTipNodes.Add(node);
                }
                mToolTipArgs.mToolTipNodes.Clear();
                drawAgain = true;

                // The hovered component is remembered and the fade set to full, so leaving the
                // component starts a fade from opacity 1.
                mLastHilightedComponentPathedObject = HilightedComponentPathedObject;
                mFadingFactor = 1;
            }
            else
            {
                // The fade ends once it reaches 0, when no component was hovered, or during a
                // drag. In that case one redraw clears any tooltip still on screen, and the fade
                // returns to 1 for the next hover.
                if (mFadingFactor <= 0 || mLastHilightedComponentPathedObject == null || Dragging)
                {
                    if (mbShowingTooltips)
                    {
                        Document.Draw();
                    }
                    mLastHilightedComponentPathedObject = null;
                    mbShowingTooltips = false;
                    mFadingFactor = 1;
                    return;
                }
                else if (mLastHilightedComponentPathedObject != null)
                {
                    mbShowingTooltips = true;
                    mToolTipArgs.mToolTipModifierComponent = mLastHilightedComponentPathedObject;
                    mToolTipArgs.mOpacityFactor = (float)mFadingFactor;
                    if (OnDrawToolTip != null)
                    {
                        OnDrawToolTip.Invoke(this, mToolTipArgs);
                    }
                    foreach (Node node in mToolTipArgs.mToolTipNodes)
                    {
                        (Document.ActiveSheet as ModelSheet3D).Scene.TopNode.AddNode(node);
                        mToolTipNodes.Add(node);
                    }
                    mToolTipArgs.mToolTipNodes.Clear();
                    drawAgain = true;
                    mFadingFactor = Math.Max(mFadingFactor - 0.05, 0);
                }
            }

            if (drawAgain)
            {
                // The phase grows by 0.1 per drawn tick and wraps to 0 once it exceeds 2π. For
                // example, after 63 ticks it reaches 6.3, which is above 6.283, and restarts.
                mCurTime += 0.1;
                if (mCurTime > 2 * Math.PI)
                {
                    mCurTime = 0;
                }
                Document.Draw();
            }
        }

        /// <summary>
        /// The component whose tooltip is fading out after the cursor left it. It is cleared once
        /// the fade ends.
        /// </summary>
        private PathedObject mLastHilightedComponentPathedObject;

        public bool HideComponentsWhileDragging
        {
            get { return mbHideComponentsWhileDragging; }
            set { mbHideComponentsWhileDragging = value; }
        }
        /// <summary>
        /// There is no setter, so tooltips stay at the field's initial colour of black.
        /// </summary>
        public Color ToolTipColor
        {
            get { return mToolTipColor; }
        }

        public System.Drawing.Rectangle ScreenRectangle
        {
            get
            {
                // The world size of one pixel is taken at the world origin and turns the
                // pixel-sized constants into world lengths. For example, with 0.01 world units per
                // pixel, the cone-tip reach of 118.8 becomes 1.188 along each axis's current
                // DragDirection.
                double pixelSizeWorld = ModelDocument.ActiveModelSheet.Scene.View.GetPixelSize(Matrix3d.Identity.getTranslation());
                Point3d currentPosition = GetCurrentPosition();

                Point3d xCone = GetCurrentPosition() + mAxis[0].DragDirection * (TRIAD_AXIS_CONE_POSITION + TRIAD_AXIS_CONE_LENGTH) * pixelSizeWorld;
                Point3d yCone = GetCurrentPosition() + mAxis[1].DragDirection * (TRIAD_AXIS_CONE_POSITION + TRIAD_AXIS_CONE_LENGTH) * pixelSizeWorld;
                Point3d zCone = GetCurrentPosition() + mAxis[2].DragDirection * (TRIAD_AXIS_CONE_POSITION + TRIAD_AXIS_CONE_LENGTH) * pixelSizeWorld;

                // The origin and the three cone tips are projected to device coordinates, and
                // their min/max give the rectangle. Truncation to int can shrink it by up to a
                // pixel.
                Point2d origin = ModelDocument.DefaultModelWindow.WorldToDevice(currentPosition);
                Point2d ptX = ModelDocument.DefaultModelWindow.WorldToDevice(xCone);
                Point2d ptY = ModelDocument.DefaultModelWindow.WorldToDevice(yCone);
                Point2d ptZ = ModelDocument.DefaultModelWindow.WorldToDevice(zCone);

                Point topLeft = Point.Empty;
                Point bottomRight = Point.Empty;
                topLeft.X = (int)Math.Min(Math.Min(origin.x, ptX.x), Math.Min(ptY.x, ptZ.x));
                topLeft.Y = (int)Math.Min(Math.Min(origin.y, ptX.y), Math.Min(ptY.y, ptZ.y));
                bottomRight.X = (int)Math.Max(Math.Max(origin.x, ptX.x), Math.Max(ptY.x, ptZ.x));
                bottomRight.Y = (int)Math.Max(Math.Max(origin.y, ptX.y), Math.Max(ptY.y, ptZ.y));

                Size size = new Size(bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);

                return new Rectangle(topLeft, size);
            }
        }
        public float CursorDistanceOpacityFactor
        {
            // Set by MouseEvents_OnMouseEventMove to 0, 0.2, 0.4, 0.6, 0.8 or 1. It is 1 during
            // reorientation mode.
            get { return mCursorDistanceOpacityFactor; }
        }

        private void MouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // If you are dragging, do nothing
            if (Dragging)
            {
                HideReorientationGraphics();
                return;
            }

            float cursorOpacityFactor = 1;
            // In reorientation mode, the first object under a pick ray at the cursor drives the
            // ghost triad. If nothing is hit, the ghost is removed and the method returns. A hit
            // that is not allowed for reorientation leaves the ghost as it is.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                ShowReorientationGraphics();
                View currentView = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
                Point2d mouseLocation = new Point2d(context.MouseEventArgs.Location);
                int mLocationX = (int)Math.Round(mouseLocation.x);
                int mLocationY = (int)Math.Round(mouseLocation.y);
                Ray3d ray = currentView.GetPickRay(mLocationX, mLocationY, 6.0);
                PickList picks = (Application.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.Pick(ray);
                if (picks != null && picks.Count != 0)
                {
                    ModelSelection mselection = new Catalyst.Components.Model.Objects.ModelSelection(new DefaultSelectionContext(), picks.First.Value.PathedObjectFull, picks.First.Value);
                    if (ObjectPermittedForReorientation(mselection.PathedObject))
                    {
                        AddRemoveGhostTriadGraphics(mselection);
                    }
                }
                else
                {
                    AddRemoveGhostTriadGraphics(null);
                    return;
                }
            }
            else
            {
                System.Drawing.Point screenRectangleCenter;
                double maxBoundingBoxDimension;

                // ScreenRectangle is recomputed on each access. Its centre and half of its larger
                // side, using integer division, are the reference for the opacity steps.
                screenRectangleCenter = new System.Drawing.Point(ScreenRectangle.Location.X + (ScreenRectangle.Width / 2),
                    (ScreenRectangle.Location.Y + (ScreenRectangle.Height / 2)));

                maxBoundingBoxDimension = Math.Max(ScreenRectangle.Height / 2, ScreenRectangle.Width / 2);


                double cursorDistance = Math.Sqrt(Math.Pow(context.MouseEventArgs.Location.X - screenRectangleCenter.X, 2)
                                        + Math.Pow(context.MouseEventArgs.Location.Y - screenRectangleCenter.Y, 2));

                // For example, with a half-size of 50 pixels: a distance of 160 is above 150,
                // giving 0. A distance of 100 is above 87.5 but not 125, giving 0.4. A distance of
                // 52 is not above 52.5, so the factor stays 1.
                if (cursorDistance > 3 * maxBoundingBoxDimension)
                {
                    cursorOpacityFactor = 0f;
                }
                else if (cursorDistance > 2.5 * maxBoundingBoxDimension)
                {
                    cursorOpacityFactor = 0.2f;
                }
                else if (cursorDistance > 1.75 * maxBoundingBoxDimension)
                {
                    cursorOpacityFactor = 0.4f;
                }
                else if (cursorDistance > 1.25 * maxBoundingBoxDimension)
                {
                    cursorOpacityFactor = 0.6f;
                }
                else if (cursorDistance > 1.05 * maxBoundingBoxDimension)
                {
                    cursorOpacityFactor = 0.8f;
                }

                // The glyph is hidden exactly when the opacity factor drops to 0, beyond three
                // half-sizes from the centre.
                if (cursorDistance > 3 * maxBoundingBoxDimension)
                {
                    HideReorientationGraphics();
                }
                else
                {
                    ShowReorientationGraphics();
                }
            }

            // The graphics are redrawn only when the opacity step changes, not on every mouse
            // move.
            if (mCursorDistanceOpacityFactor != cursorOpacityFactor)
            {
                mCursorDistanceOpacityFactor = cursorOpacityFactor;
                UpdateGraphics();
            }
        }

        private void ShowReorientationGraphics()
        {
            // Does nothing unless reorientation is allowed. The glyph event is subscribed at most
            // once, tracked by mbGlyphEventsSubscribed, and HideReorientationGraphics clears that
            // flag when it unsubscribes.
            if (!ReOrientationAllowed)
            {
                return;
            }
            FreewayTriadReorientationGlyph.Instance.Visible = true;
            if (!mbGlyphEventsSubscribed)
            {
                FreewayTriadReorientationGlyph.Instance.OnGlyphSelectionEvent
                    += new Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events.FreewayGlyphEventContextHandler(ReorientationGlyph_OnGlyphSelectionEvent);
                mbGlyphEventsSubscribed = true;
            }
        }

        private void ReorientationGlyph_OnGlyphSelectionEvent(FreewayGlyphEventContext context)
        {
            // A glyph click toggles reorientation: it enters the selection mode when the mode is
            // off and leaves it when it is on.
            AddRemoveReorientationSelectionMode(!FreewayTriadReorientationGlyph.Instance.ReorientationModeOn);
        }

        private void SetReorientationGlyphPosition()
        {
            // The glyph's anchor is the inflated rectangle's corner moved down by the triad's
            // height plus 30 pixels. For example, the rectangle (100,100,80,60) inflates to start
            // at (90,90), giving the point (90,180). That point is converted to world space.
            Rectangle triadRect = ScreenRectangle;
            triadRect.Inflate(10, 10);
            Point drawPoint = triadRect.Location;
            drawPoint.Offset(0, ScreenRectangle.Height + 30);
            ModelDocument modDoc = Application.ActiveDocument as ModelDocument;
            View3D view3D = modDoc.DefaultModelWindow;
            Point3d pos = modDoc.DefaultModelWindow.DeviceToWorld(new Point2d(drawPoint));
            FreewayTriadReorientationGlyph.Instance.Glyph3DPosition = pos;
        }

        public override void OnDisabled()
        {
            EnableDisable3dToolTipTimer(false);
            // Disabling always leaves reorientation mode and hides the glyph and ghost before
            // detaching the mouse handler.
            FreewayTriadReorientationGlyph.Instance.ReorientationModeOn = false;
            HideReorientationGraphics();

            Application.EventManager.MouseEvents.OnMouseEventMove -= new MouseEventContextHandler(MouseEvents_OnMouseEventMove);
            base.OnDisabled();
        }

        public bool IsInputEditChanging()
        {
            // True only for a FreewayHUDModifier whose dimension edit is in progress. A plain
            // triad always returns false.
            FreewayHUDModifier hudMod = this as FreewayHUDModifier;
            return hudMod != null && hudMod.DimensionEditInProgress;
        }

        protected override void keyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            // In reorientation mode, Escape leaves the mode and every key is marked handled. The
            // base handler still runs afterwards.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                if (context.KeyEventArgs.KeyCode == Keys.Escape)
                {
                    AddRemoveReorientationSelectionMode(false);
                }
                context.Handled = true;
            }
            base.keyboardEvents_OnKeyboardEventKeyDown(context);
        }

        internal PathedObject TriadOwnerPathedObject
        {
            get { return mTriadOwnerPathedObject; }
            set { mTriadOwnerPathedObject = value; }
        }

        private void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            // Picks on modifier components and HUD items are left untouched, so the triad and HUD
            // stay pickable in reorientation mode.
            object obj = context.Selection.PathedObject.Object;
            if (obj is Autodesk.Catalyst.Components.Framework.Objects.ModifierComponent ||
                obj is Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay ||
                obj is Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayItem)
            {
                return;
            }
            // While reorienting, preselection is allowed only for objects that can serve as a
            // reference, and the ghost triad previews the result.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn && Active)
            {
                context.IsPermitted = ObjectPermittedForReorientation(context.Selection.PathedObject);
                if (!context.IsPermitted)
                {
                    AddRemoveGhostTriadGraphics(null);
                }
                else
                {
                    AddRemoveGhostTriadGraphics(context.Selection);
                }
                context.Handled = true;
            }
        }

        private void SelectionEvents_OnSelectionEventQueryHighlightAdorner(SelectionEventQueryAdornerContext context)
        {
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn && Active)
            {
                // While reorienting, highlighted edges get a ReferenceHighlightAdorner.
                if (context.AdornedObject.Object is Edge)
                {
                    context.Adorner = new ReferenceHighlightAdorner((PathedObject)context.AdornedObject); 
                }
            }
        }

        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            object obj = context.Selection.PathedObject.Object;
            if (obj is Catalyst.Components.Framework.Objects.ModifierComponent ||
                obj is Catalyst.Components.Framework.Objects.HeadsUpDisplay ||
                obj is Catalyst.Components.Framework.Objects.HeadsUpDisplayItem)
            {
                return;
            }
            // In reorientation mode a pick never becomes a real selection. It is used only to
            // compute the reoriented transform.
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn && Active)
            {
                context.IsPermitted = false;
                Matrix3d reorientTransform = new Matrix3d();
                if (GetReorientedTriadTransform(context.Selection, ref reorientTransform))
                {
                    // Subclasses that align a coordinate system set the transformation here and
                    // announce it, because resetComponentsPositions skips ResetTransformation for
                    // them.
                    if (IsAlignCS())
                    {
                        mTransformation.CurrentTransformation = reorientTransform;
                        FreewayTriadModifierEventsArgs args =
                            new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.ModifierCSAligned, null);
                        FireModifierEvent(args);
                    }
                    // Marks that a reorientation happened, so OnReorientSelModeDeactivate reports
                    // it once the mode ends.
                    mbReoriented = true;
                    resetComponentsPositions(reorientTransform);
                    UpdateGraphics();
                    AddRemoveGhostTriadGraphics(null);
                }
                context.Handled = true;
            }
        }

        private void OnReorientSelModeActivate()
        {
            // Entering reorientation mode announces the start, turns tooltips off, and remembers
            // the current selectable mask so deactivation can restore it.
            FreewayTriadModifierEventsArgs context = new FreewayTriadModifierEventsArgs(
                FreewayTriadModifierEventsArgs.ArgContext.ModifierReOrienteStarted, null);
            FireModifierEvent(context);

            mbReoriented = false;
            FreewayTriadReorientationGlyph.Instance.ReorientationModeOn = true;
            AddReorientationPrompt();
            EnableDisable3dToolTipTimer(false);
            mSelectableModifierComponentsBeforeReorientation = SelectableComponents;

            // All components become selectable while the guard flag keeps UpdateGraphics and
            // ReInitStateToCurrentLocation from running during the swap.
            mbReorientationGrphicsUpdateInProgress = true;
            SelectableComponents = ModifierComponentType.All;
            mbReorientationGrphicsUpdateInProgress = false;

            AddReorientationPrompt();
            
            // The three selection hooks stay subscribed only for the time reorientation mode is
            // active. OnReorientSelModeDeactivate removes them.
            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted 
                += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            Application.EventManager.SelectionEvents.OnSelectionEventPreSelectPermitted 
                += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            Application.EventManager.SelectionEvents.OnSelectionEventQueryHighlightAdorner 
                += new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQueryHighlightAdorner);
        }

        private void OnReorientSelModeDeactivate()
        {

            // The saved selectable mask is restored under the same guard and then cleared to
            // Unknown.
            mbReorientationGrphicsUpdateInProgress = true;
            SelectableComponents = mSelectableModifierComponentsBeforeReorientation;
            mSelectableModifierComponentsBeforeReorientation = ModifierComponentType.Unknown;
            mbReorientationGrphicsUpdateInProgress = false;

            // After a successful reorientation, the current transformation becomes the new
            // original with zeroed offsets, and listeners receive it in ModifierReOriented.
            if (mbReoriented)
            {
                resetComponentsPositions(mTransformation.CurrentTransformation);
                FreewayTriadModifierEventsArgs args =
                    new FreewayTriadModifierEventsArgs(FreewayTriadModifierEventsArgs.ArgContext.ModifierReOriented, null);
                args.mReorientedToTransform = mTransformation.CurrentTransformation;
                FireModifierEvent(args);
            }
            mbReoriented = false;
            FreewayTriadReorientationGlyph.Instance.ReorientationModeOn = false;
            (ActiveInteractor as FreewayHUDCmdInteractor).HUDController.PromptText = null;
            Application.EventManager.SelectionEvents.DisableDrag();
            FreewayInteractiveEntityInferenceEvaluator.Instance.ResetInferencingSelectionFilter();
            // Tooltips restart only if the modifier is still enabled and active.
            if (Enabled && Active)
            {
                EnableDisable3dToolTipTimer(true);
            }

            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted
                -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            Application.EventManager.SelectionEvents.OnSelectionEventPreSelectPermitted
                -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            Application.EventManager.SelectionEvents.OnSelectionEventQueryHighlightAdorner
                -= new SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQueryHighlightAdorner);
            AddRemoveGhostTriadGraphics(null);
        }

        /// <summary>
        /// Virtual method meant for checking whether reorientation will be permissible by a selected object
        /// </summary>
        /// <param name="pathedObject">The selected object that will serve as a reference for reorientation, if supported</param>
        /// <returns>True if the reorientation reference applies to this object</returns>
        protected virtual bool ObjectPermittedForReorientation(PathedObject pathedObject)
        {
            bool permitted = false;
            object obj = pathedObject.Object;
            Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayOccurrencePath freewayPath = new FreewayOccurrencePath(pathedObject);

            IFreewayTriadModifierComponent hilightedComponent = null;
            if (HilightedComponentPathedObject == null)
            {
                hilightedComponent = mComponentsPathedObjectList.Find(pobj =>
                {
                    FreewayModifierComponent comp = pobj.Object as FreewayModifierComponent;
                    return comp.Active;
                }).Object as IFreewayTriadModifierComponent;
            }
            else
            {
                hilightedComponent = HilightedComponentPathedObject.Object as IFreewayTriadModifierComponent;
            }

            if (hilightedComponent.Type == ModifierComponentType.AxisX
                || hilightedComponent.Type == ModifierComponentType.AxisY
                || hilightedComponent.Type == ModifierComponentType.AxisZ
                || hilightedComponent.Type == ModifierComponentType.PlaneXY
                || hilightedComponent.Type == ModifierComponentType.PlaneYZ
                || hilightedComponent.Type == ModifierComponentType.PlaneZX
                || hilightedComponent.Type == ModifierComponentType.RotationX
                || hilightedComponent.Type == ModifierComponentType.RotationY
                || hilightedComponent.Type == ModifierComponentType.RotationZ)
            {
                permitted = obj is Face || obj is FreewayWorkPlane || obj is Edge
                || obj is FreewayWorkAxis || obj is SketchLine;
                if (obj is Face)
                {
                    Plane plane = null;
                    // A face without a surface is refused. A face with a surface passes only if it
                    // is planar, unless the cylinder test below applies.
                    permitted = (obj as Face).Surface != null ? (obj as Face).Surface.isPlanar(out plane) : false;
                    if (!permitted && (obj as Face).Surface != null
                        && (hilightedComponent.Type == ModifierComponentType.AxisX
                        || hilightedComponent.Type == ModifierComponentType.AxisY
                        || hilightedComponent.Type == ModifierComponentType.AxisZ
                        || hilightedComponent.Type == ModifierComponentType.RotationX
                        || hilightedComponent.Type == ModifierComponentType.RotationY
                        || hilightedComponent.Type == ModifierComponentType.RotationZ))
                    {
                        permitted = (obj as Face).Surface is Cylinder;
                    }
                }
                else if (obj is Edge)
                {
                    // An edge counts only when its curve is a straight LineSeg3d.
                    LineSeg3d line = (obj as Edge).Curve as LineSeg3d;
                    permitted = line != null;
                }
            }
            else if (hilightedComponent.Type == ModifierComponentType.Origin)
            {
                permitted = obj is FreewayVertex || obj is WorkPoint || obj is SketchPoint;
            }

            return permitted;
        }

        public void SelModeCallback(FilterSelectionMode selMode, CommandSelectionMode.SelModeEvent evnt)
        {
            // Activation and resume both enter the reorientation setup, and deactivation and
            // suspension both leave it.
            switch (evnt)
            {
                case CommandSelectionMode.SelModeEvent.Activated:
                case CommandSelectionMode.SelModeEvent.Resumed:
                    OnReorientSelModeActivate();
                    break;
                case CommandSelectionMode.SelModeEvent.Deactivated:
                case CommandSelectionMode.SelModeEvent.Suspended:

                    OnReorientSelModeDeactivate();
                    break;
                default:
                    break;
            }
        }

        protected void AddRemoveReorientationSelectionMode(bool add)
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // Builds a sibling filter selection mode for every object type
            // ObjectPermittedForReorientation can accept, plus modifier components. Installing it
            // as the overlaid priority mode invokes SelModeCallback, which enters reorientation
            // mode.
            if (add)
            {
                ModelSiblingFilterSelectionMode selMode = new ModelSiblingFilterSelectionMode();
                selMode.Add(FaceSelectionMode.Instance);
                selMode.Add(EdgeSelectionMode.Instance);
                selMode.Add(FreewayVertexSelectionMode.Instance);
                selMode.Add(FreewayWorkPlaneSelectionMode.Instance);
                selMode.Add(FreewayWorkAxisSelectionMode.Instance);
                selMode.Add(FreewayWorkPointSelectionMode.Instance);
                selMode.Add(SketchCurveSelectionMode.Instance);
                selMode.Add(SketchPointSelectionMode.Instance);
                selMode.Add(ModifierSelectionMode.Instance);
                ActiveInteractor.CommandSelectionMode.SetOverlayedPrioritySelMode(selMode, this.SelModeCallback);
                // Dimensions are hidden while reorienting, and removal turns them back on.
                DisplayDim = false;
                FreewayHUDModifierComponent comp = this.GetCurrentActiveComponent() as FreewayHUDModifierComponent;
                if (comp != null)
                {
                    foreach (FreewayHUDDimension dim in comp.GetDimensions())
                    {
                        dim.Hide(true);
                    }
                }
            }
            else 
            {
                ActiveInteractor.CommandSelectionMode.RemoveOverlayedPrioritySelMode();
                DisplayDim = true;
            }

            UpdateGraphics();
        }

        protected virtual void AddReorientationPrompt()
        {
            // The prompt is shown only when the first active entry is a triad component.
            IFreewayTriadModifierComponent activeComponent = mComponentsPathedObjectList.Find(pobj =>
                {
                    FreewayModifierComponent comp = pobj.Object as FreewayModifierComponent;
                    return comp.Active;
                }).Object as IFreewayTriadModifierComponent;
            if (activeComponent == null)
            {
                return;
            }

            (ActiveInteractor as FreewayHUDCmdInteractor).HUDController.PromptText = CommandFrameworkRes.IDS_REORIENT_PROMPT;
        }

        // As long as we are not doing reorientation, we should hide the reorientation glyph and event handlers
        private void HideReorientationGraphics()
        {
            // Does nothing unless reorientation is allowed. The ghost is always cleared, but the
            // glyph stays visible and subscribed while reorientation mode is on.
            if (!ReOrientationAllowed)
            {
                return;
            }
            AddRemoveGhostTriadGraphics(null);
            if(!FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                FreewayTriadReorientationGlyph.Instance.Visible = false;
                if (mbGlyphEventsSubscribed)
                {
                    FreewayTriadReorientationGlyph.Instance.OnGlyphSelectionEvent
                        -= new Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events.FreewayGlyphEventContextHandler(ReorientationGlyph_OnGlyphSelectionEvent);
                    mbGlyphEventsSubscribed = false;
                }
            }
        }

        public virtual void AddRemoveGhostTriadGraphics(Selection sel)
        {
            // At most one ghost triad exists: any previous one is removed from the scene's top
            // node first. A null selection only clears it, without a redraw.
            FreewaySheet3D modelSheet = (Application.ActiveDocument as FreewayDocument).Sheet3D;
            Group parent = modelSheet.Scene.TopNode;
            
            if (mGhostTriadNode != null)
            {
                parent.RemoveNode(mGhostTriadNode);
                mGhostTriadNode = null;
            }
            if (sel == null)
            {
                return;
            }
            Matrix3d matX = new Matrix3d();
            GetReorientedTriadTransform(sel, ref matX);
            // The ghost axes come from the reoriented matrix's position and current directions,
            // drawn at full ghost scale.
            Transformation triadTransformation = new Transformation(matX);

            mGhostTriadNode = CreateTriadGraphicsForPreview(
                parent,
                triadTransformation.CurrentPosition,
                triadTransformation.CurrentDirection(0),
                triadTransformation.CurrentDirection(1),
                triadTransformation.CurrentDirection(2));
            parent.AddNode(mGhostTriadNode);

            modelSheet.Document.Draw();
        }

        /// <summary>
        /// The ghost preview node currently in the scene, or null.
        /// </summary>
        internal Node mGhostTriadNode;

        internal void resetComponentsPositions(Matrix3d matX)
        {
            // Unless IsAlignCS is true, matX becomes the new original transformation. Every
            // component is then rebuilt at the current position with the current directions, and
            // all offsets and rotation angles return to 0.
            if (!IsAlignCS())
            {
                mTransformation.ResetTransformation(matX);
            }
            Point3d curPosition = mTransformation.CurrentPosition;
            mAxis[0].SetPositionAndDirection(curPosition, mTransformation.CurrentDirection(0));
            mAxis[1].SetPositionAndDirection(curPosition, mTransformation.CurrentDirection(1));
            mAxis[2].SetPositionAndDirection(curPosition, mTransformation.CurrentDirection(2));

            mPlane[0].InitialPosition = curPosition;
            mPlane[1].InitialPosition = curPosition;
            mPlane[2].InitialPosition = curPosition;
            mPlane[0].CurrentPosition = curPosition;
            mPlane[1].CurrentPosition = curPosition;
            mPlane[2].CurrentPosition = curPosition;
            // Each plane's normal (DirZ) is the direction at its index, and DirX is the next one
            // in the X, Y, Z cycle. This matches the constructor's plane types.
            mPlane[0].DirZ = mTransformation.CurrentDirection(0);
            mPlane[0].DirX = mTransformation.CurrentDirection(1);
            mPlane[1].DirZ = mTransformation.CurrentDirection(1);
            mPlane[1].DirX = mTransformation.CurrentDirection(2);
            mPlane[2].DirZ = mTransformation.CurrentDirection(2);
            mPlane[2].DirX = mTransformation.CurrentDirection(0);

            mAxis[0].DraggedDistance = 0;
            mAxis[1].DraggedDistance = 0;
            mAxis[2].DraggedDistance = 0;

            mRotation[0].SetParameters(curPosition,
                mTransformation.CurrentDirection(0), curPosition + mTransformation.CurrentDirection(1) * 0.5);
            mRotation[1].SetParameters(curPosition,
                mTransformation.CurrentDirection(1), curPosition + mTransformation.CurrentDirection(2) * 0.5);
            mRotation[2].SetParameters(curPosition,
                mTransformation.CurrentDirection(2), curPosition + mTransformation.CurrentDirection(0) * 0.5);

            mRotation[0].DraggedRotationValue = 0;
            mRotation[1].DraggedRotationValue = 0;
            mRotation[2].DraggedRotationValue = 0;

            mOrigin.Point = curPosition;
        }

        internal void ReInitStateToCurrentLocation()
        {
            // Skipped while the reorientation code swaps the selectable mask.
            if (mbReorientationGrphicsUpdateInProgress)
            {
                return;
            }
            // The frame uses the current position with the original axes. The triad's present
            // location therefore becomes its new origin with zero offsets, and any rotation is
            // dropped.
            Matrix3d matX = new Matrix3d(true);
            matX.setCoordinateSystem(GetCurrentPosition(),
                GetAxis(0), GetAxis(1), GetAxis(2));
            resetComponentsPositions(matX);
            UpdateGraphics();
        }

        protected virtual bool IsAlignCS()
        {
            // Subclasses return true to keep their transformation out of ResetTransformation and
            // to skip the glyph initialisation in the constructor.
            return false;
        }

        private PathedObject mTriadOwnerPathedObject;
        /// <summary>
        /// Tooltip animation phase in the range 0 to 2π, advanced by mTimer_Tick.
        /// </summary>
        private double mCurTime;
        /// <summary>
        /// Reused across ticks once created. Handlers fill its node list on each tick.
        /// </summary>
        private FreewayTriadModifierToolTipEventsArgs mToolTipArgs;
        private bool mbRecreateGraphics;
        protected Transformation mTransformation;
        private FreewayTriadOrigin mOrigin;
        private bool mbShowingTooltips;
        private Color mToolTipColor = Color.Black;
        /// <summary>
        /// Tooltip nodes currently added to the scene's top node, removed at the next tick, on
        /// drag, and when the timer is disabled.
        /// </summary>
        private List<Node> mToolTipNodes = new List<Node>();
        public bool mShowToolTips = true;
        private ModifierComponentType mVisibleComponents = ModifierComponentType.All;
        private ModifierComponentType mSelectableComponent = ModifierComponentType.All;
        private FreewayTriadAxis[] mAxis = new FreewayTriadAxis[3];
        private FreewayTriadPlane[] mPlane = new FreewayTriadPlane[3];
        private FreewayTriadRotation[] mRotation = new FreewayTriadRotation[3];
        private List<PathedObject> mComponentsPathedObjectList = new List<PathedObject>();
        private bool mbHideComponentsWhileDragging = true;
        private float mCursorDistanceOpacityFactor = 1f;
        /// <summary>
        /// Tooltip opacity used during fade-out, going from 1 down to 0 in steps of 0.05.
        /// </summary>
        private double mFadingFactor = 1;

        /// <summary>
        /// Set when a reorientation pick succeeds, and read when the mode ends.
        /// </summary>
        private bool mbReoriented;
        private bool mbReorientationAllowed;
        private ModifierComponentType mSelectableModifierComponentsBeforeReorientation;
        /// <summary>
        /// Guard that suppresses UpdateGraphics and ReInitStateToCurrentLocation while the
        /// selectable mask is swapped.
        /// </summary>
        private bool mbReorientationGrphicsUpdateInProgress;
        private bool mbGlyphEventsSubscribed;

        /// <summary>
        /// Each component is one power-of-two bit, so masks combine with | and are tested with
        /// &amp;. For example, PlaneXY | PlaneYZ = 384. All (65535) sets the low 16 bits, which
        /// covers every defined bit up to 512.
        /// </summary>
        [Flags]
        public enum ModifierComponentType
        {
            Unknown = 0,
            Origin = 1,
            AxisX = 2,
            AxisY = 4,
            AxisZ = 8,
            RotationX = 16,
            RotationY = 32,
            RotationZ = 64,
            PlaneXY = 128,
            PlaneYZ = 256,
            PlaneZX = 512,
            All = 65535,
        }
    }
}
