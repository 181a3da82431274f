/*
 * Connects native camera-navigation structures to managed objects and provides bounded wide-string
 * helpers and a rounded-rectangle path builder. A native renderer, rewind-history observer or shot
 * editor holds GCHandle values, stored as 32-bit integers at fixed byte offsets. The Init and
 * Create helpers allocate those handles, the Set helpers retarget them and the Get helpers read
 * their targets back, so a slot must be initialized before any Set or Get touches it. Renderer
 * callbacks mostly recover the model window from offset 160 and forward picking, cursor, menu and
 * snapshot work to it. Observer and editor callbacks forward each notification to the managed
 * object behind their handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.AutoCamLink;

internal partial class Module1
{
	/// <summary>
	/// Copies at most cchToCopy characters of pszSrc into a buffer of cchDest characters and always
	/// leaves it null-terminated. The result is 0 when the source ends first, or a negative error
	/// code when the buffer fills. Example: cchDest 4 and source "ab" copies two characters, writes
	/// the terminator at index 2, reports 2 and returns 0. With source "abcdef", four characters
	/// fill the buffer, so the terminator overwrites index 3 to give "abc", 3 is reported and the
	/// error is returned.
	/// </summary>
	internal static unsafe int CopyWideString(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
	{
		int result = 0;
		uint copied = 0U;
		// Stays true unless the copy stops at the end of the source or at the cchToCopy limit, so
		// running out of destination space counts as truncation.
		bool truncated = true;
		if (cchDest != 0U)
		{
			uint remaining = cchToCopy;
			while (cchDest != 0U)
			{
				if (remaining == 0U || *pszSrc == '\0')
				{
					truncated = false;
					break;
				}
				*pszDest = *pszSrc;
				pszDest++;
				pszSrc++;
				cchDest -= 1U;
				remaining -= 1U;
				copied += 1U;
			}
		}
		// Steps back one slot so the terminator replaces the last copied character and the count
		// matches what is left.
		if (truncated)
		{
			pszDest--;
			copied -= 1U;
			result = -2147024774;
		}
		*pszDest = '\0';
		if (pcchNewDestLength != null)
		{
			*pcchNewDestLength = copied;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRendererReady(RendererNative* b)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsRendererOpen(RendererNative* b)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool BeginRenderPass(RendererNative* b, AutoCam.Box2* viewport, AutoCam.CameraParameters* cam, AutoCam.Renderer.RenderMode mode)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EndRenderFrame(RendererNative* b)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrawMaterialMesh(RendererNative* b, uint vertexCount, float* vertexArray, float* texcoordArray, AutoCam.Renderer.MaterialParams* material)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrawResourceIcon2D(RendererNative* b, AutoCam.ResourceIcon2D* icon)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrawDynamicIcon2D(RendererNative* b, AutoCam.DynamicIcon2D* icon)
	{
		return false;
	}

	internal static unsafe void ApplyMaterial(RendererNative* b, AutoCam.Renderer.MaterialParams* material)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DrawResourceIcon3D(RendererNative* b, AutoCam.ResourceIcon3D* icon)
	{
		return false;
	}

	/// <summary>
	/// Returns null on both paths. The only effect is that, when the byte flag at offset 172 is
	/// zero, it hands the receiver held at offset 168 to the model window's renderer link.
	/// </summary>
	internal static unsafe AutoCam.DynamicIcon2D* AttachAppReceiver(RendererNative* b, int width, int height, AutoCam.CameraParameters* camera)
	{
		if (*(byte*)((IntPtr)b + 172) != 0)
		{
			return null;
		}
		GetModelWindow((CallbackHandleSlot*)((IntPtr)b + 160)).Renderer.AutoCamLink.AppReceiver = GetAppReceiver((AppReceiverHandle*)((IntPtr)b + 168));
		return null;
	}

	/// <summary>
	/// Traces a closed rounded rectangle clockwise from the top-left corner. Each arc and line
	/// starts where the previous one ends, so CloseFigure adds no visible seam. Example: width 100,
	/// height 50 and rad 10 give diameter 20 and far edges at x 99 and y 49. The top edge then runs
	/// from (10,0) to (89,0) and the right edge from (99,10) to (99,39).
	/// </summary>
	internal static void BuildRoundedRectPath(GraphicsPath path, int width, int height, int rad)
	{
		int diameter = rad << 1;
		// Uses width - 1 and height - 1 so the outline stays inside a width by height pixel area.
		int right = width - 1;
		int bottom = height - 1;
		path.StartFigure();
		path.AddArc(0, 0, diameter, diameter, 180f, 90f);
		int topLineEnd = right - rad;
		path.AddLine(rad, 0, topLineEnd, 0);
		int arcLeft = right - diameter;
		path.AddArc(arcLeft, 0, diameter, diameter, 270f, 90f);
		int sideLineEnd = bottom - rad;
		path.AddLine(right, rad, right, sideLineEnd);
		int arcTop = bottom - diameter;
		path.AddArc(arcLeft, arcTop, diameter, diameter, 0f, 90f);
		path.AddLine(topLineEnd, bottom, rad, bottom);
		path.AddArc(0, arcTop, diameter, diameter, 90f, 90f);
		path.AddLine(0, sideLineEnd, 0, rad);
		path.CloseFigure();
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextIcon(RendererNative* b, char* text, float fontSize, int width, int height)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextLabelIcon(RendererNative* b, char* text)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextButtonIcon(RendererNative* b, char* text)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextTooltipIcon(RendererNative* b, char* text)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextHeaderIcon(RendererNative* b, char* text)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateTextFooterIcon(RendererNative* b, char* text)
	{
		return null;
	}

	internal static unsafe AutoCam.DynamicIcon2D* CreateLabeledIcon(RendererNative* b, char* label, char* sublabel, [MarshalAs(UnmanagedType.U1)] bool selected, int maxWidth)
	{
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TryGetIcon(RendererNative* b, AutoCam.DynamicIcon2D** d)
	{
		return false;
	}

	/// <summary>
	/// Reads each vector as three doubles at byte offsets 0, 8 and 16 (x, y, z). It builds a ray
	/// and picks against the active model sheet's scene. On a null or empty pick list it returns
	/// false and leaves intersection untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PickSceneIntersection(RendererNative* b, AutoCam.Vector3* rayOrigin, AutoCam.Vector3* rayDirection, AutoCam.Vector3* intersection)
	{
		Autodesk.Catalyst.Components.Core.Math.Point3d origin = new Autodesk.Catalyst.Components.Core.Math.Point3d(*(double*)rayOrigin, *(double*)((IntPtr)rayOrigin + 8), *(double*)((IntPtr)rayOrigin + 16));
		Autodesk.Catalyst.Components.Core.Math.Vector3d direction = new Autodesk.Catalyst.Components.Core.Math.Vector3d(*(double*)rayDirection, *(double*)((IntPtr)rayDirection + 8), *(double*)((IntPtr)rayDirection + 16));
		Autodesk.Catalyst.Components.Core.Math.Ray3d ray3d = new Autodesk.Catalyst.Components.Core.Math.Ray3d(origin, direction);
		Autodesk.Catalyst.Components.Display.Common.PickList pickList = GetModelWindow((CallbackHandleSlot*)((IntPtr)b + 160)).ModelDocument.ActiveModelSheet.Scene.Pick(ray3d);
		if (pickList == null)
		{
			return false;
		}
		if (pickList.Count == 0)
		{
			return false;
		}
		// Only the first item of the pick list is used. Its world point is written back in the
		// same three-double layout.
		Autodesk.Catalyst.Components.Display.Common.PickItem value = pickList.First.Value;
		*(double*)intersection = value.PointWorld.x;
		*(double*)((IntPtr)intersection + 8) = value.PointWorld.y;
		*(double*)((IntPtr)intersection + 16) = value.PointWorld.z;
		return true;
	}

	/// <summary>
	/// Moves the system cursor to a point given in client coordinates of the model window's MDI
	/// child. It returns true whatever the outcome of SetCursorPos.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCursorScreenPosition(RendererNative* b, int cursorX, int cursorY)
	{
		CallbackHandleSlot* handle = (CallbackHandleSlot*)((IntPtr)b + 160);
		Size clientWindowSize = GetModelWindow(handle).MDIChild.ClientWindowSize;
		// Flips Y because the incoming value is measured from the bottom of the client area.
		// Example: client height 600 and cursorY 100 give client Y 500.
		cursorY = clientWindowSize.Height - cursorY;
		Point clientPoint = new Point(cursorX, cursorY);
		Point screenPoint = GetModelWindow(handle).MDIChild.PointToScreen(clientPoint);
		SetCursorPos(screenPoint.X, screenPoint.Y);
		return true;
	}

	/// <summary>
	/// Relies on enum order: IDs at or above Cursor_CQ3DWalkStart let the model window choose its
	/// own cursor. Lower IDs are looked up by their numeric value in the cursor resources.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ApplyCursorShape(RendererNative* b, AutoCam.CursorID icon)
	{
		if (icon >= AutoCam.CursorID.Cursor_CQ3DWalkStart)
		{
			GetModelWindow((CallbackHandleSlot*)((IntPtr)b + 160)).ActivateCursor();
		}
		else
		{
			Cursor cursor = ACResource.GetInstance().GetCursor((int)icon);
			GetModelWindow((CallbackHandleSlot*)((IntPtr)b + 160)).MDIChild.Cursor = cursor;
		}
		return true;
	}

	/// <summary>
	/// Returns false when the handle at offset 152 has no target. Otherwise it passes the menu ID,
	/// converted by numeric value, to the provider and returns its answer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool OpenMenu2(RendererNative* b, AutoCam.MenuID menu)
	{
		MenuHandleSlot* menuSlot = (MenuHandleSlot*)((IntPtr)b + 152);
		if (GetMenuProvider(menuSlot) != null)
		{
			return ResolveMenuProvider(menuSlot).OpenMenu((eMenuID_t)menu);
		}
		return false;
	}

	/// <summary>
	/// Same guard as OpenMenu2; the centre point is passed through unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool OpenUcsMenu(RendererNative* b, int centerX, int centerY)
	{
		MenuHandleSlot* menuSlot = (MenuHandleSlot*)((IntPtr)b + 152);
		if (GetMenuProvider(menuSlot) != null)
		{
			return ResolveMenuProvider(menuSlot).OpenUCSMenu(centerX, centerY);
		}
		return false;
	}

	/// <summary>
	/// The slot at offset 160 must already hold a handle from InitModelWindowHandle, because
	/// SetModelWindowHandle reuses the stored handle value.
	/// </summary>
	internal static unsafe void BindModelWindow(RendererNative* b, Autodesk.Catalyst.Components.Model.Objects.ModelWindow modelWindow)
	{
		SetModelWindowHandle((CallbackHandleSlot*)((IntPtr)b + 160), modelWindow);
	}

	/// <summary>
	/// For each pending snapshot request, creates a render image of that request's size and
	/// disposes it if one is returned, then empties the shared list.
	/// </summary>
	internal static unsafe void DisposeSnapshotImages(RendererNative* b)
	{
		List<SnapshotRequest> list = GetSnapshotList((ReceiverHandleSlot*)((IntPtr)b + 164));
		foreach (SnapshotRequest snapshotRequest in list)
		{
			IDisposable disposable = GetModelWindow((CallbackHandleSlot*)((IntPtr)b + 160)).Renderer.CreateRenderImage(snapshotRequest.Width, snapshotRequest.Height);
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		// The list is cleared in place, so the object behind the handle at offset 164 stays the
		// same and remains reachable through that handle.
		list.Clear();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsTextureValid(RendererNative* b, AutoCam.TextureID d)
	{
		return true;
	}

	internal static unsafe void ReleaseTexture(RendererNative* b, AutoCam.TextureID d)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetHighlight(RendererNative* b, [MarshalAs(UnmanagedType.U1)] bool highlight)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PickCursorPoint(RendererNative* b, AutoCam.Vector2* cursor, AutoCam.Vector3* point, AutoCam.Vector3* normal)
	{
		ConvertCursorPoint(cursor);
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasPendingPick(RendererNative* b)
	{
		return false;
	}

	/// <summary>
	/// Reads the 32-bit value at byte offset 16 of the buffer and returns it as unsigned, so a
	/// negative stored value would come back as a large count.
	/// </summary>
	internal static unsafe uint GetNativeSize(std.NativeBuffer* b)
	{
		return (uint)(*(int*)((IntPtr)b + 16));
	}

	/// <summary>
	/// Allocates a handle with no target and stores its value in the slot's first four bytes.
	/// GetMenuProvider then returns null until something retargets it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe MenuHandleSlot* InitMenuProviderHandle(MenuHandleSlot* b)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
		return b;
	}

	/// <summary>
	/// Rebuilds the GCHandle from the stored integer and casts its target; a null target gives
	/// null.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe IMenuProvider GetMenuProvider(MenuHandleSlot* b)
	{
		return (IMenuProvider)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe IMenuProvider ResolveMenuProvider(MenuHandleSlot* b)
	{
		return (IMenuProvider)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	/// <summary>
	/// Same pattern as InitMenuProviderHandle, for the model window slot that SetModelWindowHandle
	/// later fills.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe CallbackHandleSlot* InitModelWindowHandle(CallbackHandleSlot* b)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
		return b;
	}

	/// <summary>
	/// GCHandle is a struct, but setting Target on this copy changes the shared handle entry, so
	/// every later GetModelWindow on the same slot sees the new window.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe CallbackHandleSlot* SetModelWindowHandle(CallbackHandleSlot* b, Autodesk.Catalyst.Components.Model.Objects.ModelWindow modelWindow)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Target = modelWindow;
		return b;
	}

	/// <summary>
	/// Every renderer callback that touches the model window goes through this cast, so the slot
	/// must have been bound first.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ModelWindow GetModelWindow(CallbackHandleSlot* b)
	{
		return (Autodesk.Catalyst.Components.Model.Objects.ModelWindow)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	/// <summary>
	/// Allocates an empty handle for the snapshot request list; GetSnapshotList returns null until
	/// SetSnapshotList runs.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ReceiverHandleSlot* InitSnapshotListHandle(ReceiverHandleSlot* b)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
		return b;
	}

	/// <summary>
	/// Retargets the existing handle in place, as SetModelWindowHandle does.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ReceiverHandleSlot* SetSnapshotList(ReceiverHandleSlot* b, List<SnapshotRequest> requests)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)b);
		handle.Target = requests;
		return b;
	}

	[SecuritySafeCritical]
	internal static unsafe List<SnapshotRequest> GetSnapshotList(ReceiverHandleSlot* b)
	{
		return (List<SnapshotRequest>)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	/// <summary>
	/// Allocates an empty handle that AttachAppReceiver later reads through GetAppReceiver.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe AppReceiverHandle* InitAppReceiverHandle(AppReceiverHandle* b)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(null)).ToInt32();
		return b;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.Interfaces.Autocam.IAppReceiver GetAppReceiver(AppReceiverHandle* b)
	{
		return (Autodesk.Catalyst.Components.Interfaces.Autocam.IAppReceiver)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	/// <summary>
	/// Returns the pointer whose pointed-to value is smaller. On a tie _Left is returned, because
	/// _Right wins only when strictly smaller.
	/// </summary>
	internal static unsafe int* MinPointer(int* _Left, int* _Right)
	{
		if (*(_Right) < *(_Left))
		{
			return _Right;
		}
		return _Left;
	}

	/// <summary>
	/// Returns the pointer whose pointed-to value is larger. On a tie _Left is returned as well.
	/// </summary>
	internal static unsafe int* MaxPointer(int* _Left, int* _Right)
	{
		if (*(_Left) < *(_Right))
		{
			return _Right;
		}
		return _Left;
	}

	/// <summary>
	/// Counts characters up to the terminator, looking at no more than cchMax of them. Example:
	/// "abc" with cchMax 10 stops with 7 remaining and reports length 3. The same string with
	/// cchMax 3 exhausts the count and fails.
	/// </summary>
	internal static unsafe int MeasureWideString(char* psz, uint cchMax, uint* pcchLength)
	{
		int result = 0;
		uint original = cchMax;
		while (cchMax != 0U && *psz != '\0')
		{
			psz++;
			cchMax -= 1U;
		}
		// A terminator found only after cchMax characters, or cchMax of 0, gives the error code
		// and a reported length of 0.
		if (cchMax == 0U)
		{
			result = -2147024809;
		}
		if (pcchLength != null)
		{
			if (result >= 0)
			{
				*pcchLength = original - cchMax;
			}
			else
			{
				*pcchLength = 0U;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the counts are checked: a zero-sized destination or one larger than cchMax gives the
	/// error code, and anything else gives 0.
	/// </summary>
	internal static unsafe int ValidateWideStringBuffer(char* pszDest, uint cchDest, uint cchMax)
	{
		int result = 0;
		if (cchDest == 0U || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// Same algorithm and results as CopyWideString.
	/// </summary>
	internal static unsafe int CopyWideStringChecked(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
	{
		int result = 0;
		uint copied = 0U;
		bool truncated = true;
		if (cchDest != 0U)
		{
			uint remaining = cchToCopy;
			while (cchDest != 0U)
			{
				if (remaining == 0U || *pszSrc == '\0')
				{
					truncated = false;
					break;
				}
				*pszDest = *pszSrc;
				pszDest++;
				pszSrc++;
				cchDest -= 1U;
				remaining -= 1U;
				copied += 1U;
			}
		}
		if (truncated)
		{
			pszDest--;
			copied -= 1U;
			result = -2147024774;
		}
		*pszDest = '\0';
		if (pcchNewDestLength != null)
		{
			*pcchNewDestLength = copied;
		}
		return result;
	}

	/// <summary>
	/// Each Notify method recovers the observer from the handle at offset 8 and forwards its
	/// arguments unchanged. The handle must be created and not yet freed.
	/// </summary>
	internal static unsafe void NotifyCurrentIndexChanged(NativeRewindHistoryObserver* b, int index)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnCurrentIndexChanged(index);
	}

	internal static unsafe void NotifyElementAdded(NativeRewindHistoryObserver* b, int index, AutoCam.CameraParameters* camera)
	{
		// Wraps the native camera pointer in a new managed CameraParameters on every call.
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnElementAdded(index, new Autodesk.Catalyst.Components.AutoCamLink.CameraParameters(camera));
	}

	internal static unsafe void NotifyElementUpdated(NativeRewindHistoryObserver* b, int index, AutoCam.CameraParameters* camera)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnElementUpdated(index, new Autodesk.Catalyst.Components.AutoCamLink.CameraParameters(camera));
	}

	internal static unsafe void NotifyElementWillBeRemoved(NativeRewindHistoryObserver* b, int index)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnElementWillBeRemoved(index);
	}

	internal static unsafe void NotifyHistoryCleared(NativeRewindHistoryObserver* b)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnHistoryCleared();
	}

	internal static unsafe void NotifyTimelineClosed(NativeRewindHistoryObserver* b)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnTimelineClosed();
	}

	internal static unsafe void NotifyTimelineOpened(NativeRewindHistoryObserver* b)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnTimelineOpened();
	}

	internal static unsafe void NotifyTimelineSlide(NativeRewindHistoryObserver* b, int index, double weight)
	{
		GetRewindObserver((RewindObserverHandle*)((IntPtr)b + 8)).OnTimelineSlide(index, weight);
	}

	/// <summary>
	/// Unlike the Init helpers, the handle targets the observer straight away, which keeps that
	/// observer alive until FreeRewindObserverHandle runs.
	/// </summary>
	internal static unsafe RewindObserverHandle* CreateRewindObserverHandle(RewindObserverHandle* b, RewindHistoryObserver observer)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(observer)).ToInt32();
		return b;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot, so no freed handle value stays stored there.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeRewindObserverHandle(RewindObserverHandle* b)
	{
		((GCHandle)new IntPtr(*(int*)b)).Free();
		*(int*)b = 0;
	}

	[SecuritySafeCritical]
	internal static unsafe RewindHistoryObserver GetRewindObserver(RewindObserverHandle* b)
	{
		return (RewindHistoryObserver)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	/// <summary>
	/// Same scan and results as MeasureWideString.
	/// </summary>
	internal static unsafe int MeasureWideStringBounded(char* psz, uint cchMax, uint* pcchLength)
	{
		int result = 0;
		uint original = cchMax;
		while (cchMax != 0U && *psz != '\0')
		{
			psz++;
			cchMax -= 1U;
		}
		if (cchMax == 0U)
		{
			result = -2147024809;
		}
		if (pcchLength != null)
		{
			if (result >= 0)
			{
				*pcchLength = original - cchMax;
			}
			else
			{
				*pcchLength = 0U;
			}
		}
		return result;
	}

	/// <summary>
	/// Same checks as ValidateWideStringBuffer.
	/// </summary>
	internal static unsafe int ValidateWideStringBounded(char* pszDest, uint cchDest, uint cchMax)
	{
		int result = 0;
		if (cchDest == 0U || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// Same algorithm and results as CopyWideString.
	/// </summary>
	internal static unsafe int CopyWideStringBounded(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
	{
		int result = 0;
		uint copied = 0U;
		bool truncated = true;
		if (cchDest != 0U)
		{
			uint remaining = cchToCopy;
			while (cchDest != 0U)
			{
				if (remaining == 0U || *pszSrc == '\0')
				{
					truncated = false;
					break;
				}
				*pszDest = *pszSrc;
				pszDest++;
				pszSrc++;
				cchDest -= 1U;
				remaining -= 1U;
				copied += 1U;
			}
		}
		if (truncated)
		{
			pszDest--;
			copied -= 1U;
			result = -2147024774;
		}
		*pszDest = '\0';
		if (pcchNewDestLength != null)
		{
			*pcchNewDestLength = copied;
		}
		return result;
	}

	/// <summary>
	/// Reinterprets the native editor pointer as the camera engine's editor type and delegates to
	/// GetShotIcon.
	/// </summary>
	internal static unsafe AutoCam.DynamicIcon2D* GetShotIconFromEditor(ShotEditorNative* b)
	{
		return GetShotIcon((AutoCam.ShotEditor*)b);
	}

	internal static unsafe AutoCam.Sequence* GetShotSequenceFromEditor(ShotEditorNative* b)
	{
		return GetShotSequence((AutoCam.ShotEditor*)b);
	}

	/// <summary>
	/// The managed shot editor comes from the handle at offset 16, as it does in the other editor
	/// callbacks down to SetEditorRecordingWalk.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetEditorVisible(ShotEditorNative* b, [MarshalAs(UnmanagedType.U1)] bool visible)
	{
		return GetShotEditor((ShotEditorHandle*)((IntPtr)b + 16)).SetVisibleInt(visible);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateEditorData(ShotEditorNative* b, [MarshalAs(UnmanagedType.U1)] bool saveAndValidate)
	{
		return GetShotEditor((ShotEditorHandle*)((IntPtr)b + 16)).UpdateDataInt(saveAndValidate);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEditorVisible(ShotEditorNative* b)
	{
		return GetShotEditor((ShotEditorHandle*)((IntPtr)b + 16)).Visible;
	}

	internal static unsafe void SetEditorPreviewing(ShotEditorNative* b, [MarshalAs(UnmanagedType.U1)] bool previewing)
	{
		GetShotEditor((ShotEditorHandle*)((IntPtr)b + 16)).IsPreviewing = previewing;
	}

	internal static unsafe void SetEditorRecordingWalk(ShotEditorNative* b, [MarshalAs(UnmanagedType.U1)] bool recording)
	{
		GetShotEditor((ShotEditorHandle*)((IntPtr)b + 16)).IsRecordingWalk = recording;
	}

	/// <summary>
	/// Pins nothing, but keeps the editor reachable until FreeShotEditorHandle releases the handle
	/// and zeroes the slot.
	/// </summary>
	internal static unsafe ShotEditorHandle* CreateShotEditorHandle(ShotEditorHandle* b, Autodesk.Catalyst.Components.AutoCamLink.ShotEditor editor)
	{
		*(int*)b = ((IntPtr)GCHandle.Alloc(editor)).ToInt32();
		return b;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeShotEditorHandle(ShotEditorHandle* b)
	{
		((GCHandle)new IntPtr(*(int*)b)).Free();
		*(int*)b = 0;
	}

	[SecuritySafeCritical]
	internal static unsafe Autodesk.Catalyst.Components.AutoCamLink.ShotEditor GetShotEditor(ShotEditorHandle* b)
	{
		return (Autodesk.Catalyst.Components.AutoCamLink.ShotEditor)((GCHandle)new IntPtr(*(int*)b)).Target;
	}

	internal static uint IdentitySize(uint sz)
	{
		return sz;
	}

	/// <summary>
	/// Same scan and results as MeasureWideString.
	/// </summary>
	internal static unsafe int MeasureWideStringLimit(char* psz, uint cchMax, uint* pcchLength)
	{
		int result = 0;
		uint original = cchMax;
		while (cchMax != 0U && *psz != '\0')
		{
			psz++;
			cchMax -= 1U;
		}
		if (cchMax == 0U)
		{
			result = -2147024809;
		}
		if (pcchLength != null)
		{
			if (result >= 0)
			{
				*pcchLength = original - cchMax;
			}
			else
			{
				*pcchLength = 0U;
			}
		}
		return result;
	}

	/// <summary>
	/// Same checks as ValidateWideStringBuffer.
	/// </summary>
	internal static unsafe int ValidateWideStringLimit(char* pszDest, uint cchDest, uint cchMax)
	{
		int result = 0;
		if (cchDest == 0U || cchDest > cchMax)
		{
			result = -2147024809;
		}
		return result;
	}

	/// <summary>
	/// Same algorithm and results as CopyWideString.
	/// </summary>
	internal static unsafe int CopyWideStringLimited(char* pszDest, uint cchDest, uint* pcchNewDestLength, char* pszSrc, uint cchToCopy)
	{
		int result = 0;
		uint copied = 0U;
		bool truncated = true;
		if (cchDest != 0U)
		{
			uint remaining = cchToCopy;
			while (cchDest != 0U)
			{
				if (remaining == 0U || *pszSrc == '\0')
				{
					truncated = false;
					break;
				}
				*pszDest = *pszSrc;
				pszDest++;
				pszSrc++;
				cchDest -= 1U;
				remaining -= 1U;
				copied += 1U;
			}
		}
		if (truncated)
		{
			pszDest--;
			copied -= 1U;
			result = -2147024774;
		}
		*pszDest = '\0';
		if (pcchNewDestLength != null)
		{
			*pcchNewDestLength = copied;
		}
		return result;
	}
}
