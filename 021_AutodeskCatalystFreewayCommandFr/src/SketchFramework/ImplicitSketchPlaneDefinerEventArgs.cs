/*
 * Two types cooperate in the sketch framework. ImplicitSketchPlaneDefinerEventArgs carries the
 * stage a dominant sketch plane has reached, and it sets the sketch-freeze flag only when that
 * stage is the finalized one. StartSketchCommandState installs a priority selection overlay of
 * faces, work planes and sketches, and it does the rest of its work in SelModeCallback, as the
 * overlay becomes active, resumes, suspends or deactivates. On activation it shows a prompt, makes
 * hidden origin geometry visible, subscribes to selection and mouse events, and may start a sketch
 * from the preselection. Later picks send a StartSketchRequest to the document, and the Completed
 * event fires once the interactor has an active sketch. Suspension or deactivation unsubscribes
 * and hides again whatever this state made visible, using the two visibility fields shared between
 * the activate and deactivate paths.
 */
namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    #region Using Statements

    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
    using Autodesk.Catalyst.Freeway.Components.SketchingRequests;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
    #endregion

    #region ImplicitSketchPlaneDefinerEventArgs

    /// <summary>
    /// Represents the event argument that is used to notify the state
    /// </summary>
    internal class ImplicitSketchPlaneDefinerEventArgs : SketchCommandStateEventArgs
    {
        #region Enumerations

        /// <summary>
        /// Indicatd in which context the event arguments are received
        /// </summary>
        internal enum EventContext
        {
            None,
            DominantPlaneDefined,
            DominantPlaneUnDefined,
            DominantPlaneLocked,
            DominantPlaneUnlocked,
            /// <summary>
            /// This is the only context that makes the constructor set eventFreezeSketch.
            /// </summary>
            DominantPlaneFinalized
        }
        #endregion

        #region Fields

        /// <summary>
        /// Indicates the context of the event argument
        /// </summary>
        internal EventContext mEventContext;

        /// <summary>
        /// The defined dominant plane
        /// </summary>
        internal Plane mDominantPlane;

        /// <summary>
        /// The point that is picked on the plane
        /// </summary>
        internal Point3d mPickPoint = Point3d.kOrigin;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the event argument
        /// </summary>
        internal ImplicitSketchPlaneDefinerEventArgs(EventContext context)
        {
            mEventContext = context;

            // Only a finalized dominant plane sets the inherited eventFreezeSketch flag; every
            // other context leaves it as the base class set it.
            if (mEventContext == ImplicitSketchPlaneDefinerEventArgs.EventContext.DominantPlaneFinalized)
            {
                eventFreezeSketch = true;
            }
        }    
    #endregion
    }
    #endregion
}

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    #region Using Statements

    using Autodesk.Catalyst.Components.Body;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Inferencing;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Model;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Selections;
    using Autodesk.Catalyst.Components.Styles;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
    using Autodesk.Catalyst.Freeway.Components.SketchingRequests;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.Selectionmodes;
    using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
    using System.Collections.Generic;

    #endregion

    #region StartSketchCommandState

    /// <summary>
    /// This class represents a command state for the start sketch command.
    /// </summary>
    internal class StartSketchCommandState : FreewayCommandState
    {
        /// <summary>
        /// Set by a temporary Deactivate while the state is active, and cleared by a temporary
        /// Deactivate while it is inactive; Activate reads it to decide whether a resume must
        /// reinstall the selection overlay.
        /// </summary>
        private bool mWasTemporarilyDeactivated;
        #region Members

        /// <summary>
        /// Records whether the active component's origin was already visible before this state
        /// forced it on, so that deactivation hides the origin only if it had been hidden.
        /// </summary>
        private bool mWorkGeometriesVisible = true;
        /// <summary>
        /// Holds the work planes this state switched from hidden to visible;
        /// OnPostSelModeDeactivate hides exactly these planes again.
        /// </summary>
        private List<WorkPlane> mWorkPlaneList = new List<WorkPlane>();
        private bool mbCreateSketchAsPartOfCommand = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the StartSketchCommandState class.
        /// </summary>
        /// <param name="app">The Application object.</param>
        /// <param name="interactor">The parent interactor.</param>
        public StartSketchCommandState(Application app, FreewaySketchInteractor interactor)
            : base(app, interactor)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// When false, each pick handled by selectionEvents_OnSelectionEventSelect is wrapped in
        /// its own "Start Sketch" multi-transaction; UsePreselections does not read this flag.
        /// </summary>
        internal bool CreateSketchAsPartOfCommand
        {
            get { return mbCreateSketchAsPartOfCommand; }
            set { mbCreateSketchAsPartOfCommand = value; }
        }
        #endregion

        #region Overridden Functions

        /// <summary>
        /// Activate the command.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            // A resume that did not follow a temporary deactivation returns here, and the overlay
            // already installed stays as it is; a resume after a temporary deactivation installs
            // the overlay again.
            if (resuming && !mWasTemporarilyDeactivated)
            {
                return;
            }

            // Set the selection filter
            ModelSiblingFilterSelectionMode sibling = new ModelSiblingFilterSelectionMode();
            // Faces, work planes and sketches are added as siblings in one filter, so any of the
            // three can be picked as the sketch's support.
            sibling.Add(FaceSelectionMode.Instance);
            sibling.Add(FreewayWorkPlaneSelectionMode.Instance);
            sibling.Add(FreewaySketchSelectionMode.Instance);
            // Only the overlay is set here; the prompt, the visibility changes and the event
            // subscriptions wait until the overlay reports Activated or Resumed to
            // SelModeCallback.
            mFwInteractor.CommandSelectionMode.SetOverlayedPrioritySelMode(sibling, SelModeCallback);
        }  

        /// <summary>
        /// Runs after the overlay is activated (resuming false) or resumed (resuming true); only a
        /// fresh activation closes an existing sketch and looks at preselections.
        /// </summary>
        private void OnPostSelModeActivate(bool resuming)
        {
            FreewayHUDCmdInteractor hcInteractor = mFwInteractor as FreewayHUDCmdInteractor;
            hcInteractor.HUDController.PromptText = CommandFrameworkRes.AlignSketchCoordinateSystem;
            hcInteractor.HUDController.Update();
            FreewayDocument doc = CmdInteractor.Document as FreewayDocument;
            mWorkGeometriesVisible = true;
            // Visibility is changed only when the document has a 3D sheet with a creation context,
            // and the active component of that context is the one whose origin is shown.
            if (((null != doc) && (null != doc.Sheet3D) && (null != doc.Sheet3D.Freeway3DCreationContext)))
            {
                FreewayComponent comp = doc.Sheet3D.Freeway3DCreationContext.ActiveComponent;
                // A hidden origin is forced visible and remembered in mWorkGeometriesVisible; an
                // origin that was already visible stays untouched on deactivation.
                if (!comp.Origin.Visible)
                {
                    mWorkGeometriesVisible = false;
                    comp.Origin.Visible = true;
                }

                foreach (WorkGeometry wm in comp.Origin)
                {
                    // Only work planes hidden at this moment are recorded, so planes the user had
                    // already shown stay visible when the command ends.
                    if ((wm is WorkPlane) && (!wm.Visible))
                    {
                        mWorkPlaneList.Add(wm as WorkPlane);
                        wm.Visible = true;
                    }
                }
                // Redraws once, after all visibility changes, so the newly shown planes can be
                // picked.
                doc.Draw();
            }

            OnAdvise();
            if (!resuming)
            {
                // Closing any current sketch first means the ActiveSketch check at the end of
                // UsePreselections sees only a sketch started from the preselection.
                if (null != (mFwInteractor as FreewaySketchInteractor).ActiveSketch)
                { 
                    (mFwInteractor as FreewaySketchInteractor).ActiveSketch.Close();
                    (mFwInteractor as FreewaySketchInteractor).ActiveSketch = null;
                }

                UsePreselections();
            }
        }

        /// <summary>
        /// Deactivate the command.
        /// </summary>
        /// <param name="temporary"></param>
        internal override void Deactivate(bool temporary)
        {
            // A temporary deactivation while inactive clears the resume flag, and one while active
            // sets it; in both cases the overlay stays installed, and only a non-temporary
            // deactivation removes it.
            if (!mActive)
            {
                if (temporary)
                {
                    mWasTemporarilyDeactivated = false;
                    return;
                }
            }

            if (temporary)
            {
                mWasTemporarilyDeactivated = true;
                return;
            }
            // Need to remove overlayed priority selection
             mFwInteractor.CommandSelectionMode.RemoveOverlayedPrioritySelMode();  
        }   
        #endregion

        #region Private Functions

        /// <summary>
        /// This method is a call back when the selection mode is tranitioning between states.
        /// </summary>
        /// <param name="evnt">The event.</param>
        public void SelModeCallback(FilterSelectionMode selMode, CommandSelectionMode.SelModeEvent evnt)
        {
            // Activated and Resumed both run the post-activation setup and differ only in the
            // resuming argument; Deactivated and Suspended are handled the same way.
            switch (evnt)
            {
                case CommandSelectionMode.SelModeEvent.Activated:
                    OnPostSelModeActivate(false);
                    break;

                case CommandSelectionMode.SelModeEvent.Resumed:
                    OnPostSelModeActivate(true);
                    break;

                case CommandSelectionMode.SelModeEvent.Deactivated:
                case CommandSelectionMode.SelModeEvent.Suspended:
                    // Unsubscribing comes before the visibility is restored, so no selection or
                    // mouse handler of this state runs while the geometry is being hidden again.
                    OnUnadvise();
                    OnPostSelModeDeactivate();
                    break;
            }
        }

        /// <summary>
        /// Undoes what OnPostSelModeActivate did: it clears the HUD prompt, hides the origin if
        /// mWorkGeometriesVisible says it had been hidden, hides every recorded work plane, and
        /// redraws.
        /// </summary>
        private void OnPostSelModeDeactivate()
        {
            FreewayHUDCmdInteractor hcInteractor = mFwInteractor as FreewayHUDCmdInteractor;
            hcInteractor.HUDController.PromptText = string.Empty;
            hcInteractor.HUDController.Update();
            FreewayDocument doc = CmdInteractor.Document as FreewayDocument;
            if (((null != doc) && (null != doc.Sheet3D) && (null != doc.Sheet3D.Freeway3DCreationContext)))
            {
                FreewayComponent comp= doc.Sheet3D.Freeway3DCreationContext.ActiveComponent;
                if (!mWorkGeometriesVisible)
                {
                    comp.Origin.Visible = false;
                }
                foreach(WorkPlane wp in mWorkPlaneList)
                {
                    wp.Visible = false;
                }
                doc.Draw();
            }
        }

        /// <summary>
        /// Advise for selection and mouse events.
        /// </summary>
        private void OnAdvise()
        {
            // These are the same four handlers OnUnadvise removes, which keeps the subscribe and
            // unsubscribe calls in SelModeCallback paired one to one.
            SelectionEvents selectionEvents = mFwInteractor.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventPreSelectPermitted += selectionEvents_OnSelectionEventPreSelectPermitted;
            selectionEvents.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;            
            selectionEvents.OnSelectionEventSelect += selectionEvents_OnSelectionEventSelect;
            MouseEvents mouseEvents = mFwInteractor.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseMove;        
        }

        /// <summary>
        /// Remove advise for selection and mouse events.
        /// </summary>
        private void OnUnadvise()
        {
            SelectionEvents selectionEvents = mFwInteractor.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventPreSelectPermitted -= selectionEvents_OnSelectionEventPreSelectPermitted;
            selectionEvents.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;                     

            selectionEvents.OnSelectionEventSelect -= selectionEvents_OnSelectionEventSelect;
            MouseEvents mouseEvents = mFwInteractor.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseMove;
        }

        /// <summary>
        /// This method handles the mouse move event.
        /// </summary>
        /// <param name="context">The mouse event context.</param>
        void mouseEvents_OnMouseMove(MouseEventContext context)
        {
            (mFwInteractor as FreewayHUDCmdInteractor).HUDController.Update();
        }

        /// <summary>
        /// Starts a sketch from what was selected before the command began; a sketch active
        /// afterwards ends the state at once through the Completed event.
        /// </summary>
        private void UsePreselections()
        {
            FreewayDocument doc = mFwInteractor.Document as FreewayDocument;
            SelectionSet mySelectionSet = mFwInteractor.CommandSelectionMode.DefaultSelectionSet;

            if (mySelectionSet.Count > 0)
            {
                foreach (PathedObject entity in mySelectionSet)
                {
                    // Entities StartSketchRequest rejects are skipped; the first permitted entity
                    // is used and the loop stops after its request, whether that request succeeded
                    // or not.
                    if (StartSketchRequest.IsPermitted(entity))
                    {
                        Point3d pickPoint = new Point3d();
                        // Uses the pick location recorded with the selection if there is one;
                        // otherwise a random pick item is generated on the entity, and if that
                        // also yields nothing the default-constructed point is passed.
                        PickItem pickItem = (mySelectionSet as FreewaySelectionSet).GetPickItem(entity);
                        if (pickItem == null)
                        {
                            pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(entity);
                        }

                        if (pickItem != null)
                        {
                            pickPoint = pickItem.PointWorld;
                        }

                        FreewayStatus status = new FreewayStatus();
                        // No transaction of this state's own is opened here, unlike the
                        // interactive selection path.
                        StartSketchRequest startSkRqst = new StartSketchRequest(entity, doc, pickPoint, false, true, null);
                        doc.ProcessChangeRequest(startSkRqst, ref status);
                        if (!status.IsOK())
                        {
                            doc.ShowErrorGlyph(status);
                        }

                        break;
                    }
                }
            }

            // Fires Completed whenever a sketch is active, whether it came from this preselection
            // or not.
            if (null != (mFwInteractor as FreewaySketchInteractor).ActiveSketch)
            {
                FireCommandStateEvent(new SequentialCommandStateEventArgs(SequentialCommandStateEventArgs.EventContext.Completed));
            }
        }

        /// <summary>
        /// Sepcifies which object can be pre-selected.
        /// </summary>
        /// <param name="context">The selection event context.</param>
        private void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            // HUD items may always be preselected so the heads-up display stays usable; any other
            // object may be preselected only if it can support a new sketch.
            object pickObject = context.Selection.PathedObject.Object;
            if (pickObject is HeadsUpDisplayItem)
            {
                context.IsPermitted = true;
                return;
            }
            if (StartSketchRequest.IsPermitted(context.Selection.PathedObject))
            {
                context.IsPermitted = true;
                return;
            }
            context.IsPermitted = false;  
        }

        /// <summary>
        /// Specifies which object can be selected.
        /// </summary>
        /// <param name="context">The selection event context.</param>
        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            object pickObject = context.Selection.PathedObject.Object;
            if (pickObject is HeadsUpDisplayItem)
            {
                (pickObject as HeadsUpDisplayItem).OnSelectionBegin(context.Selection.PathedObject);
                context.IsPermitted = false;
                return;
            }
            if (StartSketchRequest.IsPermitted(context.Selection.PathedObject))
            {
                context.IsPermitted = true;
                return;
            }
            context.IsPermitted = false;
        }

        /// <summary>
        /// This method handles the selection mode OnSelect event.          
        /// </summary>
        /// <param name="context">The context data.</param>
        void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Handles a completed pick: it starts a sketch on a permitted entity, then fires
            // Completed if the interactor now has an active sketch.
            FreewayDocument doc = mFwInteractor.Document as FreewayDocument;
            PathedObject pathedobject = context.Selection.PathedObject;
            if (StartSketchRequest.IsPermitted(pathedobject))
            {
                Point3d pickPoint = new Point3d();
                ModelSelection modelSelection = context.Selection as ModelSelection;
                // A model selection with a pick item supplies the exact point that was clicked;
                // other selections fall back to a random point on the entity, and failing that to
                // the default-constructed point.
                if (null != modelSelection && null != modelSelection.PickItem)
                {
                    pickPoint = modelSelection.PickItem.PointWorld;
                }
                else
                {
                    PickItem pickItem = FreewaySelectionSet.GenerateRandomPickItemOnEntity(pathedobject);
                    if (pickItem != null)
                    {
                        pickPoint = pickItem.PointWorld;
                    }
                }
                Application app = mFwInteractor.Application;
                // With CreateSketchAsPartOfCommand false, the request runs inside its own
                // multi-transaction, which is either undone and discarded on failure or ended at
                // command level on success.
                if (!CreateSketchAsPartOfCommand)
                {
                    app.TransactionManager.StartMultiTransaction(app.ActiveDocument, "Start Sketch", null, false);
                }
                FreewayStatus status = new FreewayStatus();
                StartSketchRequest startSkRqst = new StartSketchRequest(pathedobject, doc, pickPoint, false, true, null);
                doc.ProcessChangeRequest(startSkRqst, ref status);
                if (!status.IsOK())
                {
                    doc.ShowErrorGlyph(status);
                    if (!CreateSketchAsPartOfCommand)
                    {
                        // Discards the partly applied "Start Sketch" transaction so that a failed
                        // request leaves nothing behind in undo history.
                        app.TransactionManager.UndoAndDiscard(null);
                    }
                }
                else if (!CreateSketchAsPartOfCommand)
                {
                    app.TransactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel.TransactingUnitLevel_Command);
                }
                // The selection set is cleared after every permitted pick, whether the request
                // succeeded or failed.
                doc.SelectionSet.Clear();
            }
                   
            // A failed request usually leaves no active sketch, so the state stays active and
            // waits for another pick.
            if (null != (mFwInteractor as FreewaySketchInteractor).ActiveSketch)
            {
                FireCommandStateEvent(new SequentialCommandStateEventArgs(SequentialCommandStateEventArgs.EventContext.Completed));
            }
        }        
        #endregion
    }

    #endregion
}
