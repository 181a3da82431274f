/*
 * Wraps a native rewind history and lets managed subclasses observe it. RewindHistoryObserver
 * allocates a small native block whose slot at byte 8 holds a handle to the managed observer.
 * RewindHistory.AddObserver and RemoveObserver pass that block to the native history through the
 * implicit conversion. RewindHistory owns its native history when built with the public
 * constructor, or borrows one from a parent object. Nearly every member hands _pHistory straight
 * to a Module1 call with no checks of its own. Dispose frees native memory only for an owned
 * history and then clears the pointer, so repeated calls do nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{

public abstract partial class RewindHistoryObserver : IDisposable
{
	/// <summary>
	/// Pointer to native RewindHistoryObserver class
	/// </summary>
	private unsafe NativeRewindHistoryObserver* _pObserver;


    /// <summary>
    /// After Dispose the pointer is null, so a disposed observer converts to null.
    /// </summary>
    public static unsafe implicit operator AutoCam.RewindHistoryObserver*(RewindHistoryObserver rewindHistoryObserver)
    {
        return (AutoCam.RewindHistoryObserver*)rewindHistoryObserver._pObserver;
    }

	/// <summary>
	/// Creates the native observer the history calls back through; its slot at byte 8 holds a
	/// handle to this observer until Dispose.
	/// </summary>
	protected unsafe RewindHistoryObserver()
	{
		// The handle to this observer goes into the slot at offset 8 of this 12-byte block, and
		// _pObserver is assigned only after that handle exists.
		NativeRewindHistoryObserver* pNative = (NativeRewindHistoryObserver*)Module1.@new(12u);
		Module1.CreateRewindObserverHandle((RewindObserverHandle*)((IntPtr)pNative + 8), this);
		_pObserver = pNative;
	}

	/// <summary>
	/// Frees the handle to this observer, then the native observer.
	/// </summary>
	private unsafe void ReleaseNativeObserver()
	{
		NativeRewindHistoryObserver* pNative = _pObserver;
		if (pNative != null)
		{
			// The handle lives inside the native block, so it is freed before
			// DisposeNativeObserver deletes that block.
			Module1.FreeRewindObserverHandle((RewindObserverHandle*)((IntPtr)pNative + 8));
			DisposeNativeObserver();
		}
	}

	/// <summary>
	/// Frees the native observer once.
	/// </summary>
	private unsafe void DisposeNativeObserver()
	{
		NativeRewindHistoryObserver* pNative = _pObserver;
		if (pNative != null)
		{
			// Clearing _pObserver after the delete makes a second call a no-op and makes the
			// implicit conversion return null.
			Module1.delete((void*)pNative);
			_pObserver = null;
		}
	}

	/// <summary>
	/// Called when the camera timeline is opened.
	/// </summary>
    public abstract void OnTimelineOpened();

    /// <summary>
    /// These and OnTimelineOpened are eight abstract members with no implementation here; every
    /// concrete observer must override all of them.
    /// </summary>
    public abstract void OnTimelineClosed();

    public abstract void OnTimelineSlide(int index, double weight);

    public abstract void OnElementAdded(int index, CameraParameters camera);

    public abstract void OnElementUpdated(int index, CameraParameters camera);

    public abstract void OnCurrentIndexChanged(int index);

    public abstract void OnElementWillBeRemoved(int index);


    public abstract void OnHistoryCleared();


	[HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool b)
    {
        // With b true, both the handle slot and the native block are released; with b false, only
        // DisposeNativeObserver runs, which deletes the block without calling
        // FreeRewindObserverHandle.
        if (b)
        {
            ReleaseNativeObserver();
        }
        else
        {
            DisposeNativeObserver();
        }
    }

	/// <summary>
	/// Disposes of the native RewindHistoryObserver class
	/// and its resources.
	/// </summary>
	public void Dispose()
    {
        Dispose(true);
        // GC.SuppressFinalize tells the runtime not to finalize this object once its native parts
        // have been released.
        GC.SuppressFinalize(this);
    }
} // class RewindHistoryObserver

/// <summary>
/// Records a history of camera states for the timeline editor.
/// </summary>
public class RewindHistory : IDisposable
{
    /// <summary>
    /// Native history that all members forward to; it is null after an owned history is disposed,
    /// or when allocation returned null.
    /// </summary>
    private unsafe AutoCam.RewindHistory* _pHistory;
    /// <summary>
    /// Non-null when another object owns the native history; DisposeNativeHistory and Dispose then
    /// leave it allocated.
    /// </summary>
    private Object _mpParent;


	public unsafe RewindHistory()
	{
		_mpParent = null;
		// Allocates 400 bytes and constructs the native history in place; if construction throws,
		// the raw block is deleted and the exception rethrown, and _pHistory stays unset.
		AutoCam.RewindHistory* pNative = (AutoCam.RewindHistory*)Module1.@new(400u);
		AutoCam.RewindHistory* pHistory;
		try
		{
			if (pNative != null)
			{
				pHistory = Module1.RewindHistory_Construct(pNative);
			}
			else
			{
				// A null allocation leaves _pHistory null, and later calls pass that null on to
				// Module1 unchanged.
				pHistory = null;
			}
		}
		catch
		{
			Module1.delete((void*)pNative);
			throw;
		}
		_pHistory = pHistory;
	}


    /// <summary>
    /// Borrowing constructor: the parent keeps ownership, so this wrapper's Dispose does not free
    /// pHist.
    /// </summary>
    internal unsafe RewindHistory(Object parent, AutoCam.RewindHistory* pHist)
    {
        _pHistory = pHist;
        _mpParent = parent;
    }


    public unsafe static implicit operator AutoCam.RewindHistory*(RewindHistory history)
    {
        return history._pHistory;
    }

    private unsafe void DisposeNativeHistory()
    {
        AutoCam.RewindHistory* pHistory = _pHistory;
        // Frees only an owned history, native dispose first and raw delete second, then nulls the
        // pointer so a second call does nothing.
        if (pHistory != null && _mpParent == null)
        {
            Module1.RewindHistory_Dispose(pHistory);
            Module1.delete((void*)pHistory);
            _pHistory = (AutoCam.RewindHistory*)0;
        }
    }

    public unsafe void SetAutoCam(CameraOps camOps)
    {
        Module1.RewindHistory_SetAutoCam(_pHistory, camOps);
    }

    public unsafe void SetRenderer(AcRenderer renderer)
    {
        // The renderer goes through AcRenderer's implicit conversion, so the native history gets
        // the override renderer when one is set and the owned native renderer otherwise.
        Module1.RewindHistory_SetRenderer(_pHistory, renderer);
    }

    public unsafe int AddHistoryElement(CameraParameters elementCamera)
    {
        return Module1.RewindHistory_AddHistoryElement(_pHistory, elementCamera, 0);
    }
 

    public unsafe void ClearHistory()
    {
        Module1.RewindHistory_ClearHistory(_pHistory);
    }

    public unsafe int RemoveHistoryElements(int count)
        => Module1.RewindHistory_RemoveHistoryElements(_pHistory, count);

    public unsafe void Draw(CameraParameters camera)
        => Module1.RewindHistory_Draw(_pHistory, camera);

    public unsafe void UpdateThumbnails()
        => Module1.RewindHistory_UpdateThumbnails(_pHistory);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool BeginElementRecord(CameraParameters elementCamera)
        => Module1.RewindHistory_BeginElementRecord(_pHistory, elementCamera);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool EndElementRecord(CameraParameters elementCamera)
        => Module1.RewindHistory_EndElementRecord(_pHistory, elementCamera);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AddElementSubrecord(CameraParameters elementCamera)
        => Module1.RewindHistory_AddElementSubrecord(_pHistory, elementCamera);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool UpdateLastElement(CameraParameters elementCamera)
        => Module1.RewindHistory_UpdateLastElement(_pHistory, elementCamera);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool UpdateCurrentElement(CameraParameters elementCamera)
        => Module1.RewindHistory_UpdateCurrentElement(_pHistory, elementCamera);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool ShiftBackOneElement()
        => Module1.RewindHistory_ShiftBackOneElement(_pHistory);

    public unsafe int GetCurrentElementIndex()
        => Module1.RewindHistory_GetCurrentElementIndex(_pHistory);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool SetCurrentElementIndex(int index)
        => Module1.RewindHistory_SetCurrentElementIndex(_pHistory, index);

    public unsafe int ElementCount 
        => Module1.RewindHistory_GetElementCount(_pHistory);

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetElementCamera(int index, CameraParameters camera)
        => Module1.RewindHistory_GetElementCamera(_pHistory, index, camera.nativeRef());

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetTransitionCamera(CameraParameters camera)
        => Module1.RewindHistory_GetTransitionCamera(_pHistory, camera.nativeRef());

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetInterpolatedCamera(CameraParameters camera) 
        => Module1.RewindHistory_GetInterpolatedCamera(_pHistory, camera.nativeRef());

    public unsafe bool IsTimelineOpen 
    { 
        [return: MarshalAs(UnmanagedType.U1)]
        get => Module1.RewindHistory_GetTimelineVisible(_pHistory); 
    }

    public unsafe bool IsTimelineEmpty 
    { 
        [return: MarshalAs(UnmanagedType.U1)]
        get => Module1.RewindHistory_GetTimelineEmpty(_pHistory); 
    }

    /// <summary>
    /// Write-only: the size is pushed to the native history and is not read back here.
    /// </summary>
    public unsafe float ThumbnailSize
    {
        set
        {
            Module1.RewindHistory_SetThumbnailSize(_pHistory, value);
        }
    }

    public unsafe float ThumbnailGapSize { 
        set {
            Module1.RewindHistory_SetThumbnailGapSize(_pHistory, value);
        } 
    }

    public unsafe void SetViewportSize(int viewportWidth, int viewportHeight)
        => Module1.RewindHistory_SetViewportSize(_pHistory, viewportWidth, viewportHeight);

    /// <summary>
    /// The observer converts through RewindHistoryObserver's operator, and a disposed observer
    /// converts to null. Remove an observer before disposing it, or RemoveObserver receives null
    /// instead of the registered pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool AddObserver(RewindHistoryObserver observer) 
        => Module1.RewindHistory_AddObserver(_pHistory, (AutoCam.RewindHistoryObserver*)observer);

    public unsafe void RemoveObserver(RewindHistoryObserver observer) 
        => Module1.RewindHistory_RemoveObserver(_pHistory, (AutoCam.RewindHistoryObserver*)observer);

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)]bool b)
    {
        // Both branches apply one rule: free only when the history is owned, meaning _mpParent is
        // null, then clear _pHistory.
        if (b)
        {
            AutoCam.RewindHistory* pHistory;
            AutoCam.RewindHistory* pHistory2 = _pHistory;
            if (pHistory2 != null && _mpParent == null)
            {
                pHistory = pHistory2;
                Module1.RewindHistory_Dispose(pHistory);
                Module1.delete((void*)pHistory);
                _pHistory = (AutoCam.RewindHistory*)0;
            }
        }
        else
        {
            DisposeNativeHistory();
        }
    }


    /// <summary>
    /// Disposes of the native RewindHistory class and its resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

}
}
