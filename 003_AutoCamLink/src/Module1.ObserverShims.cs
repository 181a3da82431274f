using System;
using System.Runtime.InteropServices;
using AutoCamLink = Autodesk.Catalyst.Components.AutoCamLink;

internal unsafe partial class Module1
{
	#region SpaceMouseObserverNative class Implementation
	// Wrap and derive from SpaceMouseObserver (include overrides for its virtual functions).
	// The shim code will use GCHandle to make a GC-safe link to this class instance and forward
	// native events from the SpaceMouseObserver to this instance, which will then forward the
	// events on to associated managed instances - through the SpaceMouseObserver class.

	internal static AutoCam.Cam3DController* GetCam3DControllerPointer(AutoCamLink.SpaceMouseObserverNative* me)
	{
		return me->Get3DController();
	}

	internal static void ForwardSpaceMouseMotion(AutoCamLink.SpaceMouseObserverNative* me, Double transX, Double transY, Double transZ, Double rotX, Double rotY, Double rotZ)
	{
		// All six axes are forwarded in order: translation X, Y, Z, then rotation X, Y, Z.
		ResolveSpaceMouseObserver(&me->m_pThisObserver).On3DControllerInputChange(transX, transY, transZ, rotX, rotY, rotZ);
	}

	internal static void ForwardSpaceMouseKeyDown(AutoCamLink.SpaceMouseObserverNative* me, int keyCode)
	{
		ResolveSpaceMouseObserver(&me->m_pThisObserver).On3DControllerKeyDown(keyCode);
	}

	internal static void ForwardSpaceMouseKeyUp(AutoCamLink.SpaceMouseObserverNative* me, int keyCode)
	{
		ResolveSpaceMouseObserver(&me->m_pThisObserver).On3DControllerKeyUp(keyCode);
	}

	internal static void ForwardSpaceMouseNavigationMode(AutoCamLink.SpaceMouseObserverNative* me, AutoCam.Cam3DControllerParameters.NavigationMode newMode)
	{
		// The native mode value is cast straight across, so both enums must keep the same numeric
		// values; a value added on one side only arrives as an unnamed managed value.
		ResolveSpaceMouseObserver(&me->m_pThisObserver).On3DControllerNavigationModeChanged((AutoCamLink.SpaceMouseParameters.eNavigationMode_t)newMode);
	}

	/// <summary>
	/// Deliberately empty: these key events are accepted from native code and dropped, while the
	/// int-keyed forwarders above carry key input to the managed observer.
	/// </summary>
	internal static void StubSpaceMouseKeyDown(AutoCamLink.SpaceMouseObserverNative* me, AutoCam.Cam3DControllerKeyID keyCode)
	{

	}

	internal static void StubSpaceMouseKeyUp(AutoCamLink.SpaceMouseObserverNative* me, AutoCam.Cam3DControllerKeyID keyCode)
	{

	}

	internal static SpaceMouseObserverRoot* AllocateSpaceMouseHandle(SpaceMouseObserverRoot* root, AutoCamLink.SpaceMouseObserver observer)
	{
		// A normal handle keeps the managed observer reachable for as long as native code holds
		// the slot. Each call allocates a new handle, so calling it again on a root that is
		// already filled leaks the old one unless it is freed first.
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(observer));
		*(IntPtr*)root = handle;
		// Returns the same root pointer it was given, so the native side can chain the call.
		return root;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal static void FreeSpaceMouseHandle(SpaceMouseObserverRoot* root)
	{
		// Precondition: root must still hold the value stored by AllocateSpaceMouseHandle. Freeing
		// twice, or after the slot was zeroed, makes FromIntPtr fail because the handle no longer
		// refers to an allocated GCHandle.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		// Once freed, the observer is no longer kept alive through this link and may be collected;
		// the slot is zeroed next so a later resolve cannot reach a stale handle value.
		handle.Free();
		*(IntPtr*)root = IntPtr.Zero;
	}

	[System.Security.SecuritySafeCritical]
	internal static AutoCamLink.SpaceMouseObserver ResolveSpaceMouseObserver(SpaceMouseObserverRoot* root)
	{
		// Only valid between Allocate and Free. After FreeSpaceMouseHandle the slot holds
		// IntPtr.Zero, and resolving it then throws instead of returning an observer.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		// The handle is a normal (not pinned) GCHandle, so the observer may move in memory; Target
		// always returns its current location.
		return (AutoCamLink.SpaceMouseObserver)handle.Target;
	}
	#endregion


