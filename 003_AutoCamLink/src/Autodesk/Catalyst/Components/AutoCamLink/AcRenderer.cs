using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.AutoCamLink
{

/// <summary>
/// AutoCam renderer class
/// </summary>
public partial class AcRenderer : IDisposable
{

#region C++ layout
    /// <summary>
    /// Optional native renderer that takes precedence over the owned one when set.
    /// </summary>
    private unsafe AutoCam.Renderer* _pRendererOverride;


    /// <summary>
    /// Native AutoCam Renderer object
    /// </summary>
    private unsafe RendererNative* _pRenderer; // same layout as AutoCam.Renderer object
#endregion

    /// <summary>
    /// The ModelDocument we're targeting
    /// </summary>
    ModelDocument _mpDoc;

    /// <summary>
    /// AppReceiver object used while queued actions are processed.
    /// </summary>
    IAppReceiver _mpAppReceiver;

    /// <summary>
    /// Menu provider handed to the native renderer.
    /// </summary>
    IMenuProvider _mpMenus; // setter accessor below sets this and the corresponding native slot


    /// <summary>
    /// Yields the override when one is set, else the owned native renderer, so callers always reach
    /// the native object that is currently in effect.
    /// </summary>
    public unsafe static implicit operator AutoCam.Renderer*(AcRenderer n)
    {
        AutoCam.Renderer* pRenderer = n._pRendererOverride;
        return ((pRenderer != null) ? (pRenderer) : ((AutoCam.Renderer*)n._pRenderer));
    }

    // end of helpers...
    // beginning of public members...


    /// <summary>
    /// Creates the renderer together with its native counterpart.
    /// </summary>
    public unsafe AcRenderer()
    {
        _pRendererOverride = (AutoCam.Renderer*)0;
        _mpDoc = null;
        // Raw native allocation of 224 bytes; the constructor runs separately, so a throw from it
        // must free this block by hand.
        RendererNative* pNative = (RendererNative*)Module1.@new(224u);
        RendererNative* pRenderer;
        try
        {
            if (pNative != null)
            {
                pRenderer = Module1.RendererNative_Construct(pNative);
            }
            else
            {
                pRenderer = (RendererNative*)0;
            }
        }
        catch
        {
            // Only the raw block is freed here, since construction did not finish and there is no
            // object to dispose.
            Module1.delete((void*)pNative);
            throw;
        }
        _pRenderer = pRenderer;
    }

    public unsafe IMenuProvider MenuProvider
    {
        get
        {
            return _mpMenus;
        }
        set
        {
            // The menu slot sits 152 bytes into the native renderer; the native side is updated
            // before the managed field.
            Module1.SetMenuGcHandleTarget((MenuHandleSlot*)((byte*)_pRenderer + 152), value);
            _mpMenus = value;
        }
    }

    /// <summary>
    /// Binds the model window the native renderer picks, moves the cursor and draws through, and
    /// targets its document for queued actions.
    /// </summary>
    public unsafe ModelWindow ModelWindow
    {
        set
        {
            _mpDoc = value.ModelDocument;
            Module1.BindModelWindow(_pRenderer, value);
        }
    }

    public unsafe IAppReceiver AppReceiver
    {
        set
        {
            _mpAppReceiver = value;
            // The receiver slot sits 168 bytes into the native renderer.
            Module1.SetAppReceiverGcTarget((AppReceiverHandle*)((byte*)_pRenderer + 168), value);
        }
    }

    public unsafe void FlushQueuedActions()
    {
        RendererNative* pRenderer = _pRenderer;
        if (pRenderer != null)
        {
            // Snapshot images are released before queued requests run, and only when a native
            // renderer exists.
            Module1.DisposeSnapshotImages(pRenderer);
        }
        ModelDocument doc = _mpDoc;
        if ((object)doc != null)
        {
            // The document renderer's receiver is swapped for ours while its queue is processed,
            // then restored, so requests route here without leaving it changed.
            IAppReceiver previousReceiver = doc.ActiveModelSheet.ActiveCamera.Window.Renderer.AutoCamLink.AppReceiver;
            _mpDoc.ActiveModelSheet.ActiveCamera.Window.Renderer.AutoCamLink.AppReceiver = _mpAppReceiver;
            _mpDoc.ActiveModelSheet.ActiveCamera.Window.Renderer.ProcessQueuedRequests();
            // Not reached if processing throws, and the swapped receiver stays in place.
            _mpDoc.ActiveModelSheet.ActiveCamera.Window.Renderer.AutoCamLink.AppReceiver = previousReceiver;
        }
    }

    /// <summary>
    /// Both paths free the native renderer's handles and then its memory, once.
    /// </summary>
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        RendererNative* pRenderer = _pRenderer;
        if (pRenderer != null)
        {
            Module1.RendererNative_Destruct(pRenderer);
            Module1.delete((void*)pRenderer);
            _pRenderer = (RendererNative*)0;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
}
