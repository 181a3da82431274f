/*
 * Plays the native standard host against the managed host proxies. The constructor places the
 * application interop, its proxy wrapper and a native application in unmanaged memory and installs
 * that application as afxCurrentWinApp, so interop calls can find the platform Application.
 * Helpers create child frames, main frames and ribbon bars whose native objects and interop blocks
 * point at each other, then the tests call the interop entry points and check the events or return
 * values on the managed side. Each test gets a fresh instance, and Dispose frees every block Alloc
 * handed out. The last test leaves blocks without proxies to check the fallback returns.
 */
extern alias UIHosts;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Windows;
using UIHosts::Autodesk.Catalyst.UI.Hosts;
using UIHosts::Autodesk.Catalyst.UI.Hosts.Objects.Standard;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using CFrameWnd = UIHosts::CFrameWnd;
using COleDataObject = UIHosts::COleDataObject;
using CPoint = UIHosts::CPoint;
using CSize = UIHosts::CSize;
using CStandardHostApplication = UIHosts::CStandardHostApplication;
using CStandardHostChildFrame = UIHosts::CStandardHostChildFrame;
using CStandardHostMainFrame = UIHosts::CStandardHostMainFrame;
using CStandardHostRibbonControlBar = UIHosts::CStandardHostRibbonControlBar;
using CStandardHostToolBoxPanelsManager = UIHosts::CStandardHostToolBoxPanelsManager;
using CString = UIHosts::CString;
using CWinApp = UIHosts::CWinApp;
using HWND__ = UIHosts::HWND__;
using Module1 = UIHosts::Module1;
using tagMSG = UIHosts::tagMSG;
using tagWINDOWPOS = UIHosts::tagWINDOWPOS;
using Window = Autodesk.Catalyst.Components.Framework.Objects.Window;

namespace Tests.StandardHost
{
    /// <summary>
    /// Plays the native standard host: each test runs a native application whose interop block
    /// holds the application proxy, and creates the frames and bars it calls with their interop blocks.
    /// </summary>
    public unsafe partial class StandardHostTests : IDisposable
    {
        /// <summary>
        /// Win32 virtual-key codes for the left Shift and right Control keys, which SetKeys marks
        /// as held.
        /// </summary>
        private const int VK_LSHIFT = 0xA0;
        private const int VK_RCONTROL = 0xA3;

        /// <summary>
        /// Every block Alloc hands out, freed together in Dispose.
        /// </summary>
        private readonly List<IntPtr> mBlocks = new List<IntPtr>();
        private readonly CStandardHostApplicationInterop* mAppInterop;

        /// <summary>
        /// Replaces the calling thread's keyboard state table, which key-state queries then read,
        /// so a test can make modifier keys look held.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetKeyboardState(byte[] lpKeyState);

        public StandardHostTests()
        {
            mAppInterop = Alloc<CStandardHostApplicationInterop>();
            mAppInterop->m_pDotNetObject = (StandardHostApplicationProxyWrapper*)Marshal.AllocHGlobal(sizeof(StandardHostApplicationProxyWrapper));
            // The wrapper is allocated before Target is set, so the interop block reaches the new
            // application proxy through it.
            mAppInterop->m_pDotNetObject->Allocate();
            mAppInterop->m_pDotNetObject->Target = new StandardHostApplicationProxy();
            CStandardHostApplication* app = Alloc<CStandardHostApplication>();
            app->m_pInterop = mAppInterop;
            // Makes the native application the current one, which the host code looks up to reach
            // the proxy; the last test clears it to check the no-application path.
            Module1.afxCurrentWinApp = (CWinApp*)app;
            // All keys start released, so modifiers from another test cannot reach this one.
            SetKeys();
        }

        public void Dispose()
        {
            // The interop block is destroyed while it is still allocated, and the global pointer
            // is cleared before the blocks are freed.
            mAppInterop->Destroy();
            Module1.afxCurrentWinApp = null;
            mBlocks.ForEach(Marshal.FreeHGlobal);
        }

        private static Application App
        {
            get { return StandardHostApplicationProxy.Application; }
        }

        /// <summary>
        /// AllocHGlobal does not zero memory, so each block is cleared: every pointer inside starts
        /// null, as the fallback test expects.
        /// </summary>
        private T* Alloc<T>() where T : unmanaged
        {
            T* block = (T*)Marshal.AllocHGlobal(sizeof(T));
            *block = default(T);
            mBlocks.Add((IntPtr)block);
            return block;
        }

