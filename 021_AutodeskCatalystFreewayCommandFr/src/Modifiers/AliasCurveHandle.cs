/*
 * Draws one curve handle of a curve network modifier as a group of polylines in the scene, built
 * from the tessellation of the edges whose tags it holds. Geometry comes either from the
 * modifier's curve network controller (when the handle is marked dirty) or from the document's
 * edges, and an entities tracker maps tags that no longer resolve to their updated tags.
 * UpdateGraphicalRepresentation either refreshes the node already registered under
 * UniqueIdentifier or creates and registers a new one, and UpdateColor picks line color and weight
 * from highlight, selection, hold and override state. GetApproximatePercentage turns a point near
 * the curve into a fraction of its length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
//
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
//
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A modifier component standing for one curve made of one or more edges; the edge tag list is
    /// shared state read by the geometry, identity and tracking code.
    /// </summary>
    public class AliasCurveHandle : FreewayModifierComponent
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AliasCurveHandle"/> class.
        /// </summary>
        /// <param name="modifier">The modifier.</param>
        /// <param name="edgeIds">Corresponding edges' Id.</param>
        internal AliasCurveHandle(FreewayModifier modifier, List<TagIdType> edgeIds, bool bSelectable)
            : base(modifier)
        {
            // Stored before any graphics exist because UpdateColor applies it as the node's
            // selectability on every color refresh.
            mbSelectable = bSelectable;
            // The caller's list object is kept, not copied, and must be non-empty because the
            // identifier on the next line reads its first entry.
            mEdgeIds = edgeIds;
            // The first edge tag fixes the key under which the scene node is registered and later
            // found by GetNodeForUpdate and Clear.
            UniqueIdentifier = ModifierIdentification.AliasCurveHandleId + mEdgeIds[0].ToString();
            // The tracker has to exist before any geometry update, since tags that stop resolving
            // in the document are mapped through it.
            BuildTrackInstEnts(modifier.Document as FreewayDocument);
            //ensure that we've hooked up event for send client notification to controller.
            AdviseSelectionEvents();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Used by UpdateColor only while CanOverrideDefaultColor is true and the handle is neither
        /// highlighted, selected nor held.
        /// </summary>
        public Color OverrideColor
        {
            get { return mOverrideColor; }
            set { mOverrideColor = value; }
        }
        /// <summary>
        /// Pixel-space line weight; like the color, it yields to highlight, selection and hold
        /// weights in UpdateColor.
        /// </summary>
        public float OverrideWeight
        {
            get { return mOverrideWeight; }
            set { mOverrideWeight = value; }
        }
        public bool CanOverrideDefaultColor
        {
            get { return mbOverrideDefaultColor; }
            set { mbOverrideDefaultColor = value; }
        }
        public bool CanOverrideDefaultWeight
        {
            get { return mbOverrideDefaultWeight; }
            set { mbOverrideDefaultWeight = value; }
        }
        public bool Selected
        {
            get { return mbSelected; }
            set { mbSelected = value; }
        }
        /// <summary>
        /// When held, UpdateColor chooses the locked or unlocked color from Locked and the held
        /// weight from the modifier.
        /// </summary>
        public bool Holded
        {
            get { return mHolded; }
            set { mHolded = value; }
        }
        public bool Locked
        {
            get { return mLocked; }
            set { mLocked = value; }
        }
        /// <summary>
        /// A dirty handle takes its geometry from the controller's tessellation first and is always
        /// drawn on depth layer 254.
        /// </summary>
        public bool Dirty
        {
            get { return mDirty; }
            set { mDirty = value; }
        }
        public TagIdType EdgeId
        {
            get
            {
                // Resolves the first stored tag through the document and, if that is no longer an
                // edge, through the tracker; the result is the tag held in the edge's provider
                // information, which can differ from the stored one, or null if neither source
                // yields an edge.
                FreewayDocument doc = Document as FreewayDocument;
                Entity entity = doc.GetEntityFromTag(mEdgeIds[0]);
                Edge edge = entity as Edge;
                if (edge == null)
                {
                    edge = mEntitiesTracker.GetEntity(mEdgeIds[0]) as Edge;
                }
                if (edge != null)
                {
                    FreewayProviderInformationForEdge edgeInfo = edge.ProviderInformation as FreewayProviderInformationForEdge;
                    return edgeInfo.mEdgeID;
                }
                return null;
            }
        }
        public Edge Edge
        {
            get
            {
                // Goes through EdgeId, so the first stored tag is resolved twice: once to read the
                // current tag, then again to fetch the edge for that tag.
                FreewayDocument doc = Document as FreewayDocument;
                Entity entity = doc.GetEntityFromTag(EdgeId);
                Edge edge = entity as Edge;
                if (edge == null)
                {
                    edge = mEntitiesTracker.GetEntity(EdgeId) as Edge;
                }
                return edge;
            }
        }
        public List<TagIdType> EdgeIds
        {
            get
            {
                // Returns a fresh copy, so callers cannot change the handle's list through the
                // result.
                var ret = new List<TagIdType>();
                foreach (TagIdType item in mEdgeIds)
                {
                    ret.Add(item);
                }
                return ret;
            }
            set
            {
                // While this flag is set, UpdateGraphicalRepresentation returns without touching
                // the node, so no redraw reads the list mid-swap.
                mDuringUpdateEdgeIds = true;
                // Empties the old list object before the new one is assigned; the new list is kept
                // by reference.
                mEdgeIds.Clear();
                mEdgeIds = value;
                mDuringUpdateEdgeIds = false;
            }
        }
        /// <summary>
        /// Rejects null and duplicates, returning false in both cases; the tracker is not rebuilt
        /// for the added tag.
        /// </summary>
        public bool AddEdgeByTag(TagIdType edgeId)
        {
            if (edgeId == null) return false;
            if (mEdgeIds.Contains(edgeId)) return false;
            mEdgeIds.Add(edgeId);
            return true;
        }
        public bool RemoveEdgeByTag(TagIdType edgeId)
        {
            if (edgeId == null) return false;
            var ret = mEdgeIds.Remove(edgeId);
            return ret;
        }
        public bool Contains(TagIdType edgeId)
        {
            if (edgeId == null) return false;
            return mEdgeIds.Contains(edgeId);
        }
        /// <summary>
        /// True as soon as any given tag is held by this handle; null or empty input gives false.
        /// </summary>
        internal bool Contains( List<TagIdType> edgeIds )
        {
            if ( edgeIds == null || edgeIds.Count == 0 ) return false;
            foreach ( TagIdType edgeIdId in edgeIds )
            {
                if ( Contains( edgeIdId ) ) return true;
            }
            return false;
        }
        /// <summary>
        /// Clear any graphical representation of the handle to prepare for deletion.
        /// </summary>
        /// <param name="ModifierGroup">The parent group to remove any node.</param>
        public void Clear(Group ModifierGroup)
        {
            // Without a parent group there is nothing to detach, so the node stays registered.
            if ( ModifierGroup == null )
                return;
            
            Node node = GetNodeForUpdate( UniqueIdentifier );
            if ( node != null )
            {
                // Hidden before removal so the node does not show in a frame drawn before the
                // removal takes effect.
                node.Attributes.SetVisibility( false, Merge.Clear );
                ModifierGroup.RemoveNode( node );
            }
        }
        #endregion
        #region Superclass Overrides
        /// <summary>
        /// Update the graphical representation of this curve.
        /// called after the creation of graphic component or update due to other graphic while locating this component.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            // Skips the refresh while EdgeIds is being replaced.
            if ( mDuringUpdateEdgeIds )
                return;

            Node node = GetNodeForUpdate( UniqueIdentifier );
            if ( node != null )
            {//same state
                // Any exception while rebuilding geometry or color is swallowed, leaving the node
                // as it was drawn last.
                try
                {
                    UpdateGeometryData( node as Group );
                    UpdateColor( node );
                }
                catch ( System.Exception )//entity removed, we cannot create further VH out of it
                {
                }
                return;
            }
            else
            {//new creation or VH's state changed
                // No node is registered under UniqueIdentifier yet, so a new one is built under
                // the modifier's graphics cache.
                CreateGraphicalRepresentation( ModelModifier.GraphicsCache as Group );
            }
        }
        protected override void CreateGraphicalRepresentation( Group topNode )
        {
            // Null when the owning modifier is not an AliasCurveNetworkModifier; then nothing is
            // added or registered.
            Group node = CreateCurveModifierNode( topNode );
            if ( node == null )
                return;

            // Colored before it is added and registered, so it never enters the scene with default
            // line attributes.
            UpdateColor( node );
            // add the new node and store it for possible updates
            topNode.AddNode( node );
            AddNodeForUpdate( UniqueIdentifier, node );
        }
        protected override void UpdateColor(Node node)
        {
            // Precedence, from highest: highlight while the modifier is in preselect mode and the
            // handle is in the highlight set, then selected, then held, then override values, then
            // the modifier defaults.
            AliasCurveNetworkModifier modifier = Modifier as AliasCurveNetworkModifier;
            Color color = modifier.DefaultColor;
            if (mbOverrideDefaultColor)
            {
                color = mOverrideColor;
            }
            float weight = modifier.LineWeight;
            if (mbOverrideDefaultWeight)
            {
                weight = mOverrideWeight;
            }
            //preselect | highlight be first
            if (modifier.InPreSelectMode && Document.HighlightSet.Contains(new PathedObject(this)) )
            {
                color = modifier.HighlightColor;
                weight = modifier.HighlightWeight;
            }
            else if (Selected)
            {
                color = modifier.SelectedColor;
                weight = modifier.SelectedWeight;
            }
            else if (Holded)
            {
                // Held handles keep the held weight whichever of the locked or unlocked colors
                // applies.
                if (Locked)
                {
                    color = modifier.LockedColor;
                }
                else
                {
                    color = modifier.UnlockedColor;
                }
                weight = modifier.HoldedWeight;
            }

            //set color of duck nodes
            var ducks = ( node as Group ).GetChildrenList();
            foreach ( Node duck in ducks )
            {
                Instance inst = duck as Instance;
                if ( inst != null )
                {
                    Lines lines = inst.Geometry as Lines;
                    if ( lines != null )
                    {
                        lines.Colors = new Color[] { color };
                    }
                }
            }

            LineAppearance lineApperance = new LineAppearance( node._StorageProvider );
            lineApperance.Color = color;
            lineApperance.Weight = weight;
            // Weight is in pixels, so the line looks equally thick at any zoom.
            lineApperance.Space = LineAppearance.WeightSpace.PixelSpace;
            lineApperance.Style = LineAppearance.LineStyle.Solid;
            // Set on the group with priority 255 so the group's line appearance applies alongside
            // the per-child colors set above.
            node.Attributes.SetLineAppearance( lineApperance, Merge.Clear );
            (node.Attributes.LineAppearanceAttribute as LineAppearanceAttribute).Priority = 255;

            //if node is not selected , the node won't respond the pick operation in a viewport to get the manipulator selected
            node.Attributes.SetSelectability( mbSelectable, Merge.Clear );
        }
        #endregion
        #region Client Notifications
        /// <summary>
        /// Drag begin, move and end only forward to the base class; no handle state changes here.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
        }

        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
        }
        
        
        /// <summary>
        /// Aborting a drag leaves the handle unchanged.
        /// </summary>
        internal override void OnDragAbort()
        {
        }

        #endregion
        #region Internal and Private Methods
        /// <summary>
        /// With a null document no tracker is built at all; otherwise an existing tracker is
        /// reused, cleared and made to track the current tags.
        /// </summary>
        private void BuildTrackInstEnts(FreewayDocument doc)
        {
            if (doc == null) return;
            if (mEntitiesTracker == null)
            {
                mEntitiesTracker = new EntitiesTracker(doc);
            }

            mEntitiesTracker.Clear();
            mEntitiesTracker.CreateTrackInstEnt(mEdgeIds);
        }

        /// <summary>
        /// Compares tag lists in order; null input returns true, and lists of different length or
        /// with any differing position return false.
        /// </summary>
        internal bool IsEqualTo( List<TagIdType> edgeIds )
        {
            if (edgeIds == null)
                return true;
            if (edgeIds.Count != mEdgeIds.Count)
                return false;
            var count = edgeIds.Count;
            if (count == 0)
                return true;
            // Fast check!
            if (edgeIds[0] != mEdgeIds[0]
                && edgeIds[count - 1] != edgeIds[count - 1])
                return false;

            // Full position-by-position comparison, so the same tags in another order count as
            // different.
            for (var i = 0; i < count; i++)
            {
                if (edgeIds[i] != mEdgeIds[i])
                    return false;
            }
            return true;
        }

        internal Group CreateCurveModifierNode(Node topNode)
        {
            AliasCurveNetworkModifier modifier = Modifier as AliasCurveNetworkModifier;
            if (modifier == null) return null;

            // The group's user data points back to this handle, so a pick on the group leads to
            // the handle.
            Group curveNode = new Group ( topNode._StorageProvider );
            curveNode.UserData = this;//"this" indicates the attribute target object
            UpdateGeometryData( curveNode );

            return curveNode;
        }
        private void UpdateGeometryData( Group curveNode )
        {
            if ( curveNode == null )
                return;

            AliasCurveNetworkModifier modifier = Modifier as AliasCurveNetworkModifier;
            if ( modifier == null )
                return;

            FreewayDocument doc = Document as FreewayDocument;
            List<List<double>> tessData = null;
            bool bGetData = false;
            // For a dirty handle each tag is tried in turn, replaced by the tracker's updated tag
            // when it no longer resolves to an edge, and the first tessellation the controller
            // returns wins; if none is returned the document's edges are used.
            if (mDirty)
            {
                bGetData = false;
                TagIdType dirtyTagId;
                foreach (TagIdType edge in mEdgeIds)
                {
                    dirtyTagId = edge;
                    if (!IsValidEdgeId(doc, dirtyTagId))
                    {
                        dirtyTagId=mEntitiesTracker.GetUpdatedTagId(dirtyTagId);
                    }
                    bGetData = modifier.CurveNetController.GetCurveTessellation(dirtyTagId, out tessData);
                    if (bGetData)
                        break;
                }
                if (!bGetData)
                {
                    GetCurveTessellationByFusionEdges(doc, out tessData);
                }
            }
            else
            {
                GetCurveTessellationByFusionEdges(doc, out tessData);
            }
            // With no tessellation the existing children are kept.
            if (tessData == null) return;

            // Old polylines are dropped so every refresh rebuilds the children from current data.
            curveNode.Reset();
            foreach (List<double> singleCurveData in tessData)
            {
                // Each list is a flat run of x, y, z values; e.g. 12 doubles give 4 vertices,
                // indices 0 to 3 and 3 polyline segments.
                int count = singleCurveData.Count;
                float[] positions = new float[count];
                for (int j = 0; j < count; j++)
                {
                    positions[j] = ( float ) ( singleCurveData[j] );
                }
                int[] index = new int[count / 3];
                for (int m = 0; m < count / 3; m++ )
                {
                    index[m] = m;
                }

                Lines curveGeometry = new Lines(curveNode._StorageProvider, LineFormat.Polyline);
                curveGeometry.Positions = positions;
                curveGeometry.Indices = index;
                // A polyline of n vertices has n - 1 segments, which is the primitive count here.
                curveGeometry.PrimitiveCount = count / 3 - 1;
                // Picking targets the explicit vertices of the polyline.
                curveGeometry.PickPriority = PickPriority.ExplicitVertices;
                Instance curveInstance = new Instance(curveGeometry);
                curveNode.AddNode(curveInstance);
            }
            
            curveNode.UserData = this;
            
            //char 254 is used to indicate that modeling line which may be highlighted as selected or need to interact with user
            if (mbNeedDepthLayer || Selected || Holded || mDirty) {
                // Set when preselected, selected, held or dirty; otherwise the attribute is
                // removed so a handle that leaves these states drops back to normal depth.
                curveNode.Attributes.SetDepthLayer(254, Merge.Clear);
            }
            else // make sure to remove depth layer we set here
            {
                curveNode.Attributes.Remove( Autodesk.Catalyst.Components.Display.Attributes.Attribute.AttributeTypes.DepthLayer );
            }

            // needed for blending
            curveNode.Attributes.SetTransform(modifier.XformMatrix, Merge.Clear);

            // not persistent, 
            curveNode.Attributes.SetLongevity(LongevityAttribute.Durations.TransientFrame, Merge.Clear);
        }
        /// <summary>
        /// Returns the fraction of curve length up to the point on the tessellation nearest
        /// currentPnt, or 0 when the modifier is missing or the controller gives no tessellation
        /// for attachedEdgeId.
        /// </summary>
        public double GetApproximatePercentage(TagIdType attachedEdgeId, Point3d startPnt, Point3d currentPnt, bool needCurveReverse)
        {
            // The segment list is scratch shared across calls and rebuilt from scratch here.
            mAllLineSegs.Clear();
            List<List<double>> tessData = null;
            bool bGetData = false;
            AliasCurveNetworkModifier modifier = Modifier as AliasCurveNetworkModifier;
            if (modifier == null)
                return 0;

            bGetData = modifier.CurveNetController.GetCurveTessellation(attachedEdgeId, out tessData);
            if (!bGetData)
            {
                return 0;
            }

            List<Point3d> tempPnts = new List<Point3d>();
            foreach (List<double> singleCurveData in tessData)
            {
                tempPnts.Clear();
                int count = singleCurveData.Count;
                float[] positions = new float[count];
                for (int j = 0; j < count; j++)
                {
                    positions[j] = (float)( singleCurveData[j] );
                }
                int[] index = new int[count / 3];
                for (int m = 0; m < count / 3; m++)
                {
                    index[m] = m;
                    int startIndex = m * 3;
                    Point3d pnt = new Point3d(positions[startIndex], positions[startIndex + 1], positions[startIndex + 2]);
                    // Points are taken through the modifier's transform so distances match the
                    // displayed curve.
                    pnt = modifier.XformMatrix * pnt;
                    tempPnts.Add(pnt);
                }

                // Segments run from the last vertex back to the first; e.g. vertices P0, P1, P2
                // give segments P2 to P1 then P1 to P0, so length is measured from the curve's
                // end.
                for (int n = tempPnts.Count - 1; n > 0; n--)
                {
                    mAllLineSegs.Add(new LineSeg3d(tempPnts[n], tempPnts[n-1]));
                }
            }

            double dist;
            {
                //find out the seg which nearest to the currentPnt
                double minDist = 0;
                int minSegIndex = 0;
                int k = 0;
                foreach (LineSeg3d line in mAllLineSegs)
                {
                    dist = line.distanceTo(currentPnt);
                    // The first segment seeds the minimum; on equal distances the earlier segment
                    // is kept.
                    if (k == 0)
                    {
                        minDist = dist;
                    }
                    if (dist < minDist)
                    {
                        minDist = dist;
                        minSegIndex = k;
                    }

                    k++;
                }

                double totalLen = 0;
                {
                    // Full lengths of all segments before the nearest one.
                    for (int i = 0; i < minSegIndex; i++)
                    {
                        totalLen += ( mAllLineSegs[i].start.distanceTo( mAllLineSegs[i].end ));
                    }
                    // A point on the nearest segment, within tolerance 0.1, adds its distance from
                    // the segment start; otherwise the foot of a perpendicular from the point onto
                    // the segment's line is used, and nothing is added if they do not intersect.
                    if ( mAllLineSegs[minSegIndex].isOn( currentPnt, new Tol(0.1) ) )
                    {
                        totalLen += currentPnt.distanceTo( mAllLineSegs[minSegIndex].start );
                    }
                    else
                    {
                        Vector3d expandEdgSegDirection = mAllLineSegs[minSegIndex].direction.perpVector();
                        Line3d perpLine = new Line3d( currentPnt, expandEdgSegDirection );
                        Point3d intersectionPnt = new Point3d();
                        Line3d threeDLine = new Line3d( mAllLineSegs[minSegIndex].start, mAllLineSegs[minSegIndex].direction );
                        var bIntersect=perpLine.intersectWith( threeDLine, out intersectionPnt, new Tol(0.1) );
                        if ( bIntersect )
                        {
                            totalLen += intersectionPnt.distanceTo( mAllLineSegs[minSegIndex].start );
                        }
                    }

                    // mTotalLen is only set by GetCurveTessellationByFusionEdges, so it is filled
                    // here if no earlier refresh did; the tessellation itself is discarded.
                    if (mTotalLen == 0)
                    {
                        FreewayDocument doc = Document as FreewayDocument;
                        List<List<double>> tempTessData = null;
                        GetCurveTessellationByFusionEdges(doc, out tempTessData);
                    }
                    // E.g. segments 4 long before the nearest one, 2 into it and a total of 10
                    // give 0.6, or 0.4 when the curve is reversed.
                    double ret = totalLen / mTotalLen;
                    if ( needCurveReverse ) ret = 1 - ret;
                    return ret;
                }
            }                
        }
        /// <summary>
        /// A tag is valid only if the document maps it to an Edge.
        /// </summary>
        private bool IsValidEdgeId(FreewayDocument doc, TagIdType edgeId)
        {
            Entity entity = doc.GetEntityFromTag(edgeId);
            Edge edge = entity as Edge;
            if (edge == null)
            {
                return false;
            }
            return true;
        }
        private void GetCurveTessellationByFusionEdges(FreewayDocument doc, out List<List<double>> tessData)
        {
            // Resets the total before summing, so the total always matches the tessellation built
            // in this call.
            mTotalLen=0;
            List<TagIdType> edgeIds = new List<TagIdType>(mEdgeIds);
            foreach (TagIdType edgeId in mEdgeIds)
            {
                // If any stored tag no longer resolves, the whole list is replaced: the tracker's
                // updated tag for it is expanded into G2-continuous edges, or the list stays empty
                // when the tracker has no update.
                if (!IsValidEdgeId(doc, edgeId))
                {
                    edgeIds.Clear();
                    TagIdType dirtyTagId = mEntitiesTracker.GetUpdatedTagId(edgeId);
                    if ( dirtyTagId == null )
                        break;
                    FIAliasUtility.GetG2ContinuousEdges(dirtyTagId, ref edgeIds);
                    break;
                }
            }

            tessData = new List<List<double>>();
            List<Point3d> allPoints;
            foreach (TagIdType tagId in edgeIds)
            {
                allPoints = new List<Point3d>();
                Entity entity = doc.GetEntityFromTag(tagId);
                Edge edge = entity as Edge;
                if (edge != null)
                {
                    List<double> singleEdgeTessellation = new List<double>();
                    IBaseMesh ibase = edge as IBaseMesh;
                    // One vertex is read per payload index, and each vertex becomes an x, y, z
                    // triple in this edge's flat list.
                    for (int i = 0, count = entity.PayloadIndices.Count; i < count; i++)
                    {
                        var point = ibase.GetVertex(i);
                        singleEdgeTessellation.Add(point.x);
                        singleEdgeTessellation.Add(point.y);
                        singleEdgeTessellation.Add(point.z);
                        allPoints.Add((Point3d)point);
                    }
                    tessData.Add(singleEdgeTessellation);
                    int len = allPoints.Count;
                    // Polyline length of this edge; e.g. vertices 3 apart in a row of four add 9
                    // to the total.
                    for ( int m = 0; m < len - 1; m++ )
                    {
                        mTotalLen += allPoints[m].distanceTo( allPoints[m + 1] );
                    }
                }
            }
        }

        /// <summary>
        /// subscribe the selection changed event, needs to notify canvas to update draw
        /// </summary>
        private void AdviseSelectionEvents()
        {
            // Subscribed once from the constructor; the handler methods below keep
            // mbNeedDepthLayer in step with preselection.
            Modifier.Application.EventManager.SelectionEvents.OnSelectionEventPreSelect += SelectionEvents_OnSelectionEventPreSelect;
            Modifier.Application.EventManager.SelectionEvents.OnSelectionEventUnPreSelect += SelectionEvents_OnSelectionEventUnPreSelect;
        }

        private void SelectionEvents_OnSelectionEventPreSelect( SelectionEventContext context )
        {
            Selection selection = context.Selection;
            if (selection == null)
            {
                return;
            }
            // Reacts to the preselection of any curve handle, not only this one, as long as a node
            // is registered under that handle's identifier.
            AliasCurveHandle modifierComponent = selection.PathedObject.Object as AliasCurveHandle;
            if ( modifierComponent == null )
                return;

            // has to have a node for us to play visual tricks
            Node node = GetNodeForUpdate( modifierComponent.UniqueIdentifier );
            if ( node == null )
                return;

            // Read at the next geometry update to move this handle's node onto depth layer 254.
            mbNeedDepthLayer = true;
        }

        private void SelectionEvents_OnSelectionEventUnPreSelect( SelectionEventContext context )
        {
             Selection selection = context.Selection;
            if (selection == null)
            {
                return;
            }
            AliasCurveHandle modifierComponent = selection.PathedObject.Object as AliasCurveHandle;
            if ( modifierComponent == null )
                return;

            // has to have a node for us to play visual tricks
            Node node = GetNodeForUpdate( modifierComponent.UniqueIdentifier );
            if ( node == null )
                return;

            // Clears the flag, so the next geometry update removes the depth layer unless the
            // handle is selected, held or dirty.
            mbNeedDepthLayer = false;
        }
        #endregion 

        #region Private fields
        /// <summary>
        /// Tracks the edges for the stored tags so tags that stop resolving in the document can be
        /// mapped to their updated tags.
        /// </summary>
        private EntitiesTracker mEntitiesTracker;

        /// <summary>
        /// Defaults used only once the matching override flag is set.
        /// </summary>
        private Color mOverrideColor = Color.Black;
        private float mOverrideWeight = 2.0f;
        private bool mbOverrideDefaultColor;
        private bool mbOverrideDefaultWeight;
        private bool mbSelected;
        private bool mHolded;
        private bool mLocked;
        //As a curve's "skeleton" that supports generic free-form operations, the handle will be computed when its underlying link curves are not workable.
        private bool mDirty;
        //Corresponding associated edge's key
        private List<TagIdType> mEdgeIds = new List<TagIdType>();
        private bool mDuringUpdateEdgeIds = false;

        private bool mbNeedDepthLayer = false;
        /// <summary>
        /// Scratch segments rebuilt by each GetApproximatePercentage call.
        /// </summary>
        private List<LineSeg3d> mAllLineSegs = new List<LineSeg3d>();
        /// <summary>
        /// Sum of the document-edge polyline lengths from the last
        /// GetCurveTessellationByFusionEdges call, used as the divisor in GetApproximatePercentage.
        /// </summary>
        private double mTotalLen = 0;
        private bool mbSelectable = true;
        #endregion
    }
}
