using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;

using Autodesk.Catalyst.Components.Framework.Objects;
// Resharper disable RedundantUsingDirective

// ReSharper restore RedundantUsingDirective
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using Curve3d = Autodesk.Catalyst.Components.Core.Math.Curve3d;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    ///  
    /// <summary>
    /// Event arguments sent by the point-on-path modifier, telling
    /// whether the position along the path is changing or the change has ended.
    /// </summary>
    ///  
    internal class PointOnPathModifierEventArgs : ModifierEventArgs
    {
        /// <summary>
        /// PathChanging is sent while the position is still moving, and PathChangeEnd once the
        /// change is finished, so listeners can tell live updates from the final one.
        /// </summary>
        internal enum ArgContext
        {
            Idle,
            PathChanging,
            PathChangeEnd
        }

        internal ArgContext mArgContext;

        internal PointOnPathModifierEventArgs(ArgContext context)
        {
            mArgContext = context;
        }
    }


    ///  
    /// <summary>
    /// It holds the input parameters for the modifier used by the spline command 'PointOnPath' family.
    /// </summary>
    ///  
    public class DataForPointOnPathModifier : DataForModifier
    {
        /// <summary>
        /// The curve list is stored by reference, not copied, so later edits by the caller show up
        /// here.
        /// </summary>
        public List<Curve3d> mInputCurves;
        public PathBuildingStatus mPathBuildingStatus;
        public bool mFullPath;
        public bool mConsiderCurvesAsComposite;
        /// <summary>
        /// This is left null by the three-argument constructor, so readers must allow for no snap
        /// points.
        /// </summary>
        public List<Point3d> mSnapPoints;
        public bool mDisplayDistance = false;
        public bool mInitialCurrentPosition = false;
        /// <summary>
        /// This value is meant to be read only when mInitialCurrentPosition is true; otherwise it
        /// stays at the origin.
        /// </summary>
        public Point3d mCurrentPosition = Point3d.kOrigin;

        public DataForPointOnPathModifier
                    (List<Curve3d> inputCurves, PathBuildingStatus pathStatus, bool fullPath)
        {
            mPathBuildingStatus = pathStatus;
            mInputCurves = inputCurves;
            mFullPath = fullPath;
        }

        /// <summary>
        /// This overload differs from the one above only in also storing snap points.
        /// </summary>
        public DataForPointOnPathModifier
                    (List<Curve3d> inputCurves, PathBuildingStatus pathStatus,
                     bool fullPath, List<Point3d> snapPoints)
        {
            mPathBuildingStatus = pathStatus;
            mInputCurves = inputCurves;
            mFullPath = fullPath;
            mSnapPoints = snapPoints;
        }
    }
}
