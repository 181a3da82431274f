/*
 * Wraps a native ordered list of shots and tracks who owns the native memory. A Sequence built
 * with the public constructor owns it, while one built from a parent, such as Story.GetSequence,
 * only borrows it. Dispose frees the native sequence only while _mpParent is null, and
 * Story.AddSequence sets Owner, which turns an owning wrapper into a borrowing one. Shot members
 * forward _pSequence to Module1 and wrap returned shots in ShotSpecification.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{

//This class provides a wrapper around native AutoCam C++ class Sequence,
//an ordered list of shots.
public class Sequence : IDisposable
{
    private Object _mpParent;
    private unsafe AutoCam.Sequence* _pSequence;

    public unsafe static implicit operator AutoCam.Sequence*(Sequence sequence)
    {
        return sequence._pSequence;
    }

    /// <summary>
    /// Create a Sequence wrapper object on the managed side,
    /// with an instance of native Sequence wrapped inside of it.
    /// </summary>
    public unsafe Sequence()
    {
        _mpParent = null;
        // Allocates 44 bytes and constructs in place. The flag b becomes true only after
        // construction returns, so the finally block deletes the raw block only when
        // Sequence_Construct threw, and the exception keeps propagating.
        AutoCam.Sequence* seq = (AutoCam.Sequence*)Module1.@new(44u);
        bool b = false;
        AutoCam.Sequence* sequencep;
        try
        {
            if (seq != null)
            {
                sequencep = Module1.Sequence_Construct(seq);
            }
            else
            {
                sequencep = null;
            }
            b = true;
        }
        finally
        {
            if (!b)
            {
                Module1.delete((void*)seq);
            }
        }
        this._pSequence = sequencep;
    }

  
    /// <summary>
    /// Managed side constructor for a wrapped native 'Sequence' object.
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="pSeq"></param>
    internal unsafe Sequence(Object parent, AutoCam.Sequence* pSeq)
    {
        // The parent owns pSeq, and while it is set, Dispose leaves the native sequence allocated.
        _mpParent = parent;
        _pSequence = pSeq;
    }
    internal object Owner
    {
        get
        {
            return _mpParent;
        }
        set
        {
            _mpParent = value;
        }
    }
    private unsafe void DisposeNativeSequence()
    {
        AutoCam.Sequence* ptr = _pSequence;
        if (ptr != null && null == _mpParent)
        {
            AutoCam.Sequence* managedInstanceData = ptr;
            Module1.Sequence_Dispose(managedInstanceData);
            Module1.delete((void*)managedInstanceData);
            _pSequence = null;
        }
    }
    public unsafe uint AddShot(ShotSpecification shot)
    {
        // Marks this sequence as the shot wrapper's owner before the native add.
        shot.Owner = this;
        return Module1.Sequence_AddShot(_pSequence, shot);
    }
    public unsafe uint InsertShot(uint index, ShotSpecification shot)
    {
        shot.Owner = this;
        return Module1.Sequence_InsertShot(_pSequence, index, shot);
    }
    public unsafe uint ShotCount
    {
        get
        {
            return Module1.Sequence_GetShotCount(_pSequence);
        }
    }
    public unsafe bool IsEmpty
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return Module1.Sequence_GetIsEmpty(_pSequence);
        }
    }
    public unsafe ShotSpecification GetShot(uint index)
    {
        // Each call returns a new wrapper parented to this sequence.
        return new ShotSpecification(this, Module1.Sequence_GetShot(_pSequence, index));
    }
    public unsafe ShotSpecification GetFirstShot()
    {
        return new ShotSpecification(this, Module1.Sequence_GetFirstShot(_pSequence));
    }
    public unsafe ShotSpecification RemoveShot(ShotSpecification shot)
    {
        // The returned wrapper has a null parent, unlike those from GetShot and GetFirstShot.
        return new ShotSpecification(null, Module1.Sequence_RemoveShot(_pSequence, shot));
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool DeleteShot(ShotSpecification shot)
    {
        return Module1.Sequence_DeleteShot(_pSequence, shot);
    }
    public unsafe void MoveShot(ShotSpecification toMove, ShotSpecification before)
    {
        Module1.Sequence_MoveShot(_pSequence, toMove, before);
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (b)
        {
            AutoCam.Sequence* ptr = _pSequence;
            // Same rule as DisposeNativeSequence: only an unparented wrapper deletes the native
            // sequence, and nulling _pSequence makes repeat calls no-ops.
            if (ptr != null && null == _mpParent)
            {
                AutoCam.Sequence* managedInstanceData = ptr;
                Module1.Sequence_Dispose(managedInstanceData);
                Module1.delete((void*)managedInstanceData);
                _pSequence = null;
            }
        }
        else
        {
            DisposeNativeSequence();
        }
    }
    /// <summary>
    /// Disposes of the native Sequence class and its resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

}// end of class Sequence
}
