// Stand-in for the solid modelling kernel's native types that FISketchUtil's native half uses (bodies,
// positions, vectors, boxes, versions and times, exceptions, thread-local ints), compiled into
// FISketchUtil; not the real API.

public struct BODY
{
}

public struct acis_exception
{
}

public struct entity_version
{
}

public struct abs_time
{
}

public struct delta_time
{
}

public struct time_val
{
}

namespace ASM
{
    public struct position
    {
    }

    public struct vector
    {
    }

    public struct unit_vector
    {
    }

    public struct box
    {
    }
}

namespace asmMT
{
    public struct thread_int
    {
    }
}
