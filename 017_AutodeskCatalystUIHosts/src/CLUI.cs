using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Metrics;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.UI.Hosts.Objects.Standard;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;
using ComIDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Autodesk.Catalyst.UI.Hosts
{
    /// <summary>
    /// Holds a GCHandle as a raw pointer-sized value so native code can keep this struct in
    /// unmanaged memory and hand it back; the managed proxy is only reachable through Target.
    /// Allocate must precede any use of Target, and Free must run exactly once, after which
    /// m_handle is zero and Target must not be read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostApplicationProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            // Allocates a normal (not pinned) handle with no target, so the proxy can be attached
            // later through the Target setter without reallocating.
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            // Frees the handle itself; the proxy it pointed to becomes collectable if nothing else
            // references it. Calling this twice, or on a zero handle, throws from
            // GCHandle.FromIntPtr.
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostApplicationProxy Target
        {
            get { return (StandardHostApplicationProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                // GCHandle is a value type, so setting Target on this local copy still updates the
                // shared handle slot that m_handle refers to.
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper as StandardHostApplicationProxyWrapper, typed for the child frame proxy;
    /// the same Allocate, Target, Free order applies.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostChildFrameProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostChildFrameProxy Target
        {
            get { return (StandardHostChildFrameProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper, typed for the info centre proxy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostInfoCenterProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostInfoCenterProxy Target
        {
            get { return (StandardHostInfoCenterProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper, typed for the main frame proxy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostMainFrameProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostMainFrameProxy Target
        {
            get { return (StandardHostMainFrameProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper, typed for the ribbon control bar proxy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostRibbonControlBarProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostRibbonControlBarProxy Target
        {
            get { return (StandardHostRibbonControlBarProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper, typed for the status bar support proxy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostSupportForStatusBarProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostSupportForStatusBarProxy Target
        {
            get { return (StandardHostSupportForStatusBarProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    /// <summary>
    /// Same handle wrapper, typed for the toolbox panels support proxy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct StandardHostSupportForToolboxPanelsProxyWrapper
    {
        private IntPtr m_handle;

        internal void Allocate()
        {
            m_handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        }

        internal void Free()
        {
            GCHandle.FromIntPtr(m_handle).Free();
            m_handle = IntPtr.Zero;
        }

        internal StandardHostSupportForToolboxPanelsProxy Target
        {
            get { return (StandardHostSupportForToolboxPanelsProxy)GCHandle.FromIntPtr(m_handle).Target; }
            set
            {
                GCHandle handle = GCHandle.FromIntPtr(m_handle);
                handle.Target = value;
            }
        }
    }

    internal static unsafe partial class StandardHostInterop
    {
        /// <summary>
        /// Virtual-key codes for the left and right Shift and Control keys, queried one at a time
        /// so either side counts as held.
        /// </summary>
        private const int VK_LSHIFT = 0xA0;
        private const int VK_RSHIFT = 0xA1;
        private const int VK_LCONTROL = 0xA2;
        private const int VK_RCONTROL = 0xA3;

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        [DllImport("kernel32.dll")]
        internal static extern IntPtr SetUnhandledExceptionFilter(IntPtr lpTopLevelExceptionFilter);

        private static bool IsKeyDown(int virtualKey)
        {
            // The high bit of GetKeyState's result is set while the key is down; the low bit only
            // tracks toggle state and is ignored here.
            return (GetKeyState(virtualKey) & 0x8000) != 0;
        }

        /// <summary>
        /// Adds the Shift and Control modifier flags to a raw virtual-key code from the keyboard
        /// state at the time of the message. For example, pressing A with left Control held gives
        /// Keys.A | Keys.Control. Alt is never added.
        /// </summary>
        internal static Keys ApplyModifierKeys(Keys keys)
        {
            switch (keys)
            {
                // When the key itself is Shift or Control it is returned unchanged, so a Shift
                // press is not reported as Shift plus the Shift modifier.
                case Keys.ShiftKey:
                    break;
                case Keys.ControlKey:
                    break;
                default:
                    if (IsKeyDown(VK_LSHIFT) || IsKeyDown(VK_RSHIFT))
                    {
                        keys |= Keys.Shift;
                    }
                    if (IsKeyDown(VK_LCONTROL) || IsKeyDown(VK_RCONTROL))
                    {
                        keys |= Keys.Control;
                    }
                    break;
            }
            return keys;
        }

        /// <summary>
        /// Returns null when the native frame has no interop block or its handle wrapper is
        /// missing, so callers must handle a frame that is still being created or already torn
        /// down.
        /// </summary>
        internal static StandardHostChildFrameProxy GetHostChildFrameProxy(CStandardHostChildFrame* pChildFrame)
        {
            StandardHostChildFrameProxy proxy = null;
            CStandardHostChildFrameInterop* pInterop = pChildFrame->GetInterop();
            if (pInterop != null && pInterop->HostProxy != null)
            {
                proxy = pInterop->HostProxy->Target;
            }
            return proxy;
        }

        internal static Window GetChildFrameWindow(CStandardHostChildFrame* pChildFrame)
        {
            StandardHostChildFrameProxy proxy = GetHostChildFrameProxy(pChildFrame);
            if (null != proxy)
            {
                return proxy.Window as Window;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the frame has no managed window; nRepCnt and nFlags are accepted for
        /// the native signature but do not affect the event arguments.
        /// </summary>
        internal static KeyboardEventContext BuildKeyEventArgs(CStandardHostChildFrame* pChildFrame, uint nChar, uint nRepCnt, uint nFlags)
        {
            Window window = GetChildFrameWindow(pChildFrame);
            if (null != window)
            {
                // The native character code is taken directly as a Windows Forms Keys value before
                // the modifiers are merged in.
                Keys keys = ApplyModifierKeys((Keys)(int)nChar);
                return new KeyboardEventContext(StandardHostApplicationProxy.Application, window, new System.Windows.Forms.KeyEventArgs(keys));
            }
            return null;
        }

        internal static KeyboardPressEventContext BuildKeyPressEventArgs(CStandardHostChildFrame* pChildFrame, uint nChar)
        {
            Window window = GetChildFrameWindow(pChildFrame);
            if (null != window)
            {
                // The character code is truncated to a single UTF-16 unit.
                return new KeyboardPressEventContext(StandardHostApplicationProxy.Application, window, new System.Windows.Forms.KeyPressEventArgs((char)nChar));
            }
            return null;
        }

        internal static StandardHostMainFrameProxy GetHostMainFrameProxy(CStandardHostMainFrame* pMainFrame)
        {
            StandardHostMainFrameProxy proxy = null;
            CStandardHostMainFrameInterop* pInterop = pMainFrame->GetInterop();
            if (pInterop != null && pInterop->m_pDotNetObject != null)
            {
                proxy = pInterop->m_pDotNetObject->Target;
            }
            return proxy;
        }

        internal static KeyboardPressEventContext BuildKeyPressEventArgs(CStandardHostMainFrame* pMainFrame, uint nChar)
        {
            StandardHostMainFrameProxy proxy = GetHostMainFrameProxy(pMainFrame);
            if (null != proxy)
            {
                return new KeyboardPressEventContext(StandardHostApplicationProxy.Application, proxy.Window, new System.Windows.Forms.KeyPressEventArgs((char)nChar));
            }
            return null;
        }

        internal static KeyboardEventContext BuildKeyEventArgs(CStandardHostMainFrame* pMainFrame, uint nChar, uint nRepCnt, uint nFlags)
        {
            StandardHostMainFrameProxy proxy = GetHostMainFrameProxy(pMainFrame);
            if (null != proxy)
            {
                Keys keys = ApplyModifierKeys((Keys)(int)nChar);
                return new KeyboardEventContext(StandardHostApplicationProxy.Application, proxy.Window, new System.Windows.Forms.KeyEventArgs(keys));
            }
            return null;
        }

        internal static StandardHostRibbonControlBarProxy GetHostRibbonControlBarProxy(CStandardHostRibbonControlBar* pRibbonControlBar)
        {
            StandardHostRibbonControlBarProxy proxy = null;
            CStandardHostRibbonControlBarInterop* pInterop = pRibbonControlBar->GetInterop();
            if (pInterop != null && pInterop->m_pDotNetObject != null)
            {
                proxy = pInterop->m_pDotNetObject->Target;
            }
            return proxy;
        }

        internal static StandardHostSupportForStatusBarProxy GetStandardHostSupportForStatusBarProxy(CStandardHostStatusBar* pStatusBar)
        {
            StandardHostSupportForStatusBarProxy proxy = null;
            StandardHostSupportForStatusBarInterop* pInterop = pStatusBar->m_pStatusBarInterop;
            if (pInterop != null && pInterop->m_pDotNetObject != null)
            {
                proxy = pInterop->m_pDotNetObject->Target;
            }
            return proxy;
        }

        internal static StandardHostSupportForToolboxPanelsProxy GetStandardHostSupportForToolboxPanelsProxy(CStandardHostToolBoxPanelsManager* pPanelMgr)
        {
            StandardHostSupportForToolboxPanelsProxy proxy = null;
            StandardHostSupportForToolboxPanelsInterop* pInterop = pPanelMgr->GetInterop();
            if (pInterop != null && pInterop->m_pSupportForToolboxPanelsProxy != null)
            {
                proxy = pInterop->m_pSupportForToolboxPanelsProxy->Target;
            }
            return proxy;
        }
    }

    /// <summary>
    /// Native-side block for the application; m_pDotNetObject must point at an allocated wrapper
    /// before Destroy is called.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CStandardHostApplicationInterop
    {
        public StandardHostApplicationProxyWrapper* m_pDotNetObject;

        internal void Destroy()
        {
            // The unhandled exception filter is reset only when running on a runtime whose major
            // version is below 4.
            if (Environment.Version.Major < 4)
            {
                StandardHostInterop.SetUnhandledExceptionFilter(IntPtr.Zero);
            }
            StandardHostApplicationProxyWrapper* wrapper = m_pDotNetObject;
            // The proxy is disposed before its handle is cleared and freed, so disposal can still
            // reach the proxy through the handle.
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        internal bool Initialize()
        {
            bool result = false;
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (null != proxy)
            {
                result = proxy.Initialize();
            }
            return result;
        }

        internal void Deinitialize()
        {
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (null != proxy)
            {
                proxy.Deinitialize();
            }
        }

        internal bool EnableDocumentNavigation()
        {
            return StandardHostApplicationProxy.Application.ServiceManager.ApplicationService.EnableDocumentNavigation();
        }

        internal bool EnableDocumentDrop()
        {
            return StandardHostApplicationProxy.Application.ServiceManager.ApplicationService.EnableDocumentDrop();
        }

        /// <summary>
        /// Returns the pointer produced by ConvertDateTime for the service's timeout date; the
        /// caller receives whatever ownership that conversion defines.
        /// </summary>
        internal int* GetTimeoutDate()
        {
            return StandardHostInterop.ConvertDateTime(StandardHostApplicationProxy.Application.ServiceManager.ApplicationService.TimeoutDate);
        }

        internal void SetApplicationWindow(HWND__* hwnd)
        {
            Autodesk.Windows.ComponentManager.ApplicationWindow = new IntPtr(hwnd);
        }

        /// <summary>
        /// Returns 1 when any idle handler asked for more idle time and 0 otherwise, matching the
        /// native idle-loop convention where nonzero keeps the loop calling. The count is passed
        /// through unchanged.
        /// </summary>
        internal int OnIdle(int count)
        {
            Application application = StandardHostApplicationProxy.Application;
            ApplicationEvents events = application.ApplicationEvents;
            ApplicationEventIdleContext context = new ApplicationEventIdleContext(application, application, EventContextTiming.Before, count);
            events.FireApplicationIdle(context);
            return context.MoreIdleTimeNeeded ? 1 : 0;
        }

        internal void OnTimer()
        {
            Application application = StandardHostApplicationProxy.Application;
            ApplicationEvents events = application.ApplicationEvents;
            ApplicationEventContext context = new ApplicationEventContext(application, application, EventContextTiming.Before);
            events.FireApplicationTimer(context);
        }

        /// <summary>
        /// Returns 1 only when a command line manager exists and requests the splash screen be
        /// hidden; with no command line manager the splash screen stays.
        /// </summary>
        internal int HideSplashScreen()
        {
            bool hide = false;
            CommandLineManager commandLineManager = StandardHostApplicationProxy.Application.CommandLineManager;
            if (commandLineManager != null)
            {
                hide = commandLineManager.HideSplashScreen;
            }
            return hide ? 1 : 0;
        }
    }

    /// <summary>
    /// StandardHostChildFrameInterop
    ///    Used to pass a pointer of this struct to the native code to callback into .NET
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CStandardHostChildFrameInterop
    {
        /// <summary>
        /// Mouse key-state flags used to tag the synthesized button events below.
        /// </summary>
        private const uint MK_RBUTTON = 0x0002;
        private const uint MK_MBUTTON = 0x0010;

        public StandardHostChildFrameProxyWrapper* HostProxy;
        public CStandardHostChildFrame* NativeParentFrame;
        public IntPtr DataObject;
        /// <summary>
        /// Byte-sized flags shared with native code, so their layout and width must match the
        /// native declaration; zero means false.
        /// </summary>
        public sbyte StartedMouseTracking;
        public sbyte ButtonDownReceivedOnRightUp;
        public sbyte MouseUpPending;
        public sbyte MouseClickPending;

        /// <summary>
        /// Allocates the wrapper in unmanaged memory so the native frame can keep a stable pointer
        /// to it; Destroy must release it with FreeHGlobal. Every flag starts cleared and no drag
        /// data object is held.
        /// </summary>
        internal void Create(CStandardHostChildFrame* pChildFrame)
        {
            StandardHostChildFrameProxy proxy = new StandardHostChildFrameProxy(pChildFrame);
            StandardHostChildFrameProxyWrapper* wrapper = (StandardHostChildFrameProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostChildFrameProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            HostProxy = wrapper;
            DataObject = IntPtr.Zero;
            NativeParentFrame = pChildFrame;
            StartedMouseTracking = 0;
            ButtonDownReceivedOnRightUp = 0;
            MouseUpPending = 0;
            MouseClickPending = 0;
        }

        internal void Destroy()
        {
            StandardHostChildFrameProxyWrapper* wrapper = HostProxy;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        /// <summary>
        /// Painting is skipped when the frame has no managed window yet.
        /// </summary>
        internal void Paint()
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (null != window)
            {
                window.Paint();
            }
        }

        /// <summary>
        /// Only ticks the performance counter while performance monitoring is active, so ignored
        /// moves cost nothing otherwise.
        /// </summary>
        internal void OnMouseMoveIgnored()
        {
            if (ApplicationInformation.IsPerfMonActive)
            {
                RateOfMouseMovesIgnored.Instance.Tick();
            }
        }

        internal void OnMouseMoveCounted()
        {
            if (ApplicationInformation.IsPerfMonActive)
            {
                NumberOfMouseMoves.Instance.Increment();
            }
        }

        internal void OnMouseMove(uint nFlags, CPoint point)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseMove(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, 0, point));
        }

        internal void OnMouseWheel(uint nFlags, short zDelta, CPoint pt)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseWheel(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, zDelta, pt));
        }

        internal void OnMouseHoverBegin(uint nFlags, CPoint point)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseHoverBegin(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, 0, point));
        }

        internal void OnMouseHoverEnd(uint nFlags, CPoint point)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseHoverEnd(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, 0, point));
        }

        internal void OnMouseEnter(uint nFlags, CPoint point)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseEnter(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, 0, point));
        }

        internal void OnMouseLeave(uint nFlags, CPoint point)
        {
            StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseLeave(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, nFlags, 0, point));
        }

        /// <summary>
        /// Fires a deferred mouse-up tagged as a middle-button event, regardless of the nFlags
        /// passed in, and clears the pending flag so it is sent at most once.
        /// </summary>
        internal void SendPendingMouseUp(uint nFlags, CPoint point)
        {
            if (MouseUpPending != 0)
            {
                StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseUp(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, MK_MBUTTON, 0, point));
                MouseUpPending = 0;
            }
        }

        /// <summary>
        /// Fires a deferred right-button click followed by a right-button up, in that order, then
        /// clears the pending flag so the pair is sent at most once.
        /// </summary>
        internal void SendPendingMouseClick(uint nFlags, CPoint point)
        {
            if (MouseClickPending != 0)
            {
                StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseClick(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, MK_RBUTTON, 0, point));
                StandardHostApplicationProxy.Application.EventManager.MouseEvents.FireMouseUp(StandardHostInterop.BuildMouseEventArgs(NativeParentFrame, MK_RBUTTON, 0, point));
                MouseClickPending = 0;
            }
        }

        /// <summary>
        /// Returns 1 when a managed handler marked the key handled so native processing can stop,
        /// and 0 otherwise, including when the frame has no window.
        /// </summary>
        internal int OnKeyDown(uint nChar, uint nRepCnt, uint nFlags)
        {
            KeyboardEventContext context = StandardHostInterop.BuildKeyEventArgs(NativeParentFrame, nChar, nRepCnt, nFlags);
            if (context != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyDown(context);
                return context.Handled ? 1 : 0;
            }
            return 0;
        }

        internal void OnKeyUp(uint nChar, uint nRepCnt, uint nFlags)
        {
            KeyboardEventContext context = StandardHostInterop.BuildKeyEventArgs(NativeParentFrame, nChar, nRepCnt, nFlags);
            if (context != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyUp(context);
            }
        }

        internal void OnChar(uint nChar, uint nRepCnt, uint nFlags)
        {
            KeyboardPressEventContext context = StandardHostInterop.BuildKeyPressEventArgs(NativeParentFrame, nChar);
            if (context != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyPress(context);
            }
        }

        internal void OnSize(uint nType, int cx, int cy)
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (null != window)
            {
                System.Drawing.Size size = new System.Drawing.Size(cx, cy);
                window.Resize(size);
            }
        }

        internal void OnWindowStateChanged()
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (null != window)
            {
                WindowEvents windowEvents = window.Application.EventManager.WindowEvents;
                WindowEventContext context = new WindowEventContext(window);
                windowEvents.FireWindowStateChanged(context);
            }
        }

        /// <summary>
        /// Maximize and restore both report through the same state-changed event.
        /// </summary>
        internal void OnMaximize()
        {
            OnWindowStateChanged();
        }

        internal void OnRestore()
        {
            OnWindowStateChanged();
        }

        /// <summary>
        /// Copies the native WINDOWPOS field by field into the managed struct rather than
        /// reinterpreting memory, so the two layouts need not match.
        /// </summary>
        internal void OnWindowPosChanged(tagWINDOWPOS* lpwndpos)
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (null != window)
            {
                WindowEvents windowEvents = window.Application.EventManager.WindowEvents;
                WINDOWPOS windowPos = default(WINDOWPOS);
                windowPos.hwnd = new IntPtr(lpwndpos->hwnd);
                windowPos.hwndInsertAfter = new IntPtr(lpwndpos->hwndInsertAfter);
                windowPos.x = lpwndpos->x;
                windowPos.y = lpwndpos->y;
                windowPos.cx = lpwndpos->cx;
                windowPos.cy = lpwndpos->cy;
                windowPos.flags = (int)lpwndpos->flags;
                WindowPosEventContext context = new WindowPosEventContext(window, windowPos);
                windowEvents.FireWindowPosChanged(context);
            }
        }

        internal void OnFrameActivated(CFrameWnd* pFrame)
        {
            if (pFrame != null)
            {
                // The activated frame is assumed to be a standard host child frame; the cast is
                // unchecked.
                Window window = StandardHostInterop.GetChildFrameWindow((CStandardHostChildFrame*)pFrame);
                if (null != window)
                {
                    Command command = StandardHostApplicationProxy.Application.CommandManager.Commands[CommandNames.CommandActiveWindow];
                    if (command != null)
                    {
                        command.Execute(window);
                    }
                }
            }
        }

        internal void OnFrameDeactivated(CFrameWnd* pFrame)
        {
            if (pFrame != null)
            {
                Window window = StandardHostInterop.GetChildFrameWindow((CStandardHostChildFrame*)pFrame);
                if (null != window)
                {
                    Document document = window.Document;
                    if (document != null)
                    {
                        // Drawing is suspended around the deactivation event so handlers can
                        // change the document without repainting in between; DrawResume(false)
                        // ends the suspension.
                        document.DrawSuspend();
                        DocumentEventContext context = new DocumentEventContext(StandardHostApplicationProxy.Application, window, document, EventContextTiming.After);
                        StandardHostApplicationProxy.Application.EventManager.DocumentEvents.FireDocumentDeactivated(context);
                        document.DrawResume(false);
                    }
                }
            }
        }

        /// <summary>
        /// With no proxy the close is allowed, so a frame without managed state can always close.
        /// </summary>
        internal bool OnClose()
        {
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(NativeParentFrame);
            if (null != proxy)
            {
                return proxy.OnClose();
            }
            return true;
        }

        internal bool IsClosing()
        {
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(NativeParentFrame);
            if (null != proxy)
            {
                return proxy.IsClosing;
            }
            return false;
        }

        internal void* GetCursor()
        {
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(NativeParentFrame);
            if (null != proxy)
            {
                // Hands native code the cursor's handle; the cursor object stays owned by the
                // proxy.
                return proxy.Cursor.Handle.ToPointer();
            }
            return null;
        }

        /// <summary>
        /// Only drag-enter captures the data object pointer; drag-over reuses the stored pointer,
        /// so an over without a preceding enter sees a zero pointer.
        /// </summary>
        internal uint OnDragEnter(COleDataObject* pDataObject, uint dwKeyState, CPoint point)
        {
            DataObject = new IntPtr(pDataObject->GetIDataObject(1));
            return ProcessDragEvent(true);
        }

        internal uint OnDragOver(COleDataObject* pDataObject, uint dwKeyState, CPoint point)
        {
            return ProcessDragEvent(false);
        }

        private uint ProcessDragEvent(bool dragEnter)
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            uint effects = 0;
            DragAndDropEvents dragAndDropEvents = StandardHostApplicationProxy.Application.EventManager.DragAndDropEvents;
            if (null != dragAndDropEvents)
            {
                // Wraps the stored native pointer as a managed COM data object for each event; the
                // result is null if the object does not implement the COM IDataObject interface.
                ComIDataObject dataObject = Marshal.GetObjectForIUnknown(DataObject) as ComIDataObject;
                NativeDragAndDropArgs args = new NativeDragAndDropArgs(window, dataObject);
                if (dragEnter)
                {
                    dragAndDropEvents.ProcessDragEnter(args);
                }
                else
                {
                    dragAndDropEvents.ProcessDragOver(args);
                }
                // Returns the drop effects chosen by the handlers; when drag-and-drop events are
                // unavailable no effect is returned, which refuses the drop.
                effects = (uint)args.Effects;
            }
            return effects;
        }

        internal HBITMAP__* CreateImage(int nWidth, int nHeight)
        {
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(NativeParentFrame);
            if (proxy != null)
            {
                System.Drawing.Bitmap bitmap = proxy.CreateImage(nWidth, nHeight);
                if (bitmap == null)
                {
                    return null;
                }
                // GetHbitmap creates a new GDI bitmap that is not freed here, so the native caller
                // owns it and must delete it.
                return (HBITMAP__*)bitmap.GetHbitmap().ToPointer();
            }
            return null;
        }

        internal void SizeInPlaceTextBox(uint nType, int cx, int cy)
        {
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(NativeParentFrame);
            if (proxy != null)
            {
                proxy.SizeInPlaceTextBox((int)nType, cx, cy);
            }
        }

        internal bool IsActiveDocument()
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (window != null && window.Document != null)
            {
                // Reference comparison with the application's active document; a window without a
                // document never counts as active.
                return ReferenceEquals(window.Document, StandardHostApplicationProxy.Application.ActiveDocument);
            }
            return false;
        }

        internal void OnRenderRequestPended()
        {
            Window window = StandardHostInterop.GetChildFrameWindow(NativeParentFrame);
            if (null != window)
            {
                window.OnRenderRequestPended();
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CStandardHostInfoCenterInterop
    {
        public StandardHostInfoCenterProxyWrapper* m_pDotNetObject;

        /// <summary>
        /// Allocates the handle wrapper in unmanaged memory so the native info centre keeps a
        /// stable pointer; Destroy must release it.
        /// </summary>
        internal void Create(CStandardHostInfoCenter* pInfoCenter)
        {
            StandardHostInfoCenterProxy proxy = new StandardHostInfoCenterProxy(pInfoCenter);
            StandardHostInfoCenterProxyWrapper* wrapper = (StandardHostInfoCenterProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostInfoCenterProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            m_pDotNetObject = wrapper;
        }

        internal void Destroy()
        {
            StandardHostInfoCenterProxyWrapper* wrapper = m_pDotNetObject;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        private StandardHostInfoCenterProxy GetProxy()
        {
            if (m_pDotNetObject != null)
            {
                return m_pDotNetObject->Target;
            }
            return null;
        }

        internal void InitializeInfoCenter(HWND__* hParent)
        {
            StandardHostInfoCenterProxy proxy = GetProxy();
            if (proxy != null)
            {
                proxy.InitializeInfoCenter(hParent);
            }
        }

        /// <summary>
        /// Returns null when no proxy exists, so callers must allow for no info centre window.
        /// </summary>
        internal HWND__* GetInfoCenterHwnd()
        {
            StandardHostInfoCenterProxy proxy = GetProxy();
            if (proxy != null)
            {
                return proxy.GetInfoCenterHwnd();
            }
            return null;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CStandardHostMainFrameInterop
    {
        /// <summary>
        /// Window message identifiers used to tell hot-key presses from releases.
        /// </summary>
        private const uint WM_KEYDOWN = 0x0100;
        private const uint WM_KEYUP = 0x0101;

        public StandardHostMainFrameProxyWrapper* m_pDotNetObject;
        public CStandardHostMainFrame* m_pMainFrame;

        internal void Create(CStandardHostMainFrame* pMainFrame)
        {
            StandardHostMainFrameProxy proxy = new StandardHostMainFrameProxy(pMainFrame);
            StandardHostMainFrameProxyWrapper* wrapper = (StandardHostMainFrameProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostMainFrameProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            m_pDotNetObject = wrapper;
            m_pMainFrame = pMainFrame;
        }

        internal void Destroy()
        {
            StandardHostMainFrameProxyWrapper* wrapper = m_pDotNetObject;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        internal char* GetApplicationMenuKeyTip()
        {
            // Allocates an unmanaged copy of the key tip; the native caller must free it with the
            // matching global free, or it leaks on every call.
            IntPtr keyTip = Marshal.StringToHGlobalUni(Autodesk.Windows.ComponentManager.ApplicationMenu.KeyTip);
            return (char*)keyTip.ToPointer();
        }

        internal bool AreKeyTipsVisible()
        {
            return Autodesk.Windows.ComponentManager.AreKeyTipsVisible;
        }

        internal bool ProcessKeyTip(tagMSG* pMsg)
        {
            IntPtr hwnd = new IntPtr(pMsg->hwnd);
            // Message parameters are narrowed to int before wrapping, so on a 64-bit process only
            // the low 32 bits reach the ribbon.
            IntPtr lParam = new IntPtr((int)pMsg->lParam);
            IntPtr wParam = new IntPtr((int)pMsg->wParam);
            return Autodesk.Windows.ComponentManager.ProcessKey((uint)pMsg->message, wParam, lParam, hwnd);
        }

        /// <summary>
        /// Returns true only when a matching hot key was handled, so native code keeps translating
        /// the message otherwise. Hot keys are skipped while a drop-down control is open so typing
        /// inside it is not intercepted.
        /// </summary>
        internal bool PreTranslateHotKey(tagMSG* pMsg)
        {
            Application application = StandardHostApplicationProxy.Application;
            if (application.ControlManager.IsDropDownControlOpened)
            {
                return false;
            }
            // The message's virtual key plus the current Shift and Control state forms the lookup
            // key, so Control+S and S are distinct assignments.
            Keys keys = StandardHostInterop.ApplyModifierKeys((Keys)(int)pMsg->wParam);
            if (!application.HotKeyManager.HotKeyAssignments.ContainsKey(keys))
            {
                return false;
            }
            HotKeyAssignment assignment = application.HotKeyManager.HotKeyAssignments[keys];
            uint message = (uint)pMsg->message;
            if (message == WM_KEYDOWN)
            {
                Debug.Print("WM_KEYDOWN - " + assignment.CommandId);
                return application.HotKeyManager.HotKeyDown(assignment);
            }
            if (message == WM_KEYUP)
            {
                Debug.Print("WM_KEYUP - " + assignment.CommandId);
                return application.HotKeyManager.HotKeyUp(assignment);
            }
            // Other message types with a matching key are left to native processing.
            return false;
        }

        /// <summary>
        /// Loads a title suffix only for student or trial licences; any other usage type, or no
        /// licence service, returns false and leaves the string untouched.
        /// </summary>
        internal bool GetTitleSuffix(CString* strTitleSuffix)
        {
            Service service = StandardHostApplicationProxy.Application.ServiceManager.GetService(LicenseService.LicenseServiceType);
            if (service != null)
            {
                LicenseService licenseService = (LicenseService)service;
                if (licenseService != null)
                {
                    if (licenseService.UsageTypeEnum == LicenseService.EnumUsageType.Student)
                    {
                        // Numeric string resource identifiers are resolved from the native
                        // module's string table.
                        strTitleSuffix->LoadString(107u);
                        return true;
                    }
                    if (licenseService.UsageTypeEnum == LicenseService.EnumUsageType.Trial)
                    {
                        strTitleSuffix->LoadString(108u);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A main frame key down fires both a key-down and a key-press event for the same code, in
        /// that order.
        /// </summary>
        internal void OnKeyDown(uint nChar, uint nRepCnt, uint nFlags)
        {
            KeyboardEventContext keyContext = StandardHostInterop.BuildKeyEventArgs(m_pMainFrame, nChar, nRepCnt, nFlags);
            if (keyContext != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyDown(keyContext);
            }
            KeyboardPressEventContext pressContext = StandardHostInterop.BuildKeyPressEventArgs(m_pMainFrame, nChar);
            if (pressContext != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyPress(pressContext);
            }
        }

        internal void OnKeyUp(uint nChar, uint nRepCnt, uint nFlags)
        {
            KeyboardEventContext context = StandardHostInterop.BuildKeyEventArgs(m_pMainFrame, nChar, nRepCnt, nFlags);
            if (context != null)
            {
                StandardHostApplicationProxy.Application.EventManager.KeyboardEvents.FireKeyUp(context);
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CStandardHostRibbonControlBarInterop
    {
        /// <summary>
        /// Layout mode flags for docked bars and window-position flags used to mirror native
        /// visibility onto the ribbon.
        /// </summary>
        private const uint LM_HORZDOCK = 0x08;
        private const uint LM_VERTDOCK = 0x10;
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_HIDEWINDOW = 0x0080;

        public StandardHostRibbonControlBarProxyWrapper* m_pDotNetObject;
        /// <summary>
        /// Fixed buffers keep the metrics inline so this struct's size matches the native
        /// declaration; reordering or resizing them breaks native field access.
        /// </summary>
        public fixed int m_CachedBarMetrics[4];
        public CStandardHostRibbonControlBar* m_pHostRibbonControlBar;

        // metrics
        public fixed int m_floatingBarMetrics[5];

        internal void Create(CStandardHostRibbonControlBar* pRibbonControlBar)
        {
            m_CachedBarMetrics[0] = 0;
            m_CachedBarMetrics[1] = 0;
            m_CachedBarMetrics[2] = 0;
            m_CachedBarMetrics[3] = 0;
            // Default floating metrics; CalcDynamicLayout reads entries 1 and 2 as the floating
            // width and height, giving a 300 by 500 floating bar.
            m_floatingBarMetrics[0] = 300;
            m_floatingBarMetrics[1] = 300;
            m_floatingBarMetrics[2] = 500;
            m_floatingBarMetrics[3] = 500;
            m_floatingBarMetrics[4] = 300;
            StandardHostRibbonControlBarProxy proxy = new StandardHostRibbonControlBarProxy(pRibbonControlBar);
            StandardHostRibbonControlBarProxyWrapper* wrapper = (StandardHostRibbonControlBarProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostRibbonControlBarProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            m_pDotNetObject = wrapper;
            m_pHostRibbonControlBar = pRibbonControlBar;
        }

        internal void Destroy()
        {
            StandardHostRibbonControlBarProxyWrapper* wrapper = m_pDotNetObject;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        internal void OnSize(uint nType, int cx, int cy)
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                proxy.OnSize(nType, cx, cy);
            }
        }

        internal int OnCreate(tagCREATESTRUCTW* lpCreateStruct)
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                return proxy.OnCreate(lpCreateStruct);
            }
            // Returning -1 from creation tells the native window to fail creation when no proxy
            // exists.
            return -1;
        }

        internal void OnDestroy()
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                proxy.OnDestroy();
            }
        }

        internal void MainFrameMoved()
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                proxy.MainFrameMoved();
            }
        }

        internal void OnWindowPosChanged(tagWINDOWPOS* lpwndpos)
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                uint flags = (uint)lpwndpos->flags;
                // Show takes priority over hide if both flags are set; moves that set neither
                // leave ribbon visibility unchanged.
                if ((flags & SWP_SHOWWINDOW) != 0u)
                {
                    proxy.GetRibbonControl().Visibility = System.Windows.Visibility.Visible;
                }
                else if ((flags & SWP_HIDEWINDOW) != 0u)
                {
                    proxy.GetRibbonControl().Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        internal void EnableRibbonPanels(bool isEnabled)
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                proxy.GetRibbonControl().IsPanelEnabled = isEnabled;
            }
        }

        internal CSize* CalcDynamicLayout(CSize* result, int nLength, uint nMode)
        {
            // When neither docking flag is set the bar is floating and uses the cached floating
            // size; otherwise the native control bar computes the layout.
            if ((nMode & LM_HORZDOCK) == 0u && (nMode & LM_VERTDOCK) == 0u)
            {
                result->cx = m_floatingBarMetrics[1];
                result->cy = m_floatingBarMetrics[2];
                return result;
            }
            *result = ((CControlBar*)m_pHostRibbonControlBar)->CalcDynamicLayout(nLength, nMode);
            return result;
        }

        internal ThemeSetting GetCurrentTheme()
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                return proxy.GetCurrentTheme();
            }
            // Falls back to the light theme when no proxy exists.
            return ThemeSetting.Light;
        }

        internal void SetDockState(uint nDock)
        {
            StandardHostRibbonControlBarProxy proxy = StandardHostInterop.GetHostRibbonControlBarProxy(m_pHostRibbonControlBar);
            if (null != proxy)
            {
                proxy.SetDockState(nDock);
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct StandardHostSupportForStatusBarInterop
    {
        public StandardHostSupportForStatusBarProxyWrapper* m_pDotNetObject;
        public CStandardHostStatusBar* m_pStatusBar;

        internal void Create(CStandardHostStatusBar* pStatusBar)
        {
            StandardHostSupportForStatusBarProxy proxy = new StandardHostSupportForStatusBarProxy(pStatusBar);
            StandardHostSupportForStatusBarProxyWrapper* wrapper = (StandardHostSupportForStatusBarProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostSupportForStatusBarProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            m_pDotNetObject = wrapper;
            m_pStatusBar = pStatusBar;
        }

        internal void Destroy()
        {
            StandardHostSupportForStatusBarProxyWrapper* wrapper = m_pDotNetObject;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct StandardHostSupportForToolboxPanelsInterop
    {
        public StandardHostSupportForToolboxPanelsProxyWrapper* m_pSupportForToolboxPanelsProxy;
        public CStandardHostToolBoxPanelsManager* m_pPanelMgr;

        internal void Create(CStandardHostToolBoxPanelsManager* pPanelMgr)
        {
            StandardHostSupportForToolboxPanelsProxy proxy = new StandardHostSupportForToolboxPanelsProxy(pPanelMgr);
            StandardHostSupportForToolboxPanelsProxyWrapper* wrapper = (StandardHostSupportForToolboxPanelsProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostSupportForToolboxPanelsProxyWrapper));
            wrapper->Allocate();
            wrapper->Target = proxy;
            m_pSupportForToolboxPanelsProxy = wrapper;
            m_pPanelMgr = pPanelMgr;
        }

        internal void Destroy()
        {
            StandardHostSupportForToolboxPanelsProxyWrapper* wrapper = m_pSupportForToolboxPanelsProxy;
            IDisposable disposable = wrapper->Target;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            wrapper->Target = null;
            if (wrapper != null)
            {
                wrapper->Free();
                Marshal.FreeHGlobal((IntPtr)wrapper);
            }
        }

        internal void UpdatePanels()
        {
            StandardHostSupportForToolboxPanelsProxy proxy = StandardHostInterop.GetStandardHostSupportForToolboxPanelsProxy(m_pPanelMgr);
            if (null != proxy)
            {
                // The proxy is registered with its support object before the panels are updated,
                // so the update can reach the proxy through that support.
                proxy.Support.SetSupportForToolboxPanels(proxy);
                proxy.UpdatePanels();
            }
        }

        /// <summary>
        /// Every panel type reports a fixed 200 by 200 size.
        /// </summary>
        internal CSize* GetPanelSize(CSize* size, _StandardHostPanelType panelType)
        {
            size->cx = 200;
            size->cy = 200;
            return size;
        }

        /// <summary>
        /// Every panel type reports the docked state.
        /// </summary>
        internal _StandardHostPanelState GetPanelState(_StandardHostPanelType panelType)
        {
            return _StandardHostPanelState.Docked;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct HwndProgressBarInterop
    {
        /// <summary>
        /// Occupies the native vtable slot so the following field lines up with the native layout.
        /// </summary>
        public IntPtr m_pVtable;
        public CProgressCtrlEx* m_pFrameworkElement;

        internal void Create(CProgressCtrlEx* pProgressCtrl)
        {
            m_pFrameworkElement = pProgressCtrl;
        }

        internal void Destroy()
        {
        }

        internal void PopTooltip(MemoryInformation* pMemInfo)
        {
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (proxy != null)
            {
                proxy.GetMemoryInspector().GetProgressBarProxy().PopTooltip(pMemInfo);
            }
        }

        internal void CloseTooltip()
        {
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (proxy != null)
            {
                proxy.GetMemoryInspector().GetProgressBarProxy().CloseTooltip();
            }
        }

        /// <summary>
        /// Reports hidden when there is no application proxy or memory inspector.
        /// </summary>
        internal bool IsVisible()
        {
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (proxy == null)
            {
                return false;
            }
            MemoryInspector memoryInspector = proxy.GetMemoryInspector();
            if (memoryInspector != null)
            {
                return memoryInspector.GetProgressBarProxy().IsVisible;
            }
            return false;
        }

        internal void SetVisible(bool bVisible)
        {
            StandardHostApplicationProxy proxy = StandardHostInterop.GetHostApplicationProxy();
            if (proxy != null)
            {
                MemoryInspector memoryInspector = proxy.GetMemoryInspector();
                if (memoryInspector != null)
                {
                    memoryInspector.GetProgressBarProxy().IsVisible = bVisible;
                }
            }
        }
    }
}
