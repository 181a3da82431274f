/*
 * Helpers for the rendering link's scene and text nodes and its COM and stream support. They read
 * and write fields at fixed byte offsets inside native node objects. Interface queries return
 * pointers to embedded parts or fall back to a base query. Managed objects are reached through
 * GCHandle values stored as 32-bit integers. GetFontGlyphSet and GlyphSetHasCharacter let
 * CountProposedFontCharacters measure how far a substitute font covers a string, and a set of
 * string-buffer routines keeps the get, put and high-water pointers in step with a state word at
 * offset 64.
 */
using System;
using Autodesk.Catalyst.Components.OGSLink;

internal partial class Module1 {
	/// <summary>
	/// Change flags are a bit mask in the 32-bit field at offset 4; adding ORs the type in, so
	/// adding the same bit twice has no further effect.
	/// </summary>
	internal unsafe static void AddChangeFlags(yi* a, IChangePacket.ECatChangeType type) {
		*(int*)((nint)a + 4) |= (int)type;
	}

	/// <summary>
	/// Clears only the bits of type and keeps the rest, e.g. mask 0b0110 with type 0b0010 leaves
	/// 0b0100.
	/// </summary>
	internal unsafe static void RemoveChangeFlags(yi* a, IChangePacket.ECatChangeType type) {
		*(int*)((nint)a + 4) &= (int)(~type);
	}

	internal unsafe static uint GetChangeFlags(yi* a) {
		return (uint)(*(int*)((nint)a + 4));
	}

	/// <summary>
	/// The priority is the 32-bit field at offset 8, next to the change mask.
	/// </summary>
	internal unsafe static void SetChangePriority(yi* a, int priority) {
		*(int*)((nint)a + 8) = priority;
	}

	internal unsafe static int GetChangePriority(yi* a) {
		return *(int*)((nint)a + 8);
	}

	/// <summary>
	/// For id hyt it returns the embedded interface at offset 112, keeping null as null so a null
	/// node never yields a small non-null pointer; every other id goes to the geometry-node base
	/// query.
	/// </summary>
	internal unsafe static void* GetInterface(vb* a, OGS.Objects.UString* id) {
		if (id == hyt) {
			if (a != null) {
				return (void*)((nint)a + 112);
			} else {
				return null;
			}
		} else {
			return GeometryNodeBase_GetInterface((OGS.Graphics.GeometryNode*)a, id);
		}
	}

	/// <summary>
	/// Clears render-node flag bit 8192, the same bit that pss and CheckDeviceGeneration clear.
	/// </summary>
	internal unsafe static void plw(vb* a) {
		ARenderNode_SetFlag((OGS.Graphics.ARenderNode*)a, 8192u, false);
	}

	/// <summary>
	/// The counter only moves while performance monitoring is active, so nodes created while it is
	/// off are never counted.
	/// </summary>
	internal unsafe static void IncrementNodesInMemory(vb* a) {
		if (Autodesk.Catalyst.Components.Core.Utility.ApplicationInformation.IsPerfMonActive) {
			((Autodesk.Catalyst.Components.Core.Metrics.PerformanceCounterValue)Autodesk.Catalyst.Components.Display.Metrics.NumberOfNodesInMemory.Instance).Increment();
		}
	}

	internal unsafe static OGS.Devices.AVertexBuffer** pmj(OGS.Devices.AVertexBuffer** _Arg) {
		return _Arg;
	}

	internal unsafe static OGS.Devices.AVertexBuffer** pmk(OGS.Devices.AVertexBuffer** _Arg) {
		return _Arg;
	}

	internal static void pnd() {
		idf = svt();
	}

	internal static void pne() {
		idd = svs();
	}

	/// <summary>
	/// The id is the same field at offset 4 that IdentifiedNode_GetIdColor splits into colour
	/// bytes.
	/// </summary>
	internal unsafe static void IdentifiedNode_SetId(IdentifiedNode* a, uint id) {
		*(int*)((nint)a + 4) = (int)(id);
	}

	internal unsafe static uint IdentifiedNode_GetId(IdentifiedNode* a) {
		return (uint)(*(int*)((nint)a + 4));
	}

	/// <summary>
	/// Splits the id into ARGB: blue is the low byte, green and red are the next two bytes read at
	/// offsets 5 and 6 (the little-endian layout of the id), and alpha is the inverted top byte.
	/// For id 0x00112233 this gives alpha 255, red 0x11, green 0x22, blue 0x33; id 0 gives opaque
	/// black. The colour is written into b, which is also returned.
	/// </summary>
	internal unsafe static OGS.ey* IdentifiedNode_GetIdColor(IdentifiedNode* a, OGS.ey* b) {
		int id = *(int*)((nint)a + 4);
		System.Drawing.Color identifiedColor = System.Drawing.Color.FromArgb((int)(~(uint)id >> 24 & 255), *(byte*)((nint)a + 6), *(byte*)((nint)a + 5), id & 255);
		SetFromColor(b, ref identifiedColor, 0);
		return b;
	}

	internal static void pnn() {
		ies = svt();
	}

	internal static void pno() {
		ieq = svs();
	}