        /// <summary>
        /// Each listed virtual key gets the high bit 0x80 set, meaning pressed; with no arguments
        /// all 256 keys are released.
        /// </summary>
        private static void SetKeys(params int[] keysDown)
        {
            byte[] state = new byte[256];
            foreach (int key in keysDown)
            {
                state[key] = 0x80;
            }
            SetKeyboardState(state);
        }

        /// <summary>
        /// The native frame and its interop point at each other; Create is given the native frame,
        /// which later comes back as NativeParentFrame.
        /// </summary>
        private CStandardHostChildFrameInterop* NewChildFrame()
        {
            CStandardHostChildFrame* frame = Alloc<CStandardHostChildFrame>();
            frame->m_pInterop = Alloc<CStandardHostChildFrameInterop>();
            frame->m_pInterop->Create(frame);
            return frame->m_pInterop;
        }

        private CStandardHostMainFrameInterop* NewMainFrame()
        {
            CStandardHostMainFrame* frame = Alloc<CStandardHostMainFrame>();
            frame->m_pInterop = Alloc<CStandardHostMainFrameInterop>();
            frame->m_pInterop->Create(frame);
            return frame->m_pInterop;
        }

        private CStandardHostRibbonControlBarInterop* NewRibbonBar()
        {
            CStandardHostRibbonControlBar* bar = Alloc<CStandardHostRibbonControlBar>();
            bar->m_pInterop = Alloc<CStandardHostRibbonControlBarInterop>();
            bar->m_pInterop->Create(bar);
            // After Create, OnCreate must return 0; the fallback test shows -1 when Create was
            // never called.
            Assert.Equal(0, bar->m_pInterop->OnCreate(null));
            return bar->m_pInterop;
        }

        /// <summary>
        /// Finds the platform Window that the frame's proxy holds, through the native parent frame.
        /// </summary>
        private static Window WindowOf(CStandardHostChildFrameInterop* frame)
        {
            return StandardHostInterop.GetChildFrameWindow(frame->NativeParentFrame);
        }

        [Fact]
        public void H1_ApplicationLifecycle()
        {
            Assert.True(mAppInterop->Initialize());
            Assert.True(App.IsInitialized);

            int lastCount = -1;
            bool timer = false;
            // The handler asks for more idle time while the count is below 2, so OnIdle(1) returns
            // 1 and OnIdle(2) returns 0.
            App.ApplicationEvents.OnApplicationEventIdle += context => { lastCount = context.Count; context.MoreIdleTimeNeeded = context.Count < 2; };
            App.ApplicationEvents.OnApplicationEventTimer += context => timer = true;
            Assert.Equal(1, mAppInterop->OnIdle(1));
            Assert.Equal(0, mAppInterop->OnIdle(2));
            Assert.Equal(2, lastCount);
            mAppInterop->OnTimer();
            Assert.True(timer);

            // Without a command-line manager asking to hide the splash screen, the call returns 0;
            // once one asks, it returns 1.
            Assert.Equal(0, mAppInterop->HideSplashScreen());
            App.CommandLineManager = new CommandLineManager { HideSplashScreen = true };
            Assert.Equal(1, mAppInterop->HideSplashScreen());

            App.ServiceManager.ApplicationService.TimeoutDate = new DateTime(2031, 4, 5);
            // The year, month and day come back as three ints in unmanaged memory that the caller
            // frees.
            int* date = mAppInterop->GetTimeoutDate();
            Assert.Equal(new[] { 2031, 4, 5 }, new[] { date[0], date[1], date[2] });
            Marshal.FreeHGlobal((IntPtr)date);

            mAppInterop->Deinitialize();
            Assert.False(App.IsInitialized);
        }

        [Fact]
        public void H2_MouseInputFromTheChildFrame()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            MouseEventContext moved = null;
            List<string> fired = new List<string>();
            MouseEvents events = App.EventManager.MouseEvents;
            events.OnMouseEventMove += context => moved = context;
            events.OnMouseEventWheel += context => fired.Add("wheel " + context.MouseEventArgs.Delta);
            events.OnMouseEventClick += context => fired.Add("click " + context.MouseEventArgs.Button);
            events.OnMouseEventUp += context => fired.Add("up " + context.MouseEventArgs.Button);

