// Stand-in for the platform's Autodesk.Catalyst.Components.Model.Objects (model document, sheets, components),
// with the members folder 012 (DWF translator) calls.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class ModelDocument
    {
        public object ActiveModelSheet { get; set; }
    }

    public partial class ModelSheet3D
    {
        public Model Model { get; set; }
    }

    public partial class Model
    {
        public ComponentDefinition ComponentDefinition { get; set; }
    }

    public partial class ComponentDefinition
    {
        public MaterialResolution MaterialResolution { get; set; }
        public List<ComponentInstance> ReferencedComponentInstances { get; } = new List<ComponentInstance>();
        public Bodies Bodies { get; set; }
    }

    public partial class ComponentInstance
    {
        public ComponentDefinition Child { get; set; }
        public MaterialResolution MaterialResolution { get; set; }
        public bool Visible { get; set; }
    }
}
