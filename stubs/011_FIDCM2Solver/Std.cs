// Stand-in for the C++ runtime's vectors, iterators, locales and exceptions as FIDCM2Solver's native half
// lays them out (32-bit), compiled into FIDCM2Solver; not the real API.

namespace std
{
    internal struct _Bool_struct
    {
    }

    internal struct _Container_base0
    {
    }

    internal struct _Container_base12
    {
    }

    internal struct _Exception_ptr
    {
    }

    internal struct _Iterator_base0
    {
    }

    internal struct _Iterator_base12
    {
    }

    internal struct _Scalar_ptr_iterator_tag
    {
    }

    internal struct ax
    {
    }

    internal struct cg
    {
    }

    internal struct cl
    {
    }

    internal struct ex
    {
    }

    /// <summary>
    /// Empty, where the C++ runtime's std::exception carries a virtual table and a message, so this
    /// struct's size says nothing about the real one.
    /// </summary>
    internal struct exception
    {
    }

    internal struct ey
    {
    }

    internal struct fl
    {
    }

    internal struct fm
    {
    }

    internal struct fn
    {
    }

    internal struct fp
    {
    }

    internal struct fr
    {
    }

    internal struct fs
    {
    }

    internal struct gd
    {
    }

    internal struct ge
    {
    }

    internal struct gf
    {
    }

    internal struct gg
    {
    }

    internal struct gh
    {
    }

    internal struct gk
    {
    }

    internal struct gm
    {
    }

    internal struct locale
    {
    }

    internal struct runtime_error
    {
    }

    internal struct system_error
    {
    }

    internal struct ios_base
    {
        internal struct failure
        {
        }
    }
}
