// Members of the working replacement of Autodesk.Catalyst.Components.Core.Math that the command framework
// (021) calls and main's math file lacks: the length of a circular arc between two parameters, and the 2D
// line type the snap code tests for. Real formulas.
namespace Autodesk.Catalyst.Components.Core.Math
{
    public partial class CircArc3d
    {
        /// <summary>The arc length between two angle parameters: radius times the angle swept.</summary>
        public double length(double fromParam, double toParam, double tolerance)
        {
            return mRadius * System.Math.Abs(toParam - fromParam);
        }
    }

    /// <summary>An unbounded 2D line.</summary>
    public partial class Line2d : Entity2d
    {
    }
}