            // The Win32 flags for the left button (0x0001) and middle button (0x0010) become Left
            // | Middle.
            frame->OnMouseMove(0x0001 | 0x0010, new CPoint { x = 3, y = 4 });
            Assert.Same(WindowOf(frame), moved.Sender);
            Assert.Equal(MouseButtons.Left | MouseButtons.Middle, moved.MouseEventArgs.Button);
            Assert.Equal(new System.Drawing.Point(3, 4), moved.MouseEventArgs.Location);

            // Pending clicks and ups are sent once, tagged right and middle whatever the flags say.
            frame->OnMouseWheel(0, -120, new CPoint());
            // The pending click is sent once, so the second send fires nothing. The following up
            // fires without MouseUpPending being set and is reported as Right; after
            // MouseUpPending is set, the next up is reported as Middle. All of these calls pass
            // the left-button flag.
            frame->MouseClickPending = 1;
            frame->SendPendingMouseClick(0x0001, new CPoint());
            frame->SendPendingMouseClick(0x0001, new CPoint());
            frame->SendPendingMouseUp(0x0001, new CPoint());
            frame->MouseUpPending = 1;
            frame->SendPendingMouseUp(0x0001, new CPoint());
            Assert.Equal(new[] { "wheel -120", "click Right", "up Right", "up Middle" }, fired);
        }

        [Fact]
        public void H3_KeysTakeTheHeldModifiers()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            List<string> fired = new List<string>();
            KeyboardEvents events = App.EventManager.KeyboardEvents;
            events.OnKeyboardEventKeyDown += context => { fired.Add("down " + context.KeyEventArgs.KeyData); context.Handled = context.KeyEventArgs.KeyCode == Keys.A; };
            events.OnKeyboardEventKeyUp += context => fired.Add("up " + context.KeyEventArgs.KeyData);
            events.OnKeyboardEventKeyPress += context => fired.Add("press " + context.KeyPressEventArgs.KeyChar);

