/*
 * Works directly on the memory of native ATL, standard-library and DWF toolkit objects through raw
 * pointers and fixed byte offsets, mostly treating pointers as 32-bit ints. Vector helpers read a
 * begin pointer at offset 0, an end at offset 4 and a capacity at offset 8. The iterator helpers
 * hold one element pointer, so begin/end getters, Dereference, Advance and the equality tests
 * combine into loops over those vectors. Ownership helpers move, attach or detach handles and
 * registry keys by copying the stored value and zeroing the source. The W3D handler getters build
 * heap copies of scene objects and return a pointer to the copy's embedded handler part, while the
 * matching type getters return a fixed change kind.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using std;
using DWFCore;
using DWFToolkit;

internal partial class Module1
{
	/// <summary>
	/// Stores the HRESULT in the first 4 bytes of the exception object and returns the same pointer
	/// so calls can be chained.
	/// </summary>
	internal static unsafe CAtlException* SetExceptionHResult(CAtlException* c, int hr)
	{
		*(int*)c = hr;
		return c;
	}

	/// <summary>
	/// Deletes the native critical section in place; the return value is 0 in every case.
	/// </summary>
	internal static unsafe int ReleaseCriticalSection(CComCriticalSection* c)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)c);
		return 0;
	}

	/// <summary>
	/// Copies the source BSTR into c by allocating a new string of the same byte length from the
	/// pointer held in the source's first field; a zero source yields a null result.
	/// </summary>
	[SpecialName]
	internal static unsafe CComBSTR* AssignBstr(CComBSTR* c, CComBSTR* src)
	{
		char* ptr;
		uint num = *(uint*)src;
		if (unchecked((byte)((num == 0) ? 1 : 0) != 0))
		{
			ptr = null;
		}
		else if (num != 0)
		{
			ptr = SysAllocStringByteLen(*(sbyte**)src, SysStringByteLen(*(char**)src));
		}
		else
		{
			ptr = SysAllocStringByteLen(null, 0);
		}
		*(char**)c = ptr;
		// A null result counts as failure only when the source held a string, so copying a null
		// BSTR never throws.
		if (*(int*)src != 0 && ptr == null)
		{
			ThrowHResult(-2147024882);
		}
		return c;
	}

	/// <summary>
	/// Returns a fresh copy of the stored BSTR for the caller to own, or null when nothing is
	/// stored; unlike AssignBstr it does not write into c and never throws.
	/// </summary>
	internal static unsafe char* CloneBstr(CComBSTR* c)
	{
		uint num = *(uint*)c;
		if (unchecked((byte)((num == 0) ? 1 : 0) != 0))
		{
			return null;
		}
		if (num != 0)
		{
			// The byte length, not a character count, sizes the copy, so the new string holds the
			// same bytes as the source.
			return SysAllocStringByteLen(*(sbyte**)c, SysStringByteLen(*(char**)c));
		}
		return SysAllocStringByteLen(null, 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsBstrEmpty(CComBSTR* c)
	{
		// True when the stored string pointer is zero; a non-null BSTR of length 0 counts as not
		// empty.
		return *(int*)c == 0;
	}

	/// <summary>
	/// The type field at offset 0 is set to 0 before VariantCopy, so the clearing VariantCopy does
	/// on its destination has nothing to release. On failure the variant becomes an error value
	/// with type code 10 and the HRESULT at offset 8, and then the HRESULT is thrown.
	/// </summary>
	[SpecialName]
	internal static unsafe CComVariant* AssignVariant(CComVariant* c, CComVariant* varSrc)
	{
		*(short*)c = 0;
		int num = VariantCopy((tagVARIANT*)c, (tagVARIANT*)varSrc);
		if (num < 0)
		{
			*(short*)c = 10;
			*(int*)((byte*)c + 8) = num;
			ThrowHResult(num);
		}
		return c;
	}

	/// <summary>
	/// Returns VariantCopy's HRESULT without throwing and without resetting the type field first,
	/// so the caller must check the result.
	/// </summary>
	internal static unsafe int CopyVariant(CComVariant* c, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)c, pSrc);
	}

	/// <summary>
	/// Same copy as CopyVariant, but a negative HRESULT is recorded in the variant as in
	/// AssignVariant and then thrown.
	/// </summary>
	internal static unsafe void SetVariantCopy(CComVariant* c, tagVARIANT* pSrc)
	{
		int num = VariantCopy((tagVARIANT*)c, pSrc);
		if (num < 0)
		{
			*(short*)c = 10;
			*(int*)((byte*)c + 8) = num;
			ThrowHResult(num);
		}
	}

	/// <summary>
	/// Transfers the handle from h to c, leaving zero in h so only c holds it afterwards.
	/// </summary>
	[SpecialName]
	internal static unsafe CHandle* MoveHandle(CHandle* c, CHandle* h)
	{
		// The value is read before the source is zeroed, so passing the same object as c and h
		// keeps the handle instead of losing it.
		void* value = *(void**)h;
		*(int*)h = 0;
		*(void**)c = value;
		return c;
	}

	/// <summary>
	/// Places h into c directly, with no check on h.
	/// </summary>
	internal static unsafe void AttachHandle(CHandle* c, void* h)
	{
		*(void**)c = h;
	}

	/// <summary>
	/// Returns the stored handle and zeroes the field, handing ownership to the caller.
	/// </summary>
	internal static unsafe void* DetachHandle(CHandle* c)
	{
		void* result = *(void**)c;
		*(int*)c = 0;
		return result;
	}

	/// <summary>
	/// Returns its argument unchanged; no state is touched.
	/// </summary>
	internal static unsafe CAtlReleaseManagedClassFactories* GetFactoryReleaser(CAtlReleaseManagedClassFactories* c)
	{
		return c;
	}

	/// <summary>
	/// Registers ReleaseManagedClassFactories with _atexit_m so it runs at exit.
	/// </summary>
	internal static unsafe void RegisterAtexitCleanup()
	{
		_atexit_m((delegate*<void>)&ReleaseManagedClassFactories);
	}

	/// <summary>
	/// Moves the key handle from key to c, then zeroes the 4-byte fields at offsets 4 and 8 in both
	/// objects, so the source holds nothing and the target starts with those fields cleared.
	/// </summary>
	[SpecialName]
	internal static unsafe CRegKey* MoveRegKey(CRegKey* c, CRegKey* key)
	{
		HKEY__* value = *(HKEY__**)key;
		*(int*)key = 0;
		*(int*)((byte*)key + 4) = 0;
		*(int*)((byte*)key + 8) = 0;
		*(HKEY__**)c = value;
		*(int*)((byte*)c + 4) = 0;
		*(int*)((byte*)c + 8) = 0;
		return c;
	}

	/// <summary>
	/// Hands back the key handle and resets the three 4-byte fields at offsets 0, 4 and 8, leaving
	/// the object empty.
	/// </summary>
	internal static unsafe HKEY__* DetachRegKey(CRegKey* c)
	{
		HKEY__* result = *(HKEY__**)c;
		*(int*)c = 0;
		*(int*)((byte*)c + 4) = 0;
		*(int*)((byte*)c + 8) = 0;
		return result;
	}

	/// <summary>
	/// Stores hKey and clears the fields at offsets 4 and 8, the same reset that MoveRegKey applies
	/// to its target.
	/// </summary>
	internal static unsafe void AttachRegKey(CRegKey* c, HKEY__* hKey)
	{
		*(HKEY__**)c = hKey;
		*(int*)((byte*)c + 4) = 0;
		*(int*)((byte*)c + 8) = 0;
	}

	/// <summary>
	/// The characters start 16 bytes past the header; AssignAtlString and AssignAtlStringCopy take
	/// the reverse step, subtracting 16 from a character pointer to reach its header.
	/// </summary>
	internal static unsafe void* GetStringDataPointer(CStringData* c)
	{
		return (byte*)c + 16;
	}

	/// <summary>
	/// Atomically adds one to the reference count kept at offset 12, so increments from several
	/// threads are not lost.
	/// </summary>
	internal static unsafe void IncrementStringRefCount(CStringData* c)
	{
		InterlockedIncrement((int*)((byte*)c + 12));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsStringDataLocked(CStringData* c)
	{
		// A negative count at offset 12 marks the data as locked; a count of zero or more reads as
		// not locked.
		return unchecked(((*(int*)((byte*)c + 12) < 0) ? 1 : 0) != 0);
	}

	/// <summary>
	/// Ignores the size and returns the given address, so construction happens in memory the caller
	/// already owns.
	/// </summary>
	internal static unsafe void* PlacementNew(uint __unnamed000, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Does nothing; this pairs with PlacementNew, whose memory is not owned here.
	/// </summary>
	internal static unsafe void delete(void* c, void* e)
	{
	}

	[SpecialName]
	internal static unsafe _Exception_ptr* AssignExceptionPtr(_Exception_ptr* c, _Exception_ptr* _Rhs)
	{
		// The copy is delegated to __ExceptionPtrCopy, and c is returned for chaining.
		__ExceptionPtrCopy((void*)c, (void*)_Rhs);
		return c;
	}

	/// <summary>
	/// Empty: there is nothing to release for this iterator base.
	/// </summary>
	internal static unsafe void DestroyIteratorBase(_Iterator_base0* c, void* e)
	{
	}

	internal static unsafe void BindIteratorToContainer(_Iterator_base12* c, _Container_base12* _Parent)
	{
		// A null parent leaves the iterator unchanged; otherwise the parent's first 4-byte field
		// is copied into the iterator.
		if (_Parent != null)
		{
			*(int*)c = *(int*)_Parent;
		}
	}

	[SpecialName]
	internal static unsafe EmptyStdType* AssignFrom(EmptyStdType* c, EmptyStdType* e)
	{
		// This type holds no state, so assignment just returns c.
		return c;
	}

	internal static unsafe void DestroyRuntimeError(runtime_error* c)
	{
		// Only the base exception teardown runs on the object.
		DestroyException((exception*)c);
	}

	[SpecialName]
	internal static unsafe locale* AssignLocale(locale* c, locale* _Right)
	{
		// Copies the first field of _Right and increments the reference count for that value, so
		// the count includes c as a new holder.
		int value = *(int*)_Right;
		*(int*)c = value;
		IncrementLocaleRef(value);
		return c;
	}

	internal static unsafe void DestroySystemError(system_error* c)
	{
		// Same base exception teardown as DestroyRuntimeError, applied to system_error.
		DestroyException((exception*)c);
	}

	internal static unsafe void DestroyIosFailure(ios_base.failure* c)
	{
		// Same base exception teardown, applied to ios_base.failure.
		DestroyException((exception*)c);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsMimeIteratorAtEnd(DWFMIME._Iterator* c)
	{
		// Returns true when the fields at offsets 16 and 12 differ; for example, 8 and 8 give
		// false.
		return *(int*)((byte*)c + 16) != *(int*)((byte*)c + 12);
	}

	internal static unsafe void DestroyXmlSerializable(DWFXMLSerializable* c)
	{
		DestroyXmlSerializableBase((DWFXMLSerializableBase*)c);
	}

	/// <summary>
	/// Builds a heap copy of the instance that contains the handler part at c and returns the
	/// handler part of the copy. c points 68 bytes into its instance, so 68 is subtracted to reach
	/// the instance start, CopyInstance fills the 168-byte block, and 68 is added back to the
	/// result. For example, c at 0x1044 copies from 0x1000.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler* GetInstanceChangeHandler(DWFModelScene._W3DInstance* c)
	{
		DWFModelScene._W3DInstance* ptr = null;
		DWFModelScene._W3DInstance* obj = (DWFModelScene._W3DInstance*)AllocateMemory(168u);
		// flag turns true once either branch finishes, so the finally block frees the raw block
		// only when CopyInstance throws; a null allocation returns null without freeing anything.
		bool flag = false;
		try
		{
			if (obj != null)
			{
				ptr = CopyInstance(obj, (DWFModelScene._W3DInstance*)((byte*)c - 68));
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, obj);
			}
		}
		return (DWFModelSceneChangeHandler*)((ptr != null) ? ((byte*)ptr + 68) : null);
	}

	/// <summary>
	/// Instances report eSceneChange regardless of c.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetInstanceChangeType(DWFModelScene._W3DInstance* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eSceneChange;
	}

	/// <summary>
	/// Same copy pattern as GetInstanceChangeHandler, with a 144-byte block, CopyInstanceOptions
	/// and the handler part again 68 bytes in.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler* GetInstanceOptionsChangeHandler(DWFModelScene._W3DInstanceOptions* c)
	{
		DWFModelScene._W3DInstanceOptions* ptr = null;
		DWFModelScene._W3DInstanceOptions* obj = (DWFModelScene._W3DInstanceOptions*)AllocateMemory(144u);
		bool flag = false;
		try
		{
			if (obj != null)
			{
				ptr = CopyInstanceOptions(obj, (DWFModelScene._W3DInstanceOptions*)((byte*)c - 68));
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, obj);
			}
		}
		return (DWFModelSceneChangeHandler*)((ptr != null) ? ((byte*)ptr + 68) : null);
	}

	/// <summary>
	/// Instance options report eAttributeChange regardless of c.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetInstanceOptionsChangeType(DWFModelScene._W3DInstanceOptions* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eAttributeChange;
	}

	/// <summary>
	/// Same copy pattern with a 144-byte block and CopyAttributeLock, offset 68.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler* GetAttributeLockChangeHandler(DWFModelScene._W3DAttributeLock* c)
	{
		DWFModelScene._W3DAttributeLock* ptr = null;
		DWFModelScene._W3DAttributeLock* obj = (DWFModelScene._W3DAttributeLock*)AllocateMemory(144u);
		bool flag = false;
		try
		{
			if (obj != null)
			{
				ptr = CopyAttributeLock(obj, (DWFModelScene._W3DAttributeLock*)((byte*)c - 68));
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, obj);
			}
		}
		return (DWFModelSceneChangeHandler*)((ptr != null) ? ((byte*)ptr + 68) : null);
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetAttributeLockChangeType(DWFModelScene._W3DAttributeLock* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eAttributeChange;
	}

	/// <summary>
	/// Same copy pattern, but the handler part sits 120 bytes into a 192-byte camera, so 120 is
	/// subtracted before CopyCamera and added back to the result.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler* GetCameraChangeHandler(DWFModelScene._W3DCamera* c)
	{
		DWFModelScene._W3DCamera* ptr = null;
		DWFModelScene._W3DCamera* obj = (DWFModelScene._W3DCamera*)AllocateMemory(192u);
		bool flag = false;
		try
		{
			if (obj != null)
			{
				ptr = CopyCamera(obj, (DWFModelScene._W3DCamera*)((byte*)c - 120));
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, obj);
			}
		}
		return (DWFModelSceneChangeHandler*)((ptr != null) ? ((byte*)ptr + 120) : null);
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetCameraChangeType(DWFModelScene._W3DCamera* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eSceneChange;
	}

	/// <summary>
	/// Color, transform and visibility report eAttributeChange without reading c; cutting planes,
	/// like camera and display mode, report eSceneChange.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetColorChangeType(DWFModelScene._W3DColor* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eAttributeChange;
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetCuttingPlanesChangeType(DWFModelScene._W3DCuttingPlanes* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eSceneChange;
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetTransformChangeType(DWFModelScene._W3DTransform* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eAttributeChange;
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetVisibilityChangeType(DWFModelScene._W3DVisibility* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eAttributeChange;
	}

	/// <summary>
	/// Same copy pattern with a 140-byte block and CopyDisplayMode, offset 68.
	/// </summary>
	internal static unsafe DWFModelSceneChangeHandler* GetDisplayModeChangeHandler(DWFModelScene._W3DDisplayMode* c)
	{
		DWFModelScene._W3DDisplayMode* ptr = null;
		DWFModelScene._W3DDisplayMode* obj = (DWFModelScene._W3DDisplayMode*)AllocateMemory(140u);
		bool flag = false;
		try
		{
			if (obj != null)
			{
				ptr = CopyDisplayMode(obj, (DWFModelScene._W3DDisplayMode*)((byte*)c - 68));
				flag = true;
			}
			else
			{
				ptr = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, obj);
			}
		}
		return (DWFModelSceneChangeHandler*)((ptr != null) ? ((byte*)ptr + 68) : null);
	}

	internal static unsafe DWFModelSceneChangeHandler.teChangeType GetDisplayModeChangeType(DWFModelScene._W3DDisplayMode* c)
	{
		return DWFModelSceneChangeHandler.teChangeType.eSceneChange;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsResourceIteratorAtEnd(DWFResourceContainer.ResourceIterator* c)
	{
		// Returns true when the fields at offsets 16 and 12 differ, like IsMimeIteratorAtEnd; the
		// key-value variant below does the same.
		return *(int*)((byte*)c + 16) != *(int*)((byte*)c + 12);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsResourceKVIteratorAtEnd(DWFResourceContainer.ResourceKVIterator* c)
	{
		return *(int*)((byte*)c + 16) != *(int*)((byte*)c + 12);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSectionIteratorAtEnd(DWFManifest.SectionIterator* c)
	{
		// The byte at offset 8 chooses which pair is compared: offsets 20 and 16 when it is
		// non-zero, 32 and 28 when it is zero. The result is true when the chosen pair differs.
		if (*(sbyte*)((byte*)c + 8) != 0)
		{
			return *(int*)((byte*)c + 20) != *(int*)((byte*)c + 16);
		}
		return *(int*)((byte*)c + 32) != *(int*)((byte*)c + 28);
	}

	/// <summary>
	/// Sets the index at offset 12 back to 0, so IsResourceIteratorDone measures from the first
	/// element again.
	/// </summary>
	internal static unsafe void ResetResourceIterator(DWFPublishableSection.ResourceIterator* c)
	{
		*(int*)((byte*)c + 12) = 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsResourceIteratorDone(DWFPublishableSection.ResourceIterator* c)
	{
		// The vector pointer at offset 8 gives begin at 0 and end at 4, and their byte difference
		// shifted right by 2 is the element count. The result is true while the index is below
		// that count. For example, begin 0x100 and end 0x10C give 3, so indexes 0 to 2 return true
		// and 3 returns false.
		ResourceVector* vector = *(ResourceVector**)((byte*)c + 8);
		return unchecked(((*(uint*)((byte*)c + 12) < (uint)(*(int*)((byte*)vector + 4) - *(int*)vector >> 2)) ? 1 : 0) != 0);
	}

	[SpecialName]
	internal static unsafe AtlObject* AssignAtlString(AtlObject* c, AtlObject* strSrc)
	{
		// strSrc holds a pointer to characters; subtracting 16 finds the header, CloneStringData
		// supplies the data to store, and 16 is added back before the pointer is written to c.
		CStringData* num = CloneStringData((CStringData*)(*(int*)strSrc - 16));
		*(int*)c = (int)((byte*)num + 16);
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEntityLess(EntityLess* c, DWFEntity** rLHS, DWFEntity** rRHS)
	{
		// Orders entities by address, compared as unsigned 32-bit values, not by content.
		return *(uint*)rLHS < *(uint*)rRHS;
	}

	internal static unsafe EntityVector* AssignEntityVector(EntityVector* c, EntityVector* oVector)
	{
		// Self-assignment is skipped so the storage is not released before it is copied from.
		if (c != oVector)
		{
			AssignVectorStorage((UserAttributeVector*)((byte*)c + 8), (UserAttributeVector*)((byte*)oVector + 8));
		}
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreValueVectorsEqual(ValueVector* c, ValueVector* oVector)
	{
		// Equality is decided only by comparing the storage at offset 8 of each vector.
		return AreVectorStoragesEqual((UserAttributeVector*)((byte*)c + 8), (UserAttributeVector*)((byte*)oVector + 8));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAttributeLess(AttributeLess* c, DWFModelSceneChangeHandler.UserAttribute** rLHS, DWFModelSceneChangeHandler.UserAttribute** rRHS)
	{
		// Orders attributes by pointer address, compared as unsigned values.
		return *(uint*)rLHS < *(uint*)rRHS;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreAttributesEqual(AttributeEqual* c, DWFModelSceneChangeHandler.UserAttribute** rLHS, DWFModelSceneChangeHandler.UserAttribute** rRHS)
	{
		// Equal means the same pointer, not equal content.
		return *(int*)rLHS == *(int*)rRHS;
	}

	[SpecialName]
	internal static unsafe AtlStringRef* AssignAtlStringCopy(AtlStringRef* c, AtlStringRef* strSrc)
	{
		// Same steps as AssignAtlString: back 16 bytes to the header, clone, forward 16.
		CStringData* ptr = (CStringData*)(*(int*)strSrc - 16);
		*(int*)c = (int)((byte*)CloneStringData(ptr) + 16);
		return c;
	}

	[SpecialName]
	internal static unsafe NativeAllocator* AssignAllocator(NativeAllocator* c, NativeAllocator* e)
	{
		// The allocator has no state, so assignment returns c.
		return c;
	}

	/// <summary>
	/// Begin getters copy the first word of the vector into e and return e; end getters copy the
	/// word at offset 4. This pair repeats below for each vector type.
	/// </summary>
	internal static unsafe WideElementIterator* GetBeginIterator(WideElementVector* c, WideElementIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe WideElementIterator* GetEndIterator(WideElementVector* c, WideElementIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(WideElementVector* c)
	{
		// Elements here are 32 bytes, hence the shift by 5; a 96-byte span gives 3.
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 5);
	}

	internal static unsafe OpcPartIterator* GetBeginIterator(OpcPartVector* c, OpcPartIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe OpcPartIterator* GetEndIterator(OpcPartVector* c, OpcPartIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe X509DataItemIterator* GetBeginIterator(X509DataItemVector* c, X509DataItemIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe X509DataItemIterator* GetEndIterator(X509DataItemVector* c, X509DataItemIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe SignatureReferenceIterator* GetBeginIterator(SignatureReferenceVector* c, SignatureReferenceIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe SignatureReferenceIterator* GetEndIterator(SignatureReferenceVector* c, SignatureReferenceIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe X509DataIterator* GetBeginIterator(X509DataVector* c, X509DataIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe X509DataIterator* GetEndIterator(X509DataVector* c, X509DataIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe ClassIterator* GetBeginIterator(ClassVector* c, ClassIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe ClassIterator* GetEndIterator(ClassVector* c, ClassIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(ClassVector* c)
	{
		// Elements are 4-byte pointers, so the byte span shifted by 2 is the count; 40 bytes gives
		// 10.
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	internal static unsafe ContentElementIterator* GetBeginIterator(ContentElementVector* c, ContentElementIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe ContentElementIterator* GetEndIterator(ContentElementVector* c, ContentElementIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(ContentElementVector* c)
	{
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	internal static unsafe ObjectIterator* GetBeginIterator(ObjectVector* c, ObjectIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe ObjectIterator* GetEndIterator(ObjectVector* c, ObjectIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(ObjectVector* c)
	{
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	internal static unsafe FeatureIterator* GetBeginIterator(FeatureVector* c, FeatureIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe FeatureIterator* GetEndIterator(FeatureVector* c, FeatureIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(FeatureVector* c)
	{
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	internal static unsafe ItemPointerIterator* GetBeginIterator(ItemPointerVector* c, ItemPointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe ItemPointerIterator* GetEndIterator(ItemPointerVector* c, ItemPointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(ItemPointerVector* c)
	{
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	internal static unsafe EntryPointerIterator* GetBeginIterator(EntryPointerVector* c, EntryPointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe EntryPointerIterator* GetEndIterator(EntryPointerVector* c, EntryPointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe NodePointerIterator* GetBeginIterator(NodePointerVector* c, NodePointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe NodePointerIterator* GetEndIterator(NodePointerVector* c, NodePointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe RecordPointerIterator* GetBeginIterator(RecordPointerVector* c, RecordPointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe RecordPointerIterator* GetEndIterator(RecordPointerVector* c, RecordPointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe HandlePointerIterator* GetBeginIterator(HandlePointerVector* c, HandlePointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe HandlePointerIterator* GetEndIterator(HandlePointerVector* c, HandlePointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe MemberPointerIterator* GetBeginIterator(MemberPointerVector* c, MemberPointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe MemberPointerIterator* GetEndIterator(MemberPointerVector* c, MemberPointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe uint GetElementCount(MemberPointerVector* c)
	{
		return (uint)(*(int*)((byte*)c + 4) - *(int*)c >> 2);
	}

	/// <summary>
	/// The buffer is released only when begin is non-zero, and then begin, end and capacity are
	/// zeroed, so a second call skips the release.
	/// </summary>
	internal static unsafe void ReleaseVectorStorage(UserAttributeVector* c)
	{
		if (*(int*)c != 0)
		{
			ReleaseContainerBase((_Container_base0*)c);
			delete(*(void**)c);
		}
		*(int*)c = 0;
		*(int*)((byte*)c + 4) = 0;
		*(int*)((byte*)c + 8) = 0;
	}

	/// <summary>
	/// Copies _Right's pointer elements into c. Which path runs depends on how the source count n
	/// compares with c's size and capacity, and the buffer is reused when n fits.
	/// </summary>
	internal static unsafe UserAttributeVector* AssignVectorStorage(UserAttributeVector* c, UserAttributeVector* _Right)
	{
		if (c != _Right)
		{
			ReleaseContainerBase((_Container_base0*)c);
			int num = *(int*)((byte*)_Right + 4);
			int num2 = *(int*)_Right;
			int num3 = num - num2 >> 2;
			// An empty source just clears c.
			if (num3 == 0)
			{
				ClearVector(c);
			}
			else
			{
				int num4 = *(int*)c;
				int num5 = *(int*)((byte*)c + 4) - num4 >> 2;
				// When n is no larger than c's current size, one memmove overwrites the front and
				// end is set to begin plus n*4; for example, size 5 and n 3 put end 12 bytes past
				// begin.
				if ((uint)num3 <= (uint)num5)
				{
					int num6 = num2;
					memmove((void*)num4, (void*)num6, unchecked((uint)(num - num6 >> 2 << 2)));
					*(int*)((byte*)c + 4) = (*(int*)((byte*)_Right + 4) - *(int*)_Right >> 2) * 4 + *(int*)c;
				}
				else if ((uint)num3 <= (uint)(*(int*)((byte*)c + 8) - num4 >> 2))
				{
					// Here n exceeds the size but fits the capacity. The first size elements are
					// copied over existing slots, the rest are memmoved to the old end, and end
					// moves past them. For example, size 2, capacity 8 and n 6 copy two, move four
					// and advance end by 16 bytes.
					int num7 = num5 * 4 + num2;
					CopyUserAttributeRange((DWFModelSceneChangeHandler.UserAttribute**)num2, (DWFModelSceneChangeHandler.UserAttribute**)num7, (DWFModelSceneChangeHandler.UserAttribute**)num4);
					*(int*)((byte*)c + 4) = (int)((byte*)memmove((void*)(*(int*)((byte*)c + 4)), (void*)num7, (uint)((*(int*)((byte*)_Right + 4) - num7 >> 2) * 4)) + ((*(int*)((byte*)_Right + 4) - num7 >> 2) * 4));
				}
				else
				{
					// Otherwise the old buffer is freed and storage for n elements is allocated;
					// elements are filled in only when AllocateVectorStorage returns true.
					if (num4 != 0)
					{
						delete((void*)num4);
					}
					uint num8 = (uint)(*(int*)((byte*)_Right + 4) - *(int*)_Right >> 2);
					if (AllocateVectorStorage(c, num8))
					{
						*(int*)((byte*)c + 4) = (int)MoveUserAttributeRange(c, (DWFModelSceneChangeHandler.UserAttribute**)*(int*)_Right, (DWFModelSceneChangeHandler.UserAttribute**)*(int*)((byte*)_Right + 4), (DWFModelSceneChangeHandler.UserAttribute**)*(int*)c);
					}
				}
			}
		}
		return c;
	}

	internal static unsafe UserAttributeIterator* GetBeginIterator(UserAttributeVector* c, UserAttributeIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe UserAttributeIterator* GetEndIterator(UserAttributeVector* c, UserAttributeIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	internal static unsafe PartPointerIterator* GetBeginIterator(PartPointerVector* c, PartPointerIterator* e)
	{
		*(int*)e = *(int*)c;
		return e;
	}

	internal static unsafe PartPointerIterator* GetEndIterator(PartPointerVector* c, PartPointerIterator* e)
	{
		*(int*)e = *(int*)((byte*)c + 4);
		return e;
	}

	/// <summary>
	/// Empty: there is nothing to tear down here.
	/// </summary>
	internal static unsafe void DestroyBase(ToolkitBase* c)
	{
	}

	/// <summary>
	/// Returns the element slot the iterator currently points at.
	/// </summary>
	internal static unsafe OPCPart** Dereference(OpcPartIterator* c)
	{
		return *(OPCPart***)c;
	}

	/// <summary>
	/// Steps 4 bytes, one pointer element, and returns the same iterator for chaining.
	/// </summary>
	internal static unsafe OpcPartIterator* Advance(OpcPartIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(OpcPartIterator* c, OpcPartIterator* _Right)
	{
		// True when the two stored positions differ; this is the loop test against the position
		// from GetEndIterator.
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	internal static unsafe X509DataItem** Dereference(X509DataItemIterator* c)
	{
		return *(X509DataItem***)c;
	}

	internal static unsafe X509DataItemIterator* Advance(X509DataItemIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(X509DataItemIterator* c, X509DataItemIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	internal static unsafe DWFSignature.Reference** Dereference(SignatureReferenceIterator* c)
	{
		return *(DWFSignature.Reference***)c;
	}

	internal static unsafe SignatureReferenceIterator* Advance(SignatureReferenceIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(SignatureReferenceIterator* c, SignatureReferenceIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	internal static unsafe X509Data** Dereference(X509DataIterator* c)
	{
		return *(X509Data***)c;
	}

	internal static unsafe X509DataIterator* Advance(X509DataIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(X509DataIterator* c, X509DataIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	/// <summary>
	/// The iterator types from here on repeat the same dereference, advance and compare steps.
	/// </summary>
	internal static unsafe DWFClass** Dereference(ClassIterator* c)
	{
		return *(DWFClass***)c;
	}

	internal static unsafe ClassIterator* Advance(ClassIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(ClassIterator* c, ClassIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	/// <summary>
	/// The exact opposite of IsIteratorNotEqual for the same pair.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorEqual(ClassIterator* c, ClassIterator* _Right)
	{
		return unchecked(((*(int*)c == *(int*)_Right) ? 1 : 0) != 0);
	}

	internal static unsafe DWFContentElement** Dereference(ContentElementIterator* c)
	{
		return *(DWFContentElement***)c;
	}

	internal static unsafe ContentElementIterator* Advance(ContentElementIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorEqual(ContentElementIterator* c, ContentElementIterator* _Right)
	{
		return unchecked(((*(int*)c == *(int*)_Right) ? 1 : 0) != 0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(ContentElementIterator* c, ContentElementIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	internal static unsafe DWFObject** Dereference(ObjectIterator* c)
	{
		return *(DWFObject***)c;
	}

	internal static unsafe ObjectIterator* Advance(ObjectIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorNotEqual(ObjectIterator* c, ObjectIterator* _Right)
	{
		return unchecked((((*(int*)c == *(int*)_Right) ? 1 : 0) ^ 1) != 0);
	}

	internal static unsafe DWFFeature** Dereference(FeatureIterator* c)
	{
		return *(DWFFeature***)c;
	}

	internal static unsafe FeatureIterator* Advance(FeatureIterator* c)
	{
		*(int*)c = *(int*)c + 4;
		return c;
	}

	/// <summary>
	/// Equality compares stored positions only.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsIteratorEqual(FeatureIterator* c, FeatureIterator* _Right)
	{
		return unchecked(((*(int*)c == *(int*)_Right) ? 1 : 0) != 0);
	}
}
