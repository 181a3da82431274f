partial class Module1
{
    /// <summary>
    /// Releases the GC handle whose value is stored in the first four bytes of slot c, then writes
    /// 0 back into the slot. The slot must hold a live handle. Once the slot is zero, converting it
    /// back to a GCHandle throws InvalidOperationException, so a second free of the same slot fails
    /// at the conversion rather than freeing anything.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGcHandleRef(AnyHandleSlot* c)
    {
        // The stored int is widened to IntPtr, and the next line rebuilds the GCHandle from it; a
        // zero value makes that conversion throw.
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Free();
        *(int*)(c) = 0;
    }

    /// <summary>
    /// Replaces the target of the handle already stored in slot c with t and returns c so calls can
    /// be chained. No handle is allocated here, so the slot must already hold a live handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe AnyHandleSlot* SetGcHandleTranslatorResults(AnyHandleSlot* c, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults t)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        // Changing Target leaves the handle value in the slot unchanged, so anything holding the
        // slot now reaches t; passing null clears the reference without freeing the handle.
        gcHandle.Target = (object)t;
        return c;
    }

    /// <summary>
    /// Reads the object referenced by the handle in slot c and casts it to the import-results type.
    /// A null target comes back as null. A target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults GetGcHandleTranslatorResults(AnyHandleSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        // Target is read before the cast so that a null target passes through the reference cast
        // as null instead of failing.
        object target = gcHandle.Target;
        return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults)target;
    }

    /// <summary>
    /// Resolves the handle stored in the first four bytes of c to its Application object. Like the
    /// other getters, it returns null for a null target and throws on a target of another type.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.Application GetGcHandleApplication(ApplicationHandle* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        object target = gcHandle.Target;
        return (Autodesk.Catalyst.Components.Framework.Objects.Application)target;
    }

    /// <summary>
    /// Starts the lifecycle of a document slot. It allocates a handle with no target and stores its
    /// value as a 32-bit int in c. SetModelDocumentHandle then attaches a document,
    /// GetModelDocumentHandle reads it, and FreeModelDocumentHandle releases the handle and zeroes
    /// the slot. It returns c.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe DocumentSlot* AllocModelDocumentHandle(DocumentSlot* c)
    {
        // GCHandle.Alloc accepts a null object, which gives a live handle whose Target stays null
        // until a Set call fills it.
        object o = null;
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(o);
        *(int*)(c) = ((int)handlePtr.ToPointer());
        return c;
    }

    /// <summary>
    /// Ends a document slot's lifecycle by freeing its handle and zeroing the slot. Calling Get or
    /// Set on the slot afterwards throws, because a zero value cannot be converted to a GCHandle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeModelDocumentHandle(DocumentSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Free();
        *(int*)(c) = 0;
    }

    /// <summary>
    /// Points the document slot's existing handle at t. The slot must first have been filled by
    /// AllocModelDocumentHandle and not yet freed. Calling Set again simply swaps the referenced
    /// document.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe DocumentSlot* SetModelDocumentHandle(DocumentSlot* c, Autodesk.Catalyst.Components.Model.Objects.ModelDocument t)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Target = (object)t;
        return c;
    }

    /// <summary>
    /// Returns the document the slot's handle references, or null if none has been set since
    /// AllocModelDocumentHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetModelDocumentHandle(DocumentSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        object target = gcHandle.Target;
        return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)target;
    }

    /// <summary>
    /// Allocates an empty handle for a component-list slot and stores its value in c. The matching
    /// Set, Get and Free calls below follow the same pattern as the document slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe InstanceSetSlot* AllocComponentListHandle(InstanceSetSlot* c)
    {
        object o = null;
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(o);
        *(int*)(c) = ((int)handlePtr.ToPointer());
        return c;
    }

    /// <summary>
    /// Frees the component-list handle and zeroes the slot, so the list it referenced is no longer
    /// kept alive through this slot.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeComponentListHandle(InstanceSetSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Free();
        *(int*)(c) = 0;
    }

    /// <summary>
    /// Attaches list t to the slot's handle. The list itself is referenced, so later changes made
    /// through t are also seen through GetComponentListHandle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe InstanceSetSlot* SetComponentListHandle(InstanceSetSlot* c, System.Collections.Generic.List<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance> t)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Target = (object)t;
        return c;
    }

    /// <summary>
    /// Returns the list referenced by the slot. The result is null until SetComponentListHandle has
    /// been called on a freshly allocated slot.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Collections.Generic.List<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance> GetComponentListHandle(InstanceSetSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        object target = gcHandle.Target;
        return (System.Collections.Generic.List<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance>)target;
    }

    /// <summary>
    /// Allocates an empty handle for a matrix slot and writes its value into c. The handle must
    /// later be released with FreeMatrixHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MatrixSlot* AllocMatrixHandle(MatrixSlot* c)
    {
        object o = null;
        System.IntPtr handlePtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(o);
        *(int*)(c) = ((int)handlePtr.ToPointer());
        return c;
    }

    /// <summary>
    /// Frees the matrix slot's handle and clears the stored value to 0.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeMatrixHandle(MatrixSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Free();
        *(int*)(c) = 0;
    }

    /// <summary>
    /// Stores t as the target of the matrix slot's existing handle and returns c.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MatrixSlot* SetMatrixHandle(MatrixSlot* c, Autodesk.Catalyst.Components.Core.Math.Matrix3d t)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        gcHandle.Target = (object)t;
        return c;
    }

    /// <summary>
    /// Reads back the matrix object referenced by the slot's handle and casts it to Matrix3d.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Matrix3d GetMatrixHandle(MatrixSlot* c)
    {
        System.IntPtr handlePtr = (System.IntPtr)(*(int*)(c));
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        object target = gcHandle.Target;
        return (Autodesk.Catalyst.Components.Core.Math.Matrix3d)target;
    }

    /// <summary>
    /// The element count of this container is the int at byte offset 16, so it is empty exactly
    /// when that count is 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsContainerEmpty(std.CountedContainer* c)
    {
        return *(int*)((nint)c + 16) == 0;
    }

    /// <summary>
    /// Reads the same offset-16 count as IsContainerEmpty, reinterpreted as unsigned.
    /// </summary>
    internal static unsafe uint GetContainerSize(std.CountedContainer* c)
    {
        return (uint)(*(int*)((nint)c + 16));
    }

    /// <summary>
    /// Forwards to PushBackSegment by viewing c as a ContainerBase2. That type keeps its count at
    /// the same offset 16, as GetContainerElementCount shows.
    /// </summary>
    internal static unsafe void AppendSegment(std.CountedContainer* c, SegmentEntry** _Val)
    {
        PushBackSegment((std.ContainerBase2*)(c), _Val);
    }

    /// <summary>
    /// Removes one from the count at offset 16 and does nothing when the count is already 0, so the
    /// unsigned value never wraps around. When the count reaches 0, the int at offset 12 is also
    /// reset to 0. For example, a count of 1 becomes 0 and offset 12 is cleared, while a count of 3
    /// becomes 2 and offset 12 is kept.
    /// </summary>
    internal static unsafe void DecrementContainerCount(std.CountedContainer* c)
    {
        uint count = (uint)(*(int*)((nint)c + 16));
        if (count != 0)
        {
            // CopyContainerState adds offset 12 to the count to get an end position, so offset 12
            // acts as the start position. Clearing it when the container empties makes the next
            // element start from position 0.
            uint remaining = (uint)(count - 1);
            *(int*)((nint)c + 16) = ((int)remaining);
            if (remaining == 0)
            {
                *(int*)((nint)c + 12) = 0;
            }
        }
    }

    /// <summary>
    /// Copies the head-node pointer kept at offset 4 of the map block into iterator e and returns
    /// e. GetMapRootPointer and the head-slot getters read the same field.
    /// </summary>
    internal static unsafe std.MapIterator* CopyMapRootPointer(std.BczBlock* c, std.MapIterator* e)
    {
        *(int*)(e) = *(int*)((nint)c + 4);
        return e;
    }

    /// <summary>
    /// A node's value begins 12 bytes into the node, after its three pointer fields at offsets 0, 4
    /// and 8.
    /// </summary>
    internal static unsafe std.MapValue* GetIteratorValuePointer(std.MapIterator* c)
    {
        return (std.MapValue*)(*(int*)(c) + 12);
    }

    /// <summary>
    /// Two tree iterators are equal exactly when their stored node pointers match; nothing else is
    /// compared.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreTreeIteratorsEqual(std.TreeIterator* c, std.TreeIterator* _Right)
    {
        return *(int*)(c) == *(int*)(_Right);
    }

    /// <summary>
    /// This is the negation of AreTreeIteratorsEqual, again comparing only the stored node
    /// pointers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreTreeIteratorsDiffer(std.TreeIterator* c, std.TreeIterator* _Right)
    {
        return *(int*)(c) != *(int*)(_Right);
    }

    /// <summary>
    /// List iterators differ when their first words, the node pointers, differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreListIteratorsDiffer(std.ListIterator* c, std.ListIterator* _Right)
    {
        return *(int*)(c) != *(int*)(_Right);
    }

    /// <summary>
    /// Runs DestroyValue on the value stored in c; the memory itself is not released.
    /// </summary>
    internal static unsafe void DestroyDequeValueSlot(std.DequeValue* c)
    {
        DestroyValue((std.ValueDestructor*)(c));
    }

    /// <summary>
    /// Compares the wide-character buffers referenced by the first word of each object. Only str2's
    /// buffer is tested for null before the comparison. A null str2 buffer makes ThrowAtlError
    /// raise the fixed error code, and a CompareWideStrings result of 0 means the strings are
    /// equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreStringsEqual(ATL.AtlObject* str1, ATL.AtlObject* str2)
    {
        char* p = (char*)(*(int*)(str2));
        if (p == null)
        {
            ThrowAtlError(-2147467259);
        }
        return CompareWideStrings((char*)(*(int*)(str1)), p) == 0;
    }

    /// <summary>
    /// Stores the node pointer that FindTreeNode returns for _Keyval into iterator e and returns e,
    /// so the caller receives the result in storage it owns.
    /// </summary>
    internal static unsafe std.StdStringTarget* LookupNodeByKey(std.BclBlock* c, std.StdStringTarget* e, ATL.AtlObject* _Keyval)
    {
        *(int*)(e) = (int)FindTreeNode(c, _Keyval);
        return e;
    }

    /// <summary>
    /// Deletes the block whose pointer is stored at offset 4. That is the same field the
    /// head-pointer getters read on BclBlock.
    /// </summary>
    internal static unsafe void FreeNodeBuffer(std.NodeListLink* c)
    {
        delete((void*)(*(int*)((nint)c + 4)));
    }

    /// <summary>
    /// Returns the address of the node's key, which starts at offset 12 after the three link
    /// fields.
    /// </summary>
    internal static unsafe ATL.AtlObject* GetNodeKeyAddress(std.TreeAllocator2._Node* _Pnode)
    {
        return (ATL.AtlObject*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// The allocator has no state of its own, so the allocator getter simply returns c.
    /// </summary>
    internal static unsafe std.DequeAllocator* GetAllocatorSelf(std.DequeAllocator* c)
    {
        return ((std.DequeAllocator*)c);
    }

    /// <summary>
    /// ContainerBase2 keeps its element count at offset 16, the same layout as the counted
    /// container.
    /// </summary>
    internal static unsafe uint GetContainerElementCount(std.ContainerBase2* c)
    {
        return (uint)(*(int*)((nint)c + 16));
    }

    /// <summary>
    /// The container counts as empty when the offset-16 count is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsContainerBaseEmpty(std.ContainerBase2* c)
    {
        return *(int*)((nint)c + 16) == 0;
    }

    /// <summary>
    /// This follows the same rule as DecrementContainerCount. It never goes below zero, and offset
    /// 12 is reset to 0 only when the last element is removed.
    /// </summary>
    internal static unsafe void DecrementContainerBaseCount(std.ContainerBase2* c)
    {
        uint count = (uint)(*(int*)((nint)c + 16));
        if (count != 0)
        {
            uint remaining = (uint)(count - 1);
            *(int*)((nint)c + 16) = ((int)remaining);
            if (remaining == 0)
            {
                *(int*)((nint)c + 12) = 0;
            }
        }
    }

    /// <summary>
    /// Writes the node pointer that FindMapNode returns for _Keyval into iterator e and returns e.
    /// The lookup itself is done entirely by FindMapNode.
    /// </summary>
    internal static unsafe std.MapIterator* InsertMapEntry(std.BczBlock* c, std.MapIterator* e, ATL.AtlObject* _Keyval)
    {
        *(int*)(e) = (int)FindMapNode(c, _Keyval);
        return e;
    }

    /// <summary>
    /// Reinterprets the head-node pointer stored at offset 4 of the map block as a pointer to a
    /// node-pointer slot.
    /// </summary>
    internal static unsafe std.DequeBase._Node** GetMapRootPointer(std.BczBlock* c)
    {
        return (std.DequeBase._Node**)(*(int*)((nint)c + 4));
    }

    /// <summary>
    /// Releases the block referenced from offset 4 of the list head.
    /// </summary>
    internal static unsafe void FreeListBuffer(std.ListHead* c)
    {
        delete((void*)(*(int*)((nint)c + 4)));
    }

    /// <summary>
    /// The value of a deque node sits at offset 12, the same place where tree nodes keep theirs.
    /// </summary>
    internal static unsafe ATL.AtlObject* GetDequeNodeValue(std.DequeBase._Node* _Pnode)
    {
        return (ATL.AtlObject*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// This allocator carries no state, so the method returns its own pointer.
    /// </summary>
    internal static unsafe std.ValueAllocator* GetValueAllocatorSelf(std.ValueAllocator* c)
    {
        return ((std.ValueAllocator*)c);
    }

    /// <summary>
    /// Keeps only the node pointer in the iterator's first word and ignores _Plist.
    /// </summary>
    internal static unsafe std.MapIterator* InitMapIteratorFromNode(std.MapIterator* c, std.DequeBase._Node* _Pnode, std.ListHead* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Points at the value 12 bytes into the node the iterator currently references.
    /// </summary>
    internal static unsafe std.MapValue* GetMapIteratorValueSlot(std.MapIterator* c)
    {
        return (std.MapValue*)(*(int*)(c) + 12);
    }

    /// <summary>
    /// The reset is delegated to ResetSetIteratorBase, which reads the same first word as the set
    /// iterator view.
    /// </summary>
    internal static unsafe std.MapIterator* ResetMapIterator(std.MapIterator* c)
    {
        ResetSetIteratorBase((std.SetIteratorBase*)(c));
        return c;
    }

    /// <summary>
    /// Returns the node pointer kept in the iterator's first word.
    /// </summary>
    internal static unsafe std.DequeBase._Node* GetSetHeadNode(std.SetIteratorBase* c)
    {
        return (std.DequeBase._Node*)(*(int*)(c));
    }

    /// <summary>
    /// Stores _Pnode as the iterator's only state; _Plist is not used.
    /// </summary>
    internal static unsafe std.StdStringTarget* InitNodeIterator(std.StdStringTarget* c, std.TreeAllocator2._Node* _Pnode, std.NodeListLink* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Yields the address of the value inside the current node, at node plus 12.
    /// </summary>
    internal static unsafe std.DequeValue* GetNodeIteratorValue(std.StdStringTarget* c)
    {
        return (std.DequeValue*)(*(int*)(c) + 12);
    }

    /// <summary>
    /// Equality compares only the stored node pointers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreNodeIteratorsEqual(std.ListIterator* c, std.ListIterator* _Right)
    {
        return *(int*)(c) == *(int*)(_Right);
    }

    /// <summary>
    /// Reads the node pointer out of the iterator's first word.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node* GetSetNodeHead(std.SetNodeIterator* c)
    {
        return (std.TreeAllocator2._Node*)(*(int*)(c));
    }

    /// <summary>
    /// Builds the value in place from its two parts through ConstructKeyValue and returns c.
    /// </summary>
    internal static unsafe std.DequeValue* ConstructValuePair(std.DequeValue* c, ATL.AtlObject* _Val1, ATL.AtlObject* _Val2)
    {
        ConstructKeyValue((std.ValueDestructor*)(c), _Val1, _Val2);
        return c;
    }

    /// <summary>
    /// Deque cursors hold only plain words, so destroying one needs no work.
    /// </summary>
    internal static unsafe void DestroyDequeCursorNoOp(std.DequeCursor* c)
    {
    }

    /// <summary>
    /// Like the cursor above, a map cursor owns nothing, so this is a no-op.
    /// </summary>
    internal static unsafe void DestroyDequeMapCursorNoOp(std.DequeMapCursor* c)
    {
    }

    /// <summary>
    /// Returns the address of the node's value area at offset 12.
    /// </summary>
    internal static unsafe std.DequeValue* GetTreeNodeValuePointer(std.TreeAllocator2._Node* _Pnode)
    {
        return (std.DequeValue*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// The assignment copies nothing from e, since the allocator holds no data, and returns the
    /// left operand c.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.DequeAllocator* AssignDequeAllocator(std.DequeAllocator* c, std.DequeAllocator* e)
    {
        return ((std.DequeAllocator*)c);
    }

    /// <summary>
    /// Deletes the node memory; the element count argument is not needed to free it.
    /// </summary>
    internal static unsafe void FreeNodeStorage(std.NodeAllocator2* c, std.TreeAllocator2._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Builds a cursor describing the end of container c. Word 0 copies c's first field, word 4 is
    /// zeroed, and word 8 is the end position, the count at offset 16 plus the start at offset 12.
    /// For example, a start of 3 and a count of 5 give an end position of 8.
    /// </summary>
    internal static unsafe std.DequeCursor* CopyContainerState(std.ContainerBase2* c, std.DequeCursor* e)
    {
        uint endOffset = (uint)(*(int*)((nint)c + 16) + *(int*)((nint)c + 12));
        *(int*)((nint)e + 4) = 0;
        *(int*)(e) = *(int*)(c);
        *(int*)((nint)e + 8) = ((int)endOffset);
        return e;
    }

    /// <summary>
    /// This allocator has no state, so it returns c unchanged.
    /// </summary>
    internal static unsafe std.VectorAllocator* GetVectorAllocatorSelf(std.VectorAllocator* c)
    {
        return ((std.VectorAllocator*)c);
    }

    /// <summary>
    /// Deletes the buffer; the count argument is not used.
    /// </summary>
    internal static unsafe void FreeVectorBuffer(std.VectorAllocator* c, SegmentEntry** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Asks AllocateSegmentPointers for room for _Count segment pointers and returns the buffer.
    /// Its contents are not initialised here.
    /// </summary>
    internal static unsafe SegmentEntry** AllocateVectorBuffer(std.VectorAllocator* c, uint _Count)
    {
        SegmentEntry** ptr = (SegmentEntry**)(AllocateSegmentPointers(_Count, 0));
        return (SegmentEntry**)ptr;
    }

    /// <summary>
    /// The assignment operator leaves c unchanged and returns it.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.VectorAllocator* AssignVectorAllocator(std.VectorAllocator* c, std.VectorAllocator* e)
    {
        return ((std.VectorAllocator*)c);
    }

    /// <summary>
    /// Frees a buffer of pointer arrays without needing its element count.
    /// </summary>
    internal static unsafe void FreeVectorPointerBuffer(std.VectorPointerAllocator* c, SegmentEntry*** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Treats the node's first field, at offset 0, as a node-pointer slot.
    /// </summary>
    internal static unsafe std.DequeBase._Node** CastNodeToPointerSlot(std.DequeBase._Node* _Pnode)
    {
        return ((std.DequeBase._Node**)_Pnode);
    }

    /// <summary>
    /// Returns the address of the value area at node plus 12.
    /// </summary>
    internal static unsafe std.MapValue* GetDequeNodeValueSlot(std.DequeBase._Node* _Pnode)
    {
        return (std.MapValue*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// Like the other allocator assignments, this one has no state to copy and returns c.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ValueAllocator* AssignValueAllocator(std.ValueAllocator* c, std.ValueAllocator* e)
    {
        return ((std.ValueAllocator*)c);
    }

    /// <summary>
    /// Deletes the node memory directly; the count argument is not used.
    /// </summary>
    internal static unsafe void FreeDequeNodeStorage(std.TreeAllocatorBase* c, std.DequeBase._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Stores the node pointer in the iterator's first word. _Plist is accepted but not stored.
    /// </summary>
    internal static unsafe std.TreeIterator* InitTreeIterator(std.TreeIterator* c, std.DequeBase._Node* _Pnode, std.ListHead* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Returns the value address 12 bytes past the referenced node.
    /// </summary>
    internal static unsafe std.MapValue* GetTreeIteratorValue(std.TreeIterator* c)
    {
        return (std.MapValue*)(*(int*)(c) + 12);
    }

    /// <summary>
    /// Resets the iterator through the set-iterator base view of the same memory.
    /// </summary>
    internal static unsafe std.TreeIterator* ResetTreeIterator(std.TreeIterator* c)
    {
        ResetSetIteratorBase((std.SetIteratorBase*)(c));
        return c;
    }

    /// <summary>
    /// Stores only _Pnode; the list argument plays no part.
    /// </summary>
    internal static unsafe std.ListIterator* InitListIteratorNode(std.ListIterator* c, std.TreeAllocator2._Node* _Pnode, std.NodeListLink* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Returns the current node's value area at offset 12.
    /// </summary>
    internal static unsafe std.DequeValue* GetListIteratorValue(std.ListIterator* c)
    {
        return (std.DequeValue*)(*(int*)(c) + 12);
    }

    /// <summary>
    /// Delegates to GetDequeMapCursorSlot, viewing the cursor as a map cursor, which works because
    /// both kinds share the same three-word layout built by their Init methods.
    /// </summary>
    internal static unsafe SegmentEntry** GetDequeMapSlot(std.DequeCursor* c)
    {
        return (SegmentEntry**)(GetDequeMapCursorSlot((std.DequeMapCursor*)(c)));
    }

    /// <summary>
    /// The tree's head node pointer lives at offset 4 of the block. This getter returns the head's
    /// field at offset 0, and the next two return its fields at offsets 4 and 8.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node** GetTreeHeadPointer(std.BclBlock* c)
    {
        return (std.TreeAllocator2._Node**)(*(int*)((nint)c + 4) + 0);
    }

    internal static unsafe std.TreeAllocator2._Node** GetTreeHeadNextPointer(std.BclBlock* c)
    {
        return (std.TreeAllocator2._Node**)(*(int*)((nint)c + 4) + 4);
    }

    /// <summary>
    /// Byte 20 of a node is the colour field, read right after the three links and the value.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorAddress(std.TreeAllocator2._Node* _Pnode)
    {
        return ((sbyte*)_Pnode + 20);
    }

    /// <summary>
    /// A nonzero byte 21 marks a nil or sentinel node, and FreeTreeSubtree stops when it reaches
    /// one.
    /// </summary>
    internal static unsafe sbyte* GetNodeIsNilAddress(std.TreeAllocator2._Node* _Pnode)
    {
        return ((sbyte*)_Pnode + 21);
    }

    /// <summary>
    /// Offset 0 is the first of the node's three link fields.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node** CastNodeToLinkSlot(std.TreeAllocator2._Node* _Pnode)
    {
        return ((std.TreeAllocator2._Node**)_Pnode + 0);
    }

    /// <summary>
    /// The link returned here is the node's field at offset 4.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node** GetNodeLeftLinkSlot(std.TreeAllocator2._Node* _Pnode)
    {
        return (std.TreeAllocator2._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// The link returned here is the node's field at offset 8, which FreeTreeSubtree recurses into.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node** GetNodeRightLinkSlot(std.TreeAllocator2._Node* _Pnode)
    {
        return (std.TreeAllocator2._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// The allocator needs no setup, so construction just returns c and ignores both arguments.
    /// </summary>
    internal static unsafe std.TreeAllocator2* ConstructTreeAllocator(std.TreeAllocator2* c, std.AllocatorArgument* _Parg, std.DequeAllocator* _Al)
    {
        return c;
    }

    /// <summary>
    /// Gets room for _Count tree nodes from AllocateTreeNodes. The nodes are left unconstructed.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node* AllocateNodeStorage(std.NodeAllocator2* c, uint _Count)
    {
        return (std.TreeAllocator2._Node*)(AllocateTreeNodes(_Count, 0));
    }

    /// <summary>
    /// Returns a fixed limit that does not depend on the contents of c.
    /// </summary>
    internal static unsafe uint GetContainerMaxSize(std.ContainerBase2* c)
    {
        return (uint)(1073741823);
    }

    /// <summary>
    /// Allocates room for _Count pointer arrays through AllocateSegmentPointerArrays.
    /// </summary>
    internal static unsafe SegmentEntry*** AllocatePointerBuffer(std.VectorPointerAllocator* c, uint _Count)
    {
        return (SegmentEntry***)(AllocateSegmentPointerArrays(_Count, 0));
    }

    /// <summary>
    /// Returns the address of the map head node's field at offset 4.
    /// </summary>
    internal static unsafe std.DequeBase._Node** GetMapHeadNextSlot(std.BczBlock* c)
    {
        return (std.DequeBase._Node**)(*(int*)((nint)c + 4) + 4);
    }

    /// <summary>
    /// Byte 20 of a deque node holds its colour, the same layout as tree nodes.
    /// </summary>
    internal static unsafe sbyte* GetDequeNodeColorField(std.DequeBase._Node* _Pnode)
    {
        return ((sbyte*)_Pnode + 20);
    }

    /// <summary>
    /// Byte 21 of a deque node is its nil flag.
    /// </summary>
    internal static unsafe sbyte* GetDequeNodeIsNilField(std.DequeBase._Node* _Pnode)
    {
        return ((sbyte*)_Pnode + 21);
    }

    /// <summary>
    /// Returns the address of the link field at offset 4.
    /// </summary>
    internal static unsafe std.DequeBase._Node** GetDequeNodeLeftLinkField(std.DequeBase._Node* _Pnode)
    {
        return (std.DequeBase._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// Returns the address of the link field at offset 8.
    /// </summary>
    internal static unsafe std.DequeBase._Node** GetDequeNodeRightLinkField(std.DequeBase._Node* _Pnode)
    {
        return (std.DequeBase._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// Construction has no work to do and returns c.
    /// </summary>
    internal static unsafe std.DequeBase* ConstructDequeAllocator(std.DequeBase* c, std.AllocatorArgument* _Parg, std.ValueAllocator* _Al)
    {
        return c;
    }

    /// <summary>
    /// Obtains _Count nodes from AllocateDequeNodes.
    /// </summary>
    internal static unsafe std.DequeBase._Node* AllocateTreeHeadNode(std.TreeAllocatorBase* c, uint _Count)
    {
        return (std.DequeBase._Node*)(AllocateDequeNodes(_Count, 0));
    }

    /// <summary>
    /// Stores the node pointer as the iterator's only state.
    /// </summary>
    internal static unsafe std.SetIteratorBase* InitSetIterator(std.SetIteratorBase* c, std.DequeBase._Node* _Pnode, std.ListHead* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Stores _Pnode in the first word; the list argument is ignored.
    /// </summary>
    internal static unsafe std.SetNodeIterator* InitSetNodeIterator(std.SetNodeIterator* c, std.TreeAllocator2._Node* _Pnode, std.NodeListLink* _Plist)
    {
        *(int*)(c) = (int)_Pnode;
        return c;
    }

    /// <summary>
    /// Initialises the three-word cursor. Words 0 and 4 are zeroed, word 0 then copies _Pdeque's
    /// first field when _Pdeque is not null, and word 8 holds _Off. With a null _Pdeque, word 0
    /// stays 0.
    /// </summary>
    internal static unsafe std.DequeCursor* InitDequeCursor(std.DequeCursor* c, uint _Off, std._Container_base12* _Pdeque)
    {
        *(int*)(c) = 0;
        *(int*)((nint)c + 4) = 0;
        if (_Pdeque != null)
        {
            *(int*)(c) = *(int*)(_Pdeque);
        }
        *(int*)((nint)c + 8) = ((int)_Off);
        return c;
    }

    /// <summary>
    /// Moves the cursor back by subtracting _Off from word 8 without any range check. For example,
    /// a position of 8 with _Off 3 becomes 5.
    /// </summary>
    internal static unsafe std.DequeCursor* SubtractDequeOffset(std.DequeCursor* c, int _Off)
    {
        *(int*)((nint)c + 8) = (*(int*)((nint)c + 8) - _Off);
        return c;
    }

    /// <summary>
    /// Frees every node reachable from _Rootnode along the offset-0 and offset-8 links until a nil
    /// node, one with a nonzero byte 21, is reached. Each node's offset-8 subtree is freed
    /// recursively, while the chain through offset 0 is walked in a loop, so recursion depth grows
    /// only with offset-8 steps. A root that is already nil frees nothing.
    /// </summary>
    internal static unsafe void FreeTreeSubtree(std.BclBlock* c, std.TreeAllocator2._Node* _Rootnode)
    {
        std.TreeAllocator2._Node* _Pnode = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 21) == 0)
        {
            do
            {
                FreeTreeSubtree(c, (std.TreeAllocator2._Node*)(*(int*)((nint)_Pnode + 8)));
                // The next node is read before the current one is deleted, because its link field
                // is no longer readable after delete.
                _Pnode = (std.TreeAllocator2._Node*)(*(int*)(_Pnode));
                std.DequeValue* _Val = (std.DequeValue*)((nint)_Rootnode + 12);
                // The value is destroyed before its node memory is deleted, since the value lives
                // inside the node at offset 12.
                DestroyValue((std.ValueDestructor*)(_Val));
                delete((void*)_Rootnode);
                _Rootnode = _Pnode;
            } while (*(sbyte*)((nint)_Pnode + 21) == 0);
        }
    }

    /// <summary>
    /// Returns the head node's field at offset 8.
    /// </summary>
    internal static unsafe std.TreeAllocator2._Node** GetTreeHeadRightSlot(std.BclBlock* c)
    {
        return (std.TreeAllocator2._Node**)(*(int*)((nint)c + 4) + 8);
    }

    /// <summary>
    /// Nothing is copied from _Parg; the method returns c.
    /// </summary>
    internal static unsafe std.AllocatorArg* CopyAllocatorArgument(std.AllocatorArg* c, std.AllocatorArgument _Parg)
    {
        return ((std.AllocatorArg*)c);
    }

    /// <summary>
    /// Returns the same fixed limit that GetContainerMaxSize uses.
    /// </summary>
    internal static unsafe uint GetVectorMaxSize(std.VectorAllocator* c)
    {
        return (uint)(1073741823);
    }

    /// <summary>
    /// Returns the address of the map head node's field at offset 8.
    /// </summary>
    internal static unsafe std.DequeBase._Node** GetMapRootRightSlot(std.BczBlock* c)
    {
        return (std.DequeBase._Node**)(*(int*)((nint)c + 4) + 8);
    }

    /// <summary>
    /// There is no state to build, so the method returns c.
    /// </summary>
    internal static unsafe std.ArgAllocator* ConstructArgAllocator(std.ArgAllocator* c, std.AllocatorArgument _Parg)
    {
        return ((std.ArgAllocator*)c);
    }

    /// <summary>
    /// The reset is delegated to ResetSetNodeIteratorBase, viewing the list iterator as a set-node
    /// iterator.
    /// </summary>
    internal static unsafe std.ListIterator* ResetListIteratorState(std.ListIterator* c)
    {
        ResetSetNodeIteratorBase((std.SetNodeIterator*)(c));
        return c;
    }

    /// <summary>
    /// Moves the cursor forward by adding _Off to word 8, unchecked, so a negative _Off moves it
    /// back.
    /// </summary>
    internal static unsafe std.DequeCursor* AddDequeOffset(std.DequeCursor* c, int _Off)
    {
        *(int*)((nint)c + 8) = (*(int*)((nint)c + 8) + _Off);
        return c;
    }

    /// <summary>
    /// Uses the same initialisation as InitDequeCursor: zero both words, copy _Pdeque's first field
    /// if it is present, and store _Off in word 8.
    /// </summary>
    internal static unsafe std.DequeMapCursor* InitDequeMapCursor(std.DequeMapCursor* c, uint _Off, std._Container_base12* _Pdeque)
    {
        *(int*)(c) = 0;
        *(int*)((nint)c + 4) = 0;
        if (_Pdeque != null)
        {
            *(int*)(c) = *(int*)(_Pdeque);
        }
        *(int*)((nint)c + 8) = ((int)_Off);
        return c;
    }

    /// <summary>
    /// Copies _Pdeque's first field into the cursor only when _Pdeque is not null. Otherwise the
    /// cursor is left as it was.
    /// </summary>
    internal static unsafe void AssignDequeMapBase(std.DequeMapCursor* c, std.ContainerBase2* _Pdeque)
    {
        if (_Pdeque != null)
        {
            *(int*)(c) = *(int*)(_Pdeque);
        }
    }

    /// <summary>
    /// Builds a node holding _Val with BuildTreeNode and passes it to InsertTreeNode near _Where.
    /// The resulting iterator is written into e, which is returned.
    /// </summary>
    internal static unsafe std.StdStringTarget* InsertNodeAtPosition(std.BclBlock* c, std.StdStringTarget* e, std.ListIterator _Where, std.DequeValue* _Val)
    {
        InsertTreeNode(c, e, _Where, BuildTreeNode((std.NodeListLink*)(c), _Val));
        return e;
    }

    /// <summary>
    /// Builds a map node with BuildMapNode, inserts it through InsertMapNode at _Where, and returns
    /// e holding the result.
    /// </summary>
    internal static unsafe std.MapIterator* InsertMapEntryAtPosition(std.BczBlock* c, std.MapIterator* e, std.TreeIterator _Where, std.MapValue* _Val)
    {
        InsertMapNode(c, e, _Where, BuildMapNode((std.ListHead*)(c), _Val));
        return e;
    }

    /// <summary>
    /// The key is the first member of the value, so the value's address is also the key's address.
    /// </summary>
    internal static unsafe ATL.AtlObject* CastValueToKeyPointer(std.DequeValue* _Val)
    {
        return ((ATL.AtlObject*)_Val);
    }

    /// <summary>
    /// Copies one 4-byte pointer from _Src into _Pdest, skipping the copy when _Pdest is null.
    /// </summary>
    internal static unsafe void CopyConstructVectorElement(std.VectorAllocator* _Alval, SegmentEntry** _Pdest, SegmentEntry** _Src)
    {
        if (_Pdest != null)
        {
            *(int*)(_Pdest) = *(int*)(_Src);
        }
    }

    /// <summary>
    /// Elements are plain pointers, so destroying one needs no work.
    /// </summary>
    internal static unsafe void DestroyVectorElement(std.VectorAllocator* _Alval, SegmentEntry** _Pdest)
    {
    }

    internal static unsafe void DestroyVectorPointerElement(std.VectorPointerAllocator* _Alval, SegmentEntry*** _Pdest)
    {
    }

    /// <summary>
    /// Returns c; the allocator e is not read.
    /// </summary>
    internal static unsafe std.ContainerBase* ConstructVectorAllocatorRef(std.ContainerBase* c, std.VectorAllocator* e)
    {
        return ((std.ContainerBase*)c);
    }

    /// <summary>
    /// The key sits at the start of the map value, so the same address serves as the key pointer.
    /// </summary>
    internal static unsafe ATL.AtlObject* CastMapValueToPointer(std.MapValue* _Val)
    {
        return ((ATL.AtlObject*)_Val);
    }

    internal static unsafe SegmentEntry** GetVectorElementSelf(SegmentEntry** _Arg)
    {
        return ((SegmentEntry**)_Arg);
    }

    internal static unsafe ATL.AtlObject* GetKeySelf(ATL.AtlObject* _Arg)
    {
        return (ATL.AtlObject*)_Arg;
    }

    /// <summary>
    /// Copies the pointer range [_First, _Last) to _Dest with memmove, which is correct even when
    /// the ranges overlap. It returns the address just past the last copied element. For example, 3
    /// elements make 12 bytes and give _Dest plus 12, while an empty range returns _Dest.
    /// </summary>
    internal static unsafe SegmentEntry*** MoveVectorPointerRange(SegmentEntry*** _First, SegmentEntry*** _Last, SegmentEntry*** _Dest, std.VectorPointerAllocator* _Al)
    {
        uint byteCount = (uint)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (SegmentEntry***)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Pointer elements need no destruction, so the range is left as it is.
    /// </summary>
    internal static unsafe void DestroyVectorPointerRange(SegmentEntry*** _First, SegmentEntry*** _Last, std.VectorPointerAllocator* _Al)
    {
    }

    internal static unsafe std.VectorPointerAllocator* ConstructPointerAllocator(std.VectorPointerAllocator* c, std.VectorAllocator* e)
    {
        return ((std.VectorPointerAllocator*)c);
    }

    internal static unsafe std.DequeValue* GetDequeValueSelf(std.DequeValue* _Val)
    {
        return ((std.DequeValue*)_Val);
    }

    /// <summary>
    /// Destroys the value in place through DestroyValue without freeing its memory.
    /// </summary>
    internal static unsafe void DestroyDequeValue(std.DequeAllocator* _Alval, std.DequeValue* _Pdest)
    {
        DestroyValue((std.ValueDestructor*)(_Pdest));
    }

    internal static unsafe std.NodeAllocator2* ConstructNodeAllocator(std.NodeAllocator2* c, std.DequeAllocator* e)
    {
        return ((std.NodeAllocator2*)c);
    }

    internal static unsafe std.MapValue* GetMapValueSelf(std.MapValue* _Val)
    {
        return ((std.MapValue*)_Val);
    }

    /// <summary>
    /// Map values are destroyed with DestroyMapValue; the allocator argument is not used.
    /// </summary>
    internal static unsafe void DestroyAllocatorValue(std.ValueAllocator* _Alval, std.MapValue* _Pdest)
    {
        DestroyMapValue(_Pdest);
    }

    internal static unsafe std.TreeAllocatorBase* ConstructTreeAllocatorFromDeque(std.TreeAllocatorBase* c, std.ValueAllocator* e)
    {
        return ((std.TreeAllocatorBase*)c);
    }

    internal static unsafe void DestroyDequeValueAt(std.DequeAllocator* c, std.DequeValue* _Ptr)
    {
        DestroyValue((std.ValueDestructor*)(_Ptr));
    }

    /// <summary>
    /// Assigns through _Ptr only when it is not null, copying one 4-byte pointer.
    /// </summary>
    internal static unsafe void AssignVectorElement(std.VectorAllocator* c, SegmentEntry** _Ptr, SegmentEntry** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)(_Ptr) = *(int*)(_Val);
        }
    }

    internal static unsafe void DestroyVectorElementSlot(std.VectorAllocator* c, SegmentEntry** _Ptr)
    {
    }

    internal static unsafe void DestroyVectorPointerSlot(std.VectorPointerAllocator* c, SegmentEntry*** _Ptr)
    {
    }

    internal static unsafe void DestroyAllocatorValueSlot(std.ValueAllocator* c, std.MapValue* _Ptr)
    {
        DestroyMapValue(_Ptr);
    }

    /// <summary>
    /// Unlike the containers above, tree blocks keep their element count at offset 8.
    /// </summary>
    internal static unsafe uint GetTreeSize(std.BclBlock* c)
    {
        return (uint)(*(int*)((nint)c + 8));
    }

    /// <summary>
    /// Map blocks keep their element count at offset 8, the same as tree blocks.
    /// </summary>
    internal static unsafe uint GetMapElementCount(std.BczBlock* c)
    {
        return (uint)(*(int*)((nint)c + 8));
    }

    /// <summary>
    /// Clears the node pointer, leaving the iterator referencing no node.
    /// </summary>
    internal static unsafe std.TreeIterator* ClearTreeIterator(std.TreeIterator* c)
    {
        *(int*)(c) = 0;
        return c;
    }

    internal static unsafe std.TreeIterator* ResetTreeIteratorState(std.TreeIterator* c)
    {
        ClearSetIteratorState((std.SetIteratorBase*)(c));
        return c;
    }

    internal static unsafe std.ListIterator* ClearListIterator(std.ListIterator* c)
    {
        *(int*)(c) = 0;
        return c;
    }

    internal static unsafe std.ListIterator* ResetListIteratorNode(std.ListIterator* c)
    {
        ClearSetNodeIteratorState((std.SetNodeIterator*)(c));
        return c;
    }

    /// <summary>
    /// Returns a fixed tree-size limit that does not depend on c.
    /// </summary>
    internal static unsafe uint GetTreeMaxSize(std.BclBlock* c)
    {
        return (uint)(536870911);
    }

    internal static unsafe uint GetMapCapacityLimit(std.BczBlock* c)
    {
        return (uint)(536870911);
    }

    internal static unsafe std.MapIterator* ClearMapIterator(std.MapIterator* c)
    {
        ClearSetIteratorState((std.SetIteratorBase*)(c));
        return c;
    }

    internal static unsafe std.SetIteratorBase* ClearSetIterator(std.SetIteratorBase* c)
    {
        *(int*)(c) = 0;
        return c;
    }

    internal static unsafe std.StdStringTarget* ResetNodeIterator(std.StdStringTarget* c)
    {
        ClearSetNodeIteratorState((std.SetNodeIterator*)(c));
        return c;
    }

    internal static unsafe std.SetNodeIterator* ClearSetNodeIterator(std.SetNodeIterator* c)
    {
        *(int*)(c) = 0;
        return c;
    }

    internal static unsafe uint GetDequeMaxSize(std.DequeAllocator* c)
    {
        return (uint)(536870911);
    }

    internal static unsafe uint GetValueAllocatorMaxSize(std.ValueAllocator* c)
    {
        return (uint)(536870911);
    }

    internal static unsafe std.DequeValue* GetDequeValueIdentity(std.DequeValue* _Arg)
    {
        return ((std.DequeValue*)_Arg);
    }

    internal static unsafe std.MapValue* GetTreeValueSelf(std.MapValue* _Arg)
    {
        return ((std.MapValue*)_Arg);
    }

    internal static unsafe SegmentEntry** GetVectorPointerSelf(SegmentEntry** _Arg)
    {
        return ((SegmentEntry**)_Arg);
    }

    /// <summary>
    /// The tag carries no data and is used only to select the scalar overloads below.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag CreateScalarIteratorTag(SegmentEntry*** c, SegmentEntry*** e)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// This is the tag-selected copy of MoveVectorPointerRange, computing the same byte count and
    /// end result.
    /// </summary>
    internal static unsafe SegmentEntry*** MoveScalarPointerRange(SegmentEntry*** _First, SegmentEntry*** _Last, SegmentEntry*** _Dest, std.VectorPointerAllocator* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
    {
        uint byteCount = (uint)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (SegmentEntry***)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Returns null regardless of c.
    /// </summary>
    internal static unsafe SegmentEntry*** GetNullScalarPointer(SegmentEntry*** c)
    {
        return null;
    }

    internal static unsafe void DestroyScalarPointerRange(SegmentEntry*** _First, SegmentEntry*** _Last, std.VectorPointerAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe void DestroyDequeValueDirect(std.DequeValue* _Ptr)
    {
        DestroyValue((std.ValueDestructor*)(_Ptr));
    }

    internal static unsafe void AssignScalarPointer(SegmentEntry** _Ptr, SegmentEntry** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)(_Ptr) = *(int*)(_Val);
        }
    }

    internal static unsafe void DestroyScalarPointerSlot(SegmentEntry** _Ptr)
    {
    }

    internal static unsafe void DestroyScalarPointerArraySlot(SegmentEntry*** _Ptr)
    {
    }

    internal static unsafe void DestroyMapValueDirect(std.MapValue* _Ptr)
    {
        DestroyMapValue(_Ptr);
    }

    internal static unsafe std.StdStringTarget* GetNodeIteratorSelf(std.StdStringTarget* _Arg)
    {
        return ((std.StdStringTarget*)_Arg);
    }

    internal static unsafe std.MapIterator* GetMapIteratorSelf(std.MapIterator* _Arg)
    {
        return ((std.MapIterator*)_Arg);
    }

    /// <summary>
    /// Destroys the value and deletes its memory only when bit 0 of e is set. For example, e = 1
    /// destroys and frees, while e = 0 only destroys. c is returned in both cases, and after a
    /// delete it must not be used.
    /// </summary>
    internal static unsafe void* FreeDequeValueStorage(std.DequeValue* c, uint e)
    {
        DestroyValue((std.ValueDestructor*)(c));
        if ((e & 1) != 0)
        {
            delete((void*)c);
        }
        return (void*)c;
    }

    /// <summary>
    /// Follows the same flag rule for map values: DestroyMapValue always runs, and delete runs only
    /// when bit 0 of e is set.
    /// </summary>
    internal static unsafe void* FreeMapValueStorage(std.MapValue* c, uint e)
    {
        DestroyMapValue(c);
        if ((e & 1) != 0)
        {
            delete((void*)c);
        }
        return (void*)c;
    }

    /// <summary>
    /// Constructs the value at _Pdest from the two 4-byte parts of _Src, at offsets 0 and 4.
    /// Nothing is done when _Pdest is null.
    /// </summary>
    internal static unsafe void ConstructDequeValuePair(std.DequeAllocator* _Alval, std.DequeValue* _Pdest, std.DequeValue* _Src)
    {
        if (_Pdest != null)
        {
            ConstructValueFromPair((std.ValueDestructor*)(_Pdest), (ATL.AtlObject*)(_Src), (ATL.AtlObject*)((nint)_Src + 4));
        }
    }

    /// <summary>
    /// Map values are copy-constructed entirely by ConstructMapValue.
    /// </summary>
    internal static unsafe void ConstructAllocatorValuePair(std.ValueAllocator* _Alval, std.MapValue* _Pdest, std.MapValue* _Src)
    {
        ConstructMapValue(_Alval, _Pdest, _Src);
    }

    /// <summary>
    /// Writes the pointer found at _Val into _Count consecutive 4-byte slots starting at _Dest. For
    /// example, a count of 3 fills three slots.
    /// </summary>
    internal static unsafe void FillScalarPointers(SegmentEntry*** _Dest, uint _Count, SegmentEntry*** _Val)
    {
        // The early return is needed because the do-while body runs once before testing. With a
        // count of 0, the unsigned decrement would wrap and the loop would write far past the
        // buffer.
        if (_Count == 0)
        {
            return;
        }
        do
        {
            *(int*)(_Dest) = *(int*)(_Val);
            _Count = (uint)(_Count - 1);
            _Dest = (SegmentEntry***)((nint)_Dest + 4);
        } while (_Count > 0);
    }

    internal static unsafe std.StdStringTarget* GetNodeIteratorIdentity(std.StdStringTarget* _Arg)
    {
        return ((std.StdStringTarget*)_Arg);
    }

    internal static unsafe std.MapIterator* GetMapIteratorIdentity(std.MapIterator* _Arg)
    {
        return ((std.MapIterator*)_Arg);
    }

    /// <summary>
    /// Constructs in place from the two halves of _Val, but only when _Ptr is not null.
    /// </summary>
    internal static unsafe void ConstructDequeValueAt(std.DequeAllocator* c, std.DequeValue* _Ptr, std.DequeValue* _Val)
    {
        if (_Ptr != null)
        {
            ConstructValueFromPair((std.ValueDestructor*)(_Ptr), (ATL.AtlObject*)(_Val), (ATL.AtlObject*)((nint)_Val + 4));
        }
    }

    /// <summary>
    /// Copy construction from the two 4-byte halves of _Right. Unlike ConstructDequeValueAt, c is
    /// not checked for null.
    /// </summary>
    internal static unsafe std.DequeValue* CopyConstructDequeValue(std.DequeValue* c, std.DequeValue* _Right)
    {
        ConstructValueFromPair((std.ValueDestructor*)(c), (ATL.AtlObject*)(_Right), (ATL.AtlObject*)((nint)_Right + 4));
        return c;
    }

    internal static unsafe ATL.AtlObject* GetKeyIdentity(ATL.AtlObject* _Arg)
    {
        return ((ATL.AtlObject*)_Arg);
    }

    internal static unsafe SegmentEntry** GetScalarPointerIdentity(SegmentEntry** _Arg)
    {
        return ((SegmentEntry**)_Arg);
    }

    /// <summary>
    /// Returns a pointer to the first occurrence of pszMatch within pszBlock, or null when it does
    /// not occur, as wcsstr does.
    /// </summary>
    internal static unsafe char* FindWideSubstring2(char* pszBlock, char* pszMatch)
    {
        return wcsstr(pszBlock, pszMatch);
    }

    /// <summary>
    /// Passes the handler and toolkit to kpa first, then applies the handler's camera data to the
    /// object GetCameraHandlerOwner returns. ApplyCamera runs whatever status kpa reports, and that
    /// status is returned unchanged.
    /// </summary>
    internal static unsafe TK_Status ForwardCameraHandlerToolkit(CHoopsTKCameraHandler* c, BStreamFileToolkit* tk)
    {
        TK_Status result = kpa((BBaseOpcodeHandler*)(c), tk);
        ApplyCamera(GetCameraHandlerOwner(), (TK_Camera*)(c));
        return result;
    }
}