	/// <summary>
	/// Returns the node itself for its own interface id and otherwise defers to pjo with the node
	/// viewed as a geometry node.
	/// </summary>
	internal unsafe static void* LinesNode_GetInterface(LinesNode* a, OGS.Objects.UString* interfaceID) {
		if (interfaceID == linesNodeInterfaceId) {
			return a;
		}
		return pjo((GeometryNode*)a, interfaceID);
	}

	/// <summary>
	/// Compares the tree node's current attributes with those held through the handle at offset 16:
	/// line appearance and colour blend by reference, opacity by value. Only when any of them
	/// differs is thz called on the render node 120 bytes before a.
	/// </summary>
	internal unsafe static void OnDirty(aga* a, IRenderNode.DirtyFlags dirtyFlags) {
		Autodesk.Catalyst.Components.Display.Attributes.LineAppearanceAttribute lineAppearanceAttribute = (Autodesk.Catalyst.Components.Display.Attributes.LineAppearanceAttribute)(null);
		if (null != TreeNodeRoot_Dereference(((msclr.gu*)((nint)a + 8))).Attributes) {
			lineAppearanceAttribute = TreeNodeRoot_Dereference(((msclr.gu*)((nint)a + 8))).Attributes.LineAppearanceAttribute;
			bool unchanged = false;
			if ((object)lineAppearanceAttribute == (object)AttributesRoot_Dereference(((msclr.fz*)((nint)a + 16))).LineAppearanceAttribute) {
				double opacity = TreeNodeRoot_Dereference(((msclr.gu*)((nint)a + 8))).Attributes.Opacity;
				unchanged = opacity == AttributesRoot_Dereference(((msclr.fz*)((nint)a + 16))).Opacity && (object)TreeNodeRoot_Dereference(((msclr.gu*)((nint)a + 8))).Attributes.ColorBlendAttribute == (object)AttributesRoot_Dereference(((msclr.fz*)((nint)a + 16))).ColorBlendAttribute;
			}
			if (!unchanged) {
				thz((OGS.Graphics.ARenderNode*)((nint)a - 120), 0);
			}
		}
		// The base dirty handling runs after that check, whether or not Attributes exists.
		OnDirty((vb*)(a), dirtyFlags);
		// lineAppearanceAttribute stays null when Attributes is null, so this step only runs for
		// nodes with a line appearance; it sets the byte at offset 140 when thz returns non-null
		// and flag 256 is clear.
		if (null != lineAppearanceAttribute) {
			aga* renderNode = (aga*)((nint)a - 120);
			if (!(0 == (nint)thz((OGS.Graphics.ARenderNode*)(renderNode))) && !ARenderNode_TestFlag((OGS.Graphics.ARenderNode*)(renderNode), 256u)) {
				*(sbyte*)((nint)a + 140) = (sbyte)(1);
			}
		}
	}

	internal unsafe static void pnx(aga* a) {
		*(float*)((nint)a + 256) = (float)(1f);
		*(sbyte*)((nint)a + 260) = (sbyte)(1);
		*(int*)((nint)a + 264) = (int)(0);
	}

	internal static void pod() {
		ifd = svt();
	}

	internal static void poe() {
		ifb = svs();
	}

	/// <summary>
	/// A plain cast, so the result is only right while both enums use the same bit values.
	/// </summary>
	internal static IRenderNode.DirtyFlags ToRenderNodeDirtyFlags(Autodesk.Catalyst.Components.Display.Common.DirtyFlags dcd) {
		return (IRenderNode.DirtyFlags)(dcd);
	}

	internal static void poj() {
		ifp = svt();
	}

	internal static void pok() {
		ifn = svs();
	}

	/// <summary>
	/// Reads the managed value behind the handle stored at offset 112.
	/// </summary>
	internal unsafe static MultiPassesClipped MPClippingGeometryNode_GetMultiPassesClipped(MPClippingGeometryNode* a) {
		return MultiPassesClippedRoot_Value(((msclr.gv*)((nint)a + 112)));
	}

	/// <summary>
	/// The _bstr_t holds one pointer to a shared data block; this drops one reference and zeroes
	/// the field, so a second call finds zero and does nothing.
	/// </summary>
	internal unsafe static void Bstr_Free(_bstr_t* a) {
		uint data = (uint)(*(int*)a);
		if (data != unchecked((uint)(0))) {
			BstrData_Release((_bstr_t.Data_t*)data);
			*(int*)a = (int)(0);
		}
	}

	/// <summary>
	/// Same steps as Bstr_Free: release one reference on the data block, then zero the pointer.
	/// </summary>
	internal unsafe static void Bstr_Destruct(_bstr_t* a) {
		uint data = (uint)(*(int*)a);
		if (data != unchecked((uint)(0))) {
			BstrData_Release((_bstr_t.Data_t*)data);
			*(int*)a = (int)(0);
		}
	}

	/// <summary>
	/// Starts the block with no extra character array (offset 4) and one reference (offset 8), then
	/// copies s into a new BSTR at offset 0. A null s leaves a null string without error; a failed
	/// copy of a non-null s raises a COM error through _com_issue_error.
	/// </summary>
	internal unsafe static _bstr_t.Data_t* BstrData_Construct(_bstr_t.Data_t* a, char* s) {
		*(int*)((nint)a + 4) = (int)(0);
		*(int*)((nint)a + 8) = (int)(1);
		char* wc = SysAllocString(s);
		*(int*)a = (int)(wc);
		if (wc == null && s != null) {
			_com_issue_error(-2147024882);
		}
		return a;
	}

