// Stand-in for the platform's component-instance traits (Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits)
// read by folder 012's storyboard export.
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits
{
    public partial class TransformationTrait : ITrait { public Matrix3d Value { get; set; } }
    public partial class ScalingTrait : ITrait { public Matrix3d Value { get; set; } }
    public partial class MaterialTrait : ITrait { public Material Value { get; set; } }
    public partial class VisibleTrait : ITrait { public bool Value { get; set; } }
    public partial class OpacityTrait : ITrait { public float Value { get; set; } }
}
