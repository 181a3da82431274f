/*
 * Lets the user pick edges on one body and shows their curvature (comb, outline, shaded band,
 * optional min/max radius) through a CurveEvaluationCommandState, which does the drawing;
 * ExecuteRequest does nothing. Selection events go through OnEdgeSelected, which fixes the edit
 * body on the FIEdgeEvaluationRequest, drops selected edges of other bodies, selects the edge in
 * the request and hands the edge with its G2-continuous chain to the evaluation state. The ribbon
 * states for display mode, min/max toggle, density and scale are mapped onto that evaluation
 * state. Density and scale are read from BodyModificationSettings in OnBegin and saved back in
 * OnApply. mRequest is created in OnBegin and disposed in OnCleanUpRequests, and the selection
 * handlers use it between those two calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Freeway.PlugIns.Settings;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    using UI = Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;

    /// <summary>
    /// This class acts as the controller to evaluate the 
    /// edge on which the curvature is based.
    /// </summary>
    public class FreewayEdgeEvaluationCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    { 
        #region Constants

        // Semantic names of the command states used by this class used for the identification of the particular object whenever needed
        private const string IDS_EDGE_EVALUATION_EDGE_SEL_STATE = "EdgeSelCmdState";
        /// <summary>
        /// Every state created in CreateCommandStates gets one of these identifiers, and the
        /// handlers find each state again with GetCommandState and the same string.
        /// </summary>
        private const string IDS_EDGE_EVALUATION_MINMAX_RADIUS_DISPLAY_MODE_STATE = "MinMaxRadiusDisplayModeState";
        private const string IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE = "CurveEvaluationCmdState";
        private const string IDS_EDGE_EVALUATION_DISPLAY_MODE_STATE = "DisplayMode";
        private const string IDS_EDGE_EVALUATION_COMB_SCALE_STATE = "CombScale";
        private const string IDS_EDGE_EVALUATION_COMB_DENSITY_STATE = "CombDensity";

        #endregion // Constants

        #region Data members

        /// <summary>
        /// Created in OnBegin and set to null in OnCleanUpRequests; the selection handlers
        /// dereference it without a null check, so they depend on that order.
        /// </summary>
        private FIEdgeEvaluationRequest mRequest = null;
        /// <summary>
        /// Net transformation of the occurrence path of the last edge picked through the Selected
        /// event, passed to the evaluation state in OnEdgeSelected; it stays Identity until such a
        /// pick happens.
        /// </summary>
        private Matrix3d mXformMat = Matrix3d.Identity;

        #endregion // Data members

        #region Construction/Destruction

        public FreewayEdgeEvaluationCommandInteractor(Application application, FreewayDocument document, Command command)
            : base(application, document, command)
        {
            IsCyclic = true;
            IncrementPreviewWithUndo = true;

            CommandSelectionChangeMode = FreewayCmdInteractor.SelectionChangeAllowMode.ChangeAllowedByPreviewRollback;
        }

        #endregion // Construction/Destruction

        #region Command init methods

        /// <summary>
        /// Returns a single entry: an edge filter with the flag set to true.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> selectionStates = new List<SelectionStateInfo>();
            SelectionCommandState.SelectionCmdStateFilter selectionCriteria = SelectionCommandState.SelectionCmdStateFilter.Edge;
            selectionStates.Add(new SelectionStateInfo(selectionCriteria, true));
            return selectionStates;
        }
        
        /// <summary>
        /// Builds six states in order: edge selection, display-mode combo, min/max toggle, density,
        /// scale, and the curve evaluation state that draws the curvature. The evaluation state's
        /// starting values (density 21, scale 10, Comb|Outline) match the defaults of the density,
        /// scale and combo states, so the display agrees with the ribbon before any change.
        /// </summary>
        protected override void CreateCommandStates()
        {
            // Create the command state to select the edge.
            GlyphableSelectionCommandStateRbC edgeSelCmdState = new GlyphableSelectionCommandStateRbC(
                Application, this, "Edge", true);

            // Only edges must be selected.
            edgeSelCmdState.SetSelectionCmdStateFilter(
                SelectionCommandState.SelectionCmdStateFilter.Edge);
            // Any body type passes this filter; sheet-body edges are rejected later, in the
            // PreSelected handler.
            edgeSelCmdState.SetSelectionCmdStateBodyTypeFilter(
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            edgeSelCmdState.UniqueIdentifier = IDS_EDGE_EVALUATION_EDGE_SEL_STATE;

            edgeSelCmdState.ControlText = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_EDGE_SEL_STATE;
            edgeSelCmdState.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_EDGE_SEL_GROUP_NAME;
            // Several edges can be selected at once. OnEdgeSelected then unselects any that are
            // not on the current edit body.
            edgeSelCmdState.MultiSelection = true;
            edgeSelCmdState.DefaultActive = true;
            edgeSelCmdState.HasRibbonRepresentation = true;
            // A preview can go ahead with an empty edge selection.
            edgeSelCmdState.ValidSelectionEssentialForCmdPreview = false;
            edgeSelCmdState.ValidForAutoSelect = false;
            edgeSelCmdState.ValidForSelectionPill = true;
            edgeSelCmdState.GlyphText = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_EDGE_SEL_STATE;
            edgeSelCmdState.Prompt = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_EDGE_SEL_PROMPT;
            AddCommandState(edgeSelCmdState);

            // Create and add options command to the sync of states
            GlyphableOptionCommandState optionsDisplayMode = new GlyphableOptionCommandState(Application, this, true);

            optionsDisplayMode.UniqueIdentifier = IDS_EDGE_EVALUATION_DISPLAY_MODE_STATE;
            optionsDisplayMode.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_DISPLAY_MODE_STATE;
            optionsDisplayMode.FirePreOptionChange = true;
            optionsDisplayMode.IsGlyphNeeded = true;
            // The options are Comb, Comb+Outline and Comb+Shade+Outline. GetDisplayMode compares
            // SelectedOption against these same resource strings, so they must stay in step.
            optionsDisplayMode.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMB_DISPLAY_MODE,
                Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls.GlyphPositionEnum.BottomLeft), true);
            optionsDisplayMode.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMBOUTLINE_DISPLAY_MODE,
                Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls.GlyphPositionEnum.BottomLeft));
            optionsDisplayMode.AddCommandStateOption(Statics.GlyphMenuStruct(Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMBSHADEOUTLINE_DISPLAY_MODE,
                Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls.GlyphPositionEnum.BottomLeft));
            // Set initial offsets for this command state - to be automatically arranged horizontal by Glyph Manager
            optionsDisplayMode.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
            optionsDisplayMode.SetUIType(UIRepEnum.RIBBONCOMBOBOX);
            // The starting option is Comb+Outline, which is the same mode the curve evaluation
            // state starts with.
            optionsDisplayMode.SelectedOption = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMBOUTLINE_DISPLAY_MODE;
            AddCommandState(optionsDisplayMode);      

            //Create and add a toggleoption command state
            GlyphableToggleOptionCommandState checkBoxCmdState = new GlyphableToggleOptionCommandState(Application, this, null);
            // When checked, GetDisplayMode adds the MinMaxRadius flag to the display mode.
            checkBoxCmdState.UniqueIdentifier = IDS_EDGE_EVALUATION_MINMAX_RADIUS_DISPLAY_MODE_STATE;
            checkBoxCmdState.ControlIcon = Autodesk.Catalyst.Freeway.Properties.FreewayResource.IconMinMaxRadius;
            checkBoxCmdState.ControlText = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_MIN_MAX_RADIUS_DISPLAY_MODE_STATE;
            checkBoxCmdState.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_MIN_MAX_RADIUS_DISPLAY_GROUP_NAME;
            checkBoxCmdState.FirePreToggle = true;
            checkBoxCmdState.Checked = false;
            checkBoxCmdState.ShowRibbon = true;
            AddCommandState(checkBoxCmdState);

            // Create and add CombDensityState to the sync of states
            SimpleRealValueState combDensity = new SimpleRealValueState(Application, this, IDS_EDGE_EVALUATION_COMB_DENSITY_STATE, UnitType.kDistance);
            combDensity.ShowRibbon = true;
            combDensity.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_DENSITY_GROUP_NAME;
            combDensity.UniqueIdentifier = IDS_EDGE_EVALUATION_COMB_DENSITY_STATE;
            // Density must be positive and has a lower limit of 3, the same floor that
            // OnOtherCommandStateEventInvoked applies when it rounds the value.
            combDensity.PositiveValuesOnly = true;
            combDensity.Value = 21;
            combDensity.SetDeltaChangeValue(1);
            // ResetValueOnDeactivation is false, so the value is not reset when the state is
            // deactivated.
            combDensity.ResetValueOnDeactivation = false;
            combDensity.SetLowerValueLimit(3);
            AddCommandState(combDensity);

            // Create and add CombScaleState to the sync of states
            SimpleRealValueState combScale = new SimpleRealValueState(Application, this, IDS_EDGE_EVALUATION_COMB_SCALE_STATE, UnitType.kDistance);
            combScale.ShowRibbon = true;
            combScale.ControlRibbonGroupName = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_SCALE_GROUP_NAME;
            combScale.UniqueIdentifier = IDS_EDGE_EVALUATION_COMB_SCALE_STATE;
            combScale.PositiveValuesOnly = true;
            // Scale starts at 10 and, unlike density, is passed on to the evaluation state as a
            // real number without rounding.
            combScale.Value = 10;
            combScale.ResetValueOnDeactivation = false;
            AddCommandState(combScale);

            CurveEvaluationCommandState curveEvalState = new CurveEvaluationCommandState(Application, this);
            curveEvalState.UniqueIdentifier = IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE;
            // SelectionDependent is false, so this state does not depend on the edge selection;
            // edges are added and removed by hand through AddCurvatureComponents and
            // RemoveCurvatureComponents.
            curveEvalState.SelectionDependent = false;
            curveEvalState.Density = 21;
            curveEvalState.Scale = 10;
            curveEvalState.DisplayMode = CurvatureDisplayMode.Comb | CurvatureDisplayMode.Outline;
            curveEvalState.MinRadiusText = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_MIN_RADIUS_TEXT;
            curveEvalState.MaxRadiusText = Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_MAX_RADIUS_TEXT;
            AddCommandState(curveEvalState);
        }

        /// <summary>
        /// Left empty: the curve evaluation state draws the curvature, and this command executes no
        /// request.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        { }

        private void PostExecuteRequest(FreewayStatus status)
        { }

        /// <summary>
        /// Accepts every input, so input checks never stop a preview.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            return true;
        }

        protected override void OnPostCommandStatesActivation()
        { }

        /// <summary>
        /// Delegates to the request type's static start-up, and its result is returned as is.
        /// </summary>
        protected override bool StartUpAliasServer()
        {
            return FIEdgeEvaluationRequest.StartupAliasServer();
        }
        #endregion

        #region Command state event methods

        protected override void OnQueryNextSelectionStateOnCompletion(SelectionCommandState sender, QueryNextSelectionStateOnCompletionArgs queryNextSelStateArgs)
        {
        }

        /// <summary>
        /// When the edge selection state becomes active, this takes any edges already in its
        /// selection set and sorts them into edges to evaluate and edges to drop. Edges on a body
        /// other than the edit body (or the first edge's body when there is none) are skipped.
        /// Analytic or linear edges are dropped. Every other edge is selected, and its
        /// G2-continuous chain is marked as processed so a later edge from that chain is neither
        /// selected nor dropped.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_Activated(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
            {
                // mEditBody is the body shared with the base class; when it is null, the first
                // edge found chooses the body.
                FreewayBody edgeBody = mEditBody;
                List<TagIdType> processedEdges = new List<TagIdType>();
                List<Edge> edgesToSelect = new List<Edge>();
                List<Edge> edgesToUnSelect = new List<Edge>();
                FreewaySelectionSet selectionSet = args.mSelectionSet as FreewaySelectionSet;
                foreach (TypedPathedObject<object, object> pathedObj in selectionSet)
                {
                    Edge edge = pathedObj.Object as Edge;
                    if (edge != null)
                    {
                        FreewayBody edgeBodyTemp = edge.Payload.Body as FreewayBody;
                        if (edgeBody == null)
                        {
                            edgeBody = edgeBodyTemp;
                        }
                        else if (edgeBody != edgeBodyTemp)
                        {
                            continue;
                        }

                        TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
                        if (!processedEdges.Contains(edgeId))
                        {
                            // Same rejection test as in SelectPermitted and PreSelected. Edges
                            // that fail it are removed from the selection instead of being
                            // evaluated.
                            if (IsAnalyticCurve(edge.Curve) || FIBodyUtility.IsEdgeLinear(edgeId) || IsCurveLinear(edge.Curve))
                            {
                                edgesToUnSelect.Add(edge);
                            }
                            else
                            {
                                edgesToSelect.Add(edge);
                                List<TagIdType> g2EdgeSet = new List<TagIdType>();
                                FIAliasUtility.GetG2ContinuousEdges(edgeId, ref g2EdgeSet);
                                processedEdges.AddRange(g2EdgeSet);
                           }
                        }
                    }
                }
                // Both lists are applied after the loop, so the selection set is not changed while
                // it is being enumerated. OnEdgeSelected uses the current mXformMat, which stays
                // Identity unless an edge was picked through the Selected event.
                edgesToSelect.ForEach(OnEdgeSelected);
                edgesToUnSelect.ForEach(UnselectEdge);
            }
        }

        /// <summary>
        /// Blocks selection of analytic or linear edges and marks the query as handled. Non-edge
        /// objects and null contexts are passed through without changes.
        /// </summary>
        protected override void OnSelectionEvent_SelectPermitted(SelectionEventQueryContext context)
        { 
            if (context == null || context.Selection.PathedObject == null)
            {
                return; 
            }
            SelectionCommandState sender = GetCommandState<SelectionCommandState>(IDS_EDGE_EVALUATION_EDGE_SEL_STATE);
            if (sender != null)
            {
                Edge edge = context.Selection.PathedObject.Object as Edge;
                if (edge == null)
                {
                    return;
                }
                
                TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
                if (IsAnalyticCurve( edge.Curve ) || FIBodyUtility.IsEdgeLinear( edgeId ) || IsCurveLinear( edge.Curve ))
                {
                    context.IsPermitted = false;
                    context.Handled = true;
                }
            }
        }

        /// <summary>
        /// After HandleG2ConnectedEdgeSelection runs, the newest pick's occurrence transform is
        /// stored before OnEdgeSelected, so the curvature is drawn where that occurrence sits in
        /// the assembly.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_Selected(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
	        {
                HandleG2ConnectedEdgeSelection(sender, args);
	        }
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
            {
                FreewaySelectionSet selectionSet = sender.GetSelectionSet() as FreewaySelectionSet;
                // An empty selection set means there is nothing to evaluate, so the transform and
                // the request stay as they are.
                if (selectionSet.Count > 0)
                {
                    //Create Freeway occurrence path
                    FreewayOccurrencePath path = new FreewayOccurrencePath(args.mLastSelection.PathedObject);
                    mXformMat = path.NetTransformation;

                    Edge edge = args.mLastSelection.PathedObject.Object as Edge;
                    OnEdgeSelected(edge);                    
                }
            }
        }

        /// <summary>
        /// Removes the unselected edge from both the request and the curvature display. When the
        /// last edge is gone, the edit body is cleared, so the next pick may come from any body.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_UnSelected(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
            {
                HandleG2ConnectedEdgeSelection(sender, args);
            }
            // The evaluation state is fetched before the identifier check, but it is used only for
            // the edge selection state.
            CurveEvaluationCommandState curvatureCommandState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
            {
                Edge edge = args.mLastSelection.PathedObject.Object as Edge;
                TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
                mRequest.UnselectEdge(edgeId);
                curvatureCommandState.RemoveCurvatureComponents(edgeId);
                SelectionCommandState selCmdState = GetCommandState<SelectionCommandState>(IDS_EDGE_EVALUATION_EDGE_SEL_STATE);
                // Clearing mEditBody here lets OnEdgeSelected and the Activated handler adopt a
                // new body on the next pick.
                if (selCmdState.GetSelectionSet().Count == 0)
                {
                    mRequest.SetEditBody(null);
                    mEditBody = null;                    
                }
            }
        }
        
        /// <summary>
        /// Denies preselection, and so highlighting, of analytic or linear edges and of edges on
        /// sheet bodies. It runs for any selection state, after G2 chain highlighting has been
        /// handled for the edge selection state.
        /// </summary>
        protected override void OnSelectionCommandStateEvent_PreSelected(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
	        {
                HandleG2ConnectedEdgeHighlighting(sender, args);
	        }
            Edge edge = args.mLastSelection.PathedObject.Object as Edge;
            SelectionEventQueryContext eventContext = args.mSelectionEventContext as SelectionEventQueryContext;
            if (edge != null && eventContext != null)
            {
                TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;

                if (IsAnalyticCurve(edge.Curve) || FIBodyUtility.IsEdgeLinear(edgeId) || IsCurveLinear(edge.Curve))
                {
                    eventContext.IsPermitted = false;
                    // The early return skips the sheet-body test, since the edge is already
                    // denied.
                    return;
                }
                if ((edge.Body as FreewayBody).BodyType == FreewayBodyType.kSheetBody)
                {
                    eventContext.IsPermitted = false;
                }
            }
        }

        protected override void OnSelectionCommandStateEvent_UnPreselected(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_EDGE_SEL_STATE)
	        {
                HandleG2ConnectedEdgeHighlighting(sender, args);
	        }
        }

        protected override void OnSelectionCommandStateEvent_PreselectChanged(
            SelectionCommandState sender, SelectionCommandStateEventArgs args)
        { }

        /// <summary>
        /// The min/max toggle is one of the inputs to GetDisplayMode, so the whole mode is rebuilt
        /// rather than a single flag being changed.
        /// </summary>
        protected override void OnToggleOptionChanged(ToggleOptionCommandState sender, ToggleOptionCommandStateEventArgs args)
        {
            CurveEvaluationCommandState curveEvaluationState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
            curveEvaluationState.DisplayMode = GetDisplayMode();
        }
        #endregion

        #region Parameter management methods

        /// <summary>
        /// Only the display-mode combo affects the evaluation state; other option states are
        /// ignored.
        /// </summary>
        protected override void OnOptionChanged(OptionsCommandState sender, OptionCommandStateEventArgs optionCmdStateArgs)
        {
            if (sender.UniqueIdentifier == IDS_EDGE_EVALUATION_DISPLAY_MODE_STATE)
            {
                CurveEvaluationCommandState curveEvaluationState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
                curveEvaluationState.DisplayMode = GetDisplayMode();
            }
        }

        /// <summary>
        /// Rounds density to the nearest whole number with a floor of 3, writes it back and
        /// refreshes the ribbon so the field shows the value in use. For example, 7.6 becomes
        /// (int)8.1 = 8, and 2.4 becomes (int)2.9 = 2, which is raised to 3. Scale is forwarded
        /// without change.
        /// </summary>
        protected override void OnOtherCommandStateEventInvoked(object sender, CommandStateEventArgs cmdEventArgs)
        {
            FreewayCommandState commandState = sender as FreewayCommandState;
            if (commandState.UniqueIdentifier == IDS_EDGE_EVALUATION_COMB_DENSITY_STATE)
            {
                SimpleRealValueState simpleRealValueState = sender as SimpleRealValueState;
                CurveEvaluationCommandState curveState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
                int density = (int)(simpleRealValueState.Value + 0.5);

                if (density < 3)
                {
                    density = 3;
                }
                simpleRealValueState.Value = density;
                simpleRealValueState.UpdateRibbonControl();
                curveState.Density = density;
            }
            else if (commandState.UniqueIdentifier == IDS_EDGE_EVALUATION_COMB_SCALE_STATE)
            {
                SimpleRealValueState simpleRealValueState = sender as SimpleRealValueState;
                CurveEvaluationCommandState curveState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
                curveState.Scale = simpleRealValueState.Value;
            }
        }
        #endregion

        #region Required overrides

        /// <summary>
        /// Asks the evaluation state to rebuild its curvature, passing whether the body changed.
        /// </summary>
        private void UpdateCurvatureComponents(bool bodyChanged)
        {
            CurveEvaluationCommandState curvatureCommandState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
            curvatureCommandState.Update(bodyChanged);
        }

        /// <summary>
        /// True only when the edge and the edit body both exist and the edge lies on another body;
        /// a null edit body filters out nothing.
        /// </summary>
        private bool IsEdgeNotOfEditBody(Edge edge)
        {
            return edge != null && mEditBody != null && edge.Payload.Body != mEditBody;
        }

        /// <summary>
        /// Collects the selected edges that match the predicate; non-edge objects in the selection
        /// are skipped. A null predicate returns null rather than an empty list.
        /// </summary>
        private List<Edge> GetAllEdgesToFilterOut(Predicate<Edge> match)
        {
            if (match == null)
            {
                return null;
            }

            SelectionCommandState selCmdState = GetCommandState<SelectionCommandState>(IDS_EDGE_EVALUATION_EDGE_SEL_STATE);
            List<Edge> matchedEdges = new List<Edge>();
            Autodesk.Catalyst.Components.Framework.Objects.SelectionSet selSet = selCmdState.GetSelectionSet();
            foreach (PathedObject pathObj in selSet)
            {
                if (pathObj.Object is Edge)
                {
                    if (match((pathObj.Object as Edge)))
                    {
                        matchedEdges.Add(pathObj.Object as Edge);
                    }
                }
            }
            return matchedEdges;
        }

        /// <summary>
        /// Maps the combo text to flags, using Comb|Outline when no option matches, then ORs in
        /// MinMaxRadius when the toggle is checked. For example, Comb+Shade+Outline with the toggle
        /// checked gives Comb|Shade|Outline|MinMaxRadius.
        /// </summary>
        private CurvatureDisplayMode GetDisplayMode()
        {
            OptionsCommandState displayModeOptionState = GetCommandState<OptionsCommandState>(IDS_EDGE_EVALUATION_DISPLAY_MODE_STATE);
            string option = displayModeOptionState.SelectedOption;
            CurvatureDisplayMode displayMode = CurvatureDisplayMode.Comb | CurvatureDisplayMode.Outline;

            if (option == Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMB_DISPLAY_MODE)
            {
                displayMode = CurvatureDisplayMode.Comb;
            }
            else if (option == Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMBOUTLINE_DISPLAY_MODE)
            {
                displayMode = CurvatureDisplayMode.Comb | CurvatureDisplayMode.Outline;
            }
            else if (option == Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_COMBSHADEOUTLINE_DISPLAY_MODE)
            {
                displayMode = CurvatureDisplayMode.Comb | CurvatureDisplayMode.Shade | CurvatureDisplayMode.Outline;
            }
            ToggleOptionCommandState toggleState = GetCommandState<ToggleOptionCommandState>(IDS_EDGE_EVALUATION_MINMAX_RADIUS_DISPLAY_MODE_STATE);
            if (toggleState.IsChecked)
            {
                displayMode |= CurvatureDisplayMode.MinMaxRadius;
            }

            return displayMode;
        }

        /// <summary>
        /// The request is built for the active document and the active component of the current 3D
        /// sheet, before base.OnBegin. The stored settings then replace the 21/10 defaults in the
        /// ribbon states and the evaluation state.
        /// </summary>
        public override void OnBegin()
        {
            // Create the request for this command.
            mRequest = new FIEdgeEvaluationRequest(Application.ActiveDocument as FreewayDocument,
                (Application.ActiveDocument.ActiveSheet as FreewaySheet3D).Freeway3DCreationContext.ActiveComponent, true);
            
            base.OnBegin();

            double density = 21.0;
            double scale = 10.0;

            BodyModificationSettings settings = Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            if (settings != null)
            {
                density = settings.Density;
                scale = settings.Scale;
            }
            SimpleRealValueState combScaleState = GetCommandState<SimpleRealValueState>(IDS_EDGE_EVALUATION_COMB_DENSITY_STATE);
            combScaleState.Value = density;
            SimpleRealValueState combDensityState = GetCommandState<SimpleRealValueState>(IDS_EDGE_EVALUATION_COMB_SCALE_STATE);
            combDensityState.Value = scale;
            CurveEvaluationCommandState curveEvaluationState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
            // The cast truncates instead of rounding as the density handler does: a stored 21.9
            // sets the evaluation state to 21 while the ribbon shows 21.9.
            curveEvaluationState.Density = (int)density;
            curveEvaluationState.Scale = scale;
        }
       
        /// <summary>
        /// Saves the evaluation state's current density and scale, so the next OnBegin starts from
        /// them.
        /// </summary>
        protected override void OnApply()
        {
            BodyModificationSettings settings = Application.Settings[BodyModificationSettings.UniqueId] as BodyModificationSettings;
            if (settings != null)
            {
                CurveEvaluationCommandState curveEvaluationState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
                settings.Density = curveEvaluationState.Density;
                settings.Scale = curveEvaluationState.Scale;
            }

            base.OnApply();
        }

        public override void OnEnd(ReasonsForEnding reason)
        {
            base.OnEnd(reason);            
        }

        /// <summary>
        /// The request's curve-net controller is disposed, and then the request is released. The
        /// evaluation state was given that same controller in OnEdgeSelected.
        /// </summary>
        protected override void OnCleanUpRequests()
        {
            ((FICurveNetController)mRequest.GetCurveNetController()).Dispose();
            mRequest = null;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Adopts the edge's body as the edit body when it differs from the current one and tells
        /// the request about it, then removes selected edges of any other body. The edge is then
        /// selected in the request and added to the evaluation state together with its
        /// G2-continuous chain, the current transform and the request's curve-net controller.
        /// </summary>
        private void OnEdgeSelected(Edge edge)
        {
            if (edge == null)
            {
                return;
            }
            FreewayBody edgeBody = edge.Payload.Body as FreewayBody;
            if (mEditBody == null || mEditBody != edgeBody)
            {
                mEditBody = edgeBody;
                // Sets the body whose edges can be processed by this request
                mRequest.SetEditBody(mEditBody);
            }

            // The predicate compares against the edit body just set, so after a body switch every
            // edge left from the old body is unselected.
            List<Edge> edgesToFilterOut = GetAllEdgesToFilterOut(IsEdgeNotOfEditBody);
            edgesToFilterOut.ForEach(UnselectEdge);
            
            TagIdType edgeId = (edge.ProviderInformation as FreewayProviderInformationForEdge).mEdgeID;
            mRequest.SelectEdge(edgeId);

            List<TagIdType> g2EdgeSet = new List<TagIdType>();
            FIAliasUtility.GetG2ContinuousEdges(edgeId, ref g2EdgeSet);

            CurveEvaluationCommandState curveState = GetCommandState<CurveEvaluationCommandState>(IDS_EDGE_EVALUATION_CURVE_EVALUATION_STATE);
            curveState.XformMatrix = mXformMat;
            curveState.CurveNetController = (FICurveNetController)mRequest.GetCurveNetController();            
            curveState.AddCurvatureComponents(edgeId, g2EdgeSet);
        }
        
        /// <summary>
        /// Removes the first selection entry that refers to this exact edge object; null or absent
        /// edges change nothing.
        /// </summary>
        private void UnselectEdge(Edge edge)
        {
            if (edge == null)
            {
                return;
            }
            
            SelectionCommandState sender = GetCommandState<SelectionCommandState>(IDS_EDGE_EVALUATION_EDGE_SEL_STATE);
            Autodesk.Catalyst.Components.Framework.Objects.SelectionSet selSet = sender.GetSelectionSet();
            foreach (PathedObject pathObj in selSet)
            {
                if (pathObj.Object == edge)
                {
                    selSet.Remove(pathObj as TypedPathedObject<object, object>);
                    break;
                }
            }
        }

        /// <summary>
        /// True for circle, ellipse, NURBS, line, offset and the two projected-polygon entity
        /// types; every such edge is treated as not evaluable. A null curve gives false.
        /// </summary>
        private bool IsAnalyticCurve(Curve3d curve)
        {
            bool isAnalytic = false;
            if (curve != null)
            {
                if (curve.EntityType == Entity3dType.kCircle || 
                    curve.EntityType == Entity3dType.kEllipse ||
                    curve.EntityType == Entity3dType.kNurbs ||
                    curve.EntityType == Entity3dType.kLine ||
                    curve.EntityType == Entity3dType.kOffset ||
                    curve.EntityType == Entity3dType.kProjectedPolException ||
                    curve.EntityType == Entity3dType.kProjectedPolygon)
                {
                    isAnalytic = true;
                }
            }
            return isAnalytic;
        }

        /// <summary>
        /// The camera handlers are empty, so this interactor takes no action on camera changes.
        /// </summary>
        protected override void OnCameraEventOperationBegin(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
        }

        protected override void OnCameraEventChange(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
        }

        protected override void OnCameraEventOperationEnd(Autodesk.Catalyst.Components.Model.Events.CameraEventContext context)
        {
        }

        #endregion

        #region IContextPageDisplayer implementation

       /// <summary>
        /// Gets the name of the plugin of this class
        /// </summary>
        public string PluginName
        {
            get
            {
                // Fixed plug-in name returned for IContextPageDisplayer.
                return "FreewayBodyModificationCommandsPlugIn";
            }
        }

         /// <summary>
        /// Gets the name of the context page of this class
        /// </summary>
        public string ContextPageName
        {
            get
            {
                // Page name comes from the localized resources.
                return Properties.BodyModificationCommandsRes.IDS_EDGE_EVALUATION_CONTEXTPAGE_NAME;
            }
        }

        #endregion
                        
        /// <summary>
        /// Decides if the curve is linear.
        /// </summary>
        private bool IsCurveLinear(Curve3d crv)
        {
            // Delegates to the base class's static test, passing this interactor's document as a
            // ModelDocument.
            return FreewayFreeformInteractor.IsCurveLinear(this.Document as ModelDocument, crv);
        }
    }// end of class
}
