/*
 * Native-interop helpers for a rendering layer. GCHandle values are stored as 32-bit ints inside
 * native objects so that native structures can refer to managed DisplayList, BackgroundVisitor,
 * string and other objects; a slot is constructed first and destroyed last. Field accessors read
 * and write flags, ints and parameters at fixed byte offsets of RenderContext, FlatImageBackground
 * and parameter structs. A linked-list iterator set stores node pointers whose links sit at
 * offsets 0 and 4 and whose element sits at offset 8. String helpers work on a character pointer
 * whose header lies 16 bytes before it, growing or forking the buffer before writes, and the last
 * group looks up string-table resources and routes error codes to AtlThrow.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.OGSLink;
using msclr;
using OGS;
using OGS.Devices;
using OGS.Objects;
using OGS.RapidRT;
using OGS.RapidRTShaderInterface;
using rti;
using std;

internal partial class Module1
{
	/// <summary>
	/// Allocates a handle with no target and stores its value in the first int of the native
	/// object; DisplayListRoot_Assign sets the target, DisplayListRoot_Get reads it and DisplayListRoot_Destroy frees it.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecuritySafeCritical]
	internal unsafe static sk* DisplayListRoot_Construct(sk* pThis)
	{
		// GCHandle.Alloc(null) gives a handle with no target yet; the native side holds only the
		// handle value, not the object.
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(int*)pThis = (int)(IntPtr)gCHandle;
		return pThis;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void DisplayListRoot_Destroy(sk* pThis)
	{
		// The int is widened back to an IntPtr and cast to a GCHandle; every Root method here
		// decodes its slot this way.
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		// After Free the slot is set to 0, so Destroy must be the last call on it; the other
		// DisplayListRoot methods decode whatever value is stored.
		gCHandle.Free();
		*(int*)pThis = 0;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static sk* DisplayListRoot_Assign(sk* pThis, DisplayList t)
	{
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		// Replacing Target keeps the same handle, so the stored int does not change and no new
		// handle is allocated.
		gCHandle.Target = t;
		return pThis;
	}
	[System.Security.SecuritySafeCritical]
	internal unsafe static DisplayList DisplayListRoot_Get(sk* pThis)
	{
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		// A slot still holding the null from construction returns null; a target of another type
		// makes the cast throw InvalidCastException.
		return (DisplayList)gCHandle.Target;
	}
	internal unsafe static qe* myn(qe* pThis)
	{
		// myn forwards to syj with the object viewed as qn, and myo reuses myn, so both share one
		// body.
		syj((qn*)pThis);
		return pThis;
	}
	internal unsafe static qq* myo(qq* pThis)
	{
		myn((qe*)pThis);
		return pThis;
	}
	internal static void myp()
	{
		// In each of the pairs myp/myq, mze/mzf, nei/nej and ngu/ngv, the first stores svt() and
		// the second svs() in its own static field.
		crk = svt();
	}
	internal static void myq()
	{
		cri = svs();
	}
	internal unsafe static void myu(MutableSeriesStage* pThis)
	{
		// The int at offset 128 goes to syz before the member at offset 136 goes to sza.
		syz(*(int*)((byte*)pThis + 128));
		sza((gp*)((byte*)pThis + 136));
	}
	/// <summary>
	/// RenderContext flags are single bytes: myv writes offset 40, myw offset 41 and mzc offset 65,
	/// while the getters read 42, 44, 61, 62, 65 and 66, and any nonzero byte counts as true.
	/// </summary>
	internal unsafe static void myv(RenderContext* pThis, bool bRender)
	{
		*(bool*)((byte*)pThis + 40) = bRender;
	}
	internal unsafe static void myw(RenderContext* pThis, bool bFirst)
	{
		*(bool*)((byte*)pThis + 41) = bFirst;
	}
	internal unsafe static bool myx(RenderContext* pThis)
	{
		return *((byte*)pThis + 42) != 0;
	}
	internal unsafe static bool myy(RenderContext* pThis)
	{
		return *((byte*)pThis + 44) != 0;
	}
	internal unsafe static bool myz(RenderContext* pThis)
	{
		return *((byte*)pThis + 61) != 0;
	}
	internal unsafe static bool mza(RenderContext* pThis)
	{
		// Combines the bytes read by myz (61) and myy (44): true if either is set, so 61 = 0 and
		// 44 = 1 gives true.
		return *((byte*)pThis + 61) != 0 || *((byte*)pThis + 44) != 0;
	}
	internal unsafe static bool mzb(RenderContext* pThis)
	{
		return *((byte*)pThis + 62) != 0;
	}
	internal unsafe static void mzc(RenderContext* pThis, bool bRender)
	{
		*(bool*)((byte*)pThis + 65) = bRender;
	}
	internal unsafe static bool mzd(RenderContext* pThis)
	{
		return *((byte*)pThis + 66) != 0;
	}
	internal static void mze()
	{
		dfm = svt();
	}
	internal static void mzf()
	{
		dfk = svs();
	}
	internal unsafe static int GetChannelCount(IBaseRaster* pRaster)
	{
		// Each of tfg, tff, tfe and tfd is asked of the format descriptor, and each nonzero answer
		// adds one, so the result is 0 to 4; three nonzero answers give 3.
		FormatDesc* format = GetFormatDesc(BaseRaster_GetFormat(pRaster));
		int channelCount = 0;
		if (tfg(format) != 0)
		{
			channelCount++;
		}
		if (tff(format) != 0)
		{
			channelCount++;
		}
		if (tfe(format) != 0)
		{
			channelCount++;
		}
		if (tfd(format) != 0)
		{
			channelCount++;
		}
		return channelCount;
	}
	internal unsafe static int GetChannelCount(TextureInstance* pInstance)
	{
		// Goes through the instance's raster, so both overloads count the same way.
		return GetChannelCount(TextureInstance_GetRaster(pInstance));
	}
	internal unsafe static int mzj(AggregateWorld* pThis)
	{
		// Reads through str on the member at offset 20.
		return str((am*)((byte*)pThis + 20));
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static uf* mzm(uf* pThis, uf* pOther)
	{
		// mzm and mzn both forward to tew with the operands viewed as yc and return pThis, so
		// calls can be chained like an assignment.
		tew((yc*)pThis, (yc*)pOther);
		return pThis;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static ug* mzn(ug* pThis, ug* pOther)
	{
		tew((yc*)pThis, (yc*)pOther);
		return pThis;
	}
	internal unsafe static void FlatImageBackgroundSetTexture(FlatImageBackground* pThis, TextureInfo* t)
	{
		// The texture parameter at offset 144 is set here and the one at 156 by mzv; mzw and mzx
		// write plain ints at 252 and 256.
		AParameter_SetTexture((AParameter*)((byte*)pThis + 144), t);
	}
	internal unsafe static void mzv(FlatImageBackground* pThis, TextureInfo* t)
	{
		AParameter_SetTexture((AParameter*)((byte*)pThis + 156), t);
	}
	internal unsafe static void mzw(FlatImageBackground* pThis, int n)
	{
		*(int*)((byte*)pThis + 252) = n;
	}
	internal unsafe static void mzx(FlatImageBackground* pThis, int n)
	{
		*(int*)((byte*)pThis + 256) = n;
	}
	/// <summary>
	/// Only the context pointer is stored, as a 32-bit int at offset 0; nca stores a _CallBegin
	/// pointer into a ub the same way.
	/// </summary>
	internal unsafe static _CallBegin* CallBegin_Construct(_CallBegin* pThis, RenderContext* pCtx)
	{
		*(int*)pThis = (int)pCtx;
		return pThis;
	}
	/// <summary>
	/// Two rasters match only when BaseRaster_GetFormat, syb and syc all agree.
	/// </summary>
	internal unsafe static bool RastersMatch(IBaseRaster* target1, IBaseRaster* target2)
	{
		// The && chain stops at the first difference, so syb and syc are not called when the
		// formats differ.
		return BaseRaster_GetFormat(target1) == BaseRaster_GetFormat(target2) && syb(target1) == syb(target2) && syc(target1) == syc(target2);
	}
	/// <summary>
	/// Before handing out a writable pointer, a buffer whose count at offset 12 is above one goes
	/// through CSimpleString_Fork at its current length.
	/// </summary>
	internal unsafe static char* CSimpleString_GetBuffer(ur* pThis)
	{
		// The header sits 16 bytes before the character pointer stored in pThis; CSimpleString_GetData, CStringData_data and CSimpleString_Attach
		// rely on the same offset.
		CStringData* data = (CStringData*)(*(int*)pThis - 16);
		// A locked buffer, with a negative value at offset 12, is not forked here.
		if (*(int*)((byte*)data + 12) > 1)
		{
			// The fork is sized to the current length read from offset 4.
			CSimpleString_Fork(pThis, *(int*)((byte*)data + 4));
		}
		// The pointer is read from pThis again rather than derived from data, so whatever
		// CSimpleString_Fork left there is returned.
		return (char*)*(int*)pThis;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void BackgroundVisitorRoot_Destroy(us* pThis)
	{
		// Decodes and frees the same way as DisplayListRoot_Destroy, leaving 0 in the slot.
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)pThis = 0;
	}
	[System.Security.SecuritySafeCritical]
	internal unsafe static BackgroundVisitor BackgroundVisitorRoot_Value(us* pThis)
	{
		// Value and Dereference have the same body and return the same target.
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (BackgroundVisitor)gCHandle.Target;
	}
	[System.Security.SecuritySafeCritical]
	internal unsafe static BackgroundVisitor BackgroundVisitorRoot_Dereference(us* pThis)
	{
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		return (BackgroundVisitor)gCHandle.Target;
	}
	internal unsafe static va* InitIteratorFromContainer(tz* pList, va* pResult)
	{
		*(int*)pResult = *(int*)pList;
		// The first int of the list becomes the iterator's node, then AdoptIterator ties the
		// iterator to pList.
		AdoptIterator((_Iterator_base0*)pResult, (void*)pList);
		return pResult;
	}
	/// <summary>
	/// The element lies at offset 8 in a node, after the two links at offsets 0 and 4 read by NextNode
	/// and PreviousNode.
	/// </summary>
	internal unsafe static IRenderNode** DereferenceIterator(va* pThis)
	{
		return (IRenderNode**)(*(int*)pThis + 8);
	}
	internal unsafe static bool ConstIteratorsDiffer(ua* pThis, ua* _Right)
	{
		// Only the node pointers are compared; which list each iterator came from is not checked.
		return *(int*)pThis != *(int*)_Right;
	}
	/// <summary>
	/// The interface id is compared by address, not by content. On a match the pointer is moved
	/// back 20 bytes; otherwise the lookup passes to RapidRTSingleShotFragment_QueryInterface.
	/// </summary>
	internal unsafe static void* SingleShotFragment_QueryInterface(vm* pThis, UString* interfaceID)
	{
		if ((long)interfaceID == (long)dew)
		{
			return (void*)((byte*)pThis - 20);
		}
		return RapidRTSingleShotFragment_QueryInterface((RapidRTSingleShotFragment*)pThis, interfaceID);
	}
	internal unsafe static void* ProgressiveFragment_QueryInterface(vn* pThis, UString* interfaceID)
	{
		// On no match pThis is passed on without the 20-byte adjustment.
		if ((long)interfaceID == (long)dew)
		{
			return (void*)((byte*)pThis - 20);
		}
		return RapidRTProgressiveFragment_QueryInterface((RapidRTProgressiveFragment*)pThis, interfaceID);
	}
	internal unsafe static void DestroyContainer(tz* pThis)
	{
		naq(pThis);
	}
	internal unsafe static void FreeHeadNode(vz* pThis)
	{
		// Frees exactly one node, the one whose pointer is stored at offset 0, through the node
		// allocator at offset 8.
		NodeAllocator_Deallocate((wb*)((byte*)pThis + 8), *(int*)pThis, 1u);
	}
	internal unsafe static wa._Node** NextNode(wa._Node* _Pnode)
	{
		// The next link is the node's first field, so the node address itself is the link address.
		return (wa._Node**)_Pnode;
	}
	internal unsafe static wa._Node** PreviousNode(wa._Node* _Pnode)
	{
		return (wa._Node**)((byte*)_Pnode + 4);
	}
	internal unsafe static va* SetIterator(va* pThis, wa._Node* _Pnode, vz* _Plist)
	{
		*(int*)pThis = (int)_Pnode;
		// Same two steps as InitIteratorFromContainer but with an explicit node; SetConstIterator
		// and SetNodeIterator repeat them for ua and wj.
		AdoptIterator((_Iterator_base0*)pThis, (void*)_Plist);
		return pThis;
	}
	internal unsafe static IRenderNode** DereferenceConstIterator(ua* pThis)
	{
		return (IRenderNode**)(*(int*)pThis + 8);
	}
	internal unsafe static bool ConstIteratorsEqual(ua* pThis, ua* _Right)
	{
		// The exact negation of ConstIteratorsDiffer.
		return *(int*)pThis == *(int*)_Right;
	}
	internal unsafe static IRenderNode** NodeValue(wa._Node* _Pnode)
	{
		return (IRenderNode**)((byte*)_Pnode + 8);
	}
	internal unsafe static wa* ConstructList(wa* pThis, vo* _Al)
	{
		// Both allocators are built from the same _Al: the node allocator at offset 8 and the
		// other at offset 9, which GetMaxSize reads through tan.
		ConstructNodeAllocator((wb*)((byte*)pThis + 8), _Al);
		ConstructAllocator((vo*)((byte*)pThis + 9), _Al);
		return pThis;
	}
	internal unsafe static ua* SetConstIterator(ua* pThis, wa._Node* _Pnode, vz* _Plist)
	{
		*(int*)pThis = (int)_Pnode;
		AdoptIterator((_Iterator_base0*)pThis, (void*)_Plist);
		return pThis;
	}
	internal unsafe static wa._Node* GetIteratorNode(wj* pThis)
	{
		return (wa._Node*)*(int*)pThis;
	}
	internal unsafe static uint GetMaxSize(tz* pThis)
	{
		return tan((vo*)((byte*)pThis + 9));
	}
	internal unsafe static wj* SetNodeIterator(wj* pThis, wa._Node* _Pnode, vz* _Plist)
	{
		*(int*)pThis = (int)_Pnode;
		AdoptIterator((_Iterator_base0*)pThis, (void*)_Plist);
		return pThis;
	}
	internal unsafe static void swap(sbyte* _Left, sbyte* _Right)
	{
		// The swap goes through a temporary, so both bytes are read before either is written.
		sbyte temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}
	internal unsafe static ub* nca(ub* pThis, _CallBegin* op)
	{
		*(int*)pThis = (int)op;
		return pThis;
	}
	internal unsafe static sbyte* ncg(sbyte* _Arg)
	{
		// ncg and nch return their argument unchanged.
		return _Arg;
	}
	internal unsafe static IRenderNode** nch(IRenderNode** _Arg)
	{
		return _Arg;
	}
	/// <summary>
	/// A negative value at offset 12 makes this true; CStringData_IsShared instead tests for a value above one.
	/// </summary>
	internal unsafe static bool CStringData_IsLocked(CStringData* pThis)
	{
		return *(int*)((byte*)pThis + 12) < 0;
	}
	internal unsafe static char* CSimpleString_GetString(ur* pThis)
	{
		// The stored pointer is the character data itself, so no offset is applied;
		// CSimpleString_ToPCXSTR returns the same value.
		return (char*)*(int*)pThis;
	}
	internal unsafe static void CSimpleString_PrepareWrite2(ur* pThis, int nLength)
	{
		int realsize;
		CStringData* data = (CStringData*)(*(int*)pThis - 16);
		int oldLength = *(int*)((byte*)data + 4);
		// The request is never below the current length at offset 4: with a length of 30 and a
		// request of 10, nLength becomes 30.
		if (oldLength > nLength)
		{
			nLength = oldLength;
		}
		// When the count at offset 12 is above one, the buffer goes through CSimpleString_Fork rather than being
		// grown in place.
		if (*(int*)((byte*)data + 12) > 1)
		{
			CSimpleString_Fork(pThis, nLength);
		}
		else
		{
			// Offset 8 holds the allocated length; the buffer is reallocated only when that is
			// below nLength.
			int allocLength = *(int*)((byte*)data + 8);
			if (allocLength < nLength)
			{
				realsize = allocLength;
				// Growth is by half, or by 1048576 once the allocation is above 1073741824, and a
				// smaller result is raised to nLength; allocLength 100 with nLength 120 gives 150,
				// and with nLength 200 gives 200.
				if (realsize > 1073741824)
				{
					realsize += 1048576;
				}
				else
				{
					realsize = realsize / 2 + realsize;
				}
				if (realsize < nLength)
				{
					realsize = nLength;
				}
				CSimpleString_Reallocate(pThis, realsize);
			}
		}
	}
	/// <summary>
	/// A negative length is passed to AtlThrow before any buffer access.
	/// </summary>
	internal unsafe static char* CSimpleString_PrepareWrite(ur* pThis, int nLength)
	{
		if (nLength < 0)
		{
			AtlThrow(-2147024809);
		}
		CStringData* data = (CStringData*)(*(int*)pThis - 16);
		// The two tests share one sign check: the OR is negative when the count at offset 12
		// exceeds one, or when the allocated length at offset 8 is below the requested length.
		// Only then is CSimpleString_PrepareWrite2 called.
		if (((1 - *(int*)((byte*)data + 12)) | (*(int*)((byte*)data + 8) - nLength)) < 0)
		{
			// Example: count 1 and allocated 10 with a request of 20 gives 0 | -10, which is
			// negative, so PrepareWrite2 runs; count 1 and allocated 20 with a request of 10 gives
			// 0 | 10, and the buffer is used as is.
			CSimpleString_PrepareWrite2(pThis, nLength);
		}
		// Read again from pThis so the result reflects what PrepareWrite2 left there.
		return (char*)*(int*)pThis;
	}
	internal unsafe static char* CSimpleString_GetBuffer(ur* pThis, int nMinBufferLength)
	{
		// Same body as CSimpleString_PrepareWrite, with nMinBufferLength as the requested length.
		if (nMinBufferLength < 0)
		{
			AtlThrow(-2147024809);
		}
		CStringData* data = (CStringData*)(*(int*)pThis - 16);
		if (((1 - *(int*)((byte*)data + 12)) | (*(int*)((byte*)data + 8) - nMinBufferLength)) < 0)
		{
			CSimpleString_PrepareWrite2(pThis, nMinBufferLength);
		}
		return (char*)*(int*)pThis;
	}
	/// <summary>
	/// Sizes are given in bytes, two per character. memmove_s permits overlapping ranges, unlike
	/// memcpy_s in CSimpleString_CopyChars.
	/// </summary>
	internal unsafe static void CSimpleString_CopyCharsOverlapped(char* pchDest, uint nDestLen, char* pchSrc, int nChars)
	{
		// Both counts are characters doubled into bytes, so 5 characters give 10 bytes.
		memmove_s(pchDest, nDestLen * 2, pchSrc, (uint)(nChars * 2));
	}
	/// <summary>
	/// A null pointer counts as length 0; GetBaseTypeLength below has no such check.
	/// </summary>
	internal unsafe static int CSimpleString_StringLength(char* psz)
	{
		if (psz == null)
		{
			return 0;
		}
		char* ptr = psz;
		// Counts characters up to the first '\0', so "ab" gives 2.
		while (*ptr != '\0')
		{
			ptr++;
		}
		return (int)(ptr - psz);
	}
	internal unsafe static void CSimpleString_SetString(ur* pThis, char* pszSrc)
	{
		int nLength;
		// The count is inlined as in CSimpleString_StringLength, so null reaches the
		// three-argument SetString as a null pointer with length 0.
		if (pszSrc == null)
		{
			nLength = 0;
		}
		else
		{
			char* ptr = pszSrc;
			while (*ptr != '\0')
			{
				ptr++;
			}
			nLength = (int)(ptr - pszSrc);
		}
		CSimpleString_SetString(pThis, pszSrc, nLength);
	}
	internal unsafe static ur* CSimpleString_Assign(ur* pThis, char* pszSrc)
	{
		int nLength;
		// Same count as CSimpleString_SetString, then pThis is returned for chaining.
		if (pszSrc == null)
		{
			nLength = 0;
		}
		else
		{
			char* ptr = pszSrc;
			while (*ptr != '\0')
			{
				ptr++;
			}
			nLength = (int)(ptr - pszSrc);
		}
		CSimpleString_SetString(pThis, pszSrc, nLength);
		return pThis;
	}
	internal unsafe static wm* CString_Assign(wm* pThis, char* pszSrc)
	{
		int nLength;
		if (pszSrc == null)
		{
			nLength = 0;
		}
		else
		{
			char* ptr = pszSrc;
			while (*ptr != '\0')
			{
				ptr++;
			}
			nLength = (int)(ptr - pszSrc);
		}
		// The wm object is passed on as its ur form.
		CSimpleString_SetString((ur*)pThis, pszSrc, nLength);
		return pThis;
	}
	internal unsafe static CAtlException* CAtlException_Construct(CAtlException* pThis, int hr)
	{
		*(int*)pThis = hr;
		return pThis;
	}
	internal static void CSimpleString_ThrowMemoryException()
	{
		AtlThrow(-2147024882);
	}
	internal unsafe static void CSimpleString_CopyChars(char* pchDest, uint nDestLen, char* pchSrc, int nChars)
	{
		// Byte sizes are doubled as in CSimpleString_CopyCharsOverlapped.
		memcpy_s(pchDest, nDestLen * 2, pchSrc, (uint)(nChars * 2));
	}
	internal unsafe static void* CStringData_data(CStringData* pThis)
	{
		// The header plus 16 is where the characters start, which matches what
		// CSimpleString_Attach stores and what CSimpleString_GetData steps back from.
		return (void*)((byte*)pThis + 16);
	}
	internal unsafe static void CSimpleString_Attach(ur* pThis, CStringData* pData)
	{
		*(int*)pThis = (int)((byte*)pData + 16);
	}
	internal unsafe static bool CStringData_IsShared(CStringData* pThis)
	{
		// Above one means shared, as opposed to the negative value CStringData_IsLocked tests for.
		return *(int*)((byte*)pThis + 12) > 1;
	}
	internal static float fmodf(float _X, float _Y)
	{
		// Computed in double; C# % keeps the sign of _X, so -7 and 3 give -1, and a zero _Y gives
		// NaN.
		return (float)((double)_X % (double)_Y);
	}
	internal unsafe static uj* AssignStringParameter(uj* pThis, uj* pOther)
	{
		// The AParameter part is assigned first, then the UnicodeString at offset 12.
		AParameter_Assign((AParameter*)pThis, (AParameter*)pOther);
		UnicodeString_Assign((UnicodeString*)((byte*)pThis + 12), (UnicodeString*)((byte*)pOther + 12));
		return pThis;
	}
	internal unsafe static uk* ndu(uk* pThis, uk* pOther)
	{
		// ndu, ndw, ndy and AssignFloatParameter share this shape and differ only in the value at
		// offset 12: one byte here, an int in ndw and ndy, a float in AssignFloatParameter.
		AParameter_Assign((AParameter*)pThis, (AParameter*)pOther);
		*((byte*)pThis + 12) = *((byte*)pOther + 12);
		return pThis;
	}
	internal unsafe static uo* ndw(uo* pThis, uo* pOther)
	{
		AParameter_Assign((AParameter*)pThis, (AParameter*)pOther);
		*(int*)((byte*)pThis + 12) = *(int*)((byte*)pOther + 12);
		return pThis;
	}
	internal unsafe static uq* ndy(uq* pThis, uq* pOther)
	{
		AParameter_Assign((AParameter*)pThis, (AParameter*)pOther);
		*(int*)((byte*)pThis + 12) = *(int*)((byte*)pOther + 12);
		return pThis;
	}
	internal unsafe static ul* AssignFloatParameter(ul* pThis, ul* pOther)
	{
		AParameter_Assign((AParameter*)pThis, (AParameter*)pOther);
		*(float*)((byte*)pThis + 12) = *(float*)((byte*)pOther + 12);
		return pThis;
	}
	internal unsafe static CStringData* CSimpleString_GetData(ur* pThis)
	{
		// Steps back 16 bytes from the character pointer to the header.
		return (CStringData*)(*(int*)pThis - 16);
	}
	internal unsafe static char* CSimpleString_ToPCXSTR(ur* pThis)
	{
		return (char*)*(int*)pThis;
	}
	internal static void nei()
	{
		dik = svt();
	}
	internal static void nej()
	{
		dii = svs();
	}
	internal unsafe static bool mzc(RenderContext* pThis)
	{
		return *((byte*)pThis + 65) != 0;
	}
	internal unsafe static bool nem(Agent* pThis)
	{
		// Always false; pThis is not read.
		return false;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static gv* MultiPassesClippedRoot_Construct(gv* pThis, gv* r)
	{
		// The source slot's target gets a fresh handle, so the two slots own separate handles and
		// each must be freed on its own; nfa does the same for yh.
		IntPtr value = new IntPtr(*(int*)r);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr value2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)pThis = (int)value2;
		return pThis;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal unsafe static yh* nfa(yh* pThis, yh* r)
	{
		IntPtr value = new IntPtr(*(int*)r);
		GCHandle gCHandle = (GCHandle)value;
		IntPtr value2 = (IntPtr)GCHandle.Alloc(gCHandle.Target);
		*(int*)pThis = (int)value2;
		return pThis;
	}
	/// <summary>
	/// The handle keeps the string reachable until StringRoot_Destroy frees it.
	/// </summary>
	internal unsafe static zr* StringRoot_Construct(zr* pThis, string t)
	{
		GCHandle gCHandle = GCHandle.Alloc(t);
		*(int*)pThis = (int)(IntPtr)gCHandle;
		return pThis;
	}
	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void StringRoot_Destroy(zr* pThis)
	{
		IntPtr value = new IntPtr(*(int*)pThis);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(int*)pThis = 0;
	}
	internal static void ngu()
	{
		dod = svt();
	}
	internal static void ngv()
	{
		dob = svs();
	}
	internal unsafe static ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, uint id, ushort wLanguage)
	{
		// The block number is (id >> 4) + 1, so ids 0 to 15 share block 1 and id 35 goes to block
		// 3; wLanguage selects the language.
		HRSRC__* hResInfo = FindResourceExW(hInstance, (ushort)(6u), (ushort)((id >> 4) + 1), wLanguage);
		if (hResInfo == null)
		{
			return null;
		}
		// The three-argument overload receives the found block together with the original id.
		return AtlGetStringResourceImage(hInstance, hResInfo, id);
	}
	internal unsafe static HINSTANCE__* FindStringResourceInstance(uint nID)
	{
		// Passes 0 as the second argument.
		return AtlFindStringResourceInstance(nID, 0);
	}
	internal unsafe static ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, uint id)
	{
		// FindResourceW takes the name before the type and FindResourceExW takes the type first,
		// so both overloads look up the same pair.
		HRSRC__* hResInfo = FindResourceW(hInstance, (ushort)((id >> 4) + 1), (ushort)(6u));
		if (hResInfo == null)
		{
			return null;
		}
		return AtlGetStringResourceImage(hInstance, hResInfo, id);
	}
	internal unsafe static int GetBaseTypeLength(char* pszSrc, int nLength)
	{
		// pszSrc is not read; the given length comes back as is.
		return nLength;
	}
	internal unsafe static int GetBaseTypeLength(char* pszSrc)
	{
		char* ptr = pszSrc;
		while (*ptr != '\0')
		{
			ptr++;
		}
		return (int)(ptr - pszSrc);
	}
	/// <summary>
	/// Codes 0 and 80 come back unchanged; 12, 22 and 34 go to AtlThrow and are returned; any other code
	/// goes to AtlThrow and 0 is returned.
	/// </summary>
	internal static int AtlCrtErrorCheck(int nError)
	{
		switch (nError)
		{
		case 0:
		case 80:
			return nError;
		case 12:
			AtlThrow(-2147024882);
			AtlThrow(-2147024809);
			return nError;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			return nError;
		default:
			AtlThrow(-2147467259);
			return 0;
		}
	}
	/// <summary>
	/// Maps the result of wmemcpy_s through AtlThrow the same way as AtlCrtErrorCheck, but returns nothing.
	/// </summary>
	internal unsafe static void Checked_wmemcpy_s(char* _S1, uint _N1, char* _S2, uint _N)
	{
		// The wmemcpy_s result is switched on directly, and codes 0 and 80 leave without any
		// AtlThrow call.
		switch (wmemcpy_s(_S1, _N1, _S2, _N))
		{
		case 0:
		case 80:
			break;
		case 12:
			AtlThrow(-2147024882);
			AtlThrow(-2147024809);
			AtlThrow(-2147467259);
			break;
		case 22:
		case 34:
			AtlThrow(-2147024809);
			AtlThrow(-2147467259);
			break;
		default:
			AtlThrow(-2147467259);
			break;
		}
	}
}
