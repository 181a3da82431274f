/*
 * Builds every command state of the edit-edge interactor in CreateCommandStates and registers each
 * one with AddCommandState. Three selection states come first: a single edge, multiple edges for
 * G2, and a single plane. Then come two point-manipulator states, three ribbon-button option
 * groups (curve point type, input mode, G2 merge), curve network, curve evaluation and
 * transformation states, two glyph toggles (triad and straighten) and a percentage-position state.
 * Once everything is registered, five glyph-bearing states get consecutive placement slots from
 * the shared mGlyphPlacementIndexU counter. That counter is a field, so the method leaves it
 * advanced.
 */
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.FreeformFramework;
using OverlayGlyph = Autodesk.Catalyst.Components.OverlayControls.Glyph;
using GlyphControls = Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public partial class FreewayEditEdgeCommandInteractor : FreewayFreeformInteractor, IContextPageDisplayer
    {
        /// <summary>
        /// Each state is built the same way: construct it, set its identifier, labels and behaviour
        /// flags, then call AddCommandState. The states are independent objects until the glyph
        /// placement calls at the end of the method.
        /// </summary>
        protected override void CreateCommandStates()
        {
            //
            // Create the selection command for edge selection
            GlyphableSelectionCommandStateRbC edgeSelectionCommandState = new GlyphableSelectionCommandStateRbC(Application, this, "Edge", true);

            // Limits picks to edges on any type of body, so this state and the G2 state share the
            // same filter and differ only in the settings below.
            edgeSelectionCommandState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Edge);
            edgeSelectionCommandState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            // The identifier comes from this class's own constant, while the visible texts come
            // from BodyModificationCommandsRes resources that share the name.
            edgeSelectionCommandState.UniqueIdentifier = IDS_EDIT_EDGE_SEL_STATE;
            edgeSelectionCommandState.ControlText = BodyModificationCommandsRes.IDS_EDIT_EDGE_SEL_STATE;
            edgeSelectionCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SELECTIONS_GROUP_NAME;
            // Only one edge can be held here, unlike the G2 state below, which allows several.
            edgeSelectionCommandState.MultiSelection = false;
            // Of the three selection states, this is the only one with DefaultActive set to true;
            // the G2 and plane states both set it to false.
            edgeSelectionCommandState.DefaultActive = true;
            edgeSelectionCommandState.HasRibbonRepresentation = true;
            // A valid selection is not required for the command preview, and the same holds for
            // the G2 and plane states.
            edgeSelectionCommandState.ValidSelectionEssentialForCmdPreview = false;
            edgeSelectionCommandState.ValidForSelectionPill = true;
            // Auto-selection is turned off for all three selection states, while each of them can
            // still appear in the selection pill.
            edgeSelectionCommandState.ValidForAutoSelect = false;
            edgeSelectionCommandState.GlyphText = BodyModificationCommandsRes.IDS_EDIT_EDGE_SEL_STATE;
            edgeSelectionCommandState.Prompt = BodyModificationCommandsRes.IDS_EDIT_EDGE_SELECT_EDGE_PROMPT;
            AddCommandState(edgeSelectionCommandState);

            //
            // Create the selection command for G2 Edge selection
            //
            GlyphableSelectionCommandStateRbC edgeG2SelectionCommandState = new GlyphableSelectionCommandStateRbC(Application, this, "G2 Edge", false);
            // Uses the same Edge filter and any-body filter as the first state, but the settings
            // below differ: MultiSelection is true and DefaultActive is false.
            edgeG2SelectionCommandState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Edge);
            edgeG2SelectionCommandState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            // This identifier is IDS_EDIT_EDGE_G2MERGE_STATE, a different constant from
            // IDS_EDIT_EDGE_G2MERGE_OPTIONSTATE used by the G2 option group further down.
            edgeG2SelectionCommandState.UniqueIdentifier = IDS_EDIT_EDGE_G2MERGE_STATE;
            edgeG2SelectionCommandState.ControlText = BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_SEL_STATE;
            edgeG2SelectionCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SELECTIONS_GROUP_NAME;
            edgeG2SelectionCommandState.MultiSelection = true;
            edgeG2SelectionCommandState.DefaultActive = false;
            edgeG2SelectionCommandState.HasRibbonRepresentation = true;
            edgeG2SelectionCommandState.ValidSelectionEssentialForCmdPreview = false;
            edgeG2SelectionCommandState.ValidForSelectionPill = true;
            edgeG2SelectionCommandState.ValidForAutoSelect = false;
            edgeG2SelectionCommandState.GlyphText = BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_SEL_STATE;
            edgeG2SelectionCommandState.Prompt = BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_SEL_PROMPT;
            AddCommandState(edgeG2SelectionCommandState);

            //
            // Create the selection command for plane selection
            //
            GlyphableSelectionCommandStateRbC planeSelectionCommandState = new GlyphableSelectionCommandStateRbC(Application, this, "Plane", true);
            // Switches the filter from edges to planes, again on any body type.
            planeSelectionCommandState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Plane);
            planeSelectionCommandState.SetSelectionCmdStateBodyTypeFilter(SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any);
            planeSelectionCommandState.UniqueIdentifier = IDS_EDIT_EDGE_PLANE_SEL_STATE;
            planeSelectionCommandState.ControlText = BodyModificationCommandsRes.IDS_EDIT_EDGE_PLANE_SEL_STATE;
            planeSelectionCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_SELECTIONS_GROUP_NAME;
            planeSelectionCommandState.MultiSelection = false;
            planeSelectionCommandState.DefaultActive = false;
            // This is the only selection state that sets CreatesSelectionGraphics.
            planeSelectionCommandState.CreatesSelectionGraphics = true;
            planeSelectionCommandState.HasRibbonRepresentation = true;
            planeSelectionCommandState.ValidSelectionEssentialForCmdPreview = false;
            planeSelectionCommandState.ValidForAutoSelect = false;
            planeSelectionCommandState.ValidForSelectionPill = true;
            planeSelectionCommandState.GlyphText = BodyModificationCommandsRes.IDS_EDIT_EDGE_PLANE_SEL_STATE;
            planeSelectionCommandState.Prompt = BodyModificationCommandsRes.IDS_EDIT_EDGE_SELECT_PLANE_PROMPT;
            AddCommandState(planeSelectionCommandState);

            // Two separate PointManipulatorsCommandState instances are built with identical
            // settings. They differ only in their identifiers, so code that looks them up must use
            // IDS_EDIT_EDGE_MANIP_STATE or IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE.
            PointManipulatorsCommandState pointManipulatorsCommandState = new PointManipulatorsCommandState(Application, this);
            pointManipulatorsCommandState.UniqueIdentifier = IDS_EDIT_EDGE_MANIP_STATE;
            pointManipulatorsCommandState.SelectionDependent = false;
            pointManipulatorsCommandState.PreviewManipulatorPrompt = BodyModificationCommandsRes.IDS_EDIT_EDGE_PREVIEW_POINT_PROMPT;
            AddCommandState(pointManipulatorsCommandState);

            // This twin state shows the same preview prompt as the first one and is likewise not
            // selection dependent.
            PointManipulatorsCommandState pointManipulatorTwinCommandState = new PointManipulatorsCommandState(Application, this);
            pointManipulatorTwinCommandState.UniqueIdentifier = IDS_EDIT_EDGE_TWIN_POINT_MANIP_STATE;
            pointManipulatorTwinCommandState.SelectionDependent = false;
            pointManipulatorTwinCommandState.PreviewManipulatorPrompt = BodyModificationCommandsRes.IDS_EDIT_EDGE_PREVIEW_POINT_PROMPT;
            AddCommandState(pointManipulatorTwinCommandState);

            //
            // Control definition for user option changes
            //
            OptionsCommandStateForCurvePointType curvePointTypeCommandState = new OptionsCommandStateForCurvePointType(Application, this, true);
            // The curve point type group offers two options, interpolation point and shape point,
            // added in that order.
            curvePointTypeCommandState.UniqueIdentifier = IDS_EDIT_EDGE_CURVE_POINT_TYPE_STATE;
            curvePointTypeCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE;
            // All three option groups set FirePreOptionChange to true.
            curvePointTypeCommandState.FirePreOptionChange = true;

            // The glyph sits at its ideal position with the menu on top. Each option below reuses
            // this GlyphPositionEnum, so it must be set before the options are added.
            curvePointTypeCommandState.GlyphPositionType = OverlayGlyph.Glyph.GlyphPositionTypeEnum.IdealPosition;
            curvePointTypeCommandState.GlyphPositionEnum = GlyphControls.GlyphPositionEnum.Top;
            curvePointTypeCommandState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_INTERPOLATION_POINT, curvePointTypeCommandState.GlyphPositionEnum));
            curvePointTypeCommandState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_CURVE_POINT_TYPE_SHAPE_POINT, curvePointTypeCommandState.GlyphPositionEnum));

            // Shows the options as ribbon buttons and registers the state; its glyph slot is
            // assigned at the end of the method.
            curvePointTypeCommandState.SetUIType(UIRepEnum.RIBBONBUTTONS);
            AddCommandState(curvePointTypeCommandState);

            // The input mode group offers three options: dominant plane, plane and screen.
            GlyphableOptionCommandState editInputModeCommandState = new GlyphableOptionCommandState(Application, this, true);
            editInputModeCommandState.UniqueIdentifier = IDS_EDIT_EDGE_EDIT_INPUT_MODE_STATE;
            editInputModeCommandState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE;
            editInputModeCommandState.GlyphPositionType = OverlayGlyph.Glyph.GlyphPositionTypeEnum.IdealPosition;
            editInputModeCommandState.GlyphPositionEnum = GlyphControls.GlyphPositionEnum.Top;
            editInputModeCommandState.FirePreOptionChange = true;

            // The dominant plane option is the only one added with the extra true argument; the
            // plane and screen options use the shorter overload.
            editInputModeCommandState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_DOMINATE_PLANE, editInputModeCommandState.GlyphPositionEnum), true);
            editInputModeCommandState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_PLANE, editInputModeCommandState.GlyphPositionEnum));
            editInputModeCommandState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_EDIT_INPUT_MODE_SCREEN, editInputModeCommandState.GlyphPositionEnum));
            // The minimum width is 160 here and 145 for the G2 option group.
            editInputModeCommandState.MinWidth = 160;
            editInputModeCommandState.SetUIType(UIRepEnum.RIBBONBUTTONS);
            AddCommandState(editInputModeCommandState);

            // The G2 merge group offers two options, combine and blend, and is laid out the same
            // way as the other option groups.
            GlyphableOptionCommandState g2MergeOptionState = new GlyphableOptionCommandState(Application, this, true);
            g2MergeOptionState.UniqueIdentifier = IDS_EDIT_EDGE_G2MERGE_OPTIONSTATE;
            g2MergeOptionState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION;
            g2MergeOptionState.FirePreOptionChange = true;

            g2MergeOptionState.GlyphPositionType = OverlayGlyph.Glyph.GlyphPositionTypeEnum.IdealPosition;
            g2MergeOptionState.GlyphPositionEnum = GlyphControls.GlyphPositionEnum.Top;

            g2MergeOptionState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_COMBINE, g2MergeOptionState.GlyphPositionEnum));
            g2MergeOptionState.AddCommandStateOption(Statics.GlyphMenuStruct(BodyModificationCommandsRes.IDS_EDIT_EDGE_G2_OPTION_BLEND, g2MergeOptionState.GlyphPositionEnum));
            g2MergeOptionState.MinWidth = 145;
            g2MergeOptionState.SetUIType(UIRepEnum.RIBBONBUTTONS);
            AddCommandState(g2MergeOptionState);

            // The curve network state is built with false as its last constructor argument and
            // does not depend on the selection.
            AliasCurveNetworkCommandState aliasCurveNetworkCommandState = new AliasCurveNetworkCommandState(Application, this, false);
            aliasCurveNetworkCommandState.UniqueIdentifier = IDS_EDIT_EDGE_CURVE_NETWORK_SEL_STATE;
            aliasCurveNetworkCommandState.SelectionDependent = false;
            AddCommandState(aliasCurveNetworkCommandState);

            // The curve evaluation state gets only an identifier and keeps its other settings at
            // their defaults.
            CurveEvaluationCommandState curveEvaluationCommandState = new CurveEvaluationCommandState(Application, this);
            curveEvaluationCommandState.UniqueIdentifier = IDS_EDIT_EDGE_CURVE_EVALUATION_STATE;
            AddCommandState(curveEvaluationCommandState);

            //
            // Create a transformation command state without a ribbon representation.
            //
            TransformationCommandState transformationCommandState = new TransformationCommandState(Application, this);
            // The field is set before AddCommandState so the state is registered with this setting
            // already in place.
            transformationCommandState.mCreateRibbonUIRepresentation = false;
            AddCommandState(transformationCommandState);

            // The triad toggle starts unchecked. It uses the FreeformTriad resource and icon, puts
            // its glyph on the left, and takes its tooltip from GlyphNames.
            GlyphableToggleOptionCommandState editEdgeTriadState = new GlyphableToggleOptionCommandState(Application, this, Freeway.Properties.FreewayResource.FreeformTriad);
            editEdgeTriadState.ControlText = BodyModificationCommandsRes.IDS_EDIT_EDGE_TRIAD_SWITCH;
            editEdgeTriadState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_EDIT_EDGE_TRIAD_SWITCH;
            editEdgeTriadState.UniqueIdentifier = IDS_EDIT_EDGE_TRIAD_SWITCH_STATE;
            editEdgeTriadState.Checked = false;
            editEdgeTriadState.ControlIcon = Freeway.Properties.FreewayResource.FreeformTriadIco;
            editEdgeTriadState.SelectionDependent = false;
            editEdgeTriadState.GlyphPositionType = OverlayGlyph.Glyph.GlyphPositionTypeEnum.IdealPosition;
            editEdgeTriadState.GlyphPositionEnum = GlyphControls.GlyphPositionEnum.Left;
            editEdgeTriadState.GlyphToolTipIdentifier = GlyphNames.EditEdgeTriadGlyphToolTip;
            AddCommandState(editEdgeTriadState);

            // This is the only state given HUDController.
            PercentagePosCommandState percentPosCommandState = new PercentagePosCommandState(Application, this, HUDController);
            percentPosCommandState.UniqueIdentifier = IDS_EDIT_EDGE_PERCENTAGE_STATE;
            AddCommandState(percentPosCommandState);

            // The straighten toggle mirrors the triad toggle: it starts unchecked and is not
            // selection dependent, but it puts its glyph on the right and has its own icon and
            // tooltip.
            GlyphableToggleOptionCommandState straightenEdgeState = new GlyphableToggleOptionCommandState(Application, this, Freeway.Properties.FreewayResource.StraightenEdge);
            straightenEdgeState.ControlText = BodyModificationCommandsRes.IDS_EDIT_EDGE_STRAIGHTEN;
            straightenEdgeState.ControlRibbonGroupName = BodyModificationCommandsRes.IDS_EDIT_EDGE_STRAIGHTEN;
            straightenEdgeState.UniqueIdentifier = IDS_EDIT_EDGE_STRAIGHTEN_STATE;
            straightenEdgeState.Checked = false;
            straightenEdgeState.ControlIcon = Freeway.Properties.FreewayResource.IconStraightenEdge;
            straightenEdgeState.SelectionDependent = false;
            straightenEdgeState.GlyphPositionType = OverlayGlyph.Glyph.GlyphPositionTypeEnum.IdealPosition;
            straightenEdgeState.GlyphPositionEnum = GlyphControls.GlyphPositionEnum.Right;
            straightenEdgeState.GlyphToolTipIdentifier = GlyphNames.EditEdgeStraightenGlyphToolTip;
            AddCommandState(straightenEdgeState);

            // Each call passes the current mGlyphPlacementIndexU and then increments it, while all
            // five share mGlyphPlacementIndexV and the initial offsets. If U starts at 3, the
            // triad gets 3, curve point type 4, input mode 5, G2 merge 6 and straighten 7, and the
            // field ends at 8. So the order of these lines, not the creation order above, sets
            // where the glyphs appear.
            editEdgeTriadState.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
            curvePointTypeCommandState.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
            editInputModeCommandState.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
            g2MergeOptionState.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
            straightenEdgeState.SetGlyphPlacementIndex(mGlyphPlacementIndexU++, mGlyphPlacementIndexV, mGlyphInitOffsetU, mGlyphInitOffsetV);
        }
    }
}
