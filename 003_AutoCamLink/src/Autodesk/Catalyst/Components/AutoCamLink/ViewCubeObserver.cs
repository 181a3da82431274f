using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Create a class that derives from this class. The view cube calls back through an instance
    /// of it when one of its parts is clicked or dragged.
    /// </summary>
    public abstract class ViewCubeObserver : IDisposable
    {
        /// <summary>
        /// View cube parts; cast by value from the native part.
        /// </summary>
        public enum eViewCubePart_t
        {
        }

        /// <summary>
        /// Native observer the view cube calls; its slot at byte 8 holds the handle to this observer.
        /// </summary>
        private unsafe ViewCubeObserverNative* _pObserver;

        protected unsafe ViewCubeObserver()
        {
            ViewCubeObserverNative* pNative = (ViewCubeObserverNative*)Module1.@new(12u);
            Module1.AllocateViewCubeObserverHandle((ViewCubeObserverHandle*)((IntPtr)pNative + 8), this);
            _pObserver = pNative;
        }

        public abstract void OnClicked(eViewCubePart_t part);

        public abstract void OnDragBegin(eViewCubePart_t part);

        public abstract void OnDragEnd();

        internal static unsafe ViewCubeObserverNative* op_Implicit(ViewCubeObserver other)
        {
            return other._pObserver;
        }

        /// <summary>
        /// Frees the handle and the native observer once.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            ViewCubeObserverNative* pNative = _pObserver;
            if (pNative != null)
            {
                Module1.FreeViewCubeObserverHandle((ViewCubeObserverHandle*)((IntPtr)pNative + 8));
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
