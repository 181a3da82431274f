using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Inferencing;
using Autodesk.Catalyst.Components.OverlayControls.SelectionModes;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    #region Event Context and Listeners

    /// <summary>
    /// This class encapsulates all inferencer events that will be dispatched to listeners
    /// </summary>
    public class SkInferencerEvents : Autodesk.Catalyst.Components.Framework.Events.Events
    {

        /// <summary>
        /// Null disables every handler below; no mouse input is translated until inference data is
        /// assigned.
        /// </summary>
        private SketchInferenceData mInferenceData = null;
        /// <summary>
        /// Set on a left press that resolves to a sketch position and cleared on release. While
        /// set, each move is measured against mInitialPosition to decide whether a drag starts.
        /// </summary>
        private bool mDragActivated = false;
        /// <summary>
        /// Becomes true only after the pointer passes the snap distance and a listener permits the
        /// drag. Once true, moves raise DragMove and the release raises DragEnd then MouseUp.
        /// </summary>
        private bool mDragActive = false;

        private SkInferencerEventContextHandler mOnInferencerEventMouseDown = null;
        private SkInferencerEventContextHandler mOnInferencerEventMouseMove = null;
        private SkInferencerEventContextHandler mOnInferencerEventMouseUp = null;
        private SkInferencerEventContextHandler mOnInferencerEventMouseDoubleClick = null;

        private SkInferencerDragEventContextHandler mOnInferencerEventDragBegin = null;
        private SkInferencerDragEventContextHandler mOnInferencerEventDragMove = null;
        private SkInferencerDragEventContextHandler mOnInferencerEventDragEnd = null;

        /// <summary>
        /// The query context's IsPermitted starts false, so with no listener attached here a drag
        /// never starts.
        /// </summary>
        private SkInferencerDragEventQueryContextHandler mOnInferencerEventDragPermitted = null;

        /// <summary>
        /// The raw resolved position of the last left press or double-click, taken before any
        /// lock-in. Both the drag threshold and the DragBegin position use it.
        /// </summary>
        Point3d mInitialPosition = new Point3d();

        public SkInferencerEvents(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// This value provides the inference data being processed for the inferencer events
        /// that will be dispatched.
        /// </summary>
        public SketchInferenceData InferenceData
        {
            get { return mInferenceData; }
            set { mInferenceData = value; }
        }

        /// <summary>
        /// The value provides a flag as to whether the mouse is tracking a potential
        /// drag operation but is not yet dragging.
        /// </summary>
        public bool IsDragActivated
        {
            get { return mDragActivated; }
        }

        /// <summary>
        /// This value provides a flag as to whether the mouse is actively dragging 
        /// in the sketch context.
        /// </summary>
        public bool IsDragActive
        {
            get { return mDragActive; }
        }

        /// <summary>
        /// event that is raised by the SkInferencing system 
        /// when ever there is a mouse down event associated with the commandframework
        /// </summary>
        public event SkInferencerEventContextHandler OnInferencerEventMouseDown
        {
            add { mOnInferencerEventMouseDown = (SkInferencerEventContextHandler)this.IncrementListeners(mOnInferencerEventMouseDown, value); }
            remove { mOnInferencerEventMouseDown = (SkInferencerEventContextHandler)this.DecrementListeners(mOnInferencerEventMouseDown, value); }
        }

        /// <summary>
        /// this event is raised by the SkInferencing system with a mouse move event clean from the typical
        /// UI events in Freeway
        /// </summary>
        public event SkInferencerEventContextHandler OnInferencerEventMouseMove
        {
            add { mOnInferencerEventMouseMove = (SkInferencerEventContextHandler)this.IncrementListeners(mOnInferencerEventMouseMove, value); }
            remove { mOnInferencerEventMouseMove = (SkInferencerEventContextHandler)this.DecrementListeners(mOnInferencerEventMouseMove, value); }
        }

        /// <summary>
        /// event raised by the SkInferencing system whenever there is a mouse up event
        /// </summary>
        public event SkInferencerEventContextHandler OnInferencerEventMouseUp
        {
            add { mOnInferencerEventMouseUp = (SkInferencerEventContextHandler)this.IncrementListeners(mOnInferencerEventMouseUp, value); }
            remove { mOnInferencerEventMouseUp = (SkInferencerEventContextHandler)this.DecrementListeners(mOnInferencerEventMouseUp, value); }
        }

        /// <summary>
        /// event that occurs when there is a double click in the viewport.
        /// </summary>
        public event SkInferencerEventContextHandler OnInferencerEventMouseDoubleClick
        {
            add { mOnInferencerEventMouseDoubleClick = (SkInferencerEventContextHandler)this.IncrementListeners(mOnInferencerEventMouseDoubleClick, value); }
            remove { mOnInferencerEventMouseDoubleClick = (SkInferencerEventContextHandler)this.DecrementListeners(mOnInferencerEventMouseDoubleClick, value); }
        }

        /// <summary>
        /// event that occurs when a mouse drag begins
        /// </summary>
        public event SkInferencerDragEventContextHandler OnInferencerEventDragBegin
        {
            add { mOnInferencerEventDragBegin = (SkInferencerDragEventContextHandler)this.IncrementListeners(mOnInferencerEventDragBegin, value); }
            remove { mOnInferencerEventDragBegin = (SkInferencerDragEventContextHandler)this.DecrementListeners(mOnInferencerEventDragBegin, value); }
        }

        /// <summary>
        /// event that occurs when the mouse moves away from the click and is active
        /// </summary>
        public event SkInferencerDragEventContextHandler OnInferencerEventDragMove
        {
            add { mOnInferencerEventDragMove = (SkInferencerDragEventContextHandler)this.IncrementListeners(mOnInferencerEventDragMove, value); }
            remove { mOnInferencerEventDragMove = (SkInferencerDragEventContextHandler)this.DecrementListeners(mOnInferencerEventDragMove, value); }
        }

        /// <summary>
        /// event occurs when a drag operation has been completed
        /// </summary>
        public event SkInferencerDragEventContextHandler OnInferencerEventDragEnd
        {
            add { mOnInferencerEventDragEnd = (SkInferencerDragEventContextHandler)this.IncrementListeners(mOnInferencerEventDragEnd, value); }
            remove { mOnInferencerEventDragEnd = (SkInferencerDragEventContextHandler)this.DecrementListeners(mOnInferencerEventDragEnd, value); }
        }

        /// <summary>
        /// an event exists for querying whether a process can be drag enabled or not
        /// this occurs after a mouse down and before the mouse drag move and just after the drag begins
        /// </summary>
        public event SkInferencerDragEventQueryContextHandler OnInferencerEventDragPermitted
        {
            add { mOnInferencerEventDragPermitted = (SkInferencerDragEventQueryContextHandler)this.IncrementListeners(mOnInferencerEventDragPermitted, value); }
            remove { mOnInferencerEventDragPermitted = (SkInferencerDragEventQueryContextHandler)this.DecrementListeners(mOnInferencerEventDragPermitted, value); }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireMouseDown(SkInferencerEventContext context)
        {
            // Events are dropped while disabled or with no listener, and the caller gets no sign
            // that nothing fired.
            if (mOnInferencerEventMouseDown != null && Enabled)
            {
                mOnInferencerEventMouseDown(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireMouseMove(SkInferencerEventContext context)
        {
            if (mOnInferencerEventMouseMove != null && Enabled)
            {
                mOnInferencerEventMouseMove(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireMouseUp(SkInferencerEventContext context)
        {
            if (mOnInferencerEventMouseUp != null && Enabled)
            {
                mOnInferencerEventMouseUp(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireMouseDoubleClick(SkInferencerEventContext context)
        {
            if (mOnInferencerEventMouseDoubleClick != null && Enabled)
            {
                mOnInferencerEventMouseDoubleClick(context);
            }
        }


        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireDragBegin(SkInferencerDragEventContext context)
        {
            if (mOnInferencerEventDragBegin != null && Enabled)
            {
                mOnInferencerEventDragBegin(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireDragMove(SkInferencerDragEventContext context)
        {
            if (mOnInferencerEventDragMove != null && Enabled)
            {
                mOnInferencerEventDragMove(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireDragEnd(SkInferencerDragEventContext context)
        {
            if (mOnInferencerEventDragEnd != null && Enabled)
            {
                mOnInferencerEventDragEnd(context);
            }
        }

        /// <summary>
        /// This method is invoked with the specified event context in order to fire the 
        /// executeance event to all listeners.
        /// </summary>
        /// <param name="context"></param>
        public void FireDragPermitted(SkInferencerDragEventQueryContext context)
        {
            if (mOnInferencerEventDragPermitted != null && Enabled)
            {
                mOnInferencerEventDragPermitted(context);
            }
        }

        /// <summary>
        /// This method is invoked when the events are enabled and will establish the any
        /// event connections needed for the events to be dispatched.
        /// </summary>
        protected override void OnEnabled()
        {
            // Subscribing only while enabled keeps a disabled instance from reacting to
            // application mouse events.
            Advise();
        }

        /// <summary>
        /// This method is invoked when the events are disabled and will remove the
        /// event connections established for the events to be dispatched.
        /// </summary>
        protected override void OnDisabled()
        {
            UnAdvise();
        }

        public override string UniqueIdentifier
        {
            get
            {
                return "Freeway-Events-Sketch-Inferencing";
            }
        }

        #region Advise/Unadvise methods
        /// <summary>
        /// This method is invoked to advise the application that it is interested in listening
        /// to events.
        /// </summary>
        private void Advise()
        {
            MouseEvents mouseEvents = this.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown += mouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventUp += mouseEvents_OnMouseEventUp;
            mouseEvents.OnMouseEventDoubleClick += mouseEvents_OnMouseEventDoubleClick;
        }

        /// <summary>
        /// This method is invoked to unadvise the application that it is interested in listening
        /// to events.
        /// </summary>
        private void UnAdvise()
        {
            // Must remove exactly the handlers Advise added, or a handler stays subscribed after
            // disabling.
            MouseEvents mouseEvents = this.Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
            mouseEvents.OnMouseEventDown -= mouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventUp -= mouseEvents_OnMouseEventUp;
            mouseEvents.OnMouseEventDoubleClick -= mouseEvents_OnMouseEventDoubleClick;
        }
        #endregion

        #region Internal Implementation
        /// <summary>
        /// This method is invoked when a MouseDown event occurs in Freeway.  It will use the
        /// current inference context to build a new event context for the application plug-in.
        /// </summary>
        /// <param name="context"></param>
        [EventHandlerPriority(64)]
        private void mouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // Presses are ignored until inference data exists, for any button but the left, and
            // while a HUD element or gesture selection is operating.
            if (InferenceData != null)
            {
                if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left
                    && !IsHUDOperating())
                {
                    Point3d sketchPosition = new Point3d();

                    System.Drawing.Point mPoint = new System.Drawing.Point(context.MouseEventArgs.X, context.MouseEventArgs.Y);

                    //Check inference controller to see if it has inferred any points
                    if (InferenceData.GetSketchPosition(mPoint, out sketchPosition))
                    {
                        // Stored before any lock-in so the drag threshold is measured from where
                        // the press actually landed.
                        mInitialPosition = sketchPosition;

                        if (context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                        {
                            mDragActivated = true;
                        }

                        SkInferencerEventContext skContext = new SkInferencerEventContext(Application, context.Sender, sketchPosition, context);
                        skContext.IsDragActivated = mDragActivated;
                     
                        FireMouseDown(skContext);
                        // Passes the listener's Handled flag back to the application's mouse
                        // event.
                        context.Handled = skContext.Handled;
                    }
                }
            }
        }

        /// <summary>
        /// This method is invoked when a MouseUp event occurs in Freeway.  It will use the
        /// current inference context to build a new event context for the application plug-in.
        /// </summary>
        /// <param name="context"></param>
        private void mouseEvents_OnMouseEventUp(MouseEventContext context)
        {
            // There is no button test here, unlike the press handler, so releasing any button ends
            // drag tracking.
            if (InferenceData != null 
                && !IsHUDOperating())
            {
                Point3d sketchPosition = new Point3d();

                System.Drawing.Point mPoint = new System.Drawing.Point(context.MouseEventArgs.X, context.MouseEventArgs.Y);

                    //Check inference controller to see if it has inferred any points
                    if (InferenceData.GetSketchPosition(mPoint, out sketchPosition))
                    {
                        // A release without an active drag, including a plain click, raises
                        // MouseUp alone.
                        if(IsDragActive)
                        {
                            //fire the drag end event
                            SkInferencerDragEventContext dragContext = new SkInferencerDragEventContext(Application, context.Sender, sketchPosition, context);
                            // DragEnd goes out before MouseUp, so listeners finish the drag before
                            // they see the release. Neither context carries drag flags, so both
                            // read false.
                            FireDragEnd(dragContext);
                        }
                        
                        //fire the mouse up event
                        SkInferencerEventContext skContext = new SkInferencerEventContext(Application, context.Sender, sketchPosition, context); 
                        FireMouseUp(skContext);   
                    }

                // Cleared even when the release point cannot be resolved, so a release off the
                // plane still ends drag tracking. Skipped when inference data is null or the HUD
                // check is true.
                mDragActivated = false;
                mDragActive = false;
             }
        }

        /// <summary>
        /// This method is invoked when a MouseMove event occurs in Freeway.  It will use the
        /// current inference context to build a new event context for the application plug-in.
        /// </summary>
        /// <param name="context"></param>
        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            // Moves also need an active intent, because its snap distances set both the lock-in
            // radius and the drag threshold.
            if (InferenceData != null 
                && InferenceData.ActiveIntent != null 
                && !IsHUDOperating())
            {
                Point3d sketchPosition = new Point3d();

                System.Drawing.Point mPoint = new System.Drawing.Point(context.MouseEventArgs.X, context.MouseEventArgs.Y);

                //Check inference controller to see if it has inferred any points
                if (InferenceData.GetSketchPosition(mPoint, out sketchPosition))
                {
                    #region Allow locking in of last point
                    //Check if last point was inferenced on - if so, then 
                    //allow point to lock in if mouse moves away earlier
                    int len;
                    Point3d lastInferencedPosition;
                    // Needs at least two intents. The one at Count - 2, one before the last,
                    // supplies the point to lock to.
                    if (InferenceData.Intents.Count > 1)
                    {
                        len = InferenceData.Intents.Count - 2;
                        lastInferencedPosition = InferenceData.Intents[len].InferredPosition;
                        // Compares squared lengths, which avoids a square root on every move.
                        // Inside that radius the cursor sticks to the earlier inferred point.
                        if ((sketchPosition - lastInferencedPosition).lengthSqrd() < InferenceData.ActiveIntent.SnapDistanceSqrd)
                        {
                            sketchPosition = lastInferencedPosition;
                        }
                    }
                    #endregion

                    if (IsDragActivated)
                    {
                        //test to see if we're in the middle of a drag
                        if (IsDragActive)
                        {
                            SkInferencerDragEventContext dragContext = new SkInferencerDragEventContext(Application, context.Sender, sketchPosition, context);
                            FireDragMove(dragContext);
                        }
                        else
                        {
                            //we haven't started a drag operation, perhaps it is.
                            if (mInitialPosition.distanceTo(sketchPosition) > InferenceData.ActiveIntent.SnapDistance)
                            {
                                SkInferencerDragEventQueryContext queryContext = new SkInferencerDragEventQueryContext(Application, context.Sender, sketchPosition, context);
                                FireDragPermitted(queryContext);

                                // If the drag is refused, it stays activated but inactive, so the
                                // query repeats on every later move past the threshold until
                                // release.
                                mDragActive = queryContext.IsPermitted;
                                if (mDragActive)
                                {
                                    //fire the drag begin event
                                    SkInferencerDragEventContext dragBeginContext = new SkInferencerDragEventContext(Application, context.Sender, mInitialPosition, context);
                                    // DragBegin reports the press point, not the current one. The
                                    // DragMove that follows delivers the current point on the same
                                    // move.
                                    FireDragBegin(dragBeginContext);

                                    //FireDragBegin at beginning and fire DragMove at end to get effects of both 
                                    SkInferencerDragEventContext dragContext = new SkInferencerDragEventContext(Application, context.Sender, sketchPosition, context);
                                    FireDragMove(dragContext);
                                }
                            }
                        }
                    }
                    //fire the mouse move event
                    SkInferencerEventContext skContext = new SkInferencerEventContext(Application, context.Sender, sketchPosition, context);
                    // MouseMove fires on every resolved move, after any drag events, and carries
                    // the flags as they stand after this move.
                    skContext.IsDragActivated = mDragActivated;
                    skContext.IsDragActive = mDragActive;
                    FireMouseMove(skContext);
                }
            }
        }

        /// <summary>
        /// This method is invoked when a mouse double click event occurs in Freeway.  It will use the
        /// current inference context to build a new event context for the application plug-in.
        /// </summary>
        /// <param name="context"></param>
        private void mouseEvents_OnMouseEventDoubleClick(MouseEventContext context)
        {
            if (InferenceData != null 
                && context.MouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left
                && !IsHUDOperating())
            {
                Point3d sketchPosition = new Point3d();

                System.Drawing.Point mPoint = new System.Drawing.Point(context.MouseEventArgs.X, context.MouseEventArgs.Y);

                //Check inference controller to see if it has inferred any points
                if (InferenceData.GetSketchPosition(mPoint, out sketchPosition))
                {
                    // Moves the drag origin but sets no drag flag, so a double-click by itself
                    // never starts a drag.
                    mInitialPosition = sketchPosition; 
                    SkInferencerEventContext skContext = new SkInferencerEventContext(Application, context.Sender, sketchPosition, context);
                    skContext.IsDoubleClick = true;

                    FireMouseDoubleClick(skContext);
                    // Marked handled whenever a position resolves, even when no listener is
                    // attached or events are disabled.
                    context.Handled = true;
                }
            }
        }

        /// <summary>
        /// True when a HUD or HUD item is highlighted, or when gesture selection mode is active;
        /// every mouse handler here then stands aside. The whole highlight set is scanned on each
        /// mouse event.
        /// </summary>
        private bool IsHUDOperating()
        {//test to see if HUD Active
            HighlightSet theHighlightSet = Application.ActiveDocument.HighlightSet;

            foreach (PathedObject pathedObject in theHighlightSet)
            {
                if (pathedObject.Object is HeadsUpDisplay || pathedObject.Object is HeadsUpDisplayItem)
                {
                    return true;
                }
            }
			
			if(Application.EventManager.SelectionEvents.SelectionMode is Autodesk.Catalyst.Components.OverlayControls.SelectionModes.GestureSelectionMode)
			{
				return true;
			}

            return false;
        }
        #endregion
    }
    #endregion
}
