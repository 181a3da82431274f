using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// The curvature displays of an edge, as flags: each one set adds its component.
    /// </summary>
    [Flags]
    public enum CurvatureDisplayMode
    {
        None = 0,
        Comb = 0x1,
        Outline = 0x2,
        Shade = 0x4,
        MinMaxRadius = 0x8,
        Default = Comb | Outline
    }

    /// <summary>
    /// How a termination is given: through all, up to an entity, or by a distance.
    /// </summary>
    public enum TerminationType
    {
        All,
        To,
        Distance
    }
}
