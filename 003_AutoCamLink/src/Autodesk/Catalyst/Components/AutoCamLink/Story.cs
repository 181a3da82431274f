/*
 * Wraps a native story, an ordered list of sequences, through separate read and write pointers.
 * _pStory serves the count, emptiness and lookup members. _pWritable is null for a read-only
 * wrapper, and the mutators and nativeRef throw InvalidOperationException when it is null.
 * Sequence wrappers returned by lookups are parented to this story, so disposing them leaves the
 * native sequences alone. Dispose frees the native story only when _pParent is null.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
/// <summary> 
/// Wraps a native story, an ordered list of shot sequences.
/// </summary>
public class Story : IDisposable
{
    private Object _pParent;
    private unsafe AutoCam.Story* _pStory;
    private unsafe AutoCam.Story* _pWritable;


	/// <summary>
	/// Creates a new Story object.
	/// </summary>
 	public unsafe Story()
    {
        _pParent = null;
        AutoCam.Story* pWritable;
        
        // Allocates 44 bytes and constructs in place; if construction throws, the block is deleted
        // and the exception rethrown.
        AutoCam.Story* pNative = (AutoCam.Story*)Module1.@new(44u);
        try
        {
            if(pNative != null)
            {
                pWritable = Module1.Story_Construct(pNative);

            }
            else
            {
                pWritable = (AutoCam.Story*)0;
            }
        }
        catch
        {
            if((pNative != null))
            {
                Module1.delete((void*)pNative);
            }

            throw;
        }

        // A story built here is always writable, so both pointers start equal; after a null
        // allocation both are null and every mutator throws.
        _pWritable = _pStory = pWritable;
    }

    /// <summary>
    /// Wraps an existing native story; a read-only story can not be modified.
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="pStory"></param>
    /// <param name="readOnly"></param>
    internal unsafe Story(Object parent, AutoCam.Story* pStory, bool readOnly)
    {
        _pParent = parent;
        _pStory = pStory;
        // With readOnly true, reads still work through _pStory, but every mutator throws.
        _pWritable = readOnly ? (AutoCam.Story*)0 : pStory;
    }
    internal unsafe Story(Object parent, AutoCam.Story* pStory)
    {
        _pParent = parent;
        _pStory = pStory;
        // The two-argument form always gives a writable wrapper.
        _pWritable = pStory;
    }

    public unsafe static implicit operator AutoCam.Story*(Story story)
    {
        return story._pStory;
    }

    /// <summary>
	/// Gets the writable native story; throws when the story is read-only.
	/// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    internal unsafe AutoCam.Story* nativeRef()
    {
        // Hands out the write pointer for native modification; a read-only wrapper throws instead.
        AutoCam.Story* storyPtr = _pWritable;
        if (null==storyPtr)
        {
            throw new InvalidOperationException("Can not modify a \"const\" object");
        }
        return storyPtr;
    }

    internal object Owner
    {
        get
        {
            return _pParent;
        }
        set
        {
            _pParent = value;
        }
    }


	private unsafe void DisposeNativeStory()
	{
		// Only an unparented story is freed. Story_delete runs before the raw delete, and _pStory
		// is cleared so a second call does nothing.
		if (null == _pParent)
		{
			AutoCam.Story* ptr = _pStory;
			if (ptr != null)
			{
				AutoCam.Story* managedInstanceData = ptr;
				Module1.Story_delete(managedInstanceData);
				Module1.delete((void*)managedInstanceData);
				_pStory = (AutoCam.Story*)0;
			}
		}
	}

	public unsafe uint AddSequence(Sequence sequence)
	{
		AutoCam.Story* ptr = _pWritable;
		if (ptr == null)
		{
			throw new InvalidOperationException("Can not modify a \"const\" object");
		}
		// Setting Owner before the native add means that disposing this Sequence wrapper later
		// leaves the native sequence, now held by the story, allocated.
		sequence.Owner = this;
		return Module1.Story_AddSequence(ptr, sequence);
	}

	public unsafe uint InsertSequence(uint index, Sequence sequence)
	{
		AutoCam.Story* ptr = _pWritable;
		if (ptr == null)
		{
			throw new InvalidOperationException("Can not modify a \"const\" object");
		}
		sequence.Owner = this;
		return Module1.Story_InsertSequence(ptr, index, sequence);
	}

	public unsafe uint SequenceCount
	{
		get
		{
			return Module1.Story_GetSequenceCount(_pStory);
		}
	}

	public unsafe bool IsEmpty
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return Module1.Story_GetIsEmpty(_pStory);
		}
	}

	public unsafe Sequence GetSequence(uint index)
	{
		// The result is parented to this story, so its Dispose does not free the native sequence.
		return new Sequence(this, Module1.Story_GetSequence(_pStory, index));
	}

	public unsafe Sequence GetFirstSequence()
	{
		return new Sequence(this, Module1.Story_GetFirstSequence(_pStory));
	}

	public unsafe Sequence RemoveSequence(Sequence sequence)
	{
		AutoCam.Story* ptr = _pWritable;
		if (ptr == null)
		{
			throw new InvalidOperationException("Can not modify a \"const\" object");
		}
		// The removed sequence comes back with a null parent, so disposing that wrapper frees the
		// native sequence.
		return new Sequence(null, Module1.Story_RemoveSequence(ptr, sequence));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool DeleteSequence(Sequence sequence)
	{
		AutoCam.Story* ptr = _pWritable;
		if (ptr == null)
		{
			throw new InvalidOperationException("Can not modify a \"const\" object");
		}
		return Module1.Story_DeleteSequence(ptr, sequence);
	}

	public unsafe void MoveSequence(Sequence toMove, Sequence before)
	{
		AutoCam.Story* ptr = _pWritable;
		if (ptr == null)
		{
			throw new InvalidOperationException("Can not modify a \"const\" object");
		}
		Module1.Story_MoveSequence(ptr, toMove, before);
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
	{
		if (b)
		{
			// Same ownership check as DisposeNativeStory, inlined for the b true path.
			if (null == _pParent)
			{
				AutoCam.Story* ptr2 = _pStory;
				if (ptr2 != null)
				{
					AutoCam.Story* managedInstanceData = ptr2;
					Module1.Story_delete(managedInstanceData);
					Module1.delete((void*)managedInstanceData);
					_pStory = (AutoCam.Story*)0;
				}
			}
		}
		else
		{
			DisposeNativeStory();
		}
	}
    /// <summary>
    /// Disposes of the native Story class and its resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


} // class Story         
}
