/*
 * Bridges native AutoCam navigation structures to managed Catalyst objects. Managed document,
 * camera-ops and observer objects are kept alive through GCHandles whose values are stored as
 * 32-bit integers in slots inside native memory. The Allocate helpers fill a slot, the Get helpers
 * and the Notify forwarders read it back at a fixed byte offset from the native object and call
 * the managed target, and the Free helpers release the handle and zero the slot, so a slot must be
 * allocated before any read and freed once. Space mouse helpers share two bytes at offsets 352 and
 * 353 of the native object to track navigation mode 3 and the enabled state saved while in it. The
 * remaining helpers read three-double vectors, release string and toolbar storage, and measure or
 * copy zero-terminated wide strings within a character bound.
 */
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// The CameraOps handle slot sits at byte offset 2388 of the native object, and the managed
    /// CameraOps read from it does the bounds work.
    /// </summary>
    internal static unsafe void RecalculateCameraBounds(Autodesk.Catalyst.Components.AutoCamLink.CameraOperationsNative* b)
    {
        GetCameraOps((CameraOpsHandle*)((nint)b + 2388)).RecalculateGlobalBounds();
    }

    /// <summary>
    /// GCHandle.Alloc creates a normal handle that keeps the document reachable until
    /// FreeDocumentHandle runs. The handle value is written as a 32-bit integer into the first four
    /// bytes of the slot, and the same slot pointer is returned so the call can be chained.
    /// </summary>
    internal static unsafe DocumentHandleSlot* AllocateDocumentHandle(DocumentHandleSlot* b, Autodesk.Catalyst.Components.Model.Objects.ModelDocument t)
    {
        System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)intPtr;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDocumentHandle(DocumentHandleSlot* b)
    {
        // Reads the 32-bit handle value back from the slot. If the slot already holds zero, for
        // example on a second free, the conversion to GCHandle throws instead of freeing anything.
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        // Freeing lets the document be collected. The slot is zeroed afterwards, so later reads
        // through GetDocument throw during the handle conversion instead of reaching a freed
        // handle.
        gcHandle.Free();
        *(int*)b = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe ModelDocument GetDocument(DocumentHandleSlot* b)
    {
        // Returns the handle's Target cast to ModelDocument. The slot must have been filled by
        // AllocateDocumentHandle, because a zero slot makes the conversion throw and a different
        // target type makes the cast throw.
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        return (ModelDocument)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe ModelDocument ReadDocumentHandle(DocumentHandleSlot* b)
    {
        // Same steps as GetDocument: the slot value becomes a GCHandle, whose Target is cast to
        // ModelDocument.
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        return (ModelDocument)gcHandle.Target;
    }

    internal static unsafe CameraOpsHandle* AllocateCameraOpsHandle(CameraOpsHandle* b, Autodesk.Catalyst.Components.AutoCamLink.CameraOps t)
    {
        // Same pattern as AllocateDocumentHandle for a CameraOps object. The handle roots it until
        // FreeCameraOpsHandle, and its value occupies the first four bytes of the slot.
        System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)intPtr;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeCameraOpsHandle(CameraOpsHandle* b)
    {
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        // Each AllocateCameraOpsHandle needs exactly one matching free here. Zeroing the slot
        // afterwards makes a repeated free, or a later GetCameraOps, throw during the handle
        // conversion.
        gcHandle.Free();
        *(int*)b = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe CameraOps GetCameraOps(CameraOpsHandle* b)
    {
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        // The cast throws if the slot's target is not a CameraOps.
        return (CameraOps)gcHandle.Target;
    }

    internal static unsafe Point3d ReadPoint3d(AutoCam.Vector3* ptSrc)
    {
        Point3d point = default(Point3d);
        // Reads three consecutive doubles at byte offsets 0, 8 and 16 of the native vector and
        // passes them to set in that order.
        point.set(*(double*)ptSrc, *(double*)((nint)ptSrc + 8), *(double*)((nint)ptSrc + 16));
        return point;
    }

    internal static unsafe Vector3d ReadVector3d(AutoCam.Vector3* ptSrc)
    {
        Vector3d vector = default(Vector3d);
        // Uses the same 0, 8 and 16 byte layout as ReadPoint3d, but the result is a Vector3d.
        vector.set(*(double*)ptSrc, *(double*)((nint)ptSrc + 8), *(double*)((nint)ptSrc + 16));
        return vector;
    }

    internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    internal static unsafe int MeasureWideString2(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Walks at most cchMax UTF-16 units looking for a zero unit, counting cchMax down.
        // Example: cchMax 5 over "abc" and its terminator stops at the zero with cchMax at 2. The
        // result is 0, and the length written is 5 minus 2, which is 3.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        // Reaching zero means no terminator lay inside the bound. This includes a string of
        // exactly cchMax units and a cchMax of zero, and in either case the result is a negative
        // error code.
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        // pcchLength is optional. On error it receives 0 rather than a partial count.
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateWideBuffer(char* pszDest, uint cchDest, uint cchMax)
    {
        int result = 0;
        // Accepts a destination size from 1 up to and including cchMax. A size of zero, or any
        // size above cchMax, yields the negative error code, and every other size yields 0.
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyWideString2(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Copies until the destination is full, cchToCopy units have been taken, or the source
        // terminator is reached, whichever comes first, and num counts the units copied. Running
        // out of cchToCopy is not an error: cchDest 10, cchToCopy 3 and source "abcdef" give "abc"
        // and 0. cchDest must be at least 1, which is the condition ValidateWideBuffer checks.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        // A full destination leaves no room for the terminator. The last copied unit is therefore
        // stepped back over and replaced by it, and an error code different from the argument
        // error is returned. Example: cchDest 4 with source "abcdef" copies four units, backs up
        // to three, and ends with "abc" and length 3.
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        // The length reported excludes the terminator and is written on both success and
        // truncation.
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    internal static unsafe void ResetViewCubeNative(ViewCubeNative* b)
    {
    }

    internal static unsafe void ClearStdString(std.StdString* b)
    {
        // A value of 16 or more at byte offset 20 makes the pointer at offset 0 be deleted, and
        // smaller values skip the delete. The method then sets offset 20 to 15, offset 16 to 0 and
        // the first byte to zero, so a second call reads 15 and deletes nothing.
        if (16u <= *(uint*)((byte*)b + 20))
        {
            delete(*(void**)b);
        }
        *(int*)((byte*)b + 20) = 15;
        *(int*)((byte*)b + 16) = 0;
        *(sbyte*)b = 0;
    }

    internal static unsafe void ReleaseStdBase(std.StdBase* b)
    {
    }

    internal static unsafe void ReleaseStdBuffer(std.StdAllocator* b, sbyte* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe Vector3d ReadVector3dIn(AutoCam.Vector3* @in)
    {
        // Performs the same three-double read as ReadVector3d, but builds the result through the
        // constructor instead of set.
        return new Vector3d(*(double*)@in, *(double*)((nint)@in + 8), *(double*)((nint)@in + 16));
    }

    internal static unsafe int MeasureBoundedWideString(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Identical to MeasureWideString2. It returns 0 with the unit count before the terminator,
        // or returns the negative code with length 0 when no terminator lies within cchMax units.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateBoundedBuffer(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same bounds rule as ValidateWideBuffer: any size from 1 through cchMax passes.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyBoundedWideString(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Same copy and truncation rules as CopyWideString2, including replacing the last unit
        // with the terminator when cchDest runs out.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    internal static unsafe AutoCam.ViewCube* ToViewCube(ViewCubeObserverNative* b)
    {
        // The native observer pointer is reinterpreted as an AutoCam.ViewCubeObserver for
        // GetViewCube.
        return GetViewCube((AutoCam.ViewCubeObserver*)b);
    }

    internal static unsafe void NotifyViewCubeClicked(ViewCubeObserverNative* b, AutoCam.ViewCubeObserver.ViewCubePart part)
    {
        // The managed observer's handle slot is at byte offset 8 of the native observer. The part
        // is converted to the managed enum by numeric value, so the two enums need matching
        // values.
        GetViewCubeObserver((ViewCubeObserverHandle*)((nint)b + 8)).OnClicked((ViewCubeObserver.eViewCubePart_t)part);
    }

    internal static unsafe void NotifyViewCubeDragBegin(ViewCubeObserverNative* b, AutoCam.ViewCubeObserver.ViewCubePart part)
    {
        // Uses the same slot lookup at offset 8 as NotifyViewCubeClicked and forwards the start of
        // a drag on the given part.
        GetViewCubeObserver((ViewCubeObserverHandle*)((nint)b + 8)).OnDragBegin((ViewCubeObserver.eViewCubePart_t)part);
    }

    internal static unsafe void NotifyViewCubeDragEnd(ViewCubeObserverNative* b)
    {
        // Ends the drag started through NotifyViewCubeDragBegin. No part is passed.
        GetViewCubeObserver((ViewCubeObserverHandle*)((nint)b + 8)).OnDragEnd();
    }

    internal static unsafe void HandleViewCubeLocation(ViewCubeObserverNative* b, AutoCam.ViewCubeParameters.Location d)
    {
    }

    internal static unsafe ViewCubeObserverHandle* AllocateViewCubeObserverHandle(ViewCubeObserverHandle* b, ViewCubeObserver t)
    {
        // Roots the ViewCubeObserver until FreeViewCubeObserverHandle runs, and stores the handle
        // as 32 bits in the slot that the ViewCube notifications read at offset 8.
        System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)intPtr;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeViewCubeObserverHandle(ViewCubeObserverHandle* b)
    {
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        // After this free, a ViewCube notification on this slot throws on the zero value instead
        // of reaching the observer.
        gcHandle.Free();
        *(int*)b = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe ViewCubeObserver GetViewCubeObserver(ViewCubeObserverHandle* b)
    {
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        return (ViewCubeObserver)gcHandle.Target;
    }

    internal static unsafe int MeasureWideStringLimit2(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Same bounded terminator scan as MeasureWideString2. Example: cchMax 3 over "abc" finds
        // no terminator within three units, so it returns the error with length 0.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateWideStringBuffer2(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same 1-to-cchMax acceptance rule as ValidateWideBuffer.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyWideStringTo(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Same loop as CopyWideString2. Example: cchDest 1 with source "a" copies one unit, then
        // backs up and writes only the terminator, reporting length 0 and the truncation code.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    internal static unsafe int MeasureWideStringBuffer(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Same scan as MeasureWideString2. An empty string with cchMax 1 stops at once and reports
        // length 0 with success.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateStringCapacity(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same acceptance rule as ValidateWideBuffer.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyWideStringChecked2(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Same copy as CopyWideString2. A source whose first unit is zero copies nothing, and with
        // a nonzero cchDest it writes the terminator at pszDest and reports length 0 and success.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSpaceMouseFocus(SpaceMouseNative* b)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSpaceMouseActive(SpaceMouseNative* b)
    {
        return false;
    }

    /// <summary>
    /// While the mode 3 flag is set, this reports 3 whatever GetNavigationMode would return.
    /// </summary>
    internal static unsafe AutoCam.Cam3DControllerParameters.NavigationMode GetSpaceMouseNavigationMode(SpaceMouseNative* b)
    {
        AutoCam.Cam3DControllerParameters.NavigationMode result;
        if (*((byte*)(nint)b + 353) != 0)
        {
            result = (AutoCam.Cam3DControllerParameters.NavigationMode)3;
        }
        else
        {
            // The same pointer is passed on as a Cam3DController, so the space mouse object is
            // read directly as its controller.
            result = GetNavigationMode((AutoCam.Cam3DController*)b);
        }
        return result;
    }

    internal static unsafe void SetSpaceMouseNavigationMode(SpaceMouseNative* b, AutoCam.Cam3DControllerParameters.NavigationMode mode)
    {
        // When leaving mode 3, the saved enabled state is handed back to SetControllerEnabled before SetNavigationMode sets the
        // new mode, and the mode 3 flag is cleared last.
        if (mode != (AutoCam.Cam3DControllerParameters.NavigationMode)3)
        {
            // Example: leaving mode 3 for mode 1 with byte 352 holding 1 re-enables the controller
            // and then applies mode 1. Going from mode 0 to mode 1 only calls SetNavigationMode.
            if (*((byte*)(nint)b + 353) != 0)
            {
                SetControllerEnabled((AutoCam.Cam3DController*)b, *((byte*)(nint)b + 352) != 0);
            }
            SetNavigationMode((AutoCam.Cam3DController*)b, mode);
            *((byte*)(nint)b + 353) = 0;
        }
        else if (*((byte*)(nint)b + 353) == 0)
        {
            // This runs only when mode 3 is not already active. Repeating it would overwrite byte
            // 352 with the disabled state set here. The controller is switched to mode 0, its
            // prior state from IsControllerEnabled is saved in byte 352, and then SetControllerEnabled(false) is applied.
            SetNavigationMode((AutoCam.Cam3DController*)b, (AutoCam.Cam3DControllerParameters.NavigationMode)0);
            *(bool*)((byte*)(nint)b + 352) = IsControllerEnabled((AutoCam.Cam3DController*)b);
            // The flag is read again after the calls above. If it has become set by then, byte 352
            // is cleared instead of the controller being disabled.
            if (*((byte*)(nint)b + 353) == 0)
            {
                SetControllerEnabled((AutoCam.Cam3DController*)b, false);
            }
            else
            {
                *((byte*)(nint)b + 352) = 0;
            }
            *((byte*)(nint)b + 353) = 1;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSpaceMouseEnabled(SpaceMouseNative* b)
    {
        bool result;
        // In mode 3 the controller has been set disabled, so the saved byte 352 is reported
        // instead of IsControllerEnabled.
        if (*((byte*)(nint)b + 353) != 0)
        {
            result = *((byte*)(nint)b + 352) != 0;
        }
        else
        {
            result = IsControllerEnabled((AutoCam.Cam3DController*)b);
        }
        return result;
    }

    internal static unsafe void SetSpaceMouseEnabled(SpaceMouseNative* b, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
        // In mode 3 the request only updates the saved state, which reaches SetControllerEnabled when
        // SetSpaceMouseNavigationMode leaves mode 3.
        if (*((byte*)(nint)b + 353) == 0)
        {
            SetControllerEnabled((AutoCam.Cam3DController*)b, enable);
        }
        else
        {
            *(bool*)((byte*)(nint)b + 352) = enable;
        }
    }

    /// <summary>
    /// Bit 0 of d decides whether the storage is freed after ReleaseToolbarItem. The original address is returned
    /// either way, so it must not be used when bit 0 was set.
    /// </summary>
    internal static unsafe void* DisposeToolbarItem(AutoCam.ToolbarItem* b, uint d)
    {
        // The item is released before its storage is deleted. A d of 1 releases and then frees,
        // while a d of 0 only releases and leaves the memory to the caller.
        ReleaseToolbarItem(b);
        if ((d & 1) != 0)
        {
            delete((void*)b);
        }
        return b;
    }

    /// <summary>
    /// Bit 0 of d decides whether the list storage is freed after ReleaseToolbarItemList.
    /// </summary>
    internal static unsafe void* DisposeToolbarItemList(AutoCam.ToolbarItem.List* b, uint d)
    {
        // Same order as DisposeToolbarItem: release first, then delete only when bit 0 of d is
        // set. A d of 2, for example, does not free.
        ReleaseToolbarItemList(b);
        if ((d & 1) != 0)
        {
            delete((void*)b);
        }
        return b;
    }

    /// <summary>
    /// Stores the controller address as a 32-bit value at byte offset 8 of the initializer. The
    /// pointer is not dereferenced here.
    /// </summary>
    internal static unsafe void SetNavBarCam3DController(NavBarInitializer* b, AutoCam.Cam3DController* cam3DController)
    {
        *(int*)((nint)b + 8) = (int)cam3DController;
    }

    internal static unsafe void ResetNavBarTag(NavBarInitializer* b, int tag)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HitTestNavBarTag(NavBarInitializer* b, int tag, int x, int y)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HitTestNavBarTagPointer(NavBarInitializer* b, int* tag, int x, int y)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HitTestNavBar(NavBarInitializer* b, int x, int y)
    {
        return false;
    }

    internal static unsafe void ResetNavBarInitializer(NavBarInitializer* b)
    {
    }

    internal static unsafe int GetNavBarHitIndex(NavBarInitializer* b, int x, int y)
    {
        return 0;
    }

    internal static unsafe void SetNavBarEnabled(NavBarInitializer* b, [MarshalAs(UnmanagedType.U1)] bool d)
    {
    }

    internal static unsafe void NotifyNavBarDragged(NavBarInitializer* b, [MarshalAs(UnmanagedType.U1)] bool dragged)
    {
    }

    [SpecialName]
    internal static unsafe std.StdRef* AssignStdValue(std.StdRef* b, std.StdRef* d)
    {
        return b;
    }

    internal static unsafe int MeasureWideStringCount(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Same scan as MeasureWideString2. When pcchLength is null, only the result code is
        // produced.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateWideCapacity(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same rule as ValidateWideBuffer: a cchDest equal to cchMax passes, and cchMax plus one
        // fails.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyWideStringLimited2(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Same copy and truncation behaviour as CopyWideString2.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    internal static unsafe void NotifyNavBarButtonClicked(NavBarObserverNative* b, int tag)
    {
        // The NavBar observer's handle slot is at byte offset 8. The integer tag is cast to the
        // managed item enum by value.
        GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnButtonClicked((NavigationBar.eNavBarItems_t)tag);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotifyNavBarFlyout(NavBarObserverNative* b, int* tag, int x, int y)
    {
        bool result ;
        // The tag is both input and output. The observer may change the item through ref, and the
        // resulting value is written back into *tag before the result is returned.
        NavigationBar.eNavBarItems_t navBarItems_t = (NavigationBar.eNavBarItems_t)(*tag);
        result = GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnButtonFlyoutPressed(ref navBarItems_t, x, y);
        *tag = (int)navBarItems_t;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotifyNavBarCustomization(NavBarObserverNative* b, int x, int y)
    {
        return GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnCustomizationPressed(x, y);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotifyNavBarContextMenu(NavBarObserverNative* b, int tag, int x, int y)
    {
        // Unlike NotifyNavBarFlyout, the tag arrives by value, so a change the observer makes
        // through ref does not reach the native caller.
        NavigationBar.eNavBarItems_t navBarItems_t = (NavigationBar.eNavBarItems_t)tag;
        return GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnButtonContextMenu(ref navBarItems_t, x, y);
    }

    internal static unsafe void NotifyNavBarItemsPopulated(NavBarObserverNative* b)
    {
        GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnItemsPopulated();
    }

    internal static unsafe int NotifyNavBarMoreControls(NavBarObserverNative* b, int x, int y)
    {
        // Returns the observer's integer answer unchanged to the native caller.
        return GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnMoreControlsPressed(x, y);
    }

    internal static unsafe void SetNavBarCollapsed(NavBarObserverNative* b, [MarshalAs(UnmanagedType.U1)] bool d)
    {
    }

    internal static unsafe void SetNavBarItems(NavBarObserverNative* b, AutoCam.ToolbarItem.List* items)
    {
    }

    internal static unsafe void NotifyNavBarPositionChanged(NavBarObserverNative* b, [MarshalAs(UnmanagedType.U1)] bool dragged)
    {
        // Forwards whether the position change came from dragging.
        GetNavBarObserver((NavBarObserverHandle*)((nint)b + 8)).OnPositionChanged(dragged);
    }

    internal static unsafe NavBarObserverHandle* AllocateNavBarObserverHandle(NavBarObserverHandle* b, NavigationBarObserver t)
    {
        // Roots the NavigationBarObserver until FreeNavBarObserverHandle runs. Each NotifyNavBar
        // forwarder reads this slot at offset 8.
        System.IntPtr intPtr = (System.IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)intPtr;
        return b;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeNavBarObserverHandle(NavBarObserverHandle* b)
    {
        // Reads the 32-bit handle, frees it and zeroes the slot. A second free finds zero, and the
        // handle conversion throws.
        nint intPtr = *(int*)b;
        GCHandle gcHandle = (GCHandle)intPtr;
        gcHandle.Free();
        *(int*)b = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe NavigationBarObserver GetNavBarObserver(NavBarObserverHandle* b)
    {
        nint intPtr = *(int*)b;
        GCHandle gcHandle = (GCHandle)intPtr;
        return (NavigationBarObserver)gcHandle.Target;
    }

    internal static unsafe int MeasureWideStringChars(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Same scan as MeasureWideString2. The count stops at the first zero unit, so text after
        // it is never examined.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateBufferLimit(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same rule as ValidateWideBuffer: sizes 1 through cchMax return 0.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }

    internal static unsafe int CopyWideStringBounded2(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
    {
        uint num = 0;
        int num2 = 0;
        uint num3 = cchToCopy;
        // Same copy and truncation behaviour as CopyWideString2.
        while (cchDest != 0 && num3 != 0 && *(ushort*)pszSrc != 0)
        {
            *pszDest = *pszSrc;
            pszDest++;
            pszSrc++;
            cchDest--;
            num3--;
            num++;
        }
        if (cchDest == 0)
        {
            pszDest--;
            num--;
            num2 = -2147024774;
        }
        *(short*)pszDest = 0;
        if (pcchNewDestLength != null)
        {
            *(int*)pcchNewDestLength = (int)num;
        }
        return num2;
    }

    internal static unsafe void NotifyOperationBegin(OperationObserverNative* b, AutoCam.OperationType type, AutoCam.CameraParameters* camera)
    {
        // Operation observers keep their handle slot at byte offset 4, not 8. Each call wraps the
        // native camera pointer in a new CameraParameters, built with a fresh object as its first
        // argument.
        GetOperationObserver((GcHandleSlot*)((nint)b + 4)).OnBeginOperation((eOperationType_t)type, new Autodesk.Catalyst.Components.AutoCamLink.CameraParameters(new object(), camera));
    }

    internal static unsafe void NotifyOperationPerform(OperationObserverNative* b, AutoCam.OperationType type, double deltaTime, AutoCam.CameraParameters* camera)
    {
        // Adding 2 to a ushort pointer advances four bytes, which is the same offset 4 that
        // NotifyOperationBegin and NotifyOperationEnd use.
        GetOperationObserver((GcHandleSlot*)checked((ushort*)b + 2)).OnPerformOperation((eOperationType_t)type, deltaTime, new Autodesk.Catalyst.Components.AutoCamLink.CameraParameters(new object(), camera));
    }

    internal static unsafe void NotifyOperationEnd(OperationObserverNative* b, AutoCam.OperationType type)
    {
        // Ends the operation begun through NotifyOperationBegin. No camera parameters are passed.
        GetOperationObserver((GcHandleSlot*)((nint)b + 4)).OnEndOperation((eOperationType_t)type);
    }

    [SecuritySafeCritical]
    internal static unsafe OperationObserver GetOperationObserver(GcHandleSlot* b)
    {
        // Uses the same slot-to-GCHandle conversion as the other getters. The target must be an
        // OperationObserver or the cast throws.
        System.IntPtr intPtr = (nint)(*(int*)(nint)b);
        GCHandle gcHandle = (GCHandle)intPtr;
        return (OperationObserver)gcHandle.Target;
    }

    internal static unsafe int MeasureWideStringUnits(char* psz, uint cchMax, uint* pcchLength)
    {
        int num = 0;
        uint num2 = cchMax;
        // Same scan as MeasureWideString2, giving the unit count before the terminator or the
        // error with length 0.
        while (cchMax != 0 && *(ushort*)psz != 0)
        {
            psz++;
            cchMax--;
        }
        if (cchMax == 0)
        {
            num = -2147024809;
        }
        if (pcchLength != null)
        {
            *(int*)pcchLength = ((num >= 0) ? ((int)(num2 - cchMax)) : 0);
        }
        return num;
    }

    internal static unsafe int ValidateBufferSize9(char* pszDest, uint cchDest, uint cchMax)
    {
        // Same rule as ValidateWideBuffer. Example: cchDest 260 with cchMax 260 returns 0, and
        // cchDest 0 returns the error.
        int result = 0;
        if (cchDest == 0 || cchDest > cchMax)
        {
            result = -2147024809;
        }
        return result;
    }
}
