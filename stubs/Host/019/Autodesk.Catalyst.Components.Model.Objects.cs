// Stand-in for the platform's model objects as part 019 reads them: an instance's placement in its parent and
// its material, a camera's projection and scene; not the real API. Properties hold what was set.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ComponentInstance
    {
        public Matrix3d ChildToParentTransform { get; set; } = Matrix3d.Identity;
        public ProteinMaterial ProteinMaterial { get; set; }
        public ProteinMaterialResolution ProteinMaterialResolution { get; set; }
    }

    public partial class Camera
    {
        public CameraProjection Projection { get; set; }
        public Autodesk.Catalyst.Components.Display.Scene.Scene Scene { get; set; }
    }
}
