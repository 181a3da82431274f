/*
 * Gives freeform edit commands a shared base that turns framework callbacks into overridable hooks
 * and draws highlight adorners along G2-continuous edge chains. CommandStateEventSink sorts each
 * command state event by its argument type and context, and forwards it to one empty virtual hook.
 * Selection, document save, settings and camera events are subscribed in OnBegin and dropped in
 * OnEnd. Selection and preselection of a seed edge add or remove FreewayLineHighlightAdorner
 * instances on every edge of its chain, both in the document and in mAdorners. OnEnd strips every
 * such adorner from the document before the subclass runs its own OnCleanUpRequests.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework
{
    using Adorner = Autodesk.Catalyst.Components.Framework.Objects.Adorner;
    using Adorners = Autodesk.Catalyst.Components.Adorners.Adorners;
    /// <summary>
    /// Some helper methods and member variables that will be used by all the Freeway Freeform Commands
    /// </summary>
    public abstract class FreewayFreeformInteractor : FreewayHUDCmdInteractor
    {
        protected TagIdType mEditBodyId;
        protected FreewayBody mEditBody;
        /// <summary>
        /// Adorners this interactor added. Duplicates are judged by EdgeAdornerComparer, not by
        /// reference, so AdornerExists can match an equal adorner that is a different instance.
        /// </summary>
        private HashSet<FreewayLineHighlightAdorner> mAdorners = new HashSet<FreewayLineHighlightAdorner>(new EdgeAdornerComparer());

        /// <summary>
        /// Re-entrancy guard for camera change events. It is true while no OnCameraEventChange call
        /// is running.
        /// </summary>
        private bool mbMutexFlag = true;

        protected bool mAliasServerStarted;

        public FreewayFreeformInteractor(Catalyst.Components.Framework.Objects.Application application,
            FreewayDocument document, Catalyst.Components.Framework.Objects.Command command)
                : base(application, document, command)
        {
            // The virtual call runs while the base constructor is still running. An override sees
            // the subclass's field initializers, which C# runs first, but not anything its own
            // constructor body sets.
            mAliasServerStarted = StartUpAliasServer();
        }

        protected virtual bool StartUpAliasServer()
        {
            return false;
        }

        #region Event Handlers
        protected abstract void OnCleanUpRequests();

        protected virtual void OnPreOptionChange(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
        }

        protected virtual void OnOptionChanged(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
        }

        protected virtual void OnToggleOptionChanged(ToggleOptionCommandState sender, ToggleOptionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionEvent_SelectPermitted(SelectionEventQueryContext context)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_Resumed(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_Activated(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_Selected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_UnSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_PreSelected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_UnPreselected(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_PreselectChanged(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_SelectionGraphicsQuery(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnSelectionCommandStateEvent_Other(SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
        }

        protected virtual void OnQueryNextSelectionStateOnCompletion(SelectionCommandState sender, QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs)
        {
        }

        protected virtual void OnOtherCommandStateEventInvoked(object sender, CommandStateEventArgs cmdEventArgs)
        {
        }

        protected virtual void OnDeactivateTempGraphics()
        {
        }

        protected virtual void OnActivateTempGraphics()
        {
        }

        protected virtual void OnSettingChanged(FrameworkSettings settings)
        {
        }

        protected virtual void OnCameraEventOperationBegin(CameraEventContext context)
        {
        }

        protected virtual void OnCameraEventChange(CameraEventContext context)
        {
        }

        protected virtual void OnCameraEventOperationEnd(CameraEventContext context)
        {
        }
        #endregion

        #region Private Methods
        protected void ActivateCommandState(string stateId)
        {
            // A missing state, or one whose type doesn't match, gives null and the call does
            // nothing.
            FreewayCommandState cmdState = GetCommandState<FreewayCommandState>(stateId);
            if (cmdState == null)
                return;

            cmdState.Activate(false);
        }

        protected bool IsEdgeValid(Edge edge)
        {
            // An edge qualifies only when it has a payload whose body is a FreewayBody of type
            // Alias. Null edges, missing payloads and other body kinds all give false.
            if (edge == null || edge.Payload == null)
                return false;

            FreewayBody body = edge.Payload.Body as FreewayBody;
            if (body != null && body.BodyType == FreewayBodyType.Alias)
                return true;

            return false;
        }

        protected T GetCommandState<T>(string identifier) where T : FreewayCommandState
        {
            // Linear search of the inherited mCommandStates; the first state whose
            // UniqueIdentifier matches wins. If that state is not a T, the result is null even
            // when a later state would fit.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                if (cmdState.UniqueIdentifier == identifier)
                    return cmdState as T;
            }

            return default(T);
        }

        protected static BoundedPlane GetPlane(PathedObject pObj, PickItem pickItem, bool applyPathTransform)
        {
            // Builds a plane from a picked face or work plane. A planar face uses its stored
            // plane. A cylinder or cone gets a tangent plane at the pick point. A work plane uses
            // its Location. Any other object, or a null one, gives null.
            if (pObj != null)
            {
                FreewayOccurrencePath path = new FreewayOccurrencePath(pObj);
                Face face = pObj.Object as Face;
                BoundedPlane plane = null;

                if (face != null)
                {
                    FreewayProviderInformationForFace providerInfo = face.ProviderInformation as FreewayProviderInformationForFace;
                    if (FIBodyUtility.IsFacePlanar(providerInfo.mFaceID) ||
                        FIBodyUtility.IsFacePlanarBS3(providerInfo.mFaceID))
                    {
                        plane = FIBodyUtility.GetPlaneInfo(providerInfo.mFaceID);
                    }
                    else if (FIBodyUtility.IsFaceCylindrical(providerInfo.mFaceID) ||
                        FIBodyUtility.IsFaceConical(providerInfo.mFaceID))
                    {
                        // The pick point is in world space, while the face queries work in the
                        // occurrence's local space. The net transform is inverted to map the point
                        // back before asking for the normal.
                        Matrix3d transformMatrix = path.NetTransformation;
                        transformMatrix.invert();
                        Point3d ptLocal = transformMatrix * pickItem.PointWorld;

                        // get the normal direction for cone/cylinder at the point
                        Vector3d normLocal = FIBodyUtility.GetFaceNormalVector(providerInfo.mFaceID, ptLocal);
                        // The normal is normalized before it becomes the plane's normal, so the
                        // plane's direction doesn't depend on the length the face query returns.
                        normLocal.normalize();
                        plane = new BoundedPlane(ptLocal, normLocal);
                    }
                }

                // This check runs even after the face branch, so a WorkPlane object always takes
                // its plane from Location.
                WorkPlane workPlane = pObj.Object as WorkPlane;
                if (workPlane != null)
                    plane = workPlane.Location;

                // Without this step the plane stays in local coordinates: as stored for planar
                // faces, or at the mapped point for cylinders and cones. With it, the plane is
                // carried back through the path into world space.
                if (applyPathTransform && plane != null)
                    return plane.transformBy(path.NetTransformation) as BoundedPlane;

                return plane;
            }
            return null;
        }

        /// <summary>
        /// Samples the curve over its whole parameter interval and checks that each pair of
        /// neighbouring segments is collinear. The tolerance is built with 0.01 for all three
        /// arguments.
        /// </summary>
        public static bool IsCurveLinear(ModelDocument modelDoc, Curve3d crv)
        {
            if (crv == null)
                return false;

            double lower = crv.interval.lower;
            double upper = crv.interval.upper;
            CurveTesselator tesselator = new CurveTesselator(modelDoc);

            Point3d[] pts = tesselator.getSamplePoints(crv, lower, upper);
            // Fewer than two sample points gives false. Exactly two makes the loop run zero times
            // and gives true.
            if (pts.Length >= 2)
            {
                Line3d refLine = new Line3d(pts[0], pts[1]);

                // Each segment is compared with the one before it, not with the first. For samples
                // (0,0,0), (1,0,0), (2,0,0), segment 1→2 is compared with 0→1, passes, and becomes
                // the new reference.
                for (int i = 1; i < pts.Length - 1; i++)
                {
                    Line3d curLine = new Line3d(pts[i], pts[i + 1]);
                    if (!curLine.isColinearTo(refLine, new Tol(0.01, 0.01, 0.01)))
                        return false;

                    refLine = curLine;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Selection-side wiring for edge chains. Selected adds selection-style adorners along the
        /// seed edge's chain, and UnSelected removes them. Any other context does nothing.
        /// </summary>
        protected void HandleG2ConnectedEdgeSelection(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            if (selCmdState == null || args == null)
                return;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (doc == null)
                return;

            if (args.mLastSelection == null || args.mLastSelection.PathedObject == null)
                return;

            // The pathed object is passed whole here, because adding needs the seed's occurrence
            // path to place each adorner. Removing needs only the edge.
            if (args.mSelectionStateContext == SelectionCommandStateEventArgs.SelectionStateContext.Selected)
            {
                // find all edges
                AddAdornersBySeedEdge(doc, args.mLastSelection.PathedObject, Adorners.HighlightAdornerStyles.Selection);
            }
            else if (args.mSelectionStateContext == SelectionCommandStateEventArgs.SelectionStateContext.UnSelected)
            {
                Edge seedEdge = args.mLastSelection.PathedObject.Object as Edge;
                RemoveAdornersBySeedEdge(doc, seedEdge, Adorners.HighlightAdornerStyles.Selection, false);
            }
        }

        /// <summary>
        /// Asks FIAliasUtility for the edges G2-continuous with the seed and adds one adorner of
        /// the given style to each edge that resolves in the document. Edges that already carry
        /// that style are skipped, and the view is redrawn at the end.
        /// </summary>
        protected void AddAdornersBySeedEdge(FreewayDocument doc, PathedObject pathedEdgeObj, Adorners.HighlightAdornerStyles adornerStyle)
        {
            if (doc == null || pathedEdgeObj == null)
                return;

            Edge edge1 = pathedEdgeObj.Object as Edge;
            if (!IsEdgeValid(edge1))
                return;

            FreewayProviderInformationForEdge provInfo1 =
                edge1.ProviderInformation as FreewayProviderInformationForEdge;
            List<TagIdType> idList = new List<TagIdType>();

            int count = FIAliasUtility.GetG2ContinuousEdges(provInfo1.mEdgeID, ref idList);
            // A chain that reports fewer than two edges draws nothing and skips the redraw.
            if (count < 2)
                return;

            foreach (TagIdType connectedEdgeId in idList)
            {
                Edge edge2 = doc.GetEntityFromTag(connectedEdgeId) as Edge;
                if (edge2 != null)
                {
                    // The seed's path is copied, popped and pushed with edge2, so each adorner
                    // keeps the seed's occurrence prefix with the connected edge in the last
                    // place.
                    PathedObject pObj = new PathedObject(pathedEdgeObj);
                    pObj.Pop();
                    pObj.Push(edge2);

                    // The lookup is per edge and per style, so one edge can carry a preselection
                    // adorner and a selection adorner at once.
                    Adorner adornerToAdd = FindThisTypeAdornerInDoc(edge2, adornerStyle);
                    if (adornerToAdd == null)
                    {
                        FreewayLineHighlightAdorner fwLineAdorner =
                            new FreewayLineHighlightAdorner(pObj, adornerStyle);
                        // The adorner goes into the document first. It is recorded in mAdorners
                        // only when the set has no equal entry under its comparer.
                        doc.Adorners.Add(fwLineAdorner);
                        if (!AdornerExists(fwLineAdorner))
                        {
                            mAdorners.Add(fwLineAdorner);
                        }
                    }
                }
            }
            Application.ActiveDocument.Draw();
        }

        /// <summary>
        /// Mirror of AddAdornersBySeedEdge. It walks the same G2 chain and removes each edge's
        /// adorner of the given style from the document.
        /// </summary>
        protected void RemoveAdornersBySeedEdge(FreewayDocument doc, Edge unselEdge,
            Adorners.HighlightAdornerStyles adornerStyle, bool bUnpreselection)
        {
            if (!IsEdgeValid(unselEdge))
                return;

            FreewayProviderInformationForEdge provInfo1 =
                unselEdge.ProviderInformation as FreewayProviderInformationForEdge;
            List<TagIdType> idList = new List<TagIdType>();

            // The chain is queried again here rather than cached, so what gets removed follows the
            // current geometry.
            int count = FIAliasUtility.GetG2ContinuousEdges(provInfo1.mEdgeID, ref idList);
            if (count < 2)
                return;

            foreach (TagIdType connectedEdgeId in idList)
            {
                Edge edge2 = doc.GetEntityFromTag(connectedEdgeId) as Edge;
                if (edge2 != null)
                {
                    Adorner styledAdorner = FindThisTypeAdornerInDoc(edge2, adornerStyle);
                    if (styledAdorner != null)
                        Application.ActiveDocument.Adorners.Remove(styledAdorner);
                }
            }
            Application.ActiveDocument.Draw();
        }

        /// <summary>
        /// Preselection-side counterpart of HandleG2ConnectedEdgeSelection. It handles Preselected
        /// and UnPreselected with the Preselection style, and ignores other contexts.
        /// </summary>
        protected void HandleG2ConnectedEdgeHighlighting(SelectionCommandState selCmdState, SelectionCommandStateEventArgs args)
        {
            if (selCmdState == null || args == null)
                return;

            if (args.mLastSelection == null || args.mLastSelection.PathedObject == null)
                return;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (doc == null)
                return;

            if (args.mSelectionStateContext == SelectionCommandStateEventArgs.SelectionStateContext.Preselected)
            {
                // find all edges
                AddAdornersBySeedEdge(doc, args.mLastSelection.PathedObject, Adorners.HighlightAdornerStyles.Preselection);
            }
            else if (args.mSelectionStateContext == SelectionCommandStateEventArgs.SelectionStateContext.UnPreselected)
            {
                Edge seedEdge = args.mLastSelection.PathedObject.Object as Edge;
                RemoveAdornersBySeedEdge(doc, seedEdge, Adorners.HighlightAdornerStyles.Preselection, true);
            }
        }

        /// <summary>
        /// Removes tracked adorners from both the document and mAdorners. Default means every
        /// style; any other value removes only adorners whose HighlightStyle matches. An empty set
        /// returns at once with no redraw.
        /// </summary>
        protected void CleanAdorners(Adorners.HighlightAdornerStyles style)
        {
            if (mAdorners.Count == 0)
                return;

            // Matches are collected first and removed from the set after the loop, because
            // changing a HashSet while it is being enumerated throws InvalidOperationException.
            List<FreewayLineHighlightAdorner> removeList = new List<FreewayLineHighlightAdorner>();
            foreach (FreewayLineHighlightAdorner adorner in mAdorners)
            {
                if (style == Adorners.HighlightAdornerStyles.Default)
                {
                    Application.ActiveDocument.Adorners.Remove(adorner);
                    removeList.Add(adorner);
                }
                else
                {
                    if (adorner.HighlightStyle == style)
                    {
                        Application.ActiveDocument.Adorners.Remove(adorner);
                        removeList.Add(adorner);
                    }
                }
            }

            foreach (FreewayLineHighlightAdorner adorner in removeList)
            {
                mAdorners.Remove(adorner);
            }

            // The redraw runs whenever the set was non-empty, even if no adorner matched the
            // style.
            Application.ActiveDocument.Draw();
        }

        /// <summary>
        /// Works from the document rather than mAdorners, so it also catches
        /// FreewayLineHighlightAdorner instances this interactor never recorded. Default again
        /// means all styles, and other adorner types are never touched.
        /// </summary>
        protected void CleanAdornersInDoc(Adorners.HighlightAdornerStyles style)
        {
            // Matches are gathered before any removal so the document's collection isn't changed
            // while it is being enumerated.
            List<Adorner> removeList = new List<Adorner>();
            
            foreach (Adorner adorner in Application.ActiveDocument.Adorners)
            {
                if (!(adorner is FreewayLineHighlightAdorner))
                    continue;
                if (style == Adorners.HighlightAdornerStyles.Default)
                {
                    removeList.Add(adorner);
                }
                else
                {
                    if ((adorner as FreewayLineHighlightAdorner).HighlightStyle == style)
                    {
                        removeList.Add(adorner);
                    }
                }
            }

            // The redraw is skipped when nothing matched.
            if (removeList.Count > 0)
            {
                foreach (Adorner adorner in removeList)
                {
                    Application.ActiveDocument.Adorners.Remove(adorner);
                }

                Application.ActiveDocument.Draw();
            }
        }

        /// <summary>
        /// Adds the adorner to the document and to mAdorners only when the set has no equal entry.
        /// It returns true for any non-null pair, whether or not anything was added.
        /// </summary>
        protected bool AddAdorner(Edge e, FreewayLineHighlightAdorner newadorner)
        {
            if (e == null || newadorner == null)
                return false;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            if (!AdornerExists(newadorner))
            {
                doc.Adorners.Add(newadorner);
                mAdorners.Add(newadorner);

            }
            return true;
        }

        private bool AdornerExists(Adorner adorner)
        {
            if (adorner == null)
                return false;

            FreewayLineHighlightAdorner hiAdorner = adorner as FreewayLineHighlightAdorner;
            // A non-highlight adorner becomes null through the cast, and the result then depends
            // on how the set treats a null lookup.
            return (mAdorners.Contains(hiAdorner));
        }

        /// <summary>
        /// Returns the first highlight adorner in the document whose style matches and whose
        /// adorned object is this same edge instance, compared by reference. It returns null when
        /// there is none.
        /// </summary>
        private Adorner FindThisTypeAdornerInDoc(Edge edge, Adorners.HighlightAdornerStyles style)
        {
            if (edge == null)
                return null;

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            foreach (Adorner adorner in doc.Adorners)
            {
                if (!(adorner is FreewayLineHighlightAdorner))
                    continue;

                FreewayLineHighlightAdorner hiAdorner = adorner as FreewayLineHighlightAdorner;
                if (hiAdorner.HighlightStyle != style ||
                    !(hiAdorner.AdornedObject.Object is Edge))
                    continue;

                Edge edgeInAdorner = hiAdorner.AdornedObject.Object as Edge;
                if (edgeInAdorner == edge)
                    return adorner;
            }

            return null;
        }

        #endregion
        #region Framework Events

        #region ICommandStateEventSink Members

        /// <summary>
        /// Dispatches by argument type in a fixed order: query-next-state, option, toggle option,
        /// selection, then anything else. The first type that matches handles the event and
        /// returns, so later checks never see it.
        /// </summary>
        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
        {
            QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs = cmdEventArgs as QueryNextSelectionStateOnCompletionArgs;
            if (queryNextSelStateArgs != null)
            {
                OnQueryNextSelectionStateOnCompletion(sender as SelectionCommandState, queryNextSelStateArgs);
                return;
            }

            OptionCommandStateEventArgs optionCmdStateArgs = cmdEventArgs as OptionCommandStateEventArgs;
            // Option events other than PreOptionChange and OptionChanged are consumed here without
            // reaching any hook.
            if (optionCmdStateArgs != null)
            {
                if (optionCmdStateArgs.mContextArg == OptionCommandStateEventArgs.ContextArgs.PreOptionChange)
                {
                    OnPreOptionChange(sender as OptionsCommandState, optionCmdStateArgs);
                    return;
                }
                else if (optionCmdStateArgs.mContextArg == OptionCommandStateEventArgs.ContextArgs.OptionChanged)
                {
                    OnOptionChanged(sender as OptionsCommandState, optionCmdStateArgs);
                    return;
                }
                return;
            }

            ToggleOptionCommandStateEventArgs toggleOptionArgs = cmdEventArgs as ToggleOptionCommandStateEventArgs;
            if (toggleOptionArgs != null)
            {
                // Only Checked and Unchecked reach OnToggleOptionChanged. Other toggle contexts
                // are swallowed.
                if (toggleOptionArgs.mContextArg == ToggleOptionCommandStateEventArgs.ContextArgs.Checked ||
                    toggleOptionArgs.mContextArg == ToggleOptionCommandStateEventArgs.ContextArgs.Unchecked)
                {
                    OnToggleOptionChanged(sender as ToggleOptionCommandState, toggleOptionArgs);
                }

                return;
            }

            SelectionCommandStateEventArgs selCmdStateArgs = cmdEventArgs as SelectionCommandStateEventArgs;
            if (selCmdStateArgs != null)
            {
                SelectionCommandState selCmdState = sender as SelectionCommandState;

                switch (selCmdStateArgs.mSelectionStateContext)
                {
                    case SelectionCommandStateEventArgs.SelectionStateContext.Activated:
                        {
                            OnSelectionCommandStateEvent_Activated(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                        {
                            OnSelectionCommandStateEvent_Selected(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                        {
                            // Unselect events are forwarded only when the state's selection set
                            // has the same SelSetName as the set named in the event. This keeps
                            // another set's unselections from clearing this state's work.
                            if ((selCmdState.GetSelectionSet() as FreewaySelectionSet).SelSetName == (selCmdStateArgs.mSelectionEventContext.SelectionSet as FreewaySelectionSet).SelSetName)
                            {
                                OnSelectionCommandStateEvent_UnSelected(selCmdState, selCmdStateArgs);
                            }
                        }
                        break;
                    // Before the state takes a pick it asks the same rules as at pre-selection.
                    case SelectionCommandStateEventArgs.SelectionStateContext.Query:
                    case SelectionCommandStateEventArgs.SelectionStateContext.Preselected:
                        {
                            OnSelectionCommandStateEvent_PreSelected(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.UnPreselected:
                        {
                            OnSelectionCommandStateEvent_UnPreselected(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.PreselectChanged:
                        {
                            OnSelectionCommandStateEvent_PreselectChanged(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.SelectionGraphicsQuery:
                        {
                            OnSelectionCommandStateEvent_SelectionGraphicsQuery(selCmdState, selCmdStateArgs);
                        }
                        break;
                    case SelectionCommandStateEventArgs.SelectionStateContext.Resumed:
                        {
                            OnSelectionCommandStateEvent_Resumed(selCmdState, selCmdStateArgs);
                        }
                        break;
                    // Every selection context without its own case goes to
                    // OnSelectionCommandStateEvent_Other.
                    default:
                        {
                            OnSelectionCommandStateEvent_Other(selCmdState, selCmdStateArgs);
                        }
                        break;
                }

                return;
            }

            // Reached only when the argument matched none of the types above.
            OnOtherCommandStateEventInvoked(sender, cmdEventArgs);
        }

        #endregion

        public override void OnBegin()
        {
            base.OnBegin();
            // Subscriptions start only after the base has begun, so no hook runs before the
            // interactor is set up.
            AdviseEvents();
        }

        public override void OnEnd(Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            // Handlers are detached first so no event reaches a hook during teardown. All
            // highlight adorners of every style are then removed from the document before the base
            // ends and the subclass cleans up.
            UnadviseEvents();
            CleanAdornersInDoc(Adorners.HighlightAdornerStyles.Default);
            base.OnEnd(reason);
            OnCleanUpRequests();
        }

        /// <summary>
        /// Every subscription here has a matching removal in UnadviseEvents. Both use the same
        /// method groups, so -= detaches exactly what += attached.
        /// </summary>
        private void AdviseEvents()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted += SelectionEvents_OnSelectionEventSelectPermitted;
            Application.EventManager.DocumentEvents.OnDocumentEventSave += DocumentEvents_OnDocumentEventSave;
            Application.ApplicationEvents.OnApplicationEventSettingsChanged += ApplicationEvents_OnApplicationEventSettingsChanged;

            // The camera event source is looked up by key in the event manager and cast to
            // CameraEvents.
            CameraEvents pEvt = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;

            pEvt.OnCameraEventOperationBegin += cameraEvents_OnCameraEventOperationBegin;
            pEvt.OnCameraEventOperationEnd += cameraEvents_OnCameraEventOperationEnd;
            pEvt.OnCameraEventChange += cameraEvents_OnCameraEventChange;
        }

        private void UnadviseEvents()
        {
            Application.EventManager.SelectionEvents.OnSelectionEventSelectPermitted -= SelectionEvents_OnSelectionEventSelectPermitted;
            Application.EventManager.DocumentEvents.OnDocumentEventSave -= DocumentEvents_OnDocumentEventSave;
            Application.ApplicationEvents.OnApplicationEventSettingsChanged -= ApplicationEvents_OnApplicationEventSettingsChanged;

            CameraEvents pEvt = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            pEvt.OnCameraEventOperationBegin -= cameraEvents_OnCameraEventOperationBegin;
            pEvt.OnCameraEventOperationEnd -= cameraEvents_OnCameraEventOperationEnd;
            pEvt.OnCameraEventChange -= cameraEvents_OnCameraEventChange;
        }

        private void SelectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            OnSelectionEvent_SelectPermitted(context);
        }

        private void DocumentEvents_OnDocumentEventSave(DocumentEventContext context)
        {
            // Temporary graphics are switched off just before a save and back on just after it.
            // Other timings are ignored.
            if (context.Timing == EventContextTiming.Before)
                OnDeactivateTempGraphics();
            else if (context.Timing == EventContextTiming.After)
                OnActivateTempGraphics();
        }

        private void ApplicationEvents_OnApplicationEventSettingsChanged(ApplicationEventSettingsContext context)
        {
            OnSettingChanged(context.Settings);
        }

        private void cameraEvents_OnCameraEventOperationBegin(CameraEventContext context)
        {
            OnCameraEventOperationBegin(context);
        }

        private void cameraEvents_OnCameraEventChange(CameraEventContext context)
        {
            // A camera change raised while OnCameraEventChange is still running, for example by
            // the hook moving the camera itself, is dropped rather than handled recursively.
            if (mbMutexFlag)
            {
                this.mbMutexFlag = false;
                OnCameraEventChange(context);
                this.mbMutexFlag = true;
            }
        }

        private void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            OnCameraEventOperationEnd(context);
        }
        #endregion
    }
}
