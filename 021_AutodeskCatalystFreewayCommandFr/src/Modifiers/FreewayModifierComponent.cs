using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.PlugIn;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// What a component reports to its modifier: a drag in progress or ended, and what it snapped
    /// to.
    /// </summary>
    public class ModifierComponentEventArgs : EventArgs
    {
        public enum ArgContext
        {
            Idle,
            Changing,
            End,
            PointOnPlaneGrabHandleCommit,
            PointOnPlaneGrabHandlePreview
        }

        public ArgContext mArgContext;
        public SnappedSelection mSnappedSelection;

        public ModifierComponentEventArgs(ArgContext argContext)
        {
            mArgContext = argContext;
        }

        public ModifierComponentEventArgs(ArgContext argContext, SnappedSelection sel)
        {
            mArgContext = argContext;
            mSnappedSelection = sel;
        }
    }

    public delegate void ModifierComponentEventHandler(object sender, ModifierComponentEventArgs modifierEventArgs);

    /// <summary>
    /// A modifier that draws graphics of its own beside those of its components.
    /// </summary>
    public interface IDisplaysTemporaryModifierGraphics
    {
        void AddModifierTemporaryDisplay(Group topNode);
    }

    /// <summary>
    /// A component that takes the values typed on its HUD dimensions.
    /// </summary>
    public interface IDimensionEditEventHandler
    {
        void OnDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt);
    }

    /// <summary>
    /// A handle of the triad: which one it is, and whether it is drawn see-through.
    /// </summary>
    public interface IFreewayTriadModifierComponent
    {
        FreewayTriadModifier.ModifierComponentType Type { get; }
        bool Transperancy { get; set; }
    }

    /// <summary>
    /// A handle of the two-axis diad.
    /// </summary>
    public interface IFreewayDiadModifierComponent
    {
        FreewayDiadModifier.ModifierComponentType Type { get; }
        bool Transperancy { get; set; }
    }

    /// <summary>
    /// Base of the Freeway handles. The host calls its drag methods while the user drags it; the
    /// handle keeps the nodes it draws by name, and reports to its modifier through
    /// OnModifierComponentEvent.
    /// </summary>
    public abstract class FreewayModifierComponent : ModifierComponent
    {
        public const byte kDefaultPriority = 64;
        public const int kLineAppearanceClientId = 66;

        public event ModifierComponentEventHandler OnModifierComponentEvent;

        protected Color mDisplayColor = Color.FromArgb(0, 114, 188);
        protected Color mSelectionColor = Color.FromArgb(255, 201, 14);
        protected Color mDisabledColor = Color.Gray;
        protected bool mSelectivity = true;
        protected Bounds mBounds;
        private Dictionary<string, Node> mNodesForUpdate = new Dictionary<string, Node>();
        private Group mTopGroup;
        private string mUniqueIdentifier = string.Empty;
        private string mToolTipIdentifier = string.Empty;
        private bool mbActive;
        private bool mbDragBegun;

        protected FreewayModifierComponent(FreewayModifier modifier)
            : base(modifier)
        {
        }

        public FreewayModifier FwModifier
        {
            get { return Modifier as FreewayModifier; }
        }

        /// <summary>
        /// The modifier whose graphics cache the component draws into.
        /// </summary>
        public FreewayModifier ModelModifier
        {
            get { return FwModifier; }
        }

        /// <summary>
        /// The document the modifier works in.
        /// </summary>
        public Document Document
        {
            get { return Modifier.Document; }
        }

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
            set { mUniqueIdentifier = value; }
        }

        public string ToolTipIdentifier
        {
            get { return mToolTipIdentifier; }
            set { mToolTipIdentifier = value; }
        }

        public Color DisplayColor
        {
            get { return mDisplayColor; }
            set { mDisplayColor = value; }
        }

        /// <summary>
        /// Whether the user can pick the handle.
        /// </summary>
        public bool Selectivity
        {
            get { return mSelectivity; }
            set { mSelectivity = value; }
        }

        /// <summary>
        /// The handle that takes typed values and is drawn highlighted.
        /// </summary>
        public virtual bool Active
        {
            get { return mbActive; }
            set
            {
                if (mbActive == value)
                    return;
                mbActive = value;
                if (value && FwModifier != null && FwModifier.ActiveComponent != this)
                    FwModifier.ActivateModifierComponent(this);
            }
        }

        public bool DragBegun
        {
            get { return mbDragBegun; }
        }

        public Bounds Bounds
        {
            get { return mBounds; }
        }

        #region Drag

        public override void OnDragBegin(DragEventContext context)
        {
            mbDragBegun = true;
            if (FwModifier != null)
            {
                FwModifier.DragEverBegin = true;
                if (!Active)
                    Active = true;
            }
        }

        public override void OnDragMove(DragEventContext context)
        {
            if (mbDragBegun)
                FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.Changing));
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            if (!mbDragBegun)
                return;
            mbDragBegun = false;
            FireModifierComponentEvent(new ModifierComponentEventArgs(ModifierComponentEventArgs.ArgContext.End));
        }

        /// <summary>
        /// Esc during a drag: the handle goes back to where it was.
        /// </summary>
        internal virtual void OnDragAbort()
        {
            mbDragBegun = false;
        }

        protected virtual void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
        }

        internal void EndDrag()
        {
            mbDragBegun = false;
        }

        #endregion

        public void FireModifierComponentEvent(ModifierComponentEventArgs args)
        {
            if (OnModifierComponentEvent != null)
                OnModifierComponentEvent(this, args);
        }

        public virtual void OnModifierEnabled()
        {
        }

        public virtual void OnModifierDisabled()
        {
        }

        /// <summary>
        /// The area of the screen the handle covers.
        /// </summary>
        internal virtual Rectangle GetOccupied2DArea()
        {
            return Rectangle.Empty;
        }

        #region Graphics

        /// <summary>
        /// Builds the handle's graphics under the group of its modifier.
        /// </summary>
        public void CreateComponentGraphicalRepresentation(Group topGroup)
        {
            mTopGroup = topGroup;
            if (topGroup != null)
                CreateGraphicalRepresentation(topGroup);
        }

        internal void UpdateComponentGraphicalRepresentation()
        {
            UpdateGraphicalRepresentation();
        }

        protected virtual void CreateGraphicalRepresentation(Group topNode)
        {
        }

        protected virtual void UpdateGraphicalRepresentation()
        {
        }

        /// <summary>
        /// Colours a node by the state of the handle.
        /// </summary>
        protected virtual void UpdateColor(Node node)
        {
        }

        public void UpdateGraphics()
        {
            if (FwModifier != null)
                FwModifier.UpdateGraphics();
        }

        /// <summary>
        /// Keeps a node of the handle under a name, so that an update finds it again.
        /// </summary>
        public void AddNodeForUpdate(string name, Node node)
        {
            mNodesForUpdate[name] = node;
        }

        public Node GetNodeForUpdate(string name)
        {
            Node node;
            mNodesForUpdate.TryGetValue(name, out node);
            return node;
        }

        /// <summary>
        /// Takes the named node out of the scene and forgets it.
        /// </summary>
        public void RemoveNode(string name)
        {
            Node node;
            if (!mNodesForUpdate.TryGetValue(name, out node))
                return;
            mNodesForUpdate.Remove(name);
            if (mTopGroup != null)
                mTopGroup.RemoveNode(node);
        }

        public void RemoveNode(string name, Group group)
        {
            Node node;
            if (!mNodesForUpdate.TryGetValue(name, out node))
                return;
            mNodesForUpdate.Remove(name);
            group.RemoveNode(node);
        }

        /// <summary>
        /// Takes every node of the handle out of the scene.
        /// </summary>
        public void ClearNodesForThisComponent()
        {
            foreach (string name in new List<string>(mNodesForUpdate.Keys))
                RemoveNode(name);
        }

        #endregion
    }

    /// <summary>
    /// A handle whose values are shown and typed on the HUD, as dimensions next to it.
    /// </summary>
    public abstract class FreewayHUDModifierComponent : FreewayModifierComponent
    {
        protected List<FreewayHUDDimension> mDimensions = new List<FreewayHUDDimension>();
        private Point3d? mHUDReferencePoint;

        protected FreewayHUDModifierComponent(FreewayHUDModifier modifier)
            : base(modifier)
        {
        }

        public FreewayHUDModifier HUDModifier
        {
            get { return Modifier as FreewayHUDModifier; }
        }

        public HUDController HUDController
        {
            get { return HUDModifier != null ? HUDModifier.HUDController : null; }
        }

        /// <summary>
        /// Where the HUD shows the handle's fields and prompt.
        /// </summary>
        internal virtual Point3d? HUDReferencePosition
        {
            get { return mHUDReferencePoint; }
        }

        public void UpdateHUDReferencePoint(Point3d point)
        {
            mHUDReferencePoint = point;
        }

        public IEnumerable<FreewayHUDDimension> GetDimensions()
        {
            return mDimensions;
        }

        public FreewayHUDDimension GetHUDDimension(string dimName)
        {
            return mDimensions.Find(dim => dim.UniqueIdentifier == dimName);
        }

        public void CreateOrUpdateHUDDimension(DimensionData dimensionData)
        {
            CreateOrUpdateHUDDimension(dimensionData, UniqueIdentifier);
        }

        /// <summary>
        /// Shows the dimension of the data under the name, with an edit field on the HUD whose
        /// committed value goes to the handle's OnDimensionEdit.
        /// </summary>
        public void CreateOrUpdateHUDDimension(DimensionData dimensionData, string dimName)
        {
            if (HUDModifier != null && !HUDModifier.DisplayDim)
                return;
            FreewayHUDDimension dimension = GetHUDDimension(dimName);
            if (dimension == null)
            {
                dimension = new FreewayHUDDimension(this, dimName, dimensionData);
                mDimensions.Add(dimension);
            }
            else
            {
                dimension.Update(dimensionData);
            }
        }

        protected virtual void DeleteHUDDimension()
        {
            foreach (FreewayHUDDimension dimension in mDimensions)
                dimension.Remove();
            mDimensions.Clear();
        }

        /// <summary>
        /// Draws the dimensions of the handle in the model.
        /// </summary>
        protected virtual void AddDisplayDimensionGraphics(Group topNode)
        {
            foreach (FreewayHUDDimension dimension in mDimensions)
            {
                if (dimension.UnderlyingDimension != null && !dimension.Hidden)
                    topNode.AddNode(dimension.UnderlyingDimension.CreateDisplayNode(topNode));
            }
        }

        /// <summary>
        /// After a typed value has been taken: the modifier hears of the change, and of its end
        /// once the value is committed.
        /// </summary>
        public void OnHUDDimensionEdit(FreewayHUDDimension hudDim, FreewayHUDDimEditContext ctxt)
        {
            if (ctxt.mEditContext == FreewayHUDDimEditContext.EditContext.ValueChangeCancelled)
                return;
            UpdateGraphics();
            ModifierComponentEventArgs.ArgContext context = ctxt.mEditContext == FreewayHUDDimEditContext.EditContext.ValueChanged
                ? ModifierComponentEventArgs.ArgContext.End
                : ModifierComponentEventArgs.ArgContext.Changing;
            FireModifierComponentEvent(new ModifierComponentEventArgs(context));
        }

        public override void OnModifierDisabled()
        {
            DeleteHUDDimension();
        }
    }

    /// <summary>
    /// A HUD handle whose drag snaps through the model inference evaluator: before each move the
    /// handle sets the evaluator up, and a satisfied inference moves the handle to the inferred
    /// position.
    /// </summary>
    public abstract class FreewayModelInferenceModifierComponent : FreewayHUDModifierComponent
    {
        protected Color mInfererredColor = Color.FromArgb(255, 128, 0);
        protected bool mDragAborted;

        protected FreewayModelInferenceModifierComponent(FreewayModelInferenceModifier modifier)
            : base(modifier)
        {
        }

        /// <summary>
        /// The evaluator the handle snaps through.
        /// </summary>
        public FreewayModelInferenceEvaluator ModelInferenceEvaluator
        {
            get { return FreewayModelInferenceEvaluator.Instance; }
        }

        /// <summary>
        /// The point the evaluator infers from.
        /// </summary>
        internal virtual Point3d PositionToInfer
        {
            get { return Point3d.kOrigin; }
        }

        /// <summary>
        /// Sets up the evaluator's constraints before an inference is evaluated.
        /// </summary>
        public virtual void OnPreBeginInferenceEvaluation()
        {
        }

        /// <summary>
        /// The evaluator brought the world position up to date; a satisfied inference sets the
        /// handle there and marks the context handled.
        /// </summary>
        protected virtual void InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(InferenceEvaluatorEventContext context)
        {
        }

        internal virtual bool IsChangeDisAllowed()
        {
            return false;
        }

        /// <summary>
        /// The evaluator of the dragged modifier.
        /// </summary>
        private IFreewayInferenceEvaluator InferenceEvaluator
        {
            get
            {
                FreewayInferenceModifier modifier = Modifier as FreewayInferenceModifier;
                if (modifier == null || !modifier.InferencingEnabled)
                    return null;
                return modifier.GetFreewayInferenceEvaluator();
            }
        }

        public override void OnDragBegin(DragEventContext context)
        {
            mDragAborted = false;
            base.OnDragBegin(context);
            IFreewayInferenceEvaluator evaluator = InferenceEvaluator;
            if (evaluator == null)
                return;
            PlugIn.gInferenceEvaluatorEvents.OnInferenceEvaluatorWorldPositionUpdated += InferenceEvaluatorEventSink;
            FreewayModelInferenceEvaluator modelEvaluator = evaluator as FreewayModelInferenceEvaluator;
            if (modelEvaluator != null)
                modelEvaluator.Begin(this, Modifier as FreewayInferenceModifier);
            else
            {
                evaluator.ContextInferenceModifier = Modifier as FreewayInferenceModifier;
                evaluator.BeginEvaluator();
            }
        }

        /// <summary>
        /// After the handle took the cursor, the inference runs for the position it reached, against
        /// what the host picks under the cursor; an inferred position moves the handle there before
        /// the modifier hears of the change.
        /// </summary>
        public override void OnDragMove(DragEventContext context)
        {
            if (!DragBegun)
                return;
            EvaluateInferences(context);
            base.OnDragMove(context);
        }

        /// <summary>
        /// Runs the inference against what the host picks under the drag's mouse.
        /// </summary>
        private void EvaluateInferences(DragEventContext context)
        {
            IFreewayInferenceEvaluator evaluator = InferenceEvaluator;
            FreewayModelInferenceEvaluator modelEvaluator = evaluator as FreewayModelInferenceEvaluator;
            if (modelEvaluator != null)
                modelEvaluator.SelectionUnderCursor = Modifier.Application.EventManager.SelectionEvents.Select(Modifier.Application.ActiveDocument.DefaultWindow, context.MouseEventContext);
            if (evaluator != null)
                evaluator.EvaluateInferences();
        }

        /// <summary>
        /// After the handle took the release position, the inference runs for it as on a move, so
        /// the drag ends at the inferred position; an aborted drag keeps the position it went back to.
        /// </summary>
        public override void OnDragEnd(DragEventEndContext context)
        {
            if (DragBegun && !mDragAborted)
                EvaluateInferences(context);
            PlugIn.gInferenceEvaluatorEvents.OnInferenceEvaluatorWorldPositionUpdated -= InferenceEvaluatorEventSink;
            IFreewayInferenceEvaluator evaluator = InferenceEvaluator;
            if (evaluator != null)
                evaluator.EndEvaluator();
            base.OnDragEnd(context);
        }

        private void InferenceEvaluatorEventSink(InferenceEvaluatorEventContext context)
        {
            if (DragBegun)
                InferenceEvaluatorEvents_OnInferenceEvaluatorWorldPositionUpdated(context);
        }
    }
}
