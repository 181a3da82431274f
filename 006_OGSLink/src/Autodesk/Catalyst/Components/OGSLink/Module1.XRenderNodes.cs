/*
 * Static helpers that operate on native render-node objects through raw pointers, reading and
 * writing fields at fixed byte offsets. In-world and on-screen flags sit at 26 and 27, the node
 * type at 28, an update flag at 33 and a compiled flag at 104. A handle to the managed tree node
 * sits at offset 8, and an attribute snapshot at 16. Change packets are allocated raw and freed if
 * their construction throws. Each appearance OnDirty compares current attributes with the
 * snapshot, calls thz when they differ, forwards to its base OnDirty, then may set the byte at
 * 116.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;

using InstanceRoot = msclr.InstanceRoot;
using NodeRoot = msclr.gu;
using RendererRoot = msclr.gm;
using BoundedPoints = msclr.gv;
using AttributesRoot = msclr.fz;
using static global::Module1;

namespace Autodesk.Catalyst.Components.OGSLink
{
    internal partial class Module1
    {
        #region XRenderNode
        /// <summary>
        /// True when either placement byte is nonzero. For example, byte 26 = 0 and byte 27 = 1
        /// gives true; only both zero gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool HasPlacement(XRenderNode* a)
        {
            return *((byte*)a + 26) != 0 || *((byte*)a + 27) != 0;
        }

        /// <summary>
        /// Reads only byte 26, the same byte that SetInWorld writes; any nonzero value counts as
        /// true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsInWorld(XRenderNode* a)
        {
            return *((byte*)a + 26) != 0;
        }

        /// <summary>
        /// Reads only byte 27; HasPlacement combines it with byte 26.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsOnScreen(XRenderNode* a)
        {
            return *((byte*)a + 27) != 0;
        }

        /// <summary>
        /// Resolves the handle at offset 8 to the managed tree node and returns its depth layer.
        /// The node's Attributes must be non-null here, or the property access throws
        /// NullReferenceException.
        /// </summary>
        unsafe internal static byte GetDepthLayer(XRenderNode* a)
        {
            return TreeNodeRoot_Dereference((NodeRoot*)((byte*)a + 8)).Attributes.DepthLayer;
        }

        /// <summary>
        /// Steps back 208 bytes to the enclosing ARenderNode. The appearance OnDirty methods below
        /// use the same 208-byte distance before calling thz.
        /// </summary>
        unsafe internal static OGS.Graphics.ARenderNode* GetRenderNode(XRenderNode* a)
        {
            return (OGS.Graphics.ARenderNode*)((byte*)(a)-208);
        }

        /// <summary>
        /// The int at offset 4 holds a GCHandle value. Rebuilding the handle and setting Target
        /// rebinds that existing handle to the new renderer, so no handle is allocated and the
        /// stored int stays the same.
        /// </summary>
        unsafe internal static void SetRenderer(XRenderNode* a, RendererRoot* pRenderer)
        {
            GCHandle hSthis = (GCHandle)new IntPtr(*(int*)((byte*)a + 4));
            Renderer.Renderer renderer = RendererRoot_Value(pRenderer);
            hSthis.Target = renderer;
        }

        unsafe internal static void OnDirty(XRenderNode* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        unsafe internal static void ApplyChange(XRenderNode* a, IChangePacket* pChange)
        {
        }

        unsafe internal static void UpdateView(XRenderNode* a, OGS.Devices.IRenderCamera* pCam, int height, float pixelsPerPoint)
        {
        }

        /// <summary>
        /// Interface ids are matched by pointer identity against iev and hyt, not by string
        /// content. A different UString object with equal text falls through to the template
        /// lookup.
        /// </summary>
        unsafe internal static void* QueryInterface(XRenderNode* a, OGS.Objects.UString* id)
        {
            if ((nint)id == (nint)iev)
            {
                // For iev the sub-object 208 bytes past the node is returned. A null node yields
                // null instead of the address 208.
                return a != null ? (byte*)a + 208 : null;
            }
            else
            {
                // hyt maps to the address 200 bytes past the node. Any other id goes to
                // RenderNodeTemplate_QueryInterface with the same pointer.
                void* ptr2 = ((nint)id == (nint)hyt) ? a != null ? (byte*)a + 200 : null : RenderNodeTemplate_QueryInterface((OGS.Graphics.RenderNodeTemplate*)a, id);
                return (null != ptr2) ? ptr2 : (nint)id == (nint)hyt ? a != null ? (byte*)a + 200 : null : RenderNodeTemplate_QueryInterface((OGS.Graphics.RenderNodeTemplate*)a, id);
            }
        }

        /// <summary>
        /// Allocates 144 bytes of raw storage and constructs a RenderNodeChangePacket that refers
        /// to this node. On success, the caller owns the returned packet.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XRenderNode* a)
        {
            RenderNodeChangePacket* memory = (RenderNodeChangePacket*)OperatorNew(144u);
            bool constructed = false;
            try
            {
                // If the allocation returned null, no constructor runs and null is returned.
                // constructed is still set, so the finally block frees nothing.
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)RenderNodeChangePacket_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                // Runs only when RenderNodeChangePacket_Construct threw before constructed became
                // true. In that case OperatorDelete gives back the 144 bytes, so a failed
                // construction does not leak storage.
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        /// <summary>
        /// The node type is kept as a signed int at offset 28 and reinterpreted as uint. A stored
        /// -1 reads back as 4294967295.
        /// </summary>
        unsafe internal static uint GetNodeType(XRenderNode* a)
        {
            return (uint)*(int*)((byte*)a + 28);
        }

        /// <summary>
        /// Casts uint to int without checking, and the bits survive the round trip. 4294967295 is
        /// stored as -1 and GetNodeType returns 4294967295 again.
        /// </summary>
        unsafe internal static void SetNodeType(XRenderNode* a, uint type)
        {
            *(int*)((byte*)a + 28) = (int)type;
        }

        /// <summary>
        /// Writes the update flag as one byte at offset 33; no getter in this class reads it.
        /// </summary>
        unsafe internal static void SetUpdate(XRenderNode* a, [MarshalAs(UnmanagedType.U1)] bool bUpdate)
        {
            *(bool*)((byte*)a + 33) = bUpdate;
        }

        /// <summary>
        /// Writes the compiled flag at offset 104, which IsCompiled reads back.
        /// </summary>
        unsafe internal static void SetCompiled(XRenderNode* a, [MarshalAs(UnmanagedType.U1)] bool comp)
        {
            *(bool*)((byte*)a + 104) = comp;
        }

        /// <summary>
        /// Any nonzero byte at offset 104 counts as compiled, not only the value 1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsCompiled(XRenderNode* a)
        {
            return *((byte*)a + 104) != 0;
        }

        /// <summary>
        /// Unlike QueryInterface, this has no iev case. Only hyt maps to the address 200 bytes past
        /// the object; every other id goes to the template lookup.
        /// </summary>
        unsafe internal static void* QueryGraphicsInterface(XRenderNodeGraphics* a, OGS.Objects.UString* id)
        {
            return ((nint)id == (nint)hyt) ? a != null ? (byte*)a + 200 : null : RenderNodeTemplate_QueryInterface((OGS.Graphics.RenderNodeTemplate*)a, id);
        }
        #endregion // XRenderNode

        #region XRenderNode3d
        /// <summary>
        /// Writes byte 26, which IsInWorld and HasPlacement read. Byte 27, the on-screen flag, has
        /// no setter in this class.
        /// </summary>
        unsafe internal static void SetInWorld(XRenderNode3d* a, [MarshalAs(UnmanagedType.U1)] bool bInWorld)
        {
            *(bool*)((byte*)a + 26) = bInWorld;
        }

        unsafe internal static void ClipPoints(XRenderNode3d* a, BoundedPoints* gcMPClipped)
        {
        }

        /// <summary>
        /// Acts only when the handle at offset 8 still resolves to a tree node. Once it has run,
        /// the handle is empty, so a second call does nothing.
        /// </summary>
        unsafe internal static void Shutdown(XRenderNode3d* a)
        {
            NodeRoot* ptr2 = (NodeRoot*)((byte*)a + 8);
            if (null != (object)TreeNodeRoot_Value(ptr2))
            {
                // The as cast yields null for any other cache type. Such a cache is detached but
                // not shut down.
                TreeNodeCache pCache = TreeNodeRoot_Dereference(ptr2).RendererCache as TreeNodeCache;
                if (null != pCache)
                {
                    pCache.Shutdown();
                }

                // The cache is detached while the node is still reachable through ptr2. After the
                // assignment to null on the next line, the node can no longer be reached from
                // here.
                TreeNodeRoot_Dereference(ptr2).RendererCache = null;
                TreeNodeRoot_Assign(ptr2, null);
            }
        }

        /// <summary>
        /// Same offsets as the 2D variant: true when byte 26 or byte 27 is nonzero.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool HasPlacement(XRenderNode3d* a)
        {
            return *((byte*)a + 26) != 0 || *((byte*)a + 27) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsInWorld(XRenderNode3d* a)
        {
            return *((byte*)a + 26) != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsOnScreen(XRenderNode3d* a)
        {
            return *((byte*)a + 27) != 0;
        }

        /// <summary>
        /// Reads the depth layer through the tree node at offset 8; as in the 2D variant, its
        /// Attributes must be non-null.
        /// </summary>
        unsafe internal static byte GetDepthLayer(XRenderNode3d* a)
        {
            return TreeNodeRoot_Dereference((NodeRoot*)((byte*)a + 8)).Attributes.DepthLayer;
        }

        unsafe internal static OGS.Graphics.ARenderNode* GetRenderNode(XRenderNode3d* a)
        {
            return (OGS.Graphics.ARenderNode*)((byte*)(a)-208);
        }

        /// <summary>
        /// Retargets the existing GCHandle stored at offset 4 to the given renderer without
        /// allocating a new handle.
        /// </summary>
        unsafe internal static void SetRenderer(XRenderNode3d* a, RendererRoot* pRenderer)
        {
            GCHandle hSthis = (GCHandle)new IntPtr(*(int*)((byte*)a + 4));
            Renderer.Renderer renderer = RendererRoot_Value(pRenderer);
            hSthis.Target = renderer;
        }

        unsafe internal static void OnDirty(XRenderNode3d* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        unsafe internal static void ApplyChange(XRenderNode3d* a, IChangePacket* pChange)
        {
        }

        unsafe internal static void UpdateView(XRenderNode3d* a, OGS.Devices.IRenderCamera* pCam, int height, float pixelsPerPoint)
        {
        }

        /// <summary>
        /// Same id dispatch as the 2D QueryInterface: iev gives the address 208 past the node and
        /// hyt gives 200 past it. Other ids go to RenderNode3dTemplate_QueryInterface instead of
        /// the 2D template.
        /// </summary>
        unsafe internal static void* QueryInterface(XRenderNode3d* a, OGS.Objects.UString* id)
        {
            if ((nint)id == (nint)iev)
            {
                return a != null ? (byte*)a + 208 : null;
            }
            else
            {
                void* ptr2 = ((nint)id == (nint)hyt) ? a != null ? (byte*)a + 200 : null : RenderNode3dTemplate_QueryInterface((OGS.Graphics.RenderNode3dTemplate*)a, id);
                return (null != ptr2) ? ptr2 : (nint)id == (nint)hyt ? a != null ? (byte*)a + 200 : null : RenderNode3dTemplate_QueryInterface((OGS.Graphics.RenderNode3dTemplate*)a, id);
            }
        }

        /// <summary>
        /// Same allocate-then-construct pattern as the 2D version: 144 bytes, freed by the finally
        /// block only if construction throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XRenderNode3d* a)
        {
            RenderNodeChangePacket* memory = (RenderNodeChangePacket*)OperatorNew(144u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)RenderNodeChangePacket_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        /// <summary>
        /// Same int field at offset 28, reinterpreted as uint.
        /// </summary>
        unsafe internal static uint GetNodeType(XRenderNode3d* a)
        {
            return (uint)*(int*)((byte*)a + 28);
        }

        unsafe internal static void SetNodeType(XRenderNode3d* a, uint type)
        {
            *(int*)((byte*)a + 28) = (int)type;
        }

        unsafe internal static void SetUpdate(XRenderNode3d* a, [MarshalAs(UnmanagedType.U1)] bool bUpdate)
        {
            *(bool*)((byte*)a + 33) = bUpdate;
        }

        unsafe internal static void SetCompiled(XRenderNode3d* a, [MarshalAs(UnmanagedType.U1)] bool comp)
        {
            *(bool*)((byte*)a + 104) = comp;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe internal static bool IsCompiled(XRenderNode3d* a)
        {
            return *((byte*)a + 104) != 0;
        }

        /// <summary>
        /// The 3D counterpart of QueryGraphicsInterface. It maps only hyt to the address 200 past
        /// the object and sends every other id to the 3D template.
        /// </summary>
        unsafe internal static void* QueryGraphicsInterface(XRenderNode3dGraphics* a, OGS.Objects.UString* id)
        {
            return ((nint)id == (nint)hyt) ? a != null ? (byte*)a + 200 : null : RenderNode3dTemplate_QueryInterface((OGS.Graphics.RenderNode3dTemplate*)a, id);
        }
        #endregion //XRenderNode3d

        #region InstanceRoot
        /// <summary>
        /// Allocates a normal GCHandle, which keeps t alive until the handle is freed, and stores
        /// its value in the first four bytes of the slot. Each call must be matched by
        /// ReleaseInstance. Assigning over a live slot drops the old handle value, and the old
        /// instance stays pinned alive.
        /// </summary>
        unsafe internal static InstanceRoot* AssignInstance(InstanceRoot* a, Instance t)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(t);
            *(int*)a = (int)handle.ToPointer();
            return a;
        }

        /// <summary>
        /// Frees the handle stored in the slot and zeroes the slot, so after release the slot holds
        /// 0.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        unsafe internal static void ReleaseInstance(InstanceRoot* a)
        {
            IntPtr handle = new IntPtr(*(int*)a);
            GCHandle instanceHandle = (GCHandle)handle;
            instanceHandle.Free();
            *(int*)a = 0;
        }
        #endregion // InstanceRoot

        #region XPoints
        /// <summary>
        /// For xPointsNodeInterfaceId the node itself is returned unchanged. Every other id goes to
        /// XRenderNodeBase_QueryInterface.
        /// </summary>
        unsafe internal static void* QueryInterface(XPointsNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xPointsNodeInterfaceId ? a : XRenderNodeBase_QueryInterface((XRenderNodeBase*)a, interfaceID);
        }

        unsafe internal static void Draw(XPointsDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// Drawables use a 160-byte DrawableChangePacket rather than the 144-byte render-node
        /// packet. The storage is freed only if construction throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XPointsDrawable* a)
        {
            DrawableChangePacket* memory = (DrawableChangePacket*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XPointsDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Detects changes in three attributes by comparing the tree node's current Attributes with
        /// the snapshot at offset 16. On a change it calls thz before the base OnDirty runs. This
        /// method only reads the snapshot.
        /// </summary>
        unsafe internal static void OnDirty(XPointsAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            // Without Attributes the comparison is skipped and lineAppearanceAttribute stays null.
            // The block after the base call is then skipped as well.
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                // Line appearance and color blend are compared by reference, opacity by value. A
                // new LineAppearanceAttribute object with identical settings still counts as
                // changed.
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    // Called with the ARenderNode 208 bytes back and 0, only when at least one of
                    // the three values differs.
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            // Runs on every call, whether or not anything changed or Attributes was present.
            XRenderNodeBase_OnDirty((XRenderNodeBase*)a, dirtyFlags);
            // Entered only when the current Attributes carried a line appearance attribute.
            if (null != (object)lineAppearanceAttribute)
            {
                XPointsAppearance* ptr3 = (XPointsAppearance*)((byte*)(a)-208);
                // Byte 116 is set to 1 only when the one-argument thz returns nonzero and flag 256
                // (0x100) is clear. For example, a nonzero result with flag 256 set leaves byte
                // 116 untouched.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion // XPoints

        #region XPoints3d
        /// <summary>
        /// Its own id returns the node itself. Any other id goes to the 3D QueryInterface above, so
        /// iev and hyt resolve to the addresses 208 and 200 past the node.
        /// </summary>
        unsafe internal static void* QueryInterface(XPoints3dNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xPoints3dNodeInterfaceId ? a : QueryInterface((XRenderNode3d*)a, interfaceID);
        }

        unsafe internal static void Draw(XPoints3dDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// Allocates 160 bytes for a DrawableChangePacket3d and frees them only if its constructor
        /// throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XPoints3dDrawable* a)
        {
            DrawableChangePacket3d* memory = (DrawableChangePacket3d*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket3d_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XPoints3dDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Same detection as the 2D points appearance: reference checks on line appearance and
        /// color blend, a value check on opacity, and thz with 0 on any difference. The base step
        /// is XRenderNode3d_OnDirty.
        /// </summary>
        unsafe internal static void OnDirty(XPoints3dAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            // The base dirty handling runs after the thz call and on every call.
            XRenderNode3d_OnDirty((XRenderNode3d*)a, dirtyFlags);
            if (null != (object)lineAppearanceAttribute)
            {
                XPoints3dAppearance* ptr3 = (XPoints3dAppearance*)((byte*)(a)-208);
                // Sets byte 116 to 1 only when thz returns nonzero and ARenderNode flag 256 is
                // clear.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion //XPoints3d

        #region XPolyLine
        /// <summary>
        /// Its own id returns the node itself. Other ids go to the 2D QueryInterface above, which
        /// checks iev and hyt before the render-node template.
        /// </summary>
        unsafe internal static void* QueryInterface(XPolyLineNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xPolyLineNodeInterfaceId ? a : QueryInterface((XRenderNode*)a, interfaceID);
        }

        unsafe internal static void Draw(XPolyLineDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// Same 160-byte DrawableChangePacket allocation as the points drawable, with storage freed
        /// only when construction throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XPolyLineDrawable* a)
        {
            DrawableChangePacket* memory = (DrawableChangePacket*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XPolyLineDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Compares current line appearance, opacity and color blend with the snapshot at offset
        /// 16, and calls thz with 0 on any difference. The base step is XRenderNode_OnDirty.
        /// </summary>
        unsafe internal static void OnDirty(XPolyLineAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                // Because line appearance and color blend are compared by reference, replacing
                // either object counts as a change even when its contents match.
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            XRenderNode_OnDirty((XRenderNode*)a, dirtyFlags);
            if (null != (object)lineAppearanceAttribute)
            {
                XPolyLineAppearance* ptr3 = (XPolyLineAppearance*)((byte*)(a)-208);
                // Sets byte 116 to 1 only when thz returns nonzero and flag 256 is clear;
                // otherwise byte 116 keeps its value.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion //XPolyLine

        #region XPolyLine3d
        /// <summary>
        /// Its own id returns the node itself; other ids go to XRenderNode3dBase_QueryInterface.
        /// </summary>
        unsafe internal static void* QueryInterface(XPolyLine3dNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xPolyLine3dNodeInterfaceId ? a : XRenderNode3dBase_QueryInterface((XRenderNode3dBase*)a, interfaceID);
        }

        unsafe internal static void Draw(XPolyLine3dDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// Uses the 160-byte DrawableChangePacket3d, released only if its constructor throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XPolyLine3dDrawable* a)
        {
            DrawableChangePacket3d* memory = (DrawableChangePacket3d*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket3d_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XPolyLine3dDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Same three-attribute comparison and thz call as the other appearance handlers. The base
        /// step is XRenderNode3dBase_OnDirty.
        /// </summary>
        unsafe internal static void OnDirty(XPolyLine3dAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            // Base dirty handling runs on every call, after any thz call triggered by a change.
            XRenderNode3dBase_OnDirty((XRenderNode3dBase*)a, dirtyFlags);
            if (null != (object)lineAppearanceAttribute)
            {
                XPolyLine3dAppearance* ptr3 = (XPolyLine3dAppearance*)((byte*)(a)-208);
                // Byte 116 becomes 1 only when thz returns nonzero and flag 256 is not set.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion //XPolyLine3d

        #region XShape
        /// <summary>
        /// Its own id returns the node itself; other ids go to XRenderNodeExtended_QueryInterface.
        /// </summary>
        unsafe internal static void* QueryInterface(XShapeNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xShapeNodeInterfaceId ? a : XRenderNodeExtended_QueryInterface((XRenderNodeExtended*)a, interfaceID);
        }

        unsafe internal static void Draw(XShapeDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// 2D shapes reuse the 160-byte DrawableChangePacket, freed only on a constructor
        /// exception.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XShapeDrawable* a)
        {
            DrawableChangePacket* memory = (DrawableChangePacket*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XShapeDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Same change detection as the other appearance handlers. The base step is
        /// XRenderNodeExtended_OnDirty, and byte 116 may be set afterwards.
        /// </summary>
        unsafe internal static void OnDirty(XShapeAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                // A change in any one of the three values is enough. Equal opacity with a replaced
                // color blend object still counts as changed.
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            XRenderNodeExtended_OnDirty((XRenderNodeExtended*)a, dirtyFlags);
            if (null != (object)lineAppearanceAttribute)
            {
                XShapeAppearance* ptr3 = (XShapeAppearance*)((byte*)(a)-208);
                // Sets byte 116 to 1 only when thz returns nonzero and flag 256 is clear.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion //XShape

        #region XShape3d
        /// <summary>
        /// Its own id returns the node itself; other ids go to
        /// XRenderNode3dExtended_QueryInterface.
        /// </summary>
        unsafe internal static void* QueryInterface(XShape3dNode* a, OGS.Objects.UString* interfaceID)
        {
            return (nint)interfaceID == (nint)xShape3dNodeInterfaceId ? a : XRenderNode3dExtended_QueryInterface((XRenderNode3dExtended*)a, interfaceID);
        }

        unsafe internal static void Draw(XShape3dDrawable* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator)
        {
        }

        /// <summary>
        /// 3D shapes reuse the 160-byte DrawableChangePacket3d, freed only if construction throws.
        /// </summary>
        unsafe internal static OGS.Graphics.IChangePacket* CreateChangePacket(XShape3dDrawable* a)
        {
            DrawableChangePacket3d* memory = (DrawableChangePacket3d*)OperatorNew(160u);
            bool constructed = false;
            try
            {
                OGS.Graphics.IChangePacket* packet = null != memory ? (OGS.Graphics.IChangePacket*)DrawableChangePacket3d_Construct(memory, a) : null;
                constructed = true;
                return packet;
            }
            finally
            {
                if (!constructed) ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), memory);
            }
        }

        unsafe internal static void OnDirty(XShape3dDrawable* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
        }

        /// <summary>
        /// Same change detection as the other appearance handlers, with
        /// XRenderNode3dExtended_OnDirty as the base step.
        /// </summary>
        unsafe internal static void OnDirty(XShape3dAppearance* a, OGSLink.IRenderNode.DirtyFlags dirtyFlags)
        {
            Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = null;
            NodeRoot* node = (NodeRoot*)((byte*)a + 8);
            AttributesRoot* previous = (AttributesRoot*)((byte*)a + 16);
            if (null != (object)TreeNodeRoot_Dereference(node).Attributes)
            {
                lineAppearanceAttribute = TreeNodeRoot_Dereference(node).Attributes.LineAppearanceAttribute;
                // Unchanged only when line appearance and color blend are the same objects as in
                // the snapshot and opacity is equal.
                bool unchanged =
                    ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(previous).LineAppearanceAttribute) &&
                    (TreeNodeRoot_Dereference(node).Attributes.Opacity == AttributesRoot_Dereference(previous).Opacity) &&
                    ((object)TreeNodeRoot_Dereference(node).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(previous).ColorBlendAttribute);
                if (!unchanged)
                {
                    thz((OGS.Graphics.ARenderNode*)((byte*)(a)-208), 0);
                }
            }

            XRenderNode3dExtended_OnDirty((XRenderNode3dExtended*)a, dirtyFlags);
            if (null != (object)lineAppearanceAttribute)
            {
                XShape3dAppearance* ptr3 = (XShape3dAppearance*)((byte*)(a)-208);
                // Byte 116 becomes 1 only when thz returns nonzero and flag 256 is clear.
                if ((0 != (nint)thz((OGS.Graphics.ARenderNode*)ptr3)) &&
                    !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)ptr3, 256u))
                {
                    *(sbyte*)((byte*)a + 116) = 1;
                }
            }
        }
        #endregion //XShape3d
    }
}
