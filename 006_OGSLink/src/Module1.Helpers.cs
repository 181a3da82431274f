using System;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.OGSLink;
using Point3d = Autodesk.Catalyst.Components.Core.Math.Point3d;
using Vector3d = Autodesk.Catalyst.Components.Core.Math.Vector3d;

internal unsafe partial class Module1
{
    // The gcroot slots below hold a GCHandle value as a 32-bit int, the same form the module's
    // other slot accessors read and write.

    [SecuritySafeCritical]
    internal static Attributes AttributesRoot_Dereference(msclr.fz* self)
    {
        return AttributesRoot_Get(self);
    }

    [SecurityCritical]
    internal static void TreeNodeRoot_Assign(msclr.gu* self, TreeNode t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)self);
        handle.Target = t;
    }

    [SecuritySafeCritical]
    internal static TreeNode TreeNodeRoot_Value(msclr.TreeNodeRoot* root)
    {
        return (TreeNode)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static TreeNode TreeNodeRoot_Dereference(msclr.TreeNodeRoot* root)
    {
        return (TreeNode)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecurityCritical]
    internal static void TreeNodeRoot_Assign(msclr.TreeNodeRoot* root, TreeNode t)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
        handle.Target = t;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer RendererRoot_Value(msclr.RendererRoot* root)
    {
        return (Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer RendererRoot_Dereference(msclr.RendererRoot* root)
    {
        return (Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static MultiPassesClipped MultiPassesClippedRoot_Value(msclr.MultiPassesClippedRoot* root)
    {
        return (MultiPassesClipped)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static MultiPassesClipped MultiPassesClippedRoot_Dereference(msclr.MultiPassesClippedRoot* root)
    {
        return (MultiPassesClipped)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static MultiPassesClipped MultiPassesClippedRoot_Value(msclr.gv* root)
    {
        return (MultiPassesClipped)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static MultiPassesClipped ClippingRoot_Get(msclr.ClippingRoot* root)
    {
        return (MultiPassesClipped)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static MultiPassesClipped ClippingRoot_Access(msclr.ClippingRoot* root)
    {
        return (MultiPassesClipped)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static Instance InstanceRoot_Value(msclr.InstanceRoot* root)
    {
        return (Instance)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static HatchingStyleContext HatchingStyleRoot_Access(msclr.HatchingStyleRoot* root)
    {
        return (HatchingStyleContext)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    [SecuritySafeCritical]
    internal static BackgroundVisitor BackgroundVisitorRoot_Get(msclr.BackgroundVisitorRoot* root)
    {
        return (BackgroundVisitor)((GCHandle)new IntPtr(*(int*)root)).Target;
    }

    /// <summary>
    /// The attributes a bucket key holds, the same slot CatalystBucketKey_GetAttributes reads.
    /// </summary>
    internal static Attributes GetBucketKeyAttributes(CatalystBucketKey* key)
    {
        return CatalystBucketKey_GetAttributes(key);
    }

    /// <summary>
    /// Constructs the bucket key in place: handles to the attributes, occlusion group and depth
    /// priority it groups by, then its geometry type. The OGS base key ahead of them is left as
    /// allocated.
    /// </summary>
    internal static CatalystBucketKey* CatalystBucketKey_Construct(CatalystBucketKey* self, Attributes attributes, OcclusionGroupAttribute occlusion, DepthPriorityAttribute depthPriority, EGeometryType geoType)
    {
        AttributesRoot_Construct(&self->m_attributes, attributes);
        OcclusionGroupRoot_Construct(&self->m_occlusion, occlusion);
        DepthPriorityRoot_Construct(&self->m_depthPriority, depthPriority);
        CatalystBucketKey_GeometryType(self, geoType);
        return self;
    }

    /// <summary>
    /// Allocates a 76-byte bucket key and constructs it. If construction throws, the raw block is
    /// released by the unwind helper; a failed allocation yields null.
    /// </summary>
    internal static CatalystBucketKey* CatalystBucketKey_Create(Attributes attributes, OcclusionGroupAttribute occlusion, DepthPriorityAttribute depthPriority, EGeometryType geoType)
    {
        CatalystBucketKey* memory = (CatalystBucketKey*)OperatorNew(76u);
        CatalystBucketKey* key;
        bool constructed = false;
        try
        {
            key = (memory != null) ? CatalystBucketKey_Construct(memory, attributes, occlusion, depthPriority, geoType) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, (void*)memory);
            }
        }
        return key;
    }

    /// <summary>
    /// Constructs the scene stage in place: the renderer's handle at 184 holds the renderer the
    /// stage draws through, and the display list's handle at 188 starts empty until CatalystSceneStage_SetDisplayList hands it
    /// the frame's list.
    /// </summary>
    internal static CatalystSceneStage* CatalystSceneStage_Construct(CatalystSceneStage* self, Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer renderer)
    {
        RendererRoot_Construct(&self->m_renderer, renderer);
        DisplayListRoot_Construct(&self->m_pCatalystList);
        return self;
    }

    /// <summary>
    /// Allocates a 192-byte scene stage and constructs it for the renderer. If construction
    /// throws, the raw block is released by the unwind helper; a failed allocation yields null.
    /// </summary>
    internal static CatalystSceneStage* CatalystSceneStage_Create(Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer renderer)
    {
        CatalystSceneStage* memory = (CatalystSceneStage*)OperatorNew(192u);
        CatalystSceneStage* stage;
        bool constructed = false;
        try
        {
            stage = (memory != null) ? CatalystSceneStage_Construct(memory, renderer) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, (void*)memory);
            }
        }
        return stage;
    }

    internal static bool IsPointLess(ref Point3d left, ref Point3d right)
    {
        return Autodesk.Catalyst.Components.OGSLink.Module1.less(ref left, ref right);
    }

    internal static bool IsVectorLess(ref Vector3d left, ref Vector3d right)
    {
        return Autodesk.Catalyst.Components.OGSLink.Module1.less(ref left, ref right);
    }
}
