using System;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// The worlds of a scene, one for each shader agent that draws it.
    /// </summary>
    internal class SceneWorlds
    {
        /// <summary>
        /// Makes the id a shader agent is registered under from its shader factory's identifier,
        /// so that the same factory always gives the same agent id.
        /// </summary>
        internal static UString GenShaderAgentID(ref Guid shaderId)
        {
            return new UString("ShaderAgent" + shaderId.ToString("B"));
        }
    }
}
