using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Traits.CameraTraits
{
    /// <summary>
    /// TraitType containing the camera projection type: Orthographic or Perspective
    /// </summary>
    public class ProjectionTraitType : UShortTraitType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal ProjectionTraitType() : base("Components-Model-Camera-Projection", "Projection") { }

        #region Singleton
        /// <summary>
        /// singleton instance of ProjectionTraitType
        /// </summary>
        internal static ProjectionTraitType Instance = new ProjectionTraitType();
        #endregion // Singleton
    }
}
