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
    internal static Attributes omg(msclr.fz* self)
    {
        return mve(self);
    }

    [SecurityCritical]
    internal static void omh(msclr.gu* self, TreeNode t)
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
    internal static MultiPassesClipped nmz(msclr.gv* root)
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
    /// The attributes a bucket key holds, the same slot muv reads.
    /// </summary>
    internal static Attributes GetBucketKeyAttributes(CatalystBucketKey* key)
    {
        return muv(key);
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
