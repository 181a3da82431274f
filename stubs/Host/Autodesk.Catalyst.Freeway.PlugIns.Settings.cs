// Stand-in for the Freeway sketch settings (Autodesk.Catalyst.Freeway.PlugIns.Settings): whether sketch
// dimensions are shown; registered in the application's settings under UniqueId. Not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Settings
{
    public partial class SketchSettings : FrameworkSettings
    {
        public static readonly string UniqueId = "SketchSettings";

        public override string UniqueIdentifier { get { return UniqueId; } }

        public bool DimensionVisible { get; set; }
    }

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
