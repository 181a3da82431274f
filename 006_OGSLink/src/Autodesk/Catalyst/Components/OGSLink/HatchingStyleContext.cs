using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// The plane a hatching style caps: a point on it and its normal. Capping keys order by these.
    /// </summary>
    internal class HatchingStyleContext
    {
        internal Point3d pointOnPlane;
        internal Vector3d normal;
    }
}