	/// <summary>
	/// The decrement is atomic, so concurrent releases each see a distinct count; the release that
	/// reaches zero frees the BSTR, the array at offset 4 and the block itself. The new count is
	/// returned, so 0 tells the caller the block is gone.
	/// </summary>
	internal unsafe static uint BstrData_Release(_bstr_t.Data_t* a) {
		uint refCount = (uint)InterlockedDecrement((int*)((nint)a + 8));
		if (refCount == unchecked((uint)(0)) && a != null) {
			uint data = (uint)(*(int*)a);
			if (data != unchecked((uint)(0))) {
				SysFreeString(data);
			}
			uint errorInfo = (uint)(*(int*)((nint)a + 4));
			if (errorInfo != unchecked((uint)(0))) {
				OperatorDeleteArray(errorInfo);
			}
			delete((void*)a);
		}
		return refCount;
	}

	/// <summary>
	/// Frees the BSTR and the array at offset 4, then frees the block only when the low bit of b is
	/// set; with b = 0 the block memory stays with the caller.
	/// </summary>
	internal unsafe static void* BstrData_Delete(_bstr_t.Data_t* a, uint b) {
		uint data = (uint)(*(int*)a);
		if (data != unchecked((uint)(0))) {
			SysFreeString(data);
		}
		uint errorInfo = (uint)(*(int*)((nint)a + 4));
		if (errorInfo != unchecked((uint)(0))) {
			OperatorDeleteArray(errorInfo);
		}
		if ((b & 1u) != unchecked((uint)(0))) {
			delete((void*)a);
		}
		return a;
	}

	/// <summary>
	/// The string pointer is the block's first field, so the block address is also the address of
	/// that field.
	/// </summary>
	internal unsafe static char** BstrData_GetWString(_bstr_t.Data_t* a) {
		return (char**)a;
	}

	internal unsafe static void* BstrData_OperatorNew(uint sz) {
		return @new(sz);
	}

	/// <summary>
	/// Frees both owned buffers but neither frees the block nor zeroes the fields, so the block
	/// must not be cleaned this way twice.
	/// </summary>
	internal unsafe static void BstrData_Free(_bstr_t.Data_t* a) {
		uint data = (uint)(*(int*)a);
		if (data != unchecked((uint)(0))) {
			SysFreeString(data);
		}
		uint errorInfo = (uint)(*(int*)((nint)a + 4));
		if (errorInfo != unchecked((uint)(0))) {
			OperatorDeleteArray(errorInfo);
		}
	}

	/// <summary>
	/// Same cleanup as BstrData_Free.
	/// </summary>
	internal unsafe static void BstrData_Destruct(_bstr_t.Data_t* a) {
		uint data = (uint)(*(int*)a);
		if (data != unchecked((uint)(0))) {
			SysFreeString(data);
		}
		uint errorInfo = (uint)(*(int*)((nint)a + 4));
		if (errorInfo != unchecked((uint)(0))) {
			OperatorDeleteArray(errorInfo);
		}
	}

	/// <summary>
	/// VariantInit leaves the variant empty, so it can be cleared or changed later.
	/// </summary>
	internal static unsafe _variant_t* Variant_Construct(_variant_t* a) {
		VariantInit((tagVARIANT*)a);
		return a;
	}

	/// <summary>
	/// A null pSrc means convert in place. The conversion is skipped only when converting in place
	/// to the type already held, read from the first 16 bits of the variant; any negative HRESULT
	/// is raised through _com_issue_error.
	/// </summary>
	internal unsafe static void Variant_ChangeType(_variant_t* a, ushort vartype, _variant_t* pSrc) {
		if (pSrc == null) {
			pSrc = a;
		}
		if (a != pSrc || vartype != *(ushort*)a) {
			int hr = VariantChangeType((tagVARIANT*)a, (tagVARIANT*)pSrc, (ushort)(0), vartype);
			if (hr < 0) {
				_com_issue_error(hr);
			}
		}
	}

	internal static unsafe void Variant_Clear(_variant_t* a) {
		VariantClear((tagVARIANT*)a);
	}

	/// <summary>
	/// Floors first, then adds interval: floor(2.7) + 0.5 = 2.5 and floor(-1.2) + 0.5 = -1.5, so
	/// the offset itself is not floored.
	/// </summary>
	internal static float FloorWithOffset(float @in, float interval) {
		return (float)(System.Math.Floor(@in) + interval);
	}

	internal unsafe static OGS.ak* FloorWithOffset(OGS.ak* a, OGS.ak* @in, float interval) {
		float z;
		float y;
		float x;
		z = *(float*)((nint)@in + 8);
		y = *(float*)((nint)@in + 4);
		x = *(float*)(@in);
		Vector3_Construct(a, (float)(System.Math.Floor(x) + interval), (float)(System.Math.Floor(y) + interval), (float)(System.Math.Floor(z) + interval));
		return a;
	}

	internal static void pph() {
		ilf = svt();
	}

	internal static void ppi() {
		ild = svs();
	}

	/// <summary>
	/// Returns null for every id.
	/// </summary>
	internal unsafe static void* ppl(fj* a, OGS.Objects.UString* id) {
		return default(void*);
	}

