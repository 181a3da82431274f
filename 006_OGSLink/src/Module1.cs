/*
 * Implements, as static functions over raw pointers, the methods of several native-style objects:
 * an aggregate world and its iterator, a bucket key, an LOD consolidated world, sample patterns
 * and a stage renderer. Each function takes the object as self and reads or writes its fields at
 * fixed byte offsets. Interface queries compare the requested id pointer against a static id, some
 * of which are created lazily, and then either return an adjusted self pointer or defer to a base
 * implementation. Managed objects are held inside these layouts through GCHandles whose values sit
 * in four-byte slots, and the *Root helpers allocate, copy, retarget, read and free those handles.
 * The clone and iterator factories allocate raw memory, construct into it, and release the memory
 * if construction throws.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns the shared static class id and reads nothing from self, so every AggregateWorld
    /// reports the same value.
    /// </summary>
    internal static int AggregateWorld_ClassId(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return aggregateWorldClassId;
    }

    internal static void* AggregateWorld_QueryInterface(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self, OGS.Objects.UString* interfaceID)
    {
        // Ids are matched by pointer identity. A different UString with the same text does not
        // match, so callers must pass the very object that AggregateWorld_GetInterfaceId returns.
        if (interfaceID == aggregateWorldInterfaceId)
        {
            // Returns the address 8 bytes before self rather than self itself. For example, self
            // at 0x1008 yields 0x1000.
            return (void*)((nint)self - 8);
        }

        // Any other id falls through to the World implementation, with self reinterpreted as an
        // IWorld pointer and no offset adjustment.
        return World_QueryInterface((OGS.Objects.IWorld*)self, interfaceID);
    }

    internal static OGS.Objects.UString* AggregateWorld_GetInterfaceId(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return aggregateWorldInterfaceId;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AggregateWorld_InsertNode(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self, OGS.Objects.ISpatialNode* node)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool mst(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self, OGS.Objects.ISpatialNode* node)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool msu(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool msv(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return false;
    }

    internal static void msw(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool msx(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return false;
    }

    internal static void msy(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool msy(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        return false;
    }

    /// <summary>
    /// Zeroes the int fields at offsets 12 and 4, then copies refPoint into the vector stored at
    /// offset 16.
    /// </summary>
    internal static void AggregateWorldIterator_Reset(Autodesk.Catalyst.Components.OGSLink.AggregateWorldIterator* self, OGS.ak* refPoint)
    {
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 4) = 0;
        Vector3_Assign((OGS.ak*)((nint)self + 16), refPoint);
    }

    internal static void mth(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self)
    {
        // Only the sub-object at offset 20 is passed on, not self.
        stq((OGS.Objects.am*)((nint)self + 20));
    }

    internal static OGS.Objects.IWorldIterator* AggregateWorld_CreateIterator(Autodesk.Catalyst.Components.OGSLink.AggregateWorld* self, OGS.Objects.ESceneFilter filter)
    {
        // Gets a raw 32-byte block from @new. Construction is a separate step so that a throwing
        // constructor can be caught and the block freed.
        Autodesk.Catalyst.Components.OGSLink.AggregateWorldIterator* iterator = (Autodesk.Catalyst.Components.OGSLink.AggregateWorldIterator*)@new(32u);
        bool constructed = false;
        Autodesk.Catalyst.Components.OGSLink.AggregateWorldIterator* result;
        try
        {
            if (iterator != null)
            {
                // The iterator is built from the sub-object at offset 12 of the world, not from
                // the world pointer itself, together with the filter.
                result = AggregateWorldIterator_Construct(iterator, (OGS.Objects.aj*)((nint)self + 12), filter);
            }
            else
            {
                // A null allocation is not treated as an error, and the method simply returns
                // null.
                result = null;
            }

            // Set only after construction returns normally. If AggregateWorldIterator_Construct
            // throws, the flag stays false, finally releases the block, and the exception still
            // propagates.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Releases only the raw block, because the object never finished constructing.
                delete((void*)iterator);
            }
        }

        return (OGS.Objects.IWorldIterator*)result;
    }

    internal static OGS.ei* mtq(OGS.ei* self)
    {
        // Hands the reinterpreted pointer to mtr, which in turn passes it to stx. Each level
        // returns the same self so the calls can be chained.
        mtr((OGS.ej*)self);
        return self;
    }

    internal static OGS.ej* mtr(OGS.ej* self)
    {
        stx((OGS.ek*)self);
        return self;
    }

    internal static OGS.et* mts(OGS.et* self)
    {
        // The same chaining pattern applies here: mtt calls mts, which calls suc, and both return
        // their argument unchanged.
        suc((OGS.eq*)self);
        return self;
    }

    internal static OGS.eu* mtt(OGS.eu* self)
    {
        mts((OGS.et*)self);
        return self;
    }

    internal static int CatalystBucketKey_ClassId(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        // Like the other ClassId functions here, it returns a static value shared by all
        // instances.
        return catalystBucketKeyClassId;
    }

    internal static void mtv()
    {
        // Caches the result of svt in the static cke. The functions mtw, mwh, mwi, mwx and mwy do
        // the same, storing svt or svs results into their own statics.
        cke = svt();
    }

    internal static void mtw()
    {
        ckc = svs();
    }

    internal static void* GetWindowHandle(System.Windows.Forms.IWin32Window @in)
    {
        // Converts the window's Handle IntPtr to a raw pointer. Nothing here keeps the window
        // alive, and the pointer is only meaningful while that handle stays valid.
        return @in.Handle.ToPointer();
    }

    internal static OGS.Devices.AVirtualDevice* GetPlugInDevice()
    {
        // Reads Device from the PlugIn singleton on every call, with no caching in this method.
        return Autodesk.Catalyst.Components.OGSLink.PlugIn.PlugIn.Instance.Device;
    }

    /// <summary>
    /// The leading byte is copied directly. The two fields at offsets 4 and 8 go through StageHandle_Assign so
    /// that each is assigned by its own routine rather than byte-copied.
    /// </summary>
    internal static Autodesk.Catalyst.Components.OGSLink.RenderContext.LayerData* LayerData_Assign(Autodesk.Catalyst.Components.OGSLink.RenderContext.LayerData* self, Autodesk.Catalyst.Components.OGSLink.RenderContext.LayerData* other)
    {
        *(byte*)self = *(byte*)other;
        StageHandle_Assign((OGS.Objects.gq*)((nint)self + 4), (OGS.Objects.gq*)((nint)other + 4));
        StageHandle_Assign((OGS.Objects.gq*)((nint)self + 8), (OGS.Objects.gq*)((nint)other + 8));
        // Returns self so that assignments can be chained.
        return self;
    }

    internal static void FragmentList_dtor(Autodesk.Catalyst.Components.OGSLink.FragmentStage.FragmentList* self)
    {
        svq((OGS.Objects.ft*)self);
    }

    internal static void* NewWithFixedBlockAllocator(uint size, OGS.Objects.IFixedBlockAllocator* allocator)
    {
        // The fixed-block allocator is passed to @new as a general IMemoryAllocator, so the block
        // comes from that allocator.
        return @new(size, (OGS.Objects.IMemoryAllocator*)allocator);
    }

    internal static void DeleteMemory(void* pMemory)
    {
        FreeMemory(pMemory);
    }

    /// <summary>
    /// The allocator argument is ignored; memory is always released through FreeMemory.
    /// </summary>
    internal static void DeleteMemory(void* pMemory, OGS.Objects.IFixedBlockAllocator* allocator)
    {
        FreeMemory(pMemory);
    }

    /// <summary>
    /// fileName and line are ignored, and release is identical to the single-argument overload.
    /// </summary>
    internal static void DeleteMemory(void* pMemory, sbyte* fileName, int line)
    {
        FreeMemory(pMemory);
    }

    internal static void muk(void* pMemory)
    {
    }

    /// <summary>
    /// Creates the interface id once from catalystBucketKeyInterfaceName, and later calls return
    /// the same pointer. Reusing one pointer matters because QueryInterface compares ids by
    /// address.
    /// </summary>
    internal static OGS.Objects.UString* CatalystBucketKey_StaticInterfaceId()
    {
        if (catalystBucketKeyInterfaceId == null)
        {
            catalystBucketKeyInterfaceId = CreateUString(svl(catalystBucketKeyInterfaceName, 0));
        }

        return catalystBucketKeyInterfaceId;
    }

    internal static void* CatalystBucketKey_QueryInterface(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self, OGS.Objects.UString* interfaceID)
    {
        // Repeats the lazy creation so that QueryInterface works even if it is called before
        // StaticInterfaceId or GetInterfaceId.
        if (catalystBucketKeyInterfaceId == null)
        {
            catalystBucketKeyInterfaceId = CreateUString(svl(catalystBucketKeyInterfaceName, 0));
        }

        if (interfaceID == catalystBucketKeyInterfaceId)
        {
            // On an exact pointer match, returns self minus 4. For example, self at 0x2004 yields
            // 0x2000.
            return (void*)((nint)self - 4);
        }

        // Any other id is resolved by BaseBucketKey, using the unadjusted self.
        return BaseBucketKey_QueryInterface((OGS.Graphics.BaseBucketKey*)self, interfaceID);
    }

    internal static OGS.Objects.UString* CatalystBucketKey_GetInterfaceId(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        if (catalystBucketKeyInterfaceId == null)
        {
            catalystBucketKeyInterfaceId = CreateUString(svl(catalystBucketKeyInterfaceName, 0));
        }

        return catalystBucketKeyInterfaceId;
    }

    internal static uint CatalystBucketKey_GetHash(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        uint hash;
        Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* occlusionSlot;
        Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* attributesSlot = (Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey*)((nint)self + 56);
        // If the Attributes handle at offset 56 targets nothing, the key hashes exactly like a
        // BaseBucketKey. In that case neither the occlusion group nor the geometry type affects
        // the result.
        if (null == (object)AttributesRoot_Get((msclr.fz*)attributesSlot))
        {
            return BaseBucketKey_GetHash((OGS.Graphics.BaseBucketKey*)self);
        }

        Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute occlusion;
        Autodesk.Catalyst.Components.Display.Attributes.Attributes attributes = AttributesRoot_Get((msclr.fz*)attributesSlot);
        // The combination order is fixed: the base hash first, then the attributes' GetHashCode,
        // then the optional occlusion group, and finally the geometry type. Changing this order
        // changes every hash value.
        hash = HashCombine(BaseBucketKey_GetHash((OGS.Graphics.BaseBucketKey*)self), (uint)(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)attributes).GetHashCode()));
        occlusionSlot = (Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey*)((nint)self + 60);
        // The occlusion group at offset 60 is optional. When its handle targets nothing, this step
        // is skipped and the geometry type is combined directly.
        if (null != (object)OcclusionGroupRoot_Get((msclr.ga*)occlusionSlot))
        {
            occlusion = OcclusionGroupRoot_Get((msclr.ga*)occlusionSlot);
            hash = HashCombine(hash, (uint)(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)occlusion).GetHashCode()));
        }

        // Reads the same int at offset 72 that the CatalystBucketKey_GeometryType getter and
        // setter use, so setting a new geometry type changes the hash whenever attributes are
        // present.
        return HashCombine(hash, (uint)(*(int*)((nint)self + 72)));
    }

    internal static Autodesk.Catalyst.Components.Display.Attributes.Attributes CatalystBucketKey_GetAttributes(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        return AttributesRoot_Get((msclr.fz*)((nint)self + 56));
    }

    internal static Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute CatalystBucketKey_GetOcclusionGroup(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        return OcclusionGroupRoot_Get((msclr.ga*)((nint)self + 60));
    }

    internal static Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute CatalystBucketKey_GetDepthPriority(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        // The depth priority handle at offset 64 is exposed here but does not enter
        // CatalystBucketKey_GetHash.
        return DepthPriorityRoot_Get((msclr.gb*)((nint)self + 64));
    }

    internal static Autodesk.Catalyst.Components.OGSLink.EGeometryType CatalystBucketKey_GeometryType(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self)
    {
        // The getter and setter share the int at offset 72, and the enum is stored as its raw int
        // value.
        return (Autodesk.Catalyst.Components.OGSLink.EGeometryType)(*(int*)((nint)self + 72));
    }

    internal static void CatalystBucketKey_GeometryType(Autodesk.Catalyst.Components.OGSLink.CatalystBucketKey* self, Autodesk.Catalyst.Components.OGSLink.EGeometryType geoType)
    {
        *(int*)((nint)self + 72) = (int)geoType;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OcclusionGroupsEqual(Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute left, Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute right)
    {
        // The same reference, including both being null, counts as equal.
        if ((object)left == (object)right)
        {
            return true;
        }

        // When both are non-null, OcclusionType is compared before GroupId. When exactly one is
        // null, the method falls through to false, so null and a non-null group never match.
        if ((object)left != null && (object)right != null)
        {
            if (left.OcclusionType != right.OcclusionType)
            {
                return false;
            }

            // This is equivalent to GroupId equality, expressed through the type's != operator.
            return !(left.GroupId != right.GroupId);
        }

        return false;
    }

    /// <summary>
    /// Allocates a new normal GCHandle for t, which may be null, and stores its value as a 32-bit
    /// int in the first four bytes of the slot. The slot owns that handle until
    /// AttributesRoot_Destroy frees it.
    /// </summary>
    internal static msclr.fz* AttributesRoot_Construct(msclr.fz* self, Autodesk.Catalyst.Components.Display.Attributes.Attributes t)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(t)).ToInt32();
        return self;
    }

    /// <summary>
    /// Copy construction allocates a second, independent handle to r's current target. Each slot
    /// can then be freed or retargeted without affecting the other.
    /// </summary>
    [SpecialName]
    internal static msclr.fz* AttributesRoot_Construct(msclr.fz* self, msclr.fz* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AttributesRoot_Destroy(msclr.fz* self)
    {
        // Frees the handle and zeroes the slot. A later _Get or _Assign on this slot would convert
        // zero back to a GCHandle, which throws.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static msclr.fz* AttributesRoot_Assign(msclr.fz* self, Autodesk.Catalyst.Components.Display.Attributes.Attributes t)
    {
        // Retargets the existing handle in place instead of allocating a new one. The slot's
        // stored value stays the same and nothing needs to be freed.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = t;
        return self;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.Display.Attributes.Attributes AttributesRoot_Get(msclr.fz* self)
    {
        // Returns the handle's current target, which is null if the handle was created or assigned
        // with null.
        return (Autodesk.Catalyst.Components.Display.Attributes.Attributes)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    /// <summary>
    /// Uses the same handle-slot pattern as the Attributes helpers, typed for
    /// OcclusionGroupAttribute, with one owned handle per slot.
    /// </summary>
    internal static msclr.ga* OcclusionGroupRoot_Construct(msclr.ga* self, Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute t)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(t)).ToInt32();
        return self;
    }

    [SpecialName]
    internal static msclr.ga* OcclusionGroupRoot_Construct(msclr.ga* self, msclr.ga* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void OcclusionGroupRoot_Destroy(msclr.ga* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static msclr.ga* OcclusionGroupRoot_Assign(msclr.ga* self, Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = t;
        return self;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute OcclusionGroupRoot_Get(msclr.ga* self)
    {
        return (Autodesk.Catalyst.Components.Display.Attributes.OcclusionGroupAttribute)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    /// <summary>
    /// Default construction allocates a handle whose target is null, so _Get returns null until
    /// _Assign sets a value.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static msclr.gb* DepthPriorityRoot_Construct(msclr.gb* self)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
        return self;
    }

    /// <summary>
    /// These are the DepthPriorityAttribute counterparts of the construct, copy, destroy, assign
    /// and get helpers above.
    /// </summary>
    internal static msclr.gb* DepthPriorityRoot_Construct(msclr.gb* self, Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute t)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(t)).ToInt32();
        return self;
    }

    [SpecialName]
    internal static msclr.gb* DepthPriorityRoot_Construct(msclr.gb* self, msclr.gb* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void DepthPriorityRoot_Destroy(msclr.gb* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static msclr.gb* DepthPriorityRoot_Assign(msclr.gb* self, Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = t;
        return self;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute DepthPriorityRoot_Get(msclr.gb* self)
    {
        return (Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    /// <summary>
    /// The BucketKeyVisitor slot follows the same rules: a null target by default, an independent
    /// handle on copy, and the slot zeroed on destroy.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static msclr.gc* BucketKeyVisitorRoot_Construct(msclr.gc* self)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
        return self;
    }

    internal static msclr.gc* BucketKeyVisitorRoot_Construct(msclr.gc* self, Autodesk.Catalyst.Components.OGSLink.BucketKeyVisitor t)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(t)).ToInt32();
        return self;
    }

    [SpecialName]
    internal static msclr.gc* BucketKeyVisitorRoot_Construct(msclr.gc* self, msclr.gc* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void BucketKeyVisitorRoot_Destroy(msclr.gc* self)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static msclr.gc* BucketKeyVisitorRoot_Assign(msclr.gc* self, Autodesk.Catalyst.Components.OGSLink.BucketKeyVisitor t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = t;
        return self;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.OGSLink.BucketKeyVisitor BucketKeyVisitorRoot_Get(msclr.gc* self)
    {
        return (Autodesk.Catalyst.Components.OGSLink.BucketKeyVisitor)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    /// <summary>
    /// The count and storage are zeroed first so that Valarray_Grow fills an empty vector from _Right's
    /// storage and count.
    /// </summary>
    [SpecialName]
    internal static std.gd* Valarray_CopyConstruct(std.gd* self, std.gd* _Right)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)self = 0;
        // The source's count at offset 4 and its storage at offset 0 are passed to Valarray_Grow,
        // together with 1u.
        Valarray_Grow(self, *(uint*)((nint)_Right + 4), *(int*)_Right, 1u);
        return self;
    }

    internal static uint Valarray_size(std.gd* self)
    {
        // The element count lives at offset 4, and the storage pointer is stored as an int at
        // offset 0.
        return *(uint*)((nint)self + 4);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void TreeNodeRoot_Destroy(msclr.gu* self)
    {
        // Frees the TreeNode handle and zeroes the slot, following the same rules as the other
        // *Root_Destroy helpers.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode TreeNodeRoot_Value(msclr.gu* self)
    {
        // Reads the current target, and is identical to TreeNodeRoot_Dereference.
        return (Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    internal static void Valarray_Tidy(std.gd* self, [MarshalAs(UnmanagedType.U1)] bool _Constructed)
    {
        // Elements and storage are released only when _Constructed is true and the storage is
        // non-zero. In every case, count and storage are reset to zero afterwards, so a second
        // call finds no storage and only zeroes them again.
        if (_Constructed && *(int*)self != 0)
        {
            uint index = 1u;
            if (1u < *(uint*)((nint)self + 4))
            {
                do
                {
                    suy((int)(index * 4u) + *(int*)self);
                    index = index + 1u;
                }
                while (index < *(uint*)((nint)self + 4));
            }

            delete(*(int*)self);
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)self = 0;
    }

    [SpecialName]
    internal static msclr.gm* RendererRoot_Construct(msclr.gm* self, msclr.gm* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        return self;
    }

    [SpecialName]
    internal static msclr.gu* TreeNodeRoot_Construct(msclr.gu* self, msclr.gu* r)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(((GCHandle)new IntPtr(*(int*)r)).Target)).ToInt32();
        // Follows the same copy rule for TreeNode slots: a new handle to the same target.
        return self;
    }

    internal static uint* mvz(uint* _Arg)
    {
        // Returns its argument unchanged.
        return _Arg;
    }

    internal static OGS.pk* mwc(OGS.pk* self)
    {
        // Chains like mtq: mwd calls mwc, which calls svb, and mwf calls mwe, which calls svu,
        // each returning self.
        svb((OGS.pe*)self);
        return self;
    }

    internal static OGS.pl* mwd(OGS.pl* self)
    {
        mwc((OGS.pk*)self);
        return self;
    }

    internal static OGS.qu* mwe(OGS.qu* self)
    {
        svu((OGS.qr*)self);
        return self;
    }

    internal static OGS.qv* mwf(OGS.qv* self)
    {
        mwe((OGS.qu*)self);
        return self;
    }

    internal static int CatalystLODConsolidatedWorld_ClassId(Autodesk.Catalyst.Components.OGSLink.CatalystLODConsolidatedWorld* self)
    {
        // Returns the static class id shared by every CatalystLODConsolidatedWorld.
        return lodConsolidatedWorldClassId;
    }

    internal static void mwh()
    {
        cmi = svt();
    }

    internal static void mwi()
    {
        cmg = svs();
    }

    /// <summary>
    /// A change type is relevant if it shares any bit with relevantChangeTypes. For example, with relevantChangeTypes 0x5, 0x4
    /// gives true and 0x2 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsRelevantChange(uint changeType)
    {
        return 0u != (relevantChangeTypes & changeType);
    }

    internal static OGS.Objects.UString* CatalystLODConsolidatedWorld_StaticInterfaceId()
    {
        if (lodConsolidatedWorldInterfaceId == null)
        {
            // The id is created lazily once, and the same repeated check appears in QueryInterface
            // and GetInterfaceId so that the first call through any of them initialises it.
            lodConsolidatedWorldInterfaceId = CreateUString(svl(lodConsolidatedWorldInterfaceName, 0));
        }

        return lodConsolidatedWorldInterfaceId;
    }

    internal static void* CatalystLODConsolidatedWorld_QueryInterface(Autodesk.Catalyst.Components.OGSLink.CatalystLODConsolidatedWorld* self, OGS.Objects.UString* interfaceID)
    {
        if (lodConsolidatedWorldInterfaceId == null)
        {
            lodConsolidatedWorldInterfaceId = CreateUString(svl(lodConsolidatedWorldInterfaceName, 0));
        }

        if (interfaceID == lodConsolidatedWorldInterfaceId)
        {
            // Unlike the other QueryInterface functions here, a match returns self without any
            // offset adjustment.
            return self;
        }

        // Other ids are resolved by the base LODConsolidatedWorld.
        return LODConsolidatedWorld_QueryInterface((OGS.Graphics.LODConsolidatedWorld*)self, interfaceID);
    }

    internal static OGS.Objects.UString* CatalystLODConsolidatedWorld_GetInterfaceId(Autodesk.Catalyst.Components.OGSLink.CatalystLODConsolidatedWorld* self)
    {
        if (lodConsolidatedWorldInterfaceId == null)
        {
            lodConsolidatedWorldInterfaceId = CreateUString(svl(lodConsolidatedWorldInterfaceName, 0));
        }

        return lodConsolidatedWorldInterfaceId;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CatalystLODConsolidatedWorld_AddRenderNode(Autodesk.Catalyst.Components.OGSLink.CatalystLODConsolidatedWorld* self, OGS.Graphics.ARenderNode* renderNode)
    {
        // When mwv accepts the node, it is added to the list at offset 132 and the method returns
        // true without calling the base. Otherwise, the base AddRenderNode handles the node
        // entirely and supplies the result.
        if (mwv(self, (OGS.Objects.ISpatialNode*)renderNode))
        {
            RenderNodeList_Add((OGS.Graphics.RenderNodeList*)((nint)self + 132), renderNode);
            return true;
        }

        return LODConsolidatedWorld_AddRenderNode((OGS.Graphics.LODConsolidatedWorld*)self, renderNode);
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode TreeNodeRoot_Dereference(msclr.gu* self)
    {
        // This is identical to TreeNodeRoot_Value and returns the handle's current target.
        return (Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    internal static void mwx()
    {
        cqz = svt();
    }

    internal static void mwy()
    {
        cqx = svs();
    }

    internal static OGS.Devices.EJitterMode StaticSamplePattern2D_GetJitterMode(OGS.Devices.StaticSamplePattern2D* self)
    {
        // The jitter mode is the int at offset 4, and GetSampleCount reads the sample count at
        // offset 8.
        return (OGS.Devices.EJitterMode)(*(int*)((nint)self + 4));
    }

    internal static int StaticSamplePattern2D_GetSampleCount(OGS.Devices.StaticSamplePattern2D* self)
    {
        return *(int*)((nint)self + 8);
    }

    /// <summary>
    /// Same allocate-then-construct guard as the iterator: the 8 bytes are freed only if RandomSamplePattern2D_CopyConstruct
    /// throws.
    /// </summary>
    internal static OGS.Objects.IClone* RandomSamplePattern2D_Clone(OGS.Devices.RandomSamplePattern2D* self)
    {
        OGS.Devices.RandomSamplePattern2D* pattern = (OGS.Devices.RandomSamplePattern2D*)@new(8u);
        bool constructed = false;
        OGS.Devices.RandomSamplePattern2D* result;
        try
        {
            if (pattern != null)
            {
                // Copy-constructs the new pattern from self inside the guarded block.
                result = RandomSamplePattern2D_CopyConstruct(pattern, self);
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)pattern);
            }
        }

        return (OGS.Objects.IClone*)result;
    }

    internal static OGS.ex* RandomSamplePattern2D_GetSample(OGS.Devices.RandomSamplePattern2D* self, OGS.ex* result, int index)
    {
        // Reads a Vector2 located 4 bytes into the sample at index, from the collection reached
        // through offset 4, and then subtracts 0.5 from each component. For example, a stored
        // (0.75, 0.25) becomes (0.25, -0.25).
        Vector2_Construct(result, (OGS.ex*)((nint)SampleCollection_At(SampleCollectionPtr_Get((OGS.Objects.rz*)((nint)self + 4)), index) + 4));
        *(float*)result = *(float*)result - 0.5f;
        *(float*)((nint)result + 4) = *(float*)((nint)result + 4) - 0.5f;
        return result;
    }

    internal static OGS.Devices.EJitterMode RandomSamplePattern2D_GetJitterMode(OGS.Devices.RandomSamplePattern2D* self)
    {
        // Always reports Random, whatever self contains.
        return OGS.Devices.EJitterMode.Random;
    }

    internal static int RandomSamplePattern2D_GetSampleCount(OGS.Devices.RandomSamplePattern2D* self)
    {
        // Counts the same collection that GetSample reads.
        return SampleCollection_Count(SampleCollectionPtr_Get((OGS.Objects.rz*)((nint)self + 4)));
    }

    /// <summary>
    /// The allocation uses OperatorNew. A failed construction is unwound through OperatorDelete rather than a plain
    /// delete, and a null allocation yields a null clone.
    /// </summary>
    internal static OGS.Objects.IClone* CatalystStageRenderer_Clone(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self)
    {
        Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* renderer = (Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer*)OperatorNew(24u);
        bool constructed = false;
        Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* result;
        try
        {
            if (renderer != null)
            {
                // Copy-constructs from self into the 24-byte block obtained from OperatorNew.
                result = CatalystStageRenderer_CopyConstruct(renderer, self);
            }
            else
            {
                result = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, (void*)renderer);
            }
        }

        return (OGS.Objects.IClone*)result;
    }

    internal static int CatalystStageRenderer_ClassId(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self)
    {
        // Returns the static class id, while GetInterfaceId returns the static interface id
        // without any lazy creation.
        return stageRendererClassId;
    }

    internal static OGS.Objects.UString* CatalystStageRenderer_GetInterfaceId(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self)
    {
        return stageRendererInterfaceId;
    }

    /// <summary>
    /// On a pointer match, returns self minus 4. Any other id returns null, because there is no
    /// base fallback.
    /// </summary>
    internal static void* CatalystStageRenderer_QueryInterface(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self, OGS.Objects.UString* interfaceID)
    {
        if (interfaceID == stageRendererInterfaceId)
        {
            return (void*)((nint)self - 4);
        }

        return null;
    }

    internal static Autodesk.Catalyst.Components.Display.Renderer.DisplayList CatalystStageRenderer_DisplayList(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self)
    {
        // The DisplayList lives in the handle slot at offset 20. The setter retargets that handle
        // rather than replacing it.
        return DisplayListRoot_Get((msclr.sk*)((nint)self + 20));
    }

    internal static void CatalystStageRenderer_DisplayList(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self, Autodesk.Catalyst.Components.Display.Renderer.DisplayList pCatalystList)
    {
        DisplayListRoot_Assign((msclr.sk*)((nint)self + 20), pCatalystList);
    }

    internal static void CatalystStageRenderer_SetRenderer(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self, msclr.gm* renderer)
    {
        // Reads the target of the caller's handle and retargets the handle at offset 16. The
        // caller keeps ownership of its own handle, and both handles now reference the same
        // Renderer.
        Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer target = RendererRoot_Value(renderer);
        GCHandle handle = (GCHandle)new IntPtr(*(int*)((nint)self + 16));
        handle.Target = target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static msclr.gm* RendererRoot_Construct(msclr.gm* self)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
        return self;
    }

    /// <summary>
    /// Allocates a handle to t, and the slot owns it until RendererRoot_Destroy.
    /// </summary>
    internal static msclr.gm* RendererRoot_Construct(msclr.gm* self, Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer t)
    {
        *(int*)self = ((IntPtr)GCHandle.Alloc(t)).ToInt32();
        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void RendererRoot_Destroy(msclr.gm* self)
    {
        // Frees the handle and zeroes the slot, after which the slot must be constructed again
        // before any use.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Free();
        *(int*)self = 0;
    }

    internal static msclr.gm* RendererRoot_Assign(msclr.gm* self, msclr.gm* r)
    {
        // Assigning from another slot copies only the target. The two handles remain distinct and
        // are freed separately.
        Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer target = RendererRoot_Value(r);
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = target;
        return self;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer RendererRoot_Value(msclr.gm* self)
    {
        // Returns the handle's current target, and RendererRoot_Dereference is identical.
        return (Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer)((GCHandle)new IntPtr(*(int*)self)).Target;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer RendererRoot_Dereference(msclr.gm* self)
    {
        return (Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer)((GCHandle)new IntPtr(*(int*)self)).Target;
    }
}
