/*
 * Accessors and small helpers that link managed rendering code to native OGS effect, stage and
 * container structures. Effect-instance properties are read and written through typed parameter
 * calls keyed on the instance's parameterId, using either a fixed slot number or a handle taken
 * from the owning effect, and On_Draw copies the set slots from a main instance into a
 * post-process instance. Managed objects held inside native structs are reached through GCHandles
 * stored as raw pointers, with matching construct, assign, get and free helpers. RenderContext
 * helpers read the front of a layer deque and save, force and restore its write-state and clipping
 * flags around stage runs. The rest are destructor, forwarding and comparator pieces for capping
 * and occlusion containers.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Display.Analyses;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.OGSLink;
using Autodesk.Catalyst.Components.OGSLink.Renderer;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;
using Plane = Autodesk.Catalyst.Components.Core.Math.Plane;

internal partial class Module1
{
    /// <summary>
    /// Reads the occlusion ray distance. The parameter handle is not a fixed slot: it is posSz_p
    /// taken from the effect that owns this instance, so that effect must really be a
    /// PositioningIntersectEffect for the cast to hold.
    /// </summary>
    internal static unsafe float OcclusionRayDistance_get(PositioningIntersectEffectInstance* a)
    {
        float b;
        PositioningIntersectEffect* t_OcclusionRayDistance_get = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        b = FloatParameter(a->parameterId, t_OcclusionRayDistance_get->posSz_p);
        return b;
    }
    /// <summary>
    /// Writes Z into the same posSz_p slot, so a following OcclusionRayDistance_get returns it.
    /// </summary>
    internal static unsafe void OcclusionRayDistance_set(PositioningIntersectEffectInstance* a, float Z)
    {
        PositioningIntersectEffect* t_OcclusionRayDistance_set = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        FloatParameter(a->parameterId, t_OcclusionRayDistance_set->posSz_p, Z);
    }
    /// <summary>
    /// The radius accessors follow the same pattern, with X on posSize_p and Y on posSizeY_p; the
    /// two radii are stored separately, so setting one leaves the other unchanged.
    /// </summary>
    internal static unsafe float RadiusX_get(PositioningIntersectEffectInstance* a)
    {
        PositioningIntersectEffect* t_RadiusX_get = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        return FloatParameter(a->parameterId, t_RadiusX_get->posSize_p);
    }
    internal static unsafe void RadiusX_set(PositioningIntersectEffectInstance* a, float sz)
    {
        PositioningIntersectEffect* t_RadiusX_set = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        FloatParameter(a->parameterId, t_RadiusX_set->posSize_p, sz);
    }
    internal static unsafe float RadiusY_get(PositioningIntersectEffectInstance* a)
    {
        PositioningIntersectEffect* t_RadiusY_get = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        return FloatParameter(a->parameterId, t_RadiusY_get->posSizeY_p);
    }
    internal static unsafe void RadiusY_set(PositioningIntersectEffectInstance* a, float sz)
    {
        PositioningIntersectEffect* t_RadiusY_set = (PositioningIntersectEffect*)GetEffect((EffectInstance*)a);
        FloatParameter(a->parameterId, t_RadiusY_set->posSizeY_p, sz);
    }
    [SecuritySafeCritical]
    internal static unsafe string StringRoot_get(msclr.StringRoot* a)
    {
        // The native struct keeps a GCHandle as a raw pointer; rebuilding the IntPtr and calling
        // FromIntPtr recovers the handle, and Target yields the managed string it keeps alive. The
        // handle must still be allocated when this runs.
        IntPtr p = new IntPtr(a->_handle);
        GCHandle t_StringRoot_get = GCHandle.FromIntPtr(p);
        return (string)t_StringRoot_get.Target;
    }
    /// <summary>
    /// Forwards the main instance's values into the post-process effect's own parameter block.
    /// Slots 0 to 4 of the main instance map to the effect handles p_Thick, p_MatColorMap,
    /// p_MatColorMapS, p_MixColorMap and p_MixColorMapS, the same slot numbers the silhouette
    /// accessors below use.
    /// </summary>
    internal static unsafe void On_Draw(SilhouettePostProcessEffect* a, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
        ParameterValues* fxParams;
        ParameterValues* mainParams = GetParameterValues(instance);
        fxParams = GetParameterValues(instanceFX);
        ASamplerState* v_matSampState;

        TextureInstance* v_matTextureView;

        ASamplerState* v_mixSampState;

        TextureInstance* v_mixTextureView;

        // Each slot is copied only when IsParameterSet reports it set on the main instance; an
        // unset slot leaves whatever fxParams already holds. For example, with only the thickness
        // set, p_Thick changes and both maps and samplers keep their earlier values.
        if (IsParameterSet(mainParams, 0))
        {
            float t_OUTLINE_THICKNESS_get = FloatParameter(instance->parameterId, 0);
            FloatParameter(fxParams, a->p_Thick, t_OUTLINE_THICKNESS_get);
        }

        if (IsParameterSet(mainParams, 1))
        {
            v_matTextureView = TextureParameter(instance->parameterId, 1);
            TextureParameter(fxParams, a->p_MatColorMap, v_matTextureView);
        }

        if (IsParameterSet(mainParams, 2))
        {
            v_matSampState = SamplerParameter(instance->parameterId, 2);
            SamplerParameter(fxParams, a->p_MatColorMapS, v_matSampState);
        }

        if (IsParameterSet(mainParams, 3))
        {
            v_mixTextureView = TextureParameter(instance->parameterId, 3);
            TextureParameter(fxParams, a->p_MixColorMap, v_mixTextureView);
        }

        if (IsParameterSet(mainParams, 4))
        {
            v_mixSampState = SamplerParameter(instance->parameterId, 4);
            SamplerParameter(fxParams, a->p_MixColorMapS, v_mixSampState);
        }
    }
    /// <summary>
    /// Fixed-slot accessors for the silhouette instance; their slot numbers must stay in step with
    /// On_Draw, which reads the same indices.
    /// </summary>
    internal static unsafe float OUTLINE_THICKNESS_get(SilhouettePostProcessEffectInstance* a)
    {
        return FloatParameter(a->parameterId, 0);
    }
    internal static unsafe void OUTLINE_THICKNESS_set(SilhouettePostProcessEffectInstance* a, float fVal)
    {
        FloatParameter(a->parameterId, 0, fVal);
    }
    internal static unsafe TextureInstance* MAT_COLOR_MAP_get(SilhouettePostProcessEffectInstance* a)
    {
        return TextureParameter(a->parameterId, 1);
    }
    internal static unsafe void MAT_COLOR_MAP_set(SilhouettePostProcessEffectInstance* a, TextureInstance* pVal)
    {
        TextureParameter(a->parameterId, 1, pVal);
    }
    internal static unsafe ASamplerState* MAT_COLOR_MAP_SAMP_get(SilhouettePostProcessEffectInstance* a)
    {
        return SamplerParameter(a->parameterId, 2);
    }
    internal static unsafe void MAT_COLOR_MAP_SAMP_set(SilhouettePostProcessEffectInstance* a, ASamplerState* pVal)
    {
        SamplerParameter(a->parameterId, 2, pVal);
    }
    internal static unsafe TextureInstance* MIX_COLOR_MAP_get(SilhouettePostProcessEffectInstance* a)
    {
        return TextureParameter(a->parameterId, 3);
    }
    internal static unsafe void MIX_COLOR_MAP_set(SilhouettePostProcessEffectInstance* a, TextureInstance* pVal)
    {
        TextureParameter(a->parameterId, 3, pVal);
    }
    internal static unsafe ASamplerState* MIX_COLOR_MAP_SAMP_get(SilhouettePostProcessEffectInstance* a)
    {
        return SamplerParameter(a->parameterId, 4);
    }
    internal static unsafe void MIX_COLOR_MAP_SAMP_set(SilhouettePostProcessEffectInstance* a, ASamplerState* pVal)
    {
        SamplerParameter(a->parameterId, 4, pVal);
    }
    internal static unsafe IRenderEffect* CreateEffect(SolidDepth* a, AVirtualDevice* device)
    {
        // A raw block of 252 bytes is taken first and the constructor runs on it in place; a null
        // block yields a null effect instead of a constructor call.
        SolidDepth* t_ctor_CreateEffect = (SolidDepth*)AllocateObject(252u);
        bool constructed = false;
        SolidDepth* result;
        try
        {
            if (t_ctor_CreateEffect != null)
            {
                result = SolidDepth_ctor(t_ctor_CreateEffect, device);
            }
            else
            {
                result = null;
            }
            // constructed turns true only after the constructor returns, so if SolidDepth_ctor
            // throws, the finally block hands the block to DeleteObject and it is not leaked; on a
            // normal return nothing is freed and the caller owns the result.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor(&DeleteObject, t_ctor_CreateEffect);
            }
        }
        return (IRenderEffect*)result;
    }
    internal static unsafe EffectInstance* CreateEffectInstance(SolidDepth* a)
    {
        SolidEffectInstance* t_ctor_CreateEffectInstance = (SolidEffectInstance*)AllocateObject(104u);
        bool constructed = false;
        SolidEffectInstance* result;
        try
        {
            if (t_ctor_CreateEffectInstance != null)
            {
                // The effect's running counter supplies the new instance's id and is then bumped,
                // so ids go out in sequence: with effectInstanceId at 3 this instance gets 3 and
                // the counter becomes 4. The counter moves only when the allocation succeeded.
                uint instanceId = (uint)a->effectInstanceId;
                a->effectInstanceId = (int)instanceId + 1;
                result = SolidEffectInstance_ctor(t_ctor_CreateEffectInstance, (IRenderEffect*)a, instanceId);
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
                ___CxxCallUnwindDelDtor(&DeleteObject, t_ctor_CreateEffectInstance);
            }
        }
        return (EffectInstance*)result;
    }
    /// <summary>
    /// SolidEffectInstance slots: 0 blend color, 1 transparency, 2 texture, 3 texture enable flag,
    /// 4 blend mode, 5 depth texture buffer. A property's getter and setter must use the same slot,
    /// and GetIsSolid reads slots 1, 2 and 3 directly.
    /// </summary>
    internal static unsafe OGS.Color* BLEND_COLOR_get(SolidEffectInstance* a)
    {
        return ColorParameter(a->parameterId, 0);
    }
    internal static unsafe void BLEND_COLOR_set(SolidEffectInstance* a, OGS.Color* clr)
    {
        ColorParameter(a->parameterId, 0, clr);
    }
    internal static unsafe float TRANSPARENCY_get(SolidEffectInstance* a)
    {
        return FloatParameter(a->parameterId, 1);
    }
    internal static unsafe void TRANSPARENCY_set(SolidEffectInstance* a, float f)
    {
        FloatParameter(a->parameterId, 1, f);
    }
    internal static unsafe TextureInstance* TEXTURE_get(SolidEffectInstance* a)
    {
        return TextureParameter(a->parameterId, 2);
    }
    internal static unsafe void TEXTURE_set(SolidEffectInstance* a, TextureInstance* pTexture)
    {
        TextureParameter(a->parameterId, 2, pTexture);
    }
    internal static unsafe TextureInstance* DEPTH_TEXTURE_BUFFER_get(SolidEffectInstance* a)
    {
        return TextureParameter(a->parameterId, 5);
    }
    internal static unsafe void DEPTH_TEXTURE_BUFFER_set(SolidEffectInstance* a, TextureInstance* pTexture)
    {
        TextureParameter(a->parameterId, 5, pTexture);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TEXTURE_ENABLE_get(SolidEffectInstance* a)
    {
        return BoolParameter(a->parameterId, 3);
    }
    internal static unsafe void TEXTURE_ENABLE_set(SolidEffectInstance* a, [MarshalAs(UnmanagedType.U1)] bool b)
    {
        BoolParameter(a->parameterId, 3, b);
    }
    internal static unsafe SolidDepth.TextureBlendMode TextureBlendMode_get(SolidEffectInstance* a)
    {
        // The mode is stored as a plain int and cast back, so any int written through the setter,
        // named member or not, comes back unchanged.
        return (SolidDepth.TextureBlendMode)IntParameter(a->parameterId, 4);
    }
    internal static unsafe void TextureBlendMode_set(SolidEffectInstance* a, SolidDepth.TextureBlendMode e)
    {
        IntParameter(a->parameterId, 4, (int)e);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetIsSolid(SolidEffectInstance* a, ADrawContext* dc, OGS.AImageManager* pIMan)
    {
        // Returns true when transparency is below 1, or when a texture is bound in slot 2 and
        // enabled in slot 3. Transparency 0.5 gives true; transparency 1 with no texture gives
        // false; transparency 1 with an enabled texture gives true. The texture test runs only
        // when the transparency test fails.
        float t_TRANSPARENCY_get = FloatParameter(a->parameterId, 1);
        return t_TRANSPARENCY_get < 1f || (TextureParameter(a->parameterId, 2) != null && BoolParameter(a->parameterId, 3));
    }
    internal static void InitSolidEffectStaticB()
    {
        // Stores the result of CreateModuleStaticB in this component's module static; the A
        // variant below does the same with CreateModuleStaticA, and the other Init pairs in this
        // file repeat the pattern for their own statics.
        s_solidEffectStaticB = CreateModuleStaticB();
    }
    internal static void InitSolidEffectStaticA()
    {
        s_solidEffectStaticA = CreateModuleStaticA();
    }
    internal static unsafe void SetHelperStager(RenderContext* a, MutableSeriesStage* pStage)
    {
        // Writes to the front layer of m_visibility without checking for an empty deque, so a
        // layer must have been pushed first; the getters below, by contrast, return null or 0 when
        // no layer exists.
        StageHandle_set(&LayerDeque_front(&a->m_visibility)->helperStage, pStage);
    }
    internal static unsafe void SetHiddenLineStage(RenderContext* a, MutableSeriesStage* pStage)
    {
        StageHandle_set(&LayerDeque_front(&a->m_visibility)->hiddenLineStage, pStage);
    }
    internal static unsafe void PopLayer(RenderContext* a)
    {
        // Removes the front layer, after which the stage getters read the next layer or return
        // their empty defaults.
        LayerDeque_pop_front(&a->m_visibility);
    }
    internal static unsafe MutableSeriesStage* GetHelperStager(RenderContext* a)
    {
        // With no visibility layer there is no stage to report, so null is returned without
        // touching the deque.
        if (a->m_visibility._Mysize == 0)
        {
            return null;
        }
        return StageHandle_get(&LayerDeque_front(&a->m_visibility)->helperStage);
    }
    internal static unsafe MutableSeriesStage* GetHiddenLineStage(RenderContext* a)
    {
        if (a->m_visibility._Mysize == 0)
        {
            return null;
        }
        return StageHandle_get(&LayerDeque_front(&a->m_visibility)->hiddenLineStage);
    }
    internal static unsafe byte GetOnePixelLineMode(RenderContext* a)
    {
        // Returns 0 when no layer exists, otherwise the mode byte stored on the front layer.
        if (a->m_visibility._Mysize == 0)
        {
            return 0;
        }
        return LayerDeque_front(&a->m_visibility)->onePixelLineMode;
    }
    internal static unsafe uint GetInternalLayerCount(RenderContext* a)
    {
        // The count comes from the default priority data, not from the visibility deque, so it
        // does not change as layers are pushed or popped.
        return PriorityData_count(&a->m_default_priority_data);
    }
    internal static unsafe Scene GetScene(RenderContext* a)
    {
        return SceneRoot_get(&a->m_scn);
    }
    internal static unsafe MeshImmediateModeVisitor GetMeshVisitor(RenderContext* a, ADrawContext* ctx)
    {
        msclr.MeshVisitorRoot* visitorRoot = &a->m_meshVisitor;
        // The visitor is created lazily on the first call, using that call's ctx; later calls
        // return the same visitor even when they pass a different ctx.
        if (MeshVisitorRoot_get(visitorRoot) == null)
        {
            MeshVisitorRoot_assign(visitorRoot, new MeshImmediateModeVisitor(ctx));
        }
        return MeshVisitorRoot_get(visitorRoot);
    }
    internal static unsafe void LayerQueue_push(std.LayerQueue* a, RenderContext.LayerData* _Val)
    {
        // LayerQueue wraps the deque as a first-in first-out queue: push adds at the back while
        // front and pop work on the front, so layers come out in the order they went in.
        LayerDeque_push_back(&a->c, _Val);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LayerQueue_empty(std.LayerQueue* a)
    {
        return a->c._Mysize == 0;
    }
    internal static unsafe RenderContext.LayerData* LayerQueue_front(std.LayerQueue* a)
    {
        return LayerDeque_front(&a->c);
    }
    internal static unsafe void LayerQueue_pop(std.LayerQueue* a)
    {
        LayerDeque_pop_front(&a->c);
    }
    [SpecialName]
    internal static unsafe msclr.SceneRoot* SceneRoot_copy(msclr.SceneRoot* a, msclr.SceneRoot* r)
    {
        // Copying allocates a second GCHandle to the same target instead of sharing r's handle, so
        // each root owns a handle that has to be freed on its own.
        IntPtr p = new IntPtr(r->_handle);
        IntPtr copy;
        GCHandle source = GCHandle.FromIntPtr(p);
        copy = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        a->_handle = copy.ToPointer();
        return a;
    }
    [SecuritySafeCritical]
    internal static unsafe Scene SceneRoot_get(msclr.SceneRoot* a)
    {
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        return (Scene)handle.Target;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe msclr.MeshVisitorRoot* MeshVisitorRoot_ctor(msclr.MeshVisitorRoot* a)
    {
        // The handle starts with a null target, so later assign calls only change Target and never
        // allocate; MeshVisitorRoot_get returns null until the first assign, which is the
        // condition GetMeshVisitor tests.
        IntPtr p = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        a->_handle = p.ToPointer();
        return a;
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void MeshVisitorRoot_dtor(msclr.MeshVisitorRoot* a)
    {
        // Frees the handle and clears the stored pointer, so the root cannot be read or assigned
        // again after this.
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        handle.Free();
        a->_handle = null;
    }
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe msclr.MeshVisitorRoot* MeshVisitorRoot_assign(msclr.MeshVisitorRoot* a, MeshImmediateModeVisitor t)
    {
        // Replaces the target of the existing handle in place; MeshVisitorRoot_ctor must already
        // have run on this root.
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        handle.Target = t;
        return a;
    }
    [SecuritySafeCritical]
    internal static unsafe MeshImmediateModeVisitor MeshVisitorRoot_get(msclr.MeshVisitorRoot* a)
    {
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        return (MeshImmediateModeVisitor)handle.Target;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool LayerDeque_empty(std.LayerDeque* a)
    {
        return a->_Mysize == 0;
    }
    internal static unsafe void LayerDequeIterator_dtor(std.LayerDequeIterator* a)
    {
        // Destroying an iterator orphans it, detaching it from its container's iterator tracking.
        Iterator_orphan((std._Iterator_base12*)a);
    }
    internal static unsafe void LayerDequeConstIterator_dtor(std.LayerDequeConstIterator* a)
    {
        Iterator_orphan((std._Iterator_base12*)a);
    }
    internal static unsafe uint LayerDeque_max_size(std.LayerDeque* a)
    {
        // The size limit comes from the deque's allocator.
        return LayerAllocator_max_size(&a->_Alval);
    }
    internal static unsafe std.LayerDequeIterator* LayerDequeIterator_subtract_assign(std.LayerDequeIterator* a, int _Off)
    {
        // Iterator arithmetic only moves the offset; no bounds check happens here, so the caller
        // must keep the offset inside the deque.
        a->_Myoff = a->_Myoff - _Off;
        return a;
    }
    internal static unsafe std.LayerDequeIterator* LayerDequeIterator_add_assign(std.LayerDequeIterator* a, int _Off)
    {
        a->_Myoff = a->_Myoff + _Off;
        return a;
    }
    internal static unsafe void LayerDequeConstIterator_adopt(std.LayerDequeConstIterator* a, std.LayerDeque* _Pdeque)
    {
        // Adopting registers the const iterator with the given deque's iterator tracking.
        Iterator_adopt((std._Iterator_base12*)a, (std._Container_base12*)_Pdeque);
    }
    internal static unsafe RenderContext.LayerData* RenderContext_Mover_T_RVal(RenderContext.LayerData* _Arg)
    {
        // Both helpers return their argument unchanged; no LayerData is copied or moved.
        return _Arg;
    }
    internal static unsafe RenderContext.LayerData* RenderContext_Mover_left(RenderContext.LayerData* _Arg)
    {
        return _Arg;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AmbientOcclusionStage_RecursiveRun(AmbientOcclusionStage* a, double time, void* user, [MarshalAs(UnmanagedType.U1)] bool trulyRun)
    {
        // turn off depth write
        PushoffContext((RenderContextStage*)a);
        // Push and pop bracket the fragment run so the render context's write state holds its
        // forced value only for this stage's subtree and is restored afterwards; the run's result
        // is returned as it is.
        bool ret = FragmentStage_RecursiveRun((FragmentStage*)a, time, user, trulyRun);
        // turn on depth write
        PopoffContext((RenderContextStage*)a);
        return ret;
    }
    internal static unsafe AVirtualDevice* GetDevice(RenderContextStage* a)
    {
        return a->m_device;
    }
    internal static unsafe void PushoffContext(RenderContextStage* a)
    {
        // The RenderContext is found as the attachment under OGSLinkNamespaceKey on the stage's
        // view; when none is attached, both push and pop do nothing.
        RenderContext* contextLink = (RenderContext*)GetAttachment(&GetView(&a->m_links)->m_viewLinks, OGSLinkNamespaceKey);
        if (contextLink != null)
        {
            // The previous value is saved on the stage itself, so push and pop must alternate on
            // one stage: two pushes without a pop would save the already forced true and lose the
            // original.
            a->m_originalWriteState = contextLink->m_writeState;
            contextLink->m_writeState = true;
        }
    }
    internal static unsafe void PopoffContext(RenderContextStage* a)
    {
        RenderContext* contextLink = (RenderContext*)GetAttachment(&GetView(&a->m_links)->m_viewLinks, OGSLinkNamespaceKey);
        if (contextLink != null)
        {
            // Restores the value saved by PushoffContext; calling this without a prior push writes
            // whatever m_originalWriteState last held.
            contextLink->m_writeState = a->m_originalWriteState;
        }
    }
    internal static void InitAmbientOcclusionStaticB()
    {
        s_ambientOcclusionStaticB = CreateModuleStaticB();
    }
    internal static void InitAmbientOcclusionStaticA()
    {
        s_ambientOcclusionStaticA = CreateModuleStaticA();
    }
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe msclr.AnalysesRoot* AnalysesRoot_ctor(msclr.AnalysesRoot* a)
    {
        // Same null-target handle setup as the mesh visitor root, so assign can later set Target
        // without allocating.
        IntPtr p = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        a->_handle = p.ToPointer();
        return a;
    }
    internal static unsafe msclr.AnalysesRoot* AnalysesRoot_assign(msclr.AnalysesRoot* a, msclr.AnalysesRoot* r)
    {
        IntPtr p;
        // Assignment copies the target object from r into this root's existing handle; no handle
        // is made, so both roots then refer to the same Analyses object through separate handles.
        Analyses value = AnalysesRoot_get(r);
        p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        handle.Target = value;
        return a;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe msclr.AnalysisRequestsRoot* AnalysisRequestsRoot_ctor(msclr.AnalysisRequestsRoot* a)
    {
        IntPtr p = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        a->_handle = p.ToPointer();
        return a;
    }
    internal static unsafe msclr.AnalysisRequestsRoot* AnalysisRequestsRoot_assign(msclr.AnalysisRequestsRoot* a, msclr.AnalysisRequestsRoot* r)
    {
        IntPtr p;
        // Same scheme as AnalysesRoot_assign, copying the AnalysisRequests target from r into this
        // root's existing handle.
        AnalysisRequests value = AnalysisRequestsRoot_get(r);
        p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        handle.Target = value;
        return a;
    }
    [SecuritySafeCritical]
    internal static unsafe Analyses AnalysesRoot_get(msclr.AnalysesRoot* a)
    {
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        return (Analyses)handle.Target;
    }
    [SecuritySafeCritical]
    internal static unsafe AnalysisRequests AnalysisRequestsRoot_get(msclr.AnalysisRequestsRoot* a)
    {
        IntPtr p = new IntPtr(a->_handle);
        GCHandle handle = GCHandle.FromIntPtr(p);
        return (AnalysisRequests)handle.Target;
    }
    internal static void InitAnalysesStaticB()
    {
        s_analysesStaticB = CreateModuleStaticB();
    }
    internal static void InitAnalysesStaticA()
    {
        s_analysesStaticA = CreateModuleStaticA();
    }
    internal static unsafe void* OcclusionTypeContainer_deleting_dtor(std.OcclusionTypeContainer* a, uint _Flags)
    {
        // Runs the base destructor, then frees the memory only if bit 0 of _Flags is set: flags 1
        // destroys and frees, flags 0 destroys and leaves the memory with the caller. The pointer
        // is returned in both cases.
        OcclusionTypeContainerBase_dtor((std.OcclusionTypeContainerBase*)a);
        if ((_Flags & 1u) != 0u)
        {
            delete(a);
        }
        return a;
    }
    internal static unsafe void OcclusionTypeContainer_dtor(std.OcclusionTypeContainer* a)
    {
        OcclusionTypeContainerBase_dtor((std.OcclusionTypeContainerBase*)a);
    }
    internal static unsafe void OcclusionTypeVector_dtor(std.OcclusionTypeVector* a)
    {
        // Vector and buffer destructors both reduce to the shared StorageBase destructor.
        StorageBase_dtor((std.StorageBase*)a);
    }
    internal static unsafe void OcclusionTypeBuffer_dtor(std.OcclusionTypeBuffer* a)
    {
        StorageBase_dtor((std.StorageBase*)a);
    }
    internal static unsafe OcculsionTypeList** OcclusionTypeList_forward(OcculsionTypeList** _Arg)
    {
        // The forward and move helpers return their argument unchanged.
        return _Arg;
    }
    internal static unsafe std.OcclusionTypeVector* OcclusionTypeVector_forward(std.OcclusionTypeVector* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.OcclusionTypeAllocator* OcclusionTypeAllocator_forward(std.OcclusionTypeAllocator* _Arg)
    {
        return _Arg;
    }
    internal static unsafe void* OcclusionTypeVector_deleting_dtor(std.OcclusionTypeVector* a, uint _Flags)
    {
        // Same flag rule as the container's deleting destructor: bit 0 of _Flags decides whether
        // the memory is freed after StorageBase_dtor runs.
        StorageBase_dtor((std.StorageBase*)a);
        if ((_Flags & 1u) != 0u)
        {
            delete(a);
        }
        return a;
    }
    internal static unsafe std.OcclusionTypeAllocator* OcclusionTypeAllocator_move(std.OcclusionTypeAllocator* _Arg)
    {
        return _Arg;
    }
    internal static void InitOcclusionTypeStaticB()
    {
        s_occlusionTypeStaticB = CreateModuleStaticB();
    }
    internal static void InitOcclusionTypeStaticA()
    {
        s_occlusionTypeStaticA = CreateModuleStaticA();
    }
    internal static void InitRenderContextStaticB()
    {
        s_renderContextStaticB = CreateModuleStaticB();
    }
    internal static void InitRenderContextStaticA()
    {
        s_renderContextStaticA = CreateModuleStaticA();
    }
    internal static unsafe void GeoClipping_set(RenderContext* a, [MarshalAs(UnmanagedType.U1)] bool disable)
    {
        // The argument is stored as it is in m_capToClip, the same flag PushoffClipping forces to
        // true.
        a->m_capToClip = disable;
    }
    internal static void InitCappingStaticB()
    {
        s_cappingStaticB = CreateModuleStaticB();
    }
    internal static void InitCappingStaticA()
    {
        s_cappingStaticA = CreateModuleStaticA();
    }
    internal static unsafe int NodeCapPairVcls_get(CappingStage.NodeCapPair* a)
    {
        // Returns NodeCapPairClass for every pair passed in.
        return NodeCapPairClass;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool less_plane(CappingStage.lessPlane* a, PlaneSet* l, PlaneSet* r)
    {
        bool v_less_plane;
        // Orders planes lexicographically: by kind first, then normal X, Y and Z. With equal kinds
        // and normal X of 0 and 1, the left plane is less. Two planes matching in kind and all
        // three normal components are not less in either direction, so an ordered container treats
        // them as one key.
        double v_KindofPlane_get = KindofPlane_get(Plane_get(l));
        if (v_KindofPlane_get != KindofPlane_get(Plane_get(r)))
        {
            double v_KindofPlane_get2 = KindofPlane_get(Plane_get(l));
            v_less_plane = v_KindofPlane_get2 < KindofPlane_get(Plane_get(r));
        }
        else
        {
            double v_NormalX_get = NormalX_get(Plane_get(l));
            if (v_NormalX_get != NormalX_get(Plane_get(r)))
            {
                double v_NormalX_get2 = NormalX_get(Plane_get(l));
                v_less_plane = v_NormalX_get2 < NormalX_get(Plane_get(r));
            }
            else
            {
                double v_NormalY_get = NormalY_get(Plane_get(l));
                if (v_NormalY_get != NormalY_get(Plane_get(r)))
                {
                    double v_NormalY_get2 = NormalY_get(Plane_get(l));
                    v_less_plane = v_NormalY_get2 < NormalY_get(Plane_get(r));
                }
                else
                {
                    double v_NormalZ_get = NormalZ_get(Plane_get(l));
                    v_less_plane = v_NormalZ_get < NormalZ_get(Plane_get(r));
                }
            }
        }
        return v_less_plane;
    }
    internal static unsafe _CheckPlaneWithViewDirection* Functor_Construct(_CheckPlaneWithViewDirection* a, CappingStage* pStage)
    {
        // Functor constructors store the pointer they are given; the functor does not own the
        // stage or map it points to.
        a->pStage = pStage;
        return a;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool operator___(_CheckPlaneWithKey* a, Plane* plane)
    {
        // True when the plane is among the planes of the stored key set.
        return ContainsPlane(plane, GetPlanes(&a->key));
    }
    internal static unsafe _RecordNodePlaneSetMap* Functor_Construct(_RecordNodePlaneSetMap* a, std.NodePlaneSetMap* nodePlaneSetMap)
    {
        a->nodePlaneSetMap = nodePlaneSetMap;
        return a;
    }
    internal static unsafe void m_Entries_destroy(std.DoubleEntry* a)
    {
        // Destroys only the CapDetails held in the entry.
        CapDetails_dtor(&a->Content);
    }
    internal static unsafe void m_Entries_destroy(std.SingleEntry* a)
    {
        CapDetails_dtor(&a->Content);
    }
    internal static unsafe void operator___(_Noop* a, CapDetails* details, Autodesk.Catalyst.Components.OGSLink.GeometryNode* node)
    {
        // Only the details are destroyed; the node is left as it is.
        CapDetails_dtor(details);
    }
    internal static unsafe _RestoreNodePlaneSet* Functor_Construct(_RestoreNodePlaneSet* a, std.NodePlaneSetMap* nodePlaneSetMap)
    {
        a->nodePlaneSetMap = nodePlaneSetMap;
        return a;
    }
    internal static unsafe _RecordPlaneWorldMap* Functor_Construct(_RecordPlaneWorldMap* a, std.PlaneWorldMap* planeWorldMap)
    {
        a->planeWorldMap = planeWorldMap;
        return a;
    }
    internal static unsafe void PlaneSetList_dtor(std.PlaneSetList* a)
    {
        PlaneSetListBase_dtor((std.PlaneSetListBase*)a);
    }
    internal static unsafe void NodePlaneSetMap_dtor(std.NodePlaneSetMap* a)
    {
        NodePlaneSetMapBase_dtor((std.NodePlaneSetMapBase*)a);
    }
    internal static unsafe void PlaneWorldMap_dtor(std.PlaneWorldMap* a)
    {
        PlaneWorldMapBase_dtor((std.PlaneWorldMapBase*)a);
    }
    internal static unsafe void release_storage(_CheckPlaneWithKey* a)
    {
        // release_storage destroys the PlaneSet member held by the functor.
        PlaneSet_dtor(&a->key);
    }
    internal static unsafe void release_storage(_CollectCappingWorld* a)
    {
        PlaneSet_dtor(&a->worldVals);
    }
    internal static unsafe void PushoffClipping(RenderContextStage* a)
    {
        // Same save, force and restore scheme as PushoffContext, applied to m_capToClip with the
        // saved value kept in m_originalCapToClip, so the same pairing rule holds.
        RenderContext* contextLink = (RenderContext*)GetAttachment(&GetView(&a->m_links)->m_viewLinks, OGSLinkNamespaceKey);
        if (contextLink != null)
        {
            a->m_originalCapToClip = contextLink->m_capToClip;
            contextLink->m_capToClip = true;
        }
    }
    internal static unsafe void PopoffClipping(RenderContextStage* a)
    {
        RenderContext* contextLink = (RenderContext*)GetAttachment(&GetView(&a->m_links)->m_viewLinks, OGSLinkNamespaceKey);
        if (contextLink != null)
        {
            // Restores the clipping flag saved by PushoffClipping; without a prior push, the
            // stage's last saved value is written.
            contextLink->m_capToClip = a->m_originalCapToClip;
        }
    }
}
