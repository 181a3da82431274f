using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Native renderer shim: the toolkit renderer followed by the handle slots the callbacks read,
    /// the menu provider at 152, the model window at 160, the snapshot list at 164, the app
    /// receiver at 168, and the skip-receiver flag byte at 172. Allocated as 224 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 224)]
    public struct RendererNative
    {
    }

    /// <summary>
    /// Native camera operations shim: the 2384-byte toolkit object, then the document slot at
    /// 2384 and the managed CameraOps slot at 2388. Allocated as 2424 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 2424)]
    public struct CameraOperationsNative
    {
    }

    /// <summary>
    /// Native operation observer shim: the managed observer slot sits at byte 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct OperationObserverNative
    {
    }

    /// <summary>
    /// Native rewind history observer shim: the managed observer slot sits at byte 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct NativeRewindHistoryObserver
    {
    }

    /// <summary>
    /// Native shot editor shim: the managed editor slot sits at byte 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    public struct ShotEditorNative
    {
    }

    /// <summary>
    /// Native view cube observer shim: the managed observer slot sits at byte 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct ViewCubeObserverNative
    {
    }

    /// <summary>
    /// Native navigation bar observer shim: the managed observer slot sits at byte 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct NavBarObserverNative
    {
    }

    /// <summary>
    /// Native navigation bar: the 3D controller pointer sits at byte 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    public struct NavBarInitializer
    {
    }

    public struct ViewCubeNative
    {
    }

    /// <summary>
    /// Native 3D controller shim: byte 352 keeps the enabled state to restore and byte 353 marks
    /// navigation mode 3 as active.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 356)]
    public struct SpaceMouseNative
    {
    }

    /// <summary>
    /// Native 3D controller observer shim; m_pThisObserver holds the managed observer.
    /// </summary>
    public unsafe struct SpaceMouseObserverNative
    {
        private AutoCam.Cam3DControllerObserver m_base;
        public SpaceMouseObserverRoot m_pThisObserver;

        public AutoCam.Cam3DController* Get3DController()
        {
            return m_base.Get3DController();
        }
    }

    /// <summary>
    /// Native storyboard observer shim; the toolkit observer comes first, so a pointer to the shim
    /// is also a pointer to it. m_pThisObserver holds the managed observer.
    /// </summary>
    public unsafe struct StoryboardObserverNative
    {
        private AutoCam.StoryboardObserver m_base;
        public StoryboardObserverRoot m_pThisObserver;

        public AutoCam.Storyboard* GetStoryboard()
        {
            return m_base.GetStoryboard();
        }
    }

    /// <summary>
    /// Native steering wheel observer shim; m_pThisObserver holds the managed observer.
    /// </summary>
    public unsafe struct SteeringWheelObserverNative
    {
        private AutoCam.SteeringWheelObserver m_base;
        public SteeringWheelObserverRoot m_pThisObserver;

        public AutoCam.SteeringWheel* GetWheel()
        {
            return m_base.GetWheel();
        }
    }

    /// <summary>
    /// Native view manager shim with its mouse-down flag.
    /// </summary>
    public struct ViewManagerNative
    {
        private AutoCam.ViewManager m_base;
        public bool m_bMouseIsDown;
    }
}
