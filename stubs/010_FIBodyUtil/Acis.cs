// Stand-in for the solid modelling kernel's native types that FIBodyUtil uses (entities, entity lists,
// positions and vectors, exceptions), compiled into FIBodyUtil; not the real API. A face keeps whether it is
// planar or a reblend fillet, its plane, radius and edges; an edge its ends, length, tangency and faces; a
// list its entities.

internal struct ENTITY
{
}

internal struct BODY
{
}

internal unsafe struct FACE
{
    public bool plane;
    public bool reblend;
    public double radius;
    public ASM.position root;
    public ASM.vector normal;
    public int edgeCount;
    public fixed long edges[8];
}

internal unsafe struct EDGE
{
    public ASM.position start;
    public ASM.position end;
    public double length;
    public bool tangent;
    public int faceCount;
    public fixed long faces[2];
}

internal struct VERTEX
{
    public ASM.position position;
}

internal unsafe struct ENTITY_LIST
{
    public int count;
    public fixed long items[16];
}

internal struct acis_exception
{
}

internal struct error_info
{
}

namespace ASM
{
    internal struct position
    {
        public double x;
        public double y;
        public double z;
    }

    internal struct vector
    {
        public double x;
        public double y;
        public double z;
    }

    internal struct unit_vector
    {
        public double x;
        public double y;
        public double z;
    }
}
