/*
 * Draws curvature feedback for selected curve edges by sampling each edge at evenly spaced
 * normalized parameters and building display components for a comb, an offset outline, a shaded
 * band and the minimum and maximum radius, chosen by the flags in the display mode. Selected edges
 * are kept in a map from edge id to its G2-connected edge list, and every edge id is resolved
 * through an entities tracker so that later changes to an edge are followed. Edges must be added
 * through AddCurvatureComponents, which creates the tracker before any geometry is computed.
 * Changing Scale or Density recomputes the geometry of the existing components, while changing
 * DisplayMode removes and recreates them. CurvatureComponent carries the edge id and the G2 list
 * that removal matches on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Math = System.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Modifier used to create curve evaluation objects representations.
    /// </summary>
    internal class CurveEvaluationModifier : FreewayModifier, IDisplaysTemporaryModifierGraphics
    {        
        private FICurveNetController mCurveNetController;
        private CurvatureDisplayMode mDisplayMode = CurvatureDisplayMode.Default;
        /// <summary>
        /// Maps each selected edge id to its G2-connected edge list. The same list instance is
        /// handed to the components built for that edge, and removal matches map entries to
        /// components by that reference.
        /// </summary>
        private Dictionary<TagIdType, List<TagIdType>> mEdgeIds = new Dictionary<TagIdType, List<TagIdType>>();
        /// <summary>
        /// Created lazily by TrackEdgeIds. GetUpdatedEdgeId reads it without a null check, so no
        /// geometry can be computed before an edge has been added.
        /// </summary>
        private EntitiesTracker mEntitiesTracker;
        /// <summary>
        /// Length factor applied to the curvature vector for the comb teeth, outline and shade
        /// offsets.
        /// </summary>
        private double mScale = 10.0;
        /// <summary>
        /// Number of comb teeth. The outline, shade and extrema sampling use 7 * (Density - 1) + 1
        /// samples, which is 141 for the default of 21.
        /// </summary>
        private int mDensity = 21;

        private Color mOutlineColor = Color.Red;
        private Color mCombColor = Color.FromArgb(0xff, 43, 145, 175);
        private Color mShadeColor = Color.Gray;
        private Matrix3d mXformMat = Matrix3d.Identity;

        private string mMinRadiusText = "min R";
        private string mMaxRadiusText = "max R";
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Parent FreewayDocument.</param>
        internal CurveEvaluationModifier(FreewayDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Gets or sets the display mode.
        /// </summary>
        internal CurvatureDisplayMode DisplayMode
        {
            // Always rebuilds the components on set, even when the new value equals the old one.
            get { return mDisplayMode; }
            set
            {
                mDisplayMode = value;
                ChangeDisplayMode(value);
            }
        }

        /// <summary>
        /// Gets or sets the comb scale.
        /// </summary>
        internal double Scale
        {
            get { return mScale; }
            set
            {
                // Changes of 0.01 or less are ignored. For example, going from 10 to 10.005 keeps
                // 10 and triggers no redraw.
                if (Math.Abs(mScale - value) > 0.01)
                {
                    // Negative values are clamped to 0, which collapses all offsets onto the
                    // curve.
                    mScale = value < 0 ? 0 : value;
                    UpdateComponentsGeometry();
                }
            }
        }

        /// <summary>
        /// Gets or sets the comb influence density.
        /// </summary>
        internal int Density
        {
            get { return mDensity; }
            set
            {
                if (mDensity != value)
                {
                    // Clamped to at least 3, so Density - 1 and num - 1 never reach zero in the
                    // sampling divisions. Setting 2 when the current value is 3 still stores 3 and
                    // redraws.
                    mDensity = value < 3 ? 3 : value;
                    UpdateComponentsGeometry();
                }
            }
        }

        internal FICurveNetController CurveNetController
        {
            set { mCurveNetController = value; }
        }

        internal EntitiesTracker Tracker
        {
            get { return mEntitiesTracker; }
        }

        internal Matrix3d XformMatrix
        {
            get { return mXformMat; }
            set { mXformMat = value; }
        }
        internal String MinRadiusText {
            get { return mMinRadiusText; }
            set { mMinRadiusText = value; }
        }
        internal String MaxRadiusText
        {
            get { return mMaxRadiusText; }
            set { mMaxRadiusText = value; }
        }
        /// <summary>
        /// Updates the geometry graphic representation of the components.
        /// </summary>
        internal void UpdateComponentsGeometry()
        {
            // Recomputes the geometry of every existing component with the current Scale and
            // Density. The component types themselves are left unchanged.
            foreach (ModifierComponent aModifierComponent in mModifierComponents)
            {
                if (aModifierComponent is CurvatureComb)
                {
                    var comb = aModifierComponent as CurvatureComb;
                    comb.Geometry = ComputCurvatureComb(comb.EdgeId);
                }
                else if (aModifierComponent is CurvatureOutline)
                {
                    var outline = aModifierComponent as CurvatureOutline;
                    outline.Geometry = ComputeCurvatureOutline(outline.EdgeId);
                }
                else if (aModifierComponent is CurvatureShade)
                {
                    var shade = aModifierComponent as CurvatureShade;
                    // The shade data holds point and normal pairs, which are split here into two
                    // parallel lists of equal length.
                    var shadeData = ComputeCurvatureShade(shade.EdgeId);
                    var shadePoints = new List<Point3d>();
                    var shadeNormals = new List<Vector3d>();
                    foreach (var aEntry in shadeData)
                    {
                        shadePoints.Add(aEntry.Key);
                        shadeNormals.Add(aEntry.Value);
                    }
                    shade.Geometry = shadePoints;
                    shade.Normals = shadeNormals;
                }
                else if (aModifierComponent is CurvatureMinMaxRadius)
                {
                    var rad = aModifierComponent as CurvatureMinMaxRadius;
                    var tmp = new Point3d();
                    var tmp2 = new Point3d();
                    var tmp3 = new Vector3d();
                    var tmp4 = new Vector3d();
                    // The argument order puts the minimum curvature into tmp and tmp3 and the
                    // maximum curvature into tmp2 and tmp4.
                    ComputeCurvatureExtrema(rad.EdgeId, ref tmp, ref tmp3, ref tmp2, ref tmp4);
                    // The smallest radius comes from the largest curvature. For example, a
                    // curvature length of 0.5 gives a radius of 2.
                    rad.MinRadius = 1 / tmp4.length();
                    rad.MaxRadius = 1 / tmp3.length();
                    rad.MinRadiusDirection = tmp4.normal();
                    rad.MaxRadiusDirection = tmp3.normal();
                    rad.MinRadiusPosition = tmp2;
                    rad.MaxRadiusPosition = tmp;
                }
            }
        }

        /// <summary>
        /// Adds the components associated with an edge (if any).
        /// </summary>
        /// <param name="edgeId">Edge Id.</param>
        /// <param name="allG2ConnectedEdgeIds">List of G2 connected edges.</param>
        internal void AddCurvatureComponents(TagIdType edgeId, List<TagIdType> allG2ConnectedEdgeIds)
        {
            // Duplicates are detected only by the selected edge key. An edge that appears only
            // inside another entry's G2 list can still be added as its own entry.
            if (!mEdgeIds.ContainsKey(edgeId))
            {
                // Must run before InternalAddCurvatureComponents, because that call computes
                // geometry through GetUpdatedEdgeId, which needs the tracker this creates.
                TrackEdgeIds(edgeId, allG2ConnectedEdgeIds);

                mEdgeIds.Add(edgeId, allG2ConnectedEdgeIds);

                InternalAddCurvatureComponents(edgeId, allG2ConnectedEdgeIds);
            }
        }

        /// <summary>
        /// Removes the components associated with an edge (if any).
        /// </summary>
        /// <param name="edgeId">Edge Id.</param>
        internal void RemoveCurvatureComponents(TagIdType edgeId)
        {
            InternalRemoveCurvatureComponents(edgeId);
        }

        internal void RemoveAllComponents()
        {
            InternalRemoveAllComponents();
            // The map is cleared only here. InternalRemoveAllComponents leaves it intact so that
            // ChangeDisplayMode can rebuild from it.
            mEdgeIds.Clear();
        }

        private void TrackEdgeIds(TagIdType edgeId, List<TagIdType> allG2ConnectedEdgeIds)
        {
            if (mEntitiesTracker == null)
            {
                // The tracker is bound to the active document at the moment of first use.
                mEntitiesTracker = new EntitiesTracker(Application.ActiveDocument as FreewayDocument);
            }

            // Null ids and ids that are already tracked are skipped, so overlapping G2 lists do
            // not create duplicate tracking entries. The list itself is enumerated and must not be
            // null.
            if ((edgeId != null) && (!mEntitiesTracker.Contains(edgeId)))
            {
                mEntitiesTracker.CreateTrackInstEnt(edgeId);
            }

            foreach (TagIdType anEdgeId in allG2ConnectedEdgeIds)
            {
                if ((anEdgeId != null) && (!mEntitiesTracker.Contains(anEdgeId)))
                {
                    mEntitiesTracker.CreateTrackInstEnt(anEdgeId);
                }
            }
        }

        /// <summary>
        /// Events raised by components are not acted on here, but removal still unsubscribes this
        /// handler.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
        }

        /// <summary>
        /// Gets the edge id to be used recreate geometry, etc. in case the edge has been modified (timeline).
        /// </summary>
        /// <param name="edgeId">Original edge Id.</param>
        /// <returns>The edge id actually used.</returns>
        internal TagIdType GetUpdatedEdgeId(TagIdType edgeId)
        {
            // Falls back to the given id when the tracker reports no replacement.
            TagIdType updatedEdgeId = mEntitiesTracker.GetUpdatedTagId(edgeId);

            return updatedEdgeId == null ? edgeId : updatedEdgeId;
        }

        private bool GetEdgeCurvature(TagIdType edgeId, double t, ref Point3d position, ref Vector3d tangent, ref Vector3d curvature)
        {
            // Resolved again here, so callers may pass either the original id or an already
            // updated one.
            edgeId = GetUpdatedEdgeId(edgeId);
            if (mCurveNetController != null)
            {
                double tMin = 0.0;
                double tMax = 0.0;
                mCurveNetController.GetCurveParamDomain(edgeId, ref tMin, ref tMax);
                // Maps the normalized parameter onto the curve's real domain. For a domain of [2,
                // 6], t = 0.25 becomes 3.
                t = (tMax - tMin) * t + tMin;
                return mCurveNetController.EvalCurvature(edgeId, t, ref position, ref tangent, ref curvature);
            }

            // Without a curve net controller, the normalized t is passed to the body utility
            // unmapped.
            return FIBodyUtility.GetEdgeCurvature(edgeId, t, ref position, ref tangent, ref curvature);
        }

        private List<LineSeg3d> ComputCurvatureComb(TagIdType edgeId)
        {
            edgeId = GetUpdatedEdgeId(edgeId);
            var lineSegs = new List<LineSeg3d>();

            for (int i = 0; i < Density; ++i)
            {
                // Spreads the teeth evenly over [0, 1] including both ends. With Density 21, t
                // steps by 0.05.
                double c = (double)i / (Density - 1);
                var pos = new Point3d();
                var tangent = new Vector3d();
                var curvature = new Vector3d();
                GetEdgeCurvature(edgeId, c, ref pos, ref tangent, ref curvature);
                                
                // Each tooth runs from the curve point along the negated curvature vector, with a
                // length equal to the curvature magnitude times Scale.
                Vector3d normVector = -curvature * Scale;  
                var seg = new LineSeg3d(pos, pos + normVector);
                lineSegs.Add(seg);
            }

            return lineSegs;
        }

        private List<Point3d> ComputeCurvatureOutline(TagIdType edgeId)
        {
            edgeId = GetUpdatedEdgeId(edgeId);
            var pts = new List<Point3d>();

            int num = 7 * (Density - 1) + 1; // Same parametrization as NURBS curve

            for (int i = 0; i < num; ++i)
            {
                double c = (double)i / (num - 1);
                var pos = new Point3d();
                var tangent = new Vector3d();
                var curvature = new Vector3d();
                GetEdgeCurvature(edgeId, c, ref pos, ref tangent, ref curvature);
                
                // Each outline point is the far end of a comb tooth, sampled seven times more
                // densely than the teeth.
                pts.Add(pos + -curvature * Scale);
            }

            return pts;
        }

        /// <returns>Key: shade point; Value: shade normal.</returns>
        private List<KeyValuePair<Point3d, Vector3d>> ComputeCurvatureShade(TagIdType edgeId)
        {
            edgeId = GetUpdatedEdgeId(edgeId);
            var ptsAndNormals = new List<KeyValuePair<Point3d, Vector3d>>();

            int num = 7 * (Density - 1) + 1; // Same parametrization as NURBS curve

            for (int i = 0; i < num; ++i)
            {
                double c = (double)i / (num - 1);
                var pos = new Point3d();
                var tangent = new Vector3d();
                var curvature = new Vector3d();
                GetEdgeCurvature(edgeId, c, ref pos, ref tangent, ref curvature);
                                
                // Samples with near-zero curvature are skipped, so the list may hold fewer than 2
                // * num entries. On a straight edge it is empty.
                if (curvature.length() > 1e-06)
                {
                    // Both the curve point and its offset point get the same binormal, giving a
                    // band of point pairs that share one normal per sample.
                    Vector3d shadeNormal = tangent.crossProduct(curvature); // Bi-normal
                    ptsAndNormals.Add(new KeyValuePair<Point3d, Vector3d>(pos, shadeNormal));
                    ptsAndNormals.Add(new KeyValuePair<Point3d, Vector3d>(pos + -curvature * Scale, shadeNormal));
                }
            }

            return ptsAndNormals;
        }

        private void ComputeCurvatureExtrema(TagIdType edgeId, ref Point3d minPos, ref Vector3d minCurv, ref Point3d maxPos, ref Vector3d maxCurv)
        {
            edgeId = GetUpdatedEdgeId(edgeId);
            double min = 0;
            double max = 0;
            bool initialized = false;

            int num = 7 * (Density - 1) + 1; // Same parametrization as NURBS curve

            for (int i = 0; i < num; ++i)
            {
                double c = (double)i / (num - 1);
                var pos = new Point3d();
                var tangent = new Vector3d();
                var curvature = new Vector3d();
                GetEdgeCurvature(edgeId, c, ref pos, ref tangent, ref curvature);
                // Near-zero curvature samples are ignored. If every sample is ignored, the ref
                // outputs keep the values the caller passed in.
                if (curvature.length() > 1e-06)
                {
                    // The first accepted sample seeds both the minimum and the maximum so that
                    // later comparisons have a reference.
                    if (!initialized)
                    {
                        min = max = curvature.length();
                        minCurv = maxCurv = curvature;
                        minPos = maxPos = pos;
                        initialized = true;
                    }
                    else 
                    {
                        var cLen = curvature.length();
                    // The else-if is sufficient because, once seeded, a value below the minimum
                    // can never also be above the maximum.
                    if (cLen < min)
                        {
                            minCurv = curvature;
                            minPos = pos;
                            min = cLen;
                        }
                        else if (cLen > max)
                        {
                            maxCurv = curvature;
                            maxPos = pos;
                            max = cLen;
                        }
                    }
                }
            }
        }

        private void ChangeDisplayMode(CurvatureDisplayMode displayMode)
        {
            // Works from a snapshot of the map to rebuild one set of components for every recorded
            // edge under the new flags.
            var edgeIds = new Dictionary<TagIdType, List<TagIdType>>(mEdgeIds);
            InternalRemoveAllComponents();

            foreach (var pair in edgeIds)
            {
                var allG2ConnectedEdgeIds = pair.Value;

                InternalAddCurvatureComponents(pair.Key, allG2ConnectedEdgeIds);
            }
            // Recomputes the geometry of the freshly created components with the current settings.
            UpdateComponentsGeometry();
        }

        private bool Contains(TagIdType edgeId)
        {
            foreach (var pair in mEdgeIds)
            {
                var allG2ConnectedEdgeIds = pair.Value;

                // Matches both the selected edges and any edge in their G2 lists.
                if ((pair.Key == edgeId) || (allG2ConnectedEdgeIds.Contains(edgeId)))
                {
                    return true;
                }
            }

            return false;
        }

        private void InternalAddCurvatureComponents(TagIdType edgeId, List<TagIdType> allG2ConnectedEdgeIds)
        {
            // Each flag of the mode is tested independently, so one edge can get several
            // components at once.
            if ((mDisplayMode & CurvatureDisplayMode.Comb) == CurvatureDisplayMode.Comb)
            {
                var comb = new CurvatureComb(this);
                // The identifier combines a per-kind handle id with the edge id, so each kind has
                // at most one component per edge.
                comb.UniqueIdentifier = ModifierIdentification.CurvatureCombHandleId + edgeId;
                comb.EdgeId = edgeId;
                comb.AllG2ConnectedEdgeIds = allG2ConnectedEdgeIds;
                comb.DisplayColor = mCombColor;
                comb.Geometry = ComputCurvatureComb(edgeId);
                AddModifierComponent(comb);
            }

            // The outline modifier component
            if ((mDisplayMode & CurvatureDisplayMode.Outline) == CurvatureDisplayMode.Outline)
            {
                var outline = new CurvatureOutline(this);
                outline.UniqueIdentifier = ModifierIdentification.CurvatureOutlineHandleId + edgeId;
                outline.DisplayColor = mOutlineColor;
                outline.EdgeId = edgeId;
                outline.AllG2ConnectedEdgeIds = allG2ConnectedEdgeIds;
                outline.Geometry = ComputeCurvatureOutline(edgeId);
                AddModifierComponent(outline);
            }

            if ((mDisplayMode & CurvatureDisplayMode.Shade) == CurvatureDisplayMode.Shade)
            {
                var shade = new CurvatureShade(this);
                shade.UniqueIdentifier = ModifierIdentification.CurvatureShadeHandleId + edgeId;
                shade.DisplayColor = mShadeColor;
                shade.EdgeId = edgeId;
                shade.AllG2ConnectedEdgeIds = allG2ConnectedEdgeIds;
                
                var shadeControlData = ComputeCurvatureShade(edgeId);
                var shadeControlPts = new List<Point3d>();
                var shadeNormals = new List<Vector3d>();
                foreach (var aEntry in shadeControlData)
                {
                    shadeControlPts.Add(aEntry.Key);
                    shadeNormals.Add(aEntry.Value);
                }
                shade.Geometry = shadeControlPts;
                shade.Normals = shadeNormals;

                AddModifierComponent(shade);
            }

            if ((mDisplayMode & CurvatureDisplayMode.MinMaxRadius) == CurvatureDisplayMode.MinMaxRadius)
            {
                var rad = new CurvatureMinMaxRadius(this);
                rad.UniqueIdentifier = ModifierIdentification.CurvatureMinMaxRadiusHandleId + edgeId;
                rad.DisplayColor = mShadeColor;
                rad.EdgeId = edgeId;
                rad.AllG2ConnectedEdgeIds = allG2ConnectedEdgeIds;
                var tmp = new Point3d();
                var tmp2 = new Point3d();
                var tmp3 = new Vector3d();
                var tmp4 = new Vector3d();
                ComputeCurvatureExtrema(rad.EdgeId, ref tmp, ref tmp3, ref tmp2, ref tmp4);
                // Uses the same extrema-to-radius mapping as UpdateComponentsGeometry and must
                // stay consistent with it.
                rad.MinRadius = 1 / tmp4.length();
                rad.MaxRadius = 1 / tmp3.length();
                rad.MinRadiusDirection = tmp4.normal();
                rad.MaxRadiusDirection = tmp3.normal();
                rad.MinRadiusPosition = tmp2;
                rad.MaxRadiusPosition = tmp;

                AddModifierComponent(rad);
            }
        }

        private void InternalRemoveCurvatureComponents(TagIdType edgeId)
        {
            var removeList = new List<FreewayModifierComponent>();

            foreach (ModifierComponent aModifierComponent in mModifierComponents)
            {
                var curvatureComponent = (aModifierComponent as CurvatureComponent);
                // Matches on the component's G2 list only, not on its selected edge key, so the
                // given edge must appear in that list.
                if ((curvatureComponent != null) && (curvatureComponent.Contains(edgeId)))
                {
                    var node = curvatureComponent.GetNodeForUpdate(curvatureComponent.UniqueIdentifier);
                    if (node != null)
                    {
                        // The node is hidden before it is taken out of the graphics cache group.
                        node.Attributes.SetVisibility(false, AttributeFlags.Processed);

                        if (GraphicsCache is Group)
                        {
                            (GraphicsCache as Group).RemoveNode(node);
                        }
                    }
                    // Unsubscribing keeps the removed component from calling back into this
                    // modifier.
                    curvatureComponent.OnModifierComponentEvent -= ModifierComponentEventSink;
                    removeList.Add(curvatureComponent);

                    // Removes the map entry of the selected edge whose G2 list this component shares.
                    foreach (var pair in new List<KeyValuePair<TagIdType, List<TagIdType>>>(mEdgeIds))
                    {
                        if (pair.Value == curvatureComponent.AllG2ConnectedEdgeIds)
                        {
                            mEdgeIds.Remove(pair.Key);
                        }
                    }
                }
            }

            // Removal is deferred until the loop over mModifierComponents has finished, so the
            // collection being enumerated is not changed.
            foreach (var aModifierComponent in removeList)
            {
                mModifierComponents.Remove(aModifierComponent);
            }
        }

        private void InternalRemoveAllComponents()
        {
            foreach (var aModifierComponent in mModifierComponents)
            {
                // Every component is treated as a FreewayModifierComponent and dereferenced
                // without a null check.
                var freewayComponent = aModifierComponent as FreewayModifierComponent;
                var node = freewayComponent.GetNodeForUpdate(freewayComponent.UniqueIdentifier);
                if (node != null)
                {
                    node.Attributes.SetVisibility(false, AttributeFlags.Processed);

                    if (GraphicsCache is Group)
                    {
                        (GraphicsCache as Group).RemoveNode(node);
                    }
                }
                freewayComponent.OnModifierComponentEvent -= ModifierComponentEventSink;
            }

            // The edge map is left untouched here, and RemoveAllComponents clears it separately.
            mModifierComponents.Clear();
        }
    }

    /// <summary>
    /// Base for curvature display components. It holds the selected edge id, which is resolved
    /// through the owning modifier on each read, and the shared G2 list that removal uses to find a
    /// component.
    /// </summary>
    internal abstract class CurvatureComponent : FreewayModifierComponent
    {
        private TagIdType mEdgeId;
        private List<TagIdType> mAllG2ConnectedEdgeIds;

        public CurvatureComponent(FreewayModifier modifier) :
            base(modifier)
        {
        }

        internal TagIdType EdgeId
        {
            get
            {
                // Requires the owning modifier to be a CurveEvaluationModifier, because the id is
                // resolved through its tracker on every read.
                var modifier = Modifier as CurveEvaluationModifier;
                var edgeId = modifier.GetUpdatedEdgeId(mEdgeId);
                return edgeId;
            }
            set { mEdgeId = value; }
        }

        internal Edge Edge
        {
            get
            {
                var docu = Modifier.Document as FreewayDocument;
                var entity = docu.GetEntityFromTag(EdgeId);

                // Returns null when the entity for the resolved id is not an Edge.
                return entity as Edge;
            }
        }

        internal List<TagIdType> AllG2ConnectedEdgeIds
        {
            get { return mAllG2ConnectedEdgeIds; }
            set { mAllG2ConnectedEdgeIds = value; }
        }

        internal bool Contains(TagIdType edgeId)
        {
            // The list is dereferenced directly and must have been set before removal checks it.
            return mAllG2ConnectedEdgeIds.Contains(edgeId);
        }
    }
}
