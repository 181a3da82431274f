/*
 * Turns mouse moves and presses into command-state events that carry a hit-test selection.
 * Activation subscribes to the application's mouse move and down events and announces itself with
 * an Activated event, and deactivation unsubscribes them again. On each move or press, a selection
 * is run against the active document's default window, and the mouse context and resulting
 * selection are forwarded in an InferenceCommandStateEventArgs tagged with the kind of event.
 */
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

// Resharper disable RedundantUsingDirective
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
// ReSharper restore RedundantUsingDirective



namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// CommandState for fishing out inference candidates from the context (e.g. mouse position).
    /// </summary>
    /// 
    public class InferenceCommandState : FreewayCommandState
    {
        public InferenceCommandState(Application app, FreewayCmdInteractor interactor) : 
                            base (app, interactor)
        {
            SelectionDependent = false;
        }


        internal override void Activate(bool resuming)
        {
            // This guard stops a second activation from subscribing the handlers again, which
            // would make every mouse event fire twice.
            if (mActive)
                return;


            base.Activate(resuming);

            MouseEvents mouseEvents = mApplication.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
            
            // Activated carries no mouse context and no selection, so listeners must accept nulls
            // for this kind.
            FireCommandStateEvent(new InferenceCommandStateEventArgs(InferenceCommandStateEventArgs.InferenceStateContext.Activated, null, null));
        }


        internal override void Deactivate(bool temporary)
        {
            // Handlers are attached only while the state is active, so deactivating an inactive
            // state does nothing.
            if (!mActive)
                return;


            MouseEvents mouseEvents = mApplication.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;


            base.Deactivate(temporary);
        }


        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Every move hit-tests at the mouse position in the active document's default window,
            // so listeners get fresh candidates each time.
            Selection selection = mApplication.EventManager.SelectionEvents.Select(mApplication.ActiveDocument.DefaultWindow, context);

            FireCommandStateEvent(new InferenceCommandStateEventArgs(InferenceCommandStateEventArgs.InferenceStateContext.Move, context, selection));
        }


        private void mouseEvents_OnMouseEventLeave(MouseEventContext context)
        {
            FireCommandStateEvent(new InferenceCommandStateEventArgs(InferenceCommandStateEventArgs.InferenceStateContext.Leave, context, null));
        }


        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            Selection selection = mApplication.EventManager.SelectionEvents.Select(mApplication.ActiveDocument.DefaultWindow, context);

            FireCommandStateEvent(new InferenceCommandStateEventArgs(InferenceCommandStateEventArgs.InferenceStateContext.Down, context, selection));
        }
    }


    /// 
    /// <summary>
    /// Event that is thrown during the Command State.
    /// </summary>
    /// 
    public class InferenceCommandStateEventArgs : CommandStateEventArgs
    {
        public MouseEventContext mMouseEventContext;
        public Selection mSelection;
        /// <summary>
        /// This starts as None, but the constructor always overwrites it with the given kind.
        /// </summary>
        public InferenceStateContext mInferenceStateContext = InferenceStateContext.None;

        public enum InferenceStateContext
        {
            Activated,
            Move,
            Leave,
            Down,
            None
        }

        public InferenceCommandStateEventArgs(InferenceStateContext infStateContext, MouseEventContext mouseContext, Selection selection)
        {
            mInferenceStateContext = infStateContext;
            mMouseEventContext = mouseContext;
            mSelection = selection;
        }
    }
}
