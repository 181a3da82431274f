// Stand-in for the platform's model objects as part 019 reads them: an instance's placement in its parent, and
// sketches; not the real API. Properties hold what was set.
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ComponentInstance
    {
        public Matrix3d ChildToParentTransform { get; set; } = Matrix3d.Identity;
    }

    public partial class Sketch
    {
    }
}
