/*
 * Bridges managed code to native rendering objects by reading and writing their fields at fixed
 * byte offsets, and treats every pointer-sized slot as a 32-bit int. The helpers fall into a few
 * groups: wide-character copying and string-resource loading, agent cloning and interface lookup,
 * and display-snapshot resets that drop reference-counted members before calling the base agent.
 * Other groups are GCHandle "roots" that keep managed objects such as ShaderAttribute,
 * MultiPassesClipped and IScalable2DTarget reachable from native memory, reference-counted BSTR
 * and VARIANT copies, and linked-list iterator and node accessors. A root's Set and Get helpers
 * only work once its slot already holds an allocated handle; Free clears the slot after releasing
 * it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.OGSLink;

internal partial class Module1
{
    /// <summary>
    /// Copies nSrcLength wide characters into a buffer of nDestLength characters with wmemcpy_s,
    /// then turns the returned error code into an AtlThrow call with a chosen HRESULT.
    /// </summary>
    internal static unsafe void CopyChars(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
    {
        // A source length of -1 means the source ends with a zero character, so its length is
        // measured here and includes the terminator.
        if (nSrcLength == -1)
        {
            char* end = pszSrc;
            while (*(short*)end != 0)
            {
                end++;
            }
            // The byte distance is halved because each char takes two bytes, and 1 is added for
            // the terminator. For "ab" at address A, the loop stops at A+4, giving (4 >> 1) + 1 =
            // 3.
            nSrcLength = (int)((((nint)end - (nint)pszSrc) >> 1) + 1);
        }
        int error = wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength);
        // Codes 0 and 80 both return without throwing.
        if (error == 0 || error == 80)
        {
            return;
        }
        if (error == 12)
        {
            AtlThrow(-2147024882);
        }
        // Codes 22 and 34 map to the second HRESULT; any other nonzero code that gets past these
        // checks reaches the generic AtlThrow below.
        if (error == 12 || error == 22 || error == 34)
        {
            AtlThrow(-2147024809);
        }
        AtlThrow(-2147467259);
    }

    /// <summary>
    /// Returns 0 when no loaded module holds string nID; otherwise it returns whatever
    /// LoadStringFromInstance reports.
    /// </summary>
    internal static unsafe int LoadStringById(ATL.wm* text, uint nID)
    {
        HINSTANCE__* instance = AtlFindStringResourceInstance(nID, 0);
        if (instance == null)
        {
            return 0;
        }
        return LoadStringFromInstance(text, instance, nID);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CheckImplicitLoad(ATL.wm* text, void* pv)
    {
        bool loaded = false;
        // Treats pv as a resource ID only when it is nonzero and its upper 16 bits are clear,
        // following the Win32 integer-resource convention. For example, pv = 0x65 becomes ID 101,
        // while a real string pointer such as 0x12340000 returns false.
        if (pv != null && ((nint)pv & -65536) == 0)
        {
            uint id = (ushort)(nint)pv;
            HINSTANCE__* instance = AtlFindStringResourceInstance(id, 0);
            if (instance != null)
            {
                LoadStringFromInstance(text, instance, id);
            }
            // Reports true even when no module holds the ID; in that case text is left untouched.
            loaded = true;
        }
        return loaded;
    }

    /// <summary>
    /// The FlatImageBackground helpers each work on a parameter object embedded at a fixed offset:
    /// 144 for the image, 156 for the sampler state and 168 for the texture parameter. The Clear
    /// and Release variants make the same call on the same offset.
    /// </summary>
    internal static unsafe void FlatImageBackgroundClearImage(FlatImageBackground* background)
    {
        thp((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 144));
    }

    internal static unsafe void FlatImageBackgroundReleaseImage(FlatImageBackground* background)
    {
        thp((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 144));
    }

    internal static unsafe OGS.RapidRTShaderInterface.TextureInfo* FlatImageBackgroundGetTexture(FlatImageBackground* background)
    {
        // Asks the parameter object at offset 144 for its texture information.
        return AParameter_GetTexture((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 144));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool FlatImageBackgroundIsTextureUploaded(FlatImageBackground* background)
    {
        return thn((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 144));
    }

    internal static unsafe void FlatImageBackgroundClearSamplerState(FlatImageBackground* background)
    {
        thp((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 156));
    }

    internal static unsafe void FlatImageBackgroundReleaseSamplerState(FlatImageBackground* background)
    {
        thp((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 156));
    }

    internal static unsafe void FlatImageBackgroundReleaseTextureParameter(FlatImageBackground* background)
    {
        thp((OGS.RapidRTShaderInterface.AParameter*)((nint)background + 168));
    }

    /// <summary>
    /// Treats the parameter as an AParameter at the same address and passes it to thg.
    /// </summary>
    internal static unsafe void ReleaseParameter(OGS.RapidRTShaderInterface.uz* parameter)
    {
        thg((OGS.RapidRTShaderInterface.AParameter*)parameter);
    }

    internal static unsafe rti.zw* AssignZw(rti.zw* target, rti.zw* source)
    {
        // Returns target so the assignment can be chained like an assignment operator.
        tew((rti.yc*)target, (rti.yc*)source);
        return target;
    }

    internal static unsafe Color ConvertFloatToColor(OGS.ey* @in)
    {
        // Reads four consecutive floats in the order red, green, blue, alpha, and packs them as
        // alpha, red, green, blue.
        float* components = (float*)@in;
        // Each channel is scaled by 255 and truncated toward zero: (1, 0.5, 0, 1) gives 255, 127,
        // 0 with alpha 255, that is 0xFF7F0000. Components outside 0..1 are not clamped, so their
        // bits can reach the neighbouring channels through the OR.
        return Color.FromArgb((((int)(components[3] * 255d) << 8 | (int)(components[0] * 255d)) << 8 | (int)(components[1] * 255d)) << 8 | (int)(components[2] * 255d));
    }

    /// <summary>
    /// Each InitXLogger and InitXLogMethod pair in this file stores the result of svt or svs into
    /// its own static field.
    /// </summary>
    internal static void InitProxyLogger()
    {
        dsp = svt();
    }

    internal static void InitProxyLogMethod()
    {
        dsn = svs();
    }

    internal static void InitAnalysisDataLogger()
    {
        dvu = svt();
    }

    internal static void InitAnalysisDataLogMethod()
    {
        dvs = svs();
    }

    /// <summary>
    /// Builds a new HLRAgent in a 68-byte native block rather than copying fields from agent.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneHLRAgent(HLRAgent* agent)
    {
        HLRAgent* created;
        HLRAgent* memory = (HLRAgent*)OperatorNew(68u);
        bool constructed = false;
        try
        {
            // A null allocation yields a null result instead of running the constructor.
            created = memory != null ? HLRAgent_Construct(memory) : null;
            constructed = true;
        }
        finally
        {
            // constructed is still false only if the constructor threw, and then the raw block is
            // released before the exception continues.
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
            }
        }
        // The IClone interface sits 4 bytes into the object, so the returned pointer is shifted by
        // 4, and null stays null.
        return created != null ? (OGS.Objects.IClone*)((nint)created + 4) : null;
    }

    internal static unsafe void* HLRAgentQueryInterface(HLRAgent* agent, OGS.Objects.UString* interfaceID)
    {
        // Compares the address of the ID object, not its text, so only the exact
        // hlrAgentInterfaceId instance matches. Any other ID goes to the base agent lookup.
        if ((nint)hlrAgentInterfaceId == (nint)interfaceID)
        {
            return (void*)agent;
        }
        return Agent_QueryInterface((OGS.Graphics.AAgent*)agent, interfaceID);
    }

    internal static unsafe void HLRAgentOnDisplaySnapshot(HLRAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        // njm runs before the attribute state is dropped, so it still sees the old value.
        njm(agent, dc);
        OGS.Objects.aak* attributeState = (OGS.Objects.aak*)((nint)agent + 32);
        // The reference-counted attribute state at offset 32 is reset only when it holds
        // something, and then the base snapshot runs.
        if (!RefCountPtr_IsNull(attributeState))
        {
            RefCountPtr_Assign(attributeState, 0);
        }
        Agent_OnDisplaySnapshot((Agent*)agent, dc, world);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(std.tz* container)
    {
        // The container counts as empty when the 32-bit count at offset 4 is zero.
        return *(int*)((nint)container + 4) == 0;
    }

    internal static void InitHLRPreProcessStageLogger()
    {
        dwf = svt();
    }

    internal static void InitHLRPreProcessStageLogMethod()
    {
        dwd = svs();
    }

    internal static unsafe int GetHLRPreProcessStageState(HLRPreProcessStage* stage)
    {
        // Returns the shared static dxu for every stage; the stage pointer is not read.
        return dxu;
    }

    internal static void InitLineStyleShaderAgentLogger()
    {
        dxr = svt();
    }

    internal static void InitLineStyleShaderAgentLogMethod()
    {
        dxp = svs();
    }

    internal static unsafe OGS.Objects._Box2* AssignBox2(OGS.Objects._Box2* target, OGS.Objects._Box2* source)
    {
        // Copies the two Vector2 values at offsets 0 and 8 one at a time.
        Vector2_Construct((OGS.ex*)target, (OGS.ex*)source);
        Vector2_Construct((OGS.ex*)((nint)target + 8), (OGS.ex*)((nint)source + 8));
        return target;
    }

    internal static unsafe msclr.aam* CopyScalable2DTargetRoot(msclr.aam* root, msclr.aam* copy)
    {
        // Allocates a second, independent GCHandle to the same managed object, so the copy and the
        // original can each be freed on their own.
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(int*)copy));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeScalable2DTargetRoot(msclr.aam* root)
    {
        // Frees the handle stored in the slot, then writes 0 there.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe msclr.aam* SetScalable2DTarget(msclr.aam* root, IScalable2DTarget t)
    {
        // Replaces the target of the handle the root already owns without allocating a new one. A
        // zero slot makes GCHandle.FromIntPtr throw.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = t;
        return root;
    }

    [SecuritySafeCritical]
    internal static unsafe IScalable2DTarget GetScalable2DTarget(msclr.aam* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (IScalable2DTarget)handle.Target;
    }

    internal static unsafe OGS.ex* SetFromPoint(OGS.ex* vector, ref Point @in, int offset)
    {
        // Converts the integer coordinates to float; offset is not used.
        Vector2_Construct(vector, (float)@in.X, (float)@in.Y);
        return vector;
    }

    internal static unsafe void ConvertColors(std.ez* vDest, Color[] @in)
    {
        // Calls the five-argument overload with 0, 0 and -1 as its last three arguments.
        ConvertColors(vDest, @in, 0, 0, -1);
    }

    internal static void InitLinearRulerDisplayAgentLogger()
    {
        ecb = svt();
    }

    internal static void InitLinearRulerDisplayAgentLogMethod()
    {
        ebz = svs();
    }

    internal static void CheckHResult(int hr)
    {
        // Only negative HRESULTs, the failure codes, reach _com_issue_error; zero and positive
        // success codes return normally.
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    internal static unsafe _bstr_t* CopyBstr(_bstr_t* target, _bstr_t* s)
    {
        // Shares the source's data block instead of copying the string, and adds a reference to
        // the counter 8 bytes into the block. An empty source (data 0) is copied with no
        // increment.
        int data = *(int*)s;
        *(int*)target = data;
        if (data != 0)
        {
            InterlockedIncrement(data + 8);
        }
        return target;
    }

    internal static unsafe void AddRefBstr(_bstr_t* text)
    {
        // Adds a reference the same way as CopyBstr but leaves the pointer where it is; a zero
        // pointer is skipped.
        uint data = (uint)(*(int*)text);
        if (data != 0u)
        {
            InterlockedIncrement(data + 8u);
        }
    }

    internal static unsafe uint AddRefBstrData(_bstr_t.Data_t* data)
    {
        int* refCount = (int*)((nint)data + 8);
        InterlockedIncrement(refCount);
        // Returns the count read after the increment, in a separate step from the interlocked
        // increment itself.
        return (uint)(*refCount);
    }

    internal static unsafe _variant_t* CopyVariant(_variant_t* target, _variant_t* varSrc)
    {
        // VariantInit leaves target as a valid empty VARIANT before VariantCopy, which expects an
        // initialised destination. A failed copy goes to _com_issue_error with its HRESULT.
        VariantInit((tagVARIANT*)target);
        int hr = VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
        return target;
    }

    /// <summary>
    /// The Forward, Move, Unchecked and Rechecked vector helpers below all return their argument
    /// unchanged.
    /// </summary>
    internal static unsafe OGS.ey* ForwardVector4(OGS.ey* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ey* MoveVector4(OGS.ey* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ex* SetFromFloatArray2(OGS.ex* vector, ref float[] @in, int offset)
    {
        float[] values = @in;
        // Reads two consecutive floats starting at offset, so the array needs at least offset + 2
        // elements or indexing throws.
        Vector2_Construct(vector, values[offset], values[offset + 1]);
        return vector;
    }

    internal static unsafe OGS.ak* SetFromFloatArray3(OGS.ak* vector, ref float[] @in, int offset)
    {
        float[] values = @in;
        // Same as the two-float version but reads three floats, so it needs offset + 3 elements.
        Vector3_Construct(vector, values[offset], values[offset + 1], values[offset + 2]);
        return vector;
    }

    internal static unsafe OGS.ey* UncheckedVector4(OGS.ey* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ey* RecheckedVector4(OGS.ey* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ex* UncheckedVector2(OGS.ex* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ak* UncheckedVector3(OGS.ak* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ex* RecheckedVector2(OGS.ex* _Arg)
    {
        return _Arg;
    }

    internal static unsafe OGS.ak* RecheckedVector3(OGS.ak* _Arg)
    {
        return _Arg;
    }

    internal static float sqrtf(float _X)
    {
        // Computes the root in double and narrows back to float; a negative input gives NaN.
        return (float)Math.Sqrt((double)_X);
    }

    internal static float sqrt(float _X)
    {
        return (float)Math.Sqrt((double)_X);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRenderContextFlag40(RenderContext* context)
    {
        // Any nonzero byte at offset 40 counts as true; the next two helpers read offsets 43 and
        // 67 the same way.
        return *(byte*)((nint)context + 40) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRenderContextFlag43(RenderContext* context)
    {
        return *(byte*)((nint)context + 43) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetRenderContextFlag67(RenderContext* context)
    {
        return *(byte*)((nint)context + 67) != 0;
    }

    internal static void InitRulerTextNodesAgentLogger()
    {
        egd = svt();
    }

    internal static void InitRulerTextNodesAgentLogMethod()
    {
        egb = svs();
    }

    /// <summary>
    /// Uses the same construct-or-free pattern as CloneHLRAgent, with an 80-byte block, and also
    /// returns the IClone interface 4 bytes in.
    /// </summary>
    internal static unsafe OGS.Objects.IClone* CloneLineStyleShaderAgent(LineStyleShaderAgent* agent)
    {
        LineStyleShaderAgent* created;
        LineStyleShaderAgent* memory = (LineStyleShaderAgent*)OperatorNew(80u);
        bool constructed = false;
        try
        {
            created = memory != null ? LineStyleShaderAgent_Construct(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
            }
        }
        return created != null ? (OGS.Objects.IClone*)((nint)created + 4) : null;
    }

    internal static unsafe void MPClippingRenderItemSetMultiPasses(MPClippingRenderItem* item, MultiPassesClipped gcMPClipped)
    {
        // The MultiPassesClipped root is stored 72 bytes into the render item.
        msclr.gv* multiPasses = (msclr.gv*)((nint)item + 72);
        SetMultiPasses(multiPasses, gcMPClipped);
        // After a non-null object is stored, its RenderItem is pointed back at this item. Passing
        // null clears the root and skips the back-link.
        if (null != GetMultiPasses(multiPasses))
        {
            ToMultiPasses(multiPasses).RenderItem = (OGS.Devices.IRenderItem*)item;
        }
    }

    internal static unsafe void MPClippingGeometryNodeSetMultiPasses(MPClippingGeometryNode* node, MultiPassesClipped gcMPClipped)
    {
        // The geometry node keeps its root at offset 112 and sets no back-link.
        SetMultiPasses((msclr.gv*)((nint)node + 112), gcMPClipped);
    }

    internal static unsafe void InitHiddenLinesAgentId()
    {
        // Creates the hidden-lines shader agent ID from that shader factory's identifier and
        // stores it in a static field.
        hiddenLinesShaderAgentId = SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.HiddenLines.ShaderFactory.kUniqueIdentifier);
    }

    internal static unsafe void LineStyleShaderAgentResetState(LineStyleShaderAgent* agent)
    {
        // Drops the reference-counted members at offsets 32 and 36, skipping each one that is
        // already null.
        OGS.Objects.adn* attributeState = (OGS.Objects.adn*)((nint)agent + 32);
        if (!RefCountPtr_IsNull(attributeState))
        {
            RefCountPtr_Assign(attributeState, 0);
        }
        OGS.Objects.ado* node = (OGS.Objects.ado*)((nint)agent + 36);
        if (!RefCountPtr_IsNull(node))
        {
            RefCountPtr_Assign(node, 0);
        }
    }

    internal static unsafe void LineStyleShaderAgentOnDisplaySnapshot(LineStyleShaderAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        // nmo runs first, then the same two-member reset as LineStyleShaderAgentResetState, then
        // the base snapshot.
        nmo(agent, dc);
        OGS.Objects.adn* attributeState = (OGS.Objects.adn*)((nint)agent + 32);
        if (!RefCountPtr_IsNull(attributeState))
        {
            RefCountPtr_Assign(attributeState, 0);
        }
        OGS.Objects.ado* node = (OGS.Objects.ado*)((nint)agent + 36);
        if (!RefCountPtr_IsNull(node))
        {
            RefCountPtr_Assign(node, 0);
        }
        Agent_OnDisplaySnapshot((Agent*)agent, dc, world);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LineStyleShaderAgentIsRenderable(LineStyleShaderAgent* agent)
    {
        // Returns false for every agent.
        return false;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe msclr.gv* SetMultiPasses(msclr.gv* root, MultiPassesClipped t)
    {
        // Same handle-retargeting rule as SetScalable2DTarget: the slot must already hold an
        // allocated handle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = t;
        return root;
    }

    [SecuritySafeCritical]
    internal static unsafe MultiPassesClipped GetMultiPasses(msclr.gv* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (MultiPassesClipped)handle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe MultiPassesClipped ToMultiPasses(msclr.gv* root)
    {
        // Reads the same handle target as GetMultiPasses.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (MultiPassesClipped)handle.Target;
    }

    /// <summary>
    /// Copies the container's first 32-bit word into the iterator, then registers the iterator with
    /// the container through AdoptIterator.
    /// </summary>
    internal static unsafe std.adq* InitIteratorFromContainer(std.ux* container, std.adq* iterator)
    {
        *(int*)iterator = *(int*)container;
        AdoptIterator((std._Iterator_base0*)iterator, (void*)container);
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsContainerEmpty(std.ux* container)
    {
        // The container is empty when the count at offset 4 is zero.
        return *(int*)((nint)container + 4) == 0;
    }

    internal static unsafe std.adq* ResetIterator(std.adq* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe OGS.Objects.ISpatialNode** DereferenceIterator(std.adq* iterator)
    {
        // A list node keeps its next link at offset 0, its previous link at offset 4 and its value
        // at offset 8, so dereferencing returns the address of the value.
        return (OGS.Objects.ISpatialNode**)(*(int*)iterator + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorsDiffer(std.adj* iterator, std.adj* _Right)
    {
        // Two iterators differ when they hold different node pointers; the owning container is not
        // compared.
        return *(int*)iterator != *(int*)_Right;
    }

    internal static unsafe void DestroyContainer(std.ux* container)
    {
        nnh(container);
    }

    internal static unsafe void FreeRectangles(std.vy* rectangles)
    {
        // Returns the single node pointed to by the first word of the list to the node allocator
        // stored at offset 8.
        NodeAllocator_Deallocate((std.wh*)((nint)rectangles + 8), *(int*)rectangles, 1u);
    }

    internal static unsafe std.wi._Node** NextNode(std.wi._Node* _Pnode)
    {
        // The next-node link is the node's first field, so the node address is the link address.
        return (std.wi._Node**)_Pnode;
    }

    internal static unsafe std.wi._Node** PreviousNode(std.wi._Node* _Pnode)
    {
        // The previous-node link follows 4 bytes after the next link.
        return (std.wi._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std.adq* SetIterator(std.adq* iterator, std.wi._Node* _Pnode, std.vy* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)iterator, (void*)_Plist);
        return iterator;
    }

    internal static unsafe std.adj* ResetConstIterator(std.adj* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe OGS.Objects.ISpatialNode** DereferenceConstIterator(std.adj* iterator)
    {
        return (OGS.Objects.ISpatialNode**)(*(int*)iterator + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ConstIteratorsEqual(std.adj* iterator, std.adj* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }

    internal static unsafe OGS.Objects.ISpatialNode** NodeValue(std.wi._Node* _Pnode)
    {
        return (OGS.Objects.ISpatialNode**)((nint)_Pnode + 8);
    }

    internal static unsafe std.wi* ConstructList(std.wi* list, std.afc* _Al)
    {
        // Builds the node allocator at offset 8 and the element allocator at offset 9 from the
        // same source allocator _Al.
        ConstructNodeAllocator((std.wh*)((nint)list + 8), _Al);
        ConstructAllocator((std.afc*)((nint)list + 9), _Al);
        return list;
    }

    internal static unsafe std.adj* SetConstIterator(std.adj* iterator, std.wi._Node* _Pnode, std.vy* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)iterator, (void*)_Plist);
        return iterator;
    }

    internal static unsafe std.afl* ResetNodeIterator(std.afl* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe std.wi._Node* GetIteratorNode(std.afl* iterator)
    {
        // Returns the raw node pointer, which is zero after ResetNodeIterator.
        return (std.wi._Node*)(*(int*)iterator);
    }

    internal static unsafe uint GetMaxSize(std.ux* container)
    {
        // The maximum size comes from the allocator stored at offset 9, the same one ConstructList
        // builds.
        return Allocator_MaxSize((std.afc*)((nint)container + 9));
    }

    internal static unsafe std.afl* SetNodeIterator(std.afl* iterator, std.wi._Node* _Pnode, std.vy* _Plist)
    {
        *(int*)iterator = (int)_Pnode;
        AdoptIterator((std._Iterator_base0*)iterator, (void*)_Plist);
        return iterator;
    }

    internal static unsafe void ClearValueList(OGS.Objects.adv.ValueList* values)
    {
        // Treats the value list as the type tpz takes and passes it on.
        tpz((OGS.Objects.afj*)values);
    }

    internal static unsafe OGS.Objects.ISpatialNode** UncheckedSpatialNode(OGS.Objects.ISpatialNode** _Arg)
    {
        return _Arg;
    }

    internal static void InitMPClippingGeometryNodeLogger()
    {
        ehg = svt();
    }

    internal static void InitMPClippingGeometryNodeLogMethod()
    {
        ehe = svs();
    }

    internal static unsafe void SetRenderContextFlag67(RenderContext* context, [MarshalAs(UnmanagedType.U1)] bool bEnable)
    {
        *(bool*)((nint)context + 67) = bEnable;
    }

    internal static unsafe int GetLongTermWorldPreProcessStageState(LongTermWorldPreProcessStage* stage)
    {
        // Returns the shared static eie for every stage.
        return eie;
    }

    internal static void InitLongTermWorldPreProcessStageLogger()
    {
        eib = svt();
    }

    internal static void InitLongTermWorldPreProcessStageLogMethod()
    {
        ehz = svs();
    }

    internal static void InitBitmapNodeSnapshotterLogger()
    {
        eio = svt();
    }

    internal static void InitBitmapNodeSnapshotterLogMethod()
    {
        eim = svs();
    }

    internal static unsafe ShaderAttribute GetDynamicHighlightAttribute(ObjectIDAgent* agent)
    {
        // Creates the highlight attribute the first time it is asked for and caches it in the root
        // at offset 20. Later calls return that same object.
        msclr.agj* attribute = (msclr.agj*)((nint)agent + 20);
        if ((object)GetShaderAttribute(attribute) == null)
        {
            SetShaderAttribute(attribute, new ShaderAttribute(Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory.kUniqueIdentifier));
        }
        return GetShaderAttribute(attribute);
    }

    internal static unsafe ShaderAttribute GetDynamicSelectionAttribute(ObjectIDAgent* agent)
    {
        // Same lazy creation as the highlight attribute, but it uses the selection shader
        // identifier and the root at offset 24.
        msclr.agj* attribute = (msclr.agj*)((nint)agent + 24);
        if ((object)GetShaderAttribute(attribute) == null)
        {
            SetShaderAttribute(attribute, new ShaderAttribute(Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory.kUniqueIdentifier));
        }
        return GetShaderAttribute(attribute);
    }

    internal static unsafe msclr.agj* CopyShaderAttributeRoot(msclr.agj* root, msclr.agj* copy)
    {
        // Gives the new root its own GCHandle to the same ShaderAttribute, so each root is freed
        // on its own.
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(int*)copy));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe msclr.agj* SetShaderAttribute(msclr.agj* root, ShaderAttribute t)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = t;
        return root;
    }

    [SecuritySafeCritical]
    internal static unsafe ShaderAttribute GetShaderAttribute(msclr.agj* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (ShaderAttribute)handle.Target;
    }

    internal static void InitTransientWorldProcessStageLogger()
    {
        evr = svt();
    }

    internal static void InitTransientWorldProcessStageLogMethod()
    {
        evp = svs();
    }

    internal static unsafe void InitDrawManager()
    {
        DrawManager* memory = (DrawManager*)@new(36u);
        bool constructed = false;
        DrawManager* manager;
        try
        {
            // A failed allocation stores null in drawManager; a throwing constructor frees the
            // block and leaves drawManager unchanged.
            manager = memory != null ? DrawManager_Construct(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }
        drawManager = manager;
    }

    internal static unsafe void* AnalysesAgentQueryInterface(AnalysesAgent* agent, OGS.Objects.UString* id)
    {
        // Matches the interface ID by address; on a match, it returns the interface 32 bytes into
        // the agent, or null for a null agent.
        if ((nint)dey == (nint)id)
        {
            return agent != null ? (void*)((nint)agent + 32) : null;
        }
        return Agent_QueryInterface((OGS.Graphics.AAgent*)agent, id);
    }

    /// <summary>
    /// Makes no use of pCtx or agent.
    /// </summary>
    internal static unsafe void AnalysesAgentApplyContext(AnalysesAgent* agent, RenderContext* pCtx)
    {
    }

    internal static unsafe Guid HighlightingShaderAgentGetShaderId(HighlightingShaderAgent* agent)
    {
        return Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory.kUniqueIdentifier;
    }

    internal static unsafe uint HighlightingShaderAgentGetOrder(HighlightingShaderAgent* agent)
    {
        // Reports the fixed order value 100 for every highlighting agent.
        return 100u;
    }

    internal static unsafe OGS.Objects.IClone* CloneHighlightingShaderAgent(HighlightingShaderAgent* agent)
    {
        HighlightingShaderAgent* created;
        // Uses the same construct-or-free clone pattern as the other agents, with a 60-byte block.
        HighlightingShaderAgent* memory = (HighlightingShaderAgent*)OperatorNew(60u);
        bool constructed = false;
        try
        {
            created = memory != null ? HighlightingShaderAgent_Construct(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
            }
        }
        return created != null ? (OGS.Objects.IClone*)((nint)created + 4) : null;
    }

    internal static unsafe Guid PositioningShaderAgentGetShaderId(PositioningShaderAgent* agent)
    {
        return Autodesk.Catalyst.Components.Display.Shaders.Positioning.ShaderFactory.kUniqueIdentifier;
    }

    internal static unsafe OGS.Objects.IClone* ClonePositioningShaderAgent(PositioningShaderAgent* agent)
    {
        PositioningShaderAgent* created;
        // Uses the same clone pattern with a 64-byte block, returning the IClone interface 4 bytes
        // in.
        PositioningShaderAgent* memory = (PositioningShaderAgent*)OperatorNew(64u);
        bool constructed = false;
        try
        {
            created = memory != null ? PositioningShaderAgent_Construct(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
            }
        }
        return created != null ? (OGS.Objects.IClone*)((nint)created + 4) : null;
    }

    internal static unsafe void* PositioningShaderAgentQueryInterface(PositioningShaderAgent* agent, OGS.Objects.UString* id)
    {
        // Uses the same address comparison and 32-byte interface offset as
        // AnalysesAgentQueryInterface.
        if ((nint)dey == (nint)id)
        {
            return agent != null ? (void*)((nint)agent + 32) : null;
        }
        return Agent_QueryInterface((OGS.Graphics.AAgent*)agent, id);
    }
}
