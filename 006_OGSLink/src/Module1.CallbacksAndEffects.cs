internal partial class Module1 {
    /// <summary>
    /// Tears down only the camera parameters block at byte offset 8 of the entry. The 4-byte value
    /// at offset 0, written by ConstructCameraEntry, is not touched here.
    /// </summary>
    internal static unsafe void DestroyCameraEntry(std.lz* self) {
        DestroyCameraParameters((AutoCam.CameraParameters*)((nint)self + 8));
    }

    internal static unsafe void qss(std.bxl* self) {
        // Reinterprets self as OGS.Objects.uh and forwards to tck; qst below does the same for the
        // bxm type.
        tck((OGS.Objects.uh*)self);
    }

    internal static unsafe void qst(std.bxm* self) {
        tck((OGS.Objects.uh*)self);
    }

    internal static unsafe void CameraEntries_push(std.fi* self, std.kf* _Val) {
        // The queue is cast straight to the deque type with no offset, so the deque occupies the
        // start of the queue object and the push is a plain push_back.
        CameraEntryDeque_push_back((std.gn*)self, _Val);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CameraEntries_empty(std.fi* self) {
        // Emptiness depends only on the int at byte offset 16 being zero. No other field of the
        // container is read.
        return (byte)(*(int*)((nint)self + 16) == 0 ? 1 : 0) != 0;
    }

    internal static unsafe std.kf* qta(std.fi* self) {
        // Forwards to qte on the underlying deque; the queue adds no bookkeeping of its own.
        return qte((std.gn*)self);
    }

    internal static unsafe void CameraEntries_pop(std.fi* self) {
        // Pop likewise delegates to qtf on the deque at offset 0.
        qtf((std.gn*)self);
    }

    /// <summary>
    /// Copies the two 4-byte fields at offsets 0 and 4 from _Right and returns self, so assignments
    /// can be chained.
    /// </summary>
    internal static unsafe std.bxn* qtc(std.bxn* self, std.bxn* _Right) {
        *(int*)self = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        return self;
    }

    internal static unsafe void CameraEntryDequeIterator_dtor(std.bxp* self) {
        // Destroying the iterator orphans it through the shared iterator base, unlinking it from
        // the container it was adopted by.
        Iterator_orphan((std._Iterator_base12*)self);
    }

    internal static unsafe void CameraEntryDequeConstIterator_dtor(std.bxq* self) {
        // Same teardown as the mutable iterator: the const iterator is orphaned through its base.
        Iterator_orphan((std._Iterator_base12*)self);
    }

    internal static unsafe uint CameraEntryDeque_max_size(std.gn* self) {
        // The size limit comes from the allocator stored at byte offset 20 inside the deque, not
        // from the deque's own fields.
        return Allocator_MaxSize((std.iv*)((nint)self + 20));
    }

    internal static unsafe void CameraEntryDequeConstIterator_adopt(std.bxq* self, std.gn* _Pdeque) {
        // Registers the const iterator with the deque through the container base, pairing with the
        // orphaning done in the iterator destructors.
        Iterator_adopt((std._Iterator_base12*)self, (std._Container_base12*)_Pdeque);
    }

    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Point3d ToPoint3d(AutoCam.Vector3* ptSrc) {
        Autodesk.Catalyst.Components.Core.Math.Point3d result = default;
        // The source is read as three consecutive doubles at offsets 0, 8 and 16 and passed to set
        // in that order.
        result.@set(*(double*)ptSrc, *(double*)((nint)ptSrc + 8), *(double*)((nint)ptSrc + 16));
        return result;
    }

    internal static unsafe Autodesk.Catalyst.Components.Core.Math.Vector3d ToVector3d(AutoCam.Vector3* ptSrc) {
        Autodesk.Catalyst.Components.Core.Math.Vector3d result = default;
        // Same read as ToPoint3d: three doubles at offsets 0, 8 and 16, producing a Vector3d
        // instead of a Point3d.
        result.@set(*(double*)ptSrc, *(double*)((nint)ptSrc + 8), *(double*)((nint)ptSrc + 16));
        return result;
    }

    internal static unsafe std.bxn* qtv(std.bxn* result, std.bxl* _Right) {
        *(int*)result = tch((OGS.Objects.uh*)_Right);
        *(int*)((nint)result + 4) = *(int*)((nint)_Right + 4);
        return result;
    }

    internal static unsafe std.kf* qtw(std.kf* _Arg) {
        // Returns its argument unchanged. qtx, qty, qtz, qua, qud, que, qug and qui are the same
        // pass-through for their own pointer types.
        return _Arg;
    }

    internal static unsafe OGS.Devices.ARenderTexture** qtx(OGS.Devices.ARenderTexture** _Arg) {
        return _Arg;
    }

    internal static unsafe OGS.Devices.ATarget** qty(OGS.Devices.ATarget** _Arg) {
        return _Arg;
    }

    internal static unsafe std.kf* qtz(std.kf* _Arg) {
        return _Arg;
    }

    internal static unsafe OGS.Devices.ATarget** qua(OGS.Devices.ATarget** _Arg) {
        return _Arg;
    }

    internal static unsafe std.kf* ConstructCameraEntry(std.kf* self, OGS.Devices.ATarget** _Val1, AutoCam.CameraParameters* _Val2) {
        *(int*)self = *(int*)_Val1;
        // The parameters are copied through CopyCameraParameters rather than byte-copied, so the
        // entry holds its own parameters and later changes to _Val2 do not reach it.
        CopyCameraParameters((AutoCam.CameraParameters*)((nint)self + 8), _Val2);
        return self;
    }

    internal static unsafe std.kf* CopyCameraEntry(std.kf* self, std.kf* _Right) {
        *(int*)self = *(int*)_Right;
        CopyCameraParameters((AutoCam.CameraParameters*)((nint)self + 8), (AutoCam.CameraParameters*)((nint)_Right + 8));
        return self;
    }

    internal static unsafe OGS.Objects.uh* qud(OGS.Objects.uh* _Arg) {
        return _Arg;
    }

    internal static unsafe OGS.Devices.ATarget** que(OGS.Devices.ATarget** _Arg) {
        return _Arg;
    }

    internal static unsafe OGS.Objects.uh* qug(OGS.Objects.uh* _Arg) {
        return _Arg;
    }

    internal static unsafe std.bxr* construct_pair(std.bxr* self, OGS.Objects.uh* _Val1, OGS.Devices.ATarget** _Val2) {
        *(int*)self = tch(_Val1);
        *(int*)((nint)self + 4) = *(int*)_Val2;
        return self;
    }

    internal static unsafe AutoCam.CameraParameters* qui(AutoCam.CameraParameters* _Arg) {
        return _Arg;
    }

    internal static unsafe std.lz* ConstructCameraEntry(std.lz* self, OGS.Devices.ATarget** _Val1, AutoCam.CameraParameters* _Val2) {
        *(int*)self = *(int*)_Val1;
        CopyCameraParameters((AutoCam.CameraParameters*)((nint)self + 8), _Val2);
        return self;
    }

    internal static void qul() {
        // Caches the result of svt in the static jki. qum, qyf, qyg, qyj, qyk, qzi and qzj follow
        // the same pattern, storing svt or svs results in other statics.
        jki = svt();
    }

    internal static void qum() {
        jkg = svs();
    }

    /// <summary>
    /// Matches only exact unit axes, with z tested before y and before x. Anything else, such as
    /// (0, 0.707, 0.707), falls back to PositiveZ. An up vector that is off-axis or not normalised
    /// therefore always yields the XY plane.
    /// </summary>
    internal static Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation GetFloorPlaneOrientation(Autodesk.Catalyst.Components.Core.Math.Vector3d up) {
        if (up.z.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveZ;
        }

        if (up.z.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeZ;
        }

        if (up.y.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveY;
        }

        if (up.y.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeY;
        }

        if (up.x.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveX;
        }

        if (up.x.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeX;
        }

        return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveZ;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool qvc(char* name) {
        // Forwards the name unchanged to qva and returns its answer.
        return qva(name);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool qvf() {
        // jlu turns the check into a one-time evaluation: once it is set, every later call returns
        // true at once.
        if (jlu) {
            return true;
        }

        // Because && short-circuits, qve runs only when qvd returns true.
        var result = qvd() && qve() ? 1 : 0;
        // jlu is set only after both calls return, so if qvd or qve throws, the next call
        // evaluates again.
        jlu = true;
        return (byte)result != 0;
    }

    internal static unsafe void qxo(Autodesk.Catalyst.Components.OGSLink.DrawManager* self, OGS.Devices.ADrawContext* dc) {
        // The int at offset 4 remembers the last value tkn returned for a draw context. The
        // members at offsets 8 and 12 are reset only when that value changes, so calling twice
        // with the same context resets once.
        if (!(*(int*)((nint)self + 4) == (nint)tkn(dc))) {
            vau((OGS.Objects.aew*)((nint)self + 8), 0);
            urk((OGS.Objects.vj*)((nint)self + 12), 0);
            *(int*)((nint)self + 4) = tkn(dc);
        }
    }

    internal static unsafe OGS.Objects.IClone* SetZParametersCallback_Clone(Autodesk.Catalyst.Components.OGSLink.SetZParametersCallback* self) {
        // Allocates the 20-byte callback object with OperatorNew before constructing it in place.
        var memory = (Autodesk.Catalyst.Components.OGSLink.SetZParametersCallback*)OperatorNew(20U);
        Autodesk.Catalyst.Components.OGSLink.SetZParametersCallback* result;
        var constructed = false;
        try {
            if (memory != null) {
                // If construction throws, constructed is still false and the finally block
                // releases memory through OperatorDelete, so the allocation does not leak. A null
                // allocation skips construction and returns null.
                result = SetZParametersCallback_Construct(memory);
            } else {
                result = null;
            }

            // The flag is set only after the constructor returns normally; a successful clone must
            // not be freed by the finally block.
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate* <void*, void>)&OperatorDelete, memory);
            }
        }

        void* clone;
        if (result != null) {
            // The IClone interface sits at byte offset 16 in the object, so the pointer is
            // adjusted. The null check keeps a failed allocation returning null instead of the
            // address 16.
            clone = (void*)((nint)result + 16);
        } else {
            clone = null;
        }

        return (OGS.Objects.IClone*)clone;
    }

    internal static unsafe OGS.Objects.IClone* EchoFragmentParamsCallback_Clone(Autodesk.Catalyst.Components.OGSLink.EchoFragmentParamsCallback* self) {
        // Same allocate, construct and unwind pattern as SetZParametersCallback_Clone, also with a
        // 20-byte object.
        var memory = (Autodesk.Catalyst.Components.OGSLink.EchoFragmentParamsCallback*)OperatorNew(20U);
        Autodesk.Catalyst.Components.OGSLink.EchoFragmentParamsCallback* result;
        var constructed = false;
        try {
            if (memory != null) {
                result = EchoFragmentParamsCallback_Construct(memory);
            } else {
                result = null;
            }

            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate* <void*, void>)&OperatorDelete, memory);
            }
        }

        void* clone;
        if (result != null) {
            // As in the other clone, the returned pointer is the IClone subobject at offset 16,
            // and null stays null.
            clone = (void*)((nint)result + 16);
        } else {
            clone = null;
        }

        return (OGS.Objects.IClone*)clone;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool qxz(Autodesk.Catalyst.Components.OGSLink.EchoFragmentParamsCallback* self, OGS.Graphics.ScriptInterpreter* interp, OGS.Objects.UString* __unnamed001, OGS.Objects.UString* __unnamed002, OGS.Objects.UString* __unnamed003) {
        return true;
    }

    internal static unsafe string ToManagedString(ATL.wm* other) {
        // The char pointer is read from offset 0 of other, and the new string copies its bytes up
        // to the terminating zero, so the result does not depend on other afterwards.
        return new string((sbyte*)*(int*)other);
    }

    internal static void qyf() {
        jth = svt();
    }

    internal static void qyg() {
        jtf = svs();
    }

    internal static void qyj() {
        juf = svt();
    }

    internal static void qyk() {
        jud = svs();
    }

    internal static unsafe OGS.ey* TextureFunction_GetPixelColor(Autodesk.Catalyst.Components.OGSLink.Renderer.TextureFunction* self, OGS.ey* result, OGS.ak* point) {
        // Float coordinates are truncated toward zero by the int cast, so point (3.7, 2.2) reads
        // pixel (3, 2).
        var x = (int)(double)*(float*)point;
        // The Bitmap is reached through the GCHandle root at byte offset 84. Bitmap.GetPixel
        // throws for coordinates outside the image, so points are expected to be in range.
        var color = BitmapRoot_Access((msclr.bxx*)((nint)self + 84)).GetPixel(x, (int)(double)*(float*)((nint)point + 4));
        SetFromColor(result, ref color, 1);
        return result;
    }

    internal static unsafe void qyo(Autodesk.Catalyst.Components.OGSLink.Renderer.TextureFunction* self, OGS.oh* size, OGS.Devices.AVirtualDevice* vd) {
    }

    internal static unsafe void qyp(Autodesk.Catalyst.Components.OGSLink.Renderer.TextureFunction* self) {
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe msclr.bxx* BitmapRoot_Construct(msclr.bxx* self) {
        // Allocates a normal GCHandle with no target. BitmapRoot_Assign can set the bitmap later
        // without allocating again.
        var handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = (int)handle.ToPointer();
        return self;
    }

    internal static unsafe msclr.bxx* BitmapRoot_Construct(msclr.bxx* self, System.Drawing.Bitmap t) {
        // Roots the given Bitmap with a normal GCHandle, which keeps it reachable for the garbage
        // collector while native code holds the slot. The handle value goes in the 4-byte slot at
        // offset 0, which every accessor below reads.
        var handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(t);
        *(int*)self = (int)handle.ToPointer();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void BitmapRoot_Destroy(msclr.bxx* self) {
        // Frees the handle and zeroes the slot. After this the root must not be accessed again
        // until it is constructed anew.
        var pointer = new System.IntPtr(*(int*)self);
        ((System.Runtime.InteropServices.GCHandle)pointer).Free();
        *(int*)self = 0;
    }

    internal static unsafe msclr.bxx* BitmapRoot_Assign(msclr.bxx* self, msclr.bxx* r) {
        // Takes the bitmap from r and retargets self's existing handle instead of allocating a new
        // one. Both roots then refer to the same Bitmap through separate handles, and each handle
        // still has to be destroyed separately.
        var bitmap = BitmapRoot_Get(r);
        var pointer = new System.IntPtr(*(int*)self);
        var handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = (object)bitmap;
        return self;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Drawing.Bitmap BitmapRoot_Access(msclr.bxx* self) {
        // Rebuilds the GCHandle from the slot at offset 0 and casts its target to Bitmap. A root
        // constructed without a bitmap yields null.
        var pointer = new System.IntPtr(*(int*)self);
        return (System.Drawing.Bitmap)((System.Runtime.InteropServices.GCHandle)pointer).Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe System.Drawing.Bitmap BitmapRoot_Get(msclr.bxx* self) {
        // Reads the slot exactly as BitmapRoot_Access does; both return the same object.
        var pointer = new System.IntPtr(*(int*)self);
        return (System.Drawing.Bitmap)((System.Runtime.InteropServices.GCHandle)pointer).Target;
    }

    internal static unsafe float OffsetInverseProjectionRatio(OGS.Objects.SharedMatrix* invProj) {
        // Computes |(m14 + m10) / (m15 + m11)|, using 1 when the denominator is zero. For example,
        // m14 = 2, m10 = 0.5, m15 = -5 and m11 = 0 give 2.5 / -5 = -0.5, returned as 0.5.
        var numeratorOffset = MatrixElement10(invProj);
        var numerator = (float)(MatrixElement14(invProj) + numeratorOffset);
        var denominatorOffset = MatrixElement11(invProj);
        var denominator = (float)(MatrixElement15(invProj) + denominatorOffset);
        float divisor;
        // A zero denominator is replaced by 1 rather than raising a divide error, so the ratio
        // falls back to the numerator's magnitude.
        if (!(denominator == 0.0)) {
            divisor = denominator;
        } else {
            divisor = 1f;
        }

        var ratio = (float)((double)numerator / divisor);
        float absolute;
        if (!(ratio < 0.0)) {
            absolute = ratio;
        } else {
            absolute = -ratio;
        }

        return absolute;
    }

    internal static unsafe float InverseProjectionRatio(OGS.Objects.SharedMatrix* invProj) {
        // Computes |m14 / m15| with the same zero guard; m14 = 3 with m15 = 0 returns 3.
        var numerator = MatrixElement14(invProj);
        var denominator = MatrixElement15(invProj);
        float divisor;
        if (!(denominator == 0.0)) {
            divisor = denominator;
        } else {
            divisor = 1f;
        }

        var ratio = (float)((double)numerator / divisor);
        float absolute;
        if (!(ratio < 0.0)) {
            absolute = ratio;
        } else {
            absolute = -ratio;
        }

        return absolute;
    }

    internal static unsafe float OffsetPixelSize(OGS.Objects.SharedMatrix* invProj, OGS.oh* targetSize) {
        // Computes |(m0·(m15 + m11) − m3·(m12 + m2)) / m3² / width|. Zero m3 or zero width is
        // replaced by 1. Intermediate results are rounded to float at each step.
        var firstOffset = MatrixElement2(invProj);
        var firstSum = (float)(MatrixElement12(invProj) + firstOffset);
        var secondOffset = MatrixElement11(invProj);
        var secondSum = (float)(MatrixElement15(invProj) + secondOffset);
        var scale = (double)MatrixElement0(invProj);
        double depth = MatrixElement3(invProj);
        var determinant = (float)(scale * (double)secondSum - depth * (double)firstSum);
        float depthSquared;
        if (!(depth == 0.0)) {
            depthSquared = (float)(depth * depth);
        } else {
            depthSquared = 1f;
        }

        var scaled = (float)((double)determinant / (double)depthSquared);
        float pixels;
        var targetWidth = *(int*)targetSize;
        // The target width is the first int of targetSize; a zero width is treated as one pixel so
        // the division stays finite.
        if (targetWidth != 0) {
            pixels = targetWidth;
        } else {
            pixels = 1f;
        }

        var perPixel = (float)((double)scaled / (double)pixels);
        float absolute;
        if (!(perPixel < 0.0)) {
            absolute = perPixel;
        } else {
            absolute = -perPixel;
        }

        return absolute;
    }

    internal static unsafe float PixelSize(OGS.Objects.SharedMatrix* invProj, OGS.oh* targetSize) {
        // Same formula as OffsetPixelSize without the m11 and m2 offsets. For example, m0 = 1, m15
        // = 4, m3 = 2 and m12 = 1 give det = 4 − 2 = 2 and 2 / 4 = 0.5; with width 100 the result
        // is 0.005.
        var first = (double)MatrixElement12(invProj);
        var second = (double)MatrixElement15(invProj);
        var scale = (double)MatrixElement0(invProj);
        double depth = MatrixElement3(invProj);
        var determinant = (float)(scale * second - depth * first);
        float depthSquared;
        if (!(depth == 0.0)) {
            depthSquared = (float)(depth * depth);
        } else {
            depthSquared = 1f;
        }

        var scaled = (float)((double)determinant / (double)depthSquared);
        float pixels;
        var targetWidth = *(int*)targetSize;
        if (targetWidth != 0) {
            pixels = targetWidth;
        } else {
            pixels = 1f;
        }

        var perPixel = (float)((double)scaled / (double)pixels);
        float absolute;
        if (!(perPixel < 0.0)) {
            absolute = perPixel;
        } else {
            absolute = -perPixel;
        }

        return absolute;
    }

    internal static unsafe float qzg(Autodesk.Catalyst.Components.OGSLink.RenderContext* self) {
        // Returns the float stored at byte offset 52 of the render context.
        return *(float*)((nint)self + 52);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool qzh(Autodesk.Catalyst.Components.OGSLink.RenderContext* self) {
        // Any nonzero byte at offset 63 counts as true.
        return *(byte*)((nint)self + 63) != 0;
    }

    internal static void qzi() {
        jwy = svt();
    }

    internal static void qzj() {
        jww = svs();
    }

    internal static OGS.RapidRT.RenderSettings.EFilterType ToRapidRTFilterType(Autodesk.Catalyst.Components.Display.Common.RealisticOptions.FilterType inType) {
        return OGS.RapidRT.RenderSettings.EFilterType.kRandomImpulseFilter;
    }

    internal static OGS.RapidRT.RenderSettings.EFilterType ToRapidRTFilterType(Autodesk.Catalyst.Components.Display.Common.RealisticOptions pOptions) {
        _ = pOptions.ActiveFilterType;
        return OGS.RapidRT.RenderSettings.EFilterType.kRandomImpulseFilter;
    }

    internal static OGS.RapidRT.RenderSettings.ELightingMode ToRapidRTLightingMode(Autodesk.Catalyst.Components.Display.Common.RealisticOptions.LightingMode mode) {
        // LIGHTING_LPE maps to kLightPathExpression and LIGHTING_FPE to kFinal. Any other value
        // keeps the kLightPathExpression default.
        var result = OGS.RapidRT.RenderSettings.ELightingMode.kLightPathExpression;
        switch (mode) {
            case Autodesk.Catalyst.Components.Display.Common.RealisticOptions.LightingMode.LIGHTING_LPE:
                result = OGS.RapidRT.RenderSettings.ELightingMode.kLightPathExpression;
                break;
            case Autodesk.Catalyst.Components.Display.Common.RealisticOptions.LightingMode.LIGHTING_FPE:
                result = OGS.RapidRT.RenderSettings.ELightingMode.kFinal;
                break;
            default:
                break;
        }

        return result;
    }

    internal static OGS.RapidRT.RenderSettings.ELightingMode ToRapidRTLightingMode(Autodesk.Catalyst.Components.Display.Common.RealisticOptions pOptions) {
        var result = OGS.RapidRT.RenderSettings.ELightingMode.kLightPathExpression;
        // Same mapping as the enum overload, applied to pOptions.ActiveLightingMode; pOptions must
        // not be null.
        switch (pOptions.ActiveLightingMode) {
            case Autodesk.Catalyst.Components.Display.Common.RealisticOptions.LightingMode.LIGHTING_LPE:
                result = OGS.RapidRT.RenderSettings.ELightingMode.kLightPathExpression;
                break;
            case Autodesk.Catalyst.Components.Display.Common.RealisticOptions.LightingMode.LIGHTING_FPE:
                result = OGS.RapidRT.RenderSettings.ELightingMode.kFinal;
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Same mapping as the overload above: exact ±1 on z, then y, then x, with PositiveZ as the
    /// fallback.
    /// </summary>
    internal static Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation qzo(Autodesk.Catalyst.Components.Core.Math.Vector3d up) {
        if (up.z.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveZ;
        }

        if (up.z.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeZ;
        }

        if (up.y.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveY;
        }

        if (up.y.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeY;
        }

        if (up.x.Equals(1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveX;
        }

        if (up.x.Equals(-1)) {
            return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.NegativeX;
        }

        return Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation.PositiveZ;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FilterInfo_Equal(OGS.RapidRT.RenderSettings.FilterInfo* left, OGS.RapidRT.RenderSettings.FilterInfo* right) {
        // The int at offset 0 is compared first; only when it matches are the floats at offsets 4
        // and 8 compared exactly. Widening to double does not change equality, but a NaN field
        // makes a FilterInfo unequal even to itself.
        var result = *(int*)left == *(int*)right
            ? (double)*((float*)left + 1) == *((float*)right + 1) && (double)*((float*)left + 2) == *((float*)right + 2)
                ? 1
                : 0
            : 0;

        return (byte)result != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FilterInfo_NotEqual(OGS.RapidRT.RenderSettings.FilterInfo* left, OGS.RapidRT.RenderSettings.FilterInfo* right) {
        var result = *(int*)left == *(int*)right
            ? (double)*((float*)left + 1) == *((float*)right + 1) && (double)*((float*)left + 2) == *((float*)right + 2)
                ? 1
                : 0
            : 0;

        // Negates the same comparison, so for any pair, NaN included, exactly one of
        // FilterInfo_Equal and FilterInfo_NotEqual returns true.
        return (byte)(result == 0 ? 1 : 0) != 0;
    }

    internal static int ShiftedDepthPriority(Autodesk.Catalyst.Components.Display.Attributes.DepthPriorityAttribute depthPriorityAttribute) {
        // A missing attribute yields 0, the same result as a DepthPriority of 16.
        if (depthPriorityAttribute == null) {
            return 0;
        }

        // Shifts the priority down by 16: 16 gives 0, 20 gives 4, and 0 gives -16.
        return depthPriorityAttribute.DepthPriority - 16;
    }

    internal static unsafe OGS.Devices.IRenderEffect* ClearDepthEffect_Create(Autodesk.Catalyst.Components.OGSLink.ClearDepthEffect* self, OGS.Devices.AVirtualDevice* device) {
        // Allocates 204 bytes and constructs the effect for the device. If the constructor throws,
        // the finally block frees the memory. The result is returned without a pointer adjustment,
        // so IRenderEffect sits at offset 0.
        var memory = (Autodesk.Catalyst.Components.OGSLink.ClearDepthEffect*)OperatorNew(204U);
        Autodesk.Catalyst.Components.OGSLink.ClearDepthEffect* result;
        var constructed = false;
        try {
            if (memory != null) {
                result = ClearDepthEffect_Construct(memory, device);
            } else {
                result = null;
            }

            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate* <void*, void>)&OperatorDelete, memory);
            }
        }

        return (OGS.Devices.IRenderEffect*)result;
    }

    internal static unsafe void ClearDepthEffect_Run(Autodesk.Catalyst.Components.OGSLink.ClearDepthEffect* self, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX) {
        var sourceValues = GetParameterValues(instance);
        var targetValues = GetParameterValues(instanceFX);
        // Parameter 0 is copied only when it is set on the source instance; otherwise the target's
        // value is left untouched.
        if (IsParameterSet(sourceValues, 0)) {
            // The source value is read from the instance's parameter store at offset 76, slot 0.
            // It is written into instanceFX at the slot index this effect keeps at offset 200.
            var depth = FloatParameter(*(int*)((nint)instance + 76), 0);
            FloatParameter(targetValues, *(int*)((nint)self + 200), depth);
        }
    }

    internal static unsafe float ClearDepthEffectInstance_GetDepth(Autodesk.Catalyst.Components.OGSLink.ClearDepthEffectInstance* self) {
        // Reads slot 0 of the parameter store at offset 76; ClearDepthEffectInstance_SetDepth
        // writes the same slot.
        return FloatParameter(*(int*)((nint)self + 76), 0);
    }

    internal static unsafe void ClearDepthEffectInstance_SetDepth(Autodesk.Catalyst.Components.OGSLink.ClearDepthEffectInstance* self, float fVal) {
        FloatParameter(*(int*)((nint)self + 76), 0, fVal);
    }

    internal static unsafe void EdgeGBuffersEffect_Run(Autodesk.Catalyst.Components.OGSLink.EdgeGBuffersEffect* self, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX) {
        // Same copy rule as ClearDepthEffect_Run, moving an int instead of a float from source
        // slot 0 to the target slot stored at offset 200.
        var sourceValues = GetParameterValues(instance);
        var targetValues = GetParameterValues(instanceFX);
        if (IsParameterSet(sourceValues, 0)) {
            var value = IntParameter(*(int*)((nint)instance + 76), 0);
            IntParameter(targetValues, *(int*)((nint)self + 200), value);
        }
    }

    internal static unsafe int EdgeGBuffersEffectInstance_IntValue(Autodesk.Catalyst.Components.OGSLink.EdgeGBuffersEffectInstance* self) {
        // Both IntValue overloads use slot 0 of the store at offset 76: this one reads, the other
        // writes.
        return IntParameter(*(int*)((nint)self + 76), 0);
    }

    internal static unsafe void EdgeGBuffersEffectInstance_IntValue(Autodesk.Catalyst.Components.OGSLink.EdgeGBuffersEffectInstance* self, int iVal) {
        IntParameter(*(int*)((nint)self + 76), 0, iVal);
    }

    internal static unsafe OGS.Devices.IRenderEffect* FilterClampEffect_Create(Autodesk.Catalyst.Components.OGSLink.FilterClampEffect* self, OGS.Devices.AVirtualDevice* device) {
        // Same 204-byte allocate, construct and unwind pattern as ClearDepthEffect_Create.
        var memory = (Autodesk.Catalyst.Components.OGSLink.FilterClampEffect*)OperatorNew(204U);
        Autodesk.Catalyst.Components.OGSLink.FilterClampEffect* result;
        var constructed = false;
        try {
            if (memory != null) {
                result = FilterClampEffect_Construct(memory, device);
            } else {
                result = null;
            }

            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate* <void*, void>)&OperatorDelete, memory);
            }
        }

        return (OGS.Devices.IRenderEffect*)result;
    }

    internal static unsafe void FilterClampEffect_Run(Autodesk.Catalyst.Components.OGSLink.FilterClampEffect* self, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX) {
        var sourceValues = GetParameterValues(instance);
        var targetValues = GetParameterValues(instanceFX);
        // Copies the texture in slot 0 to the target slot stored at offset 200, only when the
        // source marks it set.
        if (IsParameterSet(sourceValues, 0)) {
            var texture = TextureParameter(*(int*)((nint)instance + 76), 0);
            TextureParameter(targetValues, *(int*)((nint)self + 200), texture);
        }
    }

    internal static unsafe OGS.Devices.TextureInstance* FilterClampEffectInstance_GetTexture(Autodesk.Catalyst.Components.OGSLink.FilterClampEffectInstance* self) {
        // The getter and setter both address texture slot 0 of the parameter store at offset 76.
        return TextureParameter(*(int*)((nint)self + 76), 0);
    }

    internal static unsafe void FilterClampEffectInstance_SetTexture(Autodesk.Catalyst.Components.OGSLink.FilterClampEffectInstance* self, OGS.Devices.TextureInstance* pVal) {
        TextureParameter(*(int*)((nint)self + 76), 0, pVal);
    }

    internal static unsafe void FilterEffect_Run(Autodesk.Catalyst.Components.OGSLink.FilterEffect* self, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX) {
        OGS.Devices.ParameterValues* targetValues;
        var sourceValues = GetParameterValues(instance);
        targetValues = GetParameterValues(instanceFX);
        OGS.ex* parameterValue = null;
        // Slots are not fixed here. The set check uses the index this effect stores at offset 200,
        // and the read uses the same offset on the source instance's own effect. The texture is
        // written to the target slot at offset 208.
        if (IsParameterSet(sourceValues, *(int*)((nint)self + 200))) {
            var sourceEffect = GetEffect(instance);
            var textureInstance = TextureParameter(*(int*)((nint)instance + 76), *(int*)((nint)sourceEffect + 200));
            TextureParameter(targetValues, *(int*)((nint)self + 208), textureInstance);
        }

        // The dimensions are copied independently of the texture: set check at offset 204, source
        // index from the instance's effect at 204, target slot at 212. An unset parameter leaves
        // the target unchanged.
        if (IsParameterSet(sourceValues, *(int*)((nint)self + 204))) {
            var dimensionsEffect = GetEffect(instance);
            parameterValue = Vector2Parameter(*(int*)((nint)instance + 76), *(int*)((nint)dimensionsEffect + 204));
            Vector2Parameter(targetValues, *(int*)((nint)self + 212), parameterValue);
        }
    }

    internal static unsafe OGS.Devices.TextureInstance* FilterEffectInstance_GetSource(Autodesk.Catalyst.Components.OGSLink.FilterEffectInstance* self) {
        // The source slot is looked up from the instance's effect at offset 200 each call, so the
        // instance needs its effect attached first.
        var effect = GetEffect((OGS.Devices.EffectInstance*)self);
        return TextureParameter(*(int*)((nint)self + 76), *(int*)((nint)effect + 200));
    }

    internal static unsafe void FilterEffectInstance_SetSource(Autodesk.Catalyst.Components.OGSLink.FilterEffectInstance* self, OGS.Devices.TextureInstance* pSource) {
        var effect = GetEffect((OGS.Devices.EffectInstance*)self);
        TextureParameter(*(int*)((nint)self + 76), *(int*)((nint)effect + 200), pSource);
    }

    internal static unsafe OGS.ex* FilterEffectInstance_GetDimensions(Autodesk.Catalyst.Components.OGSLink.FilterEffectInstance* self) {
        // Dimensions use the slot index stored at offset 204 of the instance's effect;
        // FilterEffectInstance_SetDimensions writes that same slot.
        var effect = GetEffect((OGS.Devices.EffectInstance*)self);
        return Vector2Parameter(*(int*)((nint)self + 76), *(int*)((nint)effect + 204));
    }

    internal static unsafe void FilterEffectInstance_SetDimensions(Autodesk.Catalyst.Components.OGSLink.FilterEffectInstance* self, OGS.ex* dims) {
        var effect = GetEffect((OGS.Devices.EffectInstance*)self);
        Vector2Parameter(*(int*)((nint)self + 76), *(int*)((nint)effect + 204), dims);
    }

    internal static unsafe void FinalFragmentEffect_Run(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffect* self, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX) {
        OGS.Devices.ParameterValues* targetValues;
        var sourceValues = GetParameterValues(instance);
        targetValues = GetParameterValues(instanceFX);
        OGS.Devices.ASamplerState* samplerState = null;
        OGS.Devices.TextureInstance* textureInstance = null;
        OGS.Devices.ASamplerState* firstSampler = null;
        OGS.Devices.TextureInstance* firstTexture = null;
        // Four source slots alternate sampler, texture, sampler, texture (0 to 3). They map to
        // target slots stored at offsets 200, 204, 208 and 212, and each is copied only when set.
        if (IsParameterSet(sourceValues, 0)) {
            firstSampler = SamplerParameter(*(int*)((nint)instance + 76), 0);
            SamplerParameter(targetValues, *(int*)((nint)self + 200), firstSampler);
        }

        if (IsParameterSet(sourceValues, 1)) {
            firstTexture = TextureParameter(*(int*)((nint)instance + 76), 1);
            TextureParameter(targetValues, *(int*)((nint)self + 204), firstTexture);
        }

        if (IsParameterSet(sourceValues, 2)) {
            samplerState = SamplerParameter(*(int*)((nint)instance + 76), 2);
            SamplerParameter(targetValues, *(int*)((nint)self + 208), samplerState);
        }

        if (IsParameterSet(sourceValues, 3)) {
            textureInstance = TextureParameter(*(int*)((nint)instance + 76), 3);
            TextureParameter(targetValues, *(int*)((nint)self + 212), textureInstance);
        }
    }

    internal static unsafe OGS.Devices.ASamplerState* FinalFragmentEffectInstance_GetFirstSampler(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self) {
        // The first sampler is slot 0, the first texture slot 1, the second sampler slot 2 and the
        // second texture slot 3, matching FinalFragmentEffect_Run.
        return SamplerParameter(*(int*)((nint)self + 76), 0);
    }

    internal static unsafe void FinalFragmentEffectInstance_SetFirstSampler(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self, OGS.Devices.ASamplerState* pVal) {
        SamplerParameter(*(int*)((nint)self + 76), 0, pVal);
    }

    internal static unsafe OGS.Devices.TextureInstance* FinalFragmentEffectInstance_GetFirstTexture(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self) {
        return TextureParameter(*(int*)((nint)self + 76), 1);
    }

    internal static unsafe void FinalFragmentEffectInstance_SetFirstTexture(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self, OGS.Devices.TextureInstance* pVal) {
        TextureParameter(*(int*)((nint)self + 76), 1, pVal);
    }

    internal static unsafe OGS.Devices.ASamplerState* FinalFragmentEffectInstance_GetSecondSampler(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self) {
        return SamplerParameter(*(int*)((nint)self + 76), 2);
    }

    internal static unsafe void FinalFragmentEffectInstance_SetSecondSampler(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self, OGS.Devices.ASamplerState* pVal) {
        SamplerParameter(*(int*)((nint)self + 76), 2, pVal);
    }

    internal static unsafe OGS.Devices.TextureInstance* FinalFragmentEffectInstance_GetSecondTexture(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self) {
        return TextureParameter(*(int*)((nint)self + 76), 3);
    }

    internal static unsafe void FinalFragmentEffectInstance_SetSecondTexture(Autodesk.Catalyst.Components.OGSLink.FinalFragmentEffectInstance* self, OGS.Devices.TextureInstance* pVal) {
        TextureParameter(*(int*)((nint)self + 76), 3, pVal);
    }

    internal static unsafe OGS.Devices.TextureInstance* FlatShadedEffectInstance_GetTarget(Autodesk.Catalyst.Components.OGSLink.FlatShadedEffectInstance* self) {
        // The flat-shaded instance keeps its target texture in slot 0 and its color in slot 1 of
        // the store at offset 76.
        return TextureParameter(*(int*)((nint)self + 76), 0);
    }

    internal static unsafe void FlatShadedEffectInstance_SetTarget(Autodesk.Catalyst.Components.OGSLink.FlatShadedEffectInstance* self, OGS.Devices.TextureInstance* pTarget) {
        TextureParameter(*(int*)((nint)self + 76), 0, pTarget);
    }

    internal static unsafe OGS.ak* FlatShadedEffectInstance_GetColor(Autodesk.Catalyst.Components.OGSLink.FlatShadedEffectInstance* self, OGS.ak* result) {
        // Copies the color into the caller's result buffer rather than returning a pointer into
        // the parameter store, so later changes to the parameter do not alter the returned value.
        var nextParameter = Vector3Parameter(*(int*)((nint)self + 76), 1);
        Vector3_CopyConstruct(result, nextParameter);
        return result;
    }

    internal static unsafe void FlatShadedEffectInstance_SetColor(Autodesk.Catalyst.Components.OGSLink.FlatShadedEffectInstance* self, OGS.ak* color) {
        var parameters = *(int*)((nint)self + 76);
        // Writes the color into slot 1, the same slot FlatShadedEffectInstance_GetColor reads.
        Vector3Parameter(parameters, 1, color);
    }
}
