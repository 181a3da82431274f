/*
 * Static helpers connect native-layout render objects with managed objects through raw pointers
 * and fixed byte offsets. Each clone method allocates a fixed-size block with OperatorNew and
 * constructs the object in place. If construction throws, it frees the block through the unwind
 * deleter; otherwise it returns an IClone pointer 4 or 8 bytes into the new object. The Root
 * methods keep a managed object reachable from native memory by storing a GCHandle as a 32-bit int
 * in the first slot. A root must therefore be constructed before its Assign or Get is used, and
 * destroyed to free the handle. Log2 and RoundUpToPowerOfTwo share the lazily computed logOfTwo
 * and its flag word, and the ShaderAgentRecord methods keep a reference count in front of an agent
 * holder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using SysMath = System.Math;
using static global::Module1;

namespace Autodesk.Catalyst.Components.OGSLink
{
    internal partial class Module1
    {
        /// <summary>
        /// The body is empty, so any agent and context, null included, leave no effect.
        /// </summary>
        internal static unsafe void nri(Autodesk.Catalyst.Components.OGSLink.PositioningShaderAgent* self, Autodesk.Catalyst.Components.OGSLink.RenderContext* pCtx)
        {
        }

        /// <summary>
        /// Returns the selection shader factory's identifier, the same value the
        /// SelectionHighlightingShaderAgentOld overload returns, so both agent kinds report one
        /// shader identity.
        /// </summary>
        internal static unsafe Guid GetShaderUniqueId(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* self)
        {
            return Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory.kUniqueIdentifier;
        }

        /// <summary>
        /// Returns the constant 99 for every agent; self is never read.
        /// </summary>
        internal static unsafe uint nrl(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* self)
        {
            return 99u;
        }

        /// <summary>
        /// Allocates 64 bytes and constructs a copy through SelectionHighlightingShaderAgent_Construct. If construction throws, the
        /// finally block passes the raw block to the unwind deleter so it is not leaked; a failed
        /// allocation returns null.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* SelectionHighlightingShaderAgent_Clone(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* self)
        {
            Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* clone;
            // self is never passed on, so the copy comes from a fresh construction in the new
            // block rather than from the source's fields.
            Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* memory = (Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent*)OperatorNew(64u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = SelectionHighlightingShaderAgent_Construct(memory);
                    constructed = true;
                }
                else
                {
                    // A failed allocation counts as finished, so the finally block has nothing to
                    // free and the method ends up returning null.
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                // The flag is false only when SelectionHighlightingShaderAgent_Construct throws before returning, so the memory is
                // released just for a failed construction and never after success.
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                // The caller receives the address of the IClone part, 4 bytes past the object
                // start; a clone at 0x1000 is returned as 0x1004, so getting back to the object
                // means stepping back the same 4 bytes.
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                // Null stays null instead of becoming 4, so callers can still test the result
                // against null.
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        internal static unsafe OGS.Graphics.EAgentControl SelectionHighlightingShaderAgent_Filter(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgent* self, Autodesk.Catalyst.Components.OGSLink.IRenderNode* pNode)
        {
            return (OGS.Graphics.EAgentControl)2;
        }

        /// <summary>
        /// Same allocate, construct, free-on-throw and offset steps as the other agent clones, with
        /// a 52-byte block and no state read from self.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* StateManagementAgent_Clone(Autodesk.Catalyst.Components.OGSLink.StateManagementAgent* self)
        {
            Autodesk.Catalyst.Components.OGSLink.StateManagementAgent* clone;
            Autodesk.Catalyst.Components.OGSLink.StateManagementAgent* memory = (Autodesk.Catalyst.Components.OGSLink.StateManagementAgent*)OperatorNew(52u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = StateManagementAgent_Construct(memory);
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                // Reached with the flag still false only if StateManagementAgent_Construct threw;
                // a normal return or a null allocation both set it first.
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                // As with the other agent clones, the IClone part starts 4 bytes in.
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// Builds a 28-byte ObjectIDAgent by default construction and returns its IClone part 4
        /// bytes in, or null when allocation fails.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* ObjectIDAgent_Clone(Autodesk.Catalyst.Components.OGSLink.ObjectIDAgent* self)
        {
            Autodesk.Catalyst.Components.OGSLink.ObjectIDAgent* clone;
            Autodesk.Catalyst.Components.OGSLink.ObjectIDAgent* memory = (Autodesk.Catalyst.Components.OGSLink.ObjectIDAgent*)OperatorNew(28u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = ObjectIDAgent_Construct(memory);
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// Returns the highlight factory's identifier, which is a different constant from the
        /// selection identifier the two selection agents return.
        /// </summary>
        internal static unsafe Guid GetShaderUniqueId(Autodesk.Catalyst.Components.OGSLink.HighlightingShaderAgentOld* self)
        {
            return Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory.kUniqueIdentifier;
        }

        /// <summary>
        /// Clones into a 40-byte block; like the other agent clones, the source's fields are never
        /// read.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* HighlightingShaderAgentOld_Clone(Autodesk.Catalyst.Components.OGSLink.HighlightingShaderAgentOld* self)
        {
            Autodesk.Catalyst.Components.OGSLink.HighlightingShaderAgentOld* clone;
            Autodesk.Catalyst.Components.OGSLink.HighlightingShaderAgentOld* memory = (Autodesk.Catalyst.Components.OGSLink.HighlightingShaderAgentOld*)OperatorNew(40u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = HighlightingShaderAgentOld_Construct(memory);
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// Reports the same selection shader identifier as the SelectionHighlightingShaderAgent
        /// overload.
        /// </summary>
        internal static unsafe Guid GetShaderUniqueId(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgentOld* self)
        {
            return Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory.kUniqueIdentifier;
        }

        /// <summary>
        /// Clones into a 44-byte block, frees it only if
        /// SelectionHighlightingShaderAgentOld_Construct throws, and offsets the result by 4.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* SelectionHighlightingShaderAgentOld_Clone(Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgentOld* self)
        {
            Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgentOld* clone;
            Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgentOld* memory = (Autodesk.Catalyst.Components.OGSLink.SelectionHighlightingShaderAgentOld*)OperatorNew(44u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = SelectionHighlightingShaderAgentOld_Construct(memory);
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// Clones into a 56-byte block; a null from OperatorNew gives a null result rather than an
        /// exception.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* ViewportAgent_Clone(Autodesk.Catalyst.Components.OGSLink.ViewportAgent* self)
        {
            Autodesk.Catalyst.Components.OGSLink.ViewportAgent* clone;
            Autodesk.Catalyst.Components.OGSLink.ViewportAgent* memory = (Autodesk.Catalyst.Components.OGSLink.ViewportAgent*)OperatorNew(56u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    clone = ViewportAgent_Construct(memory);
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                interfacePtr = (nint)clone + 4;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// data is ignored; every call raises the frame-ready event on the plug-in singleton's
        /// realistic rendering events, so the singleton must already exist.
        /// </summary>
        internal static unsafe void FireRealisticFrameReady(void* data)
        {
            Autodesk.Catalyst.Components.Display.PlugIn.PlugIn.Instance.RealisticRenderingEvents.FireFrameReady();
        }

        /// <summary>
        /// Returns 0 on every call.
        /// </summary>
        internal static int nta()
        {
            return 0;
        }

        /// <summary>
        /// Allocates a handle with no target and stores it as an int in the first 4 bytes, so the
        /// slot is valid for later retargeting before any list exists.
        /// </summary>
        [DebuggerStepThrough]
        [SecuritySafeCritical]
        internal static unsafe msclr.aaw* AttributeVisitorListRoot_Construct(msclr.aaw* self)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc((Object)null);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Rebuilds the GCHandle from the stored int, frees it so its target can be collected, and
        /// then writes 0 so no stale handle value remains in the slot.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void AttributeVisitorListRoot_Destroy(msclr.aaw* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Points the existing handle at the list without allocating a new one. The handle must
        /// already exist, for example from AttributeVisitorListRoot_Construct.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe msclr.aaw* AttributeVisitorListRoot_Assign(msclr.aaw* self, List<Autodesk.Catalyst.Components.OGSLink.AttributeVisitor> t)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle tHandle = (System.Runtime.InteropServices.GCHandle)cPtr;

            // Setting Target replaces what the handle keeps alive, so the previously held list is
            // no longer kept reachable by this root.
            tHandle.Target = t;
            return self;
        }

        /// <summary>
        /// Unlike the list root, the handle is allocated with t already as its target, so the root
        /// is usable at once; a null t still yields a valid handle whose Target is null.
        /// </summary>
        internal static unsafe msclr.agj* ShaderAttributeRoot_Construct(msclr.agj* self, Autodesk.Catalyst.Components.Display.Attributes.ShaderAttribute t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Pairs with ShaderAttributeRoot_Construct: the attribute stays reachable from native
        /// memory until this frees the handle.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void ShaderAttributeRoot_Destroy(msclr.agj* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Same free-then-zero teardown as ShaderAttributeRoot_Destroy, for the pre-select
        /// highlight sort root.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void PreSelectHighlightSortRoot_Destroy(msclr.aha* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Same free-then-zero teardown, for the pre-select highlight sort list root.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe void PreSelectHighlightSortListRoot_Destroy(msclr.ahb* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Frees the handle stored in the first 4 bytes and zeroes the slot, like the other root
        /// teardowns.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void nti(msclr.ahk* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Frees the handle stored in the first 4 bytes and zeroes the slot.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe void ntj(msclr.ahv* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Frees the handle stored in the first 4 bytes and zeroes the slot.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe void ntk(msclr.ahw* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Copy construction: a new handle is allocated to r's target rather than copying r's int.
        /// Both roots then keep the same object alive, and each owns its own handle that must be
        /// freed separately.
        /// </summary>
        [SpecialName]
        internal static unsafe msclr.aic* SceneWorldsRoot_Construct(msclr.aic* self, msclr.aic* r)
        {
            nint cPtr = new System.IntPtr(*(int *)r);
            System.IntPtr intPtr;
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Forwards self to ntt with no other work.
        /// </summary>
        internal static unsafe void nto(std.ahj* self)
        {
            ntt(self);
        }

        internal static unsafe void ntp(std.aip* self)
        {
            // Releases a single node: the int at offset 0 goes to NodeAllocator_Deallocate with
            // the allocator at offset 8 and a count of 1.
            NodeAllocator_Deallocate((std.aiv*)((nint)self + 8), *(int *)self, 1u);
        }

        internal static unsafe void ntq(std.aif* self)
        {
            ntu(self);
        }

        internal static unsafe void nts(std.aiu* self)
        {
            // Same one-node release as ntp, for std.aiu, using the allocator at offset 8 and the
            // int at offset 0.
            NodeAllocator_Deallocate((std.aiy*)((nint)self + 8), *(int *)self, 1u);
        }

        internal static unsafe std.aix._Node** ntv(std.aix._Node* _Pnode)
        {
            // Returns the address of the node's first field, at offset 0, as a node-pointer slot.
            return (std.aix._Node**)_Pnode;
        }

        internal static unsafe std.aix._Node** ntw(std.aix._Node* _Pnode)
        {
            // Returns the address of the node's second field, 4 bytes in, as a node-pointer slot.
            return (std.aix._Node**)((nint)_Pnode + 4);
        }

        internal static unsafe std.aix* ntx(std.aix* self, std.aii* _Al)
        {
            // Both sub-objects are built from the same _Al, at offsets 8 and 9; the one-byte gap
            // leaves the first at most one byte wide.
            ConstructNodeAllocator((std.aiy*)((nint)self + 8), _Al);
            ConstructAllocator((std.aii*)((nint)self + 9), _Al);
            return self;
        }

        internal static unsafe std.aiw._Node** nty(std.aiw._Node* _Pnode)
        {
            // Returns the address of the node's first field, at offset 0.
            return (std.aiw._Node**)_Pnode;
        }

        internal static unsafe std.aiw._Node** ntz(std.aiw._Node* _Pnode)
        {
            // Returns the address of the node's second field, at offset 4.
            return (std.aiw._Node**)((nint)_Pnode + 4);
        }

        internal static unsafe int SystemRef_ClassId(Autodesk.Catalyst.Components.OGSLink.PlugIn.SystemRef* self)
        {
            // Returns the static systemRefClassId; self is not read, so every instance reports the
            // same value.
            return systemRefClassId;
        }

        internal static unsafe int ProxyRenderItem_ClassId(Autodesk.Catalyst.Components.OGSLink.ProxyRenderItem* self)
        {
            // Returns the static proxyRenderItemClassId for every instance; self is not read.
            return proxyRenderItemClassId;
        }

        /// <summary>
        /// Unlike the agent clones, this copy takes state from the source, and its IClone part lies
        /// 8 bytes in rather than 4; the block is 32 bytes.
        /// </summary>
        internal static unsafe OGS.Objects.IClone* ProxyRenderItem_Clone(Autodesk.Catalyst.Components.OGSLink.ProxyRenderItem* self)
        {
            Autodesk.Catalyst.Components.OGSLink.ProxyRenderItem* clone;
            Autodesk.Catalyst.Components.OGSLink.ProxyRenderItem* memory = (Autodesk.Catalyst.Components.OGSLink.ProxyRenderItem*)OperatorNew(32u);
            bool constructed = false;

            try
            {
                if (memory != null)
                {
                    // The copy is built from the value read out of the field 8 bytes into the
                    // source, so the clone shares what ProxySourceHandle_Get returns for it.
                    clone = ProxyRenderItem_Construct(memory, ProxySourceHandle_Get((OGS.Objects.xc*)((nint)self + 8)));
                    constructed = true;
                }
                else
                {
                    clone = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)memory);
                }
            }

            nint interfacePtr;

            if (clone != null)
            {
                // For a clone at 0x2000 the caller gets 0x2008.
                interfacePtr = (nint)clone + 8;
            }
            else
            {
                interfacePtr = 0;
            }

            return (OGS.Objects.IClone*)interfacePtr;
        }

        /// <summary>
        /// Stores the pointer as a 32-bit int at offset 300; nothing previously stored there is
        /// released.
        /// </summary>
        internal static unsafe void AutoCamRenderer_SetTarget(Autodesk.Catalyst.Components.OGSLink.AutoCamRenderer* self, AutoCam.Renderer* pTarget)
        {
            *(int *)((nint)self + 300) = (int)pTarget;
        }

        internal static unsafe void AutoCamRenderer_SetRenderer(Autodesk.Catalyst.Components.OGSLink.AutoCamRenderer* self, Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer r)
        {
            // Retargets the handle already at offset 304 through RendererRoot_Assign, so that
            // handle must have been allocated beforehand.
            RendererRoot_Assign((msclr.gm*)((nint)self + 304), r);
        }

        internal static unsafe void CameraEntries_dtor(std.fi* self)
        {
            // Treats self as the camera entry deque and runs its destructor.
            CameraEntryDeque_dtor((std.gn*)self);
        }

        /// <summary>
        /// Writes the flag to the byte at offset 62 unchanged.
        /// </summary>
        internal static unsafe void mzb(Autodesk.Catalyst.Components.OGSLink.RenderContext* self, [MarshalAs(UnmanagedType.U1)] Boolean disable)
        {
            *(bool *)((nint)self + 62) = disable;
        }

        /// <summary>
        /// Stores quality at offset 48 as given, with no clamping or range check.
        /// </summary>
        internal static unsafe void RenderContext_Quality(Autodesk.Catalyst.Components.OGSLink.RenderContext* self, float quality)
        {
            *(float *)((nint)self + 48) = quality;
        }

        /// <summary>
        /// Writes the flag to the byte at offset 66 unchanged.
        /// </summary>
        internal static unsafe void mzd(Autodesk.Catalyst.Components.OGSLink.RenderContext* self, [MarshalAs(UnmanagedType.U1)] Boolean bAllow)
        {
            *(bool *)((nint)self + 66) = bAllow;
        }

        /// <summary>
        /// Divides each 0–255 channel by 255, so R=255, G=128, B=0 becomes about (1, 0.502, 0).
        /// Alpha and offset are not used.
        /// </summary>
        internal static unsafe OGS.ak* SetFromColor(OGS.ak* self, ref System.Drawing.Color @in, int offset)
        {
            Vector3_Construct(self, (float)((float)@in.R / 255.0), (float)((float)@in.G / 255.0), (float)((float)@in.B / 255.0));
            return self;
        }

        /// <summary>
        /// nxl, nyo and nyv each store svt's result in their own field, while nxm, nyp and nyw
        /// store svs's result; each call overwrites the earlier value.
        /// </summary>
        internal static void nxl()
        {
            fcf = svt();
        }

        internal static void nxm()
        {
            fcd = svs();
        }

        /// <summary>
        /// Interpolates per channel as colorA*(1-factor) + colorB*factor, in double. For A=(1,0,0),
        /// B=(0,0,1) and factor 0.25 this gives (0.75, 0, 0.25); factor is not clamped, so values
        /// outside 0..1 extrapolate.
        /// </summary>
        internal static unsafe OGS.ak* BlendColors(OGS.ak* self, OGS.ak* colorA, OGS.ak* colorB, float factor)
        {
            float inverse = (float)(1.0 - factor);
            float* redB;
            System.Double redA;
            float* redAPtr;
            float* greenB;
            System.Double greenA;
            float* blueB;
            // Channels are read in blue, green, red order, but each output pairs only like
            // channels, so the order does not change the result.
            System.Double blueA = (System.Double)(*VectorElement((OGS.eq*)colorA, 2)) * (System.Double)inverse;

            blueB = VectorElement((OGS.eq*)colorB, 2);
            greenA = (System.Double)(*VectorElement((OGS.eq*)colorA, 1)) * (System.Double)inverse;
            greenB = VectorElement((OGS.eq*)colorB, 1);
            redAPtr = VectorElement((OGS.eq*)colorA, 0);
            redA = (System.Double)inverse * (System.Double)(*redAPtr);
            redB = VectorElement((OGS.eq*)colorB, 0);
            Vector3_Construct(self, (float)((System.Double)(*redB) * (System.Double)factor + redA), (float)((System.Double)(*greenB) * (System.Double)factor + greenA), (float)((System.Double)factor * (System.Double)(*blueB) + blueA));
            return self;
        }

        internal static OGS.Objects.ETextureAddress ToTextureAddress(Autodesk.Catalyst.Components.Interfaces.Core.TextureAddress textureAddress)
        {
            OGS.Objects.ETextureAddress address;

            // Subtracting 1 shifts inputs 1..6 to cases 0..5, each mapped back to 1..6, so those
            // values pass through; input 3 hits case 2 and returns 3. Zero, negatives and anything
            // above 6 give 0.
            switch ((int)textureAddress - 1)
            {
            case 0:
                address = (OGS.Objects.ETextureAddress)1;
                break;
            case 1:
                address = (OGS.Objects.ETextureAddress)2;
                break;
            case 2:
                address = (OGS.Objects.ETextureAddress)3;
                break;
            case 3:
                address = (OGS.Objects.ETextureAddress)4;
                break;
            case 4:
                address = (OGS.Objects.ETextureAddress)5;
                break;
            case 5:
                address = (OGS.Objects.ETextureAddress)6;
                break;
            default:
                address = (OGS.Objects.ETextureAddress)0;
                break;
            }

            return address;
        }

        internal static unsafe void CatalystSceneStage_SetDisplayList(Autodesk.Catalyst.Components.OGSLink.CatalystSceneStage* self, Autodesk.Catalyst.Components.Display.Renderer.DisplayList pCatalystList)
        {
            // Retargets the existing handle at offset 188, so the stage's display-list root must
            // already be allocated.
            DisplayListRoot_Assign((msclr.sk*)((nint)self + 188), pCatalystList);
        }

        /// <summary>
        /// Exact unit axes are tested in the order +z, -z, +y, -y, +x, -x and map to 0, 1, 4, 5, 2,
        /// 3. Any other up, such as (0, 0.7071, 0.7071) or a z of 0.9999999, falls back to 0, the
        /// same as +z.
        /// </summary>
        internal static Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation GetFloorPlaneOrientation(Autodesk.Catalyst.Components.Core.Math.Vector3d up)
        {
            Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation orientation;

            if (up.z == 1.0)
            {
                orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)0;
            }
            else
            {
                if (up.z == -1.0)
                {
                    orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)1;
                }
                else
                {
                    if (up.y == 1.0)
                    {
                        orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)4;
                    }
                    else
                    {
                        if (up.y == -1.0)
                        {
                            orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)5;
                        }
                        else
                        {
                            if (up.x == 1.0)
                            {
                                orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)2;
                            }
                            else
                            {
                                if (up.x == -1.0)
                                {
                                    orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)3;
                                }
                                else
                                {
                                    orientation = (Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation)0;
                                }
                            }
                        }
                    }
                }
            }

            return orientation;
        }

        /// <summary>
        /// Passes pData and pDevice unchanged to the renderer's static _HandleDeviceLost.
        /// </summary>
        internal static unsafe void OnDeviceLost(void* pData, OGS.Devices.AVirtualDevice* pDevice)
        {
            Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer._HandleDeviceLost(pData, pDevice);
        }

        /// <summary>
        /// The cached Log(2) is computed once, guarded by bit 0 of logOfTwoInitFlags. If computing it throws, the
        /// bit is cleared again so the next call retries. The result is log base 2, for example 8
        /// gives 3; a value of 0 gives negative infinity.
        /// </summary>
        internal static unsafe double Log2(double value)
        {
            if ((logOfTwoInitFlags & 1u) == 0u)
            {
                // The bit is set before computing, so later calls skip this block once the value
                // is stored.
                logOfTwoInitFlags = logOfTwoInitFlags | 1u;
                bool initialized = false;

                try
                {
                    logOfTwo = SysMath.Log(2.0);
                    initialized = true;
                }
                finally
                {
                    if (!initialized)
                    {
                        logOfTwoInitFlags = logOfTwoInitFlags & 0xFFFFFFFEu;
                    }
                }
            }

            // With the cached denominator, this is the change-of-base formula; negative inputs
            // give NaN.
            return SysMath.Log(value) / logOfTwo;
        }

        /// <summary>
        /// Replaces *value with the next higher power of two unless the computed exponent is
        /// already whole. For 100, the exponent is about 6.64 and truncates to 6, so *value becomes
        /// 2^7 = 128; for 1, the exponent is 0 and the value is kept.
        /// </summary>
        internal static unsafe void RoundUpToPowerOfTwo(int* value)
        {
            System.Int32 truncated;
            System.Double exponent;
            System.Double input = (System.Double)(*value);

            // Shares logOfTwo and its flag word with Log2, so whichever of the two runs first
            // fills the cache for both.
            if ((logOfTwoInitFlags & 1u) == 0u)
            {
                logOfTwoInitFlags = logOfTwoInitFlags | 1u;
                bool initialized = false;

                try
                {
                    logOfTwo = SysMath.Log(2.0);
                    initialized = true;
                }
                finally
                {
                    if (!initialized)
                    {
                        logOfTwoInitFlags = logOfTwoInitFlags & 0xFFFFFFFEu;
                    }
                }
            }

            exponent = SysMath.Log(input) / logOfTwo;
            truncated = (System.Int32)exponent;

            // Only a fractional exponent triggers rounding up, through IntegerPower(2, truncated +
            // 1).
            if (exponent != (System.Double)truncated)
            {
                *value = (int)IntegerPower(2.0, truncated + 1);
            }
        }

        internal static unsafe OGS.ex* StaticSamplePattern2D_GetSample(OGS.Devices.StaticSamplePattern2D* self, OGS.ex* result, int index)
        {
            // Vector2_Construct receives a single value, the int at offset 12 plus index*8; with
            // 1000 stored there, index 3 passes 1024.
            Vector2_Construct(result, index * 8 + *(int *)((nint)self + 12));
            return result;
        }

        /// <summary>
        /// Retargets the existing handle in the first slot to t without allocating;
        /// AutoCamRenderer_SetRenderer relies on this.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe msclr.gm* RendererRoot_Assign(msclr.gm* self, Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer t)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle tHandle = (System.Runtime.InteropServices.GCHandle)cPtr;

            tHandle.Target = t;
            return self;
        }

        /// <summary>
        /// Allocates a handle already targeting the scene; SceneRoot_Get reads it back and
        /// SceneRoot_Destroy frees it.
        /// </summary>
        internal static unsafe msclr.gr* SceneRoot_Construct(msclr.gr* self, Autodesk.Catalyst.Components.Display.Scene.Scene t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Frees the scene handle and zeroes the slot, after which SceneRoot_Get must not be used
        /// on this root.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void SceneRoot_Destroy(msclr.gr* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Allocates a handle targeting the background visitor and stores it in the first 4 bytes.
        /// </summary>
        internal static unsafe msclr.us* BackgroundVisitorRoot_Construct(msclr.us* self, Autodesk.Catalyst.Components.OGSLink.BackgroundVisitor t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsEmpty(std.gn* self)
        {
            bool isEmpty;

            // The int at offset 16 serves as the element count; only exactly 0 counts as empty.
            if (*(int *)((nint)self + 16) == 0)
            {
                isEmpty = true;
            }
            else
            {
                isEmpty = false;
            }

            return isEmpty;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        internal static unsafe std._Container_proxy* nyl(std._Container_proxy* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// The camera parameters at offset 8 are always destroyed. self is freed only when bit 0 of
        /// flags is set, so flags 1 destroys and frees while flags 0 only destroys. self is
        /// returned either way.
        /// </summary>
        internal static unsafe void* DeleteCameraEntry(std.kf* self, uint flags)
        {
            DestroyCameraParameters((AutoCam.CameraParameters*)((nint)self + 8));
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Exponentiation by squaring on the magnitude of _Y. For 3^5 (bits 101): product becomes
        /// 3, then the base squares to 9 and 81, and product ends at 3*81 = 243. For _Y = -3 with
        /// base 2, product 8 becomes 0.125, and _Y = 0 returns 1.
        /// </summary>
        internal static double IntegerPower(double _X, int _Y)
        {
            System.UInt32 bits;

            if (0 <= _Y)
            {
                bits = (System.UInt32)_Y;
            }
            else
            {
                bits = (System.UInt32)(-_Y);
            }

            System.Double product = 1.0;

            while (true)
            {
                if ((bits & 1) != 0u)
                {
                    product = product * _X;
                }

                bits >>= 1;

                if (bits == 0u)
                {
                    break;
                }

                // Squaring comes after the exit test, so the base is not squared again once the
                // last bit is used.
                _X = _X * _X;
            }

            System.Double result;

            if (_Y < 0)
            {
                result = 1.0 / product;
            }
            else
            {
                result = product;
            }

            return result;
        }

        /// <summary>
        /// Alias that forwards straight to IntegerPower.
        /// </summary>
        internal static double pow(double _X, int _Y)
        {
            return IntegerPower(_X, _Y);
        }

        internal static void nyo()
        {
            fcp = svt();
        }

        internal static void nyp()
        {
            fcn = svs();
        }

        /// <summary>
        /// Allocates a handle targeting the 2D target and stores it in the first 4 bytes.
        /// </summary>
        internal static unsafe msclr.aam* CreateScalable2DTargetRoot(msclr.aam* self, Autodesk.Catalyst.Components.Interfaces.Display.IScalable2DTarget t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Overwrites gez with svt's result.
        /// </summary>
        internal static void nyv()
        {
            gez = svt();
        }

        /// <summary>
        /// Overwrites gex with svs's result.
        /// </summary>
        internal static void nyw()
        {
            gex = svs();
        }

        /// <summary>
        /// The count at offset 0 starts at 1 for the creator, and the agent goes into the holder at
        /// offset 4.
        /// </summary>
        internal static unsafe Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* ShaderAgentRecord_Construct(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self, OGS.Graphics.AAgent* agent)
        {
            *(int *)self = 1;
            AgentHolder_Construct((OGS.Objects.ut*)((nint)self + 4), agent);
            return self;
        }

        internal static unsafe void ShaderAgentRecord_Destruct(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self)
        {
            AgentHolder_Destruct((OGS.Objects.ut*)((nint)self + 4));
        }

        /// <summary>
        /// Increments the count and returns the new value; 1 becomes 2.
        /// </summary>
        internal static unsafe int ShaderAgentRecord_AddRef(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self)
        {
            *(int *)self = *(int *)self + 1;
            return *(int *)self;
        }

        /// <summary>
        /// At count 1 the holder is reset to 0 before decrementing, so the last release drops the
        /// agent, but the record itself is not freed here. Count 2 returns 1 and keeps the agent;
        /// count 0 stays 0 and returns 0.
        /// </summary>
        internal static unsafe int ShaderAgentRecord_Release(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self)
        {
            if (1 == *(int *)self)
            {
                AgentHolder_Reset((OGS.Objects.ut*)((nint)self + 4), 0);
            }

            System.Int32 decremented;
            System.Int32 count = *(int *)self;
            System.Int32 result;

            if (count != 0)
            {
                decremented = count - 1;
                *(int *)self = decremented;
                result = decremented;
            }
            else
            {
                result = 0;
            }

            return result;
        }

        internal static unsafe OGS.Graphics.AAgent* ShaderAgentRecord_GetAgent(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self)
        {
            // After the final Release this returns whatever the holder yields once reset with 0.
            return AgentHolder_Get((OGS.Objects.ut*)((nint)self + 4));
        }

        /// <summary>
        /// Runs ubk on self, then frees self only when bit 0 of flags is set, returning self either
        /// way.
        /// </summary>
        internal static unsafe void* nzo(std.tu* self, uint flags)
        {
            ubk((std.uu*)self);
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Destroys the holder regardless of the current count; with bit 0 of flags set, the record
        /// memory is also freed.
        /// </summary>
        internal static unsafe void* ShaderAgentRecord_Destroy(Autodesk.Catalyst.Components.OGSLink.ShaderAgentRecord* self, uint flags)
        {
            AgentHolder_Destruct((OGS.Objects.ut*)((nint)self + 4));
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Runs ubq on self, then frees self only when bit 0 of flags is set.
        /// </summary>
        internal static unsafe void* nzq(std.yd* self, uint flags)
        {
            ubq((std.amt*)self);
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Runs ubw on self, then frees self only when bit 0 of flags is set.
        /// </summary>
        internal static unsafe void* nzr(std.tv* self, uint flags)
        {
            ubw((std.ve*)self);
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Runs uca on self, then frees self only when bit 0 of flags is set.
        /// </summary>
        internal static unsafe void* nzs(std.tw* self, uint flags)
        {
            uca((std.vf*)self);
            if ((uint)(flags & 1) != 0u)
            {
                delete((void*)self);
            }

            return (void*)self;
        }

        /// <summary>
        /// Same cleanup as nzo, without ever freeing self.
        /// </summary>
        internal static unsafe void nzt(std.tu* self)
        {
            ubk((std.uu*)self);
        }

        /// <summary>
        /// Same cleanup as nzq, without freeing self.
        /// </summary>
        internal static unsafe void nzu(std.yd* self)
        {
            ubq((std.amt*)self);
        }

        /// <summary>
        /// Same cleanup as nzr, without freeing self.
        /// </summary>
        internal static unsafe void nzv(std.tv* self)
        {
            ubw((std.ve*)self);
        }

        /// <summary>
        /// Same cleanup as nzs, without freeing self.
        /// </summary>
        internal static unsafe void nzw(std.tw* self)
        {
            uca((std.vf*)self);
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Display.Scene.Scene SceneRoot_Get(msclr.gr* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            // A null target comes back as null; a target of another type would make the cast throw
            // InvalidCastException.
            return (Autodesk.Catalyst.Components.Display.Scene.Scene)handle.Target;
        }

        /// <summary>
        /// Allocates a handle targeting the tree node; Shutdown and GetDepthLayer later reach it
        /// through offset 8 of the owning object.
        /// </summary>
        internal static unsafe msclr.gu* TreeNodeRoot_Construct(msclr.gu* self, Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Allocates a handle targeting the node container and stores it in the first 4 bytes.
        /// </summary>
        internal static unsafe msclr.il* NodeContainerRoot_Construct(msclr.il* self, Autodesk.Catalyst.Components.OGSLink.INodeContainer t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Frees the container handle and zeroes the slot, ending the container's reachability
        /// through this root.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe void NodeContainerRoot_Destroy(msclr.il* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Casts the target back to INodeContainer; a null target returns null.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.OGSLink.INodeContainer NodeContainerRoot_Get(msclr.il* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            return (Autodesk.Catalyst.Components.OGSLink.INodeContainer)handle.Target;
        }

        /// <summary>
        /// Allocates a handle targeting the clipped passes object and stores it in the first 4
        /// bytes.
        /// </summary>
        internal static unsafe msclr.gv* MultiPassesClippedRoot_Construct(msclr.gv* self, Autodesk.Catalyst.Components.OGSLink.MultiPassesClipped t)
        {
            System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(t);

            *(int *)self = (int)intPtr.ToPointer();
            return self;
        }

        /// <summary>
        /// Frees the clipped passes handle and zeroes the slot.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void MultiPassesClippedRoot_Destroy(msclr.gv* self)
        {
            nint cPtr = new System.IntPtr(*(int *)self);
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Free();
            *(int *)self = 0;
        }

        /// <summary>
        /// Writes the byte at offset 26, which IsInWorld and HasPlacement read.
        /// </summary>
        internal static unsafe void SetInWorld(Autodesk.Catalyst.Components.OGSLink.fk* self, [MarshalAs(UnmanagedType.U1)] Boolean bInWorld)
        {
            *(bool *)((nint)self + 26) = bInWorld;
        }

        /// <summary>
        /// Empty body; neither argument is used.
        /// </summary>
        internal static unsafe void ClipPoints(Autodesk.Catalyst.Components.OGSLink.fk* self, msclr.gv* gcMPClipped)
        {
        }

        /// <summary>
        /// Does nothing when the root at offset 8 yields no node. The cache is shut down and
        /// detached before the root is cleared, because clearing first would leave no way to reach
        /// the node. A cache that is not a TreeNodeCache is still detached; only the Shutdown call
        /// is limited to that type.
        /// </summary>
        internal static unsafe void Shutdown(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            Autodesk.Catalyst.Components.OGSLink.fk* treeNodeRef = (Autodesk.Catalyst.Components.OGSLink.fk*)((nint)self + 8);

            if (null != TreeNodeRoot_Value((msclr.gu*)treeNodeRef))
            {
                var treeNodeCache = TreeNodeRoot_Dereference((msclr.gu*)treeNodeRef).RendererCache as Autodesk.Catalyst.Components.OGSLink.TreeNodeCache;

                if (null != treeNodeCache)
                {
                    treeNodeCache.Shutdown();
                }

                TreeNodeRoot_Dereference((msclr.gu*)treeNodeRef).RendererCache = (Autodesk.Catalyst.Components.Display.Scene.Resolve.ITreeNodeCache)null;
                TreeNodeRoot_Assign((msclr.gu*)treeNodeRef, null);
            }
        }

        /// <summary>
        /// True when either the byte at offset 26 (which SetInWorld sets) or the byte at 27 is non-zero.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HasPlacement(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            bool isFlagged;

            if ((uint)*(byte *)((nint)self + 26) == 0u && (uint)*(byte *)((nint)self + 27) == 0u)
            {
                isFlagged = false;
            }
            else
            {
                isFlagged = true;
            }

            return isFlagged;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsInWorld(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            // Any non-zero byte at offset 26 counts as true, not only 1.
            return (uint)*(byte *)((nint)self + 26) != 0u;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IsOnScreen(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            // Reads the byte at offset 27; any non-zero value counts as on screen.
            return (uint)*(byte *)((nint)self + 27) != 0u;
        }

        internal static unsafe byte GetDepthLayer(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            // Requires the root at offset 8 to hold a node, since the node is dereferenced
            // directly.
            return TreeNodeRoot_Dereference((msclr.gu*)((nint)self + 8)).Attributes.DepthLayer;
        }

        internal static unsafe OGS.Graphics.ARenderNode* GetRenderNode(Autodesk.Catalyst.Components.OGSLink.fk* self)
        {
            // Steps back 208 bytes from self, so self must sit 208 bytes into an ARenderNode for
            // the result to be valid.
            return (OGS.Graphics.ARenderNode*)((nint)self - 208);
        }

        internal static unsafe void SetRenderer(Autodesk.Catalyst.Components.OGSLink.fk* self, msclr.gm* pRenderer)
        {
            // The renderer is read out of the other root; the handle at offset 4 of self is then
            // retargeted to it, not reallocated, so it must already exist.
            Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer r = RendererRoot_Value(pRenderer);

            nint cPtr = new System.IntPtr(*(int *)((nint)self + 4));
            System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)cPtr;

            handle.Target = r;
        }

        /// <summary>
        /// Empty body; dirty flags are ignored.
        /// </summary>
        internal static unsafe void OnDirty(Autodesk.Catalyst.Components.OGSLink.fk* self, Autodesk.Catalyst.Components.OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Empty body; the change packet is ignored.
        /// </summary>
        internal static unsafe void ApplyChange(Autodesk.Catalyst.Components.OGSLink.fk* self, Autodesk.Catalyst.Components.OGSLink.IChangePacket* pChange)
        {
        }

        /// <summary>
        /// Empty body; the camera, height and scale are all ignored.
        /// </summary>
        internal static unsafe void UpdateView(Autodesk.Catalyst.Components.OGSLink.fk* self, OGS.Devices.IRenderCamera* pCam, int height, float pixelsPerPoint)
        {
        }
    }
}
