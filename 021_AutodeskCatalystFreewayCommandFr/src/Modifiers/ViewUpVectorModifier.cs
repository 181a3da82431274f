/*
 * Shows an arrow handle at a point along a given direction and turns activation of that handle
 * into a modifier event. ViewUpVectorModifier owns one ViewUpVectorHandle. Setting the handle
 * Active fires Actived, which the modifier re-raises as a ViewUpVectorModifierEventArgs, and the
 * handle then resets itself to inactive. The handle builds its arrow once in local coordinates,
 * translated to the origin. Later updates change only the group transform, rotating about Z by the
 * angle from the build-time direction to the current one. SetModiferData updates origin and
 * direction, which take effect on the next graphics update.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// DataForViewUpVectorModifier
    /// </summary>
    public class DataForViewUpVectorModifier : DataForModifier
    {
        /// <summary>
        /// Handle position, copied to the handle by SetModiferData.
        /// </summary>
        public Point3d Orgin;
        /// <summary>
        /// Arrow direction, copied to the handle by SetModiferData.
        /// </summary>
        public Vector3d Direction;
        public FIPlanarizeCurveController Context;
    }

    /// <summary>
    /// ViewUpVectorModifierEventArgs
    /// </summary>
    public class ViewUpVectorModifierEventArgs : ModifierEventArgs
    {

    }

    /// <summary>
    /// ViewUpVectorModifier
    /// </summary>
    public class ViewUpVectorModifier : FreewayModifier, IDisplaysTemporaryModifierGraphics
    {
        /// <summary>
        /// The single component of this modifier, created in the constructor and updated by
        /// SetModiferData.
        /// </summary>
        private ViewUpVectorHandle mVectorHandle;

        /// <summary>
        /// Creates the handle at origin pointing along direction, attaches the controller context
        /// to it and registers it as this modifier's component.
        /// </summary>
        public ViewUpVectorModifier(FreewayDocument doc, Point3d origin, Vector3d direction, FIPlanarizeCurveController context)
            : base(doc)
        {
            mVectorHandle = new ViewUpVectorHandle(this, origin, direction);
            mVectorHandle.Context = context;
            AddModifierComponent(mVectorHandle);
            UniqueIdentifier = "ViewUpVectorModifier";
        }

        #region FreewayModifier implementation

        /// <summary>
        /// Implement this method to catch events sent from any modifier components belonging to this modifier.
        /// The sender could be used to determine which component the event came from.
        /// </summary>
        /// <param name="sender">The modifier component that is the source of the event.</param>
        /// <param name="modifierEventArgs">The event object that is a base of event type ModifierComponentEventArgs.</param>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            // Only Actived from a ViewUpVectorHandle produces a modifier event. Deactived, which
            // the handle fires right after resetting itself, is ignored, as are events from any
            // other sender.
            ViewUpVectorHandle vectorHandle = sender as ViewUpVectorHandle;
            if (vectorHandle != null)
            {
                ViewUpVectorHandleEventArgs vectorHandleEventArgs = modifierEventArgs as ViewUpVectorHandleEventArgs;
                if (vectorHandleEventArgs != null)
                {
                    switch (vectorHandleEventArgs.mContext)
                    {
                        case ViewUpVectorHandleEventArgs.HandleContext.Actived:
                            FireModifierEvent(new ViewUpVectorModifierEventArgs());
                            break;
                        case ViewUpVectorHandleEventArgs.HandleContext.Deactived:
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Data of any other type is ignored. Setting Direction also stores the previous one.
        /// </summary>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            DataForViewUpVectorModifier viewUpData = dataForModifier as DataForViewUpVectorModifier;
            if (viewUpData != null)
            {
                // Origin is set before Direction, and neither assignment redraws; the handle picks
                // both up in its next UpdateGraphicalRepresentation.
                this.mVectorHandle.Orgin = viewUpData.Orgin;
                this.mVectorHandle.Direction = viewUpData.Direction;
            }
        }
        #endregion

        #region IDisplaysTemporaryModifierGraphics Implementations

        /// <summary>
        /// This method is called during temp pass of the draw cycle. The implementing modifier should add any temporary
        /// graphics it would like to draw during this cycle to the supplied group node.
        /// </summary>
        /// <param name="topNode"></param>
        public void AddModifierTemporaryDisplay(Group topNode)
        {

        }

        #endregion
    }

    /// <summary>
    /// ViewUpVectorHandleEventArgs
    /// </summary>
    class ViewUpVectorHandleEventArgs : ModifierComponentEventArgs
    {
        /// <summary>
        /// Tells which transition of the handle's Active property the event reports.
        /// </summary>
        public enum HandleContext
        {
            Actived,
            Deactived
        }
        public HandleContext mContext;
        public ViewUpVectorHandleEventArgs(ArgContext argContext, HandleContext context)
            : base(argContext)
        {
            mContext = context;
        }
    }

    /// <summary>
    /// ViewUpVectorHandle
    /// </summary>
    class ViewUpVectorHandle : FreewayModifierComponent
    {
        #region constant members

        /// <summary>
        /// Base size of the arrow; every other size is a multiple of it. It is not readonly, but
        /// the readonly values below are computed once at type initialization from 7.2 and do not
        /// follow later changes to it.
        /// </summary>
        public static double ORIGIN_BALL_RADIUS = 7.2;

        /// <summary>
        /// With 7.2 these give a cone position of 93.6, a cone radius of 7.92 and a cone length of
        /// 25.2.
        /// </summary>
        public static readonly double ARROW_CONE_POSITION = ORIGIN_BALL_RADIUS * 13.0;
        public static readonly double ARROW_CONE_RADIUS = ORIGIN_BALL_RADIUS * 1.1;
        public static readonly double ARROW_CONE_LENGTH = ORIGIN_BALL_RADIUS * 3.5;

        /// <summary>
        /// With 7.2 the line radius is 1.44, and the line length is 25.2 × 2.5 = 63, which is also
        /// where the cone is placed along the direction.
        /// </summary>
        public static readonly double ARROW_LINE_RADIUS = ORIGIN_BALL_RADIUS * 0.2;
        public static readonly double ARROW_LINE_LENGTH = ARROW_CONE_LENGTH * 2.5;
        #endregion

        #region data members

        private bool mNeedUpdateGraphics;

        private Point3d mOrigin;
        private Vector3d mDirection;
        /// <summary>
        /// Previous direction, saved by the Direction setter.
        /// </summary>
        private Vector3d mOldDirection;
        /// <summary>
        /// Direction the arrow geometry was built with; UpdateGraphicalRepresentation rotates from
        /// it to the current direction instead of rebuilding.
        /// </summary>
        private Vector3d mBuiltDirection;

        private FIPlanarizeCurveController mPlanarizeCtx;
        #endregion

        #region Constructors

        public ViewUpVectorHandle(FreewayModifier modifier, Point3d origin, Vector3d direction)
            : base(modifier)
        {
            mOrigin = origin;
            mDirection = direction;

            UniqueIdentifier = "ViewUpVectorHandle";
        }
        #endregion

        #region public properties

        /// <summary>
        /// Setting the origin alone does not move the arrow; the next UpdateGraphicalRepresentation
        /// applies it as the translation.
        /// </summary>
        public Point3d Orgin
        {
            get { return mOrigin; }
            set { mOrigin = value; }
        }

        /// <summary>
        /// Setting the direction keeps the old one.
        /// </summary>
        public Vector3d Direction
        {
            get { return mDirection; }
            set
            {
                mOldDirection = mDirection;
                mDirection = value;
            }
        }

        public FIPlanarizeCurveController Context
        {
            get
            {
                return mPlanarizeCtx;
            }
            set
            {
                mPlanarizeCtx = value;
            }
        }

        public bool NeedUpdateGraphics
        {
            set { mNeedUpdateGraphics = value; }
        }
        #endregion

        #region Handler for FreewayModifierComponent

        /// <summary>
        /// Reuses the group registered under UniqueIdentifier if it exists, replacing its transform
        /// and refreshing its color. Otherwise it builds the arrow from scratch under the
        /// modifier's graphics cache.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Node node = GetNodeForUpdate(this.UniqueIdentifier);
            if (node != null)
            {
                Matrix3d Tran = new Matrix3d(true);
                Tran.setTranslation(mOrigin);
                // Rotation is about Z by the signed angle from the direction the arrow was built
                // with to the current one.
                if (!mDirection.isEqualTo(mBuiltDirection))
                {
                    // The signed angle is measured with Z as the reference axis. For example, an
                    // arrow built along X that now points along Y gets a quarter-turn rotation
                    // about the Z axis through the origin.
                    Tran.setRotation(mOrigin, Vector3d.kAxisZ, mBuiltDirection.angleTo(mDirection, Vector3d.kAxisZ));
                }
                node.Attributes.SetTransform(Tran);
                UpdateColor(node);
            }
            else
            {
                CreateGraphicalRepresentation(ModelModifier.GraphicsCache as Group);
            }
        }

        /// <summary>
        /// Builds a disc, a cone and a shaft in local coordinates, with the shaft starting at the
        /// local origin, then places the group at mOrigin through its transform. Each part gets
        /// this handle as user data, pick priority 10, no clipping and the current selectability.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            Group main = new Group(topNode._StorageProvider);
            // Remembers the direction used here so that later updates can rotate from it.
            mBuiltDirection = mDirection;

            main.UserData = this;
            // create arrow cone
            Point3d conePos = Point3d.kOrigin + mDirection * ARROW_LINE_LENGTH;
            // The disc sits at the cone's base, 63 units along a unit direction, and faces back
            // toward the shaft.
            Geometry cone = Geometry.CreateDisc(main._StorageProvider, conePos, -mDirection, ARROW_CONE_RADIUS);
            cone.PickPriority = 10;
            Instance coneInstance = new Instance(cone);
            coneInstance.UserData = this;
            coneInstance.Attributes.SetClipability(false);

            coneInstance.Attributes.SetSelectability(mSelectivity);

            main.AddNode(coneInstance);

            // Create the Cone
            Geometry coneGeom = Geometry.CreateCylinder(main._StorageProvider, conePos, mDirection, 0.0, ARROW_CONE_RADIUS, ARROW_CONE_LENGTH);
            coneGeom.PickPriority = 10;
            Instance instance = new Instance(coneGeom);
            instance.UserData = this;
            instance.Attributes.SetClipability(false);

            instance.Attributes.SetSelectability(mSelectivity);

            main.AddNode(instance);

            // create arrow line
            Geometry line = Geometry.CreateCylinder(main._StorageProvider, Point3d.kOrigin,
                                                    mDirection, ARROW_LINE_RADIUS, ARROW_LINE_RADIUS, ARROW_LINE_LENGTH);
            line.PickPriority = 10;
            Instance lineInstance = new Instance(line);
            lineInstance.UserData = this;
            lineInstance.Attributes.SetClipability(false);

            lineInstance.Attributes.SetSelectability(mSelectivity);

            main.AddNode(lineInstance);

            // Placement is a pure translation, because the direction is already built into the
            // geometry.
            Point3d topoOrigin = mOrigin;

            Matrix3d xf = new Matrix3d(true);
            xf.setTranslation(topoOrigin);
            main.Attributes.SetTransform(xf);

            Autodesk.Catalyst.Components.Display.Attributes.PixelScalingAttribute pxyScale = new Autodesk.Catalyst.Components.Display.Attributes.PixelScalingAttribute(1.0F);
            main.Attributes.Add(pxyScale);

            UpdateColor(main);
            main.Attributes.SetDepthLayer(255, DepthLayer.WidgetScaleToPixel);

            main.Attributes.SetSelectability(mSelectivity);

            topNode.AddNode(main);

            // Registering the group under UniqueIdentifier is what lets
            // UpdateGraphicalRepresentation find it and skip rebuilding.
            AddNodeForUpdate(this.UniqueIdentifier, main);
        }

        /// <summary>
        /// Yellow normally and red while this handle is in the document's highlight set; a new
        /// material is created on each call.
        /// </summary>
        protected override void UpdateColor(Node node)
        {
            StdMaterial appBlue = new StdMaterial(node._StorageProvider);
            appBlue.AmbientColor = System.Drawing.Color.Yellow;
            appBlue.DiffuseColor = System.Drawing.Color.Yellow;

            PathedObject pathObj = new PathedObject(this);
            if (Modifier.Document.HighlightSet.Contains(pathObj))
            {
                appBlue.AmbientColor = System.Drawing.Color.Red;
                appBlue.DiffuseColor = System.Drawing.Color.Red;
            }
            node.Attributes.SetAppearance(appBlue);
        }
        #endregion

        #region IInvokesModifier implementation

        public override void OnDragBegin(Autodesk.Catalyst.Components.Framework.Events.DragEventContext context)
        {
            base.OnDragBegin(context);
        }

        public override void OnDragMove(Autodesk.Catalyst.Components.Framework.Events.DragEventContext context)
        {
            base.OnDragMove(context);
        }
        public override void OnDragEnd(Autodesk.Catalyst.Components.Framework.Events.DragEventEndContext context)
        {
            base.OnDragEnd(context);
        }
        /// <summary>
        /// Does nothing when a drag is aborted.
        /// </summary>
        internal override void OnDragAbort()
        {
        }
        #endregion

        /// <summary>
        /// Acts as a momentary switch. Setting true fires Actived and then sets Active back to
        /// false, which fires Deactived through the else branch. The recursion stops there because
        /// the false branch does not set Active again. Setting false directly fires only Deactived.
        /// </summary>
        public override bool Active
        {
            get { return base.Active; }
            set
            {
                base.Active = value;
                if (value == true)
                {
                    FireModifierComponentEvent(new ViewUpVectorHandleEventArgs(ViewUpVectorHandleEventArgs.ArgContext.Idle,
                        ViewUpVectorHandleEventArgs.HandleContext.Actived));

                    Active = false;
                }
                else
                {
                    FireModifierComponentEvent(new ViewUpVectorHandleEventArgs(ViewUpVectorHandleEventArgs.ArgContext.Idle,
                        ViewUpVectorHandleEventArgs.HandleContext.Deactived));
                }
            }

        }
    }
}
