// Stand-in for the platform's appearance (protein) materials of a document, as part 019 uses them: a material
// named by its asset definition, the document's list of them, and how an instance takes its material; and the
// display materials with their colours as set; not the real API.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public partial class ProteinMaterial
    {
        public ProteinMaterial(ProteinMaterials owner, string assetDefinitionName, string assetLibraryIdentifier)
        {
            AssetDefinitionName = assetDefinitionName;
            AssetLibraryIdentifier = assetLibraryIdentifier;
        }

        public string AssetDefinitionName { get; private set; }
        public string AssetLibraryIdentifier { get; private set; }
    }

    /// <summary>The materials a document uses.</summary>
    public partial class ProteinMaterials
    {
        private readonly List<ProteinMaterial> mMaterials = new List<ProteinMaterial>();

        public int Count { get { return mMaterials.Count; } }

        public ProteinMaterial FindByAssetDefinitionName(string name)
        {
            return mMaterials.Find(m => m.AssetDefinitionName == name);
        }

        /// <summary>The document's material of the same asset, or the one given, which the document then uses.</summary>
        public ProteinMaterial UseSimilar(ProteinMaterial material)
        {
            ProteinMaterial existing = FindByAssetDefinitionName(material.AssetDefinitionName);
            if (existing != null)
                return existing;
            mMaterials.Add(material);
            return material;
        }
    }

    /// <summary>A display material: its colours, opacity and glossiness, as set.</summary>
    public partial class Material
    {
        public Material() { }

        public Material(Materials owner) { }

        public System.Drawing.Color DiffuseColor { get; set; }
        public System.Drawing.Color AmbientColor { get; set; }
        public System.Drawing.Color EmissiveColor { get; set; }
        public System.Drawing.Color SpecularColor { get; set; }
        public double Opacity { get; set; }
        public double Glossiness { get; set; }
    }

    /// <summary>The display materials of a document.</summary>
    public partial class Materials
    {
    }

    public enum ProteinMaterialResolution
    {
        Inherit,
        Override,
    }
}
