/*
 * Drives an interactive enclosure command in which the user picks solid bodies or work planes as
 * tools and chooses external or internal enclosure, a box, cylinder or hemisphere shape with an
 * axis and optional flip, an offset, and whether the result is split. CreateCommandStates
 * registers the UI states. CommandStateEventSink routes their events into one lazily created
 * enclosure request, dims or restores tool opacity, and re-arms the offset drag handle through
 * StartModifier. OnPostCommandStatesActivation copies the current choices out of the states and
 * runs ProcessOptionChange before the base activation. ExecuteRequest creates a new component and
 * an empty body inside it, processes the enclosure request into them, and applies a glass material
 * to external results. OnBegin and OnEnd attach and detach the selection-adorner and select-other
 * handlers, and OnEnd also restores every tool opacity that was changed.
 */
using System;
using System.Collections.Generic;

using AdUtils = Autodesk.Catalyst.Components.Core.Utility;
using AdMath = Autodesk.Catalyst.Components.Core.Math;
using AdFramework = Autodesk.Catalyst.Components.Framework;
using AdModel = Autodesk.Catalyst.Components.Model;
using AdDisplay = Autodesk.Catalyst.Components.Display;
using AdScene = Autodesk.Catalyst.Components.Display.Scene;
using AdMaterial = Autodesk.Catalyst.Components.Interfaces.Core;
using AdAttributes = Autodesk.Catalyst.Components.Display.Attributes;
using AdStorage = Autodesk.Catalyst.Components.Interfaces.Storage;
using AdBody = Autodesk.Catalyst.Components.Body;
using AdInferencing = Autodesk.Catalyst.Components.Inferencing;
using AdAdorners = Autodesk.Catalyst.Components.Adorners;

using AdProteinMatUtility = Autodesk.Catalyst.Components.ProteinMaterialUtility;

using FreewayCommandFramework = Autodesk.Catalyst.Freeway.CommandFramework;
using FreewayResource = Autodesk.Catalyst.Freeway.Properties.FreewayResource;
using Statics = Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn.Statics;

using SelectOther = Autodesk.Catalyst.Freeway.UI.Controls.SelectOther;
using SelectOtherPlugIn = Autodesk.Catalyst.Freeway.UI.Controls.SelectOther.Plugin.SelectOtherPlugIn;