	// ===========WrapgcStoryboardObserverNative==================
	// Wrap and derive from StoryboardObserver (include overrides for its virtual functions).
	// The shim code will use GCHandle to make a GC-safe link to this class instance and forward
	// native events from the StoryboardObserver to this instance, which will then forward the
	// events on to associated managed instances - through the StoryboardObserver class.

	internal static AutoCam.Storyboard* GetStoryboardPointer(AutoCamLink.StoryboardObserverNative* me)
	{
		return me->GetStoryboard();
	}

	internal static void OnStoryboardOpened(AutoCamLink.StoryboardObserverNative* me, AutoCam.Storyboard.Mode mode)
	{
		// Storyboard modes are cast by value, so the native and managed mode enums must stay
		// numerically aligned.
		ResolveStoryboardObserver(&me->m_pThisObserver).OnOpened((AutoCamLink.Storyboard.eMode_t)mode);
	}

	internal static void OnStoryboardClosed(AutoCamLink.StoryboardObserverNative* me)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnClosed();
	}

	internal static void OnStoryboardModeChanged(AutoCamLink.StoryboardObserverNative* me, AutoCam.Storyboard.Mode mode)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnModeChanged((AutoCamLink.Storyboard.eMode_t)mode);
	}

	internal static void OnStoryboardPartClicked(AutoCamLink.StoryboardObserverNative* me, AutoCam.StoryboardObserver.StoryboardPart part)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnPartClicked((AutoCamLink.StoryboardObserver.eStoryboardPart_t)part);
	}

	internal static void OnStoryboardShotCreated(AutoCamLink.StoryboardObserverNative* me)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnShotCreated();
	}

	/// <summary>
	/// Deliberately empty: native story, sequence and shot events are accepted so the observer
	/// interface is complete, but none of them reach the managed observer.
	/// </summary>
	internal static void IgnoreStoryEvent(AutoCamLink.StoryboardObserverNative* me, AutoCam.Story* oldTarget)
	{
	}

	internal static void IgnoreSequenceEvent(AutoCamLink.StoryboardObserverNative* me, AutoCam.Sequence* oldSequence)
	{
	}

	internal static void IgnoreShotSpecificationEvent(AutoCamLink.StoryboardObserverNative* me, AutoCam.ShotSpecification* oldSpecification)
	{
	}

	internal static void IgnoreShotLoopedEvent(AutoCamLink.StoryboardObserverNative* me, AutoCam.ShotSpecification* specification, [MarshalAs(UnmanagedType.U1)] bool looped)
	{
	}

	internal static void IgnoreShotSpecificationChange(AutoCamLink.StoryboardObserverNative* me, AutoCam.ShotSpecification* specification)
	{
	}

	internal static void OnStoryboardPlaybackStopped(AutoCamLink.StoryboardObserverNative* me)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnPlaybackStopped();
	}

	internal static void OnStoryboardPlaybackResumed(AutoCamLink.StoryboardObserverNative* me)
	{
		ResolveStoryboardObserver(&me->m_pThisObserver).OnPlaybackResumed();
	}

	internal static StoryboardObserverRoot* AllocateStoryboardHandle(StoryboardObserverRoot* root, AutoCamLink.StoryboardObserver observer)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(observer));
		*(IntPtr*)root = handle;
		return root;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void FreeStoryboardHandle(StoryboardObserverRoot* root)
	{
		// Same rules as FreeSpaceMouseHandle: free exactly once per allocation, then zero the
		// slot.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		handle.Free();
		*(IntPtr*)root = IntPtr.Zero;
	}

	[System.Security.SecuritySafeCritical]
	internal static AutoCamLink.StoryboardObserver ResolveStoryboardObserver(StoryboardObserverRoot* root)
	{
		// Only valid while the handle allocated by AllocateStoryboardHandle is still live.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		return (AutoCamLink.StoryboardObserver)handle.Target;
	}

	// Wrap ViewManager class and add additional functionality for Mouse-event functions 
	// (detect mouse-down/up/drag/click for use in managed client)
	[return: MarshalAs(UnmanagedType.U1)]
	internal static Boolean HitTestViewManager(AutoCamLink.ViewManagerNative* me, int mouseX, int mouseY)
	{
		// We have not yet handled the mouse-down event.  Do it now... Eztest: ACS-3105
		me->m_bMouseIsDown = true;
		// The mouse-down flag is set before OnMouseClick so the view manager sees a press in
		// progress when it handles the click; without it the click arrives with no matching
		// mouse-down.
		Boolean retVal = ((AutoCam.ViewManager*)me)->OnMouseClick( mouseX, mouseY);
		return retVal;
	}

	// ===========WrapgcSteeringWheelObserverNative==================
	// Wrap and derive from SteeringWheelObserver (include overrides for its virtual functions).
	// The shim code will use GCHandle to make a GC-safe link to this class instance and forward
	// native events from the SteeringWheelObserver to this instance, which will then forward the
	// events on to associated managed instances - through the SteeringWheelObserver class.

	internal static AutoCam.SteeringWheel* GetSteeringWheelPointer(AutoCamLink.SteeringWheelObserverNative* me)
	{
		return me->GetWheel();
	}

	internal static void OnSteeringWheelActivated(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.SteeringWheel.WheelType type)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnActivated((AutoCamLink.SteeringWheel.eWheelType_t)type);
	}

	internal static void OnSteeringWheelClosed(AutoCamLink.SteeringWheelObserverNative* me)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnClosed();
	}

	internal static void OnSteeringWheelClicked(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.SteeringWheelObserver.SteeringWheelZone zone)
	{
		// Wheel zones, wheel types, key IDs and welcome-menu parts are all cast by value, so each
		// native and managed enum pair must share the same numbering.
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnClicked((AutoCamLink.SteeringWheelObserver.eSteeringWheelZone_t)zone);
	}

	internal static void OnSteeringWheelDragBegin(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.SteeringWheelObserver.SteeringWheelZone zone)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnDragBegin((AutoCamLink.SteeringWheelObserver.eSteeringWheelZone_t)zone);
	}

	internal static void OnSteeringWheelDragEnd(AutoCamLink.SteeringWheelObserverNative* me)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnDragEnd();
	}

	internal static void OnSteeringWheelKeyDown(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.KeyID key)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnKeyDown((AutoCamLink.eKeyID_t)key);
	}

	internal static void OnSteeringWheelKeyUp(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.KeyID key)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnKeyUp((AutoCamLink.eKeyID_t)key);
	}

	internal static void OnSteeringWheelWelcomeClicked(AutoCamLink.SteeringWheelObserverNative* me, AutoCam.SteeringWheelObserver.WelcomeMenuPart part)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnWelcomeClicked((AutoCamLink.SteeringWheelObserver.eWelcomeMenuPart_t)part);
	}

	internal static void OnSteeringWheelWelcomeClosed(AutoCamLink.SteeringWheelObserverNative* me)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnWelcomeClosed();
	}

	internal static void OnSteeringWheelWelcomeEntered(AutoCamLink.SteeringWheelObserverNative* me)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnWelcomeEntered();
	}

	internal static void OnSteeringWheelWelcomeExited(AutoCamLink.SteeringWheelObserverNative* me)
	{
		ResolveSteeringWheelObserver(&me->m_pThisObserver).OnWelcomeExited();
	}

	internal static SteeringWheelObserverRoot* AllocateSteeringWheelHandle(SteeringWheelObserverRoot* root, AutoCamLink.SteeringWheelObserver observer)
	{
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(observer));
		*(IntPtr*)root = handle;
		return root;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void FreeSteeringWheelHandle(SteeringWheelObserverRoot* root)
	{
		// Same rules as FreeSpaceMouseHandle: free exactly once, then zero the slot so later use
		// of it fails.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		handle.Free();
		*(IntPtr*)root = IntPtr.Zero;
	}

	[System.Security.SecuritySafeCritical]
	internal static AutoCamLink.SteeringWheelObserver ResolveSteeringWheelObserver(SteeringWheelObserverRoot* root)
	{
		// Only valid while the handle allocated by AllocateSteeringWheelHandle is still live.
		GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
		return (AutoCamLink.SteeringWheelObserver)handle.Target;
	}
}
