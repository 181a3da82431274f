/*
 * Wraps a native pair of doubles through three pointers: one for reading, one for writing, and one
 * marking memory this object allocated and must free. Owned instances come from _makeVec through
 * the parameterless constructor, the ValueType constructor and the implicit conversion. Views into
 * memory held elsewhere, such as Box2's center and extent, take a parent and may be read-only.
 * Setters and assignments check the write pointer and throw InvalidOperationException on read-only
 * views, while getters and the conversions to Point2d and Vector2d read through the read pointer.
 * Disposal releases owned memory and clears the write pointer.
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

    public partial class Vector2 : IDisposable
    {
        /// <summary>
        /// A non-null parent means the memory belongs elsewhere, so _destroyFunction skips the
        /// release.
        /// </summary>
        private object _mpParent;
        /// <summary>
        /// Read pointer used by every getter and conversion; it is set by every constructor,
        /// including the read-only ones.
        /// </summary>
        private unsafe AutoCam.Vector2* _rNative;
        /// <summary>
        /// Write pointer; null means read-only, and every setter and assignment throws before
        /// touching memory.
        /// </summary>
        private unsafe AutoCam.Vector2* _pWriteNative;
        /// <summary>
        /// Non-null only for memory allocated by _makeVec, and the only pointer _destroyFunction
        /// ever releases.
        /// </summary>
        private unsafe AutoCam.Vector2* _pNative;

        /// <summary>
        /// Allocates 16 bytes, two doubles, and constructs them with 0.0. If ConstructVector2
        /// throws, constructed stays false and the finally block deletes the raw allocation. If
        /// allocation returns null, all three pointers end up null.
        /// </summary>
        private unsafe AutoCam.Vector2* _makeVec() 
        {
            AutoCam.Vector2* result;
            AutoCam.Vector2* test = (AutoCam.Vector2*)Module1.@new(16u);
            bool constructed = false;
            try 
            {
                if (null != test) 
                {
                    result = Module1.ConstructVector2(test, 0.0);
                }
                else 
                {
                    result = null;
                }
                constructed = true;
            }
            finally 
            {
                if (!constructed) 
                {
                    Module1.delete((void*)test);
                }
            }
            _pNative = result;
            _pWriteNative = result;
            return result;
        }

        /// <summary>
        /// Unparented yet not owned and not writable: _pNative stays null, so disposal never frees
        /// vec.
        /// </summary>
        internal unsafe Vector2(AutoCam.Vector2* vec) 
        {
            _mpParent = null;
            _rNative = vec;
            _pWriteNative = null;
            _pNative = null;
        }

        /// <summary>
        /// Allocates owned storage and then copies vec in; if the allocation returned null,
        /// op_Assign throws InvalidOperationException because the write pointer is null.
        /// </summary>
        internal unsafe Vector2(ValueType vec) 
        {
            _mpParent = null;
            _rNative = _makeVec();
            op_Assign(vec);
        }

        internal unsafe Vector2() 
        {
            _mpParent = null;
            _rNative = _makeVec();
        }

        /// <summary>
        /// A writable view: writes go straight into rNative's memory, and nothing is freed on
        /// dispose.
        /// </summary>
        internal unsafe Vector2(object pParent, AutoCam.Vector2* rNative) 
        {
            _mpParent = pParent;
            _rNative = rNative;
            _pWriteNative = rNative;
            _pNative = null;
        }

        /// <summary>
        /// The bool's value is never read; any call to this overload produces a read-only view.
        /// </summary>
        internal unsafe Vector2(object pParent, AutoCam.Vector2* rNative, bool readOnly) 
        {
            _mpParent = pParent;
            _rNative = rNative;
            _pWriteNative = null;
            _pNative = null;
        }

        /// <summary>
        /// Releases only owned, unparented memory by passing it to Module1.ConvertCursorPoint and
        /// then Module1.delete. The write pointer is cleared in every case, so later setters throw.
        /// </summary>
        private unsafe void _destroyFunction() 
        {
            if (null == _mpParent) 
            {
                AutoCam.Vector2* pt;
                AutoCam.Vector2* localPNative = _pNative;
                if (null != localPNative) 
                {
                    pt = localPNative;
                    Module1.ConvertCursorPoint(pt);
                    Module1.delete((void*)pt);
                    _pNative = null;
                }
            }
            _pWriteNative = null;
        }

        internal unsafe AutoCam.Vector2* nativeRef 
        {
            get 
            {
                AutoCam.Vector2* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                return pWriteNative;
            }
        }

        [SpecialName]
        public unsafe Vector2 op_Assign(Vector2 other) 
        {
            AutoCam.Vector2* local_reference;
            // The source is read through its read pointer, so copying from a read-only view is
            // allowed; only this target must be writable.
            AutoCam.Vector2* cur_of_reference = other._rNative;
            double val = *((double*)cur_of_reference);
            local_reference = _pWriteNative;
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            *((double*)local_reference) = val;
            val = ((double*)cur_of_reference)[1];
            if (null == local_reference) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            ((double*)local_reference)[1] = val;
            return this;
        }

        /// <summary>
        /// Copies the x and y of a Point2d or a Vector2d; throws when the target is read-only.
        /// </summary>
        [SpecialName]
        public unsafe Vector2 op_Assign(ValueType other) 
        {
            AutoCam.Vector2* pWriteNative = _pWriteNative;
            if (null == pWriteNative) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            // Any non-Point2d value is unboxed as a Vector2d, so another type or null throws after
            // the read-only check but before either double is written.
            if (other is Point2d)
            {
                Point2d point = (Point2d)other;
                *((double*)pWriteNative) = point.x;
                ((double*)pWriteNative)[1] = point.y;
            }
            else
            {
                Vector2d vector = (Vector2d)other;
                *((double*)pWriteNative) = vector.x;
                ((double*)pWriteNative)[1] = vector.y;
            }
            return this;
        }

        [SpecialName]
        internal unsafe Vector2 op_Assign(AutoCam.Vector2* other) 
        {
            AutoCam.Vector2* pWriteNative = _pWriteNative;
            if (null == pWriteNative) 
            {
                throw new InvalidOperationException("Can not modify a \"const\" object");
            }
            // Copies from a raw native vector via Module1.AssignVector2, after the same read-only
            // check as the other overloads.
            Module1.AssignVector2(pWriteNative, other);
            return this;
        }

        [SpecialName]
        public unsafe AutoCam.Vector2* op_Implicit() 
        {
            // Returns the read pointer, which Box2 passes to native queries; it may point to
            // read-only memory.
            AutoCam.Vector2* pNative = _rNative;
            return pNative;
        }

        public static implicit operator Vector2(ValueType other) 
        {
            // The result owns freshly allocated memory, so the caller is responsible for disposing
            // it.
            Vector2 result = new Vector2(other);
            return result;
        }

        public unsafe Point2d ToPoint2d() 
        {
            AutoCam.Vector2* pNative = _rNative;
            // Copies both doubles out by value; later writes to this Vector2 do not change the
            // returned point.
            Point2d result = new Point2d(*((double*)pNative), ((double*)pNative)[1]);
            return result;
        }

        public static unsafe implicit operator Point2d(Vector2 here) 
        {
            AutoCam.Vector2* pNative = here._rNative;
            Point2d result = new Point2d(*((double*)pNative), ((double*)pNative)[1]);
            return result;
        }

        public unsafe Vector2d ToVector2d() 
        {
            AutoCam.Vector2* pNative = _rNative;
            Vector2d result = new Vector2d(*((double*)pNative), ((double*)pNative)[1]);
            return result;
        }

        public static unsafe implicit operator Vector2d(Vector2 here) 
        {
            AutoCam.Vector2* pNative = here._rNative;
            Vector2d result = new Vector2d(*((double*)pNative), ((double*)pNative)[1]);
            return result;
        }

        public unsafe double x 
        {
            get 
            {
                // Reads through _rNative, so getters work on read-only views as well as writable
                // ones.
                double result = *((double*)_rNative);
                return result;
            }
            set 
            {
                AutoCam.Vector2* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                *((double*)pWriteNative) = value;
            }
        }

        public unsafe double y 
        {
            get 
            {
                double result = ((double*)_rNative)[1];
                return result;
            }
            set 
            {
                AutoCam.Vector2* pWriteNative = _pWriteNative;
                if (null == pWriteNative) 
                {
                    throw new InvalidOperationException("Can not modify a \"const\" object");
                }
                ((double*)pWriteNative)[1] = value;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) 
        {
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
