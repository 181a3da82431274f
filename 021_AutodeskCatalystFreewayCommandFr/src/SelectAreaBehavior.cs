/*
 * Restricts which objects a select-area gesture may pick. Activate attaches a handler to the
 * select-area permission event, and DeActivate detaches it. While a sketch is active in the
 * Freeway 3D creation context, only geometry of that sketch is allowed. With no active sketch,
 * sketch geometry is refused and other objects are allowed. Each Activate should be paired with
 * one DeActivate, because a second subscription adds the handler again.
 */
using System;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class SelectAreaBehavior
    {
        private Application mApplication;
        public SelectAreaBehavior(Application application)
        {
            mApplication = application;
        }

        public void Activate()
        {
            //Subscribe to the selection permitted events
            var selectionEvents = mApplication.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaSelectionPermitted +=
                selectionEvents_OnSelectionEventSelectAreaSelectionPermitted;
        }

        public void DeActivate()
        {
            //Unsubscribe from the selection permitted events
            var selectionEvents = mApplication.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaSelectionPermitted -=
                selectionEvents_OnSelectionEventSelectAreaSelectionPermitted;
        }

        void selectionEvents_OnSelectionEventSelectAreaSelectionPermitted(
            global::Autodesk.Catalyst.Components.Framework.Events.SelectionEventQueryContext context)
        {
            //Check if the sketch freeway 3d context is active
            //If active and select area is over something other that that sketch
            //Set the permission to false
            
            var doc = mApplication.ActiveDocument;
            var fwDoc = doc as FreewayDocument;
            // For a document that is not a FreewayDocument, the handler leaves IsPermitted as it
            // found it.
            if (null != fwDoc)
            {
                var activeSketch = fwDoc.Sheet3D.Freeway3DCreationContext.ActiveSketch;
                if (null != activeSketch)
                {
                    var sel = context.Selection;
                    // A null or empty selection leaves the permission unchanged in both branches.
                    if (null != sel && !sel.Empty)
                    {
                        var sg = sel.PathedObject.Object as SketchGeometry;
                        // Objects that are not SketchGeometry are refused while a sketch is being
                        // edited.
                        if (null == sg)
                        {
                            context.IsPermitted = false;
                            return;
                        }
                        // Sketch geometry that belongs to a different sketch is refused as well;
                        // geometry of the active sketch keeps the incoming permission.
                        if (sg.Sketch != activeSketch)
                        {
                            context.IsPermitted = false;
                            return;
                        }
                    }
                }
                else
                {
                    var sel = context.Selection;
                    if (null != sel && !sel.Empty)
                    {
                        var sg = sel.PathedObject.Object as SketchGeometry;
                        // With no active sketch, non-sketch objects are explicitly permitted, and
                        // sketch geometry is refused in the else branch.
                        if (null == sg)
                        {
                            context.IsPermitted = true;
                        }
                        else
                        {
                            context.IsPermitted = false;
                        }
                    }
                }
            }
        }
    }
}
