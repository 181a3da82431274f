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

    /// <summary>
    /// How a circular pattern spreads: over the full circle, over an angle from the reference, or
    /// over an angle symmetric about it.
    /// </summary>
    public enum CircularPatternType
    {
        Full,
        Angle,
        Mid
    }

    /// <summary>
    /// How a rectangular pattern is placed: over an extent (symmetric about its reference where
    /// asked), or between two given positions.
    /// </summary>
    public enum RectangularPatternType
    {
        Extent,
        Between
    }

    /// <summary>
    /// How a pattern along a path spreads: its copies fitted over the distance, or along the
    /// whole path.
    /// </summary>
    public enum PathPatternType
    {
        Fit,
        Path
    }

    /// <summary>
    /// How the copies of a pattern along a path are turned.
    /// </summary>
    public enum PathPatternOrientationType
    {
        Identical
    }

    /// <summary>
    /// How the path of a point-on-path handle changed since it was last drawn.
    /// </summary>
    public enum PathBuildingStatus
    {
        kUnChanged,
        kIncreased,
        kDecreased,
        kPathStillBeingBuilt
    }
}
