// Stand-in for the platform's component-instance traits (Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits)
// read by folder 012's storyboard export.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits
{
    public partial class TransformationTrait : Trait<Matrix3d>
    { }
    public partial class ScalingTrait : Trait<Matrix3d>
    { }
    public partial class MaterialTrait : Trait<Material>
    { }
    public partial class VisibleTrait : Trait<bool>
    { }
    public partial class OpacityTrait : Trait<float>
    { }
}
