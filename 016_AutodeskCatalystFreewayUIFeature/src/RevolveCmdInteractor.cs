/*
 * Runs the revolve command as two selection steps, a profile and then an axis. Each select or
 * unselect event stores the latest pick of its step in mProfile or mAxis. Validation needs both
 * picks and a straight axis, and it switches Apply on or off to match. ExecuteRequest then sends
 * one revolve request to the document, in the active component, for a solid or a surface as chosen
 * at construction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FIRequests;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.UI.FeatureCommands
{
    /// <summary>
    /// The kind of body a feature command makes.
    /// </summary>
    public enum eOutPutBodyType
    {
        /// <summary>
        /// ExecuteRequest asks for a solid only for eSolid; eSurface gives a surface body.
        /// </summary>
        eSolid,
        eSurface
    }

    /// <summary>
    /// Turns a profile (a sketch profile or a planar face) a full turn about an axis (a straight
    /// edge, a work axis or a sketch line) and issues the revolve request to the document.
    /// </summary>
    public class RevolveCmdInteractor : FreewayCmdInteractor
    {
        internal const string IDS_REVOLVE_PROFILE_SEL_STATE = "RevolveProfileSelSet";
        internal const string IDS_REVOLVE_AXIS_SEL_STATE = "RevolveAxisSelSet";

        /// <summary>
        /// The profile state and the context-menu criteria both use this filter, so they accept the
        /// same kinds of pick.
        /// </summary>
        private const SelectionCommandState.SelectionCmdStateFilter ProfileFilter =
            SelectionCommandState.SelectionCmdStateFilter.SketchProfile | SelectionCommandState.SelectionCmdStateFilter.PlanarFace;
        /// <summary>
        /// This filter also accepts curved edges and sketch curves. GetAxisLine turns them down
        /// later, so such a pick is kept but Apply stays off.
        /// </summary>
        private const SelectionCommandState.SelectionCmdStateFilter AxisFilter =
            SelectionCommandState.SelectionCmdStateFilter.Edge | SelectionCommandState.SelectionCmdStateFilter.WorkAxis |
            SelectionCommandState.SelectionCmdStateFilter.SketchCurve;

        private eOutPutBodyType mOutputBodyType;
        /// <summary>
        /// Each of these two fields holds the latest pick of its state. It is null before any pick
        /// and goes back to null when an unselect leaves the set empty.
        /// </summary>
        private PathedObject mProfile;
        private PathedObject mAxis;

        public RevolveCmdInteractor(Application app, FreewayDocument doc, RevolveCommand cmd, eOutPutBodyType outputBodyType)
            : base(app, doc, cmd)
        {
            mOutputBodyType = outputBodyType;
        }

        /// <summary>
        /// The context menu offers the revolve for one profile.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation(eOutPutBodyType outputBodyType)
        {
            // Only the profile filter is listed here; no axis criterion is given.
            List<SelectionStateInfo> criteria = new List<SelectionStateInfo>();
            criteria.Add(new SelectionStateInfo(ProfileFilter, false));
            return criteria;
        }

        protected override void CreateCommandStates()
        {
            SelectionCommandState profileState = new SelectionCommandState(Application, this, IDS_REVOLVE_PROFILE_SEL_STATE, true);
            profileState.SetSelectionCmdStateFilter(ProfileFilter);
            profileState.UniqueIdentifier = IDS_REVOLVE_PROFILE_SEL_STATE;
            profileState.MultiSelection = false;
            // The command starts by asking for the profile.
            profileState.DefaultActive = true;
            AddCommandState(profileState);

            SelectionCommandState axisState = new SelectionCommandState(Application, this, IDS_REVOLVE_AXIS_SEL_STATE, false);
            axisState.SetSelectionCmdStateFilter(AxisFilter);
            axisState.UniqueIdentifier = IDS_REVOLVE_AXIS_SEL_STATE;
            axisState.MultiSelection = false;
            AddCommandState(axisState);
        }

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent)
        {
            // The axis is asked for once the profile is picked.
            QueryNextSelectionStateOnCompletionArgs queryNext = cmdEvent as QueryNextSelectionStateOnCompletionArgs;
            if (queryNext != null)
            {
                // Only the profile state names a next state. When the axis state completes, the
                // next-state field is left as it is.
                if (sender == GetCommandState(IDS_REVOLVE_PROFILE_SEL_STATE))
                    queryNext.mNextSelStateToActivate = GetCommandState(IDS_REVOLVE_AXIS_SEL_STATE) as SelectionCommandState;
                return;
            }

            SelectionCommandStateEventArgs selectionEvent = cmdEvent as SelectionCommandStateEventArgs;
            if (selectionEvent == null)
                return;
            // Only select and unselect events change the stored picks.
            if (selectionEvent.mSelectionStateContext != SelectionCommandStateEventArgs.SelectionStateContext.Selected &&
                selectionEvent.mSelectionStateContext != SelectionCommandStateEventArgs.SelectionStateContext.UnSelected)
                return;

            SelectionSet selectionSet = (sender as SelectionCommandState).GetSelectionSet();
            // The last entry of the set is taken. An empty set gives null, which clears the stored
            // pick so validation fails.
            PathedObject picked = selectionSet != null && selectionSet.Count > 0 ? selectionSet[selectionSet.Count - 1] : null;
            if (sender == GetCommandState(IDS_REVOLVE_PROFILE_SEL_STATE))
                mProfile = picked;
            else if (sender == GetCommandState(IDS_REVOLVE_AXIS_SEL_STATE))
                mAxis = picked;
        }

        protected override bool ValidateInputsForRequest(bool preview)
        {
            // The null checks must come before GetAxisLine, which reads the axis object at once. A
            // curved axis gives null here and keeps Apply disabled.
            bool ready = mProfile != null && mAxis != null && GetAxisLine(mAxis) != null;
            ReadyForApply(ready);
            return ready;
        }

        /// <summary>
        /// A full turn of the profile about the axis, as a solid or a surface body.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus stat)
        {
            // The inputs are checked again before any request is built. Nothing is sent when the
            // profile or axis is missing or the axis is curved.
            if (!ValidateInputsForRequest(preview))
                return;
            FreewayDocument doc = Document as FreewayDocument;
            // With no 3D sheet or creation context, the component is null and the request gets
            // null.
            FreewayComponent component = doc.Sheet3D != null && doc.Sheet3D.Freeway3DCreationContext != null ?
                doc.Sheet3D.Freeway3DCreationContext.ActiveComponent : null;

            FIRevolveRequest request = new FIRevolveRequest(doc, component, preview);
            request.Profile = mProfile;
            request.Axis = GetAxisLine(mAxis);
            // 2π radians is 360 degrees, a full turn.
            request.Angle = 2.0 * Math.PI;
            request.Solid = mOutputBodyType == eOutPutBodyType.eSolid;
            doc.ProcessChangeRequest(request, ref stat);
        }

        /// <summary>
        /// The line of a straight axis in world space; null for a curved one.
        /// </summary>
        private static Line3d GetAxisLine(PathedObject axis)
        {
            object obj = axis.Object;
            Curve3d curve = null;
            // A work axis returns its location as it is, without the occurrence transform that
            // edges and sketch curves get below.
            if (obj is WorkAxis)
                return (obj as WorkAxis).Location;
            if (obj is Edge)
                curve = (obj as Edge).Curve;
            else if (obj is SketchCurve)
                curve = (obj as SketchCurve).Curve3d;
            LinearEnt3d linear = curve as LinearEnt3d;
            // Only a linear curve makes an axis. A circular edge, for example, is not a
            // LinearEnt3d and gives null.
            if (linear == null)
                return null;
            // The axis is rebuilt as a line from its point and direction. The net transformation
            // of the pick's occurrence path then moves it into world space.
            Line3d line = new Line3d(linear.pointOnLine, linear.direction);
            return line.transformBy(new FreewayOccurrencePath(axis).NetTransformation) as Line3d;
        }
    }
}
