/*
 * Links managed objects to native shader-agent state. Managed sort and visitor objects stay
 * reachable from native agent structs through GCHandle values, each stored as a 32-bit word at a
 * fixed byte offset. Native agents, id-node pairs and set iterators are built and read by raw
 * offset arithmetic. The visitor getters create a cached sort in the agent's handle slot on first
 * use and point it at the current node; the release and deferred-request paths empty and clear
 * that slot so the next request builds a fresh one. The PreCreateWorld hooks reset each agent's
 * attached data before handing off to the shared OnPreCreateWorld, and the Clone helpers share one
 * allocate, construct and free-on-throw pattern.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.OGSLink;

internal partial class Module1
{
    /// <summary>
    /// Creates the PreSelectHighlightSortOld in the agent's handle slot at byte 36 on first use,
    /// then points it at the given node. Later calls reuse the same sort and only overwrite its
    /// Node, so a caller that keeps the returned visitor sees its node change on the next call. The
    /// slot must already hold a handle from ConstructPreSelectSortHandle, since GetPreSelectSort
    /// turns whatever word is stored there into a GCHandle.
    /// </summary>
    internal static unsafe IGeometryVisitor GetPreSelectHighlightVisitor(HighlightingShaderAgentOld* agent, IRenderNode* node)
    {
        // The handle word sits 36 bytes into the native agent; ReleasePreSelectHighlightSort uses
        // the same offset, so both must change together if the layout moves.
        msclr.auto_handle<PreSelectHighlightSortOld>* hMyHighlightSort = (msclr.auto_handle<PreSelectHighlightSortOld>*)((nint)agent + 36);
        if (null == GetPreSelectSort(hMyHighlightSort))
        {
            SetPreSelectSort(hMyHighlightSort, new PreSelectHighlightSortOld(agent));
        }
        // Node is set on every call, not only when the sort is created, so the cached sort always
        // reflects the most recent caller.
        AccessPreSelectSort(hMyHighlightSort).Node = node;
        return GetPreSelectSort(hMyHighlightSort);
    }

    /// <summary>
    /// Tears down the cached pre-select sort. Its worlds are emptied before Dispose, and then the
    /// handle's target is set to null rather than the handle being freed. The slot therefore stays
    /// valid, and GetPreSelectHighlightVisitor can later build a new sort in it. Does nothing when
    /// no sort is cached.
    /// </summary>
    internal static unsafe void ReleasePreSelectHighlightSort(HighlightingShaderAgentOld* agent)
    {
        msclr.auto_handle<PreSelectHighlightSortOld>* hMyHighlightSort = (msclr.auto_handle<PreSelectHighlightSortOld>*)((nint)agent + 36);
        if (null != GetPreSelectSort(hMyHighlightSort))
        {
            AccessPreSelectSort(hMyHighlightSort).EmptyWorlds();
            System.IDisposable disposable = GetPreSelectSort(hMyHighlightSort);
            if (disposable != null)
            {
                disposable.Dispose();
            }
            // Clearing the target after Dispose means a later GetPreSelectHighlightVisitor sees
            // null and creates a fresh sort instead of returning the disposed one.
            SetPreSelectSort(hMyHighlightSort, null);
        }
    }

    /// <summary>
    /// Allocates a normal GCHandle for t and writes its IntPtr, narrowed to 32 bits, into the
    /// slot's first word. This must run before any Get, Set or Access call on the same slot, since
    /// each of them reads that word back as a handle.
    /// </summary>
    internal static unsafe msclr.auto_handle<PreSelectHighlightSortOld>* ConstructPreSelectSortHandle(msclr.auto_handle<PreSelectHighlightSortOld>* mh, PreSelectHighlightSortOld t)
    {
        System.IntPtr ip = (System.IntPtr)GCHandle.Alloc(t);
        *((int*)(mh)) = ip.ToInt32();
        return mh;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe msclr.auto_handle<PreSelectHighlightSortOld>* SetPreSelectSort(msclr.auto_handle<PreSelectHighlightSortOld>* mh, PreSelectHighlightSortOld t)
    {
        // Only the handle's target changes; the handle value in the slot is kept, so nothing is
        // allocated or freed here.
        GCHandle gch = (GCHandle)(new System.IntPtr(*((int*)(mh))));
        gch.Target = t;
        return mh;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe PreSelectHighlightSortOld GetPreSelectSort(msclr.auto_handle<PreSelectHighlightSortOld>* @this)
    {
        // GetPreSelectSort and AccessPreSelectSort read the slot the same way. The stored 32-bit
        // word is widened to IntPtr, cast back to GCHandle, and its target is returned, which is
        // null after SetPreSelectSort was given null.
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((PreSelectHighlightSortOld)(gch.Target));
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe PreSelectHighlightSortOld AccessPreSelectSort(msclr.auto_handle<PreSelectHighlightSortOld>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((PreSelectHighlightSortOld)(gch.Target));
    }

    /// <summary>
    /// Stores the result of CreateStaticMember in its own static field; each numbered
    /// InitializeStaticMember and InitializeBuild method below repeats this for its own field,
    /// using CreateStaticMember or CreateBuildInit.
    /// </summary>
    internal static void InitializeStaticMember01()
    {
        staticMember01 = CreateStaticMember();
    }

    internal static void InitializeBuild01()
    {
        buildInit01 = CreateBuildInit();
    }

    internal static void InitializeStaticMember02()
    {
        staticMember02 = CreateStaticMember();
    }

    internal static void InitializeBuild02()
    {
        buildInit02 = CreateBuildInit();
    }

    /// <summary>
    /// The color lives 32 bytes into the proxy item; CloneProxyRenderItem copies from the same
    /// offset, so both rely on one layout.
    /// </summary>
    internal static unsafe void SetProxyItemColor(IdentificationProxyRenderItem* item, OGS.Color4d* color)
    {
        AssignColor((OGS.Color4d*)((nint)item + 32), color);
    }

    /// <summary>
    /// The effect instance is a reference-counted pointer 48 bytes into the item, and it is
    /// assigned through AssignEffectInstance rather than written directly.
    /// </summary>
    internal static unsafe void SetProxyItemEffectInstance(IdentificationProxyRenderItem* item, OGS.Devices.SolidEffectInstance* pEffectInstance)
    {
        AssignEffectInstance((OGS.Objects.RefCountPtr<OGS.Devices.SolidEffectInstance>*)((nint)item + 48), pEffectInstance);
    }

    /// <summary>
    /// Builds a copy of the proxy item. A 56-sized block from AllocateNative is constructed with
    /// the render item data found at byte 8 of the source, and then the color and effect slots are
    /// copied across. Returns null when allocation gives null; otherwise returns the address 8
    /// bytes into the new item, where its IClone part is taken to be.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneProxyRenderItem(IdentificationProxyRenderItem* item)
    {
        IdentificationProxyRenderItem* result = null;
        IdentificationProxyRenderItem* memory = (IdentificationProxyRenderItem*)AllocateNative(56u);
        bool suppressDtor = false;
        try
        {
            if (memory != null)
            {
                result = ConstructProxyRenderItem(memory, GetRenderItemData((OGS.Objects.RefCountPtr<RenderItemInstanceData>*)((nint)item + 8)));
            }
            // suppressDtor turns true only after construction returns, so the finally block frees
            // the block only when ConstructProxyRenderItem throws; on success the new object keeps
            // the memory.
            suppressDtor = true;
        }
        finally
        {
            if (!suppressDtor)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteNative), (void*)memory);
            }
        }
        // These are the source's color and effect slots at bytes 32 and 48, copied into the
        // clone's bytes 32 and 48.
        if (result != null)
        {
            AssignColor((OGS.Color4d*)((nint)result + 32), (OGS.Color4d*)((nint)item + 32));
            AssignEffectInstance((OGS.Objects.RefCountPtr<OGS.Devices.SolidEffectInstance>*)((nint)result + 48), (OGS.Objects.RefCountPtr<OGS.Devices.SolidEffectInstance>*)((nint)item + 48));
        }
        // Example: a clone built at address 0x1000 is returned as 0x1008. The null check keeps a
        // null result as null instead of shifting it to 0x8.
        return result == null ? null : (OGS.Objects.IClone*)((nint)result + 8);
    }

    /// <summary>
    /// Clears the agent's effect instance at byte 32 before the shared OnPreCreateWorld runs, so
    /// world creation starts with no effect instance assigned.
    /// </summary>
    internal static unsafe void IdentificationPipelineAgentPreCreateWorld(IdentificationPipelineAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        AssignEffectInstance((OGS.Objects.RefCountPtr<OGS.Devices.SolidEffectInstance>*)((nint)agent + 32), (OGS.Devices.SolidEffectInstance*)null);
        OnPreCreateWorld((Agent*)agent, dc, world);
    }

    internal static void InitializeStaticMember03()
    {
        staticMember03 = CreateStaticMember();
    }

    internal static void InitializeBuild03()
    {
        buildInit03 = CreateBuildInit();
    }

    /// <summary>
    /// Follows the same allocate, construct and free-on-throw pattern as CloneProxyRenderItem, with
    /// a 48-sized block built by ConstructIllustrationShaderAgent. The IClone part is returned at
    /// byte offset 4, and null stays null.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneIllustrationShaderAgent(IllustrationShaderAgent* agent)
    {
        IllustrationShaderAgent* result = null;
        IllustrationShaderAgent* memory = (IllustrationShaderAgent*)AllocateNative(48u);
        bool suppressDtor = false;
        try
        {
            if (memory != null)
            {
                result = ConstructIllustrationShaderAgent(memory);
            }
            suppressDtor = true;
        }
        finally
        {
            if (!suppressDtor)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteNative), (void*)memory);
            }
        }
        return result == null ? null : (OGS.Objects.IClone*)((nint)result + 4);
    }

    /// <summary>
    /// Derives the illustration agent id from the illustration ShaderFactory's unique identifier
    /// via SceneWorlds.GenShaderAgentID; the positioning, selection and silhouette ids below are
    /// made the same way from their own factories.
    /// </summary>
    internal static unsafe void InitializeIllustrationShaderAgentId()
    {
        illustrationShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.Illustration.ShaderFactory.kUniqueIdentifier);
    }

    /// <summary>
    /// Releases the illustration data held by the reference-counted pointer at byte 44, but only
    /// when it is set; when it is already null, nothing is assigned.
    /// </summary>
    internal static unsafe void ReleaseIllustrationData(IllustrationShaderAgent* agent)
    {
        OGS.Objects.RefCountPtr<IllustrationAttachedData>* material = (OGS.Objects.RefCountPtr<IllustrationAttachedData>*)((nint)agent + 44);
        if (!IllustrationAttachedData_IsNull(material))
        {
            AssignIllustrationData(material, null);
        }
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe msclr.auto_handle<List<BaseShaderVisitor>>* ConstructBaseShaderVisitorsHandle(msclr.auto_handle<List<BaseShaderVisitor>>* mh)
    {
        // Allocates a GCHandle with no target, so the visitor-list slot exists before any list is
        // stored; GetBaseShaderVisitors returns null until SetBaseShaderVisitors supplies a list.
        System.IntPtr ip = (System.IntPtr)GCHandle.Alloc(null);
        *((int*)(mh)) = ip.ToInt32();
        return mh;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe void DestroyBaseShaderVisitorsHandle(msclr.auto_handle<List<BaseShaderVisitor>>* mh)
    {
        // Frees the handle and then zeroes the slot. After this, the slot must be rebuilt by
        // ConstructBaseShaderVisitorsHandle before Get, Set or Access can use it again.
        GCHandle gch = (GCHandle)(new System.IntPtr(*((int*)(mh))));
        gch.Free();
        *((int*)(mh)) = 0;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe msclr.auto_handle<List<BaseShaderVisitor>>* SetBaseShaderVisitors(msclr.auto_handle<List<BaseShaderVisitor>>* pTarget, List<BaseShaderVisitor> visitors)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(pTarget)));
        GCHandle gch = (GCHandle)(ip);
        // Replaces the stored list in place; the previous list is no longer reachable through this
        // slot.
        gch.Target = visitors;
        return pTarget;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe List<BaseShaderVisitor> GetBaseShaderVisitors(msclr.auto_handle<List<BaseShaderVisitor>>* @this)
    {
        // This method and AccessBaseShaderVisitors return the stored list object itself, not a
        // copy, so changes made to it are seen through the slot.
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((List<BaseShaderVisitor>)(gch.Target));
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe List<BaseShaderVisitor> AccessBaseShaderVisitors(msclr.auto_handle<List<BaseShaderVisitor>>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((List<BaseShaderVisitor>)(gch.Target));
    }

    internal static void InitializeStaticMember04()
    {
        staticMember04 = CreateStaticMember();
    }

    internal static void InitializeBuild04()
    {
        buildInit04 = CreateBuildInit();
    }

    /// <summary>
    /// The id pointer is stored in the first word and the node pointer in the second word.
    /// </summary>
    internal static unsafe IdNodePair* ConstructIdNodePair(IdNodePair* p, OGS.Objects.UString* pId, OGS.Objects.ISpatialNode* pNode)
    {
        *((int*)(p)) = (int)pId;
        *((int*)((nint)p + 4)) = (int)pNode;
        return p;
    }

    /// <summary>
    /// Zeros both words; the id string and the node they pointed to are not released here.
    /// </summary>
    internal static unsafe void DestructIdNodePair(IdNodePair* @this)
    {
        *((int*)(@this)) = 0;
        *((int*)((nint)@this + 4)) = 0;
    }

    /// <summary>
    /// Reads the first word back as the id pointer, while GetIdNodePairNode reads the second word
    /// as the node pointer, mirroring ConstructIdNodePair.
    /// </summary>
    internal static unsafe OGS.Objects.UString* GetIdNodePairId(IdNodePair* @this)
    {
        return (OGS.Objects.UString*)(*((int*)(@this)));
    }

    internal static unsafe OGS.Objects.ISpatialNode* GetIdNodePairNode(IdNodePair* @this)
    {
        return (OGS.Objects.ISpatialNode*)(*((int*)((nint)@this + 4)));
    }

    internal static unsafe void InitializePositioningShaderAgentId()
    {
        positioningShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.Positioning.ShaderFactory.kUniqueIdentifier);
    }

    /// <summary>
    /// Runs OnPreReeval on the positioning agent first, then the shared OnPreCreateWorld.
    /// </summary>
    internal static unsafe void PositioningShaderAgentPreCreateWorld(PositioningShaderAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        OnPreReeval(agent);
        OnPreCreateWorld((Agent*)agent, dc, world);
    }

    /// <summary>
    /// Drops the positioning data held at byte 4 and clears the one-byte value at byte 8 together,
    /// so both return to their empty state in one step.
    /// </summary>
    internal static unsafe void ResetPositioningData(PositioningShaderAgent* agent)
    {
        AssignPositioningData((OGS.Objects.RefCountPtr<PositioningAttachedData>*)((nint)agent + 4), null);
        *((sbyte*)((nint)agent + 8)) = 0;
    }

    /// <summary>
    /// Clears both words, and frees the pair only when bit 0 of flags is set. Example: flags 1
    /// clears and deletes; flags 0 or 2 only clears and leaves the memory to the caller. The
    /// pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteIdNodePair(IdNodePair* p, uint flags)
    {
        *((int*)(p)) = 0;
        *((int*)((nint)p + 4)) = 0;
        if ((flags & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    /// <summary>
    /// The end position is the node pointer stored in the set's first word. The iterator copies it
    /// and is then registered with the set through AdoptIterator.
    /// </summary>
    internal static unsafe std.IdNodePairSetIterator* IdNodePairSetEnd(std.IdNodePairSet* set, std.IdNodePairSetIterator* result)
    {
        *((int*)(result)) = *((int*)(set));
        AdoptIterator((std._Iterator_base0*)result, (void*)set);
        return result;
    }

    /// <summary>
    /// The set counts as empty when the 32-bit word at byte 4 is zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIdNodePairSetEmpty(std.IdNodePairSet* set)
    {
        return *((int*)((nint)set + 4)) == 0;
    }

    /// <summary>
    /// An iterator's first word is its node pointer, and the stored IdNodePair pointer sits 8 bytes
    /// into that node, the same offset GetIdNodePairNodeValue uses. Example: a node at 0x2000
    /// yields 0x2008.
    /// </summary>
    internal static unsafe IdNodePair** DereferenceIdNodePairIterator(std.IdNodePairSetIterator* iterator)
    {
        return (IdNodePair**)(*((int*)(iterator)) + 8);
    }

    /// <summary>
    /// Compares only the first words, the node pointers, so two iterators at the same node are
    /// treated as equal whatever container they were registered with.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IdNodePairConstIteratorsDiffer(std.IdNodePairSetConstIterator* a, std.IdNodePairSetConstIterator* _Right)
    {
        return *((int*)(a)) != *((int*)(_Right));
    }

    /// <summary>
    /// Stores the node pointer in the iterator's first word, then registers the iterator with the
    /// tree through AdoptIterator; the const and unchecked iterator constructors below follow the
    /// same two steps.
    /// </summary>
    internal static unsafe std.IdNodePairSetIterator* ConstructIdNodePairIterator(std.IdNodePairSetIterator* @this, std.IdNodePairTreeValue._Node* _Pnode, std.IdNodePairTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    internal static unsafe IdNodePair** DereferenceIdNodePairConstIterator(std.IdNodePairSetConstIterator* iterator)
    {
        return (IdNodePair**)(*((int*)(iterator)) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IdNodePairConstIteratorsEqual(std.IdNodePairSetConstIterator* a, std.IdNodePairSetConstIterator* _Right)
    {
        return *((int*)(a)) == *((int*)(_Right));
    }

    internal static unsafe IdNodePair** GetIdNodePairNodeValue(std.IdNodePairTreeValue._Node* _Pnode)
    {
        return (IdNodePair**)((nint)_Pnode + 8);
    }

    internal static unsafe std.IdNodePairTreeValue* ConstructIdNodePairTreeValue(std.IdNodePairTreeValue* @this, std.IdNodePairNodeAllocator* _Al)
    {
        // Both allocator parts, at bytes 8 and 9, are built from the same node allocator _Al.
        ConstructIdNodePairValueAllocator((std.IdNodePairAllocator*)((nint)@this + 8), _Al);
        ConstructIdNodePairNodeAllocator((std.IdNodePairNodeAllocator*)((nint)@this + 9), _Al);
        return @this;
    }

    internal static unsafe std.IdNodePairSetConstIterator* ConstructIdNodePairConstIterator(std.IdNodePairSetConstIterator* @this, std.IdNodePairTreeValue._Node* _Pnode, std.IdNodePairTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    internal static unsafe std.IdNodePairTreeValue._Node* GetIdNodePairUncheckedNode(std.IdNodePairUncheckedIterator* iterator)
    {
        return (std.IdNodePairTreeValue._Node*)(*((int*)(iterator)));
    }

    /// <summary>
    /// The maximum size comes from the node allocator found at byte 9 of the set.
    /// </summary>
    internal static unsafe uint GetIdNodePairSetMaxSize(std.IdNodePairSet* set)
    {
        return GetIdNodePairAllocatorMaxSize((std.IdNodePairNodeAllocator*)((nint)set + 9));
    }

    internal static unsafe std.IdNodePairUncheckedIterator* ConstructIdNodePairUncheckedIterator(std.IdNodePairUncheckedIterator* @this, std.IdNodePairTreeValue._Node* _Pnode, std.IdNodePairTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe IdNodePair** IdNodePairAddress(IdNodePair** _Arg)
    {
        return _Arg;
    }

    internal static void InitializeStaticMember05()
    {
        staticMember05 = CreateStaticMember();
    }

    internal static void InitializeBuild05()
    {
        buildInit05 = CreateBuildInit();
    }

    internal static unsafe void InitializeSelectionShaderAgentId()
    {
        selectionShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory.kUniqueIdentifier);
    }

    /// <summary>
    /// Unlike the old agent's visitor, a new SelectionHighlightSort is built on every call and
    /// nothing is cached in the agent.
    /// </summary>
    internal static unsafe PreSelectHighlightSort CreateSelectionHighlightSort(SelectionHighlightingShaderAgent* agent, IRenderNode* node, OGS.Devices.ADrawContext* ctx)
    {
        // The new sort receives both the agent, viewed as a HighlightingShaderAgent, and the draw
        // context.
        SelectionHighlightSort sort = new SelectionHighlightSort((HighlightingShaderAgent*)agent, ctx);
        sort.Node = node;
        return sort;
    }

    /// <summary>
    /// Forwards straight to the shared OnProcessDeferredRequests with no agent-specific work.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SelectionHighlightingProcessDeferredRequests(SelectionHighlightingShaderAgent* @this, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world, [MarshalAs(UnmanagedType.U1)] bool multiThreaded)
    {
        return OnProcessDeferredRequests((Agent*)@this, dc, world, multiThreaded);
    }

    /// <summary>
    /// Uses the same handle layout as ConstructPreSelectSortHandle: a GCHandle for t stored as a
    /// 32-bit word in the slot.
    /// </summary>
    internal static unsafe msclr.auto_handle<SelectionHighlightSort>* ConstructSelectionSortHandle(msclr.auto_handle<SelectionHighlightSort>* mh, SelectionHighlightSort t)
    {
        System.IntPtr ip = (System.IntPtr)GCHandle.Alloc(t);
        *((int*)(mh)) = ip.ToInt32();
        return mh;
    }

    internal static void InitializeStaticMember06()
    {
        staticMember06 = CreateStaticMember();
    }

    internal static void InitializeBuild06()
    {
        buildInit06 = CreateBuildInit();
    }

    /// <summary>
    /// Built from the same Selection.ShaderFactory identifier as InitializeSelectionShaderAgentId.
    /// </summary>
    internal static unsafe void InitializeSelectionOldShaderAgentId()
    {
        selectionOldShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory.kUniqueIdentifier);
    }

    /// <summary>
    /// Follows the same create-on-first-use, then retarget pattern as GetPreSelectHighlightVisitor.
    /// Here the handle slot is at byte 40, and the sort is a SelectionHighlightSortOld built from
    /// the agent viewed as a HighlightingShaderAgentOld.
    /// </summary>
    internal static unsafe IGeometryVisitor GetSelectionHighlightVisitorOld(SelectionHighlightingShaderAgentOld* agent, IRenderNode* node)
    {
        msclr.auto_handle<SelectionHighlightSortOld>* sortHandle = (msclr.auto_handle<SelectionHighlightSortOld>*)((nint)agent + 40);
        if (null == GetSelectionSortOld(sortHandle))
        {
            SetSelectionSortOld(sortHandle, new SelectionHighlightSortOld((HighlightingShaderAgentOld*)agent));
        }
        AccessSelectionSortOld(sortHandle).Node = node;
        return GetSelectionSortOld(sortHandle);
    }

    /// <summary>
    /// Empties the cached sort's worlds when one exists, then always clears the slot so the next
    /// GetSelectionHighlightVisitorOld creates a new sort. Only after that does it hand off to
    /// OnProcessDeferredRequestsOld. The handle itself stays allocated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SelectionHighlightingOldProcessDeferredRequests(SelectionHighlightingShaderAgentOld* @this, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world, [MarshalAs(UnmanagedType.U1)] bool multiThreaded)
    {
        if (null != GetSelectionSortOld((msclr.auto_handle<SelectionHighlightSortOld>*)((nint)@this + 40)))
        {
            AccessSelectionSortOld((msclr.auto_handle<SelectionHighlightSortOld>*)((nint)@this + 40)).EmptyWorlds();
        }
        SetSelectionSortOld((msclr.auto_handle<SelectionHighlightSortOld>*)((nint)@this + 40), null);
        return OnProcessDeferredRequestsOld((HighlightingShaderAgentOld*)@this, dc, world, multiThreaded);
    }

    internal static unsafe msclr.auto_handle<SelectionHighlightSortOld>* ConstructSelectionSortOldHandle(msclr.auto_handle<SelectionHighlightSortOld>* mh, SelectionHighlightSortOld t)
    {
        System.IntPtr ip = (System.IntPtr)GCHandle.Alloc(t);
        *((int*)(mh)) = ip.ToInt32();
        return mh;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecurityCriticalAttribute()]
    internal static unsafe msclr.auto_handle<SelectionHighlightSortOld>* SetSelectionSortOld(msclr.auto_handle<SelectionHighlightSortOld>* mh, SelectionHighlightSortOld t)
    {
        GCHandle gch = (GCHandle)(new System.IntPtr(*((int*)(mh))));
        gch.Target = t;
        return mh;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe SelectionHighlightSortOld GetSelectionSortOld(msclr.auto_handle<SelectionHighlightSortOld>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((SelectionHighlightSortOld)(gch.Target));
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe SelectionHighlightSortOld AccessSelectionSortOld(msclr.auto_handle<SelectionHighlightSortOld>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((SelectionHighlightSortOld)(gch.Target));
    }

    internal static void InitializeStaticMember07()
    {
        staticMember07 = CreateStaticMember();
    }

    internal static void InitializeBuild07()
    {
        buildInit07 = CreateBuildInit();
    }

    /// <summary>
    /// Always reports true, while SilhouetteShaderAgentQuery always reports false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShaderAgentDefaultQuery(ShaderAgent* @this)
    {
        return true;
    }

    /// <summary>
    /// A null key pointer returns false before any attributes are read; otherwise the check is done
    /// by HasShaderInAttributes on the key's attributes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasShaderInBucketKey(ShaderAgent* @this, CatalystBucketKey* pKey, ref System.Guid id)
    {
        if ((0 == ((int)pKey)))
        {
            return false;
        }
        Attributes attribs = GetBucketKeyAttributes(pKey);
        return HasShaderInAttributes(@this, attribs, ref id);
    }

    /// <summary>
    /// Returns true when any attribute is a ShaderAttribute whose ShaderId equals id. The
    /// AttributeTypes flag test skips the scan when no shader attribute is flagged, and the
    /// do-while loop runs only when Count is positive. Example: with Count 3 and a match at index
    /// 1, the loop checks index 0, then returns true at index 1 without reaching index 2.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasShaderInAttributes(ShaderAgent* @this, Attributes attribs, ref System.Guid id)
    {
        if ((null == (object)attribs))
        {
            return false;
        }
        if ((attribs.AttributeTypes & AttributeType.Shader) == AttributeType.Shader)
        {
            int nC = 0;
            if ((0 < attribs.Count))
            {
                do
                {
                    Attribute attribute = attribs[nC];
                    if (attribute.AttributeType == AttributeType.Shader)
                    {
                        // Both the type check and the as cast must pass, so an attribute typed
                        // Shader that is not a ShaderAttribute is skipped.
                        ShaderAttribute shader = attribute as ShaderAttribute;
                        if ((null != (object)shader) && shader.ShaderId == id)
                        {
                            return true;
                        }
                    }
                    nC = nC + 1;
                }
                while ((nC < attribs.Count));
            }
        }
        return false;
    }

    internal static void InitializeStaticMember08()
    {
        staticMember08 = CreateStaticMember();
    }

    internal static void InitializeBuild08()
    {
        buildInit08 = CreateBuildInit();
    }

    internal static void InitializeStaticMember09()
    {
        staticMember09 = CreateStaticMember();
    }

    internal static void InitializeBuild09()
    {
        buildInit09 = CreateBuildInit();
    }

    /// <summary>
    /// The setting is the 32-bit value at byte 8 of the config.
    /// </summary>
    internal static unsafe int GetSilhouetteConfigSetting(SilhouetteStage.Config* @this)
    {
        return *((int*)((nint)@this + 8));
    }

    /// <summary>
    /// Returns a pointer into the config, not a copy, so writes through it change the config's
    /// color, which starts at byte 12.
    /// </summary>
    internal static unsafe OGS.Color4d* GetSilhouetteConfigColor(SilhouetteStage.Config* @this)
    {
        return (OGS.Color4d*)((nint)@this + 12);
    }

    /// <summary>
    /// Follows the same allocate, construct and free-on-throw pattern as the other Clone helpers,
    /// with a 48-sized block; the IClone part is returned at byte offset 4, and null stays null.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneSilhouetteShaderAgent(SilhouetteShaderAgent* agent)
    {
        SilhouetteShaderAgent* result = null;
        SilhouetteShaderAgent* memory = (SilhouetteShaderAgent*)AllocateNative(48u);
        bool suppressDtor = false;
        try
        {
            if (memory != null)
            {
                result = ConstructSilhouetteShaderAgent(memory);
            }
            suppressDtor = true;
        }
        finally
        {
            if (!suppressDtor)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteNative), (void*)memory);
            }
        }
        return result == null ? null : (OGS.Objects.IClone*)((nint)result + 4);
    }

    internal static unsafe void InitializeSilhouetteShaderAgentId()
    {
        silhouetteShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.Silhouette.ShaderFactory.kUniqueIdentifier);
    }

    /// <summary>
    /// Runs OnPreReEvalSilhouette first with the draw context, then releases the silhouette data at
    /// byte 32 if it is set, and only then calls the shared OnPreCreateWorld.
    /// </summary>
    internal static unsafe void SilhouetteShaderAgentPreCreateWorld(SilhouetteShaderAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        OnPreReEvalSilhouette(agent, dc);
        OGS.Objects.RefCountPtr<SilhouetteAttachedData>* material = (OGS.Objects.RefCountPtr<SilhouetteAttachedData>*)((nint)agent + 32);
        if (!SilhouetteAttachedData_IsNull(material))
        {
            AssignSilhouetteData(material, null);
        }
        OnPreCreateWorld((Agent*)agent, dc, world);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SilhouetteShaderAgentQuery(SilhouetteShaderAgent* @this)
    {
        return false;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe msclr.auto_handle<List<SilhouetteShaderVisitor>>* ConstructSilhouetteVisitorsHandle(msclr.auto_handle<List<SilhouetteShaderVisitor>>* mh)
    {
        // Starts the silhouette visitor slot with an empty handle; the Destroy, Set, Get and
        // Access helpers below work like their BaseShaderVisitor counterparts.
        System.IntPtr ip = (System.IntPtr)GCHandle.Alloc(null);
        *((int*)(mh)) = ip.ToInt32();
        return mh;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe void DestroySilhouetteVisitorsHandle(msclr.auto_handle<List<SilhouetteShaderVisitor>>* mh)
    {
        GCHandle gch = (GCHandle)(new System.IntPtr(*((int*)(mh))));
        gch.Free();
        *((int*)(mh)) = 0;
    }

    [System.Security.SecurityCriticalAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    internal static unsafe msclr.auto_handle<List<SilhouetteShaderVisitor>>* SetSilhouetteVisitors(msclr.auto_handle<List<SilhouetteShaderVisitor>>* pTarget, List<SilhouetteShaderVisitor> visitors)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(pTarget)));
        GCHandle gch = (GCHandle)(ip);
        gch.Target = visitors;
        return pTarget;
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe List<SilhouetteShaderVisitor> GetSilhouetteVisitors(msclr.auto_handle<List<SilhouetteShaderVisitor>>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((List<SilhouetteShaderVisitor>)(gch.Target));
    }

    [System.Security.SecuritySafeCriticalAttribute()]
    internal static unsafe List<SilhouetteShaderVisitor> AccessSilhouetteVisitors(msclr.auto_handle<List<SilhouetteShaderVisitor>>* @this)
    {
        System.IntPtr ip = new System.IntPtr(*((int*)(@this)));
        GCHandle gch = (GCHandle)(ip);
        return ((List<SilhouetteShaderVisitor>)(gch.Target));
    }

    internal static void InitializeStaticMember10()
    {
        staticMember10 = CreateStaticMember();
    }

    internal static void InitializeBuild10()
    {
        buildInit10 = CreateBuildInit();
    }

    /// <summary>
    /// Reevaluates the viewport with the draw context, assigns null to the viewport data at byte 32
    /// unconditionally, and then runs the shared OnPreCreateWorld.
    /// </summary>
    internal static unsafe void ViewportAgentPreCreateWorld(ViewportAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        OnPreReevalViewport(agent, dc);
        AssignViewportData((OGS.Objects.RefCountPtr<ViewportAttachedData>*)((nint)agent + 32), null);
        OnPreCreateWorld((Agent*)agent, dc, world);
    }

    /// <summary>
    /// Uses the same layout as the IdNodePair set helpers: the end position comes from the set's
    /// first word, emptiness from the word at byte 4, the element pointer from 8 bytes into each
    /// node, and the maximum size from the allocator at byte 9.
    /// </summary>
    internal static unsafe std.ViewportNodeSetIterator* ViewportNodeSetEnd(std.ViewportNodeSet* set, std.ViewportNodeSetIterator* result)
    {
        *((int*)(result)) = *((int*)(set));
        AdoptIterator((std._Iterator_base0*)result, (void*)set);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsViewportNodeSetEmpty(std.ViewportNodeSet* set)
    {
        return *((int*)((nint)set + 4)) == 0;
    }

    internal static unsafe ViewportNode** DereferenceViewportNodeIterator(std.ViewportNodeSetIterator* iterator)
    {
        return (ViewportNode**)(*((int*)(iterator)) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ViewportNodeConstIteratorsDiffer(std.ViewportNodeSetConstIterator* a, std.ViewportNodeSetConstIterator* _Right)
    {
        return *((int*)(a)) != *((int*)(_Right));
    }

    internal static unsafe std.ViewportNodeSetIterator* ConstructViewportNodeIterator(std.ViewportNodeSetIterator* @this, std.ViewportNodeTreeValue._Node* _Pnode, std.ViewportNodeTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    internal static unsafe ViewportNode** DereferenceViewportNodeConstIterator(std.ViewportNodeSetConstIterator* iterator)
    {
        return (ViewportNode**)(*((int*)(iterator)) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ViewportNodeConstIteratorsEqual(std.ViewportNodeSetConstIterator* a, std.ViewportNodeSetConstIterator* _Right)
    {
        return *((int*)(a)) == *((int*)(_Right));
    }

    internal static unsafe ViewportNode** GetViewportNodeValue(std.ViewportNodeTreeValue._Node* _Pnode)
    {
        return (ViewportNode**)((nint)_Pnode + 8);
    }

    internal static unsafe std.ViewportNodeSetConstIterator* ConstructViewportNodeConstIterator(std.ViewportNodeSetConstIterator* @this, std.ViewportNodeTreeValue._Node* _Pnode, std.ViewportNodeTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    internal static unsafe std.ViewportNodeTreeValue._Node* GetViewportNodeUncheckedNode(std.ViewportNodeUncheckedIterator* iterator)
    {
        return (std.ViewportNodeTreeValue._Node*)(*((int*)(iterator)));
    }

    internal static unsafe uint GetViewportNodeSetMaxSize(std.ViewportNodeSet* set)
    {
        return GetViewportNodeAllocatorMaxSize((std.ViewportNodeAllocator*)((nint)set + 9));
    }

    internal static unsafe std.ViewportNodeUncheckedIterator* ConstructViewportNodeUncheckedIterator(std.ViewportNodeUncheckedIterator* @this, std.ViewportNodeTreeValue._Node* _Pnode, std.ViewportNodeTreeBase* _Plist)
    {
        *((int*)(@this)) = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)@this, (void*)_Plist);
        return @this;
    }

    internal static unsafe ViewportNode** ViewportNodeAddress(ViewportNode** _Arg)
    {
        return _Arg;
    }

    internal static void InitializeStaticMember11()
    {
        staticMember11 = CreateStaticMember();
    }

    internal static void InitializeBuild11()
    {
        buildInit11 = CreateBuildInit();
    }

    /// <summary>
    /// Follows the same allocate, construct and free-on-throw pattern with an 88-sized block. It
    /// returns null when allocation yields null, and otherwise the IClone part at byte 4.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneWorldIntersectAgent(WorldIntersectAgent* agent)
    {
        WorldIntersectAgent* result = null;
        WorldIntersectAgent* memory = (WorldIntersectAgent*)AllocateNative(88u);
        bool suppressDtor = false;
        try
        {
            if (memory != null)
            {
                result = ConstructWorldIntersectAgent(memory);
            }
            suppressDtor = true;
        }
        finally
        {
            if (!suppressDtor)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DeleteNative), (void*)memory);
            }
        }
        return result == null ? null : (OGS.Objects.IClone*)((nint)result + 4);
    }

    /// <summary>
    /// Matches the interface id by pointer identity with worldInterfaceName, not by string
    /// contents, so a different UString with equal text falls through to GetAgentInterface. On a
    /// match, the agent itself is returned.
    /// </summary>
    internal static unsafe void* WorldIntersectGetInterface(WorldIntersectAgent* @this, OGS.Objects.UString* interfaceID)
    {
        if ((nint)worldInterfaceName == (nint)interfaceID)
        {
            return (void*)@this;
        }
        return GetAgentInterface((OGS.Graphics.AAgent*)@this, interfaceID);
    }

    internal static void InitializeStaticMember12()
    {
        staticMember12 = CreateStaticMember();
    }

    internal static void InitializeBuild12()
    {
        buildInit12 = CreateBuildInit();
    }

    /// <summary>
    /// Destroys only the camera parameters found 8 bytes into the entry; the entry's own memory is
    /// not freed here.
    /// </summary>
    internal static unsafe void DestroyCameraEntry(std.CameraEntry* entry)
    {
        DestroyCameraParameters((AutoCam.CameraParameters*)((nint)entry + 8));
    }
}
