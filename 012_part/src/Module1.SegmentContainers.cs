/*
 * Carries out the element-level work that container code needs on raw native memory. It
 * constructs, copies, fills, destroys and frees slots holding 4-byte pointers, GC handle values,
 * two-field pairs and holders, and it also covers counter resets, size limits and pass-through
 * conversions. Plain pointer slots are copied as bytes. Node slots hold GC handle values, so
 * constructing one allocates a fresh handle to the same managed object, and destroying one passes
 * the slot to FreeSceneInstanceHandle. Each Release method tears down the contents first and
 * deletes the storage only when bit 0 of flags is set. The rest of the file reads fields of
 * SegmentEntry and CHoopsImporterContext at fixed byte offsets, converts multibyte text to UTF-16
 * with one code page, and maps coordinates through the context's matrix.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Interfaces.Core;
using DWFToolkit;

internal partial class Module1
{
    internal static unsafe void DeallocateSegments(std.SegmentAllocator* _Alval, DWFSegment*** _Pdest)
    {
    }

    /// <summary>
    /// Returns the container unchanged; the allocator argument is never read.
    /// </summary>
    internal static unsafe std.ContainerBase* PassThroughContainer(std.ContainerBase* container, std.AllocatorBase* allocator)
    {
        return container;
    }

    /// <summary>
    /// Reinterprets the same address as an ATL object pointer; no bytes are read or converted.
    /// </summary>
    internal static unsafe ATL.AtlObject* ToAtlPointer(std.ValueHolder* _Val)
    {
        return (ATL.AtlObject*)_Val;
    }

    internal static unsafe ComponentDefinitionEntry** IdentityEntryPointer(ComponentDefinitionEntry** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* ToIntPointer(std.ValuePair* _Val)
    {
        return (int*)_Val;
    }

    internal static unsafe int* IdentityIntPointer(int* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Finds the allocator inside allocatorBase and hands the range to
    /// UninitializedCopyInstancesTagged. CopyInstancesUninitialized makes the same call but with an
    /// allocator the caller already holds.
    /// </summary>
    internal static unsafe DWFInstance** UninitializedCopyInstances(std.InstanceAllocatorBase* allocatorBase, std.IteratorPosition _First, std.IteratorPosition _Last, DWFInstance** _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
        // The allocator sits 12 bytes into the allocator base, and the nonscalar tag makes UninitializedCopyInstancesTagged
        // construct each element individually.
        return UninitializedCopyInstancesTagged(_First, _Last, _Ptr, (std.InstanceAllocator*)((byte*)allocatorBase + 12), tag);
    }

    /// <summary>
    /// Copies the slots in [_First, _Last) to _Dest as raw bytes and returns the slot just past the
    /// last one written. The allocator is not read.
    /// </summary>
    internal static unsafe ComponentDefinitionEntry*** CopyEntryRange(ComponentDefinitionEntry*** _First, ComponentDefinitionEntry*** _Last, ComponentDefinitionEntry*** _Dest, std.EntryAllocator* _Al)
    {
        // The byte distance is rounded down to whole 4-byte slots. For _First=0x1000 and
        // _Last=0x100C the distance is 12 bytes, which is 3 slots, so 12 bytes are copied. An
        // empty range gives 0, and _Dest is returned unchanged.
        uint count = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        // memmove is used so that overlapping source and destination ranges still copy correctly.
        // The result is _Dest advanced by count bytes.
        return (ComponentDefinitionEntry***)((byte*)memmove(_Dest, _First, count) + count);
    }

    internal static unsafe void DestroyEntryRange(ComponentDefinitionEntry*** _First, ComponentDefinitionEntry*** _Last, std.EntryAllocator* _Al)
    {
    }

    internal static unsafe std.EntryAllocator* GetAllocatorSelf(std.EntryAllocator* allocator, std.EntryAllocatorRef* other)
    {
        return allocator;
    }

    /// <summary>
    /// Uses the same byte-count rule and memmove copy as CopyEntryRange, applied to segment pointer
    /// slots.
    /// </summary>
    internal static unsafe DWFSegment*** CopySegmentRange(DWFSegment*** _First, DWFSegment*** _Last, DWFSegment*** _Dest, std.SegmentAllocator* _Al)
    {
        uint count = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        return (DWFSegment***)((byte*)memmove(_Dest, _First, count) + count);
    }

    internal static unsafe void DestroySegmentRange(DWFSegment*** _First, DWFSegment*** _Last, std.SegmentAllocator* _Al)
    {
    }

    internal static unsafe std.SegmentAllocator* GetSegmentAllocatorSelf(std.SegmentAllocator* allocator, std.AllocatorBase* other)
    {
        return allocator;
    }

    internal static unsafe void DestroyResourceRange(DWFPublishableResource** _First, DWFPublishableResource** _Last, std.ResourceAllocator* _Al)
    {
    }

    /// <summary>
    /// Like UninitializedCopyInstances, this takes the allocator at 12 bytes into the container.
    /// The extra 0 argument is passed through unchanged to UninitializedCopyNodesTagged.
    /// </summary>
    internal static unsafe NodePointer* UninitializedCopyNodes(std.NodeContainer* container, NodePointer* _First, NodePointer* _Last, NodePointer* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
        return UninitializedCopyNodesTagged(_First, _Last, _Ptr, (std.NodeAllocator*)((byte*)container + 12), 0, tag);
    }

    internal static unsafe void DestroyNodeRange(NodePointer* _First, NodePointer* _Last, std.NodeAllocator* _Al)
    {
        // Walks the half-open range one 4-byte slot at a time and passes each slot to
        // FreeSceneInstanceHandle. An empty range (_First == _Last) makes no calls. _Last must be
        // reachable by 4-byte steps from _First, or the loop never stops.
        NodePointer* current = _First;
        while (current != _Last)
        {
            FreeSceneInstanceHandle(current);
            current = (NodePointer*)((byte*)current + 4);
        }
    }

    internal static unsafe std.NodeContainerBase* GetNodeAllocatorSelf(std.NodeContainerBase* container, std.NodeAllocatorRef* other)
    {
        return container;
    }

    internal static unsafe void DeallocateTreeNode(std.TreeAllocator* _Alval, std.ayl._Node* _Pdest)
    {
    }

    internal static unsafe ComponentDefinitionEntry** IdentityEntryAddress(ComponentDefinitionEntry** _Val)
    {
        return _Val;
    }

    internal static unsafe std.TreeAllocator* GetTreeAllocatorSelf(std.TreeAllocator* allocator, std.EntryAllocatorRef* other)
    {
        return allocator;
    }

    internal static unsafe void DestroyInstanceRange(DWFInstance** _First, DWFInstance** _Last, std.InstanceAllocator* _Al)
    {
    }

    internal static unsafe std.ValueHolder* IdentityHolder(std.ValueHolder* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyHolder(std.HolderAllocator* _Alval, std.ValueHolder* _Pdest)
    {
        DestructHolder(_Pdest);
    }

    internal static unsafe std.HolderAllocatorRef* GetHolderAllocatorSelf(std.HolderAllocatorRef* allocator, std.HolderAllocator* other)
    {
        return allocator;
    }

    internal static unsafe std.ValuePair* IdentityPair(std.ValuePair* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyPair(std.PairAllocator* _Alval, std.ValuePair* _Pdest)
    {
    }

    internal static unsafe std.PairAllocatorRef* GetPairAllocatorSelf(std.PairAllocatorRef* allocator, std.PairAllocator* other)
    {
        return allocator;
    }

    /// <summary>
    /// Copies one 4-byte pointer value from *_Val into the slot. When _Ptr is null nothing is
    /// written and _Val is not read.
    /// </summary>
    internal static unsafe void ConstructEntryAt(std.EntryAllocatorRef* allocator, ComponentDefinitionEntry** _Ptr, ComponentDefinitionEntry** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateEntryAt(std.EntryAllocatorRef* allocator, ComponentDefinitionEntry** _Ptr)
    {
    }

    internal static unsafe void DeallocateEntryArray(std.EntryAllocator* allocator, ComponentDefinitionEntry*** _Ptr)
    {
    }

    internal static unsafe void ConstructSegmentAt(std.AllocatorBase* allocator, DWFSegment** _Ptr, DWFSegment** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateSegmentAt(std.AllocatorBase* allocator, DWFSegment** _Ptr)
    {
    }

    internal static unsafe void DeallocateSegmentArray(std.SegmentAllocator* allocator, DWFSegment*** _Ptr)
    {
    }

    internal static unsafe void ConstructNodeAt(std.NodeAllocator* allocator, NodePointer* _Ptr, NodePointer* _Val)
    {
        if (_Ptr != null)
        {
            // The slot holds a GC handle stored as an int. The handle is rebuilt, its Target is
            // read, and a new handle to that same object is stored in the destination. Each slot
            // therefore owns its own handle, and the source's handle is left untouched.
            GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
            *(void**)_Ptr = ((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
        }
    }

    internal static unsafe void DeallocateNodeLink(std.NodeContainerBase* container, std.ayd._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyHolderAt(std.HolderAllocator* allocator, std.ValueHolder* _Ptr)
    {
        DestructHolder(_Ptr);
    }

    internal static unsafe void DeallocateTreeNodeAt(std.TreeAllocator* allocator, std.ayl._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyPairAt(std.PairAllocator* allocator, std.ValuePair* _Ptr)
    {
    }

    internal static unsafe void DeallocateProxy(std.ContainerBase* container, std._Container_proxy* _Ptr)
    {
    }

    /// <summary>
    /// Clears only the first 4 bytes; any later fields of the counter are left as they were.
    /// </summary>
    internal static unsafe std.SizeCounter* ZeroInitCounter(std.SizeCounter* counter)
    {
        *(int*)counter = 0;
        return counter;
    }

    internal static unsafe std.SizeCounter* ResetCounter(std.SizeCounter* counter)
    {
        // Delegates the reset to ResetCounterValue, treating this counter as the type it expects. The layouts
        // are assumed compatible.
        ResetCounterValue((std.CounterC*)counter);
        return counter;
    }

    /// <summary>
    /// Reads the 4-byte field at offset 8 as unsigned, so a stored value of -1 comes back as
    /// 4294967295.
    /// </summary>
    internal static unsafe uint GetSizeField(std.SizeLimit* limit)
    {
        return (uint)*(int*)((byte*)limit + 8);
    }

    internal static unsafe std.SizeCounterB* ZeroInitCounterB(std.SizeCounterB* counter)
    {
        *(int*)counter = 0;
        return counter;
    }

    internal static unsafe std.SizeCounterB* ResetCounterB(std.SizeCounterB* counter)
    {
        ResetCounterValue((std.CounterE*)counter);
        return counter;
    }

    /// <summary>
    /// Returns the fixed value 2^29 − 1 whatever the provider holds. MaxElementCountB,
    /// MaxElementCountC and MaxElementCountD return the same constant.
    /// </summary>
    internal static unsafe uint MaxElementCount(std.MaxSizeProvider* provider)
    {
        return 536870911u;
    }

    internal static unsafe std.CounterB* ResetCounterC(std.CounterB* counter)
    {
        ResetCounterValue((std.CounterC*)counter);
        return counter;
    }

    internal static unsafe std.CounterC* ZeroInitCounterC(std.CounterC* counter)
    {
        *(int*)counter = 0;
        return counter;
    }

    internal static unsafe uint MaxElementCountB(std.SizeLimit* limit)
    {
        return 536870911u;
    }

    internal static unsafe std.CounterD* ResetCounterD(std.CounterD* counter)
    {
        ResetCounterValue((std.CounterE*)counter);
        return counter;
    }

    internal static unsafe std.CounterE* ZeroInitCounterD(std.CounterE* counter)
    {
        *(int*)counter = 0;
        return counter;
    }

    internal static unsafe uint MaxElementCountC(std.HolderAllocator* allocator)
    {
        return 536870911u;
    }

    internal static unsafe uint MaxElementCountD(std.PairAllocator* allocator)
    {
        return 536870911u;
    }

    internal static unsafe NodePointer* IdentityNodePointer(NodePointer* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Follows the same handle-duplicating rule as ConstructNodeAt: the destination gets a new GC
    /// handle to the source's target object.
    /// </summary>
    internal static unsafe void ConstructNodeFromHandle(std.NodeAllocator* allocator, NodePointer* _Ptr, NodePointer* _Val)
    {
        if (_Ptr != null)
        {
            GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
            *(void**)_Ptr = ((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
        }
    }

    internal static unsafe NodePointer* IdentityNode(NodePointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ValueHolder* IdentityHolderB(std.ValueHolder* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.ValuePair* IdentityPairB(std.ValuePair* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ComponentDefinitionEntry** IdentityEntry(ComponentDefinitionEntry** _Arg)
    {
        return _Arg;
    }

    internal static unsafe DWFSegment** IdentitySegment(DWFSegment** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Unlike UninitializedCopyInstances, the caller supplies the allocator directly, so no offset
    /// into an allocator base is applied.
    /// </summary>
    internal static unsafe DWFInstance** CopyInstancesUninitialized(std.IteratorPosition _First, std.IteratorPosition _Last, DWFInstance** _Dest, std.InstanceAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
        return UninitializedCopyInstancesTagged(_First, _Last, _Dest, _Al, tag);
    }

    /// <summary>
    /// Returns an empty tag whose type, not its value, selects the tagged overloads such as
    /// CopyEntryArray. The range arguments are not read.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag ScalarIteratorTag(ComponentDefinitionEntry*** first, ComponentDefinitionEntry*** last)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Performs the same rounded-down byte copy as CopyEntryRange. The allocator and tag parameters
    /// are not read.
    /// </summary>
    internal static unsafe ComponentDefinitionEntry*** CopyEntryArray(ComponentDefinitionEntry*** _First, ComponentDefinitionEntry*** _Last, ComponentDefinitionEntry*** _Dest, std.EntryAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
    {
        uint count = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        return (ComponentDefinitionEntry***)((byte*)memmove(_Dest, _First, count) + count);
    }

    /// <summary>
    /// Returns null whatever is passed in.
    /// </summary>
    internal static unsafe ComponentDefinitionEntry*** NullEntryArray(ComponentDefinitionEntry*** entries)
    {
        return null;
    }

    internal static unsafe void DestroyEntryRange(ComponentDefinitionEntry*** _First, ComponentDefinitionEntry*** _Last, std.EntryAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std._Container_proxy* IdentityProxy(std._Container_proxy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag SegmentIteratorTag(DWFSegment*** first, DWFSegment*** last)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    internal static unsafe DWFSegment*** CopySegmentArray(DWFSegment*** _First, DWFSegment*** _Last, DWFSegment*** _Dest, std.SegmentAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
    {
        uint count = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        return (DWFSegment***)((byte*)memmove(_Dest, _First, count) + count);
    }

    internal static unsafe DWFSegment*** NullSegmentArray(DWFSegment*** segments)
    {
        return null;
    }

    internal static unsafe void DestroySegmentRange(DWFSegment*** _First, DWFSegment*** _Last, std.SegmentAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void DestroyResourceRange(DWFPublishableResource** _First, DWFPublishableResource** _Last, std.ResourceAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Passes the caller's allocator straight through along with the same 0 argument used by
    /// UninitializedCopyNodes.
    /// </summary>
    internal static unsafe NodePointer* CopyNodesUninitialized(NodePointer* _First, NodePointer* _Last, NodePointer* _Dest, std.NodeAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
        return UninitializedCopyNodesTagged(_First, _Last, _Dest, _Al, 0, tag);
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag NodeIteratorTag(NodePointer* first, NodePointer* last)
    {
        return new std._Nonscalar_ptr_iterator_tag();
    }

    internal static unsafe void DestroyNodeRange(NodePointer* _First, NodePointer* _Last, std.NodeAllocator* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Behaves like the untagged DestroyNodeRange but advances _First itself. The same 4-byte
        // stepping rule and the same empty-range behaviour apply.
        while (_First != _Last)
        {
            FreeSceneInstanceHandle(_First);
            _First = (NodePointer*)((byte*)_First + 4);
        }
    }

    internal static unsafe std._Scalar_ptr_iterator_tag InstanceIteratorTag(DWFInstance** first, DWFInstance** last)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    internal static unsafe void DestroyInstanceRange(DWFInstance** _First, DWFInstance** _Last, std.InstanceAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void ConstructEntryValue(ComponentDefinitionEntry** _Ptr, ComponentDefinitionEntry** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateEntryValue(ComponentDefinitionEntry** _Ptr)
    {
    }

    internal static unsafe void DeallocateEntryArrayValue(ComponentDefinitionEntry*** _Ptr)
    {
    }

    internal static unsafe void ConstructSegmentValue(DWFSegment** _Ptr, DWFSegment** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateSegmentValue(DWFSegment** _Ptr)
    {
    }

    internal static unsafe void DeallocateSegmentArrayValue(DWFSegment*** _Ptr)
    {
    }

    internal static unsafe void ConstructNodeValue(NodePointer* _Ptr, NodePointer* _Val)
    {
        if (_Ptr != null)
        {
            GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
            *(void**)_Ptr = ((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
        }
    }

    internal static unsafe void DeallocateNodeValue(std.ayd._Node* _Ptr)
    {
    }

    internal static unsafe void DestroyHolderValue(std.ValueHolder* _Ptr)
    {
        DestructHolder(_Ptr);
    }

    internal static unsafe void DeallocateTreeValue(std.ayl._Node* _Ptr)
    {
    }

    internal static unsafe void DeallocatePairValue(std.ValuePair* _Ptr)
    {
    }

    internal static unsafe void DeallocateProxyValue(std._Container_proxy* _Ptr)
    {
    }

    internal static unsafe bool* IdentityBool(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.CounterB* IdentityCounter(std.CounterB* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.CounterD* IdentityCounterB(std.CounterD* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Destructs the holder's contents first, then deletes its storage only when bit 0 of flags is
    /// set. For example, flags 0 leaves the memory allocated and flags 1 frees it.
    /// </summary>
    internal static unsafe void* ReleaseHolder(std.ValueHolder* holder, uint flags)
    {
        DestructHolder(holder);
        if ((flags & 1u) != 0u)
        {
            delete((void*)holder);
        }
        // The original address is returned even after delete, so when bit 0 was set the caller
        // must not dereference the result.
        return holder;
    }

    internal static unsafe NodePointer* AssignNodeHandle(NodePointer* target, NodePointer* source)
    {
        // The handle already in target is released once the new one exists. The source keeps its
        // own handle, and target receives a newly allocated one to the same object.
        GCHandle sourceHandle = (GCHandle)new IntPtr(*(int*)source);
        // Allocating the new handle before freeing the old one keeps self-assignment working. If
        // target and source are the same slot, freeing first would release the only handle before
        // its Target could be read.
        void* newHandle = ((IntPtr)GCHandle.Alloc(sourceHandle.Target)).ToPointer();
        GCHandle oldHandle = (GCHandle)new IntPtr(*(int*)target);
        oldHandle.Free();
        *(void**)target = newHandle;
        return target;
    }

    /// <summary>
    /// Forwards all three arguments unchanged to ConstructHolderCopy.
    /// </summary>
    internal static unsafe void CopyHolderAssign(std.HolderAllocator* _Alval, std.ValueHolder* _Pdest, std.ValueHolder* _Src)
    {
        ConstructHolderCopy(_Alval, _Pdest, _Src);
    }

    /// <summary>
    /// Copies both 4-byte fields of the pair. When the destination is null nothing is written and
    /// the source is not read.
    /// </summary>
    internal static unsafe void ConstructPairFromPair(std.PairAllocator* _Alval, std.ValuePair* _Pdest, std.ValuePair* _Src)
    {
        if (_Pdest != null)
        {
            *(int*)_Pdest = *(int*)_Src;
            *(int*)((byte*)_Pdest + 4) = *(int*)((byte*)_Src + 4);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag InstanceIteratorTagB(std.IteratorPosition* position, DWFInstance*** instances)
    {
        return new std._Nonscalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Writes the pointer value held in *_Val into _Count consecutive 4-byte slots. With _Count 3
    /// the writes land at _Dest, _Dest+4 and _Dest+8; with _Count 0 nothing is written.
    /// </summary>
    internal static unsafe void FillEntries(ComponentDefinitionEntry*** _Dest, uint _Count, ComponentDefinitionEntry*** _Val)
    {
        while (_Count > 0u)
        {
            *(int*)_Dest = *(int*)_Val;
            _Count -= 1u;
            _Dest = (ComponentDefinitionEntry***)((byte*)_Dest + 4);
        }
    }

    /// <summary>
    /// Uses the same fill rule as FillEntries, applied to segment pointer slots.
    /// </summary>
    internal static unsafe void FillSegments(DWFSegment*** _Dest, uint _Count, DWFSegment*** _Val)
    {
        while (_Count > 0u)
        {
            *(int*)_Dest = *(int*)_Val;
            _Count -= 1u;
            _Dest = (DWFSegment***)((byte*)_Dest + 4);
        }
    }

    internal static unsafe NodePointer* NullNode(NodePointer* node)
    {
        return null;
    }

    internal static unsafe void DestroyNodeValue(std.NodeAllocator* _Alval, NodePointer* _Pdest)
    {
        FreeSceneInstanceHandle(_Pdest);
    }

    internal static unsafe bool* IdentityBoolB(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.CounterB* IdentityCounterC(std.CounterB* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std.CounterD* IdentityCounterD(std.CounterD* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void DeallocateNode(std.NodeAllocator* allocator, NodePointer* _Ptr)
    {
        FreeSceneInstanceHandle(_Ptr);
    }

    internal static unsafe void ConstructPairAt(std.PairAllocator* allocator, std.ValuePair* _Ptr, std.ValuePair* _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
            *(int*)((byte*)_Ptr + 4) = *(int*)((byte*)_Val + 4);
        }
    }

    /// <summary>
    /// The position stores an address as an int. Advancing it by 4 moves it one pointer slot
    /// forward, so 0x2000 becomes 0x2004.
    /// </summary>
    internal static unsafe std.IteratorPosition* IncrementIterator(std.IteratorPosition* position)
    {
        *(int*)position = *(int*)position + 4;
        return position;
    }

    /// <summary>
    /// The bool is marshaled as a single byte whenever it crosses to native code.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(std.IteratorPosition* position, std.IteratorPosition* _Right)
    {
        // Two positions are equal only when their stored addresses match; the elements they point
        // to are never compared.
        return *(int*)position == *(int*)_Right;
    }

    internal static unsafe void ConstructInstanceAt(std.InstanceAllocator* _Alval, DWFInstance** _Pdest, DWFInstance** _Src)
    {
        if (_Pdest != null)
        {
            *(int*)_Pdest = *(int*)_Src;
        }
    }

    internal static unsafe void DestroyInstanceSlot(std.InstanceAllocator* _Alval, DWFInstance** _Pdest)
    {
    }

    internal static unsafe void ConstructNodeFromPointer(std.NodeAllocator* _Alval, NodePointer* _Pdest, NodePointer* _Src)
    {
        if (_Pdest != null)
        {
            GCHandle source = (GCHandle)new IntPtr(*(int*)_Src);
            *(void**)_Pdest = ((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
        }
    }

    internal static unsafe void DeallocateNodeAt(NodePointer* _Ptr)
    {
        FreeSceneInstanceHandle(_Ptr);
    }

    /// <summary>
    /// Unlike the construct helpers, this has no null check, so both pointers must be valid.
    /// Assigning a pair to itself leaves it unchanged.
    /// </summary>
    internal static unsafe std.ValuePair* AssignPair(std.ValuePair* pair, std.ValuePair* _Right)
    {
        *(int*)pair = *(int*)_Right;
        *(int*)((byte*)pair + 4) = *(int*)((byte*)_Right + 4);
        return pair;
    }

    /// <summary>
    /// Follows the ReleaseHolder pattern: the slot goes to FreeSceneInstanceHandle first, then is
    /// deleted only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* ReleaseNode(NodePointer* node, uint flags)
    {
        FreeSceneInstanceHandle(node);
        if ((flags & 1u) != 0u)
        {
            delete((void*)node);
        }
        return node;
    }

    internal static unsafe void ConstructInstanceFromValue(std.InstanceAllocator* allocator, DWFInstance** _Ptr, DWFInstance** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateInstance(std.InstanceAllocator* allocator, DWFInstance** _Ptr)
    {
    }

    internal static unsafe void ConstructNodeFromValue(std.NodeAllocator* allocator, NodePointer* _Ptr, NodePointer* _Val)
    {
        if (_Ptr != null)
        {
            GCHandle source = (GCHandle)new IntPtr(*(int*)_Val);
            *(void**)_Ptr = ((IntPtr)GCHandle.Alloc(source.Target)).ToPointer();
        }
    }

    /// <summary>
    /// Stores *_Val1 in the first 4-byte field and *_Val2 in the second.
    /// </summary>
    internal static unsafe std.IntPair* InitializePair(std.IntPair* pair, int* _Val1, int* _Val2)
    {
        *(int*)pair = *_Val1;
        *(int*)((byte*)pair + 4) = *_Val2;
        return pair;
    }

    internal static unsafe DWFInstance** IdentityInstance(DWFInstance** _Arg)
    {
        return _Arg;
    }

    internal static unsafe NodePointer* IdentityNodeC(NodePointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ATL.AtlObject* IdentityAtlObject(ATL.AtlObject* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ComponentDefinitionEntry** IdentityEntryB(ComponentDefinitionEntry** _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* IdentityInt(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* IdentityIntB(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructInstanceValue(DWFInstance** _Ptr, DWFInstance** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DeallocateInstanceValue(DWFInstance** _Ptr)
    {
    }

    internal static unsafe ATL.AtlObject* IdentityAtlObjectB(ATL.AtlObject* _Arg)
    {
        return _Arg;
    }

    internal static unsafe int* IdentityIntC(int* _Arg)
    {
        return _Arg;
    }

    internal static unsafe std._Scalar_ptr_iterator_tag ResourceIteratorTag(DWFPublishableResource** first, DWFPublishableResource** last)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Clears both 4-byte fields of the iterator. ZeroInitProxy applies the same layout to a
    /// container proxy.
    /// </summary>
    internal static unsafe std._Iterator_base12* ZeroInitIterator(std._Iterator_base12* iterator)
    {
        *(int*)iterator = 0;
        *(int*)((byte*)iterator + 4) = 0;
        return iterator;
    }

    internal static unsafe sbyte* IdentityByte(sbyte* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// If both pointers address the same byte, the value is left unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte b = *_Left;
        *_Left = *_Right;
        *_Right = b;
    }

    internal static unsafe int CompareWideStrings(char* pszA, char* pszB)
    {
        // Characters are read as signed 16-bit values, so code units at or above 0x8000 compare as
        // negative numbers.
        short left = *(short*)pszA;
        short right = *(short*)pszB;
        // Returns 1 at the first position where A is greater than B and -1 at the first position
        // where A is less. It returns 0 only when both strings reach a zero terminator together. A
        // string that is a prefix of the other compares as smaller, because its 0 is less than the
        // other's next character.
        if (left >= right)
        {
            do
            {
                if (left > right)
                {
                    return 1;
                }
                if (left == 0)
                {
                    return 0;
                }
                pszA++;
                pszB++;
                left = *(short*)pszA;
                right = *(short*)pszB;
            }
            while (left >= right);
        }
        // Reaching this line means left < right at the current position. For "ab" against "ac",
        // 'a' equals 'a', then 98 < 99 ends the loop and -1 is returned.
        return -1;
    }

    internal static unsafe std._Container_proxy* ZeroInitProxy(std._Container_proxy* proxy)
    {
        *(int*)proxy = 0;
        *(int*)((byte*)proxy + 4) = 0;
        return proxy;
    }

    internal static unsafe void DestroyIterator(std._Iterator_base12* iterator)
    {
    }

    /// <summary>
    /// Uses the same code page value as GetCodePage and MeasureWideLength, so the lengths measured
    /// there match what is converted here. The count of characters written is not returned.
    /// </summary>
    internal static unsafe void ConvertMultiByteToWide(char* pszDest, int nDestLength, sbyte* pszSrc, int nSrcLength)
    {
        MultiByteToWideChar(3u, 0u, pszSrc, nSrcLength, pszDest, nDestLength);
    }

    internal static unsafe int MeasureWideLength(sbyte* pszSrc)
    {
        // Passing -1 as the source length makes the call count the terminating null. Subtracting 1
        // removes it, so "abc" measures 4 − 1 = 3. A failed call returns 0, which this turns into
        // -1.
        return MultiByteToWideChar(3u, 0u, pszSrc, -1, null, 0) - 1;
    }

    internal static uint GetCodePage()
    {
        return 3u;
    }

    /// <summary>
    /// Returns the pointer held in the reference's first field; the characters themselves are not
    /// copied.
    /// </summary>
    internal static unsafe char* ReadStringPointer(ATL.AtlStringRef* stringRef)
    {
        return *(char**)stringRef;
    }

    /// <summary>
    /// Set and get share the material slot at offset 56 of the entry, so both must change together
    /// if the layout changes.
    /// </summary>
    internal static unsafe void SetSegmentMaterial(SegmentEntry* segment, Material material)
    {
        AssignMaterial((MaterialHandle*)((byte*)segment + 56), material);
    }

    internal static unsafe Material GetSegmentMaterial(SegmentEntry* segment)
    {
        return GetMaterial((MaterialHandle*)((byte*)segment + 56));
    }

    /// <summary>
    /// The handedness is stored as a plain int at offset 60 with no range check, so any enum value,
    /// named or not, is written and read back unchanged.
    /// </summary>
    internal static unsafe void SetPolygonHandedness(SegmentEntry* segment, SegmentEntry.PolygonHandednessType value)
    {
        *(int*)((byte*)segment + 60) = (int)value;
    }

    internal static unsafe SegmentEntry.PolygonHandednessType GetPolygonHandedness(SegmentEntry* segment)
    {
        return (SegmentEntry.PolygonHandednessType)(*(int*)((byte*)segment + 60));
    }

    /// <summary>
    /// The string comes from the slot 16 bytes into the context.
    /// </summary>
    internal static unsafe string GetContextString(CHoopsImporterContext* context)
    {
        return GetContextString((ContextStringSlot*)((byte*)context + 16));
    }

    /// <summary>
    /// The application comes from the handle slot 36 bytes into the context.
    /// </summary>
    internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.Application GetContextApplication(CHoopsImporterContext* context)
    {
        return GetGcHandleApplication((ApplicationHandle*)((byte*)context + 36));
    }

    /// <summary>
    /// Returns the raw pointer stored at offset 72. Nothing is copied or counted here, so the
    /// context keeps ownership of the service.
    /// </summary>
    internal static unsafe CTextureService* GetTextureService(CHoopsImporterContext* context)
    {
        return *(CTextureService**)((byte*)context + 72);
    }

    internal static unsafe void* ReleaseSegmentEntry(SegmentEntry* segment, uint flags)
    {
        // The entry's contents are torn down first and its storage freed only when bit 0 of flags
        // is set. Freeing first would leave DestroySegmentEntry reading released memory.
        DestroySegmentEntry(segment);
        if ((flags & 1u) != 0u)
        {
            delete((void*)segment);
        }
        // As with ReleaseHolder, the returned address may already be freed when bit 0 of flags was
        // set.
        return segment;
    }

    /// <summary>
    /// Resets the block through the BczBlock view, then deletes it only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* ReleaseBcj(std.BcjBlock* block, uint flags)
    {
        ResetBlock((std.BczBlock*)block);
        if ((flags & 1u) != 0u)
        {
            delete((void*)block);
        }
        return block;
    }

    internal static unsafe void ResetBcj(std.BcjBlock* block)
    {
        ResetBlock((std.BczBlock*)block);
    }

    internal static unsafe void ResetBck(std.BckBlock* block)
    {
        ResetBlock((std.BclBlock*)block);
    }

    /// <summary>
    /// Widens the value to a point (dx, 0, 0), multiplies it by the matrix held in the context's
    /// slot at offset 64, and writes back only x. The computed y and z are dropped.
    /// </summary>
    internal static unsafe void TransformByContext(CHoopsImporterContext* context, double* dx)
    {
        Autodesk.Catalyst.Components.Core.Math.Point3d point3d = new Autodesk.Catalyst.Components.Core.Math.Point3d(*dx, 0.0, 0.0);
        point3d = (Autodesk.Catalyst.Components.Core.Math.Matrix3d)GetHandleValue((HandleSlot*)((byte*)context + 64)) * point3d;
        *dx = point3d.x;
    }

    /// <summary>
    /// Transforms the point (dx, dy, 0) with the context matrix and writes back x and y; the
    /// computed z is discarded.
    /// </summary>
    internal static unsafe void TransformByContext(CHoopsImporterContext* context, double* dx, double* dy)
    {
        Autodesk.Catalyst.Components.Core.Math.Point3d point3d = new Autodesk.Catalyst.Components.Core.Math.Point3d(*dx, *dy, 0.0);
        point3d = (Autodesk.Catalyst.Components.Core.Math.Matrix3d)GetHandleValue((HandleSlot*)((byte*)context + 64)) * point3d;
        *dx = point3d.x;
        *dy = point3d.y;
    }

    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Matrix3d TransformByContext(CHoopsImporterContext* context, Autodesk.Catalyst.Components.Core.Math.Matrix3d mat)
    {
        // The context matrix is the left operand, so the result is context × mat. Reversing the
        // order would generally give a different matrix.
        return (Autodesk.Catalyst.Components.Core.Math.Matrix3d)GetHandleValue((HandleSlot*)((byte*)context + 64)) * mat;
    }

    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Point3d TransformByContext(CHoopsImporterContext* context, Autodesk.Catalyst.Components.Core.Math.Point3d point)
    {
        return (Autodesk.Catalyst.Components.Core.Math.Matrix3d)GetHandleValue((HandleSlot*)((byte*)context + 64)) * point;
    }

    /// <summary>
    /// Ignores the context and transforms the point with the mat argument, which must hold a
    /// Matrix3d for the cast to succeed.
    /// </summary>
    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Point3f TransformByContext(CHoopsImporterContext* context, Autodesk.Catalyst.Components.Core.Math.Point3f point, ValueType mat)
    {
        Autodesk.Catalyst.Components.Core.Math.Point3d point3d = new Autodesk.Catalyst.Components.Core.Math.Point3d(point.x, point.y, point.z);
        point3d = (Autodesk.Catalyst.Components.Core.Math.Matrix3d)mat * point3d;
        // Each coordinate is narrowed from double to float, so precision beyond float range and
        // digits is lost in the returned point.
        Autodesk.Catalyst.Components.Core.Math.Point3f point3f = new Autodesk.Catalyst.Components.Core.Math.Point3f((float)point3d.x, (float)point3d.y, (float)point3d.z);
        return point3f;
    }
}
