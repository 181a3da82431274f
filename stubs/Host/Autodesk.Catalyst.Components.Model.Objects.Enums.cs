// Stand-in for the platform's enums of Autodesk.Catalyst.Components.Model.Objects used by folder 012.
namespace Autodesk.Catalyst.Components.Model.Objects
{
    public enum MaterialResolution
    {
        InheritMaterial,
        KeepMaterialAssignment,
    }
}
