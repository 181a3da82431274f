namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Shared by the floor reflection and floor shadow agents.
    /// </summary>
    internal static class FloorEffectsUtility
    {
        /// <summary>
        /// The floor plane, named by the up axis it faces.
        /// </summary>
        internal enum PlaneOrientation
        {
            PositiveZ,
            NegativeZ,
            PositiveX,
            NegativeX,
            PositiveY,
            NegativeY
        }
    }
}
