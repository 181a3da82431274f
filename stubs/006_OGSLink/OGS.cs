// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS
{
    public struct AImageManager { }
    public struct Color { }
    public struct Color4d { }
    public struct WorldBoundingBoxRoot { }
    public struct ak { }
    public struct ei { }
    public struct ej { }
    public struct ek { }
    public struct eq { }
    public struct et { }
    public struct eu { }
    public struct ex { }
    public struct ey { }
    public struct oh { }
    public struct pe { }
    public struct pk { }
    public struct pl { }
    public struct qr { }
    public struct qu { }
    public struct qv { }

    public struct IBaseRaster { }
    public struct FormatDesc { }

    /// <summary>Three floats, X, Y and Z.</summary>
    public struct Float3
    {
        public float X;
        public float Y;
        public float Z;

        public Float3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>Three doubles, X, Y and Z.</summary>
    public struct Double3
    {
        public double X;
        public double Y;
        public double Z;

        public Double3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct _bvec4 { }
    public struct qn { }
    public struct gp { }
}
