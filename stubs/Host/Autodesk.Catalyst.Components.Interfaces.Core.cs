// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Core namespace: only what the OGS link calls.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public partial interface IVisitableGeometry
    {
    }

    public partial interface IGeometryVisitor
    {
    }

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
