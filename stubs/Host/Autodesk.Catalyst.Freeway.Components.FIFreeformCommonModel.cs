// Stand-in for the freeform kernel's mirror values as part 019 compares them: how a point is mirrored and the
// kinds of mirror of an edge; not the real API.
namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
    public enum MirrorBehavior
    {
        EditPoint,
        ConrolPoint,
    }

    public static partial class AliasValues
    {
        public enum MirrorType
        {
            kMirrorTypeFirstId,
            kMirrorTypeSymmetric,
            kMirrorTypeUserDefined,
        }
    }
}
