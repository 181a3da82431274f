// Stand-in for the solid modelling kernel's native types that FIBodyUtil uses (entities, entity lists,
// positions and vectors, exceptions), compiled into FIBodyUtil; not the real API. A body keeps its faces, the
// edge of a wire body, the vertex of an acorn body and its volume; a face whether it is planar, cylindrical,
// conical or a reblend fillet, its plane or axis, radius, area, body and edges; an edge its ends, end
// vertices, length, tangency and faces; a vertex its position and edges; a list its entities.

internal struct ENTITY
{
}

internal unsafe struct BODY
{
    public int faceCount;
    public fixed long faces[16];
    public long edge;
    public long vertex;
    public double volume;
}

internal unsafe struct FACE
{
    public bool plane;
    public bool reblend;
    public bool cylinder;
    public bool cone;
    public bool reversed;
    public double radius;
    public double area;
    public ASM.position root;
    public ASM.vector normal;
    public ASM.vector axis;
    public long body;
    public int edgeCount;
    public fixed long edges[8];
}

internal unsafe struct EDGE
{
    public ASM.position start;
    public ASM.position end;
    public long startVertex;
    public long endVertex;
    public double length;
    public bool tangent;
    public int faceCount;
    public fixed long faces[2];
}

internal unsafe struct VERTEX
{
    public ASM.position position;
    public int edgeCount;
    public fixed long edges[8];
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
