using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.CmdUI;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// A state that takes the user's picks of one kind of entity into its own selection set. While
    /// it is active it hears the host's selection events: a pick that its filters accept and the
    /// interactor permits (asked by a query event) is added (or replaces the set when only one
    /// object is taken) and reported to the interactor, and a pick it refuses is left alone.
    /// </summary>
    public class SelectionCommandState : FreewayCommandState, IPillSlot
    {
        /// <summary>
        /// The kinds of entity a state accepts; Any accepts every kind.
        /// </summary>
        [Flags]
        public enum SelectionCmdStateFilter
        {
            None = 0,
            Body = 0x1,
            ComponentInstance = 0x2,
            Face = 0x4,
            PlanarFace = 0x8,
            Edge = 0x10,
            Vertex = 0x20,
            WorkPlane = 0x40,
            WorkAxis = 0x80,
            WorkPoint = 0x100,
            SketchCurve = 0x200,
            SketchPoint = 0x400,
            SketchProfile = 0x800,
            MeshBody = 0x1000,
            Plane = PlanarFace | WorkPlane,
            WorkGeometry = WorkPlane | WorkAxis | WorkPoint,
            Any = 0xFFFF,
            /// <summary>
            /// The interactor adds its own test to the state's.
            /// </summary>
            UserDefined = 0x10000,
            /// <summary>
            /// The picks taken together (of a state that takes several) are all of one part.
            /// </summary>
            OnSinglePart = 0x20000
        }

        /// <summary>
        /// The kinds of body a state accepts, or whose entities it accepts.
        /// </summary>
        public enum SelectionCmdStateBodyTypeFilter
        {
            Any,
            Solids,
            Surfaces
        }

        /// <summary>
        /// Filters of the searches for commands that take a pick, as the selection filters they
        /// stand for.
        /// </summary>
        public enum SearchFilterType
        {
            FaceOrEdge = SelectionCmdStateFilter.Face | SelectionCmdStateFilter.Edge
        }

        protected string mSelStateName;
        protected SelectionSet mSelectionSet;
        protected Selection mLastSelection;
        protected CommandStateSelectionMode mSiblingFilterMode;

        private SelectionCmdStateFilter mFilter = SelectionCmdStateFilter.Any;
        private SelectionCmdStateBodyTypeFilter mBodyTypeFilter = SelectionCmdStateBodyTypeFilter.Any;
        private bool mbMultiSelection = true;
        private bool mbDefaultActive;
        private bool mbValidSelectionEssentialForCmdPreview = true;
        private bool mbValidForAutoSelect;
        private bool mbValidForSelectionPill = true;
        private bool mbPerformingSelection;
        private string mPrompt = string.Empty;
        private Dictionary<PathedObject, object> mSelectedEntityInfo = new Dictionary<PathedObject, object>();
        private SelectionCmdStateFilter mCmdWindowFilter = SelectionCmdStateFilter.Any;
        private bool mbCreatesSelectionGraphics;
        private Dictionary<PathedObject, Node> mSelectionGraphics = new Dictionary<PathedObject, Node>();
        private Bitmap mIconSatisfied;
        private Bitmap mIconUnSatisfied;
        private Bitmap mIconDisabled;

        public SelectionCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor, string name, bool useSelectionFromDefaultSet)
            : base(app, interactor)
        {
            mSelStateName = name;
            // The selection is what the other states depend on, so a selection state stays open
            // when the selection is not yet satisfied.
            SelectionDependent = false;
            // Each state keeps its own picks; the objects already in the command's default set are
            // taken over when the state uses that selection.
            mSelectionSet = new FreewaySelectionSet(name);
            if (useSelectionFromDefaultSet)
                mSelectionSet.AddRange(interactor.CommandSelectionMode.DefaultSelectionSet);
        }

        #region Properties

        public bool MultiSelection
        {
            get { return mbMultiSelection; }
            set { mbMultiSelection = value; }
        }

        /// <summary>
        /// The selection state that is in focus when the command begins.
        /// </summary>
        public bool DefaultActive
        {
            get { return mbDefaultActive; }
            set { mbDefaultActive = value; }
        }

        /// <summary>
        /// When true, the command shows no preview while this state's selection is empty.
        /// </summary>
        public bool ValidSelectionEssentialForCmdPreview
        {
            get { return mbValidSelectionEssentialForCmdPreview; }
            set { mbValidSelectionEssentialForCmdPreview = value; }
        }

        /// <summary>
        /// When true, objects already selected when the state is activated are taken as picks.
        /// </summary>
        public bool ValidForAutoSelect
        {
            get { return mbValidForAutoSelect; }
            set { mbValidForAutoSelect = value; }
        }

        public string Prompt
        {
            get { return mPrompt; }
            set { mPrompt = value; }
        }

        public string SelectionStateName
        {
            get { return mSelStateName; }
        }

        public SelectionCmdStateFilter Filter
        {
            get { return mFilter; }
        }

        /// <summary>
        /// When true, objects of a preview may be picked too.
        /// </summary>
        public bool AllowPreviewedObjectSelection { get; set; }

        /// <summary>
        /// When true, each pick gets graphics of its own, which the interactor is asked for.
        /// </summary>
        public bool CreatesSelectionGraphics
        {
            get { return mbCreatesSelectionGraphics; }
            set { mbCreatesSelectionGraphics = value; }
        }

        #endregion

        #region Filters

        public void SetSelectionCmdStateFilter(SelectionCmdStateFilter filter)
        {
            mFilter = filter;
        }

        public void SetSelectionCmdStateBodyTypeFilter(SelectionCmdStateBodyTypeFilter filter)
        {
            mBodyTypeFilter = filter;
        }

        /// <summary>
        /// The kinds of entity an area (window) selection may add.
        /// </summary>
        public void SetCmdWindowSelectionFilter(SelectionCmdStateFilter filter)
        {
            mCmdWindowFilter = filter;
        }

        public bool HasFilter(SelectionCmdStateFilter filter)
        {
            return (mFilter & filter) == filter;
        }

        /// <summary>
        /// True when the selected object passes this state's filters.
        /// </summary>
        public virtual bool IsValidSelection(Selection selection)
        {
            if (selection == null)
                return false;
            if (HasFilter(SelectionCmdStateFilter.OnSinglePart) && mbMultiSelection && mSelectionSet.Count > 0 &&
                !IsOnSinglePart(new PathedObject[] { mSelectionSet[0], selection.PathedObject }))
                return false;
            return IsValidObjectForSelection(mFilter, mBodyTypeFilter, selection.PathedObject);
        }

        /// <summary>
        /// True when the objects that belong to a body all belong to the same one.
        /// </summary>
        public static bool IsOnSinglePart(IEnumerable<PathedObject> pathedObjects)
        {
            FreewayBody part = null;
            foreach (PathedObject pathedObject in pathedObjects)
            {
                FreewayBody body = pathedObject == null ? null : GetBody(pathedObject.Object);
                if (body == null)
                    continue;
                if (part != null && part != body)
                    return false;
                part = body;
            }
            return true;
        }

        public static bool IsValidObjectForSelection(SelectionCmdStateFilter filter, PathedObject pathedObject)
        {
            return IsValidObjectForSelection(filter, SelectionCmdStateBodyTypeFilter.Any, pathedObject);
        }

        /// <summary>
        /// Tests the kind of the object against the filter, and the kind of its body against the
        /// body type filter.
        /// </summary>
        public static bool IsValidObjectForSelection(SelectionCmdStateFilter filter, SelectionCmdStateBodyTypeFilter bodyTypeFilter, PathedObject pathedObject)
        {
            if (pathedObject == null || pathedObject.Object == null)
                return false;
            object obj = pathedObject.Object;
            SelectionCmdStateFilter kind = GetEntityKind(obj);
            if (kind == SelectionCmdStateFilter.None || (filter & kind) == 0)
            {
                // A planar face also passes a plain face filter, and a face a planar one only
                // when it is planar.
                if (!(kind == SelectionCmdStateFilter.PlanarFace && (filter & SelectionCmdStateFilter.Face) != 0))
                    return false;
            }
            if (bodyTypeFilter == SelectionCmdStateBodyTypeFilter.Any)
                return true;
            FreewayBody body = GetBody(obj);
            if (body == null)
                return kind != SelectionCmdStateFilter.Body;
            bool solid = body.IsSolid();
            return bodyTypeFilter == SelectionCmdStateBodyTypeFilter.Solids ? solid : !solid;
        }

        /// <summary>
        /// The kind of a model object as a single filter flag; None for anything else.
        /// </summary>
        public static SelectionCmdStateFilter GetEntityKind(object obj)
        {
            // A face of a sketch body is the sketch's profile.
            if (obj is Face && CreationalCommandUtil.IsEntitySketchProfile(obj as Face))
                return SelectionCmdStateFilter.SketchProfile;
            if (obj is Face)
            {
                Face face = obj as Face;
                Autodesk.Catalyst.Components.Core.Math.Plane plane;
                if (face.Surface != null && face.Surface.isPlanar(out plane))
                    return SelectionCmdStateFilter.PlanarFace;
                return SelectionCmdStateFilter.Face;
            }
            if (obj is Edge)
                return SelectionCmdStateFilter.Edge;
            if (obj is Vertex)
                return SelectionCmdStateFilter.Vertex;
            if (obj is FreewayMeshBody)
                return SelectionCmdStateFilter.MeshBody;
            if (obj is Body)
                return SelectionCmdStateFilter.Body;
            if (obj is ComponentInstance)
                return SelectionCmdStateFilter.ComponentInstance;
            if (obj is WorkPlane)
                return SelectionCmdStateFilter.WorkPlane;
            if (obj is WorkAxis)
                return SelectionCmdStateFilter.WorkAxis;
            if (obj is WorkPoint)
                return SelectionCmdStateFilter.WorkPoint;
            if (obj is SketchCurve)
                return SelectionCmdStateFilter.SketchCurve;
            if (obj is SketchPoint)
                return SelectionCmdStateFilter.SketchPoint;
            return SelectionCmdStateFilter.None;
        }

        private static FreewayBody GetBody(object obj)
        {
            if (obj is FreewayBody)
                return obj as FreewayBody;
            Entity entity = obj as Entity;
            if (entity != null && entity.Payload != null)
                return entity.Payload.Body as FreewayBody;
            return null;
        }

        #endregion

        #region Selection set

        public SelectionSet GetSelectionSet()
        {
            return mSelectionSet;
        }

        /// <summary>
        /// Drops the objects that no longer pass the filters, such as entities of a body that was
        /// changed by a preview.
        /// </summary>
        public void UpdateSelectionSet()
        {
            if (mSelectionSet == null)
                return;
            int count = mSelectionSet.Count;
            for (int i = mSelectionSet.Count - 1; i >= 0; i--)
            {
                if (!IsValidObjectForSelection(mFilter, mBodyTypeFilter, mSelectionSet[i]))
                {
                    mSelectedEntityInfo.Remove(mSelectionSet[i]);
                    mSelectionSet.Remove(mSelectionSet[i]);
                }
            }
            // The interactor hears of a selection that changed under it.
            if (mSelectionSet.Count != count)
                FireCommandStateEvent(new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.SelectionChanged,
                    mLastSelection, mSelectionSet, null));
        }

        /// <summary>
        /// Records the identifiers of a selected edge or face, read from its provider, with its
        /// body and the component holding the body.
        /// </summary>
        public void UpdateSelectedEntityInformation(PathedObject pathedObject, FreewaySelectionSet selectionSet)
        {
            if (pathedObject == null)
                return;
            Edge edge = pathedObject.Object as Edge;
            Face face = pathedObject.Object as Face;
            FreewayBody body = GetBody(pathedObject.Object);
            FreewayComponent component = new FreewayOccurrencePath(pathedObject, true).LeafFreewayComponent;
            if (component == null && body != null)
                component = body.Owner as FreewayComponent;
            if (edge != null)
            {
                FreewayProviderInformationForEdge provider = edge.ProviderInformation as FreewayProviderInformationForEdge;
                if (provider != null)
                {
                    SelectedEdgeInformation info = new SelectedEdgeInformation(edge, provider.mEdgeID);
                    info.mBody = body;
                    info.mBodyId = body != null ? body.Tag : null;
                    info.mComponent = component;
                    mSelectedEntityInfo[pathedObject] = info;
                }
            }
            else if (face != null)
            {
                FreewayProviderInformationForFace provider = face.ProviderInformation as FreewayProviderInformationForFace;
                if (provider != null)
                {
                    SelectedFaceInformation info = new SelectedFaceInformation(face, provider.mFaceID);
                    info.mBody = body;
                    info.mBodyId = body != null ? body.Tag : null;
                    info.mComponent = component;
                    mSelectedEntityInfo[pathedObject] = info;
                }
            }
        }

        /// <summary>
        /// The recorded information of a selected object, or null.
        /// </summary>
        public object GetSelectedEntityInfo(PathedObject pathedObject)
        {
            object info;
            if (pathedObject != null && mSelectedEntityInfo.TryGetValue(pathedObject, out info))
                return info;
            foreach (KeyValuePair<PathedObject, object> pair in mSelectedEntityInfo)
            {
                if (pair.Key.Object == pathedObject.Object)
                    return pair.Value;
            }
            return null;
        }

        /// <summary>
        /// False while the state still needs a pick.
        /// </summary>
        protected virtual bool IsSelectionSatisfied()
        {
            return mSelectionSet != null && mSelectionSet.Count > 0;
        }

        /// <summary>
        /// Once the selection is satisfied, asks the interactor which selection state to go on
        /// with, and hands over to it.
        /// </summary>
        protected void GoForNextSelection()
        {
            if (!IsSelectionSatisfied())
                return;
            ActivateNextSelectionState();
        }

        /// <summary>
        /// Asks the interactor which selection state to go on with, and hands over to it.
        /// </summary>
        public void ActivateNextSelectionState()
        {
            QueryNextSelectionStateOnCompletionArgs args = new QueryNextSelectionStateOnCompletionArgs(this);
            FireCommandStateEvent(args);
            SelectionCommandState next = args.mNextSelStateToActivate;
            if (next != null && next != this)
            {
                Deactivate(false);
                next.Activate(false);
            }
        }

        #endregion

        #region Activation

        internal override void Activate(bool resuming)
        {
            bool wasActive = mActive;
            base.Activate(resuming);
            if (!wasActive)
                SubscribeToSelectionEvents(true);
            CommandSelectionMode commandSelectionMode = mFwInteractor.CommandSelectionMode;
            mSiblingFilterMode = commandSelectionMode.GetCommandStateSelectionMode(mSelStateName);
            if (mSiblingFilterMode == null)
            {
                mSiblingFilterMode = new CommandStateSelectionMode(commandSelectionMode, this);
                commandSelectionMode.AddCommandStateSelectionMode(mSiblingFilterMode);
            }
            commandSelectionMode.ActivateCommandStateSelectionMode(mSiblingFilterMode);
            if (mFwInteractor.SelectionPill != null)
                mFwInteractor.SelectionPill.Activate(this);
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(
                resuming ? SelectionCommandStateEventArgs.SelectionStateContext.Resumed : SelectionCommandStateEventArgs.SelectionStateContext.Activated,
                mLastSelection, mSelectionSet, null);
            args.eventTriggersPreview = false;
            FireSelCmdStateActivatedEvent(args);
        }

        internal override void Deactivate(bool temporary)
        {
            if (mActive)
                SubscribeToSelectionEvents(false);
            if (mSiblingFilterMode != null && mFwInteractor != null)
                mFwInteractor.CommandSelectionMode.DeactivateCommandStateSelectionMode(mSiblingFilterMode, temporary);
            if (mFwInteractor != null && mFwInteractor.SelectionPill != null)
                mFwInteractor.SelectionPill.Deactivate(this);
            base.Deactivate(temporary);
        }

        private void SubscribeToSelectionEvents(bool subscribe)
        {
            SelectionEvents events = mApplication.EventManager.SelectionEvents;
            if (subscribe)
            {
                events.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
                events.OnSelectionEventUnSelect += selectionEvents_OnSelectionEventUnSelect;
                events.OnSelectionEventPreSelect += selectionEvents_OnSelectionEventPreSelect;
                events.OnSelectionEventUnPreSelect += selectionEvents_OnSelectionEventUnPreSelect;
                events.OnSelectionEventEmpty += selectionEvents_OnSelectionEventEmpty;
                events.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;
                events.OnSelectionEventPreSelectFilteringQuery += selectionEvents_OnSelectionEventPreSelectFilteringQuery;
                events.OnSelectionEventUnPreSelectionPermitted += selectionEvents_OnSelectionEventUnPreSelectionPermitted;
            }
            else
            {
                events.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
                events.OnSelectionEventUnSelect -= selectionEvents_OnSelectionEventUnSelect;
                events.OnSelectionEventPreSelect -= selectionEvents_OnSelectionEventPreSelect;
                events.OnSelectionEventUnPreSelect -= selectionEvents_OnSelectionEventUnPreSelect;
                events.OnSelectionEventEmpty -= selectionEvents_OnSelectionEventEmpty;
                events.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;
                events.OnSelectionEventPreSelectFilteringQuery -= selectionEvents_OnSelectionEventPreSelectFilteringQuery;
                events.OnSelectionEventUnPreSelectionPermitted -= selectionEvents_OnSelectionEventUnPreSelectionPermitted;
            }
        }

        #endregion

        #region Selection events

        /// <summary>
        /// A pick the filters accept is taken into the set of the state in focus and reported.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            if (!mActive || context.Selection == null || !IsValidSelection(context.Selection))
                return;
            // Of the command's selection states, only the one in focus takes the pick, and not
            // when another state has it.
            if (!IsInFocus() ||
                (mSiblingFilterMode != null && mSiblingFilterMode.CommandSelectionMode.IsSelectionAddedToOtherSelectionSet(context.Selection)))
                return;
            if (!IsPermittedByInteractor(context))
                return;
            PathedObject pathedObject = context.Selection.PathedObject;
            mbPerformingSelection = true;
            if (!mbMultiSelection)
            {
                mSelectionSet.Clear();
                mSelectedEntityInfo.Clear();
            }
            if (!mSelectionSet.Contains(pathedObject))
                mSelectionSet.Add(context.Selection);
            mLastSelection = context.Selection;
            UpdateSelectedEntityInformation(pathedObject, mSelectionSet as FreewaySelectionSet);
            if (mbCreatesSelectionGraphics)
                CreateSelectionGraphics(context);
            mbPerformingSelection = false;
            if (mFwInteractor.SelectionPill != null)
                mFwInteractor.SelectionPill.SelectionChanged(this);
            FireSelectedEvent(context);
        }

        protected virtual void selectionEvents_OnSelectionEventUnSelect(SelectionEventContext context)
        {
            if (!mActive || context.Selection == null)
                return;
            PathedObject pathedObject = context.Selection.PathedObject;
            if (!mSelectionSet.Contains(pathedObject))
                return;
            mSelectionSet.Remove(pathedObject);
            RemoveSelectionGraphics(pathedObject);
            mLastSelection = context.Selection;
            if (mFwInteractor.SelectionPill != null)
                mFwInteractor.SelectionPill.SelectionChanged(this);
            // What was recorded of the pick is dropped once the interactor has read it.
            FireCommandStateEvent(new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.UnSelected,
                context.Selection, mSelectionSet, context));
            mSelectedEntityInfo.Remove(pathedObject);
        }

        /// <summary>
        /// The host pre-selected the object under the cursor, which the state in focus permitted:
        /// the interactor hears that the pre-selection changed.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            if (!mActive || context.Selection == null || !IsInFocus() || !IsValidSelection(context.Selection))
                return;
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.PreselectChanged,
                context.Selection, mSelectionSet, context);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
        }

        protected virtual void selectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
            if (!mActive)
                return;
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.UnPreselected,
                context.Selection, mSelectionSet, context);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
        }

        /// <summary>
        /// The host's selection was emptied: the state lets go of its picks one by one, each as a
        /// deselected pick, so the interactor drops what it kept of each. A pick the interactor
        /// let go of together with another one is no longer in the set and is skipped.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventEmpty(SelectionEventContext context)
        {
            if (!mActive)
                return;
            foreach (PathedObject pathedObject in new List<PathedObject>(mSelectionSet))
            {
                if (mSelectionSet.Contains(pathedObject))
                    selectionEvents_OnSelectionEventUnSelect(new SelectionEventContext(context.Application, context.Sender, new Selection(pathedObject), mSelectionSet));
            }
        }

        /// <summary>
        /// Answers the host's question whether the pick may be selected.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            if (!mActive || context.Selection == null || !IsInFocus())
                return;
            if (mSiblingFilterMode != null && mSiblingFilterMode.CommandSelectionMode.IsSelectionAddedToOtherSelectionSet(context.Selection))
            {
                context.IsPermitted = false;
                return;
            }
            context.IsPermitted = IsValidSelection(context.Selection) && IsPermittedByInteractor(context);
        }

        /// <summary>
        /// Answers the host's question whether the object under the cursor may be pre-selected:
        /// the state in focus asks its filters, then the interactor's pre-select rules, which may
        /// refuse it through the query context of the event.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventPreSelectFilteringQuery(SelectionEventQueryContext context)
        {
            if (!mActive || context.Selection == null || !IsInFocus())
                return;
            context.IsPermitted = IsValidSelection(context.Selection);
            if (!context.IsPermitted)
                return;
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.Preselected,
                context.Selection, mSelectionSet, context);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
        }

        protected virtual void selectionEvents_OnSelectionEventUnPreSelectionPermitted(SelectionEventQueryContext context)
        {
        }

        /// <summary>
        /// True when the state's selection mode is the command's active one: of the command's
        /// selection states, only this one takes a pick and answers the host's questions on it.
        /// </summary>
        private bool IsInFocus()
        {
            return mSiblingFilterMode == null || mFwInteractor.CommandSelectionMode.ActiveCommandStateSelectionMode == mSiblingFilterMode;
        }

        /// <summary>
        /// Asks the interactor whether the pick may be taken: its rules may refuse it through the
        /// query context of the event.
        /// </summary>
        private bool IsPermittedByInteractor(SelectionEventContext context)
        {
            SelectionEventQueryContext queryContext = context as SelectionEventQueryContext ??
                new SelectionEventQueryContext(context.Application, context.Sender, context.Selection);
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.Query,
                context.Selection, mSelectionSet, queryContext);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
            return queryContext.IsPermitted;
        }

        /// <summary>
        /// Tells the interactor that a step of its command was undone or redone.
        /// </summary>
        internal void FireUndoOccurredEvent()
        {
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.cUndoOccurred,
                mLastSelection, mSelectionSet, null);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
        }

        /// <summary>
        /// Reports a pick to the interactor and, when the selection is complete and only one
        /// object is taken, asks for the next state.
        /// </summary>
        protected virtual void FireSelectedEvent(SelectionEventContext context)
        {
            FireCommandStateEvent(new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.Selected,
                context.Selection, mSelectionSet, context));
            if (!mbMultiSelection)
                GoForNextSelection();
        }

        /// <summary>
        /// Asks the interactor for the graphics of the pick and keeps them with it.
        /// </summary>
        private void CreateSelectionGraphics(SelectionEventContext context)
        {
            SelectionCommandStateEventArgs args = new SelectionCommandStateEventArgs(SelectionCommandStateEventArgs.SelectionStateContext.SelectionGraphicsQuery,
                context.Selection, mSelectionSet, context);
            args.eventTriggersPreview = false;
            FireCommandStateEvent(args);
            if (args.mSelectionGraphicsNode != null)
                mSelectionGraphics[context.Selection.PathedObject] = args.mSelectionGraphicsNode;
        }

        /// <summary>
        /// Drops the graphics kept with a pick.
        /// </summary>
        public void RemoveSelectionGraphics(PathedObject pathedObject)
        {
            mSelectionGraphics.Remove(pathedObject);
        }

        protected virtual void FireSelCmdStateActivatedEvent(CommandStateEventArgs cmdStateEventArgs)
        {
            FireCommandStateEvent(cmdStateEventArgs);
        }

        #endregion

        #region IPillSlot

        public bool ValidForSelectionPill
        {
            get { return mbValidForSelectionPill; }
            set { mbValidForSelectionPill = value; }
        }

        public virtual Bitmap IconSatisfied
        {
            get { return mIconSatisfied ?? CmdUiUtils.Select_Component_Selected; }
            set { mIconSatisfied = value; }
        }

        public virtual Bitmap IconUnSatisfied
        {
            get { return mIconUnSatisfied ?? CmdUiUtils.Select_Component_Unselected; }
            set { mIconUnSatisfied = value; }
        }

        public virtual Bitmap IconDisabled
        {
            get { return mIconDisabled ?? CmdUiUtils.Select_Component_Disabled; }
            set { mIconDisabled = value; }
        }

        public bool Satisfied
        {
            get { return IsSelectionSatisfied(); }
        }

        public bool PerformingSelection
        {
            get { return mbPerformingSelection; }
        }

        public bool IsSlotActive
        {
            get { return mActive; }
        }

        public virtual PillSlotType SlotPriority
        {
            get { return PillSlotType.SelectionState; }
        }

        public bool PermitPillHide
        {
            get { return true; }
        }

        public void ActivateSlot()
        {
            Activate(true);
        }

        public void DeactivateSlot()
        {
            Deactivate(true);
        }

        public void ActivatePrompt()
        {
            if (!string.IsNullOrEmpty(mPrompt))
                mApplication.StatusBarText = mPrompt;
        }

        public void DeactivatePrompt()
        {
            if (mApplication.StatusBarText == mPrompt)
                mApplication.StatusBarText = string.Empty;
        }

        public void Highlight()
        {
            foreach (PathedObject pathedObject in mSelectionSet)
                mApplication.ActiveDocument.HighlightSet.Add(pathedObject);
        }

        public void UnHighlight()
        {
            mApplication.ActiveDocument.HighlightSet.Clear();
        }

        public bool Contains(PathedObject po)
        {
            return mSelectionSet != null && mSelectionSet.Contains(po);
        }

        #endregion
    }

    /// <summary>
    /// An event of a selection state: what happened, the last pick and the state's set.
    /// </summary>
    public class SelectionCommandStateEventArgs : CommandStateEventArgs
    {
        public enum SelectionStateContext
        {
            Activated,
            Selected,
            UnSelected,
            /// <summary>
            /// The host asks whether the object under the cursor may be pre-selected: the
            /// interactor refuses it by setting IsPermitted of the SelectionEventQueryContext to
            /// false.
            /// </summary>
            Preselected,
            UnPreselected,
            /// <summary>
            /// The host pre-selected the object under the cursor.
            /// </summary>
            PreselectChanged,
            SelectionGraphicsQuery,
            Resumed,
            /// <summary>
            /// Before a pick is taken, and when the host asks whether it may be: the interactor
            /// refuses it by setting IsPermitted of the SelectionEventQueryContext to false.
            /// </summary>
            Query,
            /// <summary>
            /// The state's selection changed under it (objects that no longer pass its filters
            /// were dropped).
            /// </summary>
            SelectionChanged,
            /// <summary>
            /// Named by the commands' handlers; a state raises none: an emptied host selection
            /// reaches the interactor as an UnSelected of each pick it held.
            /// </summary>
            OnDeselectAll,
            /// <summary>
            /// A step of the command was undone or redone.
            /// </summary>
            cUndoOccurred
        }

        public SelectionStateContext mSelectionStateContext;
        public Selection mLastSelection;
        public SelectionSet mSelectionSet;
        public SelectionEventContext mSelectionEventContext;

        /// <summary>
        /// The graphics of the pick, given by the interactor to a SelectionGraphicsQuery.
        /// </summary>
        public Node mSelectionGraphicsNode;

        public SelectionCommandStateEventArgs(SelectionStateContext context, Selection lastSelection, SelectionSet selectionSet, SelectionEventContext selectionEventContext)
        {
            mSelectionStateContext = context;
            mLastSelection = lastSelection;
            mSelectionSet = selectionSet;
            mSelectionEventContext = selectionEventContext;
        }
    }

    /// <summary>
    /// Raised when a selection state's selection is complete: the interactor may name the
    /// selection state to activate next.
    /// </summary>
    public class QueryNextSelectionStateOnCompletionArgs : CommandStateEventArgs
    {
        private SelectionCommandState mCompletedState;

        public SelectionCommandState mNextSelStateToActivate;

        public QueryNextSelectionStateOnCompletionArgs(SelectionCommandState completedState)
        {
            mCompletedState = completedState;
            eventTriggersPreview = false;
        }

    }

    /// <summary>
    /// What a selection state recorded of a selected edge.
    /// </summary>
    public class SelectedEdgeInformation
    {
        public Edge mEdge;
        public TagIdType mEdgeId;
        public Body mBody;
        public TagIdType mBodyId;
        public FreewayComponent mComponent;

        public SelectedEdgeInformation(Edge edge, TagIdType edgeId)
        {
            mEdge = edge;
            mEdgeId = edgeId;
        }
    }

    /// <summary>
    /// What a selection state recorded of a selected face.
    /// </summary>
    public class SelectedFaceInformation
    {
        public Face mFace;
        public TagIdType mFaceId;
        public Body mBody;
        public TagIdType mBodyId;
        public FreewayComponent mComponent;

        public SelectedFaceInformation(Face face, TagIdType faceId)
        {
            mFace = face;
            mFaceId = faceId;
        }
    }
}
