using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Operands;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Inferencing
{
    /// <summary>
    /// A handle that snaps to entities of the model the user points at while it is active.
    /// </summary>
    public interface ISupportsInteractiveEntitySnap
    {
        SnappedSelection.eEntityType InteractiveEntitySnap_GetSelectionFilter(List<object> sources);
        void InteractiveEntitySnap_GetSourceAndInferenceTypes(ref Dictionary<object, SnappedSelection.eSnapReferenceType> sources);
        void InteractiveEntitySnap_GetContextSpecificOperands(SnappedSelection sel, ref List<Operand> list);
        bool InteractiveEntitySnap_IsValidSelection(SnappedSelection sel);
        void InteractiveEntitySnap_OnEntityPreSelected(SnappedSelection sel);
        void InteractiveEntitySnap_OnEntitySelected(SnappedSelection sel);
        string InteractiveEntitySnap_GetPromptText(SnappedSelection sel);
        bool InteractiveEntitySnap_SupportInferenceDuringDragging();
        List<SnappedSelection> InteractiveEntitySnap_InvalidateCurrentSelections(List<SnappedSelection> curSels);
        void InteractiveEntitySnap_GetAnimatedToolTipNodes(SnappedSelection sel, ref List<Node> nodes);
    }

    /// <summary>
    /// An interactor that decides which of its parts answers an entity snap for a component.
    /// </summary>
    public interface IImplementsInteractiveEntitySnap
    {
        FreewayInteractiveEntityInferenceEvaluator.InferenceSource InteractiveEntitySnap_GetSourceProvider(string forModifierComponent);
    }

    /// <summary>
    /// Entity snap of the active handle: while an interactor that supports it is active, a model
    /// entity the user points at (pre-selects) or picks (selects) is related to the handle's own
    /// geometry. When the handle accepts the entity, it is told of it and moves to it.
    /// </summary>
    public class FreewayInteractiveEntityInferenceEvaluator
    {
        /// <summary>
        /// Who provides the snap for a component.
        /// </summary>
        public enum InferenceSource
        {
            Modifier,
            COMPONENT,
            GEOMETRY,
            /// <summary>
            /// No one: the snaps gathered for the component are dropped.
            /// </summary>
            NONE
        }

        private static FreewayInteractiveEntityInferenceEvaluator mInstance;
        private FreewayCmdInteractor mInteractor;
        private bool mbTakeOverDragEnd;

        public static FreewayInteractiveEntityInferenceEvaluator Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new FreewayInteractiveEntityInferenceEvaluator();
                return mInstance;
            }
        }

        /// <summary>
        /// True while an entity snap has placed the handle, so that the end of the drag keeps
        /// the snapped position.
        /// </summary>
        public bool TakeOverDragEnd
        {
            get { return mbTakeOverDragEnd; }
        }

        public FreewayCmdInteractor Interactor
        {
            get { return mInteractor; }
        }

        public void Activate(FreewayCmdInteractor interactor)
        {
            if (mInteractor == interactor)
                return;
            Deactivate();
            mInteractor = interactor;
            SelectionEvents events = interactor.Application.EventManager.SelectionEvents;
            events.OnSelectionEventPreSelect += selectionEvents_OnSelectionEventPreSelect;
            events.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
        }

        public void Deactivate()
        {
            if (mInteractor == null)
                return;
            SelectionEvents events = mInteractor.Application.EventManager.SelectionEvents;
            events.OnSelectionEventPreSelect -= selectionEvents_OnSelectionEventPreSelect;
            events.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            mInteractor = null;
            mbTakeOverDragEnd = false;
        }

        /// <summary>
        /// Drops what the last entity pick set up, so the next drag end is the handle's own.
        /// </summary>
        public void ResetInferencingSelectionFilter()
        {
            mbTakeOverDragEnd = false;
        }

        private void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            ISupportsInteractiveEntitySnap component;
            SnappedSelection sel = GetSnappedSelection(context.Selection, out component);
            if (sel != null)
                component.InteractiveEntitySnap_OnEntityPreSelected(sel);
        }

        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            ISupportsInteractiveEntitySnap component;
            SnappedSelection sel = GetSnappedSelection(context.Selection, out component);
            if (sel == null)
                return;
            mbTakeOverDragEnd = true;
            component.InteractiveEntitySnap_OnEntitySelected(sel);
            mbTakeOverDragEnd = false;
            context.Handled = true;
        }

        /// <summary>
        /// The active handle of the interactor's document that takes entity snaps.
        /// </summary>
        public ISupportsInteractiveEntitySnap GetActiveSnapComponent()
        {
            if (mInteractor == null || mInteractor.Document == null)
                return null;
            foreach (Modifier modifier in mInteractor.Document.Modifiers)
            {
                FreewayModifier freewayModifier = modifier as FreewayModifier;
                if (freewayModifier == null || !freewayModifier.Enabled)
                    continue;
                ISupportsInteractiveEntitySnap component = freewayModifier.GetCurrentActiveComponent() as ISupportsInteractiveEntitySnap;
                if (component != null)
                    return component;
            }
            return null;
        }

        /// <summary>
        /// Relates the picked entity to the active handle: null when there is no handle, the
        /// handle's filter does not take the entity, or the handle refuses it.
        /// </summary>
        public SnappedSelection GetSnappedSelection(Selection selection, out ISupportsInteractiveEntitySnap component)
        {
            component = GetActiveSnapComponent();
            return GetSnappedSelection(selection, component);
        }

        /// <summary>
        /// Relates the picked entity to the handle: null when there is no handle, the handle's
        /// filter does not take the entity, or the handle refuses it.
        /// </summary>
        public SnappedSelection GetSnappedSelection(Selection selection, ISupportsInteractiveEntitySnap component)
        {
            if (component == null || selection == null || selection.PathedObject == null)
                return null;
            object entity = selection.PathedObject.Object;
            Matrix3d netTransformation = new FreewayOccurrencePath(selection.PathedObject).NetTransformation;
            object target;
            SnappedSelection.eEntityType entityType = GetEntityType(entity, netTransformation, out target);
            if (entityType == SnappedSelection.eEntityType.None)
                return null;
            Dictionary<object, SnappedSelection.eSnapReferenceType> sources = new Dictionary<object, SnappedSelection.eSnapReferenceType>();
            component.InteractiveEntitySnap_GetSourceAndInferenceTypes(ref sources);
            SnappedSelection.eEntityType filter = component.InteractiveEntitySnap_GetSelectionFilter(new List<object>(sources.Keys));
            if ((filter & entityType) == 0 && !AcceptedByVisibleFilter(filter, entityType))
                return null;
            PickItem pickItem = (selection as ModelSelection) != null ? (selection as ModelSelection).PickItem : null;
            foreach (KeyValuePair<object, SnappedSelection.eSnapReferenceType> source in sources)
            {
                SnappedSelection.eSnapReferenceType snapType = GetSnapType(source.Key, target, source.Value);
                if (snapType == SnappedSelection.eSnapReferenceType.None)
                    continue;
                SnappedSelection sel = new SnappedSelection(selection.PathedObject, pickItem, source.Key, target, snapType, entityType);
                if (component.InteractiveEntitySnap_IsValidSelection(sel))
                    return sel;
            }
            return null;
        }

        private static bool AcceptedByVisibleFilter(SnappedSelection.eEntityType filter, SnappedSelection.eEntityType entityType)
        {
            if ((filter & SnappedSelection.eEntityType.VisibleSurfaces) != 0 && entityType >= SnappedSelection.eEntityType.Face && entityType <= SnappedSelection.eEntityType.ToroidalFace)
                return true;
            if ((filter & SnappedSelection.eEntityType.VisibleEdges) != 0 && entityType == SnappedSelection.eEntityType.Edge)
                return true;
            return (filter & SnappedSelection.eEntityType.VisibleVertices) != 0 && entityType == SnappedSelection.eEntityType.Vertex;
        }

        /// <summary>
        /// The kind of an entity, and its geometry in world space.
        /// </summary>
        private static SnappedSelection.eEntityType GetEntityType(object entity, Matrix3d netTransformation, out object target)
        {
            target = null;
            Face face = entity as Face;
            if (face != null && face.Surface != null)
            {
                target = face.Surface.transformBy(netTransformation);
                if (target is Plane)
                    return SnappedSelection.eEntityType.PlanarFace;
                if (target is Cylinder)
                    return SnappedSelection.eEntityType.CylindricalFace;
                if (target is Cone)
                    return SnappedSelection.eEntityType.ConicalFace;
                if (target is Torus)
                    return SnappedSelection.eEntityType.ToroidalFace;
                return SnappedSelection.eEntityType.Face;
            }
            Edge edge = entity as Edge;
            if (edge != null && edge.Curve != null)
            {
                target = edge.Curve.transformBy(netTransformation);
                return SnappedSelection.eEntityType.Edge;
            }
            if (entity is Vertex)
            {
                target = netTransformation * Point3d.kOrigin;
                return SnappedSelection.eEntityType.Vertex;
            }
            WorkPlane workPlane = entity as WorkPlane;
            if (workPlane != null)
            {
                // The handles relate to the unbounded plane of the work plane.
                target = workPlane.Location == null ? null : new Plane(workPlane.Location.pointOnPlane,
                    workPlane.Location.directionU, workPlane.Location.directionV).transformBy(netTransformation);
                return SnappedSelection.eEntityType.WorkPlane;
            }
            WorkPoint workPoint = entity as WorkPoint;
            if (workPoint != null)
            {
                target = netTransformation * workPoint.Location;
                return SnappedSelection.eEntityType.WorkPoint;
            }
            return SnappedSelection.eEntityType.None;
        }

        /// <summary>
        /// The first relation asked for that the source and target have.
        /// </summary>
        private static SnappedSelection.eSnapReferenceType GetSnapType(object source, object target, SnappedSelection.eSnapReferenceType asked)
        {
            Plane sourcePlane = source as Plane;
            Plane targetPlane = target as Plane;
            if (sourcePlane != null && targetPlane != null)
            {
                bool parallel = sourcePlane.normal.isParallelTo(targetPlane.normal, Tol.defaultTol);
                if ((asked & SnappedSelection.eSnapReferenceType.Coplanar) != 0 && parallel && sourcePlane.isCoplanarTo(targetPlane, Tol.defaultTol))
                    return SnappedSelection.eSnapReferenceType.Coplanar;
                if ((asked & SnappedSelection.eSnapReferenceType.Parallel) != 0 && parallel)
                    return SnappedSelection.eSnapReferenceType.Parallel;
                if ((asked & SnappedSelection.eSnapReferenceType.Perpendicular) != 0 && sourcePlane.normal.isPerpendicularTo(targetPlane.normal, Tol.defaultTol))
                    return SnappedSelection.eSnapReferenceType.Perpendicular;
            }
            Cylinder sourceCylinder = source as Cylinder;
            Cylinder targetCylinder = target as Cylinder;
            if (sourceCylinder != null && targetCylinder != null && (asked & SnappedSelection.eSnapReferenceType.CoAxial) != 0
                && sourceCylinder.axisOfSymmetry.isParallelTo(targetCylinder.axisOfSymmetry, Tol.defaultTol))
                return SnappedSelection.eSnapReferenceType.CoAxial;
            if (sourceCylinder != null && targetCylinder != null && (asked & SnappedSelection.eSnapReferenceType.MatchRadius) != 0)
                return SnappedSelection.eSnapReferenceType.MatchRadius;
            if (target is Point3d && (asked & SnappedSelection.eSnapReferenceType.EndPoint) != 0)
                return SnappedSelection.eSnapReferenceType.EndPoint;
            if ((asked & SnappedSelection.eSnapReferenceType.PointOnSurface) != 0 && target is Surface)
                return SnappedSelection.eSnapReferenceType.PointOnSurface;
            if ((asked & SnappedSelection.eSnapReferenceType.UserDefined) != 0)
                return SnappedSelection.eSnapReferenceType.UserDefined;
            // A handle that asks for parallel faces also snaps to a cylinder or a point it points
            // at, measuring to it.
            if ((asked & SnappedSelection.eSnapReferenceType.Parallel) != 0 && (target is Cylinder || target is Point3d))
                return SnappedSelection.eSnapReferenceType.Parallel;
            return SnappedSelection.eSnapReferenceType.None;
        }
    }
}
