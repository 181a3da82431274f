// Stand-in for the C++ runtime's vectors, iterators, locales and exceptions as FISketchUtil's native half
// lays them out (32-bit: pointers held in int fields), compiled into FISketchUtil; not the real API.

namespace std
{
    public struct _Container_base0
    {
    }

    public struct _Container_base12
    {
    }

    public struct _Exception_ptr
    {
    }

    public struct _Iterator_base0
    {
    }

    public struct _Iterator_base12
    {
    }

    public struct _Nonscalar_ptr_iterator_tag
    {
    }

    public struct body_allocator
    {
    }

    public struct body_iterator
    {
    }

    public struct body_vector
    {
    }

    public struct const_iterator
    {
    }

    public struct double_allocator
    {
    }

    public struct double_iterator
    {
    }

    public struct double_vector
    {
    }

    public struct double_vector_storage
    {
    }

    public struct exception
    {
    }

    public struct fi
    {
    }

    public struct hg
    {
    }

    public struct iterator_base
    {
    }

    public struct locale
    {
    }

    public struct locale_conv
    {
    }

    public struct locale_id
    {
    }

    public struct locale_impl
    {
    }

    public struct locale_info
    {
    }

    public struct point_allocator
    {
    }

    public struct point_iterator
    {
    }

    public struct point_vector
    {
    }

    public struct point_vector_storage
    {
    }

    public struct runtime_error
    {
    }

    public struct system_error
    {
    }

    public struct ios_base
    {
        public struct failure
        {
        }
    }
}
