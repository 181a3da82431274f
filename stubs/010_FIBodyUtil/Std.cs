// Stand-in for the C++ runtime's containers, iterators, strings and exceptions as FIBodyUtil's native half
// lays them out (32-bit: pointers held in int fields), compiled into FIBodyUtil; not the real API.

/// <summary>Six doubles: x min, x max, y min, y max, z min, z max.</summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 48)]
internal struct BoundingBox
{
}

internal struct StringStorage
{
}

internal struct ElementRecord
{
}

internal struct DdVector
{
}

internal struct DoubleRangeAllocator
{
}

internal struct DynamicArray
{
}

internal struct Point3dRangeAllocator
{
}

internal struct CurvePointerRangeAllocator
{
}

internal struct NodeAddress
{
}

internal struct SetCountHolder
{
}

internal struct SetIterator
{
}

internal struct SetNodeAllocator
{
}

internal struct SetNodePointer
{
}

internal struct SetSizeHolder
{
}

internal struct TreeNodeAllocator
{
}

internal struct CurveAllocator
{
}

internal struct CharAllocator
{
}

internal struct FaceAllocator
{
}

internal struct ListIterator
{
}

internal struct ListIteratorHolder
{
}

internal struct ListHead
{
}

internal struct DoubleIterator
{
}

internal struct DoubleIteratorHolder
{
}

internal struct AllocatorRef
{
}

internal struct AllocatorArgTag
{
}

internal struct AllocatorWrapper
{
}

internal struct AllocatorArg
{
}

internal struct NodePointerHolder
{
}

internal struct DoubleVector
{
}

internal struct Point3dVector
{
}

internal struct ElementAllocator
{
}

internal struct DoubleAllocator
{
}

internal struct PositionAllocator
{
}

internal struct Point3dAllocator
{
}

internal struct NodeAllocator
{
}

internal struct MapNodeAllocator
{
}

internal struct TreeHeadAllocator
{
}

internal struct TreeAllocator
{
}

internal struct SetNodeSlotAllocator
{
}

internal struct SetAllocator
{
}

internal struct al
{
}

internal struct dg
{
}

internal struct di
{
}

internal struct ei
{
}

internal struct fp
{
}

namespace ff
{
    internal struct _Node
    {
    }
}

namespace fk
{
    internal struct _Node
    {
    }
}

namespace fo
{
    internal struct _Node
    {
    }
}

namespace fu
{
    internal struct _Node
    {
    }
}

namespace std
{
    internal struct _Container_base0
    {
    }

    internal struct _Container_base12
    {
    }

    internal struct _Iterator_base0
    {
    }

    internal struct _Iterator_base12
    {
    }

    internal struct _Exception_ptr
    {
    }

    internal struct _Scalar_ptr_iterator_tag
    {
    }

    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    internal struct EmptyAllocator
    {
    }

    internal struct EntityList
    {
    }

    internal struct EntityListIterator
    {
    }

    internal struct EntityListPosition
    {
    }

    internal struct IntList
    {
    }

    internal struct IntListIterator
    {
    }

    internal struct IntListPosition
    {
    }

    internal struct SetContainer
    {
    }

    internal struct TreeContainer
    {
    }

    internal struct TreeIterator
    {
    }

    internal struct TreeIteratorPosition
    {
    }

    internal struct TreeValue
    {
    }

    /// <summary>
    /// Empty here, with no fields or members, whereas the C++ runtime's std::exception is
    /// polymorphic and has a virtual what() that returns a message; this stub holds no message.
    /// </summary>
    internal struct exception
    {
    }

    /// <summary>
    /// Empty in this stub, while the real std::runtime_error is built from a message string that
    /// its what() later returns.
    /// </summary>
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

    internal struct locale
    {
        internal struct facet
        {
        }
    }
}
