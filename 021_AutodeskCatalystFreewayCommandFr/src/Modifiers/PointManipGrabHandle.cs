/*
 * Draws one draggable point handle of a point-manipulation modifier and turns mouse drags on it
 * into new handle positions. A drag runs OnDragBegin → StartDragImpl, then OnDragMove → DragImpl,
 * then OnDragEnd → EndDragImpl, or ends through OnDragAbort; each Impl flips the mouse Y and
 * passes the point to an FIEdgePointManipulator, which returns the dragged point, snap state and
 * preview data. That preview state is an extension line, along-curve and old-curve polylines, and
 * preview circle points; it lives in fields between calls and is redrawn by
 * UpdateGraphicalRepresentation into the modifier's graphics cache. The handle's shape is a
 * sphere, cube, cuboid or torus, chosen from the manipulator's answers for this handle's Id and
 * from whether a drag is running, and the geometry is rebuilt only when that shape changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;

using Autodesk.Catalyst.Components.Styles;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu;
using Autodesk.Catalyst.UI.CommonResources;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// This is a single grab handle of an instance of PointManipModifier.
    /// </summary>
    public class PointManipGrabHandle : FreewayModifierComponent
    {
        /// <summary>
        /// Both positions start at pPoint. UniqueIdentifier is the fixed prefix plus the id and is
        /// the key GetNodeForUpdate and AddNodeForUpdate use to find this handle's node, so two
        /// handles built with the same id would share a key. The cast assumes the modifier is a
        /// PointManipModifier.
        /// </summary>
        internal PointManipGrabHandle(FreewayModifier modifier, Point3d pPoint, int id)
        : base(modifier)
        {
            mInitialPosition = pPoint;
            mCurrentPosition = pPoint;
            mId = id;
            this.UniqueIdentifier = ModifierIdentification.AliasPointGrabHandleId + id.ToString();

            //if the modifier owns FIEditEdgeController, create a FIEdgePointManipulator for sharing the slide on curve/ snapping logic.
            FIEditEdgeController fIEditEdgeController = (modifier as PointManipModifier).Controller as FIEditEdgeController;
            // When the controller is not an FIEditEdgeController, mEdgePointManip stays null.
            // DecideGrabShape then always gives a sphere and GetMatrix gives a plain translation.
            if (fIEditEdgeController != null)
            {
                mEdgePointManip = new FIEdgePointManipulator(fIEditEdgeController);
            }
        }

        /// <summary>
        /// Id is the value every manipulator query passes for this handle. Setting it later does
        /// not change UniqueIdentifier, which was built once in the constructor.
        /// </summary>
        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        /// <summary>
        /// While true, UpdateColor hides the handle node in all viewports.
        /// </summary>
        public bool TriadToggled
        {
            get { return mbIsTriadToggled; }
            set { mbIsTriadToggled = value; }
        }

        public Point3d CurrentPosition
        {
            get { return mCurrentPosition; }
            set { mCurrentPosition = value; }
        }

        /// <summary>
        /// Setting the initial position also moves the current position, so the handle jumps back
        /// to the new start point.
        /// </summary>
        public Point3d InitialPosition
        {
            get { return mInitialPosition; }
            set
            {
                mInitialPosition = value;
                mCurrentPosition = value;
            }
        }

        public bool Draggable
        {
            get { return mbDraggable; }
            set { mbDraggable = value; }
        }

        /// <summary>
        /// Write-only. StartDragImpl hands the value to the manipulator through SetDragAlongCurve
        /// before the drag starts. It defaults to kNull.
        /// </summary>
        public TagIdType AlongCurveId
        {
            set { mAlongCurveId = value; }
        }

        /// <summary>
        /// True from StartDragImpl until EndDragImpl or OnDragAbort. DecideGrabShape reads it to
        /// switch a slide-on-curve handle from cube to cuboid.
        /// </summary>
        public bool IsOnDragging
        {
            get { return mbIsDragging; }
        }


        /// <summary>
        /// Vetoes the drag only when this handle is the highlighted component and CanDraggable
        /// fails. It then marks the query not permitted and handled. In every other case the base
        /// class decides.
        /// </summary>
        protected override void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            FreewayModifierComponent curModifier = FwModifier.GetHighlightedModifier();
            if (curModifier == this && !CanDraggable())
            {
                context.IsPermitted = false;
                context.Handled = true;
            }
            else
            {
                base.selectionEvents_OnSelectionEventDragPermitted(context);
            }
        }


        #region Public Interface


        /// <summary>
        /// Does nothing if no node is registered under UniqueIdentifier. With a null group the node
        /// is only hidden and stays attached.
        /// </summary>
        public void Clear(Group ModifierGroup)
        {
            Node node = GetNodeForUpdate(UniqueIdentifier);

            if (null != node)
            {
                node.Attributes.SetVisibility(false, PersistentAttributePack.AllViewports);
                if (ModifierGroup != null)
                {
                    ModifierGroup.RemoveNode(node);
                }
            }
        }

        // For preventing the short (instant) undo/redo operation after finishing editing
        public override bool Active
        {
            get { return base.Active; }
            // The Actived or Deactived event is raised after the base value is stored, on every
            // assignment, even when the value does not change.
            set
            {
                base.Active = value;
                if (true == value)
                {
                    FireModifierComponentEvent(new PointManipGrabHandleEventArgs(ModifierComponentEventArgs.ArgContext.Idle, PointManipGrabHandleEventArgs.PointManipGrabHandleArgContext.Actived));
                }
                else
                {
                    FireModifierComponentEvent(new PointManipGrabHandleEventArgs(ModifierComponentEventArgs.ArgContext.Idle, PointManipGrabHandleEventArgs.PointManipGrabHandleArgContext.Deactived));
                }
            }
        }

        #endregion

        #region Implementation
        /// <summary>
        /// The three preview builders each return early when their data is off, so during a drag
        /// fresh preview nodes are appended to the cache on every call. The handle node itself is
        /// reused: its geometry is rebuilt only when the shape changes, while its transform and
        /// colour are refreshed every time. The first call, when no node exists yet, creates it.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            Group topNode = ModelModifier.GraphicsCache as Group;

            CreateExtensionNodeGraphics(topNode);
            CreateAlongCurvePreviewGraphics(topNode);
            CreateOldCurvePreviewGraphics(topNode);

            // For example, when a drag starts on a slide-on-curve point, the shape goes from Cube
            // to Cuboid. bIsGrabShapeChanged is then true and the node's geometry is rebuilt.
            GrabShape newGrabShape = DecideGrabShape();
            bool bIsGrabShapeChanged = newGrabShape != mCurGrabShape;
            mCurGrabShape = newGrabShape;

            Node existningNode = GetNodeForUpdate(UniqueIdentifier);
            if (null != existningNode)
            {
                if (bIsGrabShapeChanged)
                {
                    UpdateNodeGraphics(existningNode as Group);
                }
                // Update transform in world space.
                existningNode.Attributes.SetTransform(GetMatrix(), PersistentAttributePack.AllViewports, true);

                UpdateColor(existningNode);
            }
            else
            {
                CreateGraphicalRepresentation(topNode);
            }
        }

        /// <summary>
        /// Slide-on-curve takes priority over shape point. Sliding and dragging gives Cuboid,
        /// sliding and idle gives Cube, a non-sliding shape point gives Torus, and anything else,
        /// including having no manipulator, gives Sphere.
        /// </summary>
        private GrabShape DecideGrabShape()
        {
            GrabShape newGrabShape = GrabShape.Sphere;
            if (mEdgePointManip != null)
            {
                bool bIsSlidingOnCurveAllowed = mEdgePointManip.IsSlideOnCurve(Id);
                bool bIsShapePoint = mEdgePointManip.IsShapePoint(Id);
                bool bWasDragging = IsOnDragging;

                if (bIsSlidingOnCurveAllowed)
                {
                    if (bWasDragging)
                    {
                        newGrabShape = GrabShape.Cuboid;
                    }
                    else
                    {
                        newGrabShape = GrabShape.Cube;
                    }
                }
                else
                {
                    if (bIsShapePoint)
                    {
                        newGrabShape = GrabShape.Torus;
                    }
                    else
                    {
                        newGrabShape = GrabShape.Sphere;
                    }
                }
            }

            return newGrabShape;
        }


        /// <summary>
        /// Three cases are checked in order. A T-junction frame orients the handle with the
        /// manipulator's axes, mapped through XformMatrix. A non-end point in shape-point mode
        /// faces the camera. Anything else is translated only. The origin is always
        /// mCurrentPosition; the baseOrigin returned by GetTJunctionFrame is not applied.
        /// </summary>
        protected Matrix3d GetMatrix()
        {
            Matrix3d matrix = new Matrix3d(true);
            if (mEdgePointManip == null)
            {
                matrix.setTranslation(mCurrentPosition);
                return matrix;
            }

            Point3d baseOrigin = new Point3d();
            Vector3d XAxis = new Vector3d();
            Vector3d YAxis = new Vector3d();
            Vector3d ZAxis = new Vector3d();
            PointManipModifier pointManipModifier = Modifier as PointManipModifier;
            if (mEdgePointManip.GetTJunctionFrame(Id, ref baseOrigin, ref XAxis, ref YAxis, ref ZAxis))
            {
                matrix.setCoordinateSystem(mCurrentPosition, pointManipModifier.XformMatrix * XAxis, pointManipModifier.XformMatrix * YAxis, pointManipModifier.XformMatrix * ZAxis); //faced with new face;
            }
            else if (pointManipModifier.IsShapePointMode && !mEdgePointManip.IsEndPoint(Id))
            {
                // The camera is read from the active model sheet of the active document, so the
                // handle's orientation follows whichever view is current when the transform is
                // rebuilt.
                FreewayDocument fwDoc = Modifier.Application.ActiveDocument as FreewayDocument;
                Vector3d dirVec = fwDoc.ActiveModelSheet.ActiveCamera.Direction;
                Vector3d upVec = fwDoc.ActiveModelSheet.ActiveCamera.Up;

                // Z points back toward the viewer, Y is the camera up vector, and X = up × Z. For
                // a camera looking along (0,0,-1) with up (0,1,0), Z = (0,0,1) and X =
                // (0,1,0)×(0,0,1) = (1,0,0), which gives an unrotated frame.
                matrix.setCoordinateSystem(mCurrentPosition, upVec.crossProduct(-dirVec), upVec, -dirVec);
            }
            else
            {
                matrix.setTranslation(mCurrentPosition);
            }

            return matrix;
        }

        /// <summary>
        /// Uses the same slide-on-curve test that selects the cube and cuboid shapes. It returns
        /// false when there is no manipulator.
        /// </summary>
        internal bool IsTJunction()
        {
            if (mEdgePointManip != null)
            {
                bool bIsSlidingOnCurveAllowed = mEdgePointManip.IsSlideOnCurve(Id);
                if (bIsSlidingOnCurveAllowed)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// The shape must be decided first, because UpdateNodeGraphics switches on mCurGrabShape.
        /// Registering the node under UniqueIdentifier is what lets later updates find and reuse it
        /// instead of creating another one.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            mCurGrabShape = DecideGrabShape();

            Group grabHdlNode = new Group(topNode._StorageProvider);
            UpdateNodeGraphics(grabHdlNode);

            // Update transform in world space.
            grabHdlNode.Attributes.SetTransform(GetMatrix(), PersistentAttributePack.AllViewports, true);
            UpdateColor(grabHdlNode);

            grabHdlNode.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, PersistentAttributePack.AllViewports);
            topNode.AddNode(grabHdlNode);

            AddNodeForUpdate(UniqueIdentifier, grabHdlNode);
        }

        /// <summary>
        /// Yellow means the handle is in the document's highlight set or Active; otherwise it is
        /// gray. The same colour goes to the material and, in shape-point mode, to the torus's
        /// circle outline and the 2-pixel line appearance. The pixel-scaling attribute with factor
        /// 1 keeps the handle's on-screen size constant under zoom.
        /// </summary>
        protected override void UpdateColor(Node node)
        {
            System.Drawing.Color color = System.Drawing.Color.Gray;
            PathedObject pathedObject = new PathedObject(this);
            if (Modifier.Document.HighlightSet.Contains(pathedObject) || Active)
            {
                color = System.Drawing.Color.Yellow;
            }

            // Keep size no matter how much we zoom the view
            PixelScalingAttribute pixelScale = new PixelScalingAttribute(1f);

            PointManipModifier pointManipModifier = Modifier as PointManipModifier;

            StdMaterial mat = new StdMaterial(node._StorageProvider);
            mat.AmbientColor = color;
            mat.DiffuseColor = color;
            node.Attributes.SetAppearance(mat, PersistentAttributePack.AllViewports);

            if (pointManipModifier.IsShapePointMode)
            {
                // The cast assumes the node is a Group; the nodes built by
                // CreateGraphicalRepresentation are.
                LinkedList<Node> childList = (node as Group).GetChildrenList();
                foreach (Node child in childList)
                {
                    Instance inst = child as Instance;
                    if (null != inst)
                    {
                        Lines lines = inst.Geometry as Lines;
                        if (null != lines)
                        {
                            lines.Colors = new System.Drawing.Color[] { color };
                        }
                    }
                }

                LineAppearance line = new LineAppearance(node._StorageProvider);
                line.Style = LineAppearance.LineStyle.Solid;
                line.Space = LineAppearance.WeightSpace.Pixel;
                line.Weight = 2f;
                line.Color = color;
                node.Attributes.SetLineAppearance(line, PersistentAttributePack.AllViewports);
            }

            node.Attributes.Add(pixelScale);

            // Visibility is set on every colour update, so toggling TriadToggled takes effect on
            // the next redraw.
            node.Attributes.SetSelectability(mSelectivity, PersistentAttributePack.AllViewports);
            if (mbIsTriadToggled)
            {
                node.Attributes.SetVisibility(false, PersistentAttributePack.AllViewports);
            }
            else
            {
                node.Attributes.SetVisibility(true, PersistentAttributePack.AllViewports);
            }
        }

        /// <summary>
        /// False when Draggable is off, or when the command state reports the triad showing or
        /// triad edit input on. A null command state counts as no triad.
        /// </summary>
        private bool CanDraggable()
        {
            if (mbDraggable == false)
            {
                return false;
            }

            PointManipulatorsCommandState commandState = (Modifier as PointManipModifier).PointManipCommandState;
            if (commandState != null)
            {
                if (commandState.TriadShowing || commandState.TriadEditInputOn)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Bails out without starting anything if dragging is not allowed or the modifier has no
        /// point manipulators. After base.OnDragBegin, this component is activated on the modifier
        /// before drag state is set up.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            if (CanDraggable() == false)
            {
                return;
            }

            PointManipModifier modifier = Modifier as PointManipModifier;
            if (null == modifier)
            {
                return;
            }
            else if (modifier.NumPointManipulators == 0)
            {
                return;
            }

            PointManipulatorsCommandState commandState = (Modifier as PointManipModifier).PointManipCommandState;
            if (commandState != null)
            {
                if (commandState.TriadShowing || commandState.TriadEditInputOn)
                {
                    return;
                }
            }

            base.OnDragBegin(context);

            (Modifier as PointManipModifier).ActivateModifierComponent(this);


            Point2d modelScreenPosition = new Point2d(context.MouseEventContext.MouseEventArgs.Location);
            ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
            Ray3d rayWorld = doc.DefaultModelWindow.GetRayFromDevice(modelScreenPosition, 0);

            Point3d pt3d = new Point3d();
            // The ray–plane hit only decides whether the press location is stored as the throttle
            // anchor; the hit point itself is not used. On a miss the anchor keeps its earlier
            // value, which is (0,0) before the first drag.
            if (rayWorld.intersectWith(DragPlane(), ref pt3d))
            {
                mDragLastPositionScreen = context.MouseEventContext.MouseEventArgs.Location;
            }

            Point devicePosition = CurrentDeviceLocation;
            // The offset is the press point minus the handle's projected screen position. Later
            // moves subtract it so the handle centre follows the mouse. For example, a handle
            // drawn at (100,200) and a press at (104,197) give an offset of (4,-3); a move to
            // (150,180) is then dragged as (146,183).
            mDragOffset = new Point2d(context.MouseEventContext.MouseEventArgs.Location.X, context.MouseEventContext.MouseEventArgs.Location.Y) - new Point2d(devicePosition.X, devicePosition.Y);
            StartDragImpl(context.MouseEventContext.MouseEventArgs.Location);
        }


        /// <summary>
        /// Runs only while StartDragImpl's drag is active and dragging is still allowed.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            if (false == CanDraggable() || false == mbIsDragging)
            {
                return;
            }

            PointManipModifier modifier = Modifier as PointManipModifier;
            if (null == modifier)
            {
                return;
            }
            else if (modifier.NumPointManipulators == 0)
            {
                return;
            }

            Point nowLocation = context.MouseEventContext.MouseEventArgs.Location;
            int dis2 = (nowLocation.X - mDragLastPositionScreen.X) * (nowLocation.X - mDragLastPositionScreen.X)
                     + (nowLocation.Y - mDragLastPositionScreen.Y) * (nowLocation.Y - mDragLastPositionScreen.Y);

            // The anchor is not updated while moves are being skipped, so each dis2 is measured
            // from the same anchor and the squares add up. From anchor (0,0), moves to (2,0),
            // (3,0) and (4,0) add 4, 9 and 16. The sum reaches 29, which passes the threshold of
            // 16 on the third move.
            mSkippedDragMovePixels += dis2;

            // not to reduce the sensitivity of slide on curve feature, lower the threshoulding value, currently 4 * 4
            const int SKIPPED_PIXEL_THRESHOLD = 16;

            if (mSkippedDragMovePixels <= SKIPPED_PIXEL_THRESHOLD)
            {         
                // Skipped moves still redraw, so preview graphics stay current even though the
                // handle does not move.
                FwModifier.UpdateGraphics();

                return;
            }

            mSkippedDragMovePixels = 0;
            mDragLastPositionScreen = nowLocation;



            Point3d midPt = new Point3d();
            Point2d modelScreenPosition = new Point2d(context.MouseEventContext.MouseEventArgs.Location) - mDragOffset;

            // DragImpl returns false only when no drag is running. Otherwise midPt is the
            // manipulator's point, which is mapped through XformMatrix into the stored position
            // before the base drag handling runs.
            bool bSkipped = (DragImpl(new Point((int)modelScreenPosition.x, (int)modelScreenPosition.y), ref midPt) == false);

            if (bSkipped == false)
            {
                mCurrentPosition = (Modifier as PointManipModifier).XformMatrix * midPt;
                base.OnDragMove(context);
            }
        }


        /// <summary>
        /// Requires a drag the base class has begun. The release point gets the same offset
        /// correction as the moves before the drag is committed.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            if (DragBegun == false)
            {
                return;
            }

            PointManipModifier modifier = Modifier as PointManipModifier;
            if (null == modifier)
            {
                return;
            }
            else if (modifier.NumPointManipulators == 0)
            {
                return;
            }

            Point2d modelScreenPosition = new Point2d(context.MouseEventContext.MouseEventArgs.Location) - mDragOffset;
            EndDragImpl(new Point((int)modelScreenPosition.x, (int)modelScreenPosition.y));
            mbIsSnap = false;

            // The End event is raised here only when the modifier disallows changes.
            if (FwModifier.IsModifierChangeDisallowed())
            {
                FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));

            }
            base.OnDragEnd(context);
        }

        /// <summary>
        /// An aborted drag notifies listeners. It does not call EndDragImpl, so nothing is
        /// committed, but the drag flags and preview data are cleared.
        /// </summary>
        internal override void OnDragAbort()
        {
            // The current position is left where the last processed move put it, and the edge
            // manipulator is not called.
            mbIsDragging = false;
            mbIsSnap = false;
            m_showExtLine = false;
            m_showAlongCurvePreview = false;
            mAlongCurvePreviewData.Clear();
            mOldCurvePreviewData.Clear();
            mPreviewPoints.Clear();
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
        }

        /// <summary>
        /// A second call during a drag is ignored. The along-curve id and the constraint plane are
        /// handed over before StartDrag, so the manipulator begins with both. The extension line
        /// and preview data are queried after the drag starts.
        /// </summary>
        internal void StartDragImpl(Point mousePt)
        {
            if (mbIsDragging)
            {
                return;
            }
            mbIsDragging = true;

            ModelDocument document = Modifier.Application.ActiveDocument as ModelDocument;
            PointManipModifier pointManipModifier = Modifier as PointManipModifier;
            Point2d vertexMousePt = GetBahausCompatibleViewPoint(document, pointManipModifier.XformMatrix, mousePt);

            mEdgePointManip.SetDragAlongCurve(this.mAlongCurveId);
            mEdgePointManip.SetConstraintPlane(DragPlane());
            mEdgePointManip.StartDrag(Id, vertexMousePt, pointManipModifier.AttachedEdgeId);
            m_showExtLine = mEdgePointManip.GetExtensionLine(ref mExtLine);

            bool isPossibleToGetPreviewPoints = mEdgePointManip.GetPreviewPoints(mPreviewPoints);
            bool isPossibleToGetAlongCurveData = mEdgePointManip.GetAlongCurvePreviewData(mAlongCurvePreviewData);
            // Old-curve data is collected at every drag start. It stays in place until the drag
            // ends or is aborted, and it is drawn whenever the list is non-empty.
            mEdgePointManip.GetOldCurvePreviewData(mOldCurvePreviewData);
            // The along-curve preview is shown only when both preview points and along-curve data
            // were returned.
            m_showAlongCurvePreview = (isPossibleToGetPreviewPoints == false) ? false : isPossibleToGetAlongCurveData;
        }

        /// <summary>
        /// Fills retPt from the manipulator and refreshes the extension line and snap state on
        /// every call. Along-curve preview data is fetched only until it first becomes available;
        /// after that it is kept for the rest of the drag.
        /// </summary>
        internal bool DragImpl(Point mousePt, ref Point3d retPt)
        {
            if (mbIsDragging == false)
            {
                return false;
            }

            ModelDocument document = Modifier.Application.ActiveDocument as ModelDocument;
            PointManipModifier pointManipModifier = Modifier as PointManipModifier;
            Point2d vertexMousePt = GetBahausCompatibleViewPoint(document, pointManipModifier.XformMatrix, mousePt);
            mEdgePointManip.OnDrag(vertexMousePt, ref retPt);
            m_showExtLine = mEdgePointManip.GetExtensionLine(ref mExtLine);
            mbIsSnap = mEdgePointManip.IsSnapped();

            if (m_showAlongCurvePreview == false)
            {
                bool isPossibleToGetPreviewPoints = mEdgePointManip.GetPreviewPoints(mPreviewPoints);
                bool isPossibleToGetAlongCurveData = mEdgePointManip.GetAlongCurvePreviewData(mAlongCurvePreviewData);
                m_showAlongCurvePreview = (isPossibleToGetPreviewPoints == false) ? false : isPossibleToGetAlongCurveData;
            }

            return true;
        }

        /// <summary>
        /// EndDrag hands the final point to the manipulator. All preview state is then cleared, so
        /// the next redraw shows no preview and the shape no longer counts as dragging.
        /// </summary>
        internal void EndDragImpl(Point mousePt)
        {
            if (!mbIsDragging)
            {
                return;
            }

            ModelDocument document = Modifier.Application.ActiveDocument as ModelDocument;
            PointManipModifier pointManipModifier = Modifier as PointManipModifier;
            Point2d vertexMousePt = GetBahausCompatibleViewPoint(document, pointManipModifier.XformMatrix, mousePt);
            mEdgePointManip.EndDrag(vertexMousePt);

            m_showExtLine = false;

            mbIsDragging = false;
            m_showAlongCurvePreview = false;
            mAlongCurvePreviewData.Clear();
            mOldCurvePreviewData.Clear();
            mPreviewPoints.Clear();
        }

        /// <summary>
        /// Projects the current position into device pixels through the active camera window,
        /// truncating fractions. Returns (0,0) if the document, sheet, camera or window is missing.
        /// </summary>
        Point CurrentDeviceLocation
        {
            get
            {
                FreewayDocument fwdoc = Modifier.Application.ActiveDocument as FreewayDocument;
                if (null == fwdoc || null == fwdoc.ActiveModelSheet || null == fwdoc.ActiveModelSheet.ActiveCamera || null == fwdoc.ActiveModelSheet.ActiveCamera.Window)
                {
                    return new Point(0, 0);
                }

                Point2d mousePt = fwdoc.ActiveModelSheet.ActiveCamera.Window.WorldToDevice(mCurrentPosition);

                return new Point((int)mousePt.x, (int)mousePt.y);
            }
        }

        /// <summary>
        /// Mirrors the mouse Y against the view height and leaves X unchanged. For a 600-pixel-high
        /// view, mouse (120,50) becomes (120,550). Every drag call goes through this conversion
        /// before reaching the manipulator.
        /// </summary>
        internal static Point2d GetBahausCompatibleViewPoint(ModelDocument doc, Matrix3d xformMat, Point mousePos)
        {
            Point2d nonInversedPtmat = new Point2d((double)mousePos.X, (double)mousePos.Y);

            Point2d vertexMousePt = new Point2d(nonInversedPtmat.x, doc.ActiveModelSheet.Scene.View.Dimensions.Height - nonInversedPtmat.y);
            return vertexMousePt;
        }

        /// <summary>
        /// Does nothing when there is no edge manipulator.
        /// </summary>
        internal void ResetConstraintPlane()
        {
            if (mEdgePointManip != null)
            {
                mEdgePointManip.ResetConstraintPlane();
            }
        }

        /// <summary>
        /// Builds a plane through the current position after mapping it with InvXformMatrix, the
        /// inverse counterpart of the XformMatrix applied to the manipulator's results. The normal
        /// is the modifier plane's normal when one is set; otherwise it is the 3D sheet's view
        /// direction.
        /// </summary>
        protected Plane DragPlane()
        {
            Vector3d viewCameraDir;

            PointManipModifier manipulator = Modifier as PointManipModifier;
            if (manipulator.Plane != null)
            {
                viewCameraDir = manipulator.Plane.normal;
            }
            else
            {
                ModelDocument doc = Modifier.Application.ActiveDocument as ModelDocument;
                View view = (doc as FreewayDocument).Sheet3D.Scene.View;
                viewCameraDir = view.Direction;
            }
            Point3d worldPoint = (Modifier as PointManipModifier).InvXformMatrix * mCurrentPosition;

            return new Plane(worldPoint, viewCameraDir);
        }

        /// <summary>
        /// Adds a single segment and nothing at all when the two points coincide. The six
        /// coordinates give two indices, and PrimitiveCount = 6 / 6 = 1.
        /// </summary>
        private static void AddLineNode(Group topNode, Point3d pt1, Point3d pt2)
        {
            Lines curLine = new Lines(topNode._StorageProvider, LineFormat.ContinuousLines);

            List<double> positionList = new List<double>();

            if (false == pt1.isEqualTo(pt2))
            {
                positionList.Add(pt1.x);
                positionList.Add(pt1.y);
                positionList.Add(pt1.z);
                positionList.Add(pt2.x);
                positionList.Add(pt2.y);
                positionList.Add(pt2.z);

                int count = positionList.Count;
                float[] positions = new float[count];
                for (int i = 0; i < count; i++)
                {
                    positions[i] = (float)positionList[i];
                }
                int[] indices = new int[count / 3];
                for (int i = 0; i < count / 3; i++)
                {
                    indices[i] = i;
                }
                curLine.Positions = positions;
                curLine.Indices = indices;
                curLine.PrimitiveCount = count / 6;

                Instance inst = new Instance(curLine);
                topNode.AddNode(inst);
            }

        }


        /// <summary>
        /// Draws the extension line as a 1-pixel yellow line. The node carries XformMatrix because
        /// the line's end points come from the manipulator in its own space.
        /// </summary>
        private void CreateExtensionNodeGraphics(Group topNode)
        {
            if (m_showExtLine == false)
            {
                return;
            }

            const byte Layer = 254;//below triad (layer 255).

            Group extensionNode = new Group(topNode._StorageProvider);
            extensionNode.Attributes.SetDepthPriority((byte)32, (byte)(0xff & 0x70));
            extensionNode.Attributes.SetDepthLayer(Layer, (byte)(0xff & 0x70));

            LineAppearance lineApp = new LineAppearance(topNode._StorageProvider);
            lineApp.Color = Color.Yellow;
            lineApp.Style = LineAppearance.LineStyle.Solid;
            lineApp.Space = LineAppearance.WeightSpace.Pixel;
            lineApp.Weight = 1f;
            LineAppearanceAttribute lineAppAttrib = new LineAppearanceAttribute(lineApp);
            extensionNode.Attributes.Add(lineAppAttrib);

            if (m_showExtLine)
            {
                AddLineNode(extensionNode, mExtLine.mStartPt, mExtLine.mEndPt);
            }

            extensionNode.Attributes.SetTransform((Modifier as PointManipModifier).XformMatrix, PersistentAttributePack.AllViewports, true);
            extensionNode.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, PersistentAttributePack.AllViewports);

            topNode.AddNode(extensionNode);

        }

        /// <summary>
        /// Each inner list is a flat run of x,y,z values forming one polyline. Twelve values give
        /// four points and PrimitiveCount = 4 − 1 = 3 segments. Returns null for null or empty
        /// data. The curves are tagged with this handle and made unselectable and unclipped.
        /// </summary>
        private Node CreateCurvePreviewGraphicsNode(Group topNode, List<List<double>> curveData, System.Drawing.Color color)
        {
            if (curveData == null || curveData.Count == 0)
            {
                return null;
            }

            Group curvePreviewNode = new Group(topNode._StorageProvider);
            curvePreviewNode.Attributes.SetDepthPriority((byte)32, (byte)(0xff & 0x70));
            curvePreviewNode.Attributes.SetDepthLayer(254/*below triad*/, (byte)(0xff & 0x70));
            LineAppearance lineApp = new LineAppearance(topNode._StorageProvider);
            lineApp.Color = color;
            lineApp.Style = LineAppearance.LineStyle.Solid;
            lineApp.Space = LineAppearance.WeightSpace.Pixel;
            lineApp.Weight = 2f;
            LineAppearanceAttribute lineAppAttrib = new LineAppearanceAttribute(lineApp);
            curvePreviewNode.Attributes.Add(lineAppAttrib);

            foreach (var curve in curveData)
            {
                int count = curve.Count;
                float[] positions = new float[count];
                for (int i = 0; i < count; i++)
                {
                    positions[i] = (float)curve[i];
                }
                int[] indices = new int[(int)(count / 3)];
                for (int i = 0; i < (count / 3); i++)
                {
                    indices[i] = i;
                }

                Lines previewLine = new Lines(curvePreviewNode._StorageProvider, LineFormat.ContinuousLines);
                previewLine.Positions = positions;
                previewLine.Indices = indices;
                previewLine.PrimitiveCount = (count / 3) - 1;
                previewLine.PickPriority = (byte)9;

                Instance inst = new Instance(previewLine);
                curvePreviewNode.AddNode(inst);
            }

            curvePreviewNode.UserData = this;
            curvePreviewNode.Attributes.SetClipability(false, PersistentAttributePack.AllViewports);
            curvePreviewNode.Attributes.SetDepthLayer((byte)255, PersistentAttributePack.AllViewports);
            curvePreviewNode.Attributes.SetSelectability(false, PersistentAttributePack.AllViewports);
            curvePreviewNode.Attributes.SetTransform((Modifier as PointManipModifier).XformMatrix, PersistentAttributePack.AllViewports, true);
            curvePreviewNode.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, PersistentAttributePack.AllViewports);

            return curvePreviewNode;
        }

        /// <summary>
        /// Drawn in LINE_COLOR while old-curve data exists, which is between drag start and drag
        /// end or abort.
        /// </summary>
        private void CreateOldCurvePreviewGraphics(Group topNode)
        {
            if (mOldCurvePreviewData.Count == 0 || topNode == null)
            {
                return;
            }

            Group oldCurvePreviewNode = new Group(topNode._StorageProvider);
            oldCurvePreviewNode.AddNode(CreateCurvePreviewGraphicsNode(topNode, mOldCurvePreviewData, LINE_COLOR));
            topNode.AddNode(oldCurvePreviewNode);
        }

        /// <summary>
        /// Draws the along-curve curves in cyan and groups them with a dark gray circle of radius 4
        /// at each preview point. Each circle is translated through XformMatrix, pixel-scaled and
        /// billboarded, so it always faces the viewer at a fixed screen size.
        /// </summary>
        private void CreateAlongCurvePreviewGraphics(Group topNode)
        {
            if (m_showAlongCurvePreview == false)
            {
                return;
            }

            Group AlongCurvePreviewNode = new Group(topNode._StorageProvider);
            AlongCurvePreviewNode.AddNode(CreateCurvePreviewGraphicsNode(topNode, mAlongCurvePreviewData, System.Drawing.Color.Cyan));
            Group extensionNode = new Group(topNode._StorageProvider);
            extensionNode.Attributes.SetDepthPriority((byte)32, (byte)(0xff & 0x70));
            extensionNode.Attributes.SetDepthLayer(254/*below triad*/, (byte)(0xff & 0x70));
            LineAppearance lineApp = new LineAppearance(topNode._StorageProvider);
            lineApp.Color = Color.FromArgb(56, 56, 56);
            lineApp.Style = LineAppearance.LineStyle.Solid;
            lineApp.Space = LineAppearance.WeightSpace.Pixel;
            lineApp.Weight = 2f;
            LineAppearanceAttribute lineAppAttrib = new LineAppearanceAttribute(lineApp);
            extensionNode.Attributes.Add(lineAppAttrib);

            // Draw Auto-Right angle circle preview
            foreach (var point in mPreviewPoints)
            {
                Lines previewLine = Geometry.CreateCircle(topNode._StorageProvider, Point3d.kOrigin, Vector3d.kAxisZ, 4);
                previewLine.Normals = null;
                Instance inst = new Instance(previewLine);

                Matrix3d curMatrix = new Matrix3d(true);
                curMatrix.setTranslation((Modifier as PointManipModifier).XformMatrix * point);
                inst.Attributes.SetTransform(curMatrix, PersistentAttributePack.AllViewports, true);

                PixelScalingAttribute pixelScale = new PixelScalingAttribute(1f);
                inst.Attributes.Add(pixelScale);

                BillboardingAttribute billboarding = new BillboardingAttribute();
                inst.Attributes.Add(billboarding);

                extensionNode.AddNode(inst);
            }

            extensionNode.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, PersistentAttributePack.AllViewports);
            AlongCurvePreviewNode.AddNode(extensionNode);
            topNode.AddNode(AlongCurvePreviewNode);
        }

        /// <summary>
        /// Rebuilds geometry with the already stored mCurGrabShape without deciding the shape
        /// again. It creates the node if none is registered yet.
        /// </summary>
        internal void UpdateNodeGeometry()
        {
            Group existningNode = GetNodeForUpdate(UniqueIdentifier) as Group;
            if (null != existningNode)
            {
                UpdateNodeGraphics(existningNode);
            }
            else
            {
                CreateGraphicalRepresentation(ModelModifier.GraphicsCache as Group);
            }
        }

        /// <summary>
        /// Builds 24 vertices, four per face, each with that face's own normal, and indexes them as
        /// 12 triangles. Length runs along X, width along Y and height along Z. The call with
        /// (14,7,7) spans ±7 in X and ±3.5 in Y and Z.
        /// </summary>
        private Triangles CreateCuboid(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, double length, double width, double height)
        {
                Triangles cuboid = new Triangles(provider, TriangleFormat.TriangleList);
                cuboid.PrimitiveCount = 12;

                double halfLen = length * 0.5;
                double halfWid = width * 0.5;
                double halfHeight = height * 0.5;

                float[] positions = new float[]
                {
                    (float)-halfLen, (float)-halfWid, (float)+halfHeight,  (float)+halfLen, (float)-halfWid, (float)+halfHeight,  (float)-halfLen, (float)+halfWid, (float)+halfHeight,  (float)+halfLen, (float)+halfWid, (float)+halfHeight, 
                    (float)-halfLen, (float)-halfWid, (float)-halfHeight,  (float)+halfLen, (float)-halfWid, (float)-halfHeight,  (float)-halfLen, (float)+halfWid, (float)-halfHeight,  (float)+halfLen, (float)+halfWid, (float)-halfHeight,
                    (float)+halfLen, (float)-halfWid, (float)+halfHeight,  (float)+halfLen, (float)-halfWid, (float)-halfHeight,  (float)+halfLen, (float)+halfWid, (float)+halfHeight,  (float)+halfLen, (float)+halfWid, (float)-halfHeight,
                    (float)-halfLen, (float)-halfWid, (float)+halfHeight,  (float)-halfLen, (float)-halfWid, (float)-halfHeight,  (float)-halfLen, (float)+halfWid, (float)+halfHeight,  (float)-halfLen, (float)+halfWid, (float)-halfHeight,
                    (float)-halfLen, (float)+halfWid, (float)+halfHeight,  (float)+halfLen, (float)+halfWid, (float)+halfHeight,  (float)-halfLen, (float)+halfWid, (float)-halfHeight,  (float)+halfLen, (float)+halfWid, (float)-halfHeight,
                    (float)-halfLen, (float)-halfWid, (float)+halfHeight,  (float)-halfLen, (float)-halfWid, (float)-halfHeight,  (float)+halfLen, (float)-halfWid, (float)+halfHeight,  (float)+halfLen, (float)-halfWid, (float)-halfHeight,
                    };

                float[] normals = new float[]
                {
                    0.0f, 0.0f, 1.0f,  0.0f, 0.0f, 1.0f,  0.0f, 0.0f, 1.0f,  0.0f, 0.0f, 1.0f, 
                    0.0f, 0.0f, -1.0f,  0.0f, 0.0f, -1.0f,  0.0f, 0.0f, -1.0f,  0.0f, 0.0f, -1.0f, 
                    1.0f, 0.0f, 0.0f,  1.0f, 0.0f, 0.0f,  1.0f, 0.0f, 0.0f,  1.0f, 0.0f, 0.0f, 
                    -1.0f, 0.0f, 0.0f,  -1.0f, 0.0f, 0.0f,  -1.0f, 0.0f, 0.0f,  -1.0f, 0.0f, 0.0f, 
                    0.0f, 1.0f, 0.0f,  0.0f, 1.0f, 0.0f,  0.0f, 1.0f, 0.0f,  0.0f, 1.0f, 0.0f, 
                    0.0f, -1.0f, 0.0f,  0.0f, -1.0f, 0.0f,  0.0f, -1.0f, 0.0f,  0.0f, -1.0f, 0.0f
                };

                int[] towardInds = new int[]
                {
                    0,1,2, 2,1,3,
                    5,4,6, 5,6,7,
                    8,9,10, 10,9,11,
                    13,12,14, 13,14,15,
                    16,17,18, 18,17,19,
                    21,20,22, 21,22,23
                };

                cuboid.Positions = positions;
                cuboid.Normals = normals;
                cuboid.Indices = towardInds;

                return cuboid;
        }

        /// <summary>
        /// row is the number of steps around the ring and column the number of steps around the
        /// tube, half as many. With 48 segments, column is 24 and there are 48×24 = 1152 vertices.
        /// Vertex (i,j) sits at a·(sin, cos) of the ring angle, where a = torusRadius +
        /// circleRadius·cos of the tube angle, with z = −circleRadius·sin of the tube angle.
        /// </summary>
        private Triangles CreateTorus(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageProvider provider, double torusRadius, double circleRadius, int segments)
        {
            int row = segments;
            int column = row / 2;
            const double PI = 3.14159265358979323846264;

            double columnAngle = 2 * PI / column;
            double rowAngle = 2 * PI / row;

            int positionLength = 3 * row * column;
            float[] positions = new float[positionLength];

            int normalLength = 3 * row * column;
            float[] normals = new float[normalLength];

            for (int i = 0; i < row; ++i)
            {
                for (int j = 0; j < column; ++j)
                {
                    double a = torusRadius + circleRadius * System.Math.Cos(j * columnAngle);
                    double x = System.Math.Sin(i * rowAngle);
                    double y = System.Math.Cos(i * rowAngle);
                    double z = System.Math.Sin(j * columnAngle);

                    int vi = column * i + j;
                    vi *= 3;

                    positions[vi + 0] = (float)(a * x);
                    positions[vi + 1] = (float)(a * y);
                    positions[vi + 2] = -(float)(circleRadius * z);

                    a = System.Math.Cos(j * columnAngle);

                    normals[vi + 0] = (float)(a * x);
                    normals[vi + 1] = (float)(a * y);
                    normals[vi + 2] = -(float)z;
                }
            }

            // Each ring step emits column+1 index pairs linking ring i to ring i+1, modulo row.
            // The extra pair at j == column repeats j = 0 to close the tube. For 48 segments that
            // is 48×2×25 = 2400 indices.
            int indexLength = row * 2 * (column + 1);
            int[] indices = new int[indexLength];

            for (int i = 0; i < row; ++i)
            {
                for (int j = 0; j <= column; ++j)
                {
                    if (j < column)
                    {
                        indices[2 * (column + 1) * i + 2 * j] = i * column + j;
                        indices[2 * (column + 1) * i + 2 * j + 1] = ((i + 1) % row) * column + j;
                    }
                    else
                    {
                        indices[2 * (column + 1) * i + 2 * j] = i * column;
                        indices[2 * (column + 1) * i + 2 * j + 1] = ((i + 1) % row) * column;
                    }
                }
            }

            // For 48 segments this is 47×24×2 = 2256.
            int primitiveCount = (row - 1) * column * 2;

            Triangles torus = new Triangles(provider, TriangleFormat.TriangleStrip);
            torus.PrimitiveCount = primitiveCount;
            torus.Positions = positions;
            torus.Normals = normals;
            torus.Indices = indices;

            return torus;
        }

        /// <summary>
        /// Reset empties the group before it is refilled, so repeated calls do not stack shapes.
        /// The node and every instance carry this handle as UserData. A torus also gets a circle
        /// outline whose radius of 3.5 matches the torus radius. Depth layer 255 sits above the
        /// previews' layer 254.
        /// </summary>
        internal void UpdateNodeGraphics(Group ptNode)
        {
            if (null == ptNode)
            {
                return;
            }
            ptNode.Reset();
            ptNode.UserData = this;
            PointManipModifier pointManipModifier = Modifier as PointManipModifier;

            Instance grabHandleInst = null;
            Triangles grabHandleShape = null;

            switch (mCurGrabShape)
            {
                case GrabShape.Sphere:
                    grabHandleShape = Geometry.CreateSphere(ptNode._StorageProvider, Point3d.kOrigin, 5.0);
                    break;

                case GrabShape.Cube:
                    grabHandleShape = Geometry.CreateBox(ptNode._StorageProvider, Point3d.kOrigin, 7);
                    break;

                case GrabShape.Cuboid:
                    grabHandleShape = CreateCuboid(ptNode._StorageProvider, 14, 7, 7);
                    break;

                case GrabShape.Torus:
                    grabHandleShape = CreateTorus(ptNode._StorageProvider, 3.5, 2, 48);
                    break;
            }

            grabHandleInst = new Instance(grabHandleShape);
            grabHandleInst.UserData = this;
            ptNode.AddNode(grabHandleInst);

            if (mCurGrabShape == GrabShape.Torus)
            {
                Lines grabHandleMaximumExecutionShape = Geometry.CreateCircle(ptNode._StorageProvider, Point3d.kOrigin, Vector3d.kAxisZ, 3.5);
                grabHandleMaximumExecutionShape.Normals = null;
                Instance grabHandleMaximumExecutionInst = new Instance(grabHandleMaximumExecutionShape);
                grabHandleMaximumExecutionInst.UserData = this;
                ptNode.AddNode(grabHandleMaximumExecutionInst);
            }

            ptNode.Attributes.SetDepthLayer((byte)255, (byte)(0xff & 0x35));
            ptNode.Attributes.SetLongevity(LongevityAttribute.Durations.Temporary, (byte)(0xff & 0x35));

        }

        private enum GrabShape
        {
            Sphere = 0,
            Cube = 1,
            Cuboid = 2,
            Torus = 3
        };

        /// <summary>
        /// Colour of the old-curve preview polylines.
        /// </summary>
        private static System.Drawing.Color LINE_COLOR = System.Drawing.Color.FromArgb(52, 117, 205);

        #endregion

        #region Implementation data

        /// <summary>
        /// Press point minus the handle's screen projection. It is subtracted from every later
        /// mouse point in the drag.
        /// </summary>
        Vector2d mDragOffset = Vector2d.kZeroVec;
        Point3d mInitialPosition = Point3d.kOrigin;
        Point3d mCurrentPosition = Point3d.kOrigin;
        private int mId = -1;
        private bool mbDraggable = true;
        /// <summary>
        /// Throttle state for OnDragMove: the last processed mouse location and the summed squared
        /// distances since then.
        /// </summary>
        private Point mDragLastPositionScreen;
        private int mSkippedDragMovePixels;
        private bool mbIsSnap = false;
        private bool mbIsDragging = false;
        private bool mbIsEndpoint = false;
        private bool mbIsTriadToggled = false;
        GrabShape mCurGrabShape = GrabShape.Sphere;
        TagIdType mAlongCurveId = TagIdType.kNull;
        /// <summary>
        /// Null when the owning modifier's controller is not an FIEditEdgeController.
        /// </summary>
        FIEdgePointManipulator mEdgePointManip;
        LineSegData mExtLine = new LineSegData();
        bool m_showExtLine = false;
        bool m_showAlongCurvePreview = false;
        /// <summary>
        /// Flat x,y,z polylines from the manipulator, filled during a drag and cleared at its end
        /// or abort. The old-curve and along-curve lists are drawn by separate preview builders.
        /// </summary>
        List<List<double>> mOldCurvePreviewData = new List<List<double>>();
        List<List<double>> mAlongCurvePreviewData = new List<List<double>>();
        /// <summary>
        /// Points where the along-curve preview draws its small circles.
        /// </summary>
        List<Point3d> mPreviewPoints = new List<Point3d>();

        #endregion
    }
}
