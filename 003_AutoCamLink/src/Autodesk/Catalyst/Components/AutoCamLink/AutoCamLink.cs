/*
 * Managed wrappers give .NET code access to native camera-navigation structures: camera
 * parameters, application settings, an operation observer, a camera-operations object and 2D
 * icons. Most wrappers hold raw native pointers, and their properties either read and write at
 * fixed byte offsets or call Module1 helpers. A wrapper whose parent object is null owns its
 * native block and frees it on Dispose; one built with a parent is only a view and frees nothing.
 * Wrappers also pair a read pointer with a write pointer that may be null, and every mutator
 * checks the write pointer and throws InvalidOperationException when it is absent.
 */
using System;
using System.Runtime.InteropServices;

using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
  /// <summary>
  /// Wraps a native camera-parameters struct. Reads go through _pConst and writes through
  /// _pWritable. Ownership depends on _pParent: when it is null, this wrapper allocated the struct
  /// and must free it.
  /// </summary>
  unsafe public class CameraParameters : IDisposable
  {
    /// <summary>
    /// Non-null for views into a struct that another object owns; ReleaseNative leaves the struct
    /// alone in that case.
    /// </summary>
    private object _pParent;
    /// <summary>
    /// Read pointer. Every getter uses it, and it is set in every constructor.
    /// </summary>
    private AutoCam.CameraParameters* _pConst;
    /// <summary>
    /// Write pointer. When set it equals _pConst; when null, every setter and nativeRef throws.
    /// </summary>
    private AutoCam.CameraParameters* _pWritable;

    /// <summary>
    /// Makes an owned but read-only copy: the new struct is built from other, yet _pWritable stays
    /// null, so its setters throw.
    /// </summary>
    public CameraParameters(AutoCam.CameraParameters* other)
    {
      _pParent = null;
      _pWritable = null;
      // Allocates 184 bytes and constructs in place. If the allocation returns null, _pConst is
      // left null rather than an exception being raised.
      AutoCam.CameraParameters* ptr = (AutoCam.CameraParameters*)Module1.@new(184u);
      try
      {
        // If construction throws, the raw block is deleted before rethrowing, so a failed
        // constructor leaks nothing.
        _pConst = ((ptr != null) ? Module1.ConstructCameraParameters(ptr, other) : null);
      }
      catch
      {
        // Reached only when ConstructCameraParameters throws; ptr has not yet been stored in a
        // field.
        Module1.delete(ptr);
        throw;
      }
    }

    /// <summary>
    /// Makes an owned, writable, default-constructed struct. Both pointers are set to the same
    /// address.
    /// </summary>
    public CameraParameters()
    {
      _pParent = null;
      AutoCam.CameraParameters* ptr = (AutoCam.CameraParameters*)Module1.@new(184u);
      try
      {
        // Assigns both fields from one result, which keeps the rule that _pWritable is either null
        // or equal to _pConst.
        _pWritable = (_pConst = ((ptr != null) ? Module1.ConstructCameraParameters(ptr) : null));
      }
      catch
      {
        Module1.delete(ptr);
        throw;
      }
    }

    /// <summary>
    /// Read-only view of a struct held by pParent. Disposing it frees nothing because _pParent is
    /// non-null.
    /// </summary>
    internal CameraParameters(object pParent, AutoCam.CameraParameters* pParams)
    {
      _pParent = pParent;
      _pConst = pParams;
      _pWritable = null;
    }

    /// <summary>
    /// View of a parent's struct that can be made writable. With writable false it behaves like the
    /// two-argument overload.
    /// </summary>
    internal CameraParameters(object pParent, AutoCam.CameraParameters *pParams, bool writable)
    {
      _pParent = pParent;
      _pConst = pParams;
      // Reuses the same pointer for writing, so reads and writes hit the same memory.
      _pWritable = writable ? pParams : null;
    }

    /// <summary>
    /// Hands native callers the read pointer. It stays usable even when the wrapper is read-only.
    /// </summary>
    internal AutoCam.CameraParameters *op_Implicit()
    {
      return _pConst;
    }

    // By design _pConst == _pWritable or _pWritable == 0. 
    internal AutoCam.CameraParameters *nativeRef()
    {
      // Gives native callers the write pointer. It throws on read-only wrappers instead of
      // returning null.
      AutoCam.CameraParameters *p = _pWritable;
      if (null == p) {
        throw new InvalidOperationException("Can not modify a \"const\" object");
      }
      return p;
    }

    /// <summary>
    /// Copies every field from other into this struct one at a time: the vectors at offsets 24, 0,
    /// 72 and 48, and the scalars from 96 through 152. It reads other through its read pointer, so
    /// other may be read-only.
    /// </summary>
    internal CameraParameters op_Assign(CameraParameters other)
    {
      // Vectors are copied with AssignVector3, while the plain doubles, int and bool are copied
      // directly.
      Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)_pWritable) + 24), (AutoCam.Vector3*)((IntPtr)((void*)other._pConst) + 24));
      Module1.AssignVector3((AutoCam.Vector3*)_pWritable, (AutoCam.Vector3*)other._pConst);
      *(double*)((IntPtr)((void*)_pWritable) + 96) = *(double*)((IntPtr)((void*)other._pConst) + 96);
      *(double*)((IntPtr)((void*)_pWritable) + 104) = *(double*)((IntPtr)((void*)other._pConst) + 104);
      *(double*)((IntPtr)((void*)_pWritable) + 112) = *(double*)((IntPtr)((void*)other._pConst) + 112);
      *(double*)((IntPtr)((void*)_pWritable) + 120) = *(double*)((IntPtr)((void*)other._pConst) + 120);
      *(double*)((IntPtr)((void*)_pWritable) + 136) = *(double*)((IntPtr)((void*)other._pConst) + 136);
      *(double*)((IntPtr)((void*)_pWritable) + 128) = *(double*)((IntPtr)((void*)other._pConst) + 128);
      *(bool*)((IntPtr)((void*)_pWritable) + 148) = *(bool*)((IntPtr)((void*)other._pConst) + 148);
      // Vector at offset 72, which the pivot property also uses.
      Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)_pWritable) + 72), (AutoCam.Vector3*)((IntPtr)((void*)other._pConst) + 72));
      *(int*)((IntPtr)((void*)_pWritable) + 144) = *(int*)((IntPtr)((void*)other._pConst) + 144);
      *(double*)((IntPtr)((void*)_pWritable) + 152) = *(double*)((IntPtr)((void*)other._pConst) + 152);
      // Vector at offset 48, which the up property also uses. The method returns this so
      // assignments can be chained.
      Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)_pWritable) + 48), (AutoCam.Vector3*)((IntPtr)((void*)other._pConst) + 48));
      return this;
    }

    /// <summary>
    /// Whole-struct assignment from a raw native pointer, delegated to the native assignment
    /// routine instead of copying field by field.
    /// </summary>
    internal CameraParameters op_Assign(AutoCam.CameraParameters* other)
    {
      AutoCam.CameraParameters* _this = _pWritable;
      if (null == _this) {
        throw new InvalidOperationException("Can not modify a \"const\" object");
      }
      // Runs only after the write-pointer check, so a read-only wrapper's struct is never changed
      // here.
      Module1.AssignCameraParameters(_this, other);
      return this;
    }

    /// <summary>
    /// Frees the struct only when this wrapper owns it (_pParent null) and it has not already been
    /// freed. Repeated calls are harmless because the pointers are nulled.
    /// </summary>
    private void ReleaseNative()
    {
      // Views into a parent's struct skip this block entirely, so the parent's memory is never
      // deleted through a child.
      if (null == _pParent)
      {
        AutoCam.CameraParameters* p;
        AutoCam.CameraParameters* ptr = p = _pConst;
        if (ptr != null)
        {
          p = ptr;
          // The native release routine runs before the raw delete, so the struct's own cleanup
          // happens while its memory is still valid.
          Module1.ReleaseCameraParameters(p);
          Module1.delete((void*)p);
          // Clears both pointers, so a second Dispose or finalization finds _pConst null and does
          // nothing.
          _pWritable = (_pConst = null);
        }
      }
    }

    /// <summary>
    /// Finalization path. It does the same work as explicit disposal.
    /// </summary>
    private void FinalizeNative()
    {
      ReleaseNative();
    }

    /// <summary>
    /// Camera vector at offset 0. The getter returns a Vector3 that points into this struct, with
    /// this wrapper as its parent, rather than a copy.
    /// </summary>
    public Vector3 eye
    {
      get
      {
        AutoCam.CameraParameters *p = _pWritable;
        // Uses the write pointer when present. Otherwise it falls back to the read pointer, which
        // is the same address whenever both are set.
        return (null == p) ? new Vector3(this, (AutoCam.Vector3*)_pConst) : new Vector3(this, (AutoCam.Vector3*)p);
      }
      set
      {
        AutoCam.CameraParameters *p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        // Copies the incoming vector's native data into offset 0. For example, setting eye on a
        // wrapper made by the copy constructor throws before anything is written.
        Module1.AssignVector3((AutoCam.Vector3*)p, value.op_Implicit());
      }
    }

    public Vector3 center
    {
      get
      {
        AutoCam.CameraParameters* p = _pWritable;
        return (null == p) ? new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)_pConst) + 24)) : new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)p) + 24));
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)p) + 24), value.op_Implicit());
      }
    }

    public Vector3 up
    {
      get
      {
        AutoCam.CameraParameters* p = _pWritable;
        return (null == p) ? new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)_pConst) + 48)) : new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)p) + 48));
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)p) + 48), value.op_Implicit());
      }
    }

    public Vector3 pivot
    {
      get
      {
        AutoCam.CameraParameters* p = _pWritable;
        return (null == p) ? new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)_pConst) + 72)) : new Vector3(this, (AutoCam.Vector3*)((IntPtr)((void*)p) + 72));
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.AssignVector3((AutoCam.Vector3*)((IntPtr)((void*)p) + 72), value.op_Implicit());
      }
    }

    /// <summary>
    /// Each of the scalar properties below reads through _pConst at its own byte offset, and writes
    /// only after the write-pointer check.
    /// </summary>
    public double leftFOV
    {
      get
      {
        // Raw read at offset 96. The setter writes the same offset through _pWritable.
        return *(double*)((IntPtr)((void*)_pConst) + 96);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 96) = value;
      }
    }

    public double rightFOV
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 104);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 104) = value;
      }
    }

    public double topFOV
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 112);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 112) = value;
      }
    }

    public double bottomFOV
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 120);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 120) = value;
      }
    }

    public double orthoWidth
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 128);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 128) = value;
      }
    }

    public double orthoHeight
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 136);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 136) = value;
      }
    }

    /// <summary>
    /// Stored natively as an int at offset 144. The getter reinterprets it as the enum, and the
    /// setter casts the enum to int.
    /// </summary>
    public eProjectionType_t projectionType
    {
      get
      {
        // Values outside the enum's named members are returned as-is, because only a pointer cast
        // is applied.
        return *(eProjectionType_t*)((IntPtr)((void*)_pConst) + 144);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(int*)((IntPtr)((void*)p) + 144) = (int)value;
      }
    }

    public bool perspWithOrtho
    {
      get
      {
        return *(bool*)((IntPtr)((void*)_pConst) + 148);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(bool*)((IntPtr)((void*)p) + 148) = value;
      }
    }

    public double projTransition
    {
      get
      {
        return *(double*)((IntPtr)((void*)_pConst) + 152);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(double*)((IntPtr)((void*)p) + 152) = value;
      }
    }

    /// <summary>
    /// Unlike the raw offset fields, this one is computed and stored by Module1 helpers, so it may
    /// depend on several fields of the struct.
    /// </summary>
    public double horizontalFOV
    {
      get
      {
        // Delegates to the native getter with the read pointer.
        return Module1.GetHorizontalFOV(_pConst);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        // Delegates to the native setter, which decides which stored fields change.
        Module1.SetHorizontalFOV(p, value);
      }
    }

    public double verticalFOV
    {
      get
      {
        return Module1.GetVerticalFOV(_pConst);
      }
      set
      {
        AutoCam.CameraParameters* p = _pWritable;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.SetVerticalFOV(p, value);
      }
    }

    // IDisposable implementation
    protected virtual void Dispose(bool b)
    {
      // Both branches call ReleaseNative, so explicit disposal and finalization free exactly the
      // same owned struct.
      if (b)
      {
        ReleaseNative();
      }
      else
      {
        ReleaseNative();
      }
    }

    /// <summary>
    /// Standard dispose pattern: frees the owned struct, then removes this object from the
    /// finalizer queue.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

	/// <summary>
	/// Non-owning view of a native application-parameters struct. It has no Dispose, and none of
	/// its setters checks for const access, so every settable field can be written through any
	/// instance.
	/// </summary>
	unsafe public class ApplicationParameters
	{
		private object _mpParent;
		/// <summary>
		/// Points into memory owned elsewhere. This class never frees it.
		/// </summary>
		private AutoCam.ApplicationParameters* _rNative;

		internal ApplicationParameters(object pParent, AutoCam.ApplicationParameters* rParams)
		{
			_mpParent = pParent;
			_rNative = rParams;
		}

		/// <summary>
		/// Goes through Module1 helpers, unlike the other scalar fields here, which are raw offset
		/// reads and writes.
		/// </summary>
		public double FlyMoveMultiplier
		{
			get
			{
				// Native getter taking the struct pointer.
				return Module1.GetFlyMoveMultiplier(_rNative);
			}
			set
			{
				Module1.SetFlyMoveMultiplier(_rNative, value);
			}
		}

		/// <summary>
		/// Raw double at offset 8. The remaining scalar properties follow this pattern at their own
		/// offsets.
		/// </summary>
		public double flyTurnMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 8);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 8) = value;
			}
		}

		public int flyDeadZoneRadius
		{
			get
			{
				return *(int*)((IntPtr)((void*)_rNative) + 16);
			}
			set
			{
				*(int*)((IntPtr)((void*)_rNative) + 16) = value;
			}
		}

		public double flyRampUpRadius
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 24);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 24) = value;
			}
		}

		public bool flyPlanarMotion
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 32);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 32) = value;
			}
		}

		public double panMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 64);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 64) = value;
			}
		}

		public double lookMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 72);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 72) = value;
			}
		}

		public double orbitMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 80);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 80) = value;
			}
		}

		public double dollyMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 88);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 88) = value;
			}
		}

		public double heightMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 96);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 96) = value;
			}
		}

		public double slideMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 104);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 104) = value;
			}
		}

		public double zoomSensitivity
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 112);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 112) = value;
			}
		}

		public double zoomMinLimit
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 120);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 120) = value;
			}
		}

		public bool zoomMinLimitMotion
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 128);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 128) = value;
			}
		}

		public double zoomMinLimitMultiplier
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 136);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 136) = value;
			}
		}

		public double zoomBackDistance
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 144);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 144) = value;
			}
		}

		public int zoomOutSnapSize
		{
			get
			{
				return *(int*)((IntPtr)((void*)_rNative) + 152);
			}
			set
			{
				*(int*)((IntPtr)((void*)_rNative) + 152) = value;
			}
		}

		public int zoomInSnapSize
		{
			get
			{
				return *(int*)((IntPtr)((void*)_rNative) + 156);
			}
			set
			{
				*(int*)((IntPtr)((void*)_rNative) + 156) = value;
			}
		}

		public bool zoomSenseReversed
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 160);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 160) = value;
			}
		}

		public bool lookInvertVerticalAxis
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 161);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 161) = value;
			}
		}

		/// <summary>
		/// Read-only property, but the returned ArrayDouble3 points into the live struct at offset
		/// 168 with this object as parent, not into a copy.
		/// </summary>
		public ArrayDouble3 sceneUpDirection
		{
			get
			{
				// Offsets for the direction and center arrays are fixed. A change in the native
				// layout would require changing each constant here.
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 168));
			}
		}

		public ArrayDouble3 sceneFrontDirection
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 192));
			}
		}

		/// <summary>
		/// World directions sit at offsets 1608 and 1632, far from the scene directions at 168 and
		/// 192.
		/// </summary>
		public ArrayDouble3 worldUpDirection
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 1608));
			}
		}

		public ArrayDouble3 worldFrontDirection
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 1632));
			}
		}

		public double sceneScale
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 216);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 216) = value;
			}
		}

		public double sceneBoundRadius
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 224);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 224) = value;
			}
		}

		public ArrayDouble3 sceneBoundCenter
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 544));
			}
		}

		public double globalBoundRadius
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 576);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 576) = value;
			}
		}

		public ArrayDouble3 globalBoundCenter
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 896));
			}
		}

		public double ucsBoundRadius
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 920);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 920) = value;
			}
		}

		public ArrayDouble3 ucsBoundCenter
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 1240));
			}
		}

		public double selectedBoundRadius
		{
			get
			{
				return *(double*)((IntPtr)((void*)_rNative) + 1264);
			}
			set
			{
				*(double*)((IntPtr)((void*)_rNative) + 1264) = value;
			}
		}

		public ArrayDouble3 selectedBoundCenter
		{
			get
			{
				return new ArrayDouble3(this, (double*)((IntPtr)((void*)_rNative) + 1584));
			}
		}

		/// <summary>
		/// Returns a view of the camera struct embedded at offset 1664. It is built with the
		/// read-only constructor, so its setters and nativeRef throw InvalidOperationException.
		/// </summary>
		public CameraParameters homeCamera
		{
			get
			{
				// Passes this as parent, so disposing the returned CameraParameters never frees
				// the embedded struct.
				return new CameraParameters(this, (AutoCam.CameraParameters*)((IntPtr)((void*)_rNative) + 1664));
			}
		}

		public bool preserveOrbitUpDirection
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1848);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1848) = value;
			}
		}

		public bool alignOrbitUpDirection
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1849);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1849) = value;
			}
		}

		public bool constrainOrbitHorizontal
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1850);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1850) = value;
			}
		}

		public bool constrainOrbitVertical
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1851);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1851) = value;
			}
		}

		public bool lockToSelection
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1976);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1976) = value;
			}
		}

		public bool autoSwitchProjection
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1977);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1977) = value;
			}
		}

		public bool toolSelectionSensitivity
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1978);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1978) = value;
			}
		}

		public bool useProjectionTransitions
		{
			get
			{
				return *(bool*)((IntPtr)((void*)_rNative) + 1979);
			}
			set
			{
				*(bool*)((IntPtr)((void*)_rNative) + 1979) = value;
			}
		}

		/// <summary>
		/// Plain int at offset 1980, with viewportHeight next to it at 1984. Neither setter checks
		/// the range.
		/// </summary>
		public int viewportWidth
		{
			get
			{
				return *(int*)((IntPtr)((void*)_rNative) + 1980);
			}
			set
			{
				*(int*)((IntPtr)((void*)_rNative) + 1980) = value;
			}
		}

		public int viewportHeight
		{
			get
			{
				return *(int*)((IntPtr)((void*)_rNative) + 1984);
			}
			set
			{
				*(int*)((IntPtr)((void*)_rNative) + 1984) = value;
			}
		}
	}

  public abstract partial class OperationObserver : IDisposable
  {
    /// <summary>
    /// Explicit disposal calls ReleaseHandleAndNative and finalization calls ReleaseNative. The two paths do different native
    /// work.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
      // Explicit disposal frees the GC handle before deleting the native object, so the handle
      // slot is read while the memory is still valid.
      if (b)
      {
        ReleaseHandleAndNative();
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Non-null when the native observer belongs to another object. Both release methods then do
    /// nothing.
    /// </summary>
    private object _pParent;
    /// <summary>
    /// Native observer pointer. It is set to null after deletion, so later release calls become
    /// no-ops.
    /// </summary>
    private unsafe AutoCam.OperationObserver *_observerNative;

    // Overrideable functions. No default implementation.
    public abstract void OnBeginOperation(eOperationType_t type, CameraParameters camera);
    /// <summary>
    /// deltaTime is passed through from the caller unchanged. The camera argument is a
    /// CameraParameters wrapper.
    /// </summary>
    public abstract void OnPerformOperation(eOperationType_t type, double deltaTime, CameraParameters camera);
    public abstract void OnEndOperation(eOperationType_t type);

    /// <summary>
    /// Wraps a native observer owned by pParent. Neither release method touches it.
    /// </summary>
    internal unsafe OperationObserver(object pParent, AutoCam.OperationObserver *pObserver)
      {_pParent = pParent;_observerNative = pObserver;}

    /// <summary>
    /// With _pParent null, disposing this wrapper deletes pObserver, so this overload takes
    /// ownership of the native observer.
    /// </summary>
    internal unsafe OperationObserver(AutoCam.OperationObserver *pObserver)
      {_pParent = null;_observerNative = pObserver;}

    /// <summary>
    /// Static conversion returning the native pointer. It yields null after the wrapper has been
    /// disposed or finalized.
    /// </summary>
    internal unsafe static AutoCam.OperationObserver* op_Implicit(OperationObserver other)
    {
      return other._observerNative;
    }

    /// <summary>
    /// Creates the native observer the toolkit calls back through. Its slot at byte 4 holds a
    /// handle to this observer, which keeps it alive until Dispose.
    /// </summary>
    protected unsafe OperationObserver()
    {
      _pParent = null;
      // Allocates the 8-byte native observer block that the handle slot at byte 4 lives in.
      OperationObserverNative* pNative = (OperationObserverNative*)Module1.@new(8u);
      // Stores a handle to this managed object inside the native block, so the handle is tied to
      // this wrapper until ReleaseHandleAndNative frees it.
      Module1.InitObserverHandle((GcHandleSlot*)((IntPtr)pNative + 4), this);
      _observerNative = (AutoCam.OperationObserver*)pNative;
    }

    /// <summary>
    /// Frees the handle to this observer, then the native observer it owns.
    /// </summary>
    private unsafe void ReleaseHandleAndNative()
    {
      // Same ownership and null checks as ReleaseNative, so calling it again after disposal does
      // nothing.
      if (null == _pParent && null != _observerNative)
      {
        // The handle is freed first because ReleaseNative deletes the block that contains it.
        Module1.FreeGcHandle((GcHandleSlot*)((IntPtr)_observerNative + 4));
        ReleaseNative();
      }
    }

    /// <summary>
    /// Frees the native observer this wrapper owns; one held by a parent is left alone.
    /// </summary>
    private unsafe void ReleaseNative()
    {
      // Only owned, not-yet-freed observers are deleted.
      if (null == _pParent && null != _observerNative)
      {
        // Deletes the whole block, including the handle slot at byte 4. On the finalizer path that
        // slot is not freed first.
        Module1.delete((void*)_observerNative);
        _observerNative = null;
      }
    }
  }

  unsafe public partial class CameraOps : IDisposable
  {
    /// <summary>
    /// Runs the full release and suppresses finalization.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Exposes the native object as the camera-operations type. The result is null after Dispose.
    /// </summary>
    internal unsafe AutoCam.CameraOperations *op_Implicit()
    {
      return (AutoCam.CameraOperations*)_pCamOps;
    }

    /// <summary>
    /// Allocates 2424 bytes and constructs the native camera-operations object in place, giving it
    /// this wrapper.
    /// </summary>
    public CameraOps()
    {
      // A null allocation leaves _pCamOps null instead of throwing.
      CameraOperationsNative* ptr = (CameraOperationsNative*)Module1.@new(2424u);
      try
      {
        // If construction throws, the raw block is deleted and the exception rethrown, so a failed
        // constructor leaks nothing.
        _pCamOps = ((ptr != null) ? Module1.CameraOperationsNative_Construct(ptr, this) : null);
      }
      catch
      {
        Module1.delete(ptr);
        throw;
      }
    }

    /// <summary>
    /// Write-only. The document is stored in a handle slot at offset 2384 inside the native object
    /// rather than in a managed field.
    /// </summary>
    public ModelDocument ModelDocument
    {
      set
      {
        // Dispose later frees this slot, so a document set here remains referenced until the
        // wrapper is disposed.
        Module1.SetGcHandleDocument((DocumentHandleSlot*)((IntPtr)((void*)_pCamOps) + 2384), value);
      }
    }

    /// <summary>
    /// Convenience overload that updates every operation type.
    /// </summary>
    public bool UpdateOperationParams(Int32 cursorX, Int32 cursorY)
    {
      return UpdateOperationParams(cursorX, cursorY, eOperationType_t.All);
    }

    /// <summary>
    /// Updates the parameters of the given operation type from the cursor position.
    /// </summary>
    public bool UpdateOperationParams(Int32 cursorX, Int32 cursorY, eOperationType_t type)
    {
      // The managed enum value is cast directly to the native operation type, so both must keep
      // the same numeric values.
      return Module1.CameraOperations_UpdateOperationParams((AutoCam.CameraOperations*)_pCamOps, cursorX, cursorY, (AutoCam.OperationType)type);
    }

    /// <summary>
    /// Both paths free the document and CameraOps handles and then the native object, once.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
      // Copies the pointer locally, and the null check makes a second Dispose a no-op.
      CameraOperationsNative* p = _pCamOps;
      if (p != null)
      {
        // Frees the document slot at 2384 and the CameraOps handle at 2388 before deleting the
        // block that holds them.
        Module1.FreeDocumentHandle((DocumentHandleSlot*)((IntPtr)((void*)p) + 2384));
        Module1.FreeCameraOpsHandle((CameraOpsHandle*)((IntPtr)((void*)p) + 2388));
        Module1.delete((void*)p);
        _pCamOps = null;
      }
    }

    /// <summary>
    /// Empty virtual hook that subclasses override. The base does nothing.
    /// </summary>
    public virtual void OnBeginShot()
    {
    }

    public virtual void OnEndShot()
    {
    }

    /// <summary>
    /// Empty in the base class, as is RecalculateGlobalBounds below. Overrides supply the bounds
    /// work.
    /// </summary>
    public virtual void RecalculateSelectionBounds()
    {
    }

    public virtual void RecalculateGlobalBounds()
    {
    }

    /// <summary>
    /// Owned native object. It is null after Dispose or if the constructor's allocation returned
    /// null.
    /// </summary>
    private unsafe CameraOperationsNative* _pCamOps;
  }

  unsafe public partial class Icon2D : IDisposable
  {
    /// <summary>
    /// Every constructor sets this field, and ReleaseNative frees nothing regardless.
    /// </summary>
    private object _pParent;
    /// <summary>
    /// Write pointer. It is null for read-only icons, and then every mutator throws.
    /// </summary>
    private AutoCam.Icon2D* _pIcon;
    /// <summary>
    /// Read pointer used by every getter. It is always set from the constructor argument.
    /// </summary>
    private AutoCam.Icon2D* _pConstIcon;

    /// <summary>
    /// Read-only view: _pIcon stays null, so every setter, SetSize and Move throws.
    /// </summary>
    internal Icon2D(object parent, AutoCam.Icon2D* pIcon)
    {
      _pParent = parent;
      _pIcon = null;
      _pConstIcon = pIcon;
    }

    /// <summary>
    /// With writable true, both pointers refer to the same native icon.
    /// </summary>
    internal Icon2D(object parent, AutoCam.Icon2D* pIcon, bool writable)
    {
      _pParent = parent;
      _pIcon = writable ? pIcon : null;
      _pConstIcon = pIcon;
    }

    /// <summary>
    /// Finalization path. It calls the empty ReleaseNative, so nothing native happens.
    /// </summary>
    private void FinalizeNative()
    {
      ReleaseNative();
    }

    /// <summary>
    /// An Icon2D never owns its native icon (every constructor takes a parent), so nothing is
    /// freed.
    /// </summary>
    private void ReleaseNative()
    {
    }

    public double Width
    {
      get
      {
        // Width, Height and Opacity come from Module1 getters rather than raw offsets.
        return Module1.GetIconWidth(_pConstIcon);
      }
    }

    public double Height
    {
      get
      {
        return Module1.GetIconHeight(_pConstIcon);
      }
    }

    public Box2 Bounds
    {
      get
      {
        // Wraps the native bounds returned for the read pointer in a Box2 whose parent is this
        // icon.
        return new Box2(this, Module1.GetIconBounds(_pConstIcon));
      }
      set
      {
        // Guard shared by all icon mutators: a null write pointer means the icon is read-only.
        AutoCam.Icon2D *p = _pIcon;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.SetIconBounds(p, value.op_Implicit());
      }
    }

    /// <summary>
    /// Sets both dimensions in one native call, after the const check.
    /// </summary>
    public void SetSize(double width, double height)
    {
      AutoCam.Icon2D *p = _pIcon;
      if (null == p) {
        throw new InvalidOperationException("Can not modify a \"const\" object");
      }
      Module1.SetIconSize(p, width, height);
    }

    public void Move(Vector2 delta)
    {
      AutoCam.Icon2D *p = _pIcon;
      if (null == p) {
        throw new InvalidOperationException("Can not modify a \"const\" object");
      }
      // Moves the icon by delta through the native helper. The caller supplies only the offset.
      Module1.MoveIcon(p, delta.op_Implicit());
    }

    public Vector2 Position
    {
      get
      {
        return new Vector2(this, Module1.GetIconPosition(_pConstIcon));
      }
      set
      {
        AutoCam.Icon2D *p = _pIcon;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.SetIconPosition(p, value.op_Implicit());
      }
    }

    public double Opacity
    {
      get
      {
        return Module1.GetIconOpacity(_pConstIcon);
      }
      set
      {
        AutoCam.Icon2D *p = _pIcon;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        Module1.SetIconOpacity(p, value);
      }
    }

    /// <summary>
    /// Returns its result by writing into coords rather than as a return value. location is passed
    /// as a read pointer and coords through its nativeRef.
    /// </summary>
    public void GetIcon2DCoords(Vector2 location, Vector2 coords)
    {
      // Uses the read pointer, so it works on read-only icons too.
      Module1.GetIconCoords(_pConstIcon, location.op_Implicit(), coords.nativeRef);
    }

    public bool Visible
    {
      get
      {
        // Raw bool at offset 8 of the native icon. The setter writes the same offset through
        // _pIcon.
        return *(bool*)((IntPtr)((void*)_pConstIcon) + 8);
      }
      set
      {
        AutoCam.Icon2D *p = _pIcon;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(bool*)((IntPtr)((void*)p) + 8) = value;
      }
    }

    // IDisposable implementation
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
      // Both branches call the empty ReleaseNative, so Dispose only suppresses finalization.
      if (b)
      {
        ReleaseNative();
      }
      else
      {
        ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

  unsafe public partial class DynamicIcon2D : Icon2D
  {
    /// <summary>
    /// Hides the base class's pointer fields of the same names, with the derived native type. The
    /// base's own copies are set separately by the base constructor.
    /// </summary>
    private AutoCam.DynamicIcon2D* _pConstIcon;
    private AutoCam.DynamicIcon2D* _pIcon;

    /// <summary>
    /// Read-only view of a native icon held by parent, like the two-argument Icon2D constructor.
    /// </summary>
    internal DynamicIcon2D(object parent, AutoCam.DynamicIcon2D* pIcon) : base(parent, (AutoCam.Icon2D*)pIcon)
    {
      // Stores the same pointer the base received, so base getters and these getters read the same
      // icon.
      _pConstIcon = pIcon;
      _pIcon = null;
    }

    /// <summary>
    /// Returns the derived-type read pointer, not the base one.
    /// </summary>
    internal unsafe AutoCam.DynamicIcon2D* op_Implicit()
    {
      return _pConstIcon;
    }

    /// <summary>
    /// Throws unless _pIcon is set. For instances from the constructor shown, _pIcon is null, so
    /// this throws.
    /// </summary>
    internal unsafe AutoCam.DynamicIcon2D* nativeRef()
    {
      AutoCam.DynamicIcon2D* p = _pIcon;
      if (null == p) {
        throw new InvalidOperationException("Can not modify a \"const\" object");
      }
      return p;
    }

    /// <summary>
    /// Native getter with no setter, so the ID cannot be changed through this wrapper.
    /// </summary>
    public int ID
    {
      get
      {
        return Module1.GetDynamicIconID(_pConstIcon);
      }
    }

    /// <summary>
    /// Raw bool at offset 72 of the native dynamic icon. The setter requires the write pointer like
    /// every other mutator.
    /// </summary>
    public bool flip
    {
      get
      {
        // Reads through this class's read pointer rather than the base's, though both hold the
        // same address.
        return *(bool*)((IntPtr)((void*)_pConstIcon) + 72);
      }
      set
      {
        AutoCam.DynamicIcon2D *p = _pIcon;
        if (null == p) {
          throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        *(bool*)((IntPtr)((void*)p) + 72) = value;
      } 
    }
  }

  /// <summary>
  /// Immutable managed value holder with no native state and nothing to dispose.
  /// </summary>
  public class SnapshotRequest
  {
    private Camera m_camera;
    private int m_width;
    private int m_height;
    private int m_id;

    /// <summary>
    /// Stores the arguments unchecked: zero or negative sizes, a null camera and any id are kept as
    /// given.
    /// </summary>
    public SnapshotRequest(int width, int height, Camera camera, int id)
    {
      m_width = width;
      m_height = height;
      m_camera = camera;
      m_id = id;
    }

    public Camera Camera { get { return m_camera; } }
    public int Width     { get { return m_width;  } }
    public int Height    { get { return m_height; } }
    public int ID { get { return m_id; } }
  }
}
