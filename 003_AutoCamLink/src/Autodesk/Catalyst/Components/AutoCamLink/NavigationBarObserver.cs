using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// The navigation bar's items.
    /// </summary>
    public class NavigationBar
    {
        /// <summary>
        /// Navigation bar items; cast by value from the native item tag.
        /// </summary>
        public enum eNavBarItems_t
        {
        }
    }

    /// <summary>
    /// Create a class that derives from this class. The navigation bar calls back through an
    /// instance of it when its buttons, flyouts and menus are used.
    /// </summary>
    public abstract class NavigationBarObserver : IDisposable
    {
        /// <summary>
        /// Native observer the navigation bar calls; its slot at byte 8 holds the handle to this
        /// observer.
        /// </summary>
        private unsafe NavBarObserverNative* _pObserver;

        protected unsafe NavigationBarObserver()
        {
            NavBarObserverNative* pNative = (NavBarObserverNative*)Module1.@new(12u);
            Module1.AllocateNavBarObserverHandle((NavBarObserverHandle*)((IntPtr)pNative + 8), this);
            _pObserver = pNative;
        }

        public abstract void OnButtonClicked(NavigationBar.eNavBarItems_t item);

        /// <summary>
        /// The item may be changed to the one the flyout applies to.
        /// </summary>
        public abstract bool OnButtonFlyoutPressed(ref NavigationBar.eNavBarItems_t item, int x, int y);

        public abstract bool OnCustomizationPressed(int x, int y);

        public abstract bool OnButtonContextMenu(ref NavigationBar.eNavBarItems_t item, int x, int y);

        public abstract void OnItemsPopulated();

        public abstract int OnMoreControlsPressed(int x, int y);

        public abstract void OnPositionChanged(bool dragged);

        internal static unsafe NavBarObserverNative* op_Implicit(NavigationBarObserver other)
        {
            return other._pObserver;
        }

        /// <summary>
        /// Frees the handle and the native observer once.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            NavBarObserverNative* pNative = _pObserver;
            if (pNative != null)
            {
                Module1.FreeNavBarObserverHandle((NavBarObserverHandle*)((IntPtr)pNative + 8));
                Module1.delete((void*)pNative);
                _pObserver = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
