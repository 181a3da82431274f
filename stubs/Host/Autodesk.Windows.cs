// Stand-in for the platform's ribbon toolkit: the component manager (application window, application
// menu key tip, key tips), the ribbon control and the info centre.
using System;

namespace Autodesk.Windows
{
    public static partial class ComponentManager
    {
        public static IntPtr ApplicationWindow { get; set; }
        public static ApplicationMenu ApplicationMenu { get; } = new ApplicationMenu();
        public static bool AreKeyTipsVisible { get; set; }

        public static bool ProcessKey(uint message, IntPtr wParam, IntPtr lParam, IntPtr hwnd)
        {
            return false;
        }
    }

    public partial class ApplicationMenu
    {
        public string KeyTip { get; set; }
    }

    public partial class RibbonControl
    {
        public System.Windows.Visibility Visibility { get; set; }
        public bool IsPanelEnabled { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public uint DockState { get; set; }

        public void UpdateLayout()
        {
        }
    }

    public partial class InfoCenter
    {
        private readonly System.Windows.Forms.Control mControl = new System.Windows.Forms.Control();

        public InfoCenter(IntPtr parentHandle)
        {
            ParentHandle = parentHandle;
        }

        public IntPtr ParentHandle { get; }

        /// <summary>The control's window, created when first asked for.</summary>
        public IntPtr Handle { get { return mControl.Handle; } }
    }
}
