// Stand-in for the solid modelling kernel's and geometry library's native types that FIFreeformCommonModel
// uses (edges, faces, positions, vectors, points, exceptions), compiled into FIFreeformCommonModel; not the
// real API.

public struct EDGE
{
}

public struct FACE
{
}

public struct acis_exception
{
}

public struct AcGePoint3d
{
    public double x;
    public double y;
    public double z;
}

public struct AcGeVector3d
{
    public double x;
    public double y;
    public double z;
}

namespace ASM
{
    public struct position
    {
    }

    public struct vector
    {
    }
}
