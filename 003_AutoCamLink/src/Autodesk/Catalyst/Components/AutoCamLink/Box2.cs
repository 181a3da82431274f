/*
 * Wraps a native box through a read pointer and a write pointer, where the write pointer is null
 * for read-only boxes. The center is viewed as a Vector2 at byte offset 0 and the extent at byte
 * offset 16. Their getters hand out Vector2 views into that memory with this box as parent,
 * writable or read-only to match the box, while their setters copy a given Vector2 in through
 * Module1.AssignVector2. The queries pass the read pointer to native helpers, so they also work on
 * read-only boxes. The native box is destroyed and deleted only when no parent is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    using System;

    public class Box2 : IDisposable
    {
        /// <summary>
        /// When non-null, another object owns the native box and this wrapper never destroys it.
        /// </summary>
        private object _pParent;
        /// <summary>
        /// Writable pointer; null marks a read-only box, and every mutating path checks it first.
        /// </summary>
        private unsafe AutoCam.Box2* _pNative;
        /// <summary>
        /// Read pointer, set in both constructors and used for queries and for the ownership check
        /// during destruction.
        /// </summary>
        private unsafe AutoCam.Box2* _pConstNative;

        internal unsafe Box2(object parent, AutoCam.Box2* b) 
        {
            _pParent = parent;
            _pConstNative = b;
            _pNative = b;
        }

        /// <summary>
        /// The bool's value is never read: any call to this overload yields a read-only box,
        /// because only _pConstNative is set.
        /// </summary>
        internal unsafe Box2(object parent, AutoCam.Box2* b, bool readOnly) 
        {
            _pParent = parent;
            _pConstNative = b;
            _pNative = null;
        }

        [SpecialName]
        internal unsafe AutoCam.Box2* op_Implicit() 
        {
            AutoCam.Box2* pConstNative = _pConstNative;
            return pConstNative;
        }

        /// <summary>
        /// Handed to native code that writes through it; read-only boxes throw here instead of
        /// giving out a pointer.
        /// </summary>
        internal unsafe AutoCam.Box2* nativeRef 
        {
            get 
            {
                AutoCam.Box2* pNative = _pNative;
                if (null == pNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                return pNative;
            }
        }

        private unsafe void _destroyFunction() 
        {
            // Only an unparented box owns its memory. Both pointers are cleared afterwards, so a
            // second Dispose finds null and does nothing.
            if (null == _pParent) 
            {
                AutoCam.Box2* pBox;
                AutoCam.Box2* localPNative = _pConstNative;
                if (null != localPNative) 
                {
                    pBox = localPNative;
                    Module1.DestroyBox2(pBox, 0u);
                    Module1.delete((void*)pBox);
                    _pNative = null;
                    _pConstNative = null;
                }
            }
        }

        public unsafe Vector2 center 
        {
            get 
            {
                AutoCam.Box2* pNative = _pNative;
                Vector2 result;
                if (null != pNative) 
                {
                    // The view has this box as parent, so disposing the returned Vector2 leaves
                    // the box's memory alone.
                    result = new Vector2(this, (AutoCam.Vector2*)pNative);
                }
                else 
                {
                    result = new Vector2(this, (AutoCam.Vector2*)_pConstNative, true);
                }
                return result;
            }
            set 
            {
                AutoCam.Box2* pNative = _pNative;
                if (null == pNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                // Copies the two doubles of value into the box's first Vector2 slot; value itself
                // is not retained.
                Module1.AssignVector2((AutoCam.Vector2*)pNative, value.op_Implicit());
            }
        }

        public unsafe Vector2 extent 
        {
            get 
            {
                AutoCam.Box2* pNative = _pNative;
                Vector2 result;
                if (null != pNative) 
                {
                    // The extent is the second Vector2 in the box: 16 bytes are two doubles past
                    // the base, so with the box at address A, x is read from A+16 and y from A+24.
                    result = new Vector2(this, (AutoCam.Vector2*)((byte*)pNative + 16));
                }
                else 
                {
                    result = new Vector2(this, (AutoCam.Vector2*)((byte*)_pConstNative + 16), true);
                }
                return result;
            }
            set 
            {
                AutoCam.Box2* pNative = _pNative;
                if (null == pNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                Module1.AssignVector2((AutoCam.Vector2*)((byte*)pNative + 16), value.op_Implicit());
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsPointInside(Vector2 point) 
        {
            bool result = Module1.Box2IsPointInside(_pConstNative, point.op_Implicit());
            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetLocalCoords(Vector2 point, Vector2 pointLocal) 
        {
            // pointLocal is written through its nativeRef, so passing a read-only Vector2 throws
            // InvalidOperationException before the native call runs.
            bool result = Module1.Box2GetLocalCoords(_pConstNative, point.op_Implicit(), pointLocal.nativeRef);
            return result;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        {
            // Both branches run the same release, so finalization and explicit disposal free the
            // box under the same parent rule.
            if (disposing) 
            {
                _destroyFunction();
            }
            if (!disposing) 
            {
                _destroyFunction();
            }
        }
        public void Dispose() 
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
