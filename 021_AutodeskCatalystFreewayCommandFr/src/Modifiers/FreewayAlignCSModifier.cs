/*
 * Aligns a component's coordinate system with a triad modifier. CreateModifier builds the starting
 * transformation from the origin and three axis vectors in a DataForTriadModifier, then carries
 * that frame into assembly space through the selected occurrence's net transformation. Activating
 * any component other than a FreewayTriadRotation resets the transformation and installs an
 * overlay selection mode. That mode holds points for the origin, or lines, edges, work axes, faces
 * and work planes for the X and Y axes; activating a rotation removes it.
 * ObjectPermittedForReorientation then tests each pick against the active sketch's plane.
 * Reorientation start and end events are dropped before they reach the base class, and the
 * rotation-Z state gets an extra user-defined inference solver.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;

using Fwk_Selections = Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Math = Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Model = Autodesk.Catalyst.Components.Model;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Triad geometry, dragging and event dispatch come from FreewayTriadModifier; this subclass
    /// changes only what may be picked for reorientation, which events are passed on and which
    /// inference solvers are added.
    /// </summary>
    public class FreewayAlignCSModifier: FreewayTriadModifier
    {
        public FreewayAlignCSModifier(FreewayDocument document, Transformation xForm): base(document, xForm)
        {
        }

        protected override FreewayModifierComponent AskDefaultActiveComponent
        {
            // The component stored at index 1 of mModifierComponents is the one made active by
            // default.
            get { return mModifierComponents[1]; }
        }

        #region Create

        /// <summary>
        /// Create triad modifier
        /// </summary>
        internal static FreewayAlignCSModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            // The as cast yields null for any other DataForModifier, so only a
            // DataForTriadModifier gets past the member accesses that follow.
            DataForTriadModifier alignDataForModifier = dataForModifier as DataForTriadModifier;

            Catalyst.Components.Core.Utility.PathedObject pathObject =
                    new Catalyst.Components.Core.Utility.PathedObject(alignDataForModifier.mSelectionForModifier.PathedObject);
            // When the picked leaf is a component instance it is popped, so the occurrence path,
            // and with it the net transformation, are built from the path above the instance.
            if (pathObject.Object is Model.Objects.ComponentInstance)
            {
                pathObject.Pop();
            }
            FreewayOccurrencePath occPath = new FreewayOccurrencePath(pathObject);
            Catalyst.Components.Core.Math.Matrix3d mtx;
            mtx = new Catalyst.Components.Core.Math.Matrix3d();
            // The axes are normalized before the frame is built, so stored vectors of any nonzero
            // length give a matrix with unit axes.
            mtx.setCoordinateSystem(alignDataForModifier.m_Origin,
                                    alignDataForModifier.m_xVect.normal(),
                                    alignDataForModifier.m_yVect.normal(),
                                    alignDataForModifier.m_zVect.normal());
            // Combining with the occurrence's net transformation places the local frame in
            // assembly space; for example, a frame at local (1,0,0) inside an occurrence
            // translated by (0,5,0) ends at (1,5,0).
            Transformation assyAlignTransformation = new Transformation(occPath.NetTransformation * mtx);
            FreewayAlignCSModifier modifier = new FreewayAlignCSModifier(document, assyAlignTransformation);
            modifier.DisplayDim = dataForModifier.mEnableDimensions;
            modifier.SelectableComponents = alignDataForModifier.m_SelectableComponents;
            modifier.VisibleComponents = alignDataForModifier.m_VisibleModifiers;
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            modifier.ReOrientationAllowed = alignDataForModifier.m_bAllowReorientation;
            // The owner keeps the full selection path, including any component instance leaf,
            // unlike the popped path used for the transformation above.
            modifier.TriadOwnerPathedObject = alignDataForModifier.mSelectionForModifier.PathedObject;
            modifier.HideComponentsWhileDragging = alignDataForModifier.m_bHideComponentsWhileDragging;
            return modifier;
        }

        #endregion

        #region Modifier Component support

        internal override void ActivateModifierComponent(
                                 FreewayModifierComponent modifierComp)
        {
            // The base activation runs first, and the transformation is then reset to its current
            // value before the selection mode is changed.
            base.ActivateModifierComponent(modifierComp);
            mTransformation.ResetTransformation(mTransformation.CurrentTransformation);
            // A rotation takes no reorientation picks, so its overlay selection mode is removed;
            // every other component gets one built for its type.
            if (modifierComp is FreewayTriadRotation)
            {
                AddRemoveReorientationSelectionMode(false);
                return;
            }
            AddRemoveReorientationSelectionMode(true);
        }

        #endregion

        #region IFreewayReorientable

        /// <summary>
        /// Add prompt to status bar for component re-positioning
        /// </summary>
        protected override void AddReorientationPrompt()
        {
            (ActiveInteractor as FreewayHUDCmdInteractor).
                HUDController.PromptText = CommandFrameworkRes.IDS_ALIGNCOORDINATESYSTEM_PROMPT;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Turn the triad reorientation mode on when the modifier is enabled
        /// </summary>
        public override void OnEnabled()
        {
            base.OnEnabled();
            // The glyph is reached through a shared Instance, so this flag applies to it as a
            // whole and is cleared again in OnDisabled.
            FreewayTriadReorientationGlyph.Instance.ReorientationModeOn = true;
        }

        /// <summary>
        /// Turn the triad reorientation mode off and remove the reorientation selection mode
        /// </summary>
        public override void OnDisabled()
        {
            base.OnDisabled();
            FreewayTriadReorientationGlyph.Instance.ReorientationModeOn = false;
            // Also removes the overlay selection mode set up by ActivateModifierComponent, so it
            // does not stay on after the modifier is disabled.
            AddRemoveReorientationSelectionMode(false);
        }


        /// <summary>
        /// Override the default permisible selection for triad reorientation.
        /// For plane, select work plane, face or line.
        /// </summary>
        protected override bool ObjectPermittedForReorientation(Catalyst.Components.Core.Utility.PathedObject pathedObject)
        {
            bool permitted = false;
            object pathedObjectLeaf = pathedObject.Object;


            // The occurrence path supplies the transformation that moves edge and face geometry
            // into the same space as the sketch frame.
            FreewayOccurrencePath occPath = new FreewayOccurrencePath(pathedObject);
            // Get selected object type
            IFreewayTriadModifierComponent modifierCompType = null;
            // A highlighted component takes precedence over the active one when deciding which
            // rules apply to the pick.
            if (HilightedComponentPathedObject == null)
            {
                modifierCompType = GetActiveModifierComponent();
            }
            else
            {
                modifierCompType = HilightedComponentPathedObject.Object as IFreewayTriadModifierComponent;
            }
            // Convert transfromation to a plane
            Catalyst.Components.Core.Math.Matrix3d mtx = ActiveSketch.GlobalTransform;

            Catalyst.Components.Core.Math.Vector3d xAxis = mtx.getAxis(0);
            Catalyst.Components.Core.Math.Vector3d yAxis = mtx.getAxis(1);
            Catalyst.Components.Core.Math.Vector3d zAxis = mtx.getAxis(2);
            Catalyst.Components.Core.Math.Point3d origin = mtx.getTranslation();
            Math.Plane xyPlane = new Catalyst.Components.Core.Math.Plane(origin, xAxis, yAxis, zAxis);

            // Origin accepts only point-like leaves, matching the sketch point, vertex and work
            // point selection modes added for Origin in AddRemoveReorientationSelectionMode.
            if (modifierCompType.Type == ModifierComponentType.Origin)
            {
                permitted = (pathedObjectLeaf is SketchPoint || pathedObjectLeaf is FreewayVertex
                                    || pathedObjectLeaf is FreewayWorkPoint);
            }
            else if (modifierCompType.Type == ModifierComponentType.AxisX || modifierCompType.Type == ModifierComponentType.AxisY)
            {
                // Select any sketch line or work axis
                if (pathedObjectLeaf is SketchLine)
                {
                    // Sketch lines count only when they belong to the active sketch; lines from
                    // other sketches are rejected.
                    SketchLine sk = pathedObjectLeaf as SketchLine;
                    // Currently only select lines from the current sketch.
                    if (sk.Sketch == ActiveSketch)
                    {
                        permitted = true;
                    }
                }
                else if (pathedObjectLeaf is Edge)
                {
                    Math.LineSeg3d ls = (pathedObjectLeaf as Edge).Curve as Math.LineSeg3d;
                    // transform line and determine if it is perpendicular to the normal of the plane
                    if (ls != null)
                    {
                        // An edge is accepted only if its curve is a straight segment; it is moved
                        // through the occurrence transformation before being compared with the
                        // plane built from the sketch's global frame.
                        ls = ls.transformBy(occPath.NetTransformation) as Math.LineSeg3d;
                        if (ls != null && ls.isParallelTo(xyPlane, Math.Tol.defaultTol))
                        {
                            permitted = true;
                        }
                    }
                }
                else if (pathedObjectLeaf is FreewayWorkAxis)
                {
                    // A work axis is tested on its location as is, without the occurrence
                    // transformation used for edges and faces.
                    Math.Line3d ls = (pathedObjectLeaf as FreewayWorkAxis).Location;
                    if (ls != null && ls.isParallelTo(xyPlane, Math.Tol.defaultTol))
                    {
                        permitted = true;
                    }

                }
                else if (pathedObjectLeaf is Face)
                {
                    // Make atleast plane or cylinder
                    Math.Plane pln = null;
                    Face face = pathedObjectLeaf as Face;
                    Math.Surface surf = face.Surface;
                    // Only planar and cylindrical faces are considered: a plane is judged by its
                    // normal, a cylinder by its axis, and either must be perpendicular to the
                    // sketch normal, so an upright face or a cylinder whose axis runs parallel to
                    // the sketch plane qualifies.
                    if (surf != null && (surf.SurfaceType == Math.SurfaceType.PLANE || surf.SurfaceType == Math.SurfaceType.CYLINDER))
                    {
                        Catalyst.Components.Core.Math.Vector3d occFaceNormal = new Catalyst.Components.Core.Math.Vector3d();
                        surf = surf.transformBy(occPath.NetTransformation) as Math.Surface;
                        if (surf.isPlanar(out pln))
                        {
                            occFaceNormal = pln.normal;
                        }
                        else if (surf is Math.Cylinder)
                        {
                            Math.Cylinder cylinder = surf as Math.Cylinder;
                            Math.Line3d cylAxis = new Math.Line3d(cylinder.origin, cylinder.axisOfSymmetry);
                            occFaceNormal = cylAxis.direction;
                        }

                        if (occFaceNormal.isPerpendicularTo(xyPlane.normal, Math.Tol.defaultTol))
                        {
                            permitted = true;
                        }
                    }
                }

                else if (pathedObjectLeaf is FreewayWorkPlane)
                {
                    // A work plane qualifies when its normal is perpendicular to the sketch
                    // normal, that is, when it stands upright relative to the sketch plane.
                    Math.BoundedPlane pln = (pathedObjectLeaf as FreewayWorkPlane).Location;
                    if (pln.normal.isPerpendicularTo(xyPlane.normal, Math.Tol.defaultTol))
                    {
                        permitted = true;
                    }
                }
            }
            // Any other object kind, and any pick while a component type other than Origin, AxisX
            // or AxisY applies, leaves permitted false.
            return permitted;
        }

        protected override void FireModifierEvent(ModifierEventArgs modifierEventArgs)
        {
            FreewayTriadModifierEventsArgs eventArgs = modifierEventArgs as FreewayTriadModifierEventsArgs;
            // Reorientation start and finish events stop here and never reach
            // base.FireModifierEvent; every other context is passed on unchanged.
            if (eventArgs.mContext == FreewayTriadModifierEventsArgs.ArgContext.ModifierReOrienteStarted ||
                eventArgs.mContext == FreewayTriadModifierEventsArgs.ArgContext.ModifierReOriented)
            {
                return;
            }
            base.FireModifierEvent(modifierEventArgs);
        }

        #endregion

        #region LocalAPI

        private void AddRemoveReorientationSelectionMode(bool add)
        {
            // The existing overlay is always removed first, so repeated calls never stack filters,
            // and dimensions are shown again unless a new overlay follows.
            ActiveInteractor.CommandSelectionMode.RemoveOverlayedPrioritySelMode();
            DisplayDim = true;
            // if we are adding, build a selection mode and add it to the application's selection mode
            if (!add)
            {
                return;
            }
            // The sibling filter gathers the selection modes allowed for the active component's
            // type, matching the leaf types that ObjectPermittedForReorientation accepts.
            ModelSiblingFilterSelectionMode filter = new ModelSiblingFilterSelectionMode();
            IFreewayTriadModifierComponent currentActiveComponent = GetActiveModifierComponent();
            if (currentActiveComponent.Type == ModifierComponentType.Origin)
            {
                filter.Add(SketchPointSelectionMode.Instance);
                filter.Add(FreewayVertexSelectionMode.Instance);
                filter.Add(FreewayWorkPointSelectionMode.Instance);
            }
            else if (currentActiveComponent.Type == ModifierComponentType.AxisX ||
                currentActiveComponent.Type == ModifierComponentType.AxisY)
            {
                filter.Add(SketchCurveSelectionMode.Instance);
                filter.Add(EdgeSelectionMode.Instance);
                filter.Add(FreewayWorkAxisSelectionMode.Instance);
                filter.Add(Autodesk.Catalyst.Components.Body.Selections.FaceSelectionMode.Instance);
                filter.Add(FreewayWorkPlaneSelectionMode.Instance);
            }
            // The modifier's own selection mode is added for every component type, so the triad
            // itself stays pickable while the overlay is active.
            filter.Add(Fwk_Selections.ModifierSelectionMode.Instance);
            ActiveInteractor.CommandSelectionMode.SetOverlayedPrioritySelMode(filter,
                                                    new CommandSelectionMode.SelModeCallback(SelModeCallback));
            // With an overlay in place, dimension display is turned off and each HUD dimension of
            // the active component is hidden.
            DisplayDim = false;
            FreewayHUDModifierComponent hudComp = currentActiveComponent as FreewayHUDModifierComponent;

            if (hudComp != null)
            {
                foreach (FreewayHUDDimension dimension in hudComp.GetDimensions())
                {
                    dimension.Hide(true);
                }
            }
        }

        /// <summary>
        /// The empty body means this modifier adds or removes no ghost triad graphics for a
        /// selection.
        /// </summary>
        public override void AddRemoveGhostTriadGraphics(Autodesk.Catalyst.Components.Framework.Objects.Selection sel)
        {
        }

        #endregion
        public FreewayDocument ActiveFreewayDocument
        {
            get
            {
                // Yields null when the application's active document is not a FreewayDocument.
                FreewayDocument doc = this.Application.ActiveDocument as FreewayDocument;
                return doc;
            }
        }

        public Sketch ActiveSketch
        {
            get
            {
                // Returns null when there is no FreewayDocument or it has no 3D sheet; otherwise
                // the 3D creation context's active sketch is returned.
                FreewayDocument doc = this.Application.ActiveDocument as FreewayDocument;
                if (doc != null && doc.Sheet3D != null)
                {
                    return doc.Sheet3D.Freeway3DCreationContext.ActiveSketch;
                }
                return null;
            }
        }

        /// <summary>
        /// This modifier is a align component co-ordinate system modifier 
        /// </summary>
        protected override bool IsAlignCS()
        {
            // Returning true marks this triad as the coordinate-system alignment variant for the
            // base class.
            return true;
        }

        /// <summary>
        /// This function returns the specifc user defined inference solvers for the FreewayAlignCSModifier, when in Edge-Z / Face-Z state.
        /// These are used to provide inference support for the face and the edge which may be defined outside the current sketch's working plane.
        /// </summary>
        /// <param name="evaluator">The master evaluator which invokes</param>
        /// <returns>The list of inference solvers that need to be invoked.</returns>
        internal override List<InferenceSolver> GetUserDefinedInferenceSolvers(FreewayModelInferenceEvaluator evaluator)
        {
            // The active component is read twice below: once by its Type and once as a
            // FreewayTriadRotation.
            IFreewayTriadModifierComponent freewaymodifiercomp = GetActiveModifierComponent();

            FreewayTriadRotation triadRotation = freewaymodifiercomp as FreewayTriadRotation;

            // We only need to define special user solvers for the Rotation Z Modifier.
            if ((freewaymodifiercomp.Type == ModifierComponentType.RotationZ) && ((triadRotation != null) as bool? == true))
            {
                return new List<InferenceSolver>
                    {
                        // Add in the inference support from the face and edge, which may be defined in space, outside of 
                        // the current working plane.
                        new FreewayInferenceUserDefinedSolver(evaluator, triadRotation)
                    };
            }
            else
                return null;
        }
    }
}
