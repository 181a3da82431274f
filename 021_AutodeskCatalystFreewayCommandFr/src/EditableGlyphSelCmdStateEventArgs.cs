using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Raised by the editable glyph selection state: a profile selected or unselected, activated,
    /// the others deactivated, the profiles reordered, or a typed position refused; with both
    /// lists of profiles and the active one.
    /// </summary>
    public class EditableGlyphSelCmdStateEventArgs : CommandStateEventArgs
    {
        public enum SelectionStateContext
        {
            Selected,
            UnSelected,
            ProfileActivated,
            DeActiveOtherProfiles,
            Reordered,
            ReachedInvalid
        }

        public SelectionStateContext mSelectionStateContext;
        public List<ProfileUIData> mProfileType1;
        public List<ProfileUIData> mProfileType2;
        public ProfileUIData mActiveProfile;

        public EditableGlyphSelCmdStateEventArgs(List<ProfileUIData> profileType1, List<ProfileUIData> profileType2,
            SelectionStateContext context, ProfileUIData activeProfile)
        {
            mProfileType1 = profileType1;
            mProfileType2 = profileType2;
            mSelectionStateContext = context;
            mActiveProfile = activeProfile;
        }
    }

    /// <summary>
    /// Raised by a path builder state: the path or the point on it changing, or changed.
    /// </summary>
    public class PathBuilderCmdStateEventArgs : CommandStateEventArgs
    {
        public enum CmdEventContext
        {
            PathChanging,
            PathChanged
        }

        public CmdEventContext mContextArg;
        public List<Curve3d> mOutputCurves;
        public Point3d mCurrentPos;

        public PathBuilderCmdStateEventArgs(CmdEventContext context, List<Curve3d> outputCurves, Point3d currentPos)
        {
            mContextArg = context;
            mOutputCurves = outputCurves;
            mCurrentPos = currentPos;
        }
    }
}
