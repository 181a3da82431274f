/*
 * Connects native rendering objects to managed objects. Fixed byte offsets into agents, stages,
 * render items and render contexts are read and written through pointers. Managed objects such as
 * viewports, scene worlds, visitor and sort lists, and analyses stay alive through GCHandle values
 * stored as 32-bit integers in small root structs: Construct allocates a handle, Assign retargets
 * it, Get reads its target and Destroy frees it and zeroes the slot. Agents share a static count
 * of prepared agents and a render context attached to the draw context, and their finalizers do
 * their own cleanup before ending in Agent_Finalize. The remaining helpers walk a linked list of
 * analysis stages, clone objects into fixed-size blocks and fill module identifier and registry
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using Link = Autodesk.Catalyst.Components.OGSLink;
using Viewport = Autodesk.Catalyst.Components.Display.Scene.Viewport;
using Analyses = Autodesk.Catalyst.Components.Display.Analyses.Analyses;
using AnalysisRequests = Autodesk.Catalyst.Components.Display.Analyses.AnalysisRequests;
using AmbientOcclusionFactory = Autodesk.Catalyst.Components.Display.Shaders.AmbientOcclusion.ShaderFactory;
using Point3d = Autodesk.Catalyst.Components.Core.Math.Point3d;
using Vector3d = Autodesk.Catalyst.Components.Core.Math.Vector3d;
using Tol = Autodesk.Catalyst.Components.Core.Math.Tol;

internal unsafe partial class Module1
{
    /// <summary>
    /// Runs the agent's own Finish, drops the stage handle at offset 32, and only then calls
    /// Agent_Finalize, which detaches the render context once the prepared count reaches zero;
    /// Finish therefore still runs while that context is attached.
    /// </summary>
    internal static void TwoSidedFaceShaderAgent_Finalize(Link.TwoSidedFaceShaderAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        TwoSidedFaceShaderAgent_Finish(agent, dc);
        ResetTwoSidedFaceStageHandle((OGS.Objects.TwoSidedFaceStageHandle*)((byte*)agent + 32), null);
        Agent_Finalize((Link.Agent*)agent, dc, world);
    }

    /// <summary>
    /// Returns the same slot it was given, not a copy of the node pointer, so the caller keeps
    /// working on the original storage.
    /// </summary>
    internal static OGS.Objects.ISpatialNode** ForwardSpatialNode(OGS.Objects.ISpatialNode** argument)
    {
        return argument;
    }

    /// <summary>
    /// Offset 60 is the flag byte that TwoSidedFaceStage_Activate sets and
    /// TwoSidedFaceStage_Deactivate clears.
    /// </summary>
    internal static void RenderContext_SetForce(Link.RenderContext* context, bool force)
    {
        *(bool*)((byte*)context + 60) = force;
    }

    /// <summary>
    /// The Initialize methods named Identifier or Registry each store GetModuleIdentifier or
    /// GetModuleRegistry into one static field, and the pairs differ only in which field they fill.
    /// </summary>
    internal static void InitializeTwoSidedFaceShaderAgentIdentifier()
    {
        twoSidedFaceShaderAgentIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeTwoSidedFaceShaderAgentRegistry()
    {
        twoSidedFaceShaderAgentRegistry = GetModuleRegistry();
    }

    internal static void TwoSidedFaceStage_Activate(Link.TwoSidedFaceStage* stage)
    {
        // Looks up the render context attached to the draw context held at offset 132 of the
        // stage, using the same type id as Agent_GetRenderContext; if no context is attached,
        // activation does nothing.
        Link.RenderContext* context = (Link.RenderContext*)FindAttachable((OGS.Objects.AAttachable*)((byte*)GetDrawContext((OGS.Objects.DrawContextHandle*)((byte*)stage + 132)) + 8), renderContextTypeId);
        // The flag is written only while it is clear, so a second activation leaves it as it is.
        if (context != null && *((byte*)context + 60) == 0)
        {
            *((byte*)context + 60) = 1;
        }
    }

    internal static void TwoSidedFaceStage_Deactivate(Link.TwoSidedFaceStage* stage)
    {
        // Uses the same lookup as Activate, then clears the flag; there is no count, so one
        // deactivation turns it off even if several stages activated it.
        Link.RenderContext* context = (Link.RenderContext*)FindAttachable((OGS.Objects.AAttachable*)((byte*)GetDrawContext((OGS.Objects.DrawContextHandle*)((byte*)stage + 132)) + 8), renderContextTypeId);
        if (context != null && *((byte*)context + 60) != 0)
        {
            *((byte*)context + 60) = 0;
        }
    }

    internal static void InitializeTwoSidedFaceStageIdentifier()
    {
        twoSidedFaceStageIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeTwoSidedFaceStageRegistry()
    {
        twoSidedFaceStageRegistry = GetModuleRegistry();
    }

    internal static void ViewportNode_SetBackgroundVisitor(Link.ViewportNode* node, msclr.BackgroundVisitorRoot* visitor)
    {
        // The visitor is read from the source root first, and then the node's existing handle at
        // offset 244 is retargeted rather than replaced, so the node keeps exactly one handle.
        Link.BackgroundVisitor value = BackgroundVisitorRoot_Get(visitor);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)node + 244)));
        handle.Target = value;
    }

    internal static void* ViewportNode_GetInterface(Link.ViewportNode* node, OGS.Objects.UString* interfaceID)
    {
        // Interface ids are compared by pointer, not by text, so only the viewportNodeInterfaceId
        // instance itself matches; any other id goes to the base scene node lookup.
        if (viewportNodeInterfaceId == interfaceID)
        {
            return node;
        }
        return SceneNodeBase_GetInterface((Link.SceneNodeBase*)node, interfaceID);
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static msclr.BackgroundVisitorRoot* BackgroundVisitorRoot_Construct(msclr.BackgroundVisitorRoot* root)
    {
        // Allocates a handle with no target; the slot holds its 32-bit value until an assignment
        // gives it a visitor.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    internal static msclr.BackgroundVisitorRoot* BackgroundVisitorRoot_Construct(msclr.BackgroundVisitorRoot* root, msclr.BackgroundVisitorRoot* other)
    {
        // Copy construction allocates a second handle to the same target instead of sharing the
        // source's handle, so each root frees its own handle independently.
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(int*)other));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(int*)root = handle.ToInt32();
        return root;
    }

    internal static msclr.BackgroundVisitorRoot* BackgroundVisitorRoot_Assign(msclr.BackgroundVisitorRoot* root, msclr.BackgroundVisitorRoot* other)
    {
        // Assignment retargets the handle this root already owns; nothing is allocated or freed,
        // and the other root keeps its own handle.
        Link.BackgroundVisitor value = BackgroundVisitorRoot_Get(other);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = value;
        return root;
    }

    internal static msclr.ViewportRoot* ViewportRoot_Construct(msclr.ViewportRoot* root, Viewport viewport)
    {
        // The viewport stays reachable by the garbage collector for as long as this handle exists;
        // only ViewportRoot_Destroy releases it.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(viewport));
        *(int*)root = handle.ToInt32();
        return root;
    }

    internal static msclr.ViewportRoot* ViewportRoot_Construct(msclr.ViewportRoot* root, msclr.ViewportRoot* other)
    {
        GCHandle source = GCHandle.FromIntPtr(new IntPtr(*(int*)other));
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(source.Target));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ViewportRoot_Destroy(msclr.ViewportRoot* root)
    {
        // Freeing the handle and zeroing the slot means a later Get or Destroy on this root makes
        // GCHandle.FromIntPtr throw on the zero value instead of reaching a freed handle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecuritySafeCritical]
    internal static Viewport ViewportRoot_Get(msclr.ViewportRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        // A null target comes back as null; a target that is not a Viewport makes the cast throw
        // InvalidCastException.
        return (Viewport)handle.Target;
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static msclr.SceneWorldsRoot* SceneWorldsRoot_Construct(msclr.SceneWorldsRoot* root)
    {
        // Follows the same empty-handle pattern as the visitor root: the handle exists at once and
        // an assignment gives it a target later.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    internal static msclr.SceneWorldsRoot* SceneWorldsRoot_Construct(msclr.SceneWorldsRoot* root, Link.SceneWorlds worlds)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(worlds));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void SceneWorldsRoot_Destroy(msclr.SceneWorldsRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static msclr.SceneWorldsRoot* SceneWorldsRoot_Assign(msclr.SceneWorldsRoot* root, Link.SceneWorlds worlds)
    {
        // Retargets in place; assigning null leaves the handle allocated but empty, and
        // SceneWorldsRoot_Get then returns null.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = worlds;
        return root;
    }

    internal static msclr.SceneWorldsRoot* SceneWorldsRoot_Assign(msclr.SceneWorldsRoot* root, msclr.SceneWorldsRoot* other)
    {
        // Reading from other before touching this root means that assigning a root to itself only
        // sets the target it already has.
        Link.SceneWorlds value = SceneWorldsRoot_Get(other);
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = value;
        return root;
    }

    [SecuritySafeCritical]
    internal static Link.SceneWorlds SceneWorldsRoot_Get(msclr.SceneWorldsRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (Link.SceneWorlds)handle.Target;
    }

    internal static msclr.EnvironmentInfoRoot* EnvironmentInfoRoot_Construct(msclr.EnvironmentInfoRoot* root, Link.IEnvironmentInfo info)
    {
        // The environment info is pinned against collection, not moved, until
        // EnvironmentInfoRoot_Destroy frees the handle.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(info));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EnvironmentInfoRoot_Destroy(msclr.EnvironmentInfoRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static void InitializeViewportNodeIdentifier()
    {
        viewportNodeIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeViewportNodeRegistry()
    {
        viewportNodeRegistry = GetModuleRegistry();
    }

    internal static void InitializeRenderSupportIdentifier()
    {
        renderSupportIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeRenderSupportRegistry()
    {
        renderSupportRegistry = GetModuleRegistry();
    }

    internal static void CopyColor(Color[] dst, int offset, float* color)
    {
        // Float channels in RGBA order are scaled by 255, truncated toward zero, and passed in
        // FromArgb's alpha-first order, so {1, 0.5, 0, 1} gives A=255, R=255, G=127, B=0. A
        // channel whose scaled value truncates outside 0..255 makes FromArgb throw
        // ArgumentException.
        Color value = Color.FromArgb((int)(color[3] * 255d), (int)(color[0] * 255d), (int)(color[1] * 255d), (int)(color[2] * 255d));
        dst[offset] = value;
    }

    internal static void InitializeColorConversionIdentifier()
    {
        colorConversionIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeColorConversionRegistry()
    {
        colorConversionRegistry = GetModuleRegistry();
    }

    internal static void CopyVector3(float[] dst, int offset, float* src)
    {
        // Writes dst[offset] through dst[offset+2], so offset 6 fills indices 6, 7 and 8. If dst
        // is shorter than offset+3, the components that fit are written and then
        // IndexOutOfRangeException is thrown.
        for (int i = 0; i < 3; i++)
        {
            dst[i + offset] = src[i];
        }
    }

    internal static void CopyVector2(float[] dst, int offset, float* src)
    {
        // Does the same as CopyVector3 with two components, so offset 4 fills indices 4 and 5.
        for (int i = 0; i < 2; i++)
        {
            dst[i + offset] = src[i];
        }
    }

    internal static void InitializeVectorConversionIdentifier()
    {
        vectorConversionIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeVectorConversionRegistry()
    {
        vectorConversionRegistry = GetModuleRegistry();
    }

    internal static void InitializeStageSupportIdentifier()
    {
        stageSupportIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeStageSupportRegistry()
    {
        stageSupportRegistry = GetModuleRegistry();
    }

    internal static Link.RenderContext* Agent_GetRenderContext(Link.Agent* agent, OGS.Devices.ADrawContext* dc)
    {
        // The agent is not consulted: the result depends only on the attachable at offset 8 of the
        // draw context, and is null when no render context is attached there.
        return (Link.RenderContext*)FindAttachable((OGS.Objects.AAttachable*)((byte*)dc + 8), renderContextTypeId);
    }

    internal static void Agent_Finalize(Link.Agent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        // Each finalize decrements the shared preparedAgentCount. With the count at 2, the first
        // finalize brings it to 1 without detaching, and the second reaches 0 and detaches the
        // render context. Afterwards byte 28 and the stage pointer at offset 20 are cleared, so
        // Agent_GetStage returns null.
        preparedAgentCount--;
        if (preparedAgentCount == 0)
        {
            DetachRenderContext((OGS.Objects.AAttachable*)((byte*)dc + 8));
        }
        *((byte*)agent + 28) = 0;
        *(int*)((byte*)agent + 20) = 0;
    }

    internal static Link.MutableSeriesStage* Agent_GetStage(Link.Agent* agent)
    {
        // The stage pointer is stored as a 32-bit integer at offset 20 and reads back as null
        // after Agent_Finalize.
        return (Link.MutableSeriesStage*)(*(int*)((byte*)agent + 20));
    }

    internal static Link.MutableSeriesStage* Agent_GetSecondaryStage(Link.Agent* agent)
    {
        // The secondary stage at offset 24 is not cleared by Agent_Finalize, unlike the primary
        // one at offset 20.
        return (Link.MutableSeriesStage*)(*(int*)((byte*)agent + 24));
    }

    internal static Link.CatalystBucketKey* Agent_GetBucketKey(Link.Agent* agent, OGS.Objects.ISpatialNode* spatialNode)
    {
        // The agent is unused; the key is whatever attachable of the bucket key type sits on the
        // spatial node, or null if there is none.
        return (Link.CatalystBucketKey*)FindAttachable((OGS.Objects.AAttachable*)spatialNode, GetBucketKeyTypeId());
    }

    internal static bool RenderContext_IsActive(Link.RenderContext* context)
    {
        // Byte 41 is a separate flag from the force byte at offset 60 that the two-sided face
        // stage toggles.
        return *((byte*)context + 41) != 0;
    }

    internal static void InitializeAgentIdentifier()
    {
        agentIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeAgentRegistry()
    {
        agentRegistry = GetModuleRegistry();
    }

    internal static msclr.AnalysesRoot* AnalysesRoot_Construct(msclr.AnalysesRoot* root, Analyses analyses)
    {
        // The handle keeps the analyses object alive until AnalysesRoot_Destroy frees it and
        // zeroes the slot.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(analyses));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AnalysesRoot_Destroy(msclr.AnalysesRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static msclr.AnalysisRequestsRoot* AnalysisRequestsRoot_Construct(msclr.AnalysisRequestsRoot* root, AnalysisRequests requests)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(requests));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AnalysisRequestsRoot_Destroy(msclr.AnalysisRequestsRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    internal static std.AnalysisStageListIterator* AnalysisStageList_End(std.AnalysisStageList* list, std.AnalysisStageListIterator* result)
    {
        *(int*)result = *(int*)list;
        // The end iterator takes the node pointer stored first in the list object and is
        // registered with that list through AdoptIterator, like every iterator built here.
        AdoptIterator((std._Iterator_base0*)result, list);
        return result;
    }

    internal static Link.AnalysisStage** AnalysisStageListIterator_Value(std.AnalysisStageListIterator* iterator)
    {
        // A node holds next at offset 0, previous at 4 and the stage pointer at 8, so the value
        // slot is the node address plus 8.
        return (Link.AnalysisStage**)(*(int*)iterator + 8);
    }

    internal static bool AnalysisStageListConstIterator_NotEqual(std.AnalysisStageListConstIterator* iterator, std.AnalysisStageListConstIterator* right)
    {
        // Iterators compare by node pointer only; which list adopted them is not checked.
        return *(int*)iterator != *(int*)right;
    }

    internal static void AnalysisStageList_Destroy(std.AnalysisStageList* list)
    {
        // Destroying the list consists only of tidying it; AnalysisStageList_Tidy does all the
        // release work.
        AnalysisStageList_Tidy(list);
    }

    internal static void AnalysisStageList_FreeHead(std.AnalysisStageListValue* value)
    {
        // Frees exactly one node, the one whose address is the first word of the value, through
        // the node allocator at offset 8.
        AnalysisStageNodeAllocator_Deallocate((std.AnalysisStageNodeAllocator*)((byte*)value + 8), (std.AnalysisStageListNodes._Node*)(*(int*)value), 1u);
    }

    internal static std.AnalysisStageListNodes._Node** AnalysisStageNode_Next(std.AnalysisStageListNodes._Node* node)
    {
        return (std.AnalysisStageListNodes._Node**)node;
    }

    internal static std.AnalysisStageListNodes._Node** AnalysisStageNode_Previous(std.AnalysisStageListNodes._Node* node)
    {
        return (std.AnalysisStageListNodes._Node**)((byte*)node + 4);
    }

    internal static std.AnalysisStageListIterator* AnalysisStageListIterator_Construct(std.AnalysisStageListIterator* iterator, std.AnalysisStageListNodes._Node* node, std.AnalysisStageListValue* list)
    {
        *(int*)iterator = (int)node;
        // Stores the node address and registers the iterator with the list, in that order, so the
        // iterator is complete before it is adopted.
        AdoptIterator((std._Iterator_base0*)iterator, list);
        return iterator;
    }

    internal static Link.AnalysisStage** AnalysisStageListConstIterator_Value(std.AnalysisStageListConstIterator* iterator)
    {
        return (Link.AnalysisStage**)(*(int*)iterator + 8);
    }

    internal static bool AnalysisStageListConstIterator_Equal(std.AnalysisStageListConstIterator* iterator, std.AnalysisStageListConstIterator* right)
    {
        return *(int*)iterator == *(int*)right;
    }

    internal static Link.AnalysisStage** AnalysisStageNode_Value(std.AnalysisStageListNodes._Node* node)
    {
        return (Link.AnalysisStage**)((byte*)node + 8);
    }

    internal static std.AnalysisStageListNodes* AnalysisStageListNodes_Construct(std.AnalysisStageListNodes* nodes, std.AnalysisStageAllocator* allocator)
    {
        // Both the node allocator at offset 8 and the allocator at offset 9 are built from the one
        // allocator passed in; AnalysisStageList_MaxSize later reads the one at offset 9.
        ConstructNodeAllocator((std.AnalysisStageNodeAllocator*)((byte*)nodes + 8), allocator);
        ConstructAllocator((std.AnalysisStageAllocator*)((byte*)nodes + 9), allocator);
        return nodes;
    }

    internal static std.AnalysisStageListConstIterator* AnalysisStageListConstIterator_Construct(std.AnalysisStageListConstIterator* iterator, std.AnalysisStageListNodes._Node* node, std.AnalysisStageListValue* list)
    {
        *(int*)iterator = (int)node;
        AdoptIterator((std._Iterator_base0*)iterator, list);
        return iterator;
    }

    internal static std.AnalysisStageListNodes._Node* AnalysisStageListUncheckedIterator_Node(std.AnalysisStageListUncheckedIterator* iterator)
    {
        // Gives back the raw node address with no check against the list.
        return (std.AnalysisStageListNodes._Node*)(*(int*)iterator);
    }

    internal static uint AnalysisStageList_MaxSize(std.AnalysisStageList* list)
    {
        // The size limit comes from the allocator at offset 9, not from any count kept in the
        // list.
        return AnalysisStageAllocator_MaxSize((std.AnalysisStageAllocator*)((byte*)list + 9));
    }

    internal static std.AnalysisStageListUncheckedIterator* AnalysisStageListUncheckedIterator_Construct(std.AnalysisStageListUncheckedIterator* iterator, std.AnalysisStageListNodes._Node* node, std.AnalysisStageListValue* list)
    {
        *(int*)iterator = (int)node;
        AdoptIterator((std._Iterator_base0*)iterator, list);
        return iterator;
    }

    internal static Link.AnalysisStage** ForwardAnalysisStage(Link.AnalysisStage** argument)
    {
        return argument;
    }

    internal static void InitializeAnalysisIdentifier()
    {
        analysisIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeAnalysisRegistry()
    {
        analysisRegistry = GetModuleRegistry();
    }

    internal static OGS.Objects.IClone* AmbientOcclusionShaderAgent_Clone(Link.AmbientOcclusionShaderAgent* agent)
    {
        Link.AmbientOcclusionShaderAgent* clone = null;
        // The clone is a fresh agent built in a 56-byte block, and no state is copied from the
        // source agent; a failed allocation yields null instead of an exception.
        Link.AmbientOcclusionShaderAgent* memory = (Link.AmbientOcclusionShaderAgent*)AllocateMemory(56u);
        if (memory != null)
        {
            clone = AmbientOcclusionShaderAgent_Construct(memory);
        }
        // The IClone view sits four bytes into the object, which is why the pointer is offset by 4
        // before it is returned.
        return (OGS.Objects.IClone*)(clone != null ? (byte*)clone + 4 : null);
    }

    internal static void* AmbientOcclusionShaderAgent_GetInterface(Link.AmbientOcclusionShaderAgent* agent, OGS.Objects.UString* id)
    {
        // Ids are compared by pointer; on a match the interface at offset 32 is returned, or null
        // when the agent pointer is null.
        if (ambientOcclusionShaderUniqueId == id)
        {
            return agent != null ? (byte*)agent + 32 : null;
        }
        return AAgent_GetInterface((OGS.Graphics.AAgent*)agent, id);
    }

    internal static void AmbientOcclusionShaderAgent_SetContext(Link.AmbientOcclusionShaderAgent* agent, Link.RenderContext* context)
    {
    }

    internal static void InitializeAmbientOcclusionShaderAgentId()
    {
        // The id is generated from the ambient occlusion factory's unique identifier, which is
        // passed by reference to SceneWorlds.GenShaderAgentID.
        ambientOcclusionShaderAgentId = Link.SceneWorlds.GenShaderAgentID(ref AmbientOcclusionFactory.kUniqueIdentifier);
    }

    internal static void AmbientOcclusionShaderAgent_Release(Link.AmbientOcclusionShaderAgent* agent)
    {
        // The stage handle at offset 8 is released before the clone handle at offset 4.
        ResetAgentStageHandle((OGS.Objects.AgentStageHandle*)((byte*)agent + 8), null);
        ResetAgentCloneHandle((OGS.Objects.AgentCloneHandle*)((byte*)agent + 4), null);
    }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static msclr.SortListRoot* SortListRoot_Construct(msclr.SortListRoot* root)
    {
        // The handle starts without a target; SortListRoot_Assign later points it at the sort
        // list.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)root = handle.ToInt32();
        return root;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void SortListRoot_Destroy(msclr.SortListRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static msclr.SortListRoot* SortListRoot_Assign(msclr.SortListRoot* root, List<Link.AmbientOcclusionSort> sorts)
    {
        // Retargets the existing handle, so the root keeps a single handle however many times a
        // list is assigned.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Target = sorts;
        return root;
    }

    [SecuritySafeCritical]
    internal static List<Link.AmbientOcclusionSort> SortListRoot_Get(msclr.SortListRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (List<Link.AmbientOcclusionSort>)handle.Target;
    }

    [SecuritySafeCritical]
    internal static List<Link.AmbientOcclusionSort> SortListRoot_Access(msclr.SortListRoot* root)
    {
        // Reads the target in exactly the same way as SortListRoot_Get.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (List<Link.AmbientOcclusionSort>)handle.Target;
    }

    internal static void InitializeAmbientOcclusionShaderAgentIdentifier()
    {
        ambientOcclusionShaderAgentIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeAmbientOcclusionShaderAgentRegistry()
    {
        ambientOcclusionShaderAgentRegistry = GetModuleRegistry();
    }

    internal static void AttributeProxyRenderItem_SetClippingRectangle(Link.AttributeProxyRenderItem* item, OGS.Objects._Box2* clippingRectangle)
    {
        // The clipping rectangle lives at offset 36 and the depth bias at 32; the clone copies
        // both from these same offsets.
        CopyBox((OGS.Objects._Box2*)((byte*)item + 36), clippingRectangle);
    }

    internal static void AttributeProxyRenderItem_SetDepthBias(Link.AttributeProxyRenderItem* item, float depthBias)
    {
        *(float*)((byte*)item + 32) = depthBias;
    }

    internal static OGS.Objects.IClone* AttributeProxyRenderItem_Clone(Link.AttributeProxyRenderItem* item)
    {
        Link.AttributeProxyRenderItem* clone = null;
        Link.AttributeProxyRenderItem* memory = (Link.AttributeProxyRenderItem*)AllocateMemory(56u);
        if (memory != null)
        {
            // The copy is built with the source's proxy source; the depth bias and clipping
            // rectangle are then copied across, and the remaining fields come from the
            // constructor.
            clone = AttributeProxyRenderItem_Construct(memory, ProxySourceHandle_Get((OGS.Objects.ProxySourceHandle*)((byte*)item + 8)));
        }
        if (clone != null)
        {
            *(float*)((byte*)clone + 32) = *(float*)((byte*)item + 32);
            CopyBox((OGS.Objects._Box2*)((byte*)clone + 36), (OGS.Objects._Box2*)((byte*)item + 36));
        }
        // The returned pointer is the IClone view, eight bytes into the object, or null if the
        // allocation failed.
        return (OGS.Objects.IClone*)(clone != null ? (byte*)clone + 8 : null);
    }

    internal static OGS.Objects.IClone* AttributeAgent_Clone(Link.AttributeAgent* agent)
    {
        Link.AttributeAgent* clone = null;
        // Like the other agent clones, this builds a fresh object in a 56-byte block and returns
        // its IClone view at offset 4, or null.
        Link.AttributeAgent* memory = (Link.AttributeAgent*)AllocateMemory(56u);
        if (memory != null)
        {
            clone = AttributeAgent_Construct(memory);
        }
        return (OGS.Objects.IClone*)(clone != null ? (byte*)clone + 4 : null);
    }

    internal static bool AttributeAgent_PrepareForRender(Link.AttributeAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world, bool multiThreaded)
    {
        // The stage, occlusion stage and proxy handles at offsets 32, 36 and 40 are dropped before
        // the base preparation, so each pass starts without the previous pass's objects.
        ResetAttributeStage((OGS.Objects.AttributeStageHandle*)((byte*)agent + 32), null);
        ResetAttributeOcclusionStage((OGS.Objects.AttributeOcclusionStageHandle*)((byte*)agent + 36), null);
        ResetAttributeProxy((OGS.Objects.AttributeProxyHandle*)((byte*)agent + 40), null);
        return Agent_PrepareForRender((Link.Agent*)agent, dc, world, multiThreaded);
    }

    internal static void AttributeAgent_Finalize(Link.AttributeAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world)
    {
        // The visitors collected during the pass come from the list handle at offset 44.
        List<Link.AttributeVisitor> visitors = VisitorListRoot_Get((msclr.VisitorListRoot*)((byte*)agent + 44));
        if (visitors.Count > 0)
        {
            foreach (Link.AttributeVisitor visitor in visitors)
            {
                // Only visitors that specify occlusion prepare the occlusion stage and set
                // occlusion for their spatial node and group; the stage is prepared again for each
                // such visitor.
                if (visitor.IsOcclusionSpecified())
                {
                    Agent_PrepareStage((Link.Agent*)agent, (OGS.Graphics.IStage*)GetOcclusionStage(agent), dc);
                    Guid groupId = visitor.GroupId();
                    SetOcclusion(GetOcclusionStage(agent), visitor.SpatialNode(), groupId, visitor.OcclusionType());
                }
                // Every visitor that implements IDisposable is disposed, whether or not it set
                // occlusion. The list is cleared only after the loop, because changing a List
                // during foreach throws InvalidOperationException.
                IDisposable disposable = visitor as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            visitors.Clear();
        }
        // The handle resets follow the loop, which still uses the occlusion stage, and come before
        // Agent_Finalize, which may detach the render context.
        ResetAttributeStage((OGS.Objects.AttributeStageHandle*)((byte*)agent + 32), null);
        ResetAttributeOcclusionStage((OGS.Objects.AttributeOcclusionStageHandle*)((byte*)agent + 36), null);
        ResetAttributeProxy((OGS.Objects.AttributeProxyHandle*)((byte*)agent + 40), null);
        Agent_Finalize((Link.Agent*)agent, dc, world);
    }

    [SecuritySafeCritical]
    internal static List<Link.AttributeVisitor> VisitorListRoot_Get(msclr.VisitorListRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (List<Link.AttributeVisitor>)handle.Target;
    }

    [SecuritySafeCritical]
    internal static List<Link.AttributeVisitor> VisitorListRoot_Access(msclr.VisitorListRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        return (List<Link.AttributeVisitor>)handle.Target;
    }

    internal static void InitializeAttributeAgentIdentifier()
    {
        attributeAgentIdentifier = GetModuleIdentifier();
    }

    internal static void InitializeAttributeAgentRegistry()
    {
        attributeAgentRegistry = GetModuleRegistry();
    }

    internal static void MPClippingRenderItem_Draw(Link.MPClippingRenderItem* item, OGS.Devices.ADrawContext* dc, bool activateItem)
    {
        msclr.ClippingRoot* clipping = (msclr.ClippingRoot*)((byte*)item + 72);
        // A clipping object at offset 72 switches drawing to its multi-pass clipping path; without
        // one, the item draws as a plain render item.
        if (ClippingRoot_Get(clipping) != null)
        {
            ClippingRoot_Access(clipping).DrawMultiPassesForClipping(dc, activateItem);
        }
        else
        {
            RenderItem_Draw((OGS.Devices.RenderItem*)item, dc, activateItem);
        }
    }

    internal static bool CappingAgent_HatchingStyleKeyLess(Link.CappingAgent.HatchingStyleKeyLess* comparer, std.HatchingKeyPair* left, std.HatchingKeyPair* right)
    {
        // Keys are ordered first by their id read as unsigned 32-bit, so id 3 sorts before id 5
        // whatever the styles are, and an id with the top bit set counts as large rather than
        // negative.
        uint leftId = (uint)(*(int*)left);
        uint rightId = (uint)(*(int*)right);
        if (leftId < rightId)
        {
            return true;
        }
        if (rightId < leftId)
        {
            return false;
        }

        // The hatching style root sits four bytes into each key pair.
        msclr.HatchingStyleRoot* rightStyle = (msclr.HatchingStyleRoot*)((byte*)right + 4);
        msclr.HatchingStyleRoot* leftStyle = (msclr.HatchingStyleRoot*)((byte*)left + 4);

        Point3d rightPoint = HatchingStyleRoot_Access(rightStyle).pointOnPlane;
        Point3d leftPoint = HatchingStyleRoot_Access(leftStyle).pointOnPlane;
        // When the ids are equal, a left point that is less than the right point makes the left
        // key smaller.
        if (IsPointLess(ref leftPoint, ref rightPoint))
        {
            return true;
        }

        Point3d rightPlanePoint = HatchingStyleRoot_Access(rightStyle).pointOnPlane;
        Point3d leftPlanePoint = HatchingStyleRoot_Access(leftStyle).pointOnPlane;
        // Normals are compared only when the points are equal within Tol.defaultTol; points that
        // differ beyond tolerance, or normals that are not less, give false.
        if (leftPlanePoint.isEqualTo(rightPlanePoint, Tol.defaultTol))
        {
            Vector3d rightNormal = HatchingStyleRoot_Access(rightStyle).normal;
            Vector3d leftNormal = HatchingStyleRoot_Access(leftStyle).normal;
            if (IsVectorLess(ref leftNormal, ref rightNormal))
            {
                return true;
            }
        }
        return false;
    }

    internal static OGS.Objects.IClone* CappingAgent_Clone(Link.CappingAgent* agent)
    {
        Link.CappingAgent* clone = null;
        // A capping agent needs a 100-byte block; as with the other clones, nothing is copied from
        // the source agent.
        Link.CappingAgent* memory = (Link.CappingAgent*)AllocateMemory(100u);
        if (memory != null)
        {
            clone = CappingAgent_Construct(memory);
        }
        return (OGS.Objects.IClone*)(clone != null ? (byte*)clone + 4 : null);
    }

    internal static void HatchingStageTree_Destroy(std.HatchingStageTree* tree)
    {
        // Destroying the tree tidies the hatching stage map that it is laid out as.
        TidyHatchingStageMap((std.HatchingStageMap*)tree);
    }

    internal static bool CappingAgent_PrepareForRender(Link.CappingAgent* agent, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world, bool multiThreaded)
    {
        // The capping stage handle at offset 40 is dropped and the hatching stage map at offset 64
        // is emptied before the base preparation, so stages from the previous pass are not reused.
        ResetCappingStage((OGS.Objects.CappingStageHandle*)((byte*)agent + 40), null);
        ClearHatchingStages((std.HatchingStageMap*)((byte*)agent + 64));
        return Agent_PrepareForRender((Link.Agent*)agent, dc, world, multiThreaded);
    }
}
