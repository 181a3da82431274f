// Stand-in for the platform's body modification settings (symmetry, lock mode, curvature display, and the
// curvature comb's density and scale); not the real API. They hold what was set.
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Settings
{
    public partial class BodyModificationSettings : FrameworkSettings
    {
        public const string UniqueId = "BodyModificationSettings";

        public bool SymmetryEnabled { get; set; }
        public bool LockModeEnabled { get; set; }
        public bool CurvatureDisplayingEnabled { get; set; }
        public int Density { get; set; }
        public double Scale { get; set; }
    }
}
