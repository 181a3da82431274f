// Stands in for the C++ runtime shapes behind this C++/CLI assembly (std strings, vectors, iterators,
// allocators, exceptions, locale; the ATL string and exception; the delay-load table): opaque structs
// the recovered native half casts and offsets into. The unqualified names it uses point at them.
global using NativeBuffer = std.NativeBuffer;
global using StdVector = std.StdVector;
global using AllocatorTag = std.AllocatorTag;
global using Allocator = std.Allocator;
global using AllocatorHolder = std.AllocatorHolder;
global using AllocatedVector = std.AllocatedVector;
global using StdAllocator = std.StdAllocator;
global using CqBase = std.CqBase;
global using CharVectorProxy = std.CharVectorProxy;
global using ElementVectorProxy = std.ElementVectorProxy;
global using IteratorSlot = std.IteratorSlot;
global using NativeMovable = std.NativeMovable;
global using AtlStringBuffer = ATL.AtlStringBuffer;

namespace std
{
    public struct NativeBuffer { }
    public struct StdVector { }
    public struct StdString { }
    public struct StdBase { }
    public struct StdRef { }
    public struct StdAllocator { }
    public struct Allocator { }
    public struct AllocatorTag { }
    public struct AllocatorHolder { }
    public struct AllocatedVector { }
    public struct CqBase { }
    public struct CharVectorProxy { }
    public struct CharIteratorProxy { }
    public struct CharIteratorRef { }
    public struct ElementVectorProxy { }
    public struct EmptyBufferProxy { }
    public struct EmptyVectorProxy { }
    public struct IteratorProxy { }
    public struct IteratorSlot { }
    public struct NativeCopyable { }
    public struct NativeMovable { }
    public struct _Container_base0 { }
    public struct _Container_base12 { }
    public struct _Iterator_base0 { }
    public struct _Iterator_base12 { }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Scalar_ptr_iterator_tag { }
    public struct _Exception_ptr { }
    public struct exception { }
    public struct runtime_error { }
    public struct system_error { }
    public struct locale { }

    public struct ios_base
    {
        public struct failure { }
    }
}

namespace ATL
{
    public struct AtlStringBuffer { }
    public struct CStringData { }
    public struct CAtlException { }
    public struct he { }
    public struct hf { }
}

namespace DelayLoadDependencies
{
    public struct _structModules { }
}
