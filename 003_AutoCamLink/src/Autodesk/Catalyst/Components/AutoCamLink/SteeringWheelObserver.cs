using System;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// The steering wheel.
    /// </summary>
    public class SteeringWheel
    {
        /// <summary>
        /// Wheel types; cast by value from the native wheel type.
        /// </summary>
        public enum eWheelType_t
        {
        }
    }

    /// <summary>
    /// Create a class that derives from this class. The steering wheel calls back through an
    /// instance of it when it is activated, clicked, dragged or closed, and for its keys and
    /// welcome menu.
    /// </summary>
    public abstract class SteeringWheelObserver : IDisposable
    {
        /// <summary>
        /// Wheel zones; cast by value from the native zone.
        /// </summary>
        public enum eSteeringWheelZone_t
        {
        }

        /// <summary>
        /// Welcome menu parts; cast by value from the native part.
        /// </summary>
        public enum eWelcomeMenuPart_t
        {
        }

        /// <summary>
        /// Native observer the steering wheel calls; m_pThisObserver holds the handle to this
        /// observer.
        /// </summary>
        private unsafe SteeringWheelObserverNative* _pObserver;

        protected unsafe SteeringWheelObserver()
        {
            SteeringWheelObserverNative* pNative = (SteeringWheelObserverNative*)Module1.@new((uint)sizeof(SteeringWheelObserverNative));
            *pNative = default(SteeringWheelObserverNative);
            Module1.AllocateSteeringWheelHandle(&pNative->m_pThisObserver, this);
            _pObserver = pNative;
        }

        public abstract void OnActivated(SteeringWheel.eWheelType_t type);

        public abstract void OnClosed();

        public abstract void OnClicked(eSteeringWheelZone_t zone);

        public abstract void OnDragBegin(eSteeringWheelZone_t zone);

        public abstract void OnDragEnd();

        public abstract void OnKeyDown(eKeyID_t key);

        public abstract void OnKeyUp(eKeyID_t key);

        public abstract void OnWelcomeClicked(eWelcomeMenuPart_t part);

        public abstract void OnWelcomeClosed();

        public abstract void OnWelcomeEntered();

        public abstract void OnWelcomeExited();

        internal static unsafe SteeringWheelObserverNative* op_Implicit(SteeringWheelObserver other)
        {
            return other._pObserver;
        }

        /// <summary>
        /// Frees the handle and the native observer once.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
        {
            SteeringWheelObserverNative* pNative = _pObserver;
            if (pNative != null)
            {
                Module1.FreeSteeringWheelHandle(&pNative->m_pThisObserver);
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