	/// <summary>
	/// The first GetFontUnicodeRanges call, with no buffer, returns the size used both to allocate
	/// the glyph set and as the value stored in its first field before the second call fills it.
	/// The previous font is selected back on both exits. The result is null when the size is zero;
	/// otherwise the caller frees it with OperatorDeleteArray.
	/// </summary>
	internal unsafe static tagGLYPHSET* GetFontGlyphSet(HDC__* hdc, HFONT__* hfont) {
		tagGLYPHSET* glyphset;
		uint numRanges = default(uint);
		HFONT__* holdfont = (HFONT__*)(SelectObject(hdc, hfont));
		numRanges = (uint)(GetFontUnicodeRanges(hdc, null));
		if (numRanges == unchecked((uint)(0))) {
			SelectObject(hdc, holdfont);
			return null;
		}
		glyphset = (tagGLYPHSET*)(OperatorNewArray(numRanges));
		*(int*)glyphset = (int)(numRanges);
		GetFontUnicodeRanges(hdc, glyphset);
		SelectObject(hdc, holdfont);
		return glyphset;
	}

	/// <summary>
	/// Reads the range count at offset 12 and walks 4-byte ranges from offset 16, each a 16-bit
	/// first character and a 16-bit length; a character matches when first &lt;= c &lt; first +
	/// length. A range 65/26 matches 65 through 90 but not 91. A null set or zero ranges give
	/// false.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool GlyphSetHasCharacter(tagGLYPHSET* pGlyphSet, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char character) {
		tagGLYPHSET* pRange = default(tagGLYPHSET*);
		uint iRange = default(uint);
		uint numRanges = default(uint);
		bool isSupported = (bool)(false);
		if (pGlyphSet == null) {
			return false;
		}
		iRange = unchecked((uint)(0));
		numRanges = (uint)(*(int*)((nint)pGlyphSet + 12));
		if (unchecked((uint)(0)) < numRanges) {
			pRange = (tagGLYPHSET*)((nint)pGlyphSet + 16);
			do {
				if ((uint)(*(ushort*)pRange) <= (uint)character && character < *(ushort*)((nint)pRange + 2) + *(ushort*)pRange) {
					isSupported = (bool)(true);
					break;
				}
				iRange++;
				pRange = (tagGLYPHSET*)((nint)pRange + 4);
			} while (iRange < numRanges);
		}
		return isSupported;
	}

	/// <summary>
	/// Counts the leading characters of pszSrc that the original font lacks and the proposed font
	/// has. The scan stops at the first character the original font covers (unless no original set
	/// is given) or the proposed font lacks. If only the first two characters are proposed-only,
	/// *pcchActual becomes 2. A null proposed font or glyph set leaves *pcchActual untouched;
	/// cchSrc &lt;= 0 makes it 0.
	/// </summary>
	internal unsafe static void CountProposedFontCharacters(HDC__* hdc, char* pszSrc, int cchSrc, tagGLYPHSET* pGlyphSetOrigFont, HFONT__* hProposedFont, int* pcchActual) {
		if (hProposedFont != null) {
			tagGLYPHSET* pglyphset = GetFontGlyphSet(hdc, hProposedFont);
			if (pglyphset != null) {
				*pcchActual = (int)(0);
				if (cchSrc > 0) {
					while (pGlyphSetOrigFont == null || !GlyphSetHasCharacter(pGlyphSetOrigFont, (char)(*(ushort*)(*pcchActual * 2 + (nint)pszSrc)))) {
						int i = *pcchActual;
						if (!GlyphSetHasCharacter(pglyphset, (char)(*(ushort*)(i * 2 + (nint)pszSrc)))) {
							break;
						}
						*pcchActual = (int)(i + 1);
						// The count is compared against cchSrc after the increment, so the scan
						// stops before reading past the source.
						if (*pcchActual >= cchSrc) {
							break;
						}
					}
				}
				// The glyph set from GetFontGlyphSet is released here on every path that allocated it.
				OperatorDeleteArray((void*)(pglyphset));
			}
		}
	}

	/// <summary>
	/// Its own id returns the node; anything else goes to the fj query, which resolves iev and hyt
	/// to embedded pointers before falling back to ATextNode_QueryInterface.
	/// </summary>
	internal unsafe static void* TextNode_GetInterface(TextNode* a, OGS.Objects.UString* interfaceID) {
		if (interfaceID == textNodeInterfaceId) {
			return a;
		}
		return GetInterface((fj*)(a), interfaceID);
	}

	/// <summary>
	/// Uses the screen device context from GetDC(null) and releases it before returning the first
	/// of the two queried values.
	/// </summary>
	internal unsafe static int GetHorizontalScreenResolution() {
		HDC__* dc = GetDC(null);
		int hres = GetDeviceCaps(dc, (int)(88));
		int vres = GetDeviceCaps(dc, (int)(90));
		ReleaseDC(null, dc);
		return hres;
	}

	internal unsafe static void pqh(std.abe* a) {
		std.abe* b = (std.abe*)((nint)a + 96);
		prr(b);
		umm(((std.acg*)(b)));
	}

	/// <summary>
	/// pqj runs before the base ATextNode step, so its work is in place when uml uses the node.
	/// </summary>
	internal unsafe static void pqk(TextNode* a, OGS.Devices.ADrawContext* dc, OGS.Graphics.TraversalState* objectState, OGS.Objects.IWorldIterator** iterator) {
		pqj(a);
		uml((OGS.Text.ATextNode*)(a), dc, objectState, iterator);
	}

	/// <summary>
	/// In-world and overlay are separate bytes at offsets 26 and 27; IsVisible is true when either
	/// is set.
	/// </summary>
	internal unsafe static void InWorld(fj* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInWorld) {
		*(bool*)((nint)a + 26) = bInWorld;
	}

	/// <summary>
	/// Caches the renderer's device generation in the byte at offset 169. On a mismatch, flag bit
	/// 8192 is cleared before the new value is stored, so the flag is cleared once per generation
	/// change. Without a renderer nothing changes.
	/// </summary>
	internal unsafe static void CheckDeviceGeneration(fj* a) {
		fj* t0 = (fj*)((nint)a + 148);
		if (null != RendererRoot_Value(((msclr.gm*)(t0)))) {
			if (RendererRoot_Dereference(((msclr.gm*)(t0))).kDeviceGeneration != *(byte*)((nint)a + 169)) {
				ARenderNode_SetFlag((OGS.Graphics.ARenderNode*)(a), 8192u, false);
			}
			*(byte*)((nint)a + 169) = RendererRoot_Dereference(((msclr.gm*)(t0))).kDeviceGeneration;
		}
	}

	internal unsafe static void pqp(fj* a, msclr.gv* gcMPClipped) {
	}

	/// <summary>
	/// Shuts the cache down only if it is a TreeNodeCache, but always clears the cache reference
	/// and then the tree node handle; a second call sees a null handle and does nothing.
	/// </summary>
	internal unsafe static void Shutdown(fj* a) {
		fj* t0 = (fj*)((nint)a + 8);
		if (null != TreeNodeRoot_Value(((msclr.gu*)(t0)))) {
			Autodesk.Catalyst.Components.OGSLink.TreeNodeCache rendererCache = TreeNodeRoot_Dereference(((msclr.gu*)(t0))).RendererCache as Autodesk.Catalyst.Components.OGSLink.TreeNodeCache;
			if (null != rendererCache) {
				rendererCache.Shutdown();
			}
			TreeNodeRoot_Dereference(((msclr.gu*)(t0))).RendererCache = (Autodesk.Catalyst.Components.Display.Scene.Resolve.ITreeNodeCache)(null);
			TreeNodeRoot_Assign(((msclr.gu*)(t0)), null);
		}
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsVisible(fj* a) {
		return 0 != *(byte*)((nint)a + 26) || 0 != *(byte*)((nint)a + 27);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool InWorld(fj* a) {
		return 0 != *(byte*)((nint)a + 26);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool IsInOverlay(fj* a) {
		return 0 != *(byte*)((nint)a + 27);
	}

	/// <summary>
	/// No null checks: the tree node at offset 8 and its Attributes must be set.
	/// </summary>
	internal unsafe static byte GetDepthLayer(fj* a) {
		return TreeNodeRoot_Dereference(((msclr.gu*)((nint)a + 8))).Attributes.DepthLayer;
	}

	/// <summary>
	/// Steps back 144 bytes from the text-node part to the enclosing render node.
	/// </summary>
	internal unsafe static OGS.Graphics.ARenderNode* GetRenderNode(fj* a) {
		return (OGS.Graphics.ARenderNode*)((nint)a - 144);
	}

	/// <summary>
	/// Retargets the GCHandle already stored at offset 4 instead of allocating one, so that handle
	/// must exist before this is called.
	/// </summary>
	internal unsafe static void SetRenderer(fj* a, msclr.gm* pRenderer) {
		IntPtr target;
		Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer managedRenderer = RendererRoot_Value(pRenderer);
		target = new System.IntPtr(*(int*)((nint)a + 4));
		System.Runtime.InteropServices.GCHandle texRendererHandle = (System.Runtime.InteropServices.GCHandle)(target);
		texRendererHandle.Target = (object)managedRenderer;
	}

	internal static unsafe void prb(fj* a, IRenderNode.DirtyFlags dirtyFlags) {
	}

	internal static unsafe void prc(fj* a, IChangePacket* pChange) {
	}

	internal static unsafe void prd(fj* a, OGS.Devices.IRenderCamera* pCam, int height, float pixelsPerPoint) {
	}

	/// <summary>
	/// iev maps to offset 144 and hyt to offset 136, both keeping null as null; other ids go to
	/// ATextNode_QueryInterface.
	/// </summary>
	internal unsafe static void* GetInterface(fj* a, OGS.Objects.UString* id) {
		if (id == iev) {
			void* r;
			if (a != null) {
				r = (void*)((nint)a + 144);
			} else {
				r = null;
			}
			return r;
		}
		void* q;
		if (id == hyt) {
			if (a != null) {
				q = (void*)((nint)a + 136);
			} else {
				q = null;
			}
		} else {
			q = ATextNode_QueryInterface((OGS.Text.ATextNode*)(a), id);
		}
		return q;
	}

	/// <summary>
	/// Allocates 144 bytes and constructs the packet in place; if construction throws, the finally
	/// block frees the raw memory. A failed allocation returns null.
	/// </summary>
	internal unsafe static OGS.Graphics.IChangePacket* CreateChangePacket(fj* a) {
		iq* p = (iq*)(OperatorNew(144u));
		bool constructed = false;
		iq* changePacket;
		try {
			if (p != null) {
				changePacket = ChangePacket_Construct(p, a);
			} else {
				changePacket = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, ((void*)(p)));
			}
		}
		return (OGS.Graphics.IChangePacket*)(changePacket);
	}

	/// <summary>
	/// The type is the 32-bit field at offset 28; the update and composite flags are single bytes
	/// at offsets 33 and 104.
	/// </summary>
	internal unsafe static uint NodeType(fj* a) {
		return (uint)(*(int*)((nint)a + 28));
	}

	internal unsafe static void NodeType(fj* a, uint type) {
		*(int*)((nint)a + 28) = (int)(type);
	}

	internal unsafe static void SetUpdate(fj* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bUpdate) {
		*(bool*)((nint)a + 33) = bUpdate;
	}

	internal unsafe static void Composite(fj* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool comp) {
		*(bool*)((nint)a + 104) = comp;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool Composite(fj* a) {
		return 0 != *(byte*)((nint)a + 104);
	}

	/// <summary>
	/// Same hyt mapping to offset 136 as the fj overload, without the iev case.
	/// </summary>
	internal unsafe static void* GetInterface(gw* a, OGS.Objects.UString* id) {
		if (id == hyt) {
			void* r;
			if (a != null) {
				r = (void*)((nint)a + 136);
			} else {
				r = null;
			}
			return r;
		}
		return ATextNode_QueryInterface((OGS.Text.ATextNode*)(a), id);
	}

	/// <summary>
	/// Puts one character back before gptr. With 65535, the value CharTraits_eof returns, the
	/// pointer just steps back and 0 is returned. Another character is accepted when it equals the
	/// one before gptr or bit 2 of the state word at offset 64 is clear, and is then written there.
	/// After reading 'x', putting back 'x' returns 'x'. At the start of the buffer it returns
	/// 65535.
	/// </summary>
	internal unsafe static ushort StringBuffer_pbackfail(std.abg* a, ushort _Meta) {
		if (StreamBuffer_gptr(((std.abw*)(a))) != null && (nuint)StreamBuffer_gptr(((std.abw*)(a))) > (nuint)StreamBuffer_eback(((std.abw*)(a)))) {
			bool canPutBack = _Meta == 65535;
			if (!canPutBack) {
				char* _Next = (char*)((nint)StreamBuffer_gptr(((std.abw*)(a))) - 2);
				canPutBack = _Meta == *(ushort*)(_Next) || 0 == (*(int*)((nint)a + 64) & 2);
			}
			if (canPutBack) {
				StreamBuffer_gbump(((std.abw*)(a)), (int)(-1));
				if (_Meta != 65535) {
					*(ushort*)StreamBuffer_gptr(((std.abw*)(a))) = (ushort)(_Meta);
				}
				return (ushort)((_Meta != 65535) ? _Meta : 0);
			}
		}
		return 65535;
	}

	/// <summary>
	/// Returns the character at gptr without advancing. When the get area is used up but writing
	/// has gone further, the get end moves to the high-water mark at offset 60, first raised to
	/// pptr if pptr is beyond it, so newly written text becomes readable. Bit 4 of the state word
	/// turns this off; otherwise 65535 marks end of input.
	/// </summary>
	internal unsafe static ushort StringBuffer_underflow(std.abg* a) {
		if (StreamBuffer_gptr(((std.abw*)(a))) == null) {
			return 65535;
		} else if ((nuint)StreamBuffer_gptr(((std.abw*)(a))) < (nuint)StreamBuffer_egptr(((std.abw*)(a)))) {
			return *(ushort*)StreamBuffer_gptr(((std.abw*)(a)));
		} else if (0 == (*(int*)((nint)a + 64) & 4) && null != StreamBuffer_pptr(((std.abw*)(a)))) {
			if ((nuint)StreamBuffer_pptr(((std.abw*)(a))) > (nuint)StreamBuffer_gptr(((std.abw*)(a))) || !((uint)(*(int*)((nint)a + 60)) <= (nuint)StreamBuffer_gptr(((std.abw*)(a))))) {
				if (!((uint)(*(int*)((nint)a + 60)) >= (nuint)StreamBuffer_pptr(((std.abw*)(a))))) {
					*(int*)((nint)a + 60) = (int)(StreamBuffer_pptr(((std.abw*)(a))));
				}
				StreamBuffer_setg(((std.abw*)(a)), StreamBuffer_eback(((std.abw*)(a))), StreamBuffer_gptr(((std.abw*)(a))), *(int*)((nint)a + 60));
				return *(ushort*)StreamBuffer_gptr(((std.abw*)(a)));
			}
		}
		return 65535;
	}

	/// <summary>
	/// The wrapped interface pointer is the only field; zero means unset.
	/// </summary>
	internal unsafe static abi* FontLinkPtr_Construct(abi* a) {
		*(int*)a = 0;
		return a;
	}

	/// <summary>
	/// Raises a COM error through _com_issue_error instead of returning a null interface.
	/// </summary>
	internal unsafe static IMLangFontLink2* FontLinkPtr_Access(abi* a) {
		uint result = (uint)(*(int*)a);
		if (result == 0u) {
			_com_issue_error(-2147467261);
		}
		return (IMLangFontLink2*)result;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool FontLinkPtr_IsSet(abi* a) {
		return 0 != *(int*)a;
	}

	/// <summary>
	/// Maps hyt to offset 144 and falls back to the render-node base query.
	/// </summary>
	internal unsafe static void* GetInterface(abj* a, OGS.Objects.UString* id) {
		if (id == hyt) {
			void* r;
			if (a != null) {
				r = (void*)((nint)a + 144);
			} else {
				r = null;
			}
			return r;
		}
		return ARenderNode_QueryInterface((OGS.Graphics.ARenderNode*)(a), id);
	}

	internal unsafe static msclr.buz* TextMeshRoot_Construct(msclr.buz* a, Autodesk.Catalyst.Components.Interfaces.Display.ITextMesh t) {
		// The handle keeps the text mesh alive until TextMeshRoot_Destroy frees it; TextMeshRoot_Destroy must run exactly once per
		// allocation.
		IntPtr opaquePtr = (IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((object)(t))));
		*(int*)a = (int)(opaquePtr.ToPointer());
		return a;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void TextMeshRoot_Destroy(msclr.buz* a) {
		IntPtr gHandle = new System.IntPtr(*(int*)a);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(gHandle);
		handle.Free();
		*(int*)a = (int)(0);
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static Autodesk.Catalyst.Components.Interfaces.Display.ITextMesh TextMeshRoot_Get(msclr.buz* a) {
		IntPtr gHandle = new System.IntPtr(*(int*)a);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(gHandle);
		return (Autodesk.Catalyst.Components.Interfaces.Display.ITextMesh)(handle.Target);
	}

	/// <summary>
	/// Same GCHandle pattern as TextMeshRoot: the dictionary stays reachable until
	/// RichTextBoxMapRoot_Destroy frees the handle, once per construction.
	/// </summary>
	internal unsafe static msclr.bvb* RichTextBoxMapRoot_Construct(msclr.bvb* a, System.Collections.Generic.Dictionary<System.Threading.Thread, System.Windows.Forms.RichTextBox> t) {
		IntPtr opaquePtr = (IntPtr)(System.Runtime.InteropServices.GCHandle.Alloc(((object)(t))));
		*(int*)a = (int)(opaquePtr.ToPointer());
		return a;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static void RichTextBoxMapRoot_Destroy(msclr.bvb* a) {
		IntPtr gHandle = new System.IntPtr(*(int*)a);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(gHandle);
		handle.Free();
		*(int*)a = (int)(0);
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static System.Collections.Generic.Dictionary<System.Threading.Thread, System.Windows.Forms.RichTextBox> RichTextBoxMapRoot_Get(msclr.bvb* a) {
		IntPtr gHandle = new System.IntPtr(*(int*)a);
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)(gHandle);
		return (System.Collections.Generic.Dictionary<System.Threading.Thread, System.Windows.Forms.RichTextBox>)(handle.Target);
	}

	internal unsafe static void pss(fj* a) {
		ARenderNode_SetFlag((OGS.Graphics.ARenderNode*)(a), 8192u, false);
	}

	/// <summary>
	/// Bit 1 of the state word marks storage the buffer owns. Only then is it freed, from eback to
	/// the end of the put area (or the get area when there is none), with the length in 2-byte
	/// characters. Afterwards the pointers, the high-water mark and that bit are cleared, so a
	/// second call frees nothing.
	/// </summary>
	internal unsafe static void StringBuffer_Tidy(std.abg* a) {
		if (0 != (*(int*)((nint)a + 64) & 1)) {
			char* _Last;
			if (StreamBuffer_pptr(((std.abw*)(a))) != null) {
				_Last = StreamBuffer_epptr(((std.abw*)(a)));
			} else {
				_Last = StreamBuffer_egptr(((std.abw*)(a)));
			}
			CharAllocator_Deallocate(((std.act*)((nint)a + 68)), StreamBuffer_eback(((std.abw*)(a))), (uint)(((nint)_Last - (nint)StreamBuffer_eback(((std.abw*)(a)))) >> 1));
		}
		StreamBuffer_setg(((std.abw*)(a)), (char*)(0), (char*)(0), (int)(0));
		StreamBuffer_setp(((std.abw*)(a)), null, default(char*));
		*(int*)((nint)a + 60) = (int)(0);
		*(int*)((nint)a + 64) &= -2;
	}

	/// <summary>
	/// Maps open-mode bits to state bits: no mode bit 1 sets 4 (underflow then skips the put area),
	/// and no mode bit 2 sets 2 (pbackfail then refuses overwrites). Mode bit 8 sets 8 and mode bit
	/// 4 sets 16. Mode 1 gives 2, mode 2 gives 4, mode 3 gives 0.
	/// </summary>
	internal unsafe static int StringBuffer_Getstate(std.abg* a, int _Mode) {
		int result = (int)(0);
		if (0 == (_Mode & 1)) {
			result = (int)(4);
		}
		if (0 == (_Mode & 2)) {
			result |= (int)(2);
		}
		if (0 != (_Mode & 8)) {
			result |= (int)(8);
		}
		if (0 != (_Mode & 4)) {
			result |= (int)(16);
		}
		return result;
	}

	/// <summary>
	/// Copies elements offset to offset + 2, so offset must leave three elements.
	/// </summary>
	internal unsafe static OGS.ak* SetFromVector(OGS.ak* a, ref Autodesk.Catalyst.Components.Core.Math.Vector3f @in, int offset) {
		Vector3_Construct(a, @in[offset], @in[offset + 1], @in[offset + 2]);
		return a;
	}

	/// <summary>
	/// Points a's existing handle at r's object, so both refer to the same Attributes instance;
	/// nothing is copied and a's handle must already exist.
	/// </summary>
	internal unsafe static msclr.fz* AttributesRoot_Assign(msclr.fz* a, msclr.fz* r) {
		IntPtr target;
		Autodesk.Catalyst.Components.Display.Attributes.Attributes result = AttributesRoot_Get(r);
		target = new System.IntPtr(*(int*)a);
		System.Runtime.InteropServices.GCHandle appearanceHandle = (System.Runtime.InteropServices.GCHandle)(target);
		appearanceHandle.Target = (object)result;
		return a;
	}

	internal unsafe static void IncrementNodesInMemory(fj* a) {
		if (Autodesk.Catalyst.Components.Core.Utility.ApplicationInformation.IsPerfMonActive) {
			((Autodesk.Catalyst.Components.Core.Metrics.PerformanceCounterValue)Autodesk.Catalyst.Components.Display.Metrics.NumberOfNodesInMemory.Instance).Increment();
		}
	}

	internal unsafe static char** ptn(char** _Arg) {
		return _Arg;
	}

	internal unsafe static char** pto(char** _Arg) {
		return _Arg;
	}

	internal unsafe static void pui(std._Bool_struct* a) {
	}

	internal unsafe static std.act* puj(std.act* _Arg) {
		return _Arg;
	}

	internal unsafe static std.ams* puk(std.ams* _Arg) {
		return _Arg;
	}

	/// <summary>
	/// 65535 is the end-of-input value the string-buffer routines return and compare against.
	/// </summary>
	internal static ushort CharTraits_eof() {
		return (ushort)(65535);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool CharTraits_eq(ushort* _Left, ushort* _Right) {
		return ((*_Left == *_Right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// _N counts characters, so the byte count is twice that; memmove allows the ranges to overlap.
	/// </summary>
	internal unsafe static char* wmemmove(char* _S1, char* _S2, uint _N) {
		return (char*)(memmove(((void*)(_S1)), ((void*)(_S2)), (uint)(_N * 2)));
	}

	/// <summary>
	/// Both round through double and back to float.
	/// </summary>
	internal static float floorf(float _X) {
		return (float)(System.Math.Floor(((double)(_X))));
	}

	internal static float floor(float _X) {
		return (float)(System.Math.Floor(((double)(_X))));
	}

	internal static void pun() {
		ime = svt();
	}

	internal static void puo() {
		imc = svs();
	}

	/// <summary>
	/// Same pattern as LinesNode_GetInterface, with the triangles id.
	/// </summary>
	internal unsafe static void* TrianglesNode_GetInterface(TrianglesNode* a, OGS.Objects.UString* interfaceID) {
		if (interfaceID == trianglesNodeInterfaceId) {
			return a;
		}
		return pjo((GeometryNode*)(a), interfaceID);
	}

	internal static void pvb() {
		imz = svt();
	}

	internal static void pvc() {
		imx = svs();
	}

	/// <summary>
	/// Builds a fresh default-constructed agent from 60 bytes; nothing is read from a. The finally
	/// block frees the memory if construction throws. The caller gets the IClone part 4 bytes into
	/// the agent, or null when allocation failed.
	/// </summary>
	internal unsafe static OGS.Objects.IClone* TwoSidedFaceShaderAgent_Clone(TwoSidedFaceShaderAgent* a) {
		TwoSidedFaceShaderAgent* tp = (TwoSidedFaceShaderAgent*)(OperatorNew(60u));
		bool constructed = false;
		TwoSidedFaceShaderAgent* agent;
		try {
			if (tp != null) {
				agent = TwoSidedFaceShaderAgent_Construct(tp);
			} else {
				agent = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				___CxxCallUnwindDelDtor((delegate*<void*, void>)&OperatorDelete, ((void*)(tp)));
			}
		}
		void* cloneInterface;
		if (agent != null) {
			cloneInterface = (void*)((nint)agent + 4);
		} else {
			cloneInterface = null;
		}
		return (OGS.Objects.IClone*)(cloneInterface);
	}

	/// <summary>
	/// The id is generated from the shader factory's unique identifier and kept in a static field.
	/// </summary>
	internal unsafe static void InitializeTwoSidedFaceShaderAgentId() {
		twoSidedFaceShaderAgentId = Autodesk.Catalyst.Components.OGSLink.SceneWorlds.GenShaderAgentID(ref Autodesk.Catalyst.Components.Display.Shaders.TwoSidedFace.ShaderFactory.kUniqueIdentifier);
	}

	/// <summary>
	/// Calls thr on the part at offset 36 with 0 before the base Agent_Setup, and returns the base
	/// result unchanged.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal unsafe static bool TwoSidedFaceShaderAgent_Setup(TwoSidedFaceShaderAgent* a, OGS.Devices.ADrawContext* dc, OGS.Objects.IWorld* world, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool multiThreaded) {
		thr(((OGS.Objects.rr*)((nint)a + 36)), 0);
		return Agent_Setup(((Autodesk.Catalyst.Components.OGSLink.Agent*)(a)), dc, world, multiThreaded);
	}
}
