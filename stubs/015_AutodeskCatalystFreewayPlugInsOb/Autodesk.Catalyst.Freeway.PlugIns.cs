// Stand-in for the platform's Freeway material transaction: giving objects a material as an undoable step;
// compiled into part 015's assembly; not the real API. Redo gives the component instances and bodies of the
// paths the material and keeps what it was handed; Undo gives them back the materials they had.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns
{
    public partial class FreewayApplyProteinMaterialTransaction : FreewayTransaction
    {
        public FreewayApplyProteinMaterialTransaction(FreewayDocument document, List<PathedObject> paths, List<ProteinMaterial> oldMaterials, ProteinMaterial material)
            : base(document, false)
        {
            Paths = paths;
            OldMaterials = oldMaterials;
            Material = material;
        }

        public List<PathedObject> Paths { get; private set; }
        public List<ProteinMaterial> OldMaterials { get; private set; }
        public ProteinMaterial Material { get; private set; }

        public override void Redo()
        {
            foreach (PathedObject path in Paths)
            {
                ComponentInstance instance = path.Object as ComponentInstance;
                if (instance != null)
                    instance.ProteinMaterial = Material;
                Body body = path.Object as Body;
                if (body != null)
                    body.ProteinMaterial = Material;
            }
        }

        public override void Undo()
        {
            for (int i = 0; i < Paths.Count && i < OldMaterials.Count; i++)
            {
                ComponentInstance instance = Paths[i].Object as ComponentInstance;
                if (instance != null)
                    instance.ProteinMaterial = OldMaterials[i];
                Body body = Paths[i].Object as Body;
                if (body != null)
                    body.ProteinMaterial = OldMaterials[i];
            }
        }
    }
}
