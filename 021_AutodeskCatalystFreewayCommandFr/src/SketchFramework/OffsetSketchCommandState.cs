using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;


namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework
{
    /// <summary>
    /// Offset-sketch selection state that blocks a pick of what is already chosen. It also guards
    /// against the select event re-entering itself.
    /// </summary>
    public class OffsetSketchCommandState : SelectionCommandState
    {
        private bool mbSelected;
        public OffsetSketchCommandState(Application app, FreewaySketchInteractor interactor,
            string name)
            : base(app, interactor, name, true)
        {
        }

        public bool Selected
        {
            get { return mbSelected; }
            set { mbSelected = value; }
        }

        /// <summary>
        /// Note ********  It was teemed that we needed event interception.  Not
        /// always the case.  Often times it's easier to work with the main event
        /// garbing as opposed to jumping into the eventMgr.
        /// 
        /// if we are in a selct state and a click is made, if the click is in a
        /// permitted selection state, we want to disable the selection given that
        /// we already have a selection we dont want selection to happen in the
        /// object takeover event
        /// </summary>
        /// <param name="context"></param>
        protected override void selectionEvents_OnSelectionEventPreSelectFilteringQuery(
            SelectionEventQueryContext context)
        {
            // A separate pick is made at the mouse position so the new object can be compared with
            // the current selection before the normal selection runs.
            Selection newSelection = mApplication.EventManager.SelectionEvents.Select(
                CmdInteractor.Document.DefaultWindow, context.MouseEventContext);

            if (newSelection != null)
            {
                // A click on empty space is denied.
                if (newSelection.Empty)
                {
                    context.IsPermitted = false;
                    return;
                }

                // While anything is highlighted, picking the same object as the context's
                // selection is denied. This line reads context.Selection.PathedObject.
                if (mApplication.ActiveDocument.HighlightSet.Count > 0 && newSelection.PathedObject.Object.Equals(
                    context.Selection.PathedObject.Object))
                {
                    context.IsPermitted = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Note ****** if overridden must be invoked after
        /// set flag for event interception (overiding for filtering)
        /// 
        /// We want to make sure that we keep going throw the main
        /// selection pipeline
        /// </summary>
        protected override void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // The flag is set during the base call, so a nested select event fired from inside it
            // returns at once. It is cleared again afterwards.
            if (mbSelected)
            {
                return;
            }

            mbSelected = true;
            base.selectionEvents_OnSelectionEventSelect(context);
            mbSelected = false;
        }
    }
}
