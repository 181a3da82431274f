// Stand-in for the C++ runtime's containers, iterators, allocators, strings, locales and exceptions as
// FIFreeformCommonModel's native half lays them out (32-bit: pointers held in int fields), compiled into
// FIFreeformCommonModel; not the real API.

namespace std
{
    public struct BlankHandleRecord
    {
    }

    public struct BlankIteratorRecord
    {
    }

    public struct BlankListRecord
    {
    }

    public struct BlankMapRecord
    {
    }

    public struct BlankQueueRecord
    {
    }

    public struct BlankSetRecord
    {
    }

    public struct BlankStackRecord
    {
    }

    public struct BlankStringRecord
    {
    }

    public struct BlankTreeRecord
    {
    }

    public struct BlankValueRecord
    {
    }

    public struct BlankVectorRecord
    {
    }

    public struct BlockCursor
    {
    }

    public struct BlockIterator
    {
    }

    public struct BlockList
    {
    }

    public struct BlockVector
    {
    }

    public struct CoedgeVector
    {
    }

    public struct DoubleCursor
    {
    }

    public struct DoubleIterator
    {
    }

    public struct DoubleVector
    {
    }

    public struct DynamicCString
    {
    }

    public struct DynamicIString
    {
    }

    public struct EdgeCursor
    {
    }

    public struct EdgeIterator
    {
    }

    public struct EdgeNodeIterator
    {
    }

    public struct EdgeNodeListOwner
    {
    }

    public struct EdgeVector
    {
    }

    public struct EmptyValue
    {
    }

    public struct FITagCallback
    {
    }

    public struct FaceCursor
    {
    }

    public struct FaceIterator
    {
    }

    public struct FaceList
    {
    }

    public struct FaceVector
    {
    }

    public struct FinVector
    {
    }

    public struct FloatVector
    {
    }

    public struct Handle
    {
    }

    public struct IntCursor
    {
    }

    public struct IntIterator
    {
    }

    public struct IntNodeVector
    {
    }

    public struct IntVector
    {
    }

    public struct ListHandle
    {
    }

    public struct LoopVector
    {
    }

    public struct NodeVector
    {
    }

    public struct NodeVectorStorage
    {
    }

    public struct Point3dCursor
    {
    }

    public struct Point3dIterator
    {
    }

    public struct Point3dVector
    {
    }

    public struct PointBuffer
    {
    }

    public struct PointIndexVector
    {
    }

    public struct ShellCursor
    {
    }

    public struct ShellIterator
    {
    }

    public struct ShellList
    {
    }

    public struct ShellVector
    {
    }

    public struct Vector3dCursor
    {
    }

    public struct Vector3dIterator
    {
    }

    public struct VectorBuffer
    {
    }

    public struct VectorImpl
    {
    }

    public struct VectorRange
    {
    }

    public struct _Container_base0
    {
    }

    /// <summary>
    /// Empty here, unlike the C++ library's _Container_base12, which holds a pointer to the proxy
    /// that the container's iterators register with.
    /// </summary>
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

    public struct _Scalar_ptr_iterator_tag
    {
    }

    /// <summary>
    /// Has no fields, so sizeof gives 1 here, while the C++ library's exception holds a virtual
    /// table pointer and its message data.
    /// </summary>
    public struct exception
    {
    }

    public struct jx
    {
    }

    /// <summary>
    /// Has no fields, unlike the C++ library's locale, which holds a pointer to its shared
    /// implementation.
    /// </summary>
    public struct locale
    {
    }

    public struct me
    {
    }

    public struct mf
    {
    }

    public struct mg
    {
    }

    public struct mh
    {
    }

    public struct mi
    {
    }

    public struct na
    {
    }

    public struct nb
    {
    }

    public struct nc
    {
    }

    public struct nd
    {
    }

    public struct runtime_error
    {
    }

    public struct system_error
    {
    }

    public struct EdgeNodeList
    {
        public struct _Node
        {
        }
    }

    public struct ios_base
    {
        public struct failure
        {
        }
    }

    public struct EdgeList
    {
    }

}

/// <summary>A C++ string: characters or a heap pointer at +0, length at +16, capacity at +20.</summary>
internal struct StringBuffer
{
}
