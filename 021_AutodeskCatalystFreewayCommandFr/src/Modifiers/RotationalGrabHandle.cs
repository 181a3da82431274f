/*
 * Provides an interactive rotation handle that drags an angle around an axis and draws the ring,
 * cone arrow and on-screen feedback for it. Geometry is held as an axis origin and unit axis, a
 * centre pushed along the axis by an offset, a reference start point on the circle and a current
 * point rotated from it by the dragged angle. Drags, inference snaps, entity snaps and typed HUD
 * edits each compute a new angle, fold it into a signed range with a 0-versus-full-turn rule,
 * clamp it to the limits and then refresh the graphics. A sign-mode flag and the last arc length
 * are shared between these paths and carry state from one update to the next. Graphics nodes are
 * registered under string keys at creation, so later updates can find them and either re-transform
 * them or rebuild them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Implements the HUD edit callback so that typed angles go through the same clamping and
    /// position update as drags, and the entity snap callbacks that serve the To, Full and angle
    /// termination modes.
    /// </summary>
    internal class RotationalGrabHandle : FreewayModelInferenceModifierComponent,IDimensionEditEventHandler, ISupportsInteractiveEntitySnap
    {
        /// <summary>
        /// Point on the rotation axis given by the caller; the drawing centre is derived from it by
        /// moving it along the axis.
        /// </summary>
        protected Point3d mAxisOrigin;
        protected Vector3d mAxisOrientation;
        /// <summary>
        /// Circle radius in world units; a radius within point tolerance makes drag and inference
        /// updates return without changing anything.
        /// </summary>
        protected double mRadiusOfRotation;
        /// <summary>
        /// Signed angle in radians, kept inside [mLowerRotationLimit, mUpperRotationLimit]; it is
        /// negative while mWorkingWithPositiveValues is false.
        /// </summary>
        protected double mDraggedRotationValue;
        /// <summary>
        /// Point on the circle at angle zero; every angle here is measured from the direction from
        /// mOrigin to this point.
        /// </summary>
        protected Point3d  mReferenceStartPosition;
        /// <summary>
        /// Set once grabPoint is assigned; after that the axis, radius and offset setters no longer
        /// regenerate the reference start point.
        /// </summary>
        bool mUserSpecifiedStart;
        /// <summary>
        /// Drawing centre: mAxisOrigin plus mOffetFromAxisOrigin times the axis vector.
        /// </summary>
        protected Point3d mOrigin;
        /// <summary>
        /// Point of the handle after rotation; after a plane-intersection drag it is the raw hit
        /// point and may lie off the circle.
        /// </summary>
        protected Point3d mCurrentPosition;
        double mOffetFromAxisOrigin = 0.1;
        /// <summary>
        /// Arc length of the previous update, used by AdjustRotationAngleValueForArcLength to tell
        /// a full turn from zero when the new angle lands near either one.
        /// </summary>
        double mArcLength;
        protected bool mVisible = true;
        protected double mLowerRotationLimit = -(2 * Math.PI);
        protected double mUpperRotationLimit = 2 * Math.PI;
        /// <summary>
        /// Chooses between reporting the angle as a positive value in [0, 2π] and as a negative
        /// value in [-2π, 0].
        /// </summary>
        protected bool mWorkingWithPositiveValues = true;
        /// <summary>
        /// Until the first nonzero edit or drag, UpdateDragData picks the sign mode from the raw
        /// angle instead of from a crossing of the start point.
        /// </summary>
        bool mIsFirstDragOrEditHappened = false;
        protected bool mDisplayAngDimCircleAtHalfRadius = true;
        /// <summary>
        /// Checked by UpdateGraphicalRepresentation to decide whether the cone group is rebuilt or
        /// only re-transformed.
        /// </summary>
        bool mbArrowFlipped;
        TerminationType mTerminationType;
        /// <summary>
        /// Device-space centre of the virtual ring used for open-space dragging; OnDragBegin sets
        /// it 60 pixels from the cursor.
        /// </summary>
        Point2d mOpenSpaceDragCenter = Point2d.kOrigin;
        protected bool mbCreateOpenSpaceGraphics = true;
        /// <summary>
        /// Angular length in radians of the extra arc that follows the dragged angle for the tail
        /// handle type, both in the tooltip and in CreateDraggedConeTail.
        /// </summary>
        double mTailAngle = 0.20943951023931953;

        /// <summary>
        /// Sets up the geometry with explicit rotation limits; the reference start is placed on the
        /// rotation plane's U direction at the given radius.
        /// </summary>
        public RotationalGrabHandle( FreewayModelInferenceModifier modifier, Point3d axisOrigin,
                                    Vector3d axisOrientation, double radiusOfRotation,
                                    double offsetFromAxisOrigin,
                                    double lowerRotationLimit, double upperRotationLimit )
            : base( modifier )
        {
            mAxisOrigin = axisOrigin;
            mAxisOrientation = axisOrientation;
            mRadiusOfRotation = radiusOfRotation;
            mOffetFromAxisOrigin = offsetFromAxisOrigin;

            // The centre is computed before the axis is normalized, so the offset is scaled by the
            // length of the vector the caller passed in.
            mOrigin = mAxisOrigin + (mOffetFromAxisOrigin * mAxisOrientation);

            mAxisOrientation.normalize();
            Plane normPlane = new Plane( mOrigin, mAxisOrientation );
            Vector3d U = new Vector3d( normPlane.directionU );
            U.normalize();
            // The flag has not been set yet during construction, so this branch places the
            // reference start on the plane's U direction.
            if (!mUserSpecifiedStart)
            {
                mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
            }

            mUpperRotationLimit = upperRotationLimit;
            mLowerRotationLimit = lowerRotationLimit;
            mCurrentPosition = mReferenceStartPosition;
            UniqueIdentifier = ModifierIdentification.RotationalGrabHandleId;
        }

        /// <summary>
        /// Tooltip handler; it draws one animated arc for each rotation sense, the second with the
        /// axis and the angle both negated, so the hint points both ways around the circle.
        /// </summary>
        protected virtual void RotationGrabHandle_OnDrawToolTip( object sender, AngularModifierToolTipEventsArgs args )
        {
            double RoatationAngle = mDraggedRotationValue;
            // For the tail handle type the hint starts past the extra tail arc rather than at the
            // dragged angle.
            if (((AngularModifier)Modifier).GrabHandleType == GrabHandleType.kTail)
                RoatationAngle = mDraggedRotationValue + mTailAngle;

            CreateRotationalToolTip( args, mReferenceStartPosition, mOrigin, 
                mAxisOrientation, mRadiusOfRotation, RoatationAngle );

            CreateRotationalToolTip( args, mReferenceStartPosition, mOrigin, 
                -mAxisOrientation, mRadiusOfRotation, -RoatationAngle );
        }


        /// <summary>
        /// Same setup as the other constructor except that the limits keep their field defaults of
        /// -2π and 2π.
        /// </summary>
        public RotationalGrabHandle( FreewayModelInferenceModifier modifier, Point3d axisOrigin,
                                    Vector3d axisOrientation, double radiusOfRotation,
                                    double offsetFromAxisOrigin)
            : base( modifier )
        {
            mAxisOrigin = axisOrigin;
            mAxisOrientation = axisOrientation;
            mRadiusOfRotation = radiusOfRotation;
            mOffetFromAxisOrigin = offsetFromAxisOrigin;

            mOrigin = mAxisOrigin + (mOffetFromAxisOrigin * mAxisOrientation);

            mAxisOrientation.normalize();
            Plane normPlane = new Plane( mOrigin, mAxisOrientation );
            Vector3d U = new Vector3d( normPlane.directionU );
            U.normalize();
            if (!mUserSpecifiedStart)
            {
                mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
            }

            mCurrentPosition = mReferenceStartPosition;
            UniqueIdentifier = ModifierIdentification.RotationalGrabHandleId;
        }

        public double DraggedRotationValue
        {
            get
            {
                // The getter clamps the stored field in place, so a value left outside the limits
                // by a later limit change is corrected on the next read.
                AdjustRotationAngleWithinLimits( ref mDraggedRotationValue );
                return mDraggedRotationValue;
            }
            set
            {
                // The setter is the path for typed values: it clamps, picks the sign mode from the
                // clamped sign, records the arc length and moves the current point onto the
                // circle.
                double PrevDraggedRotationValue = mDraggedRotationValue;
                double curValue = value;
                AdjustRotationAngleWithinLimits( ref curValue );
                if (curValue < 0.0)
                {
                    mWorkingWithPositiveValues = false;
                }
                else
                {
                    mWorkingWithPositiveValues = true;
                }
                if (Math.Abs( curValue ) > Tol.defaultTol.equalAngle)
                    mIsFirstDragOrEditHappened = true;
                mDraggedRotationValue = curValue;

                // Signed here, so a negative angle gives a negative arc length; the drag and snap
                // paths store the absolute value instead.
                mArcLength = (mDraggedRotationValue * mRadiusOfRotation);

                Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
                vectRefPos.normalize();

                // The current point is the unit reference direction rotated about the axis, scaled
                // back to the radius; for example angle π/2 with radius 20 puts it 20 units from
                // mOrigin, a quarter turn from the start.
                Vector3d vectOfRotation = vectRefPos.rotateBy( mDraggedRotationValue, mAxisOrientation );
                vectOfRotation.normalize();

                mCurrentPosition = mOrigin + (mRadiusOfRotation * vectOfRotation);

                mbArrowFlipped = false;

                if (PrevDraggedRotationValue < Tol.defaultTol.equalPoint && mDraggedRotationValue > Tol.defaultTol.equalPoint && 
                    PrevDraggedRotationValue > Tol.defaultTol.equalPoint && mDraggedRotationValue < Tol.defaultTol.equalPoint)
                {
                    mbArrowFlipped = true;
                }
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        public Point3d axisOrigin
        {
            get
            {
                return mAxisOrigin;
            }
            // Moving the axis origin shifts the centre, reference start and current point together
            // while keeping the dragged angle.
            set
            {
                mAxisOrigin = value;
                mOrigin = mAxisOrigin + (mOffetFromAxisOrigin * mAxisOrientation);
                Plane normPlane = new Plane( mOrigin, mAxisOrientation );
                Vector3d U = new Vector3d( normPlane.directionU );
                U.normalize();
                if (!mUserSpecifiedStart)
                {
                    mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
                }
                Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
                vectRefPos.normalize();

                Vector3d vectOfRotation = vectRefPos.rotateBy( mDraggedRotationValue, mAxisOrientation );
                vectOfRotation.normalize();

                mCurrentPosition = mOrigin + (mRadiusOfRotation * vectOfRotation);
            }
        }

        public Vector3d axisOrientation
        {
            get
            {
                return mAxisOrientation;
            }
            // Only the axis and, when not user-specified, the reference start are refreshed;
            // mOrigin and mCurrentPosition keep their values until another setter or an update
            // recomputes them.
            set
            {
                mAxisOrientation = value;
                mAxisOrientation.normalize();
                Plane normPlane = new Plane( mOrigin, mAxisOrientation );
                Vector3d U = new Vector3d( normPlane.directionU );
                U.normalize();
                if (!mUserSpecifiedStart)
                {
                    mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
                }
            }
        }

        bool mbGrabPointChanged = false;
        public Point3d grabPoint
        {
            get
            {
                return mReferenceStartPosition;
            }
            // A move larger than point tolerance makes the next UpdateGraphicalRepresentation
            // rebuild every node, because the ring and cone geometry are built relative to this
            // point.
            set
            {
                if (mReferenceStartPosition.distanceTo( value ) > Tol.defaultTol.equalPoint)
                {
                    mbGrabPointChanged = true;
                }
                mReferenceStartPosition = value;
                // From now on the reference start is fixed by the caller and the geometry setters
                // stop replacing it.
                mUserSpecifiedStart = true;
                Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
                vectRefPos = vectRefPos.normal();
                // The current point keeps the existing angle but is measured from the new start
                // direction.
                mCurrentPosition = mOrigin + (mRadiusOfRotation * vectRefPos.rotateBy( mDraggedRotationValue,
                    mAxisOrientation ).normal());
            }
        }

        public double radius
        {
            get
            {
                return mRadiusOfRotation;
            }
            // The reference start is moved to the new radius only when not user-specified;
            // mCurrentPosition is left until the next drag or angle assignment.
            set
            {
                mRadiusOfRotation = value;
                Plane normPlane = new Plane( mOrigin, mAxisOrientation );
                Vector3d U = new Vector3d( normPlane.directionU );
                U.normalize();
                if (!mUserSpecifiedStart)
                {
                    mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
                }
            }
        }

        public double offsetValue
        {
            get
            {
                return mOffetFromAxisOrigin;
            }
            // Changing the offset moves the centre along the axis; the reference start follows
            // only when it was not set by the caller.
            set
            {
                mOffetFromAxisOrigin = value;
                mOrigin = mAxisOrigin + (mOffetFromAxisOrigin * mAxisOrientation);
                Plane normPlane = new Plane( mOrigin, mAxisOrientation );
                Vector3d U = new Vector3d( normPlane.directionU );
                U.normalize();
                if (!mUserSpecifiedStart)
                {
                    mReferenceStartPosition = mOrigin + (U * mRadiusOfRotation);
                }
            }
        }

        public double lowerRotationValue
        {
            get
            {
                return mLowerRotationLimit;
            }
            set
            {
                mLowerRotationLimit = value;
            }
        }

        public double upperRotationValue
        {
            get
            {
                return mUpperRotationLimit;
            }
            set
            {
                mUpperRotationLimit = value;
            }
        }

        /// <summary>
        /// Screen-space zero direction for open-space dragging: the negative X axis, reversed when
        /// the view ray at the drag centre points against the rotation axis; a ray exactly
        /// perpendicular to the axis counts as pointing along it.
        /// </summary>
        Vector2d OpenSpaceReferenceVector
        {
            get
            {
                ModelDocument activeModelDoc = Modifier.Application.ActiveDocument as ModelDocument;
                Ray3d rayDrag = activeModelDoc.DefaultModelWindow.GetRayFromDevice( mOpenSpaceDragCenter, 0 );
                double lineOriginAxisDirDotProduct =
                    (rayDrag.direction.dotProduct( mAxisOrientation ) >= 0.0 ? 1 : -1);
                return -Vector2d.kAxisX * lineOriginAxisDirDotProduct;
            }
        }

        #region RevolveCommand specific

        /// <summary>
        /// Revolve-specific queries on the termination mode; To lets the user pick a target, All
        /// means a full revolution, and Distance means an angle value.
        /// </summary>
        internal bool IsToTermination
        {
            get
            {
                return mTerminationType == TerminationType.To;
            }
        }

        internal bool IsFull
        {
            get
            {
                return mTerminationType == TerminationType.All;
            }
        }

        internal bool IsAngle
        {
            get
            {
                return mTerminationType == TerminationType.Distance;
            }
        }

        internal TerminationType TerminationType { set { mTerminationType = value; } }
        #endregion //RevolveCommand specific

        internal SnappedSelection.eEntityType SnapEntityType { set { mSnapEntityType = value; } }

        /// <summary>
        /// Either rebuilds all nodes after a grab point change or updates the registered nodes in
        /// place, keyed by the names used when they were created.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            if (mbGrabPointChanged)
            {
                ClearNodesForThisComponent();
                CreateComponentGraphicalRepresentation((Group)FwModifier.GraphicsCache);
                mbGrabPointChanged = false;
                return;
            }

            // The To and All cone instances stay in the scene and are only shown or hidden to
            // follow the termination mode.
            Node toNode = GetNodeForUpdate( this.UniqueIdentifier + "_To" );
            if (toNode != null)
            {
                toNode.Attributes.SetVisibility(
                    mTerminationType == TerminationType.To, 
                    ClientId.kDefault);
            }

            Node fullNode = GetNodeForUpdate( this.UniqueIdentifier + "_All" );
            if (fullNode != null)
            {
                fullNode.Attributes.SetVisibility(
                    mTerminationType == TerminationType.All, 
                    ClientId.kDefault);
            }

            Node node = GetNodeForUpdate("GrabHandleRing");
            Group arrowGroup = GetNodeForUpdate("RotArrowGroup") as Group;
            // The drag ring's arc end depends on the angle, so it is replaced rather than
            // transformed; this needs both the ring and its parent group to exist.
            if ((node != null) && (arrowGroup != null))
            {
                RemoveNode("GrabHandleRing", arrowGroup);
                CreateGrabHandleDragRing(arrowGroup);
            }

            Node coneGroup = GetNodeForUpdate("ConeGroup");
            if (coneGroup != null)
            {
                // A flipped arrow is rebuilt from scratch; otherwise the existing cone is moved to
                // the new angle and recoloured.
                if (mbArrowFlipped)
                {
                    RemoveNode("ConeGroup", arrowGroup);
                    CreateGrabHandleDragCone(arrowGroup );
                }
                else
                {
                    ApplyTranformToConeGroup(coneGroup);
                    UpdateColor(coneGroup);
                }
            }

            UpdateStaticYellowRing();
            UpdateOpenSpaceGraphics();
        }

        /// <summary>
        /// Shows the yellow remainder ring only while the handle is highlighted or being dragged,
        /// and keeps it centred on mOrigin.
        /// </summary>
        protected void UpdateStaticYellowRing()
        {
            Node mStaticRing = GetNodeForUpdate( "StaticRing" );
            if (mStaticRing != null)
            {
                // Set the visible attribute based on whether or not the modifier is being dragged or hovered.
                PathedObject path = new PathedObject(this);
                bool show = Modifier.Document.HighlightSet.Contains(path) ||
                    ((FreewayModifier)Modifier).Dragging;
                mStaticRing.Attributes.SetVisibility(
                    show,
                    ClientId.kDrafting);
                ApplyTransformToRing( mStaticRing );
            }
        }

        /// <summary>
        /// The temporary open-space node is rebuilt on each update while an open-space drag is
        /// running, so its disc follows the angle, and is hidden and removed otherwise.
        /// </summary>
        protected void UpdateOpenSpaceGraphics()
        {
            Group graphicsNode = GetNodeForUpdate("rotArrowTemp") as Group;
            Group topNode = FwModifier.GraphicsCache as Group;

            if (graphicsNode != null)
            {
                if (mbCreateOpenSpaceGraphics && DragBegun)
                {
                    if (graphicsNode != null && topNode != null)
                    {
                        RemoveNode("rotArrowTemp");
                        AddOpenSpaceGraphicsNode(topNode);
                    }
                }
                else
                {
                    graphicsNode.Attributes.SetVisibility( false, ClientId.kDrafting );
                    RemoveNode("rotArrowTemp");
                }
            }
            else if (mbCreateOpenSpaceGraphics && DragBegun)
            {
                AddOpenSpaceGraphicsNode(topNode);
            }
        }

        /// <summary>
        /// Builds the handle's visible nodes under one transient group and registers that group as
        /// "RotArrowGroup", which UpdateGraphicalRepresentation needs in order to rebuild the ring
        /// and cone.
        /// </summary>
        protected override void CreateGraphicalRepresentation( Group topNode )
        {
            if (!mVisible)
                return;

            Group rotArrow = new Group( topNode._StorageProvider );

            rotArrow.UserData = this;
            CreateGrabHandleDragRing( rotArrow );
            CreateGrabHandleDragCone( rotArrow );

            AddStaticYellowRing( rotArrow );

            rotArrow.Attributes.SetLongevity( LongevityAttribute.Durations.kTransient, ClientId.kDrafting );
            topNode.AddNode( rotArrow );

            AddNodeForUpdate( "RotArrowGroup", rotArrow );
        }

        /// <summary>
        /// The yellow ring covers the part of the circle from the dragged angle to 2π, so with the
        /// red drag ring it makes the full circle; for example at π/2 it runs from π/2 to 2π.
        /// </summary>
        protected void AddStaticYellowRing( Group group )
        {
            Vector3d v3dRefPos = mReferenceStartPosition - mOrigin;
            v3dRefPos.normalize();
            // The ring geometry is built around the local origin and then translated to mOrigin by
            // ApplyTransformToRing.
            Instance StaticYellowRing = CreateRingInstance( group, Color.Yellow, mRadiusOfRotation, 
                mAxisOrientation, v3dRefPos, 0, mDraggedRotationValue, 2 * Math.PI, false, true, 1.0f );
            ApplyTransformToRing( StaticYellowRing );
            PathedObject path = new PathedObject(this);
            bool show = Modifier.Document.HighlightSet.Contains(path) ||
                ((FreewayModifier)Modifier).Dragging;
            StaticYellowRing.Attributes.SetVisibility(
                show,
                ClientId.kDrafting);
            group.AddNode(StaticYellowRing);
            AddNodeForUpdate("StaticRing", StaticYellowRing);
        }

        /// <summary>
        /// Draws the 60-pixel virtual ring and a disc filled up to the dragged angle, anchored at
        /// the world point under the open-space drag centre.
        /// </summary>
        protected void AddOpenSpaceGraphicsNode(Group topNode)
        {
            Group rotArrow = new Group(topNode._StorageProvider);

            rotArrow.UserData = this;

            ModelDocument activeModelDoc = Modifier.Application.ActiveDocument as ModelDocument;

            Ray3d rayDrag = activeModelDoc.DefaultModelWindow.GetRayFromDevice( mOpenSpaceDragCenter, 0);
            // Matches the sign rule in UpdateDragData, so the disc fills in the same sense as the
            // angle that is computed from the cursor.
            double lineOriginAxisDirDotProduct = 
                (rayDrag.direction.dotProduct(mAxisOrientation) > 0.0 ? 1 : -1);

            // Device point 60 pixels... the point one unit away along the reference vector, turned
            // into a world direction to give the disc's zero angle.
            Point2d outPointY = mOpenSpaceDragCenter + OpenSpaceReferenceVector;

            Point3d origin = activeModelDoc.DefaultModelWindow.DeviceToWorld(mOpenSpaceDragCenter);
            Point3d outPointYW = activeModelDoc.DefaultModelWindow.DeviceToWorld(outPointY);

            Matrix3d t = Matrix3d.Identity;
            // Only a translation is applied; the pixel scaling attribute added below keeps the
            // 60-unit radius at a fixed size on screen.
            t.setTranslation(origin);
            rotArrow.Attributes.SetTransform( t, ClientId.kDrafting );

            // Disc normal is the view direction, flipped to agree with the axis sign, so the disc
            // faces the viewer.
            Vector3d refVec = rayDrag.direction.normal() * lineOriginAxisDirDotProduct;
            
            rotArrow.AddNode( CreateRing( rotArrow, Color.Gray, 60.0, refVec,
                (outPointYW - origin).normal(), 0.0, 0, 2 * Math.PI, true) );

            // Use the inferred color for the dragged disc when inferences are present.
            if( ModelInferenceEvaluator != null && ModelInferenceEvaluator.Inferences != null && ModelInferenceEvaluator.Inferences.Count > 0 )
            {
                rotArrow.AddNode( CreateDraggedDisc( rotArrow, mInfererredColor, 60.0, refVec,
                    (outPointYW - origin).normal(), 0.0, 0.0, mDraggedRotationValue, false) );            
            }
            else
            {
                rotArrow.AddNode( CreateDraggedDisc( rotArrow, mDisplayColor, 60.0, refVec,
                    (outPointYW - origin).normal(), 0.0, 0.0, mDraggedRotationValue, true) );
            }
                        
            PixelScalingAttribute px = new PixelScalingAttribute(1.0f);
            rotArrow.Attributes.Add(px);

            topNode.AddNode( rotArrow );

            AddNodeForUpdate("rotArrowTemp", rotArrow);
        }

        /// <summary>
        /// Builds a flat sector of radius atrad from startang to endang with 160 segments, drawn
        /// without clipping on the top depth layer and not pickable; transperent gives half
        /// opacity.
        /// </summary>
        private Instance CreateDraggedDisc( Group rotArrow, Color color, double atrad, 
            Vector3d normalvect, Vector3d refVect, double offset, double startang, double endang,
            bool transperent )
        {
            StdMaterial stdMat1 = new StdMaterial(rotArrow._StorageProvider);
            AppearanceAttribute appChordal = new AppearanceAttribute(stdMat1);

            Geometry disc = Geometry.CreateDisc( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0 ) + normalvect.normal() * offset, normalvect, refVect, atrad, 160, startang, endang );
            Instance discInst = new Instance( disc );
            discInst.UserData = this;
            // Set some attributes.
            discInst.Attributes.SetClipability(false, ClientId.kDrafting );
            discInst.Attributes.SetDepthLayer(255, ClientId.kDrafting );
            discInst.Attributes.SetSelectability(false, ClientId.kDrafting );

            // Set the diffuse and ambient colors.
            if (transperent)
                stdMat1.Opacity = 0.5f;
            stdMat1.AmbientColor = color;
            stdMat1.DiffuseColor = color;

            // Add it to instance.
            discInst.Attributes.Add( appChordal );

            return discInst;
        }

        /// <summary>
        /// Builds a dashed arc of 100 segments with a screen-space line weight; the highlight
        /// shader is added only when the handle is currently highlighted and addShader is set.
        /// </summary>
        protected Instance CreateRingInstance( Group rotArrow, Color color, double atrad,
            Vector3d normalvect, Vector3d refVect,
            double offset, double startang, double endang,
            bool addShader, bool selectability, float weight )
        {
            LineAppearanceAttribute lineApp =
                        new LineAppearanceAttribute( new LineAppearance( rotArrow._StorageProvider ) 
                            { Color = color,
                                Style = LineAppearance.LineStyle.kDashed, Space = LineAppearance.WeightSpace.kScreen, Weight = weight });
            lineApp.ClientId = ClientId.kModelingPrimitiveControl;

            ShaderAttribute shaderAtt = new ShaderAttribute( Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory.kUniqueIdentifier );
            shaderAtt.ClientId = ClientId.kModelingPrimitiveControl;
            Geometry circle = Geometry.CreateCircle( rotArrow._StorageProvider,
                new Point3d( 0, 0, 0 ) + normalvect.normal() * offset, normalvect, refVect, atrad, 100, startang, endang );
            // Raised pick priority lets the handle be picked ahead of model geometry lying in the
            // same place.
            circle.PickPriority = 10;
            Instance ringInstance = new Instance( circle );

            ringInstance.UserData = this;
            ringInstance.Attributes.SetClipability(false, ClientId.kDrafting );
            ringInstance.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            ringInstance.Attributes.SetSelectability( selectability, ClientId.kDrafting );
            if (Modifier.Document.HighlightSet.Contains( new PathedObject( this ) ))
            {
                if (addShader)
                {
                    ringInstance.Attributes.Add( shaderAtt );
                }
            }
            ringInstance.Attributes.Add( lineApp );
            return ringInstance;
        }

        /// <summary>
        /// Draws the short tail arc from the dragged angle onward in red, or in the selection
        /// colour while the enabled handle is highlighted or active.
        /// </summary>
        private void CreateDraggedConeTail( Group rotArrow )
        {
            Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
            vectRefPos.normalize();

            Color color = Color.Red;
            if (Modifier.Enabled)
            {
                PathedObject path = new PathedObject(this);
                if (Modifier.Document.HighlightSet.Contains(path) || Active)
                    color = mSelectionColor;
            }

            Instance StaticYellowRing = CreateRingInstance( rotArrow, color, mRadiusOfRotation,
                mAxisOrientation, vectRefPos, 0, mDraggedRotationValue, mDraggedRotationValue + mTailAngle, false,
                true, 2.5f );

            Matrix3d toOriginTransform = new Matrix3d( true );
            toOriginTransform.setTranslation( mOrigin );
            TransformAttribute toOriginAttribute = new TransformAttribute( toOriginTransform );
            StaticYellowRing.Attributes.Add( toOriginAttribute );
            rotArrow.AddNode( StaticYellowRing );
        }

        /// <summary>
        /// Builds the arrow head around the local origin pointing along the tangent at the start
        /// point (the reference direction turned a quarter turn about the axis), then moves it to
        /// the dragged angle.
        /// </summary>
        private void CreateGrabHandleDragCone( Group rotArrow )
        {            
            Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
            vectRefPos.normalize();
            Group coneGroup = new Group(rotArrow._StorageProvider);

            Vector3d vectorOfRotation = vectRefPos.rotateBy( Math.PI / 2, mAxisOrientation );
            Geometry cone1A = Geometry.CreateCylinder( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0 ), vectorOfRotation, 12, 12, 4);
            cone1A.PickPriority = 10;
            Instance coneInstance1A = new Instance( cone1A );
            coneInstance1A.UserData = this;
            // The "_To" and "_All" instances are registered under keys built from the identifier,
            // so UpdateGraphicalRepresentation can toggle them when the termination mode changes.
            coneInstance1A.Attributes.SetVisibility(mTerminationType == TerminationType.To, ClientId.kDefault);
            coneGroup.AddNode(coneInstance1A);
            AddNodeForUpdate(this.UniqueIdentifier + "_To", coneInstance1A);

            Geometry cone1 = Geometry.CreateCylinder( rotArrow._StorageProvider,
                new Point3d( 0, 0, 0 ), vectorOfRotation, 0, 8, 18);
            Instance coneInstance1 = new Instance( cone1 );
            coneInstance1.UserData = this;
            coneGroup.AddNode( coneInstance1 );

            // The second cone sits two thirds of the cone length (18 × 2 / 3 = 12 units) further
            // along the tangent, giving a double arrow for the All mode.
            Point3d outCircle2 = new Point3d( 0, 0, 0 ) + vectorOfRotation * 18 * 2 / 3;
            Geometry cone2 = Geometry.CreateCylinder( rotArrow._StorageProvider,
                outCircle2, vectorOfRotation, 0, 8, 18);
            cone2.PickPriority = 10;
            Instance coneInstance2 = new Instance( cone2 );
            coneInstance2.UserData = this;
            coneInstance2.Attributes.SetVisibility(mTerminationType == TerminationType.All, ClientId.kDefault);
            coneGroup.AddNode( coneInstance2 );
            AddNodeForUpdate(this.UniqueIdentifier + "_All", coneInstance2);

            Geometry cone3 = Geometry.CreateDisc( rotArrow._StorageProvider,
                new Point3d( 0, 0, 0 ), vectorOfRotation, 8);
            Instance coneInstance3 = new Instance( cone3 );
            coneInstance3.UserData = this;
            coneGroup.AddNode( coneInstance3 );

            rotArrow.AddNode( coneGroup );
            AddNodeForUpdate("ConeGroup", coneGroup);
            // The transform and colour are set after the group is filled so they apply to all its
            // children.
            ApplyTranformToConeGroup(coneGroup);
            UpdateColor(coneGroup);

            coneGroup.Attributes.SetClipability(false, ClientId.kDrafting );
            coneGroup.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            coneGroup.Attributes.SetSelectability(true, ClientId.kDrafting );

            PixelScalingAttribute px = new PixelScalingAttribute(1.0f );
            coneGroup.Attributes.Add(px);
        }

        /// <summary>
        /// Same as CreateRingInstance but with a fixed weight of 1 and never selectable; used for
        /// the open-space ring.
        /// </summary>
        private Instance CreateRing( Group rotArrow, Color color, double atrad, 
            Vector3d normalvect, Vector3d refVect, 
            double offset, double startang, double endang, 
            bool addShader )
        {
            LineAppearanceAttribute lineApp =
                        new LineAppearanceAttribute( new LineAppearance( rotArrow._StorageProvider ) 
                            { Color = color,
                                Style = LineAppearance.LineStyle.kDashed, Space = LineAppearance.WeightSpace.kScreen, Weight = 1.0f });
            lineApp.ClientId = ClientId.kModelingPrimitiveControl;

            ShaderAttribute shaderAtt = new ShaderAttribute( Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory.kUniqueIdentifier );
            shaderAtt.ClientId = ClientId.kModelingPrimitiveControl;
            Geometry circle = Geometry.CreateCircle( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0 ) + normalvect.normal() * offset, normalvect, refVect, atrad, 100, startang, endang );
            circle.PickPriority = 10;
            Instance ringInstance = new Instance( circle );

            ringInstance.UserData = this;
            ringInstance.Attributes.SetClipability(false, ClientId.kDrafting );
            ringInstance.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            ringInstance.Attributes.SetSelectability(false, ClientId.kDrafting );
            if (Modifier.Document.HighlightSet.Contains( new PathedObject( this ) ))
            {
                if (addShader)
                {
                    ringInstance.Attributes.Add( shaderAtt );
                }
            }
            ringInstance.Attributes.Add( lineApp );
            return ringInstance;
        }

        /// <summary>
        /// Red arc from zero to the dragged angle, which shows how far the handle has been turned;
        /// it is registered as "GrabHandleRing" so updates can replace it.
        /// </summary>
        private void CreateGrabHandleDragRing( Group rotArrow )
        {
            Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
            vectRefPos.normalize();            
            Instance StaticYellowRing = CreateRingInstance( rotArrow, Color.Red, mRadiusOfRotation,
                mAxisOrientation, vectRefPos, 0, 0.0, mDraggedRotationValue, false, true, 2.5f );
            ApplyTransformToRing( StaticYellowRing );
            AddNodeForUpdate("GrabHandleRing", StaticYellowRing);
            rotArrow.AddNode( StaticYellowRing );            
        }

        /// <summary>
        /// Draws a yellow arrow along the rotation axis at mOrigin: a shaft of radius 4 and length
        /// 32, a cone of base radius 8 and length 16 at its tip, and caps on both.
        /// </summary>
        private void CreateRevolutionAxisArrow( Group topNode )
        {
            Group rotArrow = new Group(topNode._StorageProvider);

            double aheight = 32.0;
            double aradius = 4.0;

            Geometry cyl = Geometry.CreateCylinder( rotArrow._StorageProvider,
                new Point3d( 0, 0, 0 ), mAxisOrientation, aradius, aradius, aheight );
            Instance cylInstance = new Instance( cyl );

            cylInstance.UserData = this;

            Geometry disc = Geometry.CreateDisc( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0 ), mAxisOrientation, aradius );
            Instance discInstance = new Instance( disc );

            discInstance.UserData = this;

            Geometry cone = Geometry.CreateCylinder( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0 ) + mAxisOrientation * aheight, mAxisOrientation, 0, 8.0, 16.0 );
            Instance coneInstance = new Instance( cone );
            coneInstance.UserData = this;

            Geometry coneDisc = Geometry.CreateDisc( rotArrow._StorageProvider, 
                new Point3d( 0, 0, 0) + mAxisOrientation * aheight, mAxisOrientation, 8.0 );
            Instance coneDiscInstance = new Instance( coneDisc );
            coneDiscInstance.UserData = this;

            rotArrow.AddNode( cylInstance );
            rotArrow.AddNode( coneInstance );
            rotArrow.AddNode( coneDiscInstance );
            rotArrow.AddNode( discInstance );

            Matrix3d toOriginTransform = new Matrix3d( true );
            toOriginTransform.setTranslation( mOrigin );
            TransformAttribute toOriginAttribute = new TransformAttribute( toOriginTransform );
            rotArrow.Attributes.Add( toOriginAttribute );

            rotArrow.Attributes.SetClipability(false, ClientId.kDrafting );
            rotArrow.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            rotArrow.Attributes.SetSelectability(false, ClientId.kDrafting );

            PixelScalingAttribute px = new PixelScalingAttribute(1.0f );
            rotArrow.Attributes.Add(px);

            StdMaterial mat = new StdMaterial(rotArrow._StorageProvider);
            AppearanceAttribute appMat = new AppearanceAttribute(mat );
            mat.AmbientColor = Color.Yellow;
            mat.DiffuseColor = Color.Yellow;
            rotArrow.Attributes.Add( appMat );

            topNode.AddNode( rotArrow );
        }

        /// <summary>
        /// Puts a small sphere on the circle at atAngle by translating it to the reference start
        /// and then rotating it about the axis; it is indigo when atAngle matches the dragged angle
        /// within tolerance and green otherwise.
        /// </summary>
        private void CreateSphere(Group topNode, double atAngle)
        {
            Group arrow = new Group(topNode._StorageProvider);
            Geometry gmtrySphere = Geometry.CreateSphere( arrow._StorageProvider,
                new Point3d( 0, 0, 0 ), 5 );
            Instance sphereInstance = new Instance( gmtrySphere );
            sphereInstance.UserData = this;

            Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
            vectRefPos.normalize();

            Point3d newOrigin = mOrigin;
            newOrigin = newOrigin + vectRefPos * mRadiusOfRotation;

            Matrix3d SpherestartTransform = new Matrix3d( true );
            SpherestartTransform.makeIdentity();
            SpherestartTransform.setTranslation( newOrigin );

            Matrix3d rotationTransform = new Matrix3d( true );
            rotationTransform.setRotation( mOrigin, mAxisOrientation, -atAngle );

            Matrix3d finalTransform = new Matrix3d( true );
            finalTransform = rotationTransform * SpherestartTransform;
            TransformAttribute Spheretransform = new TransformAttribute( finalTransform );
            sphereInstance.Attributes.Add( Spheretransform );
            
            sphereInstance.Attributes.SetClipability(false, ClientId.kDrafting );
            sphereInstance.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            sphereInstance.Attributes.SetSelectability(true, ClientId.kDrafting );

            PixelScalingAttribute px = new PixelScalingAttribute(1.0f );
            sphereInstance.Attributes.Add(px);

            Color color = Color.Green;

            if (Math.Abs( atAngle - mDraggedRotationValue ) < Tol.defaultTol.equalAngle)
                color = Color.Indigo;

            StdMaterial mat = new StdMaterial(arrow._StorageProvider);
            AppearanceAttribute appMat = new AppearanceAttribute(mat );
            mat.AmbientColor = color;
            mat.DiffuseColor = color;
            arrow.Attributes.Add( appMat );

            arrow.AddNode( sphereInstance );
            topNode.AddNode( arrow );
        }

        /// <summary>
        /// The cone is placed at the reference start and then rotated about the axis through
        /// mOrigin; the matrix product applies the translation first.
        /// </summary>
        private void ApplyTranformToConeGroup(Node coneInstance)
        {
            Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
            vectRefPos.normalize();

            Point3d conestartPosition = 
                mOrigin + vectRefPos * mRadiusOfRotation;

            Matrix3d conestartTransform = new Matrix3d(true);
            conestartTransform.makeIdentity();
            conestartTransform.setTranslation(conestartPosition);

            Matrix3d rotationTransformCone = new Matrix3d(true );
            rotationTransformCone.setRotation(mOrigin, mAxisOrientation, -mDraggedRotationValue);

            Matrix3d finalTransformCone = new Matrix3d(true);
            finalTransformCone = rotationTransformCone * conestartTransform;

            coneInstance.Attributes.SetTransform( finalTransformCone, ClientId.kDrafting );
        }

        /// <summary>
        /// Only a translation is needed because the ring geometry already contains its start and
        /// end angles.
        /// </summary>
        protected void ApplyTransformToRing( Node ring )
        {
            Matrix3d t = new Matrix3d(true);
            t.setTranslation(mOrigin);
            ring.Attributes.SetTransform( t, ClientId.kDrafting );
        }

        #region OverridenMethods

        /// <summary>
        /// A new drag always switches to angle termination and resets the lower limit to -2π before
        /// any angle is computed.
        /// </summary>
        public override void OnDragBegin( DragEventContext context )
        {
            mTerminationType = TerminationType.Distance;
            mLowerRotationLimit = -(2 * Math.PI);

            Point2d inPointX = new Point2d( context.MouseEventContext.MouseEventArgs.Location );
            Ray3d rayDrag = FwModifier.ModelDocument.DefaultModelWindow.GetRayFromDevice( new Point2d( context.MouseEventContext.MouseEventArgs.Location ), 0 );

            if (FwModifier.DragOnOpenSpaceEnabled && Active)
            {
                double lineOriginAxisDirDotProduct =
                    (rayDrag.direction.dotProduct(mAxisOrientation) > 0.0 ? 1 : -1);

                // The virtual centre is put 60 pixels behind the cursor along the current angle,
                // so the drag resumes from the present value; for example at angle 0 with the
                // cursor at (300,200) and the ray along the axis, the centre lands at (360,200).
                Vector2d referenceVectX = OpenSpaceReferenceVector.rotateBy(lineOriginAxisDirDotProduct * mDraggedRotationValue);
                mOpenSpaceDragCenter = inPointX - (referenceVectX * 60);
                mbCreateOpenSpaceGraphics = true;
            }
            else
            {
                mbCreateOpenSpaceGraphics = false;
            }

            base.OnDragBegin(context);
        }

        public override void OnDragMove(DragEventContext context)
        {
            UpdateDragData( context );

            base.OnDragMove( context );
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            // Cleared before the final update so UpdateOpenSpaceGraphics hides and removes the
            // temporary open-space node.
            mbCreateOpenSpaceGraphics = false;

            UpdateDragData( context );

            base.OnDragEnd( context );

            base.UpdateGraphics();
        }

        internal override void OnDragAbort()
        {
        }
      
        /// <summary>
        /// Sets up inference snapping on a plane through mOrigin, spanned by the grab direction and
        /// the axis crossed with it, with mOrigin as the reference point that angles are measured
        /// from.
        /// </summary>
        public override void OnPreBeginInferenceEvaluation()
        {
            ModelInferenceEvaluator.SnappingEnabled = true;
            ModelInferenceEvaluator.ConstrainedWorldPlane = new Plane(mOrigin,
                                            (grabPoint - mOrigin).normal(), mAxisOrientation.crossProduct((grabPoint -mOrigin).normal()).normal());
            ModelInferenceEvaluator.SnappingReference = mOrigin;

            base.OnPreBeginInferenceEvaluation();
        }

        internal override Point3d PositionToInfer
        {
            get
            {
                return mCurrentPosition;
            }
        }

        /// <summary>
        /// Returns the ceiling of the angle in quarter turns; for example 0 gives 0, 0.1 gives 1, π
        /// gives 2 and 3.5 gives 3.
        /// </summary>
        private int Quadrant( double angle )
        {
            double quadrant = angle / (Math.PI / 2.0);
            return (int)Math.Ceiling(quadrant);
        }
        
        /// <summary>
        /// Turns a satisfied inference result into an angle, using the previous quadrant to tell
        /// whether a zero result means a full turn.
        /// </summary>
        protected override void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated( InferenceEvaluatorEventContext context )
        {
            InferenceEvaluatorSolverEventContext eventContext = context as InferenceEvaluatorSolverEventContext;
            if (eventContext.InferenceSolverContext.Satisfied)
            {
                if (Math.Abs(mRadiusOfRotation) < Tol.defaultTol.equalPoint)
                    return;

                // Taken before the angle is overwritten so that it describes the previous value.
                int quad = Quadrant(Math.Abs(mDraggedRotationValue));

                Vector3d unitVect = ModelInferenceEvaluator.ConstrainedWorldPlane.directionU;
                unitVect.normalize();
                Vector3d vectorToRefPoint = eventContext.InferenceSolverContext.WorldPosition - ModelInferenceEvaluator.SnappingReference;

                // The angle is measured from the plane's U direction to the snapped point about
                // the plane normal.
                mDraggedRotationValue = Vector3d.getAngleBetweenVectors( vectorToRefPoint, unitVect, ModelInferenceEvaluator.ConstrainedWorldPlane.normal );
                
                AdjustRotationAngleValueForArcLength();
                
                if (mWorkingWithPositiveValues == false)
                {
                    if (Math.Abs(mDraggedRotationValue) > Tol.defaultTol.equalAngle)
                        mDraggedRotationValue = mDraggedRotationValue - (2 * Math.PI);
                    // Coming from past π (quadrant 3 or 4) a snap onto the start is read as a full
                    // turn; for example a previous 5.9 gives quadrant 4, so a new 0 becomes -2π or
                    // 2π according to the sign mode.
                    if (quad > 2 && Tol.defaultTol.isZero(mDraggedRotationValue))
                        mDraggedRotationValue = -(2 * Math.PI);
                }
                else
                {
                    if (quad > 2 && Tol.defaultTol.isZero(mDraggedRotationValue))
                        mDraggedRotationValue = (2 * Math.PI);
                }     
                AdjustRotationAngleWithinLimits( ref mDraggedRotationValue );

                mArcLength = (Math.Abs(mDraggedRotationValue) * mRadiusOfRotation);

                // Unlike the drag path, this places the point by rotating the plane's U direction
                // rather than the reference start direction.
                mCurrentPosition = mOrigin + mRadiusOfRotation * unitVect.rotateBy(mDraggedRotationValue, axisOrientation);

                // Marked handled so the solved position is not processed again further along.
                context.Handled = true;
            }
        }

        /// <summary>
        /// Enabling subscribes the tooltip handler and disabling removes it; the two must stay
        /// paired or the tooltips are drawn more than once.
        /// </summary>
        public override void OnModifierEnabled()
        {
            ((AngularModifier)FwModifier).OnDrawToolTip += RotationGrabHandle_OnDrawToolTip;
            base.OnModifierEnabled();
        }        

        public override void OnModifierDisabled()
        {
            ((AngularModifier)FwModifier).OnDrawToolTip -= RotationGrabHandle_OnDrawToolTip;
            base.OnModifierDisabled();
        } 
        #endregion

        internal override Point3d? HUDReferencePosition
        {
            get
            {
                return mCurrentPosition;
            }
        }

        /// <summary>
        /// Resolves 0 versus 2π by continuity with the previous arc length, so it must run before
        /// mArcLength is updated; with radius 10, a previous arc of about 62.83 and a new angle of
        /// 0 gives 2π.
        /// </summary>
        private void AdjustRotationAngleValueForArcLength()
        {
            if((Math.Abs(mArcLength - (2 * Math.PI * mRadiusOfRotation)) < Tol.defaultTol.equalPoint ) && ( Math.Abs(mDraggedRotationValue) < Tol.defaultTol.equalPoint ))
            {
                mDraggedRotationValue = (2 * Math.PI);
            }
            else if(( Math.Abs(mArcLength)< Tol.defaultTol.equalPoint ) && (Math.Abs(mDraggedRotationValue - (2 * Math.PI)) < Tol.defaultTol.equalPoint))
            {
                mDraggedRotationValue = 0;
            }
            
        }

        /// <summary>
        /// Clamps into the limits; the upper check runs second, so it wins if the lower limit is
        /// greater than the upper one; for example 7.0 becomes 2π with the default limits.
        /// </summary>
        private void AdjustRotationAngleWithinLimits( ref double angle)
        {
            if (angle<mLowerRotationLimit)
            {
                angle = mLowerRotationLimit;
            }
            if (angle>mUpperRotationLimit)
            {
                angle = mUpperRotationLimit;
            }
        }
       
        /// <summary>
        /// Computes the angle for one drag step, either from cursor screen angles in open space or
        /// from the cursor ray hitting the rotation plane, then folds it into the current sign
        /// mode.
        /// </summary>
        protected virtual void UpdateDragData( DragEventContext context )
        {
            if (context.MouseEventContext == null)
                return;

            if (Math.Abs(mRadiusOfRotation) < Tol.defaultTol.equalPoint)
                return;

            ModelDocument activeModelDoc = Modifier.Application.ActiveDocument as ModelDocument;
            ModelWindow activeModelWindow = activeModelDoc.DefaultModelWindow;

            Ray3d rayDrag = activeModelWindow.GetRayFromDevice( new Point2d( context.MouseEventContext.MouseEventArgs.Location ), 0.0 );
            double prevdraggedvalue = 0.0;
            // The previous value is mapped into [0, 2π] so that crossings can be compared; for
            // example -0.5 becomes 2π - 0.5, which is about 5.78.
            if (mWorkingWithPositiveValues)
            {
                prevdraggedvalue = mDraggedRotationValue;
            }
            else
            {
                prevdraggedvalue = 2 * Math.PI + mDraggedRotationValue;
            }

            if (FwModifier.DragOnOpenSpaceEnabled && Active)
            {
                Point2d inPointX = new Point2d(context.MouseEventContext.MouseEventArgs.Location);

                double lineOriginAxisDirDotProduct =
                    (rayDrag.direction.dotProduct(mAxisOrientation) > 0.0 ? 1 : -1);

                Vector2d xReferenceVector = inPointX - mOpenSpaceDragCenter;

                // When the view looks against the axis the screen angle is mirrored as 2π minus
                // the angle, so turning the cursor the same way on screen still follows the
                // rotation seen by the viewer.
                mDraggedRotationValue = (lineOriginAxisDirDotProduct == 1) ? OpenSpaceReferenceVector.angle(xReferenceVector) : 2 * Math.PI - OpenSpaceReferenceVector.angle(xReferenceVector);

                Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
                vectRefPos.normalize();
                mCurrentPosition = mOrigin + (mRadiusOfRotation * vectRefPos.rotateBy(mDraggedRotationValue, mAxisOrientation).normal());
            }
            else
            {
                Point3d draggedPoint = new Point3d();
                Plane normPlane = new Plane( mOrigin, mAxisOrientation );
                // If the ray misses the plane, for example when looking along it edge-on, the
                // angle and current point keep their previous values.
                if (rayDrag.intersectWith( normPlane, ref draggedPoint ))
                {                 
                    mCurrentPosition = draggedPoint;
                    Vector3d t1 = draggedPoint - mOrigin;
                    t1.normalize();
                    Vector3d t2 = mReferenceStartPosition - mOrigin;
                    t2.normalize();
                    mDraggedRotationValue = Vector3d.getAngleBetweenVectors( t1, t2, mAxisOrientation );
                }                
            }          

            if (mIsFirstDragOrEditHappened == false)
            {
                // The first move picks the sign by the shorter way around; a raw 5.5 counts as a
                // negative turn and becomes about -0.78 below.
                if (mDraggedRotationValue < Math.PI)
                    mWorkingWithPositiveValues = true;
                else
                    mWorkingWithPositiveValues = false;
                mIsFirstDragOrEditHappened = true;
            }

            AdjustRotationAngleValueForArcLength();

            // Passing the start point forward (from above 1.5π to below π) switches to positive
            // values.
            if (prevdraggedvalue <= 2 * Math.PI && prevdraggedvalue > 1.5 * Math.PI
                && mDraggedRotationValue > 0.0 && mDraggedRotationValue < Math.PI)
            {
                mWorkingWithPositiveValues = true;
            }

            // Passing the start point backward (from below π to above 1.5π) switches to negative
            // values; for example a previous 0.3 and a new 6.0 give about -0.28.
            if (mDraggedRotationValue < 2 * Math.PI && mDraggedRotationValue > 1.5 * Math.PI
                && prevdraggedvalue >= 0 && prevdraggedvalue < Math.PI)
            {
                mWorkingWithPositiveValues = false;
            }

            if (mWorkingWithPositiveValues == false && Math.Abs(mDraggedRotationValue) > Tol.defaultTol.equalAngle)
            {
                mDraggedRotationValue = mDraggedRotationValue - (2 * Math.PI);
            }

            // Stored as an absolute value so the next update's full-turn test works for negative
            // angles too.
            mArcLength = (Math.Abs(mDraggedRotationValue) * mRadiusOfRotation);

            AdjustRotationAngleWithinLimits( ref mDraggedRotationValue );
        }

        /// <summary>
        /// Sends the angle to the HUD as an angular dimension; the end point is rebuilt on the
        /// circle because mCurrentPosition may lie off it after a plane-hit drag.
        /// </summary>
        public virtual void UpdateDimension( Group topNode )
        {
            Vector3d curRefPos = mCurrentPosition - mOrigin;
            curRefPos.normalize();

            AngularDimensionData data = new AngularDimensionData( HUDModifier, mOrigin,
                    mReferenceStartPosition, mOrigin + (curRefPos * mRadiusOfRotation), mAxisOrientation,
                    mLowerRotationLimit, mUpperRotationLimit, mDisplayAngDimCircleAtHalfRadius, 
                    mArcLength, mWorkingWithPositiveValues );

            data.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_TERMINATION_TO);
            data.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_REVOLVE_ANGLE);
            data.mSupportedUserGlyphFlyoutStrings.Add(CommandFrameworkRes.IDS_REVOLVE_FULL);

            // The frozen text replaces the numeric value for Full and To, and the empty string
            // brings the number back for angle mode.
            if(mTerminationType == TerminationType.All)
                data.mFreezeHUDValueString = CommandFrameworkRes.IDS_REVOLVE_FULL;
            else if(mTerminationType == TerminationType.To)
                data.mFreezeHUDValueString = CommandFrameworkRes.IDS_TERMINATION_TO;
            else if(mTerminationType == TerminationType.Distance)
                data.mFreezeHUDValueString = string.Empty;

            CreateOrUpdateHUDDimension( data );

            UpdateHUDReferencePoint( mCurrentPosition );

            AddDisplayDimensionGraphics( topNode );
        }

        /// <summary>
        /// Builds one animated tooltip arc and arrow; the start direction moves by half of
        /// args.mTime so the arc travels around the circle as the tooltip plays.
        /// </summary>
        protected void CreateRotationalToolTip( AngularModifierToolTipEventsArgs args, Point3d referenceStartPosition, Point3d origin, Vector3d orientation, double radiusOfRotation, double draggedRotationValue )
        {
            Group ToolTipCircleGroup = new Group( ((ModelSheet3D)Modifier.Document.ActiveSheet).Scene.TopNode._StorageProvider );
            ToolTipCircleGroup.UserData = this;

            Vector3d vectRefPos = (referenceStartPosition - origin).normal();
            vectRefPos = vectRefPos.rotateBy(  args.mTime / 2, orientation );
                
            Geometry OuterCircle = Geometry.CreateCircle( ToolTipCircleGroup._StorageProvider,
                new Point3d( 0, 0, 0 ), orientation, vectRefPos, radiusOfRotation, 100, draggedRotationValue, draggedRotationValue + 0.17453292519943295 );

            Instance ToolTipCircleInstance = new Instance( OuterCircle );
            ToolTipCircleInstance.UserData = this;
            ToolTipCircleGroup.AddNode( ToolTipCircleInstance );

            LineAppearance appearance = new LineAppearance( ToolTipCircleGroup._StorageProvider );
            appearance.Style = LineAppearance.LineStyle.kDashed;
            appearance.Weight = 2.5f;
            appearance.Color = Color.Red;

            LineAppearanceAttribute CircleAppearance = new LineAppearanceAttribute( appearance );
            ToolTipCircleInstance.Attributes.Add( CircleAppearance );

            // move it to the origin
            Matrix3d toOriginTransform = new Matrix3d( true );
            toOriginTransform.makeIdentity();
            toOriginTransform.setTranslation( origin );
            TransformAttribute toOriginAttribute = new TransformAttribute( toOriginTransform );
                                    
            StdMaterial mat = new StdMaterial(ToolTipCircleGroup._StorageProvider);
            mat.AmbientColor = Color.Red;
            mat.DiffuseColor = Color.Red;
            AppearanceAttribute appMat = new AppearanceAttribute(mat );
            ToolTipCircleGroup.Attributes.Add( appMat );
            
            ToolTipCircleGroup.Attributes.SetClipability(false, ClientId.kDrafting );
            ToolTipCircleGroup.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            ToolTipCircleGroup.Attributes.SetSelectability(false, ClientId.kDrafting );            
            ToolTipCircleGroup.Attributes.Add(toOriginAttribute);

            args.mToolTipNodes.Add( ToolTipCircleGroup );
            
            // create the arrow at the end
            Group ToolTipArrow = new Group( ((ModelSheet3D)Modifier.Document.ActiveSheet).Scene.TopNode._StorageProvider );
            ToolTipArrow.UserData = this;            

            Vector3d endReferenceVector = vectRefPos.rotateBy( draggedRotationValue + 0.17453292519943295, orientation );
            // The arrow points along the tangent at the end of the arc, a quarter turn from the
            // end direction.
            Vector3d tangent = endReferenceVector.rotateBy( Math.PI / 2, orientation );
            tangent.normalize();

            Triangles arrow = new Triangles( ToolTipArrow._StorageProvider );
            arrow = CommonStyle.LeaderLibrary.CreateLeader( ToolTipArrow._StorageProvider,
                            tangent, new Point3d( 0, 0, 0 ), orientation,
                            15.0, ArrowType.Filled, Color.Red ) as Triangles;
            
            arrow.TwoSided = true;

            Instance arrowInstance = new Instance( arrow );
            arrowInstance.UserData = this;
            ToolTipArrow.AddNode( arrowInstance );

            // Converts 15 pixels to world units at the world origin, then to an angle as arc
            // length over radius; a pixel size of 0.2 gives 3 units and, with radius 30, 0.1 rad.
            double matchingPixelScalePoint = FwModifier.ModelDocument.ActiveModelSheet.Scene.View.GetPixelSize(Matrix3d.Identity.getTranslation());
            double matchingPixelRadius = 15.0 * matchingPixelScalePoint;

            double line2ArrowRatio = matchingPixelRadius / radiusOfRotation;
            endReferenceVector = endReferenceVector.rotateBy(line2ArrowRatio, orientation);
            Point3d arrowPosition = origin + endReferenceVector * radiusOfRotation;
    
            Matrix3d arrowTransform = new Matrix3d( true );
            arrowTransform.makeIdentity();
            arrowTransform.setTranslation( arrowPosition );
            TransformAttribute arrowTransformAttribute = new TransformAttribute( arrowTransform );

            StdMaterial arrowMat = new StdMaterial(ToolTipArrow._StorageProvider);
            arrowMat.AmbientColor = Color.Red;
            arrowMat.DiffuseColor = Color.Red;
            AppearanceAttribute arrowAppMat = new AppearanceAttribute(arrowMat );
            ToolTipArrow.Attributes.Add( arrowAppMat );

            ToolTipArrow.Attributes.Add( arrowTransformAttribute );
            ToolTipArrow.Attributes.SetClipability(false, ClientId.kDrafting );
            ToolTipArrow.Attributes.SetDepthLayer( 255, ClientId.kDrafting );
            ToolTipArrow.Attributes.SetSelectability(false, ClientId.kDrafting );

            PixelScalingAttribute px = new PixelScalingAttribute(1.0f );
            ToolTipArrow.Attributes.Add(px);

            args.mToolTipNodes.Add( ToolTipArrow );
        }

        #region IDimensionEditEventHandler
        /// <summary>
        /// A typed value always puts the handle into angle termination and resets the lower limit
        /// before it is applied through the clamping setter.
        /// </summary>
        public void OnDimensionEdit( FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt )
        {
            mTerminationType = TerminationType.Distance;
            mLowerRotationLimit = -(2 * Math.PI);
            DraggedRotationValue = ctxt.mValue;
            OnHUDDimensionEdit( hudDim, ctxt );
        }
        #endregion //IDimensionEditEventHandler

        /// <summary>
        /// Reports a 5 by 5 pixel box whose top-left corner is the screen position of the current
        /// point.
        /// </summary>
        internal override Rectangle GetOccupied2DArea()
        {
            Point2d pos = FwModifier.ModelDocument.DefaultModelWindow.WorldToDevice(mCurrentPosition);
            return new Rectangle((int)pos.x, (int)pos.y, 5, 5);
        }

        SnappedSelection.eEntityType mSnapEntityType = (SnappedSelection.eEntityType)16511;

        /// <summary>
        /// In To mode the filter set by SnapEntityType is used; in the other modes only end-point
        /// style entities can be picked.
        /// </summary>
        public SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter( System.Collections.Generic.List<object> sources )
        {
            if (IsToTermination)
                return mSnapEntityType;
            else
                return SnappedSelection.eEntityType.kEndPoint | SnappedSelection.eEntityType.kStylizedEndPoint |
                    SnappedSelection.eEntityType.kStyleOffsetPoint;
        }

        /// <summary>
        /// Adds one snap source per call: in angle mode a unit cylinder around the axis with
        /// parallel snapping, and in To mode the rotation plane with a user-defined reference.
        /// </summary>
        public void InteractiveEntitySnap_GetSourceAndInferenceTypes( ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources )
        {
            if (!IsToTermination)
            {
                sources[new Cylinder( 1.0, mOrigin, mAxisOrientation )] =
                    SnappedSelection.eSnapReferenceType.Parallel;
                return;
            }

            sources[new Plane( mOrigin, mAxisOrientation )] =
                SnappedSelection.eSnapReferenceType.UserDefined;
        }

        public void InteractiveEntitySnap_GetContextSpecificOperands( 
            SnappedSelection sel, ref System.Collections.Generic.List<Operand> list )
        {
            list.Clear();
        }

        /// <summary>
        /// In To mode, planes parallel to the rotation plane and cylinders whose axis is
        /// perpendicular to the rotation axis are refused, along with edges, work axes and lines;
        /// All mode refuses every selection, and angle mode accepts all of them.
        /// </summary>
        public bool InteractiveEntitySnap_IsValidSelection( SnappedSelection sel )
        {
            if (mTerminationType == TerminationType.To)
            {
                if (sel.PathedObject.Object is Face)
                {
                    FreewayFace fFace = sel.PathedObject.Object as FreewayFace;
                    FreewayProviderInformationForFace providerInfo = fFace.ProviderInformation as FreewayProviderInformationForFace;
                    // Faces are refused when they carry no provider information or their face ID
                    // fails the body validity check.
                    if (providerInfo == null || !FIBodyUtility.IsFaceValid(providerInfo.mFaceID))
                        return false;
                }
                if (sel.SnapTarget is Plane || sel.SnapTarget is WorkPlane)
                {
                    Plane pl = sel.SnapTarget as Plane;
                    if (pl.normal.isParallelTo( mAxisOrientation, Tol.defaultTol ))
                    {                        
                        return false;
                    }
                    return true;
                }
                else if (sel.SnapTarget is Cylinder)
                {
                    Cylinder cyl = sel.SnapTarget as Cylinder;
                    if (cyl.axisOfSymmetry.isPerpendicularTo( mAxisOrientation, Tol.defaultTol ))
                    {
                        return false;
                    }
                    return true;
                }
                else if (sel.SnapTarget is Body)
                {
                    return true;
                }
                else if (sel.SnapTarget is Edge)
                {
                    return false;
                }
                else if (sel.SnapTarget is WorkAxis)
                {
                    return false;
                }
                else if (sel.SnapTarget is Line3d || sel.SnapTarget is Line2d)
                {
                    return false;
                }
                return true;
            }
            else if (mTerminationType == TerminationType.All)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns a picked snap into an angle in the non-To modes; in To mode only the first-edit
        /// flag and the graphics are updated.
        /// </summary>
        private void CalDragDataAndUpdateGraphic( SnappedSelection sel )
        {
            if (!IsToTermination)
            {
                double prevdraggedvalue = mDraggedRotationValue;
                Vector3d vectRefPos = mReferenceStartPosition - mOrigin;
                vectRefPos.normalize();

                if (sel.SnapSource is Cylinder)
                {
                
                    if (sel.SnapTarget is Plane)
                    {
                        // The angle is taken to the direction lying in both the target plane and
                        // the rotation plane, which is the cross product of the plane normal and
                        // the axis.
                        Plane tgtPlane = new Plane( mOrigin, (sel.SnapTarget as Plane).normal );

                        Vector3d snapTargetNormal = tgtPlane.normal;
                        Vector3d normalCrossOrientation = snapTargetNormal.crossProduct( mAxisOrientation );
                        Vector3d perpDir = normalCrossOrientation.normal();
                        mDraggedRotationValue =
                             Vector3d.getAngleBetweenVectors( perpDir, vectRefPos, mAxisOrientation );

                        // Picking the same plane again and getting the same angle switches to the
                        // opposite solution half a turn away.
                        if (prevdraggedvalue == mDraggedRotationValue)
                            mDraggedRotationValue += Math.PI;

                        if (sel.SnapType == SnappedSelection.eSnapReferenceType.Perpendicular)
                        {
                            mDraggedRotationValue += Math.PI/2;
                            if (mDraggedRotationValue > (2 * Math.PI))
                                mDraggedRotationValue -= (int)(mDraggedRotationValue/(2*Math.PI) ) * (2*Math.PI);
                        }                        
                    }
                    else if (sel.SnapTarget is Cylinder)
                    {
                        Plane rotationPlane = new Plane( mOrigin, mAxisOrientation );
                        Point3d origin = rotationPlane.closestPointTo( (sel.SnapTarget as Cylinder).origin );

                        double linedist = origin.distanceTo( mOrigin );
                        // An axis through the ring centre, or a cylinder that contains the
                        // centre, gives no tangent solution, so the snap is ignored.
                        if (linedist == 0 || (sel.SnapTarget as Cylinder).radius > linedist)
                            return;
                        // theta1 is the half-angle to the tangent lines from the centre to the
                        // cylinder's circle; radius 5 at distance 10 gives π/6.
                        double theta1 = Math.Asin( (sel.SnapTarget as Cylinder).radius / linedist );

                        Vector3d StartPt1 = (origin - mOrigin).rotateBy( theta1, mAxisOrientation );
                        Vector3d StartPt2 = (origin - mOrigin).rotateBy( theta1 + Math.PI, mAxisOrientation );
                        Vector3d EndPt1 = (origin - mOrigin).rotateBy( -theta1, mAxisOrientation );
                        Vector3d EndPt2 = (origin - mOrigin).rotateBy( -(theta1 + Math.PI), mAxisOrientation );
                        
                        // The four candidate tangent directions are turned into angles measured
                        // from the reference start.
                        List<double> retCrossAngles = 
                            new List<double>() { 
                            Vector3d.getAngleBetweenVectors(StartPt1, vectRefPos, mAxisOrientation),
                            Vector3d.getAngleBetweenVectors(StartPt2, vectRefPos, mAxisOrientation),
                            Vector3d.getAngleBetweenVectors(EndPt1, vectRefPos, mAxisOrientation),
                            Vector3d.getAngleBetweenVectors(EndPt2, vectRefPos, mAxisOrientation)};

                        double curDragValue = mDraggedRotationValue;

                        if (curDragValue < 0)
                            curDragValue = 2 * Math.PI + curDragValue;

                        // The candidates are sorted by distance from the current angle in [0, 2π),
                        // so the tangent nearest the handle is chosen.
                        retCrossAngles.Sort( delegate( double val1, double val2 )
                            {
                                return Math.Abs( val1 - curDragValue ).CompareTo( Math.Abs( val2 - curDragValue ) );
                            } );

                        mDraggedRotationValue = retCrossAngles[0];
                    }
                }

                // Folded, converted and clamped the same way as a drag result before the current
                // point is moved.
                AdjustRotationAngleValueForArcLength();

                if (mWorkingWithPositiveValues == false && Math.Abs(mDraggedRotationValue ) > Tol.defaultTol.equalAngle)
                {
                    mDraggedRotationValue = mDraggedRotationValue - (2 * Math.PI);
                }
                AdjustRotationAngleWithinLimits( ref mDraggedRotationValue );
                mCurrentPosition = mOrigin + mRadiusOfRotation * vectRefPos.rotateBy( mDraggedRotationValue, mAxisOrientation );
            }

            if (mIsFirstDragOrEditHappened == false)
                mIsFirstDragOrEditHappened = true;

            UpdateGraphics();
        }

        public void InteractiveEntitySnap_OnEntityPreSelected( SnappedSelection sel )
        {
        }

        public bool InteractiveEntitySnap_SupportInferenceDuringDragging()
        {
            return false;
        }

        /// <summary>
        /// Applies the snap and then fires an End component event carrying the selection.
        /// </summary>
        public void InteractiveEntitySnap_OnEntitySelected( SnappedSelection sel )
        {
            CalDragDataAndUpdateGraphic( sel );

            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
        }

        public List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections( 
            System.Collections.Generic.List<SnappedSelection> curSels )
        {
            return null;
        }

        /// <summary>
        /// In To mode the prompt follows the filter flags, checking body first, then point, and
        /// falling back to face; other modes give no prompt.
        /// </summary>
        public string InteractiveEntitySnap_GetPromptText( SnappedSelection sel )
        {
            if (mTerminationType == TerminationType.To)
            {
                if ((mSnapEntityType & SnappedSelection.eEntityType.kBody) > 0)
                    return CommandFrameworkRes.IDS_TERMINATION_TO_BODY;
                else if ((mSnapEntityType & SnappedSelection.eEntityType.kPoint) > 0)
                    return CommandFrameworkRes.IDS_TERMINATION_TO_POINT;
                else
                    return CommandFrameworkRes.IDS_TERMINATION_TO_FACE;
            }
            return null;
        }

        public void InteractiveEntitySnap_GetAnimatedToolTipNodes( SnappedSelection sel, ref System.Collections.Generic.List<Node> nodes )
        {
            
        }
    }
}
