using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.ComponentRequests;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;
using Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Controls;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Command interactor for performing Boolean on two selected BRep bodies (extruded shapes).
    /// 
    /// @note Requires getting selected bodies from body select glyphs.
    /// </summary>
    internal partial class BooleanCmdInteractor : FreewayHUDCmdInteractor, IContextPageDisplayer, IGlyphHost
    {
        /**
        * Committed boolean options description in string format.
        */
        private const string IDS_BOOLEAN_KEEP_TARGET_TEXT = "New Component";
        private const string IDS_BOOLEAN_KEEP_TOOLS_TEXT = "Keep Tools";

        //last selected entity
        private ComponentInstance mTargetComponentInstance = null;
        private FreewayBody mTargetBody = null;
        private FreewayOccurrencePath mTargetOccurancePath = null; //< path file has joint id above target component instance (full unbroken path)
        private PathedObject mTargetFullObject;//< full entity, from root occurrance to target component instance
        //all selected tool entities
        private List<Body> mToolBodies = new List<Body>(5);
        private List<TagIdType> mToolBodyIds = new List<TagIdType>(5);
        private List<FreewayOccurrencePath> mToolOccurancePaths = new List<FreewayOccurrencePath>(5);

        private bool mKeepOriginalPart = false;
        private bool mKeepTools = false;

        /// <summary>
        /// Boolean option state
        /// </summary>
        private enum BooleanOptions
        {
            /// <summary>
            /// Order matters: the numeric value is what gets sent to the boolean request.
            /// </summary>
            Join,
            Cut,
            Intersect
        }
        private BooleanOptions mBooleanOption = BooleanOptions.Join;

        private IGlyphable mOptionStateGlyphOwner = null;
        private Point3d mPickItemPointForGlyph = Point3d.kOrigin; //pickitem point to be save on select event and passed to the optionstate when asked

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="app"></param>
        /// <param name="doc"></param>
        /// <param name="cmd"></param>
        public BooleanCmdInteractor(Application app, FreewayDocument doc, Command cmd)
            : base(app, doc, cmd)
        {
        }

        /// <summary>
        /// Get command states based on their unique identifiers.
        /// </summary>
        /// <param name="id">unique identifier</param>
        /// <returns>freeway command state associated with the unique identifier</returns>
        private FreewayCommandState GetCommandState(string identifier)
        {
            // This is a linear search by UniqueIdentifier. It returns null when nothing matches,
            // and callers cast the result without checking it.
            foreach (FreewayCommandState cmdState in mCommandStates)
            {
                if (cmdState.UniqueIdentifier == identifier)
                {
                    return cmdState;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the various targets info. and stores it
        /// </summary>
        private void ExtractSelectedTargetsInfo(SelectionSet selSet)
        {
            SelectionCommandState targetSelState = GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME) as SelectionCommandState;
            foreach (PathedObject pathObj in selSet)
            {
                mTargetOccurancePath = new FreewayOccurrencePath(pathObj);
                mTargetFullObject = new PathedObject(pathObj);//copy
                if (pathObj.Object is ComponentInstance)
                {
                    mTargetComponentInstance = pathObj.Object as ComponentInstance;
                    //topmost body will be all that matters here, not all bodies inside component def
                    foreach (Body body in mTargetComponentInstance.Child.Bodies)
                    {
                        mTargetBody = body as FreewayBody;//Freeway body?
                    }
                    // With no usable body the instance is cleared. mTargetBody may still hold a
                    // body from an earlier pick, because it is not reset here.
                    if (mTargetBody == null)//this was not a valid component
                    {
                        mTargetComponentInstance = null;
                    }
                }
                else if (pathObj.Object is FreewayBody)
                {
                    mTargetBody = pathObj.Object as FreewayBody;//Freeway body?
                    // A body picked directly takes its component instance from the leaf of its
                    // occurrence path.
                    mTargetComponentInstance = mTargetOccurancePath.LeafComponentInstance;//instance is leaf of occurrance path
                }
            }
        }

        /// <summary>
        /// Gets the various tools info. and stores it
        /// </summary>
        private void ExtractSelectedToolsInfo(SelectionSet selSet)
        {
            SelectionCommandState toolsSelState = GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME) as SelectionCommandState;

            FreewayOccurrencePath occPath = null;
            foreach (PathedObject pathObj in selSet)
            {
                occPath = new FreewayOccurrencePath(pathObj);
                if (pathObj.Object is ComponentInstance)
                {
                    if (mTargetComponentInstance != null)
                    {
                        FreewayComponent component = mTargetOccurancePath.LeafFreewayComponent;
                        FreewayComponent newComponent = occPath.LeafFreewayComponent;
                        // A tool component equal to the target's leaf component is skipped, so the
                        // target's own bodies never become tools through an instance pick.
                        if (component.Equals(newComponent))
                        {
                            continue;
                        }
                    }
                    ComponentInstance instance = pathObj.Object as ComponentInstance;
                    if (instance != null)
                    {
                        foreach (Body body in instance.Child.Bodies)
                        {
                            //put extruded bodies in list for booling later
                            if ((body as FreewayBody).BodyType == FreewayBodyType.Extruded)
                            {
                                // The Contains check keeps repeated selection events from adding
                                // the same tool twice.
                                if (!mToolBodies.Contains(body))
                                {
                                    //let's put the freeway body not generic Freeway interface object in our list of tool bodies
                                    mToolBodies.Add(body as FreewayBody);
                                    mToolOccurancePaths.Add(occPath);
                                    FreewayProviderInformationForBody info = body.ProviderInformation as FreewayProviderInformationForBody;
                                    if (info != null)
                                    {
                                        TagIdType id = info.mBodyID;
                                        mToolBodyIds.Add(id);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (pathObj.Object is FreewayBody)
                {
                    //if select object is just plain body, also put in list 
                    if ((pathObj.Object as FreewayBody).BodyType == FreewayBodyType.Extruded)
                    {
                        if (!mToolBodies.Contains(pathObj.Object as FreewayBody))
                        {
                            mToolBodies.Add(pathObj.Object as FreewayBody);
                            mToolOccurancePaths.Add(occPath);
                            FreewayProviderInformationForBody info = (pathObj.Object as FreewayBody).ProviderInformation as FreewayProviderInformationForBody;
                            if (info != null)
                            {
                                TagIdType id = info.mBodyID;
                                mToolBodyIds.Add(id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the entity selected event.
        /// </summary>
        /// <param name="selSet">The selection state.</param>
        /// <param name="freewayCmdState">The current command state.</param>
        private void HandleEntitySelectedEvent(SelectionSet selSet, FreewayCommandState freewayCmdState)
        {
            if (selSet.Count > 0)
            {
                FreewaySelectionSet freewaySelSet = selSet as FreewaySelectionSet;//may need to check if freeway selsset is returned instead?

                // The pick point is taken from the last entry in the selection set, so the glyph
                // follows the most recent pick.
                PickItem data = freewaySelSet.GetPickItem(freewaySelSet[freewaySelSet.Count - 1]);

                //randomly generate pick item if it does not exist in list
                if (data == null)
                {
                    // A box selection may carry no pick item. In that case a point is generated on
                    // the entity, so the glyph still has somewhere to go.
                    data = FreewaySelectionSet.GenerateRandomPickItemOnEntity(freewaySelSet[freewaySelSet.Count - 1]);
                }
            
                //set pick point position to pass to option state
                if (data != null)
                {
                    mPickItemPointForGlyph = data.PointWorld;

                    if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME)
                    {
                        ExtractSelectedTargetsInfo(selSet);
                    }
                    else if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
                    {
                        ExtractSelectedToolsInfo(selSet);
                    }

                    UpdateGlyphPosition();//place gliph with possible new picked point position
                    EnableOK(true);//pick was picked, re-enable OK button
                }
            }
        }

        /// <summary>
        /// Enables the OK button.
        /// </summary>
        private void EnableOK(bool ready)
        {
            // Validation itself calls ReadyForApply with the real readiness. Because preview is
            // true, it returns false, so the ReadyForApply(ready) call below is never reached.
            if (!ValidateInputsForRequest(true))
                return;

            base.ReadyForApply(ready);
        }

        /// <summary>
        /// Handles the selection query event.
        /// </summary>
        /// <param name="selSet">The selection set.</param>
        /// <param name="freewayCmdState">The freeway command state.</param>
        /// <param name="selStateEventArgs">The SEL state event args.</param>
        private void HandleSelectionQueryEvent(SelectionSet selSet, FreewayCommandState freewayCmdState,
            SelectionCommandStateEventArgs selStateEventArgs)
        {
            if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME)
            {//only allow legal body types in selsset
                SelectionEventQueryContext p = selStateEventArgs.mSelectionEventContext as SelectionEventQueryContext;
                // Every exit path that returns early leaves the pick refused. Only the branches
                // that set the flag to true permit it.
                p.IsPermitted = false;//always default to not permitting, except if 
                PathedObject lastSelection = selStateEventArgs.mLastSelection.PathedObject;
                if (lastSelection != null)
                {
                    if (lastSelection.Object is ComponentInstance)
                    {
                        FreewayComponent fc = (lastSelection.Object as ComponentInstance).Child as FreewayComponent;
                        List<FreewayBody> bodies = new List<FreewayBody>();
                        fc.GetAllBodies(true, ref bodies);
                        foreach (FreewayBody b in bodies)
                        {
                            // A component that holds any current tool body cannot be the target.
                            // GetAllBodies is called with true, so this covers nested bodies too.
                            if (mToolBodies.Contains(b))//tool body is invalid to select as target body
                            {
                                return;
                            }
                        }
                        if (fc.Bodies.Count > 0)
                        {
                            p.IsPermitted = true;//allow clicks on part, should flag intent to be child, to differentiate from regular select
                        }
                    }
                    else if (lastSelection.Object is FreewayBody)
                    {
                        //bodies that belong to tools should not be selectable
                        if (mToolBodies.Contains(lastSelection.Object as FreewayBody))
                        {
                            return;
                        }
                        //bodies in target selstate must match body in tool selstate
                        if (mTargetBody != null)
                        {
                            // Once a target body is tracked, only that same body is accepted again
                            // in the target state.
                            bool bodiesMatch = mTargetBody.Equals(lastSelection.Object as FreewayBody);
                            if (bodiesMatch)
                                p.IsPermitted = true;
                            else
                                p.IsPermitted = false;
                        }
                        else
                        {
                            p.IsPermitted = true;//no tracked target body yet
                        }
                    }
                }
            }
            else if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
            {//only allow legal body types in selsset
                PathedObject lastSelection = selStateEventArgs.mLastSelection.PathedObject;
                SelectionEventQueryContext p = selStateEventArgs.mSelectionEventContext as SelectionEventQueryContext;
                p.IsPermitted = false;//always default to not permitting, except if 

                // With no target instance, only bodies already in the tool list are accepted. This
                // lets existing tool picks stay valid before a target is chosen.
                if (mTargetComponentInstance != null)
                {
                    FreewayComponent component = mTargetOccurancePath.LeafFreewayComponent;
                    if (lastSelection != null)
                    {
                        if (lastSelection.Object is ComponentInstance)
                        {
                            FreewayComponent newComponent = 
                                (lastSelection.Object as ComponentInstance).Child as FreewayComponent;
                            if (!component.Equals(newComponent))
                            {
                                // An instance that is itself the target's leaf instance is
                                // refused, even when its component differs.
                                if (mTargetOccurancePath.LeafComponentInstance == lastSelection.Object as ComponentInstance)
                                {//same component instance part of tool component. preventing this case
                                    return;
                                }
                                List<FreewayBody> bodies = new List<FreewayBody>();
                                newComponent.GetAllBodies(true, ref bodies);
                                foreach (FreewayBody b in bodies)
                                {
                                    if (mTargetBody == b)//target body is invalid to select as tool body
                                    {
                                        p.IsPermitted = false;
                                        return;
                                    } 
                                    // This runs inside the loop, so a component with no bodies
                                    // stays refused, and one that holds the target body is refused
                                    // wherever that body stands.
                                    p.IsPermitted = true;
                                }
                            }
                        }
                        else if (lastSelection.Object is FreewayBody &&
                            (lastSelection.Object as FreewayBody).BodyType != FreewayBodyType.Empty)
                        {
                            FreewayBody body = lastSelection.Object as FreewayBody;
                            FreewayOccurrencePath path = 
                                new FreewayOccurrencePath(lastSelection);
                            ComponentInstance cInstance = path.LeafComponentInstance;
                            FreewayComponent cMain =
                                 path.LeafFreewayComponent;
                            // mTargetBody is dereferenced here, so this branch relies on a target
                            // body having been set along with the instance.
                            bool bodiesMatch = mTargetBody.Equals(body);
                            bool compInstMatches = cInstance.Equals(mTargetComponentInstance);
                            bool compMainMatches = component.Equals(cMain);
                            // A body other than the target is accepted in two cases: when it lives
                            // in the same instance as the target, or when it lives in a different
                            // component. A body in another instance of the target's component is
                            // refused.
                            if (!bodiesMatch)
                            {
                                if (compMainMatches)
                                {
                                    if (compInstMatches)
                                    {
                                        p.IsPermitted = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    p.IsPermitted = true;
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (lastSelection != null)
                    {
                        if (lastSelection.Object is FreewayBody &&
                            (lastSelection.Object as FreewayBody).BodyType != FreewayBodyType.Empty &&
                            mToolBodies.Contains(lastSelection.Object as FreewayBody))
                        {
                            //allow previously tracked tool body pick
                            p.IsPermitted = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the toggle option state events.
        /// </summary>
        /// <param name="toogleCmdStateArgs">The tooggle CMD state args.</param>
        /// <param name="freewayCmdState">State of the freeway CMD.</param>
        private void HandleToggleOptionStateEvents(ToggleOptionCommandStateEventArgs toogleCmdStateArgs,
            FreewayCommandState freewayCmdState)
        {
            ToggleOptionCommandState toggleOptionState = freewayCmdState as ToggleOptionCommandState;
            // The keep-target flag is matched by identifier. Every other toggle is treated as
            // keep-tools.
            if (toggleOptionState.UniqueIdentifier == IDS_BOOLEAN_KEEP_TARGET_TEXT)
            {
                if (toogleCmdStateArgs != null)
                {
                    switch (toogleCmdStateArgs.mContextArg)
                    {
                        case ToggleOptionCommandStateEventArgs.ContextArgs.Checked:
                            {
                                mKeepOriginalPart = true;
                            }
                            break;
                        case ToggleOptionCommandStateEventArgs.ContextArgs.Unchecked:
                            {
                                mKeepOriginalPart = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                if (toogleCmdStateArgs != null)
                {
                    switch (toogleCmdStateArgs.mContextArg)
                    {
                        case ToggleOptionCommandStateEventArgs.ContextArgs.Checked:
                            {
                                mKeepTools = true;
                            }
                            break;
                        case ToggleOptionCommandStateEventArgs.ContextArgs.Unchecked:
                            {
                                mKeepTools = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the option state events.
        /// </summary>
        /// <param name="freewayCmdState">The freeway command state.</param>
        private void HandleOptionStateEvents(FreewayCommandState freewayCmdState)
        {
            OptionsCommandState state = freewayCmdState as OptionsCommandState;
            if (state.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_OPTIONS_LABEL)
            {
                string selectedOption = state.SelectedOption;
                if (selectedOption.Equals(BodyModificationCommandsRes.IDS_BOOL_JOIN))
                {
                    mBooleanOption = BooleanOptions.Join;
                }
                else if (selectedOption.Equals(BodyModificationCommandsRes.IDS_BOOL_CUT))
                {
                    mBooleanOption = BooleanOptions.Cut;
                }
                else if (selectedOption.Equals(BodyModificationCommandsRes.IDS_BOOL_INTERSECT))
                {
                    mBooleanOption = BooleanOptions.Intersect;
                }
            }

            EnableOK(true);//option state has been handled, re-enabled OK button
        }

        /// <summary>
        /// Handles the selection state event.
        /// </summary>
        /// <param name="selStateEventArgs">The SEL state event args.</param>
        /// <param name="freewayCmdState">State of the freeway CMD.</param>
        private void HandleSelectionStateEvent(SelectionCommandStateEventArgs selStateEventArgs, FreewayCommandState freewayCmdState)
        {
            SelectionSet selSet = selStateEventArgs.mSelectionSet;
            SelectionCommandState targetSelState = GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME) as SelectionCommandState;
            SelectionCommandState toolsSelState = GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME) as SelectionCommandState;
            SelectionSet targetSelSet = targetSelState.GetSelectionSet();
            SelectionSet toolsSelSet = toolsSelState.GetSelectionSet();

            switch (selStateEventArgs.mSelectionStateContext)
            {
                case SelectionCommandStateEventArgs.SelectionStateContext.Query:
                    {
                        HandleSelectionQueryEvent(selSet, freewayCmdState, selStateEventArgs);
                        break;
                    }
                case SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                    {
                        HandleEntitySelectedEvent(selSet, freewayCmdState);
                        break;
                    }
                case SelectionCommandStateEventArgs.SelectionStateContext.Activated:
                    {
                        HandleEntitySelectedEvent(selSet, freewayCmdState);//need same handling as pick select
                        break;
                    }
                
                #region SelectionStateEvents

                case SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                    // After a box deselect, any cached state whose set is now empty is cleared.
                    // The tool lists are also cleared when the tools state deselects, so the
                    // remaining selection re-extracted below replaces them.
                    if (targetSelSet.Count == 0)
                    {
                        mTargetBody = null;
                        mTargetComponentInstance = null;
                    }

                    if (toolsSelSet.Count == 0 || freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
                    {
                        mToolBodies.Clear();
                        mToolBodyIds.Clear();
                        mToolOccurancePaths.Clear();
                    }

                    if (targetSelSet.Count != 0 ||
                        toolsSelSet.Count != 0)
                    {
                        if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME)
                        {
                            ExtractSelectedTargetsInfo(selSet);
                        }
                        else if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
                        {
                            ExtractSelectedToolsInfo(selSet);
                        }
                    }
                    ResumeGlyph();//reset the glyph since deselect
                    break;

                // Deselect-all clears only the cache that belongs to the state raising the event.
                case SelectionCommandStateEventArgs.SelectionStateContext.OnDeselectAll:
                    if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
                    {
                        mToolBodies.Clear();
                        mToolBodyIds.Clear();
                        mToolOccurancePaths.Clear();
                    }

                    if (freewayCmdState.UniqueIdentifier == BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME)
                    {
                        mTargetBody = null;
                        mTargetComponentInstance = null;
                    }

                    ResumeGlyph();//reset the glyph since deselect all
                    break;

                #endregion SelectionStateEvents

                default:
                    Debug.Assert(false);
                    break;
            }
            Document.Draw();
        }

        #region IContextPageDisplayer Members

        /// <summary>
        /// name of the plug-in owning the interactor
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        /// <summary>
        /// interactor has its own context page name
        /// </summary>
        public string ContextPageName
        {
            get { return BodyModificationCommandsRes.IDS_BOOLEAN_CONTEXTPAGE_NAME; }
        }

        /// <summary>
        /// pass the graphical representation of the interactor here to be added to top node.
        /// </summary>
        /// <param name="topNode"></param>
        public void CreateGraphicalRepresentation(Group topNode)
        {
            //no graphical representation needed
        }
        #endregion IContextPageDisplayer Members

        #region IGlyphHost Members

        /// <summary>
        /// glyph owner will be set before use, by command state construction call
        /// </summary>
        public IGlyphable GlyphOwner
        {
            set
            {
                mOptionStateGlyphOwner = value;
            }
        }

        public Point3d GetGlyphPosition
        {
            get
            {
                return mPickItemPointForGlyph;
            }
        }

        public void SuspendGlyph()
        {
        }

        public void ResumeGlyph()
        {
            if (mOptionStateGlyphOwner != null)
            {
                HUDPlaceManager.Instance(Document).SetGlyphPosition(
                    mOptionStateGlyphOwner, GetGlyphPosition);
                mOptionStateGlyphOwner.ShowGlyph();
            }
        }

        public void UpdateGlyphPosition()
        {
            if (mOptionStateGlyphOwner != null)
            {
                HUDPlaceManager.Instance(Document).SetGlyphPosition(
                    mOptionStateGlyphOwner, GetGlyphPosition);
            }
        }
        #endregion IGlyphHost Members

        #region SelectionQueries

        /// <summary>
        /// get list of command states involved in a selection. a separate set of selection filters for _each_ selstate
        /// </summary>
        /// <returns></returns>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> selCmdStateFilterList = new List<SelectionStateInfo>();

            //selection criteria for selecting bodies or components
            SelectionCommandState.SelectionCmdStateFilter bodySelFilter =
       SelectionCommandState.SelectionCmdStateFilter.Body |
       SelectionCommandState.SelectionCmdStateFilter.Body |
       SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
       SelectionCommandState.SelectionCmdStateFilter.ComponentInstance;

            selCmdStateFilterList.Add(
                new SelectionStateInfo(bodySelFilter,      //general filter without sub criteria
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any,
                false));     //sketch related selection is off


            //selection criteria for selecting bodies or components
            SelectionCommandState.SelectionCmdStateFilter toolBodySelFilter =
       SelectionCommandState.SelectionCmdStateFilter.Body |
       SelectionCommandState.SelectionCmdStateFilter.Body |
       SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
       SelectionCommandState.SelectionCmdStateFilter.ComponentInstance;

            selCmdStateFilterList.Add(
                new SelectionStateInfo(toolBodySelFilter,      //general filter without sub criteria
                true));

            return selCmdStateFilterList;
        }
        #endregion SelectionQueries

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEventArgs)
        {
            var freewayCmdState = sender as FreewayCommandState;

            // Handle event that comes out of transition of one selection command state to the next.
            var qNext = cmdEventArgs as QueryNextSelectionStateOnCompletionArgs;
            if (qNext != null)
            {
                //new selset transition to next state logic
                qNext.mNextSelStateToActivate = GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME)
                    as SelectionCommandState;
                return;
            }

            // Handle all selection state events.
            var selStateEventArgs = cmdEventArgs as SelectionCommandStateEventArgs;
            if (selStateEventArgs != null)
            {
                HandleSelectionStateEvent(selStateEventArgs, freewayCmdState);
            }

            // handle option state args
            var optStateEventArgs = cmdEventArgs as OptionCommandStateEventArgs;
            if (optStateEventArgs != null)
            {
                HandleOptionStateEvents(freewayCmdState);
            }

            // handle toggle option state args
            var toggleOptStateEventArgs = cmdEventArgs as ToggleOptionCommandStateEventArgs;
            if (toggleOptStateEventArgs != null)
            {
                HandleToggleOptionStateEvents(toggleOptStateEventArgs, freewayCmdState);
            }
        }

        protected override void CreateCommandStates()
        {
            var defSelState = new SelectionCommandStateRbC(
                Application,                  // Reference to the host application object for command state.
                this,                         // Reference to command interactor context
                "TargetSelSet",               // Command state name.
                true);                                       // Enable right-mouse-click context menu for selection.
            defSelState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                    SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                    SelectionCommandState.SelectionCmdStateFilter.Body |
                    SelectionCommandState.SelectionCmdStateFilter.Body |
                    SelectionCommandState.SelectionCmdStateFilter.ComponentInstance
                    );
            defSelState.UniqueIdentifier = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME;
            defSelState.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_LABEL;
            defSelState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_GROUP_NAME;
            // The target is a single selection. ExtractSelectedTargetsInfo keeps only the last
            // entry anyway.
            defSelState.MultiSelection = false;             // Don't allow multiple entity selection to occur.
            defSelState.DefaultActive = true;               // The first state we want to be active.
            defSelState.Prompt = BodyModificationCommandsRes.IDS_BOOLEAN_TARGET_SELECT_PROMPT;                 // Prompt to show when activated.
            AddCommandState(defSelState);                        // Append command states to list.

            var defSelState2 = new SelectionCommandStateRbC(
                Application,                  // Reference to the host application object for command state.
                this,                         // Reference to command interactor context
                "ToolsSelSet",               // Command state name.
                true);                                       // Enable right-mouse-click context menu for selection.
            defSelState2.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                    SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                    SelectionCommandState.SelectionCmdStateFilter.Body |
                    SelectionCommandState.SelectionCmdStateFilter.Body |
                    SelectionCommandState.SelectionCmdStateFilter.ComponentInstance 
                    );
            defSelState2.UniqueIdentifier = BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME;
            defSelState2.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_LABEL;
            defSelState2.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME;
            defSelState2.MultiSelection = true;             // Allow multiple entity selection to occur.
            defSelState2.Prompt = BodyModificationCommandsRes.IDS_BOOLEAN_TOOL_SELECT_PROMPT;                 // Prompt to show when activated.
            AddCommandState(defSelState2);          // Try stepping the user through the states.

            //option state
            var edgeOptionState = new GlyphableOptionCommandState(
                    Application,             // Reference to the host application object for command state.
                    this,                         // Reference to command interactor context
                    true);       // Allow animated glyphs to be substituted for normal glyphs

            edgeOptionState.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_OPTIONS_LABEL;
            edgeOptionState.UniqueIdentifier = BodyModificationCommandsRes.IDS_BOOLEAN_OPTIONS_LABEL;
            edgeOptionState.AddCommandStateOption(
                Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_BOOL_JOIN, GlyphPositionEnum.Any));
            edgeOptionState.AddCommandStateOption(
                Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_BOOL_CUT, GlyphPositionEnum.Any));
            edgeOptionState.AddCommandStateOption(
                Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_BOOL_INTERSECT, GlyphPositionEnum.Any));
            // The V placement index is advanced before use, so each glyph built this way lands on
            // its own row.
            edgeOptionState.SetGlyphPlacementIndex(mGlyphPlacementIndexU, ++mGlyphPlacementIndexV,
                mGlyphInitOffsetU, mGlyphInitOffsetV);     // Change values to change position of context sensitive option glyph.
            edgeOptionState.SetUIType(UIRepEnum.RIBBONBUTTONS);                // Option state implemented as mouse glyph.
            edgeOptionState.SelectionDependent = false;       // non-transactional
            AddCommandState(edgeOptionState);            // Add the edge option command state to the collection.

            //toggle option state
            var keepTargetOptionState = new ToggleOptionCommandState(
                 Application,                  // Reference to the host application object for command state.
                 this);                         // Reference to command interactor context
            keepTargetOptionState.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_KEEP_TARGET_TEXT;
            keepTargetOptionState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_BOOLEAN_KEEP_TARGET_TEXT;
            // Toggle identifiers use the local constants and not the resource strings.
            // GetCommandState lookups and HandleToggleOptionStateEvents must use the same values.
            keepTargetOptionState.UniqueIdentifier = IDS_BOOLEAN_KEEP_TARGET_TEXT;
            keepTargetOptionState.Checked = mKeepOriginalPart;
            keepTargetOptionState.ControlIcon = FreewayResource.IconKeepTarget;
            keepTargetOptionState.SelectionDependent = false;

            AddCommandState(keepTargetOptionState);           // Add the option command state to the collection.

            //toggle option state
            var keepToolsOptionState = new ToggleOptionCommandState(
                 Application,                  // Reference to the host application object for command state.
                 this);                         // Reference to command interactor context
            keepToolsOptionState.ControlText = BodyModificationCommandsRes.IDS_BOOLEAN_KEEP_TOOLS_TEXT;
            keepToolsOptionState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_BOOLEAN_KEEP_TOOLS_TEXT;
            keepToolsOptionState.UniqueIdentifier = IDS_BOOLEAN_KEEP_TOOLS_TEXT;
            keepToolsOptionState.Checked = mKeepTools;
            keepToolsOptionState.ControlIcon = FreewayResource.IconKeepTools;
            keepToolsOptionState.SelectionDependent = false;

            AddCommandState(keepToolsOptionState);           // Add the option command state to the collection.
        }

        /// <summary>
        /// Validate that everything is set for apply/request
        /// </summary>
        /// <param name="preview"></param>
        /// <returns></returns>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            // A run needs a target, either as an instance or a body, and at least one tool. This
            // also drives the OK button. In preview mode it always returns false, so callers that
            // pass true never go on to execute.
            bool readyToApply = ((mTargetComponentInstance != null || mTargetBody != null) &&
                mToolBodies.Count > 0);
            this.ReadyForApply(readyToApply);
            if (preview)
            {
                return false;
            }
            return readyToApply;
        }

        protected override void OnPostCommandStatesActivation()
        {
            //set option state to join, and glyph initially
            GlyphableOptionCommandState state = this.GetCommandState(BodyModificationCommandsRes.IDS_BOOLEAN_OPTIONS_LABEL)
                as GlyphableOptionCommandState;
            if (state != null)
            {
                // Each activation resets the operation to Join and clears both toggles. This keeps
                // the UI checks and the fields in agreement.
                state.SelectedOption = BodyModificationCommandsRes.IDS_BOOL_JOIN;
                this.GlyphOwner = state;
                ResumeGlyph();//show glyph at its initial position
            }

            mKeepOriginalPart = false;
            //toggle option state
            var keepTargetOptionState = GetCommandState(IDS_BOOLEAN_KEEP_TARGET_TEXT)
                as ToggleOptionCommandState;
            keepTargetOptionState.Checked = mKeepOriginalPart;

            mKeepTools = false;
            var keepToolsOptionState = GetCommandState(IDS_BOOLEAN_KEEP_TOOLS_TEXT)
                as ToggleOptionCommandState;
            keepToolsOptionState.Checked = mKeepTools;
        }

        // Execute the boolean request.
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            if (preview)
                return;//nothing

            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;

            // With no target component instance, the owning component comes from the target body.
            // If both are null this dereferences null, but ValidateInputsForRequest is only
            // consulted after this point and after the optional copy.
            FreewayComponent component = mTargetComponentInstance != null ? mTargetComponentInstance.Child as FreewayComponent :
                mTargetBody.Owner as FreewayComponent;

            if (mKeepOriginalPart)//if copies should be made while booling
            {
                TagIdType newTargetId = null;
                FreewayProviderInformationForBody info = (mTargetBody as FreewayBody).ProviderInformation as FreewayProviderInformationForBody;
                if (info != null)
                {
                    newTargetId = info.mBodyID;
                }

                // The copy goes into the target's own component. When a new id comes back,
                // mTargetBody is repointed to the copy, so the boolean below and any later
                // deletion act on the copy and the picked body is left as it was.
                FICopyBodyRequest copyRequest = new FICopyBodyRequest(doc, component, newTargetId, mTargetBody, false);
                doc.ProcessChangeRequest(copyRequest, ref status);
                TagIdType newId = copyRequest.GetCopiedBodyId();
                if (newId != null)
                {
                    mTargetBody = component.GetBodyFromTag(newId) as FreewayBody;
                }
            }

            // Validation runs after the copy request. A copy may therefore already have been made
            // when this returns early without running the boolean.
            if (!ValidateInputsForRequest(preview))
                return;

            FIBooleanModificationRequest request = new FIBooleanModificationRequest(doc, component, false);
            request.ResetAllParameters();
            int index;
            for (index = 0; index < mToolBodies.Count; ++index)
            {
                // Tool bodies, ids and occurrence paths are read at the same index, so the three
                // lists must stay in step. A tool body whose provider information is not a body
                // record adds a body and a path but no id, and the lists then drift out of line.
                request.AddToolBody(mToolBodyIds[index], mToolBodies[index] as FreewayBody, mToolOccurancePaths[index].NetTransformation);
            }
            request.SetTargetBody(mTargetBody, mTargetOccurancePath.NetTransformation);
            // The enum value is passed as an int, so the order Join, Cut, Intersect must not
            // change.
            request.SetBooleanOption((int)mBooleanOption);
            request.Preview = preview;
            doc.ProcessChangeRequest(request, ref status);

            // Tools are deleted one request at a time, each in the component that owns that body.
            // This is because the tools may come from different components.
            if (!mKeepTools)//if tool bodies need to be deleted
            {
                for (index = 0; index < mToolBodies.Count; ++index)
                {
                    FreewayBody body = mToolBodies[index] as FreewayBody;
                    FreewayComponent belongingComp = body.Owner as FreewayComponent;
                    FIDeleteBodyRequest delBodyRequest = new FIDeleteBodyRequest(doc, belongingComp);
                    delBodyRequest.AddBody(mToolBodyIds[index], body);
                    doc.ProcessChangeRequest(delBodyRequest, ref status);
                }
            }

            FreewayProviderInformationForBody targetProviderInfo = (mTargetBody as FreewayBody).ProviderInformation as
                FreewayProviderInformationForBody;
            if (targetProviderInfo != null)
            {
                List<TagIdType> faceIds = new List<TagIdType>();
                FIBodyUtility.GetFacesFromBody(targetProviderInfo.mBodyID, ref faceIds);
                // A boolean result with no faces counts as an empty body. For example,
                // intersecting bodies that do not overlap gives zero faces. Such a body is deleted
                // and mTargetBody becomes null, so the post-processing step below is skipped.
                if (faceIds.Count == 0)//empty body
                {//delete it
                    FreewayBody b = mTargetBody;
                    FreewayComponent belongingComp = b.Owner as FreewayComponent;
                    FIDeleteBodyRequest delBodyRequest = new FIDeleteBodyRequest(doc, belongingComp);
                    delBodyRequest.AddBody(targetProviderInfo.mBodyID, b);
                    doc.ProcessChangeRequest(delBodyRequest, ref status);
                    mTargetBody = null;
                }
            }

            // Post-processing runs only when a copy was made and the result was not deleted as
            // empty.
            if (mKeepOriginalPart)//copy was made from target, need to format boolean result/tool
            {
                if (mTargetBody != null)
                {
                    PostProcessTargetBody(ref status);
                }
            }

            doc.Draw();
        }

        /// <summary>
        /// With the target kept, the boolean ran on a copy of the target in the target's own
        /// component. The result is moved into a new component under the active occurrence, so
        /// the kept target and the result stand apart; mTargetBody follows the result.
        /// </summary>
        private void PostProcessTargetBody(ref FreewayStatus status)
        {
            FreewayDocument doc = Application.ActiveDocument as FreewayDocument;
            FreewayComponent component = mTargetBody.Owner as FreewayComponent;
            FreewayProviderInformationForBody info = mTargetBody.ProviderInformation as FreewayProviderInformationForBody;
            if (info == null)
                return;

            NewComponentRequest newCompRequest = new NewComponentRequest(doc, doc.Sheet3D.Freeway3DCreationContext.ActiveOccurrencePath);
            doc.ProcessChangeRequest(newCompRequest, ref status);
            if (status.IsError())
                return;
            FreewayComponent newComponent = newCompRequest.CreatedComponentInstance.Child as FreewayComponent;

            FICopyBodyRequest copyRequest = new FICopyBodyRequest(doc, newComponent, info.mBodyID, mTargetBody, false);
            doc.ProcessChangeRequest(copyRequest, ref status);

            FIDeleteBodyRequest delBodyRequest = new FIDeleteBodyRequest(doc, component);
            delBodyRequest.AddBody(info.mBodyID, mTargetBody);
            doc.ProcessChangeRequest(delBodyRequest, ref status);

            TagIdType newId = copyRequest.GetCopiedBodyId();
            if (newId != null)
            {
                mTargetBody = newComponent.GetBodyFromTag(newId) as FreewayBody;
            }
        }
    }
}
