// Stand-in for the freeform kernel's topology tags; not the real API.
namespace Autodesk.Catalyst.Freeway.Components.FITag
{
    /// <summary>The identifier of a tagged body, face, edge or vertex.</summary>
    public enum TagIdType : uint
    {
        kNull = 0,
    }
}
