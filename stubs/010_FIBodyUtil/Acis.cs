// Stand-in for the solid modelling kernel's native types that FIBodyUtil uses (entities, entity lists,
// positions and vectors, exceptions), compiled into FIBodyUtil; not the real API.

internal struct ENTITY
{
}

internal struct BODY
{
}

internal struct FACE
{
}

internal struct EDGE
{
    public ASM.position start;
    public ASM.position end;
    public double length;
}

internal struct VERTEX
{
    public ASM.position position;
}

internal struct ENTITY_LIST
{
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
