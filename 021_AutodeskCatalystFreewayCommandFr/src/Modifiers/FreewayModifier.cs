using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Base of the Freeway modifiers: a set of handles (components) shown in the model that the
    /// user drags. Each component reports its drag to the modifier, which turns it into a modifier
    /// event for the command state that created it. The modifier is a display node of the active
    /// sheet while it is visualized; its graphics come from FreewayModifierGraphicsFactory.
    /// </summary>
    public abstract class FreewayModifier : Modifier, IDisplayNode
    {
        public delegate void ModifierEventHandler(object sender, ModifierEventArgs modifierEventArgs);

        /// <summary>
        /// Raised with the modifier's own events: value changing, change ended...
        /// </summary>
        public event ModifierEventHandler OnModifierEvent;

        protected List<FreewayModifierComponent> mModifierComponents = new List<FreewayModifierComponent>();
        protected FreewayModifierComponent mWasActiveComponent;
        private FreewayModifierComponent mActiveComponent;
        private List<Node> mNonModifierTemporaryDisplayNodes = new List<Node>();
        private IStorageObject mGraphicsCache;
        private string mUniqueIdentifier = string.Empty;
        private bool mbVisualized;
        private bool mbActive;
        private bool mbDragOnOpenSpaceEnabled;
        private Point2d mOpenSpaceDragBeginPoint;
        private Point2d mOpenSpaceDragPreviousPoint;
        private bool mbDragEverBegin;

        /// <summary>
        /// The factor the dimensions shown on the HUD are scaled by.
        /// </summary>
        internal double mDisplayScaleFactor = 1.0;

        /// <summary>
        /// When true, a handle follows the cursor from its first move, without a press.
        /// </summary>
        internal bool mbEnableDragByMove;

        protected FreewayModifier(FreewayDocument document)
            : base(document)
        {
        }

        #region Properties

        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
            set { mUniqueIdentifier = value; }
        }

        public ModelDocument ModelDocument
        {
            get { return Document as ModelDocument; }
        }

        /// <summary>
        /// The interactor of the command that shows the modifier.
        /// </summary>
        public FreewayCmdInteractor ActiveInteractor
        {
            get { return Document.Interactors.ActiveInteractor as FreewayCmdInteractor; }
        }

        /// <summary>
        /// The group holding the modifier's graphics, set when the graphics are created.
        /// </summary>
        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return FreewayModifierGraphicsFactory.Instance; }
        }

        /// <summary>
        /// The handles of the modifier, in the order they were added.
        /// </summary>
        public override ModifierComponents ModifierComponents
        {
            get
            {
                ModifierComponents components = new ModifierComponents();
                components.AddRange(mModifierComponents);
                return components;
            }
        }

        /// <summary>
        /// Nodes shown with the modifier that belong to no component.
        /// </summary>
        public List<Node> NonModifierTemporaryDisplayNodes
        {
            get { return mNonModifierTemporaryDisplayNodes; }
        }

        /// <summary>
        /// True while a component of the modifier is being dragged.
        /// </summary>
        public bool Dragging
        {
            get
            {
                foreach (FreewayModifierComponent component in mModifierComponents)
                {
                    if (component.DragBegun)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The modifier whose controls are shown; making one active makes the others inactive.
        /// </summary>
        public bool Active
        {
            get { return mbActive; }
            set
            {
                if (mbActive == value)
                    return;
                mbActive = value;
                if (value && Document != null)
                {
                    foreach (Modifier modifier in Document.Modifiers)
                    {
                        FreewayModifier other = modifier as FreewayModifier;
                        if (other != null && other != this)
                            other.mbActive = false;
                    }
                }
            }
        }

        public FreewayModifierComponent ActiveComponent
        {
            get { return mActiveComponent; }
        }

        public bool DragOnOpenSpaceEnabled
        {
            get { return mbDragOnOpenSpaceEnabled; }
            set { mbDragOnOpenSpaceEnabled = value; }
        }

        public Point2d OpenSpaceDragBeginPoint
        {
            get { return mOpenSpaceDragBeginPoint; }
            set { mOpenSpaceDragBeginPoint = value; }
        }

        public Point2d OpenSpaceDragPreviousPoint
        {
            get { return mOpenSpaceDragPreviousPoint; }
            set { mOpenSpaceDragPreviousPoint = value; }
        }

        /// <summary>
        /// True once a component of the modifier has been dragged.
        /// </summary>
        public bool DragEverBegin
        {
            get { return mbDragEverBegin; }
            internal set { mbDragEverBegin = value; }
        }

        public bool EnableDragByMove
        {
            get { return mbEnableDragByMove; }
        }

        #endregion

        #region Components

        protected void AddModifierComponent(FreewayModifierComponent component)
        {
            if (mModifierComponents.Contains(component))
                return;
            mModifierComponents.Add(component);
            component.OnModifierComponentEvent += ModifierComponentEventSink;
        }

        protected void RemoveModifierComponent(FreewayModifierComponent component)
        {
            component.OnModifierComponentEvent -= ModifierComponentEventSink;
            mModifierComponents.Remove(component);
            if (mActiveComponent == component)
                mActiveComponent = null;
        }

        /// <summary>
        /// The component that takes typed values and the keyboard; the others become inactive.
        /// </summary>
        internal virtual void ActivateModifierComponent(FreewayModifierComponent modifierComp)
        {
            if (mActiveComponent != null && mActiveComponent != modifierComp)
            {
                mWasActiveComponent = mActiveComponent;
                mActiveComponent.Active = false;
            }
            mActiveComponent = modifierComp;
            if (modifierComp != null && !modifierComp.Active)
                modifierComp.Active = true;
        }

        public void ActivateModifierComponentByID(string modCompId)
        {
            FreewayModifierComponent component = mModifierComponents.Find(c => c.UniqueIdentifier == modCompId);
            if (component != null)
                ActivateModifierComponent(component);
        }

        public FreewayModifierComponent GetCurrentActiveComponent()
        {
            return mActiveComponent;
        }

        /// <summary>
        /// The component under the cursor, that is in the document's highlight set.
        /// </summary>
        public FreewayModifierComponent GetHighlightedModifier()
        {
            if (Document == null)
                return null;
            foreach (FreewayModifierComponent component in mModifierComponents)
            {
                if (Document.HighlightSet.Contains(new PathedObject(component)))
                    return component;
            }
            return null;
        }

        /// <summary>
        /// True when a component refuses that the value changes now.
        /// </summary>
        public bool IsModifierChangeDisallowed()
        {
            foreach (FreewayModifierComponent component in mModifierComponents)
            {
                FreewayModelInferenceModifierComponent inferenceComponent = component as FreewayModelInferenceModifierComponent;
                if (inferenceComponent != null && inferenceComponent.IsChangeDisAllowed())
                    return true;
            }
            return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Events of the components; a modifier turns them into its own events.
        /// </summary>
        internal virtual void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
        }

        protected virtual void FireModifierEvent(ModifierEventArgs modifierEventArgs)
        {
            if (OnModifierEvent != null)
                OnModifierEvent(this, modifierEventArgs);
        }

        internal virtual void SetModiferData(DataForModifier dataForModifier)
        {
        }

        /// <summary>
        /// The area of the screen the modifier covers.
        /// </summary>
        internal virtual Rectangle Occupied2DArea()
        {
            Rectangle area = Rectangle.Empty;
            foreach (FreewayModifierComponent component in mModifierComponents)
            {
                Rectangle componentArea = component.GetOccupied2DArea();
                area = area.IsEmpty ? componentArea : Rectangle.Union(area, componentArea);
            }
            return area;
        }

        public override void OnEnabled()
        {
            foreach (FreewayModifierComponent component in mModifierComponents)
                component.OnModifierEnabled();
        }

        public override void OnDisabled()
        {
            foreach (FreewayModifierComponent component in mModifierComponents)
                component.OnModifierDisabled();
        }

        /// <summary>
        /// Makes this the active modifier of the document.
        /// </summary>
        public void SetModifierActive()
        {
            Active = true;
            if (mActiveComponent == null && mModifierComponents.Count > 0)
                ActivateModifierComponent(mModifierComponents[0]);
        }

        public virtual void OnSuspend(bool temporary)
        {
            Enabled = false;
        }

        public virtual void OnResume()
        {
            Enabled = true;
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Shows the modifier: it joins the document's modifiers and its graphics are attached
        /// under the active sheet.
        /// </summary>
        public virtual void AddVisualization()
        {
            if (mbVisualized)
                return;
            mbVisualized = true;
            if (!Document.Modifiers.Contains(this))
                Document.Modifiers.Add(this);
            ModelSheet sheet = ModelDocument != null ? ModelDocument.ActiveModelSheet : null;
            if (sheet != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(sheet);
                TypedPathedObject<IDisplayNode, IDisplayNode> node = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                GraphicsFactory.Attach(new DisplayNodeGraphicsFactoryAttachRequest(parent, node));
            }
            else
            {
                CreateGraphicalRepresentation(new Group(GlobalStorageProvider.Instance));
            }
            Enabled = true;
        }

        public virtual void RemoveVisualization()
        {
            if (!mbVisualized)
                return;
            mbVisualized = false;
            ModelSheet sheet = ModelDocument != null ? ModelDocument.ActiveModelSheet : null;
            if (sheet != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> parent = new TypedPathedObject<IDisplayNode, IDisplayNode>(sheet);
                TypedPathedObject<IDisplayNode, IDisplayNode> node = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                GraphicsFactory.Detach(new DisplayNodeGraphicsFactoryDetachRequest(parent, node));
            }
            foreach (FreewayModifierComponent component in mModifierComponents)
                component.ClearNodesForThisComponent();
            mGraphicsCache = null;
            Document.Modifiers.Remove(this);
        }

        /// <summary>
        /// Builds the graphics of every component under the group, and the temporary graphics of
        /// a modifier that has them.
        /// </summary>
        public virtual void CreateGraphicalRepresentation(Group group)
        {
            mGraphicsCache = group;
            foreach (FreewayModifierComponent component in mModifierComponents)
                component.CreateComponentGraphicalRepresentation(group);
            IDisplaysTemporaryModifierGraphics temporary = this as IDisplaysTemporaryModifierGraphics;
            if (temporary != null)
                temporary.AddModifierTemporaryDisplay(group);
        }

        public virtual void UpdateGraphicalRepresentation(Group group)
        {
            foreach (FreewayModifierComponent component in mModifierComponents)
                component.UpdateComponentGraphicalRepresentation();
            IDisplaysTemporaryModifierGraphics temporary = this as IDisplaysTemporaryModifierGraphics;
            if (temporary != null)
                temporary.AddModifierTemporaryDisplay(group);
            UpdateModifierDisplayNode();
        }

        protected virtual void UpdateModifierDisplayNode()
        {
        }

        /// <summary>
        /// Refreshes the graphics of a visualized modifier.
        /// </summary>
        public virtual void UpdateGraphics()
        {
            if (!mbVisualized)
                return;
            Group group = mGraphicsCache as Group;
            if (group != null)
                UpdateGraphicalRepresentation(group);
            if (Document != null)
                Document.DrawLater();
        }

        #endregion
    }

    /// <summary>
    /// A modifier that shows its values on the HUD: dimensions with edit fields, the prompts of
    /// its components and their context menus.
    /// </summary>
    public abstract class FreewayHUDModifier : FreewayModifier
    {
        private bool mbDisplayDim = true;
        private bool mbDimensionEditInProgress;
        private Dictionary<string, string> mPrompts = new Dictionary<string, string>();
        private Dictionary<string, FreewayHUDContextMenu> mContextMenus = new Dictionary<string, FreewayHUDContextMenu>();

        protected FreewayHUDModifier(FreewayDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// The HUD of the command showing the modifier.
        /// </summary>
        public HUDController HUDController
        {
            get
            {
                FreewayHUDCmdInteractor interactor = ActiveInteractor as FreewayHUDCmdInteractor;
                return interactor != null ? interactor.HUDController : null;
            }
        }

        /// <summary>
        /// When true, the components show their dimensions.
        /// </summary>
        public bool DisplayDim
        {
            get { return mbDisplayDim; }
            set { mbDisplayDim = value; }
        }

        /// <summary>
        /// True while the user types a dimension value.
        /// </summary>
        public bool DimensionEditInProgress
        {
            get { return mbDimensionEditInProgress; }
            set { mbDimensionEditInProgress = value; }
        }

        /// <summary>
        /// Shows the prompt of the component on the HUD and brings the HUD up to date.
        /// </summary>
        public virtual void UpdateHUDControl(FreewayHUDModifierComponent component)
        {
            if (HUDController == null)
                return;
            string prompt = GetHUDPrompt(component.UniqueIdentifier);
            if (prompt != null)
                HUDController.PromptText = prompt;
            HUDController.Update();
        }

        public void AddHUDPrompt(string componentId, string prompt)
        {
            mPrompts[componentId] = prompt;
        }

        /// <summary>
        /// The prompt of a component, or of the modifier, or null.
        /// </summary>
        public string GetHUDPrompt(string componentId)
        {
            string prompt;
            if (componentId != null && mPrompts.TryGetValue(componentId, out prompt))
                return prompt;
            if (mPrompts.TryGetValue(UniqueIdentifier, out prompt))
                return prompt;
            return null;
        }

        public void AddHUDContextMenu(string componentId, FreewayHUDContextMenu menu)
        {
            mContextMenus[componentId] = menu;
        }

        /// <summary>
        /// Takes the prompts and the context menus of the modifier data.
        /// </summary>
        internal static void AddHUDPromptAndMenu(FreewayHUDModifier modifier, DataForModifier dataForModifier)
        {
            foreach (KeyValuePair<string, string> prompt in dataForModifier.mModifierPromptMap)
                modifier.AddHUDPrompt(prompt.Key, prompt.Value);
            foreach (KeyValuePair<string, FreewayHUDContextMenu> menu in dataForModifier.mModifierContextMenuMap)
                modifier.AddHUDContextMenu(menu.Key, menu.Value);
        }

        /// <summary>
        /// A value typed on a re-anchored dimension is measured from the new anchor; the value of
        /// the modifier is the typed value moved back to the original anchor.
        /// </summary>
        public void QueryForReachoredCorrectedValue(string modCompID, double enteredValue, out double resultantValue)
        {
            resultantValue = enteredValue + GetReanchorOffset(modCompID);
        }

        public void QueryForReachoredCorrectedValue(double enteredValue, out double resultantValue)
        {
            QueryForReachoredCorrectedValue(null, enteredValue, out resultantValue);
        }

        /// <summary>
        /// The value a re-anchored dimension shows for a value of the modifier.
        /// </summary>
        public void QueryForDimensionReanchoredValue(string modCompID, double value, out double displayValue)
        {
            displayValue = value - GetReanchorOffset(modCompID);
        }

        public void QueryForDimensionReanchoredValue(double value, out double displayValue)
        {
            QueryForDimensionReanchoredValue(null, value, out displayValue);
        }

        /// <summary>
        /// How far the anchor of the component's first dimension was moved along its dimension.
        /// </summary>
        private double GetReanchorOffset(string modCompID)
        {
            foreach (FreewayModifierComponent component in mModifierComponents)
            {
                FreewayHUDModifierComponent hudComponent = component as FreewayHUDModifierComponent;
                if (hudComponent == null || (modCompID != null && hudComponent.UniqueIdentifier != modCompID))
                    continue;
                foreach (FreewayHUDDimension dimension in hudComponent.GetDimensions())
                {
                    if (dimension.IsReanchored)
                        return dimension.ReanchorOffset;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// A HUD modifier whose handles snap through the inference engine while they are dragged.
    /// </summary>
    public abstract class FreewayInferenceModifier : FreewayHUDModifier
    {
        private bool mbInferencingEnabled = true;
        private Dictionary<string, InferenceType> mComponentInferenceTypes = new Dictionary<string, InferenceType>();

        protected FreewayInferenceModifier(FreewayDocument document)
            : base(document)
        {
        }

        public bool InferencingEnabled
        {
            get { return mbInferencingEnabled; }
            set { mbInferencingEnabled = value; }
        }

        /// <summary>
        /// The kinds of inference each component (by identifier) takes part in.
        /// </summary>
        public void EnableModifierComponentInferenceTypes(Dictionary<string, InferenceType> inferenceTypes)
        {
            if (inferenceTypes == null)
                return;
            foreach (KeyValuePair<string, InferenceType> pair in inferenceTypes)
                mComponentInferenceTypes[pair.Key] = pair.Value;
        }

        /// <summary>
        /// The evaluator the components run their snapping through.
        /// </summary>
        internal virtual IFreewayInferenceEvaluator GetFreewayInferenceEvaluator()
        {
            return FreewayModelInferenceEvaluator.Instance;
        }

        /// <summary>
        /// Solvers of the modifier's own that the evaluator runs with its snap solvers.
        /// </summary>
        internal virtual List<InferenceSolver> GetUserDefinedInferenceSolvers(FreewayModelInferenceEvaluator evaluator)
        {
            return null;
        }
    }

    /// <summary>
    /// An inference modifier in the model: its handles can also be dragged from open space, and
    /// one component is active by default.
    /// </summary>
    public abstract class FreewayModelInferenceModifier : FreewayInferenceModifier
    {
        private Bounds mReferenceBounds;

        protected FreewayModelInferenceModifier(FreewayDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// The extent of the objects the modifier works on.
        /// </summary>
        public Bounds ReferenceBounds
        {
            get { return mReferenceBounds; }
            set { mReferenceBounds = value; }
        }

        /// <summary>
        /// The component made active when the modifier is shown.
        /// </summary>
        protected virtual FreewayModifierComponent AskDefaultActiveComponent
        {
            get { return mModifierComponents.Count > 0 ? mModifierComponents[0] : null; }
        }

        /// <summary>
        /// Whether a drag that starts away from every handle moves the active one.
        /// </summary>
        protected virtual bool CanEnableDragInOpenSpace()
        {
            return true;
        }

        public override void AddVisualization()
        {
            base.AddVisualization();
            DragOnOpenSpaceEnabled = CanEnableDragInOpenSpace();
            if (GetCurrentActiveComponent() == null && AskDefaultActiveComponent != null)
                ActivateModifierComponent(AskDefaultActiveComponent);
        }
    }
}
