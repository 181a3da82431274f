using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.AutoCamLink;

/// <summary>
/// A handle slot holds the GCHandle of its managed target as a 32-bit value; a GCHandle value fits
/// in it on a 32-bit runtime and under Mono.
/// </summary>
public struct GcHandleSlot { private int m_handle; }
public struct DocumentHandleSlot { private int m_handle; }
public struct CameraOpsHandle { private int m_handle; }
public struct MenuHandleSlot { private int m_handle; }
public struct CallbackHandleSlot { private int m_handle; }
public struct ReceiverHandleSlot { private int m_handle; }
public struct AppReceiverHandle { private int m_handle; }
public struct RewindObserverHandle { private int m_handle; }
public struct ShotEditorHandle { private int m_handle; }
public struct ViewCubeObserverHandle { private int m_handle; }
public struct NavBarObserverHandle { private int m_handle; }

/// <summary>
/// These roots hold the GCHandle of their managed observer as a full IntPtr.
/// </summary>
public struct SpaceMouseObserverRoot { private IntPtr m_handle; }
public struct StoryboardObserverRoot { private IntPtr m_handle; }
public struct SteeringWheelObserverRoot { private IntPtr m_handle; }

internal partial class Module1
{
    /// <summary>
    /// Constructs the renderer shim: each handle slot gets an empty handle, the snapshot slot a new
    /// empty request list, and the skip-receiver flag is cleared.
    /// </summary>
    internal static unsafe RendererNative* RendererNative_Construct(RendererNative* b)
    {
        InitMenuProviderHandle((MenuHandleSlot*)((IntPtr)b + 152));
        InitModelWindowHandle((CallbackHandleSlot*)((IntPtr)b + 160));
        SetSnapshotList(InitSnapshotListHandle((ReceiverHandleSlot*)((IntPtr)b + 164)), new List<SnapshotRequest>());
        InitAppReceiverHandle((AppReceiverHandle*)((IntPtr)b + 168));
        SetRendererFlag(b, false);
        return b;
    }

    /// <summary>
    /// Frees the four handles RendererNative_Construct allocated.
    /// </summary>
    internal static unsafe void RendererNative_Destruct(RendererNative* b)
    {
        FreeMenuGcHandle((MenuHandleSlot*)((IntPtr)b + 152));
        FreeAppGcHandle((CallbackHandleSlot*)((IntPtr)b + 160));
        FreeReceiverGcHandle((ReceiverHandleSlot*)((IntPtr)b + 164));
        FreeAppReceiverGcHandle((AppReceiverHandle*)((IntPtr)b + 168));
    }

    /// <summary>
    /// Constructs the camera operations shim for camOps: the document slot gets an empty handle,
    /// and the CameraOps slot a handle to camOps, which the shot and bounds callbacks resolve.
    /// </summary>
    internal static unsafe CameraOperationsNative* CameraOperationsNative_Construct(CameraOperationsNative* b, CameraOps camOps)
    {
        AllocateDocumentHandle((DocumentHandleSlot*)((IntPtr)b + 2384), null);
        AllocateCameraOpsHandle((CameraOpsHandle*)((IntPtr)b + 2388), camOps);
        return b;
    }
}