using Glyph = Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using OverlayGlyph = Autodesk.Catalyst.Components.OverlayControls.Glyph.Glyph;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Serves as the HUD interactor for the command, as a context page displayer through PluginName
    /// and ContextPageName, and as a source of temporary preview graphics through
    /// CreateGraphicalRepresentation.
    /// </summary>
    class EnclosureCmdInteractor : FreewayCommandFramework.FreewayHUDCmdInteractor, FreewayCommandFramework.IContextPageDisplayer,
        FreewayCommandFramework.IDisplaysTemporaryGraphics
    {
        #region CommandStateIdentifiers
        /// <summary>
        /// Unique identifiers that GetCommandState and CommandStateEventSink use to find each
        /// command state; each string must equal the UniqueIdentifier assigned to its state in
        /// CreateCommandStates, or the lookups and the casts that follow them will not find the
        /// state.
        /// </summary>
        static readonly string IDS_TOOL_SEL_CMDSTATE = "IDS_TOOL_SEL_CMDSTATE";
        static readonly string IDS_OPTION_CMDSTATE = "IDS_OPTION_CMDSTATE";
        static readonly string IDS_SHAPE_CMDSTATE = "IDS_SHAPE_CMDSTATE";
        static readonly string IDS_DIRECTION_CMDSTATE = "IDS_DIRECTION_CMDSTATE";
        static readonly string IDS_FLIP_DIR_CMDSTATE = "IDS_FLIP_DIR_CMDSTATE";
        static readonly string IDS_OFFSET_CMDSTATE = "IDS_OFFSET_CMDSTATE";
        static readonly string IDS_SPLITRESULT_CMDSTATE = "IDS_SPLITRESULT_CMDSTATE";

        /// <summary>
        /// Option keys for the split-result state. The event sink sets SplitResult only when the
        /// active key equals IDS_SPLIT_RESULT, so IDS_NOSPLIT_RESULT or any other key clears it.
        /// </summary>
        static readonly string IDS_SPLIT_RESULT = "IDS_SPLITRESULT_CMDSTATE";
        static readonly string IDS_NOSPLIT_RESULT = "IDS_NOSPLITRESULT_CMDSTATE";
        #endregion
        #region Member Variables
        /// <summary>
        /// Only the Request property assigns this field, creating the request on first access, so
        /// every handler in the command adds tools, options and offset to the same instance.
        /// </summary>
        Components.FIRequests.FIEnclosureRequest mRequest = null;
        /// <summary>
        /// Cached selections of the option, shape and direction states. ProcessOptionChange,
        /// ProcessShapeChange, StartModifier and CreateGraphicalRepresentation compare them against
        /// resource strings. The initial values seed the states in CreateCommandStates and are
        /// refreshed from the states in OnPostCommandStatesActivation.
        /// </summary>
        string mActiveOption = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_EXTERNAL;
        string mActiveShape = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_BOX;
        string mActiveDirection = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_Z;
        /// <summary>
        /// Tool paths whose face nodes UpdateToolOpacity has dimmed, so OnEnd can restore them. A
        /// path is added once for each face group it dims and again each time it is selected, so it
        /// may appear more than once.
        /// </summary>
        List<AdUtils.PathedObject> mOpacityChangedBodies = new System.Collections.Generic.List<AdUtils.PathedObject>();
        #endregion

        /// <summary>
        /// Passes the application, document and command to the base, turns on
        /// IncrementPreviewWithUndo, and sets the selection mode to ChangeNotAllowed for the life
        /// of the command.
        /// </summary>
        public EnclosureCmdInteractor(AdFramework.Objects.Application app, Objects.FreewayDocument doc,
            AdFramework.Objects.Command cmd)
            : base(app, doc, cmd)
        {
            IncrementPreviewWithUndo = true;
            CommandSelectionChangeMode = FreewayCommandFramework.FreewayCmdInteractor.SelectionChangeAllowMode.ChangeNotAllowed;
        }


        /// <summary>
        /// Tells the infrastructure what selected objects will work with this type of command
        /// if none of the selections are currently valid for the command then context will not 
        /// launch the command
        /// </summary>
        internal static List<FreewayCommandFramework.SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            // we want to enter this command choose a body in 2-d Sheet mode
            // and after this command is chosen we expect the user to choose 
            // one or more objects with which to do enclosure operations

            return new List<FreewayCommandFramework.SelectionStateInfo>
            {{
                   new FreewayCommandFramework.SelectionStateInfo(FreewayCommandFramework.SelectionCommandState.SelectionCmdStateFilter.Body,
                        FreewayCommandFramework.SelectionCommandState.SelectionCmdStateBodyTypeFilter.Solids, true) }};
        }

        /// <summary>
        /// Returns a fixed literal naming the plug-in that owns the context page. ContextPageName
        /// below takes the page title from the resources instead.
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        public string ContextPageName
        {
            get { return Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_CONTEXTPAGE_NAME; }
        }

        /// <summary>
        /// Handles every command-state event by trying each event-args type in turn: selection,
        /// option, toggle, generic option, then distance. The first cast that succeeds decides the
        /// branch, and args of any other type are ignored. Selection and toggle events and shape or
        /// direction changes end by calling StartModifier so the offset handle follows the new
        /// input. Split and offset events only update the request.
        /// </summary>
        public override void CommandStateEventSink(object sender, FreewayCommandFramework.CommandStateEventArgs cmdEventArgs)
        {
            FreewayCommandFramework.SelectionCommandStateEventArgs sceArg =
                    cmdEventArgs as FreewayCommandFramework.SelectionCommandStateEventArgs;
            if (sceArg != null)
            {
                switch (sceArg.mSelectionStateContext)
                {
                   
                    case FreewayCommandFramework.SelectionCommandStateEventArgs.SelectionStateContext.Query:
                        //a command state is ask to process a filtered selection (filtered based on the criteria defined in CreatecommandState) 
                        //capability of the EnclousreCmd are not defined by sceArg.SelectionStateFilter such as body type
                        //here we filter the unSupported CommandState
                        AdFramework.Events.SelectionEventQueryContext queryArgs =
                            sceArg.mSelectionEventContext as AdFramework.Events.SelectionEventQueryContext;
                        // IsSelectionToolPermitted alone decides here. The tool state's filter
                        // lets through bodies of any type, but only solid bodies and work planes
                        // are accepted.
                        queryArgs.IsPermitted =
                            IsSelectionToolPermitted(sceArg.mLastSelection.PathedObject);
                        break;

                    case FreewayCommandFramework.SelectionCommandStateEventArgs.SelectionStateContext.Activated:
                        // Activated delivers the whole current selection, for example tools picked
                        // before the command started. Each tool is added to the request and
                        // dimmed, and then the modifier is rebuilt once for the full set.
                        foreach (AdUtils.PathedObject pObj in sceArg.mSelectionSet)
                        {
                            Request.AddTool(pObj);
                            // Change the opacity of the tool. The connoted assumption here is that if the
                            // tool is created using the wizard, then its in the selection set. 
                            UpdateToolOpacity(pObj, true);
                        }
                        StartModifier();
                        break;

                    case FreewayCommandFramework.SelectionCommandStateEventArgs.SelectionStateContext.Selected:
                        // A single new pick is appended to the request's tools. StartModifier then
                        // recomputes the handle's reference point and direction from the enlarged
                        // set.
                        Request.AddTool(sceArg.mLastSelection.PathedObject);
                        // Change the opacity of the tool.
                        UpdateToolOpacity(sceArg.mLastSelection.PathedObject, true);
                        StartModifier();
                        break;

                    case FreewayCommandFramework.SelectionCommandStateEventArgs.SelectionStateContext.UnSelected:
                        // Revert to the original opacity of the tool
                        Request.RemoveTool(sceArg.mLastSelection.PathedObject);
                        // For work planes and non-solid bodies UpdateToolOpacity returns at once,
                        // so only solids that were dimmed get their opacity attribute removed.
                        UpdateToolOpacity(sceArg.mLastSelection.PathedObject, false);
                        // Rebuilding after a removal deactivates an active offset state if
                        // GetModifierData now fails for the remaining tools.
                        StartModifier();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                FreewayCommandFramework.OptionCommandStateEventArgs optArg = cmdEventArgs as FreewayCommandFramework.OptionCommandStateEventArgs;
                if (optArg != null)
                {
                    // UniqueIdentifier tells which of the three option states sent the change, and
                    // its SelectedOption replaces the matching cached string before that choice is
                    // applied to the request.
                    FreewayCommandFramework.OptionsCommandState sender1 = sender as FreewayCommandFramework.OptionsCommandState;
                    switch (optArg.mContextArg)
                    {
                        case FreewayCommandFramework.OptionCommandStateEventArgs.ContextArgs.OptionChanged:
                            if (sender1.UniqueIdentifier == IDS_OPTION_CMDSTATE)
                            {
                                mActiveOption = sender1.SelectedOption;
                                // Switching between external and internal enables or deactivates
                                // the dependent shape, offset, direction and flip states.
                                ProcessOptionChange();
                            }
                            else if (sender1.UniqueIdentifier == IDS_SHAPE_CMDSTATE)
                            {
                                mActiveShape = sender1.SelectedOption;
                                ProcessShapeChange();
                            }
                            else if (sender1.UniqueIdentifier == IDS_DIRECTION_CMDSTATE)
                            {
                                mActiveDirection = sender1.SelectedOption;
                                // A direction change reuses ProcessShapeChange because that method
                                // writes both the shape type and the axis into the request and
                                // then rebuilds the modifier.
                                ProcessShapeChange();
                            }
                            break;
                    }
                }
                else
                {
                    FreewayCommandFramework.ToggleOptionCommandStateEventArgs toggleArgs = cmdEventArgs as FreewayCommandFramework.ToggleOptionCommandStateEventArgs;
                    if (toggleArgs != null)
                    {
                        // The toggle maps straight onto FlipShapeDirection: a Checked context sets
                        // it true and any other context sets it false, and then the modifier is
                        // rebuilt.
                        if (toggleArgs.mContextArg == FreewayCommandFramework.ToggleOptionCommandStateEventArgs.ContextArgs.Checked)
                        {
                            Request.FlipShapeDirection = true;
                        }
                        else
                        {
                            Request.FlipShapeDirection = false;
                        }
                        StartModifier();
                    }
                    else
                    {
                        FreewayCommandFramework.GenericOptionCommandStateEventArgs genArgs = cmdEventArgs as
                                FreewayCommandFramework.GenericOptionCommandStateEventArgs;
                        if (genArgs != null)
                        {
                            if (genArgs.mContextArg == FreewayCommandFramework.GenericOptionCommandStateEventArgs.ContextArgs.OptionChanged)
                            {
                                // Only the IDS_SPLIT_RESULT key makes the result split. Contexts
                                // other than OptionChanged leave SplitResult unchanged.
                                bool bSplitBodyResult = (genArgs.mActiveOption == IDS_SPLIT_RESULT) ? true : false;
                                Request.SplitResult = bSplitBodyResult;
                            }
                        }
                        else
                        {
                            FreewayCommandFramework.DistanceCommandStateEventArgs distArgs = cmdEventArgs as
                                    FreewayCommandFramework.DistanceCommandStateEventArgs;
                            if (distArgs != null)
                            {
                                switch (distArgs.mModificationState)
                                {
                                    // Both committed values and values still being dragged are
                                    // copied to OuterOffset, so the request tracks the dimension
                                    // during the drag as well as after it is committed. Other
                                    // modification states leave the offset unchanged.
                                    case FreewayCommandFramework.DistanceCommandStateEventArgs.DistanceModificationState.Completed:
                                    case FreewayCommandFramework.DistanceCommandStateEventArgs.DistanceModificationState.Modifiying:
                                        Request.OuterOffset = distArgs.mValue;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a queried pick can become a tool. A null path is refused, a FreewayBody
        /// is accepted only when its BodyType is solid, a FreewayWorkPlane is always accepted, and
        /// any other object is refused.
        /// </summary>
        protected bool IsSelectionToolPermitted(AdUtils.PathedObject pObj)
        {
            if (pObj == null)
            {
                return false;
            }
            Objects.FreewayBody body = pObj.Object as Objects.FreewayBody;
            if (body != null)
            {
                //If the body type is not solid, don't allow it.
                if (body.BodyType != Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayBodyType.eBodyTypeSolid)
                    return false;

                return true;
            }

            // handle work-plane
            Objects.FreewayWorkPlane workPlane = pObj.Object as Objects.FreewayWorkPlane;
            if (workPlane != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies mActiveOption. External turns on outer computation, reactivates the shape state
        /// and replays the shape choice. Internal turns off outer computation and deactivates the
        /// shape, offset, direction and flip states. The states are fetched by identifier and used
        /// without null checks, so CreateCommandStates must already have registered them.
        /// </summary>
        protected void ProcessOptionChange()
        {
            FreewayCommandFramework.OptionsCommandState shapeOptionState =
                    GetCommandState(IDS_SHAPE_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;

            if (mActiveOption == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_EXTERNAL)
            {
                Request.ComputeOuter = true;
                shapeOptionState.ActivateThis();
                // Replaying the shape choice brings back the direction and flip states that the
                // internal branch deactivated. For example, a hemisphere reactivates both of them
                // and a box leaves both off.
                ProcessShapeChange();
            }
            else
            {
                Request.ComputeOuter = false;
                FreewayCommandFramework.LinearDistanceValueState distOptionState =
                    GetCommandState(IDS_OFFSET_CMDSTATE) as FreewayCommandFramework.LinearDistanceValueState;
                FreewayCommandFramework.OptionsCommandState shapeDirectionOptionState =
                    GetCommandState(IDS_DIRECTION_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;
                FreewayCommandFramework.GlyphableToggleOptionCommandState flipOptionState =
                    GetCommandState(IDS_FLIP_DIR_CMDSTATE) as FreewayCommandFramework.GlyphableToggleOptionCommandState;
                shapeOptionState.DeactivateCommandState(true);
                distOptionState.DeactivateCommandState(true);
                shapeDirectionOptionState.DeactivateCommandState(true);
                flipOptionState.DeactivateCommandState(true);
            }

        }

        /// <summary>
        /// Maps mActiveShape to an enclosure type and activates only the controls that shape uses:
        /// a box uses neither direction nor flip, a cylinder uses a direction, and a hemisphere
        /// uses both. A shape string matching none of the three leaves the request's type and those
        /// states as they were. It then sets the axis, copies the flip toggle into the request and
        /// rebuilds the modifier.
        /// </summary>
        protected void ProcessShapeChange()
        {
            FreewayCommandFramework.OptionsCommandState shapeDirectionOptionState =
                   GetCommandState(IDS_DIRECTION_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;
            FreewayCommandFramework.GlyphableToggleOptionCommandState flipOptionState =
                    GetCommandState(IDS_FLIP_DIR_CMDSTATE) as FreewayCommandFramework.GlyphableToggleOptionCommandState;
            if (mActiveShape == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_BOX)
            {
                Request.SetEnclosureType(Components.FIRequests.EnclosureType.eBox);
                shapeDirectionOptionState.DeactivateCommandState(true);
                flipOptionState.DeactivateCommandState(true);
            }
            else if (mActiveShape == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_CYLINDER)
            {
                Request.SetEnclosureType(Components.FIRequests.EnclosureType.eCylinder);
                shapeDirectionOptionState.ActivateThis();
                flipOptionState.DeactivateCommandState(true);

            }
            else if (mActiveShape == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_HEMISPHERE)
            {
                Request.SetEnclosureType(Components.FIRequests.EnclosureType.eHemisphere);
                shapeDirectionOptionState.ActivateThis();
                flipOptionState.ActivateThis();
            }
            // A direction string that is neither X nor Y falls through to Z, which is also the
            // initial value of mActiveDirection.
            if (mActiveDirection == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_X)
            {
                Request.SetShapeDirection(Components.FIRequests.EnclosureDirType.FE_ENCLOSURE_DIR_TYPE_XAXIS);
            }
            else if (mActiveDirection == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_Y)
            {
                Request.SetShapeDirection(Components.FIRequests.EnclosureDirType.FE_ENCLOSURE_DIR_TYPE_YAXIS);
            }
            else
            {
                Request.SetShapeDirection(Components.FIRequests.EnclosureDirType.FE_ENCLOSURE_DIR_TYPE_ZAXIS);
            }
            // The flip value is copied even when the flip state was just deactivated, so box and
            // cylinder requests carry whatever the toggle currently shows.
            Request.FlipShapeDirection = flipOptionState.IsChecked;
            StartModifier();

        }

        #region CommandHandling

        /// <summary>
        /// Creates the request on first access from the document, its active component and a true
        /// flag, so the document must be a FreewayDocument with an active component by then. Later
        /// reads return the same instance, so settings accumulate on it across events.
        /// </summary>
        Components.FIRequests.FIEnclosureRequest Request
        {
            get
            {
                if (mRequest == null)
                {
                    mRequest = new Components.FIRequests.FIEnclosureRequest(
                        Document as Objects.FreewayDocument,
                        (Document as Objects.FreewayDocument).ActiveComponent as Objects.FreewayComponent,
                        true);
                }
                return mRequest;
            }
        }

        /// <summary>
        /// Builds and registers the command states in this order: tool selection, external/internal
        /// option, shape, offset, direction, flip and split result. Later code finds them by the
        /// identifiers set here. Their initial selections come from the cached strings, and
        /// direction and flip start hidden until ProcessShapeChange activates them.
        /// </summary>
        protected override void CreateCommandStates()
        {
            // Boolean tool selection/preselection
            FreewayCommandFramework.SelectionCommandStateRbC toolSelCmdState =
                    new FreewayCommandFramework.SelectionCommandStateRbC(Application, this, IDS_TOOL_SEL_CMDSTATE,true);
            toolSelCmdState.UniqueIdentifier = IDS_TOOL_SEL_CMDSTATE;
            toolSelCmdState.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_GROUP_NAME;
            toolSelCmdState.ControlText =  Properties.BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_LABEL;
            // The state's filter admits bodies of any type plus work planes. The Query branch of
            // CommandStateEventSink then narrows bodies down to solids.
            toolSelCmdState.SetSelectionCmdStateFilter(FreewayCommandFramework.SelectionCommandState.SelectionCmdStateFilter.Body | FreewayCommandFramework.SelectionCommandState.SelectionCmdStateFilter.WorkPlane);
            toolSelCmdState.SetSelectionCmdStateBodyTypeFilter(FreewayCommandFramework.SelectionCommandState.
                                SelectionCmdStateBodyTypeFilter.Any);

            // Several tools can be chosen, and ValidForAutoSelect is off so that the framework
            // does not fill this state on its own.
            toolSelCmdState.MultiSelection = true;
            toolSelCmdState.ValidForAutoSelect = false;
            toolSelCmdState.Prompt = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SELECT_TOOLS_PROMPT;
            // want to be active as soon as the command is run
            toolSelCmdState.DefaultActive = true;
            AddCommandState(toolSelCmdState);

            // Options
            FreewayCommandFramework.GlyphableOptionCommandState optionState =
                new FreewayCommandFramework.GlyphableOptionCommandState(Application, this);
            optionState.UniqueIdentifier = IDS_OPTION_CMDSTATE;
            optionState.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_GROUP;
            optionState.GlyphPositionEnum = Glyph.GlyphPositionEnum.South;
            optionState.GlyphPositionType = OverlayGlyph.GlyphPositionTypeEnum.FCenter;
            optionState.IsGlyphNeeded = true;
            // The option strings added here are the same values compared against mActiveOption, so
            // a resource string serves both as menu text and as the key that selects the branch.
            optionState.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_EXTERNAL,
                Glyph.GlyphPositionEnum.South));
            optionState.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_INTERNAL,
                Glyph.GlyphPositionEnum.South));
            optionState.SetUIType(FreewayCommandFramework.UIRepEnum.RIBBONCOMBOBOX);
            optionState.SelectedOption = mActiveOption;
            optionState.SelectionDependent = false;
            AddCommandState(optionState);

            // Bounding Shape options
            FreewayCommandFramework.OptionsCommandState shapeOptions = new FreewayCommandFramework.OptionsCommandState(Application, this);
            shapeOptions.UniqueIdentifier = IDS_SHAPE_CMDSTATE;
            shapeOptions.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE;
            shapeOptions.AddCommandStateOption(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_BOX);
            shapeOptions.AddCommandStateOption(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_CYLINDER);
            shapeOptions.AddCommandStateOption(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_HEMISPHERE);
            shapeOptions.SelectedOption = mActiveShape;
            shapeOptions.SetUIType(FreewayCommandFramework.UIRepEnum.RIBBONCOMBOBOX);
            shapeOptions.SelectedOption = mActiveShape;
            shapeOptions.SelectionDependent = false;
            AddCommandState(shapeOptions);

            // Offset option
            FreewayCommandFramework.LinearDistanceValueState offsetState = 
                new FreewayCommandFramework.LinearDistanceValueState(Application, this);
            offsetState.UniqueIdentifier = IDS_OFFSET_CMDSTATE;
            offsetState.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_OFFSET;
            // Only positive offsets are accepted. The value is kept when the state is deactivated,
            // although OnPostCommandStatesActivation resets it to zero when the states come up.
            offsetState.PositiveValuesOnly = true;
            offsetState.SelectionDependent = false;
            offsetState.ResetValueOnDeactivation = false;
            AddCommandState(offsetState);

            // Shape Direction options
            FreewayCommandFramework.GlyphableOptionCommandState dirOptions = new FreewayCommandFramework.GlyphableOptionCommandState(Application, this);
            dirOptions.UniqueIdentifier = IDS_DIRECTION_CMDSTATE;
            dirOptions.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIRECTION;
            dirOptions.GlyphPositionEnum = Glyph.GlyphPositionEnum.South;
            dirOptions.GlyphPositionType = OverlayGlyph.GlyphPositionTypeEnum.FLeft;
            dirOptions.IsGlyphNeeded = true;
            dirOptions.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_X,
                  Glyph.GlyphPositionEnum.South));
            dirOptions.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_Y,
                  Glyph.GlyphPositionEnum.South));
            dirOptions.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SHAPE_DIR_Z,
                Glyph.GlyphPositionEnum.South));
            dirOptions.SetUIType(FreewayCommandFramework.UIRepEnum.RIBBONCOMBOBOX);
            dirOptions.SelectedOption = mActiveDirection;
            dirOptions.SelectionDependent = false;
            // Direction stays off the ribbon and hidden at start. It is shown only when
            // ProcessShapeChange activates it for cylinders and hemispheres.
            dirOptions.ShowRibbon = false;
            dirOptions.HideAtStart = true;
            AddCommandState(dirOptions);

            // Flip direction option
            FreewayCommandFramework.GlyphableToggleOptionCommandState flipDirection =
                new FreewayCommandFramework.GlyphableToggleOptionCommandState(Application, this, FreewayResource.flip_16);
            flipDirection.UniqueIdentifier = IDS_FLIP_DIR_CMDSTATE;
            flipDirection.GlyphPositionEnum = Glyph.GlyphPositionEnum.South;
            flipDirection.GlyphPositionType = OverlayGlyph.GlyphPositionTypeEnum.FLeft;
            flipDirection.ControlText = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_FLIP_DIRECTION;
            flipDirection.ControlIcon = FreewayResource.flip_32;
            flipDirection.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_FLIP_DIRECTION;
            flipDirection.ShowRibbon = false;
            flipDirection.SelectionDependent = false;
            flipDirection.HideAtStart = true;
            // Starts unchecked, so the first ProcessShapeChange copies false into
            // FlipShapeDirection.
            flipDirection.Checked = false;
            flipDirection.GlyphToolTipIdentifier = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_FLIP_DIRECTION_TIP;
            AddCommandState(flipDirection);

            // Generic Split / NonSplit Result Option state
            FreewayCommandFramework.GenericOptionCommandState<
                FreewayCommandFramework.RibbonOnOffToggleBehavior,
                FreewayCommandFramework.OptionNoGlyphBehavior,
                FreewayCommandFramework.OptionNoModifierBehavior> splitBodyOption =
                new FreewayCommandFramework.GenericOptionCommandState<FreewayCommandFramework.RibbonOnOffToggleBehavior,
                FreewayCommandFramework.OptionNoGlyphBehavior,
                FreewayCommandFramework.OptionNoModifierBehavior>(Application, this);
            splitBodyOption.UniqueIdentifier = IDS_SPLITRESULT_CMDSTATE;
            splitBodyOption.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SPLITRESULT;
            splitBodyOption.SelectionDependent = false;
            // The first argument is the option key. OnPostCommandStatesActivation selects
            // IDS_NOSPLIT_RESULT by that key, and the event sink compares the active key against
            // IDS_SPLIT_RESULT.
            splitBodyOption.AddOption(IDS_SPLIT_RESULT,
                                        System.Drawing.Icon.FromHandle(FreewayResource.Split_Body.GetHicon()),
                                        Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SPLITRESULT, null);
            splitBodyOption.AddOption(IDS_NOSPLIT_RESULT,
                                        System.Drawing.Icon.FromHandle(FreewayResource.Split_Body.GetHicon()),
                                        Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_SPLITRESULT, null);
            AddCommandState(splitBodyOption);           

            // Glyph placement            
            dirOptions.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV,
                                                mGlyphInitOffsetU, mGlyphInitOffsetV);
            // The post-increment of the inherited column index places the direction and flip
            // glyphs in consecutive columns of the same row, with the same initial offsets.
            flipDirection.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV,
                                                mGlyphInitOffsetU, mGlyphInitOffsetV);
        }

        /// <summary>
        /// Runs once the states are active. It sets the offset to zero, refreshes the cached
        /// option, shape and direction strings from the states, forces the no-split choice, and
        /// applies the option so the dependent states are shown or hidden before the base
        /// activation finishes. Each state is null-checked, so a missing state leaves the previous
        /// cached value in place.
        /// </summary>
        protected override void OnPostCommandStatesActivation()
        {
            // Set offset command state to default value of zero
            FreewayCommandFramework.LinearDistanceValueState distOptionState =
                GetCommandState(IDS_OFFSET_CMDSTATE) as FreewayCommandFramework.LinearDistanceValueState;
            if (distOptionState != null)
            {
                distOptionState.Value = 0.0;
            }

            FreewayCommandFramework.OptionsCommandState optionState =
                GetCommandState(IDS_OPTION_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;
            if (optionState != null)
            {
                mActiveOption = optionState.SelectedOption;
            }

            FreewayCommandFramework.GenericOptionCommandState < FreewayCommandFramework.RibbonOnOffToggleBehavior,
            FreewayCommandFramework.OptionNoGlyphBehavior,
            FreewayCommandFramework.OptionNoModifierBehavior > splitOption =
            GetCommandState(IDS_SPLITRESULT_CMDSTATE) as FreewayCommandFramework.GenericOptionCommandState<
                FreewayCommandFramework.RibbonOnOffToggleBehavior,
                FreewayCommandFramework.OptionNoGlyphBehavior,
                FreewayCommandFramework.OptionNoModifierBehavior>;
            if (splitOption != null)
            {
                splitOption.ActiveOption = IDS_NOSPLIT_RESULT;
            }

            FreewayCommandFramework.OptionsCommandState shapeState =
                GetCommandState(IDS_SHAPE_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;
            if (shapeState != null)
            {
                mActiveShape = shapeState.SelectedOption;
            }

            FreewayCommandFramework.OptionsCommandState dirState =
                GetCommandState(IDS_DIRECTION_CMDSTATE) as FreewayCommandFramework.OptionsCommandState;
            if (dirState != null)
            {
                mActiveDirection = dirState.SelectedOption;
            }
            // Must come after the refreshes above, because ProcessOptionChange and the
            // ProcessShapeChange it calls read the cached strings.
            ProcessOptionChange();
            base.OnPostCommandStatesActivation();
        }

        /// <summary>
        /// Validation is left to the request. The status that IsValidInput fills is discarded, and
        /// only its boolean result is returned.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            Objects.FreewayStatus status = new Objects.FreewayStatus();
            return (Request.IsValidInput(preview, ref status));
        }

        /// <summary>
        /// Rebuilds the offset drag handle, and only for external enclosures. If the request yields
        /// a reference point and forward direction, the offset state receives a DataForModifier
        /// that starts at the current OuterOffset, with dimensions and value/aligned inferencing
        /// enabled. Otherwise an active offset state is switched off. For internal enclosures
        /// nothing happens, which matches ProcessOptionChange having deactivated the offset state.
        /// </summary>
        void StartModifier()
        {
            if (mActiveOption == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_EXTERNAL)
            {
                AdMath.Point3d referencePoint = new AdMath.Point3d();
                AdMath.Vector3d forwardDirection = new AdMath.Vector3d();
                FreewayCommandFramework.LinearDistanceValueState distOptionState =
                    GetCommandState(IDS_OFFSET_CMDSTATE) as FreewayCommandFramework.LinearDistanceValueState;
                if (Request.GetModifierData(ref referencePoint, ref forwardDirection))
                {
                    if (distOptionState != null)
                    {
                        FreewayCommandFramework.Modifiers.DataForModifier modifier = new FreewayCommandFramework.Modifiers.DataForModifier(referencePoint, forwardDirection);
                        modifier.mEnableDimensions = true; // allow the distance dimension preview and modifications to be possible
                        modifier.mDistance = Request.OuterOffset; // set an initial default offset
                        modifier.mEnableInferencing = true; //enable inferencing for modifying
                        // Limits the linear grab handle to value and aligned inferences; the two
                        // flags are combined with a bitwise OR.
                        modifier.mModifierComponentInferenceType[Components.FreewayInterfaces.Names.ModifierIdentification.LinearGrabHandleId] =
                                                                                                 AdInferencing.InferenceType.VALUE | AdInferencing.InferenceType.ALIGNED;

                        distOptionState.SetDataForModifier(modifier);
                    }
                }
                else
                {
                    // Without modifier data there is nothing for the handle to drag from, so an
                    // offset state that is still active is deactivated.
                    if (distOptionState.Active)
                    {
                        distOptionState.DeactivateCommandState(true);
                    }
                }
            }
        }

        /// <summary>
        /// initiate the create request or preview request
        /// if the preview flag is set we don't necessarily 
        /// do a complete request we just do what is necessary
        /// for preview
        /// </summary>
        /// <param name="preview">indicates we are doing a request to just create preview data</param>
        protected override void ExecuteRequest(bool preview, ref Objects.FreewayStatus status)
        {
            // Inputs are validated as a full request (false) whatever preview is, and preview
            // calls then stop here. Preview graphics come from CreateGraphicalRepresentation.
            if (!Request.IsValidInput(false, ref status))
            {
                return;
            }
            if (preview)
            {
                return; // Preview is not currently supported for enclose command.
            }

            Objects.FreewayDocument doc = Document as Objects.FreewayDocument;
            // The new component goes under the active occurrence of the 3D sheet, and path starts
            // at that occurrence so it can later be extended down to the created instance.
            AdUtils.PathedObject compPath = doc.Sheet3D.Freeway3DCreationContext.ActiveOccurrencePath;

            Objects.FreewayOccurrencePath path = new Objects.FreewayOccurrencePath(compPath);

            Components.ComponentRequests.NewComponentRequest newCompRequest = new Components.ComponentRequests.NewComponentRequest(doc, compPath);
            //// create
            doc.ProcessChangeRequest(newCompRequest, ref status);
            // Each change request reports through the shared status. The method returns at the
            // first error, so the later steps are skipped.
            if (status.IsError())
            {
                return;
            }

            // now get the object
            Objects.FreewayComponent targetComponent = newCompRequest.CreatedComponentInstance.Child as Objects.FreewayComponent;

            // Pushing the created instance makes path point at the new component. That path then
            // becomes the enclosure request's target and the object the material transaction
            // applies to.
            path.Push(newCompRequest.CreatedComponentInstance);

            // An empty body is made in the new component to receive the enclosure. Its tag is read
            // after processing and handed to the enclosure request.
            Components.FIRequests.FIEmptyBodyRequest emptyBodyRequest = new Components.FIRequests.FIEmptyBodyRequest(doc, targetComponent, false);
            emptyBodyRequest.SetCreateFromEmpty(true);
            emptyBodyRequest.CreateSurface(false);
            doc.ProcessChangeRequest(emptyBodyRequest, ref status);

            if (status.IsError())
            {
                return;
            }

            Components.FITag.TagIdType emptyBody = emptyBodyRequest.GetEmptyBody();

            // Preview is always false at this point, because preview calls returned earlier.
            Request.Preview = preview;
            Request.SetTargetComponentPath(path);
            Request.SetEmptyBody(emptyBody);
            // The request is processed only after tools, options, offset, target path and empty
            // body are all set. The same cached request object is reused if the command executes
            // again.
            doc.ProcessChangeRequest(Request, ref status);
            if (status.IsError())
            {
                return;
            }
            // Only external enclosures get a material. The new instance is switched to override
            // resolution, and the Glass-010 material from the document, created from the system
            // asset library when absent, is applied through a transaction whose Redo performs the
            // change.
            if (Request.ComputeOuter)
            {
                List<AdUtils.PathedObject> pathObjs = new List<AdUtils.PathedObject>();
                pathObjs.Add(path);
                List<AdMaterial.ProteinMaterial> materials = new List<AdMaterial.ProteinMaterial>();
                // materials holds the new instance's existing material, one entry matching the
                // single path in pathObjs.
                materials.Add(newCompRequest.CreatedComponentInstance.ProteinMaterial);
                AdMaterial.ProteinMaterial proteinMaterial = doc.ProteinMaterials.FindByAssetDefinitionName("Glass-010");

                // if the material does not exist, create it.
                if (proteinMaterial == null)
                {
                    string assetLibraryIdentifier = AdProteinMatUtility.MaterialLibraryUtil.GetSystemAssetLibraryIdentifier();
                    proteinMaterial = new AdMaterial.ProteinMaterial(doc.ProteinMaterials, "Glass-010", assetLibraryIdentifier);
                    // UseSimilar is given the newly built material and its result replaces it, so
                    // the collection may return an equivalent material it already holds.
                    proteinMaterial = doc.ProteinMaterials.UseSimilar(proteinMaterial);
                }
                // Every new instance gets override resolution, whether the material was created
                // now or already existed.
                newCompRequest.CreatedComponentInstance.ProteinMaterialResolution = Autodesk.Catalyst.Components.Interfaces.Core.ProteinMaterialResolution.Override;
                
                // defaults the missing materials to Glass-010
                FreewayApplyProteinMaterialTransaction applyTransaction =
                    new FreewayApplyProteinMaterialTransaction(doc, pathObjs, materials, proteinMaterial);
                // Redo is called directly, so the material is applied as soon as the enclosure has
                // been created.
                applyTransaction.Redo();
            }
            // Redraws the document so the new component and its material are shown.
            doc.Draw();
        }

        /// <summary>
        /// Leaves Esc handling entirely to the base interactor.
        /// </summary>
        protected override void OnEscKeyDown()
        {
            base.OnEscKeyDown();
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// handler base class override to attach to events
        /// </summary>
        public override void OnBegin()
        {
            // Base setup runs first. The four handlers attached after it are removed with matching
            // delegates in OnEnd, so any handler added here needs a matching removal there.
            base.OnBegin();
            Application.EventManager.SelectionEvents.OnSelectionEventQuerySelectionAdorner += new AdFramework.Events.SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQuerySelectionAdorner);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnAddSelectOtherMenuItems +=
                new SelectOther.Controls.SelectOtherUserMenuEventHandler(
                    SelOtherGlyph_OnAddSelectOtherMenuItems);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnQuerySelectOtherSelectionPermitted +=
                new SelectOther.Controls.SelectOtherSelectionPermittedEventHandler(SelOtherGlyph_OnQuerySelectOtherSelectionPermitted);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnQuerySelectOtherShowGlyphForUserItems +=
                new SelectOther.Controls.SelectOtherShowGlyphForUserItemsEventHandler(
                   SelOtherGlyph_OnQuerySelectOtherShowGlyphForUserItems);
        }

        /// <summary>
        /// Restores tool opacity before the base ending and before the handlers are removed. The
        /// list is copied to an array first because UpdateToolOpacity removes entries from
        /// mOpacityChangedBodies during the loop, and modifying a List while enumerating it throws.
        /// </summary>
        public override void OnEnd(AdFramework.Objects.Interactor.ReasonsForEnding reason)
        {

            //Revert to the original opacity when the command ends.
            AdUtils.PathedObject[] pathedObjectArray = mOpacityChangedBodies.ToArray();
            foreach (AdUtils.PathedObject pathedObject in pathedObjectArray)
            {
                UpdateToolOpacity(pathedObject, false);
            }
            base.OnEnd(reason);
            // Delegate removal matches on target and method, so the new delegate instances created
            // here detach the ones added in OnBegin.
            Application.EventManager.SelectionEvents.OnSelectionEventQuerySelectionAdorner -= new AdFramework.Events.SelectionEventQueryAdornerHandler(SelectionEvents_OnSelectionEventQuerySelectionAdorner);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnAddSelectOtherMenuItems -=
                new SelectOther.Controls.SelectOtherUserMenuEventHandler(
                    SelOtherGlyph_OnAddSelectOtherMenuItems);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnQuerySelectOtherSelectionPermitted -=
                new SelectOther.Controls.SelectOtherSelectionPermittedEventHandler(SelOtherGlyph_OnQuerySelectOtherSelectionPermitted);
            SelectOtherPlugIn.SelectOtherMgr.SelOtherGlyph.OnQuerySelectOtherShowGlyphForUserItems -=
                new SelectOther.Controls.SelectOtherShowGlyphForUserItemsEventHandler(
                   SelOtherGlyph_OnQuerySelectOtherShowGlyphForUserItems);
        }

        /// <summary>
        /// Replaces the default selection adorner with a silhouette-style MaterialsHighlightAdorner
        /// in its highlight group, tied to the unique instance id of the active sheet's scene.
        /// </summary>
        void SelectionEvents_OnSelectionEventQuerySelectionAdorner(AdFramework.Events.SelectionEventQueryAdornerContext context)
        {

            uint sceneInstanceId = ((AdModel.Objects.ModelDocument)(Document as Objects.FreewayDocument)).ActiveModelSheet.Scene.UniqueInstantiableObjectId;

            context.Adorner = new MaterialsHighlightAdorner(context.AdornedObject, AdAdorners.Adorners.HighlightAdornerStyles.eSilhouette,
                MaterialsHighlightAdorner._kHighlightGroupId, sceneInstanceId);
        }
        #region SelectOtherEvents

        private void SelOtherGlyph_OnQuerySelectOtherShowGlyphForUserItems(ref bool bShow)
        {
            // The select-other glyph is shown for user items every time, so the enclosure flyout
            // built below is offered.
            bShow = true;
        }

        private void SelOtherGlyph_OnQuerySelectOtherSelectionPermitted(AdModel.Objects.ModelSelection seed, ref bool bSelectionPermitted)
        {
            // Every select-other pick is permitted here, and the menu builder below decides which
            // objects are listed.
            bSelectionPermitted = true;
        }

        /// <summary>
        /// Builds the enclosure flyout for select-other. The scene under the cursor is picked along
        /// a ray from GetPickRay, which is given 6.0 as its third argument. Each body or work plane
        /// hit becomes a menu entry keyed by its display name, prefixed with the containing
        /// component's name when there is one, and the entry is mapped to its model path.
        /// </summary>
        private void SelOtherGlyph_OnAddSelectOtherMenuItems(AdModel.Objects.ModelSelection seed, List<SelectOther.Controls.UserFlyoutStruct> menuitems)
        {
            SelectOther.Controls.UserFlyoutStruct usrflout = new SelectOther.Controls.UserFlyoutStruct();
            //OK.. this is a bit confusing since there are two select other modes..
            usrflout.SelMode = SelectOtherEnclosureMode.Instance;
            usrflout.mUniqueIdentifier = "EnclosureToolSelection";
            usrflout.mLabel = Properties.BodyModificationCommandsRes.IDS_BOOLEAN_TOOLS_LABEL;
            usrflout.mLabelIcon = FreewayResource.Body;

            usrflout.mStripMenuItems = new Dictionary<string, System.Drawing.Bitmap>();
            usrflout.mStripMenuPathedObjects = new Dictionary<string, AdUtils.PathedObject>();

            AdModel.Objects.ModelDocument mDoc = Document as AdModel.Objects.ModelDocument;
            AdDisplay.Scene.View view = mDoc.ActiveModelSheet.Scene.View;
            AdMath.Ray3d pickRay = view.GetPickRay(SelectOtherPlugIn.SelectOtherMgr.CurPos.X, SelectOtherPlugIn.SelectOtherMgr.CurPos.Y, 6.0);

            AdDisplay.Common.PickList selList = (Document as AdModel.Objects.ModelDocument).ActiveModelSheet.Scene.Pick(pickRay);
            foreach (AdDisplay.Common.PickItem pi in selList)
            {
                AdUtils.PathedObject ro = new AdUtils.PathedObject(pi.PathedObjectFull);
                // The full pick path is trimmed to a component instance. If the result is not a
                // FreewayComponentInstance, rootComp is null and the label uses the object's name
                // alone.
                ro.PopToLast(typeof(Objects.FreewayComponentInstance), true);
                Objects.FreewayComponentInstance rootComp = ro.Object as Objects.FreewayComponentInstance;

                // A fresh copy is needed because PopToLast trimmed the previous PathedObject in
                // place.
                ro = new AdUtils.PathedObject(pi.PathedObjectFull);
                ro.PopToFirst(typeof(Objects.FreewayBody), true);
                //handle the body
                if (ro.Length != 0 && ro.Object is Objects.FreewayBody)
                {
                    // Temporary preview bodies are left out of the menu, so only real model bodies
                    // can be offered as tools.
                    if (ro.Object is Objects.FreewayPreviewBody)
                    {
                        continue;
                    }

                    Objects.FreewayBody b = ro.Object as Objects.FreewayBody;
                    string acceptMenuName;
                    if (rootComp != null)
                    {
                        // For example, a body named Body1 under an instance named Part1 gives the
                        // label "Part1 : Body1".
                        acceptMenuName = rootComp.FreewayDisplayName + " : " + b.FreewayDisplayName;
                    }
                    else
                    {
                        acceptMenuName = b.FreewayDisplayName;
                    }

                    // Labels are the dictionary keys, so when two hits share a label only the
                    // first path is kept. After a body hit, continue skips the work-plane test.
                    if (!usrflout.mStripMenuItems.ContainsKey(acceptMenuName))
                    {
                        usrflout.mStripMenuItems.Add(acceptMenuName, FreewayResource.IconWorkPoint16);
                        AdModel.PlugInImplementation.PathedObjectUtility t = new AdModel.PlugInImplementation.PathedObjectUtility(Application);
                        // The path is converted with EnsurePathForModel before it is stored, so
                        // the select-other mode receives a model path for the entry.
                        ro = t.EnsurePathForModel(ro);
                        usrflout.mStripMenuPathedObjects.Add(acceptMenuName, ro);
                    }
                    continue;
                }

                //handle work-plane
                ro = new AdUtils.PathedObject(pi.PathedObjectFull);
                // A third copy of the full path is trimmed to the first work plane. Work-plane
                // entries follow the same labelling and duplicate rules, with the work-plane icon.
                ro.PopToFirst(typeof(Objects.FreewayWorkPlane), true);

                if (ro.Length != 0 && ro.Object is Objects.FreewayWorkPlane)
                {
                    Objects.FreewayWorkPlane w = ro.Object as Objects.FreewayWorkPlane;

                    string acceptMenuName;
                    if (rootComp != null)
                    {
                        acceptMenuName = rootComp.FreewayDisplayName + " : " + w.FreewayDisplayName;
                    }
                    else
                    {
                        acceptMenuName = w.FreewayDisplayName;
                    }
                    if (!usrflout.mStripMenuItems.ContainsKey(acceptMenuName))
                    {
                        usrflout.mStripMenuItems.Add(acceptMenuName, FreewayResource.IconWorkPlane16);
                        AdModel.PlugInImplementation.PathedObjectUtility t = new AdModel.PlugInImplementation.PathedObjectUtility(Application);
                        ro = t.EnsurePathForModel(ro);
                        usrflout.mStripMenuPathedObjects.Add(acceptMenuName, ro);
                    }
                }
            }
            // The flyout is added even when nothing was hit, in which case its item dictionaries
            // are empty.
            menuitems.Add(usrflout);
        }
        #endregion
        #endregion

        #region IDisplaysTemporaryGraphics
        /// <summary>
        /// called by Body Modifyer to issue a create preview request
        /// </summary>
        /// <param name="topNode">the current graphical representation of 
        /// the non-preview Composite  of the target component</param>
        /// <param name="status">success or other reason it failed</param>
        public void CreateGraphicalRepresentation(AdScene.Group topNode,
            ref Objects.FreewayStatus status)
        {
            // Produces the preview. The temporary body collection is built once over the active
            // component's bodies and emptied on later calls. The request then fills it, and each
            // preview body gets a new CornflowerBlue material.
            Objects.FreewayDocument doc = Document as Objects.FreewayDocument;
            Objects.FreewayComponent activeComponent = (doc.ActiveSheet as Objects.FreewaySheet3D).Freeway3DCreationContext.ActiveComponent as Objects.FreewayComponent;

            if (mTempGraphicsBodies == null)
            {
                mTempGraphicsBodies =
                    (AdStorage.StorageObjectHandle<Objects.FreewayPreviewBodies>)new Objects.FreewayPreviewBodies(activeComponent.Bodies);
            }
            else
            {
                // ClearPreviewBodies is called until the collection reports zero entries, so if
                // one call clears only part of it, the call is repeated.
                while (mTempGraphicsBodies.Target.Count > 0)
                {
                    ClearPreviewBodies();
                }
            }
            // For example, the external option gives every preview body an opacity of 0.4, and the
            // internal option gives 1.0.
            bool setTransparency = (mActiveOption == Properties.BodyModificationCommandsRes.IDS_ENCLOSURE_OPTION_EXTERNAL) ? true : false;
            Request.CreatePreview(mTempGraphicsBodies);
            foreach (Objects.FreewayBody body in mTempGraphicsBodies.Target)
            {
                AdMaterial.Material mat = new AdMaterial.Material(doc.Materials);
                mat.DiffuseColor = System.Drawing.Color.CornflowerBlue;
                mat.AmbientColor = System.Drawing.Color.CornflowerBlue;
                mat.Opacity = (setTransparency) ? 0.4 : 1.0;
                mat.EmissiveColor = System.Drawing.Color.Black;
                mat.Glossiness = 50;
                mat.SpecularColor = System.Drawing.Color.White;
                body.Material = mat;
            }
        }

        /// <summary>
        /// This function gets the nodepath for the pathedObject passed in, also gets the node at the end of the nodepath
        /// </summary>
        /// <param name="pathedObject">pathed object - we want to turn into a nodepath</param>
        /// <param name="nodePath">the node path - for the pathedObject </param>
        AdScene.Node GetNodeAndPathForPathedObject(AdUtils.PathedObject pathedObject, out AdScene.NodePath nodePath)
        {
            AdScene.Node node = null;
            nodePath = null;
            // The pathed object is first converted to a scene path. If that returns null, both the
            // node and nodePath stay null.
            AdUtils.PathedObject objPath = AdMaterial.Singletons.PathedObjectUtility.EnsurePathForScene(pathedObject);
            if (null != objPath)
            {
                // Each element is cast to a scene node and appended in order. The NodePath is
                // created at the first element from that node's storage provider, and the last
                // node appended is returned.
                object[] trigNodes = objPath.ToArray();
                foreach (var n in trigNodes)
                {
                    AdScene.Node nn = n as AdScene.Node;
                    if (null == nodePath)
                    {
                        //create one
                        nodePath = new AdScene.NodePath(nn._StorageProvider);
                    }
                    nodePath.PushLast(nn);
                }
                node = nodePath.Last;
            }
            return node;
        }

        /// <summary>
        /// Updates the body's opacity to show a translucent version of the tool body (only if its solid).
        /// </summary>
        /// <param name="pObj">Pathed Object to update</param>
        /// <param name="add">Indicates if the opacity modifier has to be added, or as in case of cancelled command</param>
        void UpdateToolOpacity(AdUtils.PathedObject pObj, Boolean add)
        {
            // Only solid bodies are dimmed. Work planes and other objects return at once, which
            // also keeps them out of mOpacityChangedBodies.
            Objects.FreewayBody body = pObj.Object as Objects.FreewayBody;
            if (body == null || !body.IsSolid())
            {
                return;
            }

            // When restoring, the first matching entry is removed from the tracking list before
            // the attribute is removed.
            if (!add && mOpacityChangedBodies.Contains(pObj))
            {
                mOpacityChangedBodies.Remove(pObj);
            }

            AdScene.NodePath npath = null;
            // The scene node at the end of the body's path must be a Group. If it is not, or no
            // node was found, nothing changes.
            AdScene.Group bodyNode = GetNodeAndPathForPathedObject(pObj, out npath) as AdScene.Group;

            //The top-level body node will have two child nodes - one for the faces, and one for the edges.
            //Only the former has to be made translucent.
            if (bodyNode != null)
            {
                AdScene.Group node = null;
                foreach (AdScene.Node n in bodyNode.GetChildrenList())
                {
                    node = n as AdScene.Group;
                    if (node != null && node.UserData != null)
                    {
                        // Face groups are recognised either by Faces user data or by a user data
                        // type whose name is CoalescedMeshes, which is compared by name only.
                        // Other children, such as edges, are left opaque.
                        if (node.UserData is AdBody.Objects.Faces || node.UserData.GetType().Name == "CoalescedMeshes")
                        {
                            // An existing opacity attribute is set to 0.5 when dimming and removed
                            // when restoring. If none exists, dimming adds a new one at 0.5 and
                            // restoring does nothing. Each face group dimmed adds the path to
                            // mOpacityChangedBodies once more.
                            AdAttributes.OpacityAttribute opacityAttrib = n.Attributes.OpacityAttribute;
                            if (opacityAttrib != null)
                            {
                                if (add)
                                {
                                    opacityAttrib.Opacity = 0.5f;
                                    mOpacityChangedBodies.Add(pObj);
                                }
                                else
                                {
                                    n.Attributes.Remove(opacityAttrib);
                                }
                            }
                            else
                            {
                                if (add)
                                {
                                    opacityAttrib = new AdAttributes.OpacityAttribute(0.5f);
                                    n.Attributes.Add(opacityAttrib);
                                    mOpacityChangedBodies.Add(pObj);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }

}
