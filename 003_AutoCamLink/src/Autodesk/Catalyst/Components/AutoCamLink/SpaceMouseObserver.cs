using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// Settings of the 3D controller (space mouse).
    /// </summary>
    public class SpaceMouseParameters
    {
        /// <summary>
        /// Navigation modes; cast by value from the native mode.
        /// </summary>
        public enum eNavigationMode_t
        {
        }
    }

    /// <summary>
    /// Create a class that derives from this class. The 3D controller calls back through an
    /// instance of it with its motion, keys and navigation mode.
    /// </summary>
    public abstract class SpaceMouseObserver : IDisposable
    {
        /// <summary>
        /// Native observer the 3D controller calls; m_pThisObserver holds the handle to this
        /// observer.
        /// </summary>
        private unsafe SpaceMouseObserverNative* _pObserver;

        protected unsafe SpaceMouseObserver()
        {
            SpaceMouseObserverNative* pNative = (SpaceMouseObserverNative*)Module1.@new((uint)sizeof(SpaceMouseObserverNative));
            *pNative = default(SpaceMouseObserverNative);
            Module1.AllocateSpaceMouseHandle(&pNative->m_pThisObserver, this);
            _pObserver = pNative;
        }

        public abstract void On3DControllerInputChange(double transX, double transY, double transZ, double rotX, double rotY, double rotZ);

        public abstract void On3DControllerKeyDown(int keyCode);

        public abstract void On3DControllerKeyUp(int keyCode);

        public abstract void On3DControllerNavigationModeChanged(SpaceMouseParameters.eNavigationMode_t newMode);

        internal static unsafe SpaceMouseObserverNative* op_Implicit(SpaceMouseObserver other)
        {
            return other._pObserver;
        }

        /// <summary>
        /// Frees the handle and the native observer once.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            SpaceMouseObserverNative* pNative = _pObserver;
            if (pNative != null)
            {
                Module1.FreeSpaceMouseHandle(&pNative->m_pThisObserver);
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
