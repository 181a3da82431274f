/*
 * A drag handle for one axis of a triad manipulator. It draws a gray shaft, a cone and a cap disc
 * at the current position, and it colours and fades them from the modifier state. While the
 * modifier is enabled it also adds animated tooltip arrows. During inferencing the snapping
 * framework first collects this axis's snap sources, filters and validates candidate entities, and
 * then reports pre-selected or selected snaps. Each report goes through
 * CalDragDataAndUpdateGraphic, which turns the snap geometry into a signed DraggedDistance along
 * the axis and redraws. Graphics are built once under the "arrowGroup" key; later updates either
 * rebuild them or only move, recolour and show or hide that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// One translation axis of the triad. The base handle supplies mCurrentPosition,
    /// mInitialPosition, mDirection and DraggedDistance, and this class adds the drawing, the
    /// tooltips and the snap-to-entity mapping.
    /// </summary>
    class FreewayTriadAxis : LinearGrabHandle, IFreewayTriadModifierComponent
    {
        /// <summary>
        /// Checked by CreateGraphicalRepresentation, which builds nothing while it is false, and
        /// applied as node visibility on the light update path.
        /// </summary>
        private bool mVisible = true;
        /// <summary>
        /// When set and the axis is not active, UpdateColor draws it at one-third opacity.
        /// </summary>
        private bool mTransperent = false;

        /// <summary>
        /// Which triad component this axis is, fixed at construction and exposed read-only through
        /// Type.
        /// </summary>
        FreewayTriadModifier.ModifierComponentType mType;

        /// <summary>
        /// Position and direction go to the base grab handle, which measures drags along the
        /// direction from the initial position.
        /// </summary>
        public FreewayTriadAxis(FreewayModelInferenceModifier modifier, Point3d initialPos, 
            Vector3d direction, FreewayTriadModifier.ModifierComponentType type)
            : base(modifier, initialPos, direction)
        {
            mType = type;
        }

        /// <summary>
        /// Subscribed to the triad modifier's tooltip event in OnModifierEnabled. The modifier
        /// raises it for each of its components, so the handler only draws when the event names
        /// this axis.
        /// </summary>
        void FreewayTriadAxis_OnDrawToolTip(object sender, FreewayTriadModifierToolTipEventsArgs args)
        {
            // Reference comparison: the scene nodes carry this instance as UserData, so a tooltip
            // raised for a picked node resolves to the same object.
            if (args.mToolTipModifierComponent.Object == this)
            {
                // The cast assumes the active sheet is a 3D model sheet, whose scene top node owns
                // the tooltip geometry.
                Autodesk.Catalyst.Components.Display.Scene.Group topNode = (this.Modifier.Document.ActiveSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D).Scene.TopNode;

                // Two arrows, one along the axis and one against it. Each start offset is a base
                // value plus the travel distance times cos(mTime), so as time advances the arrows
                // swing back and forth between base minus travel and base plus travel; at time 0
                // they sit at the far end, base plus travel.
                Group arrowUpToolTip = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(topNode, mCurrentPosition, mDirection, FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_UP_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(arrowUpToolTip);
                Group arrowDownToolTip = (Modifier as FreewayTriadModifier).createTranslationArrowToolTip(topNode, mCurrentPosition, -mDirection, FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DOWN_START_POINT + FreewayTriadModifier.TRIAD_ARROW_TOOLTIP_DISTANCE_TRAVELLED * Math.Cos(args.mTime), args.mOpacityFactor);
                args.mToolTipNodes.Add(arrowDownToolTip);
            }
        }

        /// <summary>
        /// Where the HUD widget for this axis is anchored: just past the arrow tip, so it stays
        /// clear of the drawn handle.
        /// </summary>
        internal override Point3d? HUDReferencePosition
        {
            get
            {
                // The cone position plus the cone length is the tip offset in device units. It is
                // converted to a world length at the current position along the axis, so the
                // anchor follows the on-screen arrow size at any zoom.
                double distance = FwModifier.ModelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(mCurrentPosition, mDirection), FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION + FreewayTriadModifier.TRIAD_AXIS_CONE_LENGTH);

                Vector3d vecToDisplayHUDWidgetAt = distance * this.mDirection;
                return new Point3d(mCurrentPosition + vecToDisplayHUDWidgetAt);
            }
        }

        /// <summary>
        /// Either rebuilds the graphics completely or, on the cheaper path, reuses the group that
        /// CreateGraphicalRepresentation registered under "arrowGroup".
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            // The triad modifier decides when geometry must be rebuilt. In that case the old nodes
            // are dropped before new ones are added to the graphics cache, so no duplicate arrow
            // remains.
            if ((Modifier as FreewayTriadModifier).RecreateGraphics)
            {
                ClearNodesForThisComponent();
                CreateComponentGraphicalRepresentation(FwModifier.GraphicsCache as Group);
            }
            else
            {
                // Null when CreateGraphicalRepresentation returned early because the axis was
                // hidden; the light path then changes nothing.
                Group arrowGrp = GetNodeForUpdate("arrowGroup") as Group;
                if (arrowGrp != null)
                {
                    // The arrow geometry is modelled around the origin, so moving the handle only
                    // needs a pure translation to the current position, the same transform built
                    // at creation.
                    Point3d pt = mCurrentPosition;
                    Matrix3d another = new Matrix3d(true);
                    another.setTranslation(pt);
                    arrowGrp.Attributes.SetTransform(another, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting, true, null);
                    this.UpdateColor(arrowGrp);
                    arrowGrp.Attributes.SetVisibility(mVisible, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
                }

            }

        }

        /// <summary>
        /// Builds the arrow in local coordinates with the shaft starting at the origin and pointing
        /// along mDirection, then translates the whole group to mCurrentPosition. The group is
        /// added to topNode and registered for later updates.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Autodesk.Catalyst.Components.Display.Scene.Group topNode)
        {
            // A hidden axis gets no nodes and no "arrowGroup" entry, so a later update has nothing
            // to show until the graphics are recreated.
            if (!Visible)
                return;

            Autodesk.Catalyst.Components.Display.Scene.Group scene = new Autodesk.Catalyst.Components.Display.Scene.Group(topNode._StorageProvider);
            // Tagging the group and each pickable instance with this axis lets picks and tooltip
            // events be traced back to it.
            scene.UserData = this as FreewayTriadAxis;
            #region  Compute some default bits of this for use in arrows
            // The arrow head starts at the cone-position offset along the axis. This same point is
            // the end of the gray shaft and the centre of the cap disc.
            Point3d arrowHeadCenter = Point3d.kOrigin + mDirection * FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION;

            // The disc faces against the axis and has the cone's radius, so it closes the open
            // base of the cone.
            Geometry disc = Geometry.CreateDisc(scene._StorageProvider, arrowHeadCenter, -mDirection, FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS);
           
            disc.PickPriority = 10;
            Instance discInst = new Instance(disc);
            discInst.UserData = this as FreewayTriadAxis;
            discInst.Attributes.SetClipability(false, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            discInst.Attributes.SetSelectability(mSelectivity, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            
            scene.AddNode(discInst);
            #endregion Compute some default bits of this for use in arrows

            #region Add node between grab handle and arrow max
            // draw a gray line for the portion that is not included in this linear grab handle and arrow head.
            Node line = FreewayModifierGraphicsFactory.CreateLine(scene, Point3d.kOrigin, Point3d.kOrigin + mDirection * FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION, System.Drawing.Color.Gray);
            line.Attributes.SetSelectability(false, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            scene.AddNode(line);
            #endregion

            #region  Add node for arrow head
            // A cylinder with one radius of 0 forms the cone. Its base and the disc share the same
            // radius and centre, and both get pick priority 10.
            Geometry cone = Geometry.CreateCylinder(scene._StorageProvider, arrowHeadCenter, mDirection, 0.0, FreewayTriadModifier.TRIAD_AXIS_CONE_RADIUS, FreewayTriadModifier.TRIAD_AXIS_CONE_LENGTH);
            
            cone.PickPriority = 10;
            Instance coneInst = new Instance(cone);
            coneInst.UserData = this as FreewayTriadAxis;
            coneInst.Attributes.SetClipability(false, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            coneInst.Attributes.SetSelectability(mSelectivity, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            
            scene.AddNode(coneInst);
            #endregion


            // The translation is applied to the group after all children are added, so the shaft,
            // disc and cone move together.
            Point3d pt = mCurrentPosition;
            Matrix3d xform = new Matrix3d(true);
            xform.setTranslation(pt);
            scene.Attributes.SetTransform(xform, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting, true, null);

            // Pixel scaling keeps the arrow a fixed screen size. HUDReferencePosition relies on
            // this when it converts the same constants from device size to world size.
            PixelScalingAttribute pixelScalingAttribute = new PixelScalingAttribute(1.0f);
            scene.Attributes.Add(pixelScalingAttribute);

            this.UpdateColor(scene);
            scene.Attributes.SetDepthLayer(255, NodeAttributes.kDraw);
            scene.Attributes.SetSelectability(mSelectivity, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
            // The bounds are read after the transform is set, so they describe the arrow at its
            // current position.
            mBounds = scene.Bounds;

            // The group lasts one frame for drawing, which fits the rebuild path that clears and
            // recreates the nodes.
            scene.Attributes.SetLongevity(LongevityAttribute.Durations.kFrame, NodeAttributes.kDraw);

            topNode.AddNode(scene);
            // The key must match the one used in UpdateGraphicalRepresentation.
            AddNodeForUpdate("arrowGroup", scene);
        }

        #region Utility

        /// <summary>
        /// Colour rules: a disabled modifier uses the disabled colour. An enabled one uses the
        /// selection colour when this axis is highlighted in the document or active, and the
        /// display colour otherwise.
        /// </summary>
        protected override void UpdateColor(Autodesk.Catalyst.Components.Display.Scene.Node node)
        {
            System.Drawing.Color currColor = mDisplayColor;
            // The highlight check only runs while the modifier is enabled, so a disabled axis
            // never shows the selection colour.
            if (Modifier.Enabled )
            {
                PathedObject objPath = new PathedObject(this);
                if (Modifier.Document.HighlightSet.Contains(objPath) || this.Active)
                {
                    currColor = mSelectionColor;
                }
            }
            else
                currColor = mDisabledColor;

            StdMaterial mat = new StdMaterial(node._StorageProvider);
            mat.AmbientColor = currColor;
            mat.DiffuseColor = currColor;
            // Example: an inactive axis that is transparent or not selectable is drawn at opacity
            // 0.33, but once it becomes active it is opaque whatever those flags say.
            if (!this.Active && (mTransperent || !this.mSelectivity))
            {
                mat.Opacity = 0.33f;
            }
            else
            {
                mat.Opacity = 1.0f;
            }

            node.Attributes.SetAppearance(mat, NodeAttributes.kDraw | NodeAttributes.kSnapping | NodeAttributes.kSelecting);
        }

        #endregion

        /// <summary>
        /// Rebuilds the HUD dimension from the initial to the current position along the drag
        /// direction, then anchors the reference point and adds the dimension graphics under
        /// topNode.
        /// </summary>
        public override void UpdateDimension(Group topNode)
        {
            var doc = this.FwModifier;

            LinearDimensionData dimData = new LinearDimensionData(HUDModifier,
                mCurrentPosition, mInitialPosition, this.DragDirection);
            // Lets the user re-anchor the dimension while this axis is being dragged.
            dimData.mbSupportsReanchor = true;
            CreateOrUpdateHUDDimension(dimData);

            // Need to do this after making the dim visible
            UpdateHUDReferencePoint(mCurrentPosition);

            AddDisplayDimensionGraphics(topNode);
        }

        /// <summary>
        /// Drag input is ignored while the shared reorientation glyph is in reorientation mode, so
        /// DraggedDistance keeps its last value.
        /// </summary>
        protected override void UpdateDragData(DragEventContext context)
        {
            if (FreewayTriadReorientationGlyph.Instance.ReorientationModeOn)
            {
                return;
            }
            base.UpdateDragData(context);
        }

        #region Attributes
        /// <summary>
        /// The component kind passed in at construction. It has no setter.
        /// </summary>
        public FreewayTriadModifier.ModifierComponentType Type
        {
            get
            {
                return mType;
            }
        }

        /// <summary>
        /// Plain flag. Setting it does not redraw; the new value only takes effect on the next
        /// create or update pass.
        /// </summary>
        public bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                mVisible = value;
            }
        }

        /// <summary>
        /// Plain flag read by UpdateColor; like Visible, it only shows on the next update.
        /// </summary>
        public bool Transperancy
        {
            get
            {
                return mTransperent;
            }
            set
            {
                mTransperent = value;
            }
        }
        #endregion

        #region Inferencing

        /// <summary>
        /// Calls must pair with OnModifierDisabled. Each enable adds one more subscription, and a
        /// second enable without a disable would draw the tooltip twice.
        /// </summary>
        public override void OnModifierEnabled()
        {
            (FwModifier as FreewayTriadModifier).OnDrawToolTip += new FreewayTriadModifier.DrawToolTipHandler(FreewayTriadAxis_OnDrawToolTip);
            base.OnModifierEnabled();
        }

        /// <summary>
        /// A new delegate over the same instance and method compares equal in C#, so this removes
        /// the handler added on enable.
        /// </summary>
        public override void OnModifierDisabled()
        {
            (FwModifier as FreewayTriadModifier).OnDrawToolTip -= new FreewayTriadModifier.DrawToolTipHandler(FreewayTriadAxis_OnDrawToolTip);
            base.OnModifierDisabled();
        }

        /// <summary>
        /// Builds the entity filter by OR-ing the allowed kinds for each source. An empty list, or
        /// sources of other types, yields None.
        /// </summary>
        public override SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources)
        {
            // A Plane source accepts the widest set of targets. A Cylinder source accepts only
            // planar faces, cylindrical faces and work planes. A Point3d source accepts planar
            // faces, work planes, vertices, work points, edges and work axes.
            SnappedSelection.eEntityType filter = SnappedSelection.eEntityType.None;

            foreach (var s in sources)
            {
                if (s is Plane)
                    filter |= SnappedSelection.eEntityType.PlanarFace |
                              SnappedSelection.eEntityType.CylindricalFace |
                              SnappedSelection.eEntityType.WorkPlane |
                              SnappedSelection.eEntityType.WorkPoint |
                              SnappedSelection.eEntityType.ConicalFace |
                              SnappedSelection.eEntityType.ToroidalFace |
                              SnappedSelection.eEntityType.SphericalFace;
                else if (s is Cylinder)
                    filter |= SnappedSelection.eEntityType.PlanarFace |
                              SnappedSelection.eEntityType.CylindricalFace |
                              SnappedSelection.eEntityType.WorkPlane;
                else if (s is Point3d) //This is irregular, but when we pass in wpts, we don't pass in the vector
                    filter |= SnappedSelection.eEntityType.PlanarFace | 
                              SnappedSelection.eEntityType.WorkPlane |
                              SnappedSelection.eEntityType.Vertex |
                              SnappedSelection.eEntityType.WorkPoint |
                              SnappedSelection.eEntityType.Edge |
                              SnappedSelection.eEntityType.WorkAxis;
            }
            return filter;
        }

        /// <summary>
        /// For a planar source snapped to a cylindrical or toroidal target, adds a magenta line
        /// along the target's axis as visual feedback. Other combinations add nothing.
        /// </summary>
        public override void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref List<Node> nodes)
        {
            if (sel.SnapSource is Plane)
            {
                if (sel.SnapTarget is Cylinder ||
                    sel.SnapTarget is Torus)
                {
                    Point3d refAxisOrigin;
                    Vector3d refAxisDirection;

                    FreewayProviderInformationForFace fpif = (sel.PathedObject.Object as Face).ProviderInformation as FreewayProviderInformationForFace;
                    
                    // The face kind decides where the axis comes from. A cylindrical face uses the
                    // snapped cylinder's origin and axis. A conical face reads the cone from the
                    // face data. Anything else is used only if the target is a torus.
                    if (FIBodyUtility.IsFaceCylindrical(fpif.mFaceID))
                    {
                        refAxisOrigin = (sel.SnapTarget as Cylinder).origin;
                        refAxisDirection = (sel.SnapTarget as Cylinder).axisOfSymmetry;
                    }
                    else if (FIBodyUtility.IsFaceConical(fpif.mFaceID))
                    {
                        // The cone axis and base point come from the face in the body's own
                        // coordinates. The occurrence's net transformation carries them into world
                        // space so they match the snapped geometry.
                        Matrix3d netXform = new FreewayOccurrencePath(sel.PathedObject).NetTransformation;
                        refAxisDirection = netXform* FIBodyUtility.GetConeAxis(fpif.mFaceID);
                        refAxisOrigin = netXform* FIBodyUtility.GetConeBasePoint(fpif.mFaceID);
                    }
                    else
                    {
                        // Reached for a Cylinder target whose face is neither cylindrical nor
                        // conical. No axis can be derived, so no tooltip node is added.
                        if (sel.SnapTarget is Torus)
                        {
                            refAxisDirection = (sel.SnapTarget as Torus).Axis;
                            refAxisOrigin = (sel.SnapTarget as Torus).Center;
                        }
                        else
                        {
                            return;
                        }
                    }

                    Autodesk.Catalyst.Components.Model.Objects.ModelDocument vDoc = Modifier.Application.ActiveDocument as Autodesk.Catalyst.Components.Model.Objects.ModelDocument;

                    Group topNode = vDoc.ActiveModelSheet.Scene.TopNode;

                    View v = (vDoc as FreewayDocument).Sheet3D.Scene.View;
                    // The reference line gets the world length that matches the triad's shaft
                    // length on screen at the target axis origin, so both read as the same size.
                    double reqLength = vDoc.DefaultModelWindow.GetWorldSizeForDeviceSize(new Ray3d(refAxisOrigin, refAxisDirection), FreewayTriadModifier.TRIAD_AXIS_CONE_POSITION);

                    nodes.Add(CreateReferenceAxis(topNode._StorageProvider, refAxisDirection, refAxisOrigin, reqLength, v.Direction));
                }
            }
        }

        /// <summary>
        /// Builds a two-point magenta line group from origin to origin plus length times dir. The
        /// line weight is in device pixels, so its thickness does not change with zoom.
        /// </summary>
        static Node CreateReferenceAxis(IStorageProvider provider, Vector3d dir, Point3d origin, double length, Vector3d planeNormal)
        {
            Group g = new Group(provider);

            Point3d pt1 = origin;
            Point3d pt2 = origin + dir * length;

            Lines line = new Lines(provider, Lines.Joins.kSegment);

            // A single segment: one index pair (0, 1) over the two vertices, with PrimitiveCount
            // 1.
            float[] lineVertices = new float[] { (float)pt1.x, (float)pt1.y, (float)pt1.z, (float)pt2.x, (float)pt2.y, (float)pt2.z };
            int[] indices = new int[] { 0, 1 };
            line.Positions = lineVertices;
            line.Indices = indices;
            line.PrimitiveCount = 1;

            Instance il = new Instance(line);
            g.AddNode(il);

            // Excluded from snapping and put on depth layer 253, so the feedback line is not
            // itself picked up as a snap target.
            g.Attributes.SetSelectability(false, NodeAttributes.kSnapping);
            g.Attributes.SetDepthLayer(253, NodeAttributes.kSnapping);

            var attr = new LineAppearanceAttribute(new LineAppearance(g._StorageProvider)
            {
                Style = LineAppearance.LineStyle.kSolid,
                Space = LineAppearance.WeightSpace.kDevice,
                Weight = 2.0f,
                Color = System.Drawing.Color.Magenta
            });
            attr.Priority = 255;
            g.Attributes.Add(attr);

             return g;
        }

        /// <summary>
        /// Offers one snap source: a plane through the initial position with the axis as its
        /// normal. Assigning through the indexer replaces any entry already stored under an equal
        /// key.
        /// </summary>
        public override void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources)
        {
            var fwDoc = this.FwModifier;
            // End-point, perpendicular and point-on-surface references are what
            // CalDragDataAndUpdateGraphic converts into a distance along the axis.
            sources[new Plane(mInitialPosition, mDirection)] = SnappedSelection.eSnapReferenceType.EndPoint | 
                                                                SnappedSelection.eSnapReferenceType.Perpendicular |
                                                                SnappedSelection.eSnapReferenceType.PointOnSurface;
        }

        //We want to prevent inferencing from returning information from itself.
        public override void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Autodesk.Catalyst.Components.Inferencing.Operands.Operand> list)
        {
            // Asks the active interactor which source produced the selection for this axis. When
            // there is no interactor that implements the snap interface, the source counts as the
            // modifier.
            FreewayTriadModifier fwModifier = FwModifier as FreewayTriadModifier;
            Freeway.CommandFramework.Inferencing.IImplementsInteractiveEntitySnap activeInteractiveEntitySnap = fwModifier.ActiveInteractor as Freeway.CommandFramework.Inferencing.IImplementsInteractiveEntitySnap;
            Freeway.CommandFramework.Inferencing.FreewayInteractiveEntityInferenceEvaluator.InferenceSource activeSelectionSource = Freeway.CommandFramework.Inferencing.FreewayInteractiveEntityInferenceEvaluator.InferenceSource.Modifier;

            if (activeInteractiveEntitySnap != null)
                activeSelectionSource = activeInteractiveEntitySnap.InteractiveEntitySnap_GetSourceProvider(this.UniqueIdentifier);

            // Operands from any source other than the modifier are discarded, so only this axis's
            // own inferences remain in the list.
            if (activeSelectionSource != Freeway.CommandFramework.Inferencing.FreewayInteractiveEntityInferenceEvaluator.InferenceSource.Modifier)
                list.Clear();

            if (sel.SnapTarget is Plane)
            {
                Plane tgt = sel.SnapTarget as Plane;
                if (sel.SnapSource is Plane)
                {
                    return; //When translating along a shaft, we don't want anything to come from planar 
                            //surfaces as they will always contend and make the behavior of the manipulator unpredictable
                }
            }
            else if (sel.SnapTarget is Cylinder)
            {
                Cylinder tgt = sel.SnapTarget as Cylinder;
                Plane srcPlane = sel.SnapSource as Plane;
            }
        }

        /// <summary>
        /// Decides whether a snap candidate can be turned into a distance along this axis. Any
        /// target and source pair not handled below returns false.
        /// </summary>
        public override bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel)
        {
            var fwDoc = this.FwModifier;
            FreewayOccurrencePath fop = new FreewayOccurrencePath(sel.PathedObject);

            // A planar target helps only when its normal is not perpendicular to the axis. A plane
            // parallel to the axis is never crossed by a drag, so it falls through to false.
            if (sel.SnapTarget is Plane)
            {
                Vector3d dir = mDirection;
                Plane tgt = sel.SnapTarget as Plane;
                // Each source branch below projects the target's plane point onto a line through
                // the source and accepts only a nonzero offset. A zero offset means the source
                // already lies on the target, so there is nothing to move.
                if (!tgt.normal.isPerpendicularTo(dir))
                {
                    // For a point source the line runs along the axis. For a plane source it runs
                    // along that plane's normal.
                    if (sel.SnapSource is Point3d)
                    {
                        Line3d srcLine = new Line3d((Point3d)sel.SnapSource, mDirection);
                        Vector3d diff = srcLine.closestPointTo(tgt.pointOnPlane) - (Point3d)sel.SnapSource;
                        if (!diff.isZeroLength())
                            return true;
                    }
                    else if (sel.SnapSource is Plane)
                    {
                        Plane srcPlane = sel.SnapSource as Plane;
                        Line3d srcLine = new Line3d(srcPlane.pointOnPlane, srcPlane.normal);
                        Vector3d diff = srcLine.closestPointTo(tgt.pointOnPlane) - srcPlane.pointOnPlane;
                        if (!diff.isZeroLength())
                            return true;
                    }
                    else if (sel.SnapSource is Cylinder)
                    {
                        // For a cylinder source the offset is measured from the cylinder surface.
                        // The closest point on the cylinder's axis is pushed out by the radius
                        // toward the target's plane point, and a plane is built there facing the
                        // target.
                        var srcCylinder = sel.SnapSource as Cylinder;
                        var srcLine = new Line3d(tgt.pointOnPlane, tgt.normal);
                        var srcClosestPointOnCylinder = srcLine.closestPointTo(srcCylinder.origin);
                        var srcVector = tgt.pointOnPlane - srcClosestPointOnCylinder;
                        var targetPlane = new Plane(srcClosestPointOnCylinder + srcVector.normal() * srcCylinder.radius, srcVector.normal());
                        var srcLine1 = new Line3d(targetPlane.pointOnPlane, targetPlane.normal);
                        var diff = srcLine1.closestPointTo(tgt.pointOnPlane) - targetPlane.pointOnPlane;
                        if (!diff.isZeroLength())
                            return true;
                    }
                }
            }
            else if (sel.SnapTarget is Cylinder)
            {
                Cylinder tgt = sel.SnapTarget as Cylinder;
                if (sel.SnapSource is Cylinder)
                {
                }
                else if (sel.SnapSource is Plane)
                {
                    // Valid only when the cylinder's axis is perpendicular to the drag axis, so
                    // the drag moves across the cylinder rather than along it.
                    if (!tgt.axisOfSymmetry.isPerpendicularTo(mDirection))
                        return false;
                    else
                        return true;
                }
            }
            else if (sel.SnapTarget is Point3d)
            {
                // Point targets are always accepted; the drag distance is worked out later in
                // CalDragDataAndUpdateGraphic.
                return true; //we could compute a valid result per source, but there is not necessarily 
                //a unique answer, so just cancel
            }

            else if (sel.SnapTarget is Line3d)
            {
                // Valid when the line through the source point along the axis meets the target
                // line. The intersection point itself is computed again when the selection is
                // applied.
                if (sel.SnapSource is Point3d)
                {
                    Line3d qright = new Line3d((Point3d)sel.SnapSource, mDirection);
                    Point3d tmp = new Point3d();
                    if (qright.intersectWith(sel.SnapTarget as Line3d, ref tmp))
                        return true;
                }
            }
            else if (sel.SnapTarget is LineSeg3d)
            {
                if (sel.SnapSource is Point3d)
                {
                    Line3d qright = new Line3d((Point3d)sel.SnapSource, mDirection);
                    Point3d tmp = new Point3d();
                    if (qright.intersectWith(sel.SnapTarget as LineSeg3d, ref tmp))
                        return true;
                }
            }

            else if (sel.SnapTarget is Torus)
            {
                if (sel.SnapSource is Plane)
                {
                    if (!(sel.SnapTarget as Torus).Axis.isPerpendicularTo(mDirection))
                        return false;
                    else
                        return true;
                }
            }
            else if (sel.SnapTarget is Cone)
            {
                //valid only when source is plane and is perpendicular to cone axis
                Matrix3d netXform = new FreewayOccurrencePath(sel.PathedObject).NetTransformation;
                // The cone axis is read from the face data and moved into world space before the
                // perpendicular test, as in the tooltip code.
                FreewayProviderInformationForFace fpif = (sel.PathedObject.Object as Face).ProviderInformation as FreewayProviderInformationForFace;
                Vector3d refAxisDirection = netXform * FIBodyUtility.GetConeAxis(fpif.mFaceID);

                if (sel.SnapSource is Plane)
                {
                    if (!refAxisDirection.isPerpendicularTo(mDirection))
                        return false;
                    else
                        return true;
                }
            }

            // Catches unhandled target types and handled targets whose checks failed.
            return false;
        }

        /// <summary>
        /// Converts a snapped selection into a signed DraggedDistance from the initial position. It
        /// is called for both pre-selection and final selection. Any pair not handled below leaves
        /// the distance at 0, which returns the handle to its initial position.
        /// </summary>
        private void CalDragDataAndUpdateGraphic(SnappedSelection sel)
        {
            // Snapped Selection contains two entities
            // 1) The source - the entity / thing that initiated the operation, in our case the "source" is the manipulator 
            // 2) The target - "target" is the geometry we are snapping to, for our case - this can be a vertex, edge, workgeometry or body
            // We always need to recompute the mapping from vector to axial distance whenever this function is called as we are aware that there may or may not be a source and we need to know if the axes are colinear or parallel etc...

            var fwDoc = this.FwModifier;
            FreewayOccurrencePath fop = new FreewayOccurrencePath(sel.PathedObject);

            // Stays 0 whenever a branch finds a zero-length offset or has no case for the source.
            double dragDistance = 0;

            if (sel.SnapTarget is Plane)
            {
                Plane tgt = sel.SnapTarget as Plane;
                if (sel.SnapSource is Plane)
                {
                    Plane srcPlane = sel.SnapSource as Plane;
                    Line3d srcLine = new Line3d(srcPlane.pointOnPlane, srcPlane.normal);
                    Vector3d diff = srcLine.closestPointTo(tgt.pointOnPlane) - srcPlane.pointOnPlane;

                    // A signed distance: the offset lies along the source plane normal, so
                    // dividing its length by the cosine to the drag axis gives the travel along
                    // the axis, and a negative cosine makes it negative. With a 10 unit offset at
                    // 60 degrees to the axis, the scale is 0.5 and the drag is 20. A zero-length
                    // offset has no unit vector, so it leaves the drag at 0.
                    if (!diff.isZeroLength())
                    {
                        double scale = mDirection.normal().dotProduct(diff.normal());
                        dragDistance = diff.length() / scale;
                    }
                }
                else if (sel.SnapSource is Cylinder)
                {
                    // Same surface-offset construction as in
                    // InteractiveEntitySnap_IsValidSelection. The travel is measured from the
                    // cylinder surface facing the target, not from its axis.
                    var srcCylinder = sel.SnapSource as Cylinder;
                    var srcLine = new Line3d(tgt.pointOnPlane, tgt.normal);
                    var srcClosestPointOnCylinder = srcLine.closestPointTo(srcCylinder.origin);
                    var srcVector = tgt.pointOnPlane - srcClosestPointOnCylinder;
                    var targetPlane = new Plane(srcClosestPointOnCylinder + srcVector.normal() * srcCylinder.radius, srcVector.normal());

                    var srcLine1 = new Line3d(targetPlane.pointOnPlane, targetPlane.normal);
                    var diff = srcLine1.closestPointTo(tgt.pointOnPlane) - targetPlane.pointOnPlane;
                    if (!diff.isZeroLength())
                    {
                        double scale = mDirection.normal().dotProduct(diff.normal());
                        dragDistance = diff.length() / scale;
                    }
                }
                else if (sel.SnapSource is Point3d)
                {
                    //We think we'll always be Coincident
                    Point3d src = (Point3d)sel.SnapSource;
                    // A plane through the source point with the axis as its normal. The target's
                    // plane point is projected onto the axis, and the offset is scaled by the
                    // cosine as in the plane-source case.
                    var virtPlane = new Plane(src, mDirection);
                    var srcLine1 = new Line3d(virtPlane.pointOnPlane, virtPlane.normal);
                    var diff = srcLine1.closestPointTo(tgt.pointOnPlane) - virtPlane.pointOnPlane;

                    if (!diff.isZeroLength())
                    {
                        double scale = mDirection.normal().dotProduct(diff.normal());
                        dragDistance = diff.length() / scale;
                    }
                }
            }
            else if (sel.SnapTarget is Cylinder)
            {
                Cylinder tgt = sel.SnapTarget as Cylinder;
                if (sel.SnapSource is Plane)
                {
                    Plane srcPlane = (sel.SnapSource as Plane);
                    var srcPlaneAsLine = new Line3d(srcPlane.pointOnPlane, srcPlane.normal);
                    // Tangent snaps move the source plane to touch the near or far side of the
                    // cylinder. Example: the source plane is at the origin with normal +z, and the
                    // cylinder origin projects to z = 10 with radius 2. The bounce point is then
                    // at z = 12 for farthest or z = 8 for nearest. With the axis along +z the drag
                    // is 12 or 8.
                    if (sel.SnapType == SnappedSelection.eSnapReferenceType.FarthestTangent ||
                    sel.SnapType == SnappedSelection.eSnapReferenceType.NearestTangent)
                    {
                        //We perform the following steps
                        //1) Snap point of object == arc snap
                        //2) Create a plane at the point on the arc (the point that was an anchor)
                        //3) Create a bouncing plane from the point we snapped on the arc that is same as the plane we are dragging along
                        //4) Find the intersection of the bouncing plane with the source plane.
                        //5) Compute the vector to the source plane from the initial anchor point and the point that was computed in 4th step from the arc face. 

                        Point3d arcSnapped = srcPlaneAsLine.closestPointTo(tgt.origin);
                        Point3d arcPicked = srcPlaneAsLine.closestPointTo(sel.PickItem.PointWorld);
                        Point3d bouncingSnapPoint = new Point3d();

                        //If on the surface, we need to pick a point on the surface - this could be two options
                        if (srcPlane.isOn(tgt.origin))
                        {
                            // When the cylinder origin lies on the source plane, the tangent
                            // points are one radius either side along the normal: plus for
                            // farthest, minus for nearest.
                            Point3d tmp1 = srcPlane.pointOnPlane + srcPlane.normal * tgt.radius;
                            Point3d tmp2 = srcPlane.pointOnPlane + srcPlane.normal * -tgt.radius;
                            bouncingSnapPoint = (sel.SnapType == SnappedSelection.eSnapReferenceType.FarthestTangent) ?
                                              tmp1 : tmp2;
                        }
                        else
                        {
                            // The offset to the projected origin keeps its direction and has the
                            // radius added or subtracted, which moves the touch point to the far
                            // or near side.
                            var diff = arcSnapped - srcPlane.pointOnPlane;
                            Point3d tmp1 = srcPlane.pointOnPlane + diff.normal() * (diff.length() + tgt.radius);
                            Point3d tmp2 = srcPlane.pointOnPlane + diff.normal() * (diff.length() - tgt.radius);
                            bouncingSnapPoint = (sel.SnapType == SnappedSelection.eSnapReferenceType.FarthestTangent) ?
                                               tmp1 : tmp2;
                        }

                        // A plane through the bounce point, parallel to the source plane. The
                        // vector to it along the source normal, divided by the cosine to the axis,
                        // gives the drag.
                        Plane bouncingPlane = new Plane(bouncingSnapPoint, srcPlane.normal);

                        Vector3d vectorToPlane = srcPlaneAsLine.closestPointTo(bouncingPlane.pointOnPlane) - srcPlane.pointOnPlane;

                        if (!vectorToPlane.isZeroLength())
                        {
                            double scale = mDirection.normal().dotProduct(vectorToPlane.normal());
                            dragDistance = vectorToPlane.length() / scale;
                        }
                    }
                    else
                    {
                        //This is a simple mapping - drag the plane through but this time snap to the "COP" of the solid
                        if (!srcPlane.isOn(tgt.origin))
                        {
                            // Without a tangent snap, the source plane is dragged through the
                            // cylinder's origin. The isOn check keeps this offset nonzero, so its
                            // unit vector exists. When the origin is already on the plane, the
                            // drag stays 0.
                            Plane COPPlane = new Plane(tgt.origin, srcPlane.normal);
                            Vector3d vectorToPlane = srcPlaneAsLine.closestPointTo(COPPlane.pointOnPlane) - srcPlane.pointOnPlane;

                            double scale = mDirection.normal().dotProduct(vectorToPlane.normal());
                            dragDistance = vectorToPlane.length() / scale;
                        }
                    }
                }
                else if (sel.SnapSource is Cylinder)
                {
                }
            }
            else if (sel.SnapTarget is Point3d)
            {
                if (sel.SnapSource is Plane)
                {
                    //1) The source is a plane - that implies the target is a plane perpendicular to the source that we cross from and we compute the distance along this shaft to the target
                    //2) The source is a cylinder - that implies the source cylinder could contain the target - meaning that the source and target are colinear that (essentially we cross over to a cylinder) and need to compute the translation appropriately
                    Line3d srcPlaneNormalLine = new Line3d((sel.SnapSource as Plane).pointOnPlane, (sel.SnapSource as Plane).normal);
                    Point3d PointTgt = (Point3d)sel.SnapTarget;
                    Vector3d diff = srcPlaneNormalLine.closestPointTo(PointTgt) - (sel.SnapSource as Plane).pointOnPlane;

                    // The distance is along the source plane's normal, without the cosine scaling.
                    // The sign follows that normal: a point 5 units behind the plane gives -5.
                    double dir = (diff.isCodirectionalTo((sel.SnapSource as Plane).normal, Tol.defaultTol)) ? 1.0 : -1.0;

                    dragDistance = diff.length() * dir;
                }
                else if (sel.SnapSource is Cylinder)
                {
                }
                else if (sel.SnapSource is Point3d)
                {
                    // The target point is projected onto the line through the source along the
                    // axis. The distance is measured from the initial handle position, not from
                    // the source point.
                    Line3d qright = new Line3d((Point3d)sel.SnapSource, mDirection);
                    Point3d tmp = (Point3d)sel.SnapTarget;
                    Vector3d diff = qright.closestPointTo(tmp) - mInitialPosition;

                    // Positive when the offset points along the axis and negative otherwise. A
                    // zero offset gives 0 whichever sign is chosen.
                    double dir = (diff.isCodirectionalTo(mDirection, Tol.defaultTol)) ? 1.0 : -1.0;

                    dragDistance = diff.length() * dir;    
                }
            }
            else if (sel.SnapTarget is LineSeg3d)
            {
                if (sel.SnapSource is Point3d)
                {
                    Line3d qright = new Line3d((Point3d)sel.SnapSource, mDirection);
                    Point3d tmp = new Point3d();
                    // Only an actual crossing with the segment moves the handle. With no
                    // intersection the drag stays 0.
                    if (qright.intersectWith(sel.SnapTarget as LineSeg3d, ref tmp))
                    {
                        Vector3d diff = qright.closestPointTo(tmp) - mInitialPosition;

                        double dir = (diff.isCodirectionalTo(mDirection, Tol.defaultTol)) ? 1.0 : -1.0;

                        dragDistance = diff.length() * dir;
                    }
                }
            }

            else if (sel.SnapTarget is Line3d)
            {
                if (sel.SnapSource is Point3d)
                {
                    Line3d qright = new Line3d((Point3d)sel.SnapSource, mDirection);
                    Point3d tmp = new Point3d();
                    if (qright.intersectWith(sel.SnapTarget as Line3d, ref tmp))
                    {
                        Vector3d diff = qright.closestPointTo(tmp) - mInitialPosition;

                        double dir = (diff.isCodirectionalTo(mDirection, Tol.defaultTol)) ? 1.0 : -1.0;

                        dragDistance = diff.length() * dir;
                    }
                }
            }
            else if (sel.SnapTarget is Cone)
            {
                if (sel.SnapSource is Plane)
                {
                    // The cone's base point, moved into world space, plays the role of a
                    // cylinder's origin: the source plane is dragged until it passes through that
                    // point.
                    Matrix3d netXform = new FreewayOccurrencePath(sel.PathedObject).NetTransformation;
                    FreewayProviderInformationForFace fpif = (sel.PathedObject.Object as Face).ProviderInformation as FreewayProviderInformationForFace;
                    Point3d refAxisOrigin = netXform * FIBodyUtility.GetConeBasePoint(fpif.mFaceID);

                    var srcPlane = sel.SnapSource as Plane;
                    var srcLine = new Line3d(srcPlane.pointOnPlane, srcPlane.normal);

                    var tmpTargetPlane = new Plane(refAxisOrigin, srcPlane.normal);

                    var vectorToPlane = srcLine.closestPointTo(tmpTargetPlane.pointOnPlane) - srcPlane.pointOnPlane;
                    if (!vectorToPlane.isZeroLength())
                    {
                        double scale = mDirection.normal().dotProduct(vectorToPlane.normal());
                        dragDistance = vectorToPlane.length() / scale;
                    }
                }
            }
            else if (sel.SnapTarget is Torus)
            {
                if (sel.SnapSource is Plane)
                {
                    //In case of torus, we use snap source, compare it to the center of the torus.
                    var fromPlane = sel.SnapSource as Plane;
                    var fromLine = new Line3d(fromPlane.pointOnPlane, fromPlane.normal);

                    // For a torus the source plane is dragged until it passes through the torus
                    // centre, scaled by the cosine to the axis as in the other plane cases.
                    var targetPlane = new Plane((sel.SnapTarget as Torus).Center, fromPlane.normal);

                    var vectorToPlane = fromLine.closestPointTo(targetPlane.pointOnPlane) - fromPlane.pointOnPlane;
                    if (!vectorToPlane.isZeroLength())
                    {
                        double scale = mDirection.normal().dotProduct(vectorToPlane.normal());
                        dragDistance = vectorToPlane.length() / scale;
                    }
                }
            }
            // Redraws only when the distance changed, so repeated snaps that map to the same
            // distance cost no graphics update.
            if (DraggedDistance != dragDistance)
            {
                DraggedDistance = dragDistance;
                UpdateGraphics();
            }
        }
        /// <summary>
        /// Hover feedback: moves the handle to the snapped distance and raises a Changing event
        /// without ending the drag.
        /// </summary>
        public override void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel)
        {
            CalDragDataAndUpdateGraphic(sel);
            this.FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.Changing));
        }
        /// <summary>
        /// Commits the snap: applies the same distance and raises End carrying the selection, so
        /// listeners can finish the operation with it.
        /// </summary>
        public override void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel)
        {
            CalDragDataAndUpdateGraphic(sel);
            this.FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End, sel));
        }

        /// <summary>
        /// Returns null and never reports any current selection as invalid.
        /// </summary>
        public override List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels)
        {
            return null;
        }

        // This method is only used for feedback at the moment. It does not need to consider the inflated selections.
        public override String InteractiveEntitySnap_GetPromptText(SnappedSelection sel)
        {
            // Returns the same "to face" prompt whatever the selection is.
            return CommandFrameworkRes.IDS_INFERENCING_PROMPTTEXT_TOFACE;
        }

        #endregion
    }

}