            // With Shift and Control held, A arrives as "A, Shift, Control", and the handler marks
            // it handled, so OnKeyDown returns 1. ShiftKey is not handled and returns 0.
            SetKeys(VK_LSHIFT, VK_RCONTROL);
            Assert.Equal(1, frame->OnKeyDown((uint)Keys.A, 1, 0));
            Assert.Equal(0, frame->OnKeyDown((uint)Keys.ShiftKey, 1, 0));
            // The keys are released first, so the up and press events carry no modifiers.
            SetKeys();
            frame->OnKeyUp((uint)Keys.A, 1, 0);
            frame->OnChar('a', 1, 0);
            // A key down on the main frame fires both a down event and a press event for B.
            NewMainFrame()->OnKeyDown((uint)Keys.B, 1, 0);
            Assert.Equal(new[] { "down A, Shift, Control", "down ShiftKey", "up A", "press a", "down B", "press B" }, fired);
        }

        [Fact]
        public void H3_HotKeysArePreTranslated()
        {
            CStandardHostMainFrameInterop* frame = NewMainFrame();
            HotKeyManager hotKeys = App.HotKeyManager;
            HotKeyAssignment save = new HotKeyAssignment { CommandId = "Save" };
            hotKeys.HotKeyAssignments[Keys.S | Keys.Control] = save;
            // 0x0100 is the Win32 key-down message, here for S.
            tagMSG msg = new tagMSG { message = 0x0100, wParam = (ulong)Keys.S };

            // Without Ctrl held, S alone matches no assignment. With Ctrl held, an open drop-down
            // still blocks the hot key; only once it closes is Save recorded.
            frame->PreTranslateHotKey(&msg);
            Assert.Null(hotKeys.LastHotKeyDown);
            SetKeys(VK_RCONTROL);
            App.ControlManager.IsDropDownControlOpened = true;
            frame->PreTranslateHotKey(&msg);
            Assert.Null(hotKeys.LastHotKeyDown);
            App.ControlManager.IsDropDownControlOpened = false;
            frame->PreTranslateHotKey(&msg);
            Assert.Same(save, hotKeys.LastHotKeyDown);
            // 0x0101 is the Win32 key-up message, which records the hot key release.
            msg.message = 0x0101;
            frame->PreTranslateHotKey(&msg);
            Assert.Same(save, hotKeys.LastHotKeyUp);
        }

        [Fact]
        public void H4_WindowSizeStatePositionCursorAndImage()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            int stateChanges = 0;
            WINDOWPOS position = default(WINDOWPOS);
            App.EventManager.WindowEvents.OnWindowEventWindowStateChanged += context => stateChanges++;
            App.EventManager.WindowEvents.OnWindowEventWindowPosChanged += context => position = context.WindowPos;

            // OnSize sets the platform window's size; maximize and restore each fire one state
            // change.
            frame->OnSize(0, 640, 480);
            Assert.Equal(new System.Drawing.Size(640, 480), WindowOf(frame).Size);
            frame->OnMaximize();
            frame->OnRestore();
            Assert.Equal(2, stateChanges);
            // Each WINDOWPOS field, the handle cast from 7 included, must reach the event
            // unchanged.
            tagWINDOWPOS pos = new tagWINDOWPOS { hwnd = (HWND__*)7, x = 1, y = 2, cx = 30, cy = 40, flags = 0x40 };
            frame->OnWindowPosChanged(&pos);
            Assert.Equal(new IntPtr(7), position.hwnd);
            Assert.Equal(new[] { 1, 2, 30, 40, 0x40 }, new[] { position.x, position.y, position.cx, position.cy, position.flags });

            // With a proxy behind the frame, the cursor and a 4 by 3 image are created; the
            // fallback test expects null for both.
            Assert.True(frame->GetCursor() != null);
            Assert.True(frame->CreateImage(4, 3) != null);
        }

        [Fact]
        public void H4_FrameActivationDeactivationAndClose()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            Window window = WindowOf(frame);
            Command activate = new Command();
            App.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandActiveWindow] = activate;
            // Activation runs the registered active-window command with the frame's window as its
            // argument.
            frame->OnFrameActivated((CFrameWnd*)frame->NativeParentFrame);
            Assert.Same(window, activate.ExecutedArgument);

            window.Document = new Document();
            App.ActiveDocument = window.Document;
            Assert.True(frame->IsActiveDocument());
            bool suspendedAfter = false;
            // During deactivation with After timing the document's drawing is suspended, and once
            // the event returns the suspension is lifted.
            App.EventManager.DocumentEvents.OnDocumentEventDeactivated += context => suspendedAfter = context.Document.IsDrawSuspended && context.Timing == EventContextTiming.After;
            frame->OnFrameDeactivated((CFrameWnd*)frame->NativeParentFrame);
            Assert.True(suspendedAfter);
            Assert.False(window.Document.IsDrawSuspended);

            bool cancel = true;
            // While a closing handler cancels, OnClose returns false and the frame is not closing;
            // once the handler allows it, both become true.
            App.EventManager.WindowEvents.OnWindowEventWindowClosing += context => context.Cancel = cancel;
            Assert.False(frame->OnClose());
            Assert.False(frame->IsClosing());
            cancel = false;
            Assert.True(frame->OnClose());
            Assert.True(frame->IsClosing());
        }

        [Fact]
        public void H5_DropEffectsComeFromTheHandlers()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            DataObject data = new DataObject("text");
            COleDataObject native = new COleDataObject { m_lpDataObject = Marshal.GetIUnknownForObject(data).ToPointer() };
            NativeDragAndDropArgs entered = null;
            App.EventManager.DragAndDropEvents.OnDragAndDropEventDragEnter += args => { entered = args; args.Effects = DragDropEffects.Copy; };
            App.EventManager.DragAndDropEvents.OnDragAndDropEventDragOver += args => args.Effects = DragDropEffects.Move | DragDropEffects.Scroll;

            // The enter handler's Copy comes back as 1. Move | Scroll comes back as 0x80000002
            // (Move is 2, Scroll is 0x80000000), and a null data object still reaches the over
            // handler.
            Assert.Equal(1u, frame->OnDragEnter(&native, 0, new CPoint()));
            Assert.Same(data, entered.DataObject);
            Assert.Same(WindowOf(frame), entered.Window);
            Assert.Equal(0x80000002u, frame->OnDragOver(null, 0, new CPoint()));
            Marshal.Release(new IntPtr(native.m_lpDataObject));
        }

        [Fact]
        public void H6_RibbonBarLayoutDockingAndKeyTips()
        {
            CStandardHostRibbonControlBarInterop* ribbon = NewRibbonBar();
            RibbonControl control = StandardHostInterop.GetHostRibbonControlBarProxy(ribbon->m_pHostRibbonControlBar).GetRibbonControl();
            ribbon->OnSize(0, 800, 120);
            ribbon->SetDockState(0xE81B);
            ribbon->EnableRibbonPanels(false);
            ribbon->MainFrameMoved();
            // Width and height reach the ribbon control as doubles; the dock state is stored as
            // given, and the panels are disabled.
            Assert.Equal(new[] { 800.0, 120.0 }, new[] { control.Width, control.Height });
            Assert.Equal(0xE81Bu, control.DockState);
            Assert.False(control.IsPanelEnabled);
            App.Theme = ThemeSetting.Dark;
            // The theme is read from the application, not stored in the bar.
            Assert.Equal(ThemeSetting.Dark, ribbon->GetCurrentTheme());

            // Floating uses the cached floating size; docked leaves the layout to the native bar.
            CSize size = default(CSize);
            // Flags 0 get 300 by 500; flags 0x08 leave the size at zero.
            ribbon->CalcDynamicLayout(&size, -1, 0);
            Assert.Equal(new[] { 300, 500 }, new[] { size.cx, size.cy });
            ribbon->CalcDynamicLayout(&size, -1, 0x08);
            Assert.Equal(new[] { 0, 0 }, new[] { size.cx, size.cy });
            // After OnDestroy the proxy no longer holds a ribbon control.
            ribbon->OnDestroy();
            Assert.Null(StandardHostInterop.GetHostRibbonControlBarProxy(ribbon->m_pHostRibbonControlBar).GetRibbonControl());

            CStandardHostMainFrameInterop* frame = NewMainFrame();
            ComponentManager.ApplicationMenu.KeyTip = "F";
            ComponentManager.AreKeyTipsVisible = true;
            // The key tip comes back as an unmanaged char buffer that the caller frees.
            char* keyTip = frame->GetApplicationMenuKeyTip();
            Assert.Equal("F", new string(keyTip));
            Marshal.FreeHGlobal((IntPtr)keyTip);
            Assert.True(frame->AreKeyTipsVisible());
        }

        [Fact]
        public void H6_RibbonVisibilityFollowsShowAndHideFlags()
        {
            CStandardHostRibbonControlBarInterop* ribbon = NewRibbonBar();
            RibbonControl control = StandardHostInterop.GetHostRibbonControlBarProxy(ribbon->m_pHostRibbonControlBar).GetRibbonControl();
            tagWINDOWPOS pos = new tagWINDOWPOS { flags = 0x0080 };
            // 0x0080 (hide) collapses the ribbon, and 0x0001 alone leaves it collapsed; with show
            // 0x0040 and hide both set, it becomes visible.
            ribbon->OnWindowPosChanged(&pos);
            Assert.Equal(System.Windows.Visibility.Collapsed, control.Visibility);
            pos.flags = 0x0001;
            ribbon->OnWindowPosChanged(&pos);
            Assert.Equal(System.Windows.Visibility.Collapsed, control.Visibility);
            pos.flags = 0x0040 | 0x0080;
            ribbon->OnWindowPosChanged(&pos);
            Assert.Equal(System.Windows.Visibility.Visible, control.Visibility);
        }

        [Fact]
        public void H7_TitleSuffixOnlyForStudentAndTrialLicences()
        {
            CStandardHostMainFrameInterop* frame = NewMainFrame();
            CString title = default(CString);
            // Without a licence service, and with a service of default usage, there is no suffix
            // and the string id stays 0; Student and Trial each load their own string id.
            Assert.False(frame->GetTitleSuffix(&title));
            LicenseService licence = new LicenseService();
            App.ServiceManager.AddService(LicenseService.LicenseServiceType, licence);
            Assert.False(frame->GetTitleSuffix(&title));
            Assert.Equal(0u, title.m_nLoadedStringId);
            licence.UsageTypeEnum = LicenseService.EnumUsageType.Student;
            Assert.True(frame->GetTitleSuffix(&title));
            Assert.Equal(107u, title.m_nLoadedStringId);
            licence.UsageTypeEnum = LicenseService.EnumUsageType.Trial;
            Assert.True(frame->GetTitleSuffix(&title));
            Assert.Equal(108u, title.m_nLoadedStringId);
        }

        [Fact]
        public void H8_PanelsInfoCenterAndProgressBar()
        {
            CStandardHostToolBoxPanelsManager* panels = Alloc<CStandardHostToolBoxPanelsManager>();
            panels->m_pInterop = Alloc<StandardHostSupportForToolboxPanelsInterop>();
            // UpdatePanels registers the panels proxy as the application service's toolbox panel
            // support; the default panel type gets a 200 by 200 docked panel.
            panels->m_pInterop->Create(panels);
            panels->m_pInterop->UpdatePanels();
            Assert.Same(StandardHostInterop.GetStandardHostSupportForToolboxPanelsProxy(panels), App.ServiceManager.ApplicationService.SupportForToolboxPanels);
            CSize size = default(CSize);
            panels->m_pInterop->GetPanelSize(&size, default(UIHosts::_StandardHostPanelType));
            Assert.Equal(new[] { 200, 200 }, new[] { size.cx, size.cy });
            Assert.Equal(UIHosts::_StandardHostPanelState.Docked, panels->m_pInterop->GetPanelState(default(UIHosts::_StandardHostPanelType)));
            panels->m_pInterop->Destroy();

            CStandardHostInfoCenterInterop* infoCenter = Alloc<CStandardHostInfoCenterInterop>();
            infoCenter->Create(null);
            // The info center must return the same non-null window handle on every call.
            infoCenter->InitializeInfoCenter((HWND__*)0x42);
            HWND__* infoCenterWindow = infoCenter->GetInfoCenterHwnd();
            Assert.True(infoCenterWindow != null && infoCenterWindow == infoCenter->GetInfoCenterHwnd());
            infoCenter->Destroy();

            HwndProgressBarInterop* progressBar = Alloc<HwndProgressBarInterop>();
            ProgressBarProxy shown = StandardHostInterop.GetHostApplicationProxy().GetMemoryInspector().GetProgressBarProxy();
            MemoryInformation information = default(MemoryInformation);
            progressBar->SetVisible(true);
            Assert.True(progressBar->IsVisible());
            // PopTooltip passes the memory information pointer to the memory inspector's progress
            // bar proxy, and CloseTooltip clears it again.
            progressBar->PopTooltip(&information);
            Assert.True(shown.Tooltip == &information);
            progressBar->CloseTooltip();
            Assert.True(shown.Tooltip == null);
        }

        [Fact]
        public void H8_HandleWrapperTargetsItsProxyUntilDestroyed()
        {
            CStandardHostChildFrameInterop* frame = NewChildFrame();
            StandardHostChildFrameProxy proxy = StandardHostInterop.GetHostChildFrameProxy(frame->NativeParentFrame);
            Assert.NotNull(proxy.Window);
            // Destroying the child frame detaches the window from its proxy.
            frame->Destroy();
            Assert.Null(proxy.Window);

            StandardHostChildFrameProxyWrapper wrapper = default(StandardHostChildFrameProxyWrapper);
            // A freshly allocated wrapper has no target, and freeing it a second time throws.
            wrapper.Allocate();
            Assert.Null(wrapper.Target);
            wrapper.Free();
            Assert.ThrowsAny<Exception>(() => wrapper.Free());
        }

        [Fact]
        public void BlocksWithoutProxyFallBack()
        {
            // These blocks are zeroed and never created, so no proxy stands behind them: keys go
            // unhandled (0), closing is allowed without the frame being marked closing, the cursor
            // and image are null, and the frame is not the active document.
            CStandardHostChildFrameInterop* frame = Alloc<CStandardHostChildFrameInterop>();
            frame->NativeParentFrame = Alloc<CStandardHostChildFrame>();
            Assert.Equal(0, frame->OnKeyDown((uint)Keys.A, 1, 0));
            Assert.True(frame->OnClose());
            Assert.False(frame->IsClosing());
            Assert.True(frame->GetCursor() == null && frame->CreateImage(1, 1) == null);
            Assert.False(frame->IsActiveDocument());

            CStandardHostRibbonControlBarInterop* ribbon = Alloc<CStandardHostRibbonControlBarInterop>();
            ribbon->m_pHostRibbonControlBar = Alloc<CStandardHostRibbonControlBar>();
            // Without Create, OnCreate returns -1 and the theme falls back to Light.
            Assert.Equal(-1, ribbon->OnCreate(null));
            Assert.Equal(ThemeSetting.Light, ribbon->GetCurrentTheme());
            Assert.True(Alloc<CStandardHostInfoCenterInterop>()->GetInfoCenterHwnd() == null);

            // With no current application there is no application proxy, so the progress bar
            // reports itself hidden.
            Module1.afxCurrentWinApp = null;
            Assert.Null(StandardHostInterop.GetHostApplicationProxy());
            Assert.False(Alloc<HwndProgressBarInterop>()->IsVisible());
        }
    }
}
