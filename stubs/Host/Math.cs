// Working replacement of the platform's math namespace: the members parts 004 and 005 call that the
// shared file lacks (real formulas).
using System.Globalization;

namespace Autodesk.Catalyst.Components.Core.Math
{
    public partial struct Point3d
    {
        /// <summary>The coordinates written with the given number of decimals.</summary>
        public string ToString(int precision)
        {
            string format = "F" + precision;
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
    }

    public partial struct Vector3d
    {
        /// <summary>The components written with the given number of decimals.</summary>
        public string ToString(int precision)
        {
            string format = "F" + precision;
            return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ", " + z.ToString(format, CultureInfo.InvariantCulture) + ")";
        }
    }
}
