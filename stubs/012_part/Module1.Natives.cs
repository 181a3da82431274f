// Stand-ins for the native functions folder 012's Module1 calls and the absent libraries define: the C runtime
// and Win32/COM (allocation, strings, BSTR/VARIANT, FILE), the C++ standard library and ATL internals, DWFCore
// strings, the DWF toolkit's copy constructors and destructors, and the HOOPS stream toolkit's handler constructors,
// record accessors and opcode table. Allocators allocate, accessors return what the record holds, the rest return
// defaults.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ATL;
using DWFCore;
using DWFToolkit;

internal unsafe partial class Module1
{
    // C runtime and Win32 / COM
    internal static void* AllocateMemory(uint size) { void* p = (void*)Marshal.AllocHGlobal((int)size); for (uint i = 0; i < size; i++) ((byte*)p)[i] = 0; return p; }
    internal static void* allocateMemory(uint size) { return AllocateMemory(size); }
    /// <summary>
    /// Memory comes zeroed from AllocHGlobal (through AllocateMemory), where C++ operator new
    /// leaves it uninitialized; on failure AllocHGlobal throws OutOfMemoryException rather than
    /// std::bad_alloc.
    /// </summary>
    internal static void* @new(uint size) { return AllocateMemory(size); }
    internal static void delete(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
    internal static void DeleteMemory(void* p) { delete(p); }
    internal static void DeleteObject(void* p) { delete(p); }
    internal static void DeallocateMemory(void* p) { delete(p); }
    internal static void PlacementDelete(void* p, void* where) { }
    internal static void* memmove(void* dest, void* src, uint count) { Buffer.MemoryCopy(src, dest, count, count); return dest; }
    internal static void* memchr(void* p, int ch, uint count) { for (uint i = 0; i < count; i++) if (((byte*)p)[i] == (byte)ch) return (byte*)p + i; return null; }
    /// <summary>
    /// Always returns null, as if match never occurs, where the C runtime's wcsstr returns the
    /// first occurrence of match in block.
    /// </summary>
    internal static char* wcsstr(char* block, char* match) { return null; }
    /// <summary>
    /// Copies nothing and reports success (0); the C runtime's wcscpy_s copies source into dest and
    /// returns an error code when size is too small.
    /// </summary>
    internal static int wcscpy_s(char* dest, uint size, char* source) { return 0; }
    /// <summary>
    /// Formats nothing and returns 0, where the C runtime's vswprintf_s writes the formatted text
    /// into buffer and returns its length.
    /// </summary>
    internal static int vswprintf_s(char* buffer, uint size, char* format, sbyte* args) { return 0; }
    internal static int _vscwprintf(char* format, sbyte* args) { return 0; }
    /// <summary>Writes value in the given radix as a zero-terminated string, as the C runtime's itoa does.</summary>
    internal static sbyte* itoa(int value, sbyte* buffer, int radix)
    {
        // Convert.ToString accepts only radix 2, 8, 10 and 16 and throws ArgumentException for any
        // other, where itoa takes 2 to 36; for negative values outside radix 10 both give
        // two's-complement digits, so -1 in radix 16 gives ffffffff.
        string text = radix == 10 ? value.ToString(System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(value, radix);
        for (int i = 0; i < text.Length; i++) buffer[i] = (sbyte)text[i];
        buffer[text.Length] = 0;
        return buffer;
    }
    /// <summary>
    /// Converts nothing and returns 0, which Win32 uses to report failure; the real call writes the
    /// wide characters into dest.
    /// </summary>
    internal static int MultiByteToWideChar(uint codePage, uint flags, sbyte* src, int srcLength, char* dest, int destLength) { return 0; }
    /// <summary>
    /// Always returns 0, as Win32 does for a variable that is not set, so every lookup misses.
    /// </summary>
    internal static uint GetEnvironmentVariableW(char* name, char* buffer, uint size) { return 0; }
    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section) { }
    /// <summary>
    /// A plain increment, not atomic across threads as the Win32 call is; it returns the new value
    /// as Win32 does.
    /// </summary>
    internal static int InterlockedIncrement(int* value) { return ++*value; }
    /// <summary>
    /// Returns null for every input, where COM's SysAllocString allocates a BSTR copy of src.
    /// </summary>
    internal static char* SysAllocString(char* src) { return null; }
    internal static char* SysAllocStringByteLen(sbyte* src, int length) { return null; }
    internal static int SysStringByteLen(char* bstr) { return 0; }
    /// <summary>The string's length in characters, up to its terminator (0 for null).</summary>
    internal static int SysStringLen(char* bstr) { int length = 0; if (bstr != null) while (bstr[length] != '\0') length++; return length; }
    internal static void SysFreeString(int bstr) { }
    /// <summary>
    /// Copies nothing and returns 0 (S_OK); the real VariantCopy clears dest and copies src into
    /// it.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* dest, tagVARIANT* src) { return 0; }
    internal static void ThrowHResult(int hr) { throw new COMException(null, hr); }
    internal static void ThrowAtlError(int hr) { throw new COMException(null, hr); }
    /// <summary>
    /// Registers nothing, so function never runs at process exit as it would through the CRT's
    /// _atexit_m.
    /// </summary>
    internal static void _atexit_m(delegate*<void> function) { }
    internal static void ReleaseManagedClassFactories() { }
    internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> destructor, void* obj) { destructor(obj); }
    internal static void __ExceptionPtrCopy(void* dest, void* src) { }
    internal static void _lock_file(_iobuf* file) { }
    internal static void _unlock_file(_iobuf* file) { }
    internal static int ungetc(int ch, _iobuf* file) { return -1; }
    internal static int setvbuf(_iobuf* file, sbyte* buffer, int mode, uint size) { return -1; }
    internal static int fclose(_iobuf* file) { return 0; }
    internal static bool isBigEndian { get { return !BitConverter.IsLittleEndian; } }

    // C++ standard library and ATL internals
    internal static int StreamInitialState { get { return 0; } }
    internal static void DestroyException(std.exception* c) { }
    internal static void IncrementLocaleRef(int impl) { }
    internal static void DestroyFacet(std.locale.facet* c) { }
    internal static void ReleaseContainerBase(std._Container_base0* c) { }
    internal static void ClearVector(std.UserAttributeVector* c) { }
    internal static bool AllocateVectorStorage(std.UserAttributeVector* c, uint count) { return false; }
    internal static bool AreVectorStoragesEqual(std.UserAttributeVector* left, std.UserAttributeVector* right) { return false; }
    internal static void CopyUserAttributeRange(DWFModelSceneChangeHandler.UserAttribute** first, DWFModelSceneChangeHandler.UserAttribute** last, DWFModelSceneChangeHandler.UserAttribute** dest) { }
    internal static DWFModelSceneChangeHandler.UserAttribute** MoveUserAttributeRange(std.UserAttributeVector* c, DWFModelSceneChangeHandler.UserAttribute** first, DWFModelSceneChangeHandler.UserAttribute** last, DWFModelSceneChangeHandler.UserAttribute** dest) { return dest; }
    internal static CStringData* CloneStringData(CStringData* data) { return data; }
    internal static void forkString(AtlStringRef* c, int length) { }
    internal static void AssignString(AtlStringRef* c, AtlStringRef* src) { }
    internal static std.oq* AssignString(std.oq* c, std.oq* right) { return c; }
    internal static void AssignStringRange(std.oq* c, std.oq* right, uint offset, uint count) { }
    internal static void AssignStringRange(std.oq* c, char* text, uint length) { }
    internal static std.oq* AssignChars(std.oq* c, char* text, uint length) { return c; }
    internal static std.NativeString* AppendCString(std.NativeString* c, sbyte* text, uint length) { return c; }
    internal static std.NativeString* AppendCString(std.NativeString* c, std.NativeString* right, uint offset, uint count) { return c; }
    internal static uint AppendCStringAt(std.NativeString* c, sbyte* text, uint offset, uint length) { return uint.MaxValue; }
    internal static int ReplaceCString(std.NativeString* c, uint offset, uint count, sbyte* text, uint length) { return 0; }
    internal static void AppendRepeatedChar(std.NativeString* c, uint count, sbyte ch) { }
    internal static int ReplaceWideString(std.StdWideString* c, uint offset, uint count, char* text, uint length) { return 0; }
    internal static void AssignWideSubstring(std.StdWideString* c, std.StdWideString* right, uint offset, uint count) { }
    internal static int CompareWideChars(char* left, char* right, uint count) { for (uint i = 0; i < count; i++) if (left[i] != right[i]) return left[i] < right[i] ? -1 : 1; return 0; }
    internal static void* LowerBoundByString(std.StdMapBase* c, DWFString* key) { return null; }
    internal static void* LowerBoundByInt(std.StdListBase* c, int* key) { return null; }
    internal static void* FindTreeNode(std.BclBlock* c, AtlObject* key) { return null; }
    internal static void* FindMapNode(std.BczBlock* c, AtlObject* key) { return null; }
    internal static void ReleaseListHandle(std.StdListHandle* c) { }
    internal static void DestroyStringMap(std.StdMapBase* c) { }
    internal static void DestroyIntMap(std.StdListBase* c) { }
    internal static sbyte* GetReadPosition(std.StdStreamBuffer* c) { return null; }
    internal static sbyte* GetReadBegin(std.StdStreamBuffer* c) { return null; }
    internal static sbyte* GetReadEnd(std.StdStreamBuffer* c) { return null; }
    internal static void DecrementReadPosition(std.StdStreamBuffer* c) { }
    internal static void SetReadArea(std.StdStreamBuffer* c, sbyte* first, sbyte* next, sbyte* end) { }
    internal static void InitializeStreamBuffer(std.StdStreamBuffer* c) { }
    internal static void InitializeStreamBuffer(std.StdStreamBuffer* c, sbyte** getBegin, sbyte** getNext, int* getCount, sbyte** putBegin, sbyte** putNext, int* putCount) { }
    internal static std.StdCodecvt* GetCodecvtFacet(std.locale* locale) { return null; }
    internal static bool IsNoConversion(std.codecvt_base* facet) { return true; }
    internal static bool EndWrite(std.StdFileStream* c) { return true; }
    internal static void ReserveVector(std.StdVectorCore* c, uint count) { }
    internal static CDWFSectionInstance** AllocateArray(uint count, CDWFSectionInstance** hint) { return (CDWFSectionInstance**)AllocateMemory(count * (uint)sizeof(void*)); }
    internal static void AdvanceCounter(std.CounterC* c) { }
    internal static void ClearTree(std.MaxSizeProvider* c) { }
    internal static void DestroyTree(std.SizeLimit* c) { }
    internal static void PushBackEntry(std.ComponentDefinitionEntryStore* c, ComponentDefinitionEntry** value) { }
    internal static void PushBackSegment(std.DWFSegmentStore* c, DWFSegment** value) { }
    internal static void PushBackSegment(std.ContainerBase2* c, SegmentEntry** value) { }
    internal static void DestroyNodeContainer(std.NodeContainer* c) { }
    internal static void ReserveNodeContainer(std.NodeContainer* c, int count) { }
    internal static void DestructHolder(std.ValueHolder* c) { }
    internal static void ResetCounterValue(std.CounterC* c) { }
    internal static void ResetCounterValue(std.CounterE* c) { }
    internal static DWFInstance** UninitializedCopyInstancesTagged(std.IteratorPosition first, std.IteratorPosition last, DWFInstance** dest, std.InstanceAllocator* allocator, std._Nonscalar_ptr_iterator_tag tag) { return dest; }
    internal static NodePointer* UninitializedCopyNodesTagged(NodePointer* first, NodePointer* last, NodePointer* dest, std.NodeAllocator* allocator, int unused, std._Nonscalar_ptr_iterator_tag tag) { return dest; }
    internal static void ConstructHolderCopy(std.HolderAllocator* allocator, std.ValueHolder* dest, std.ValueHolder* src) { }
    internal static void ResetBlock(std.BczBlock* c) { }
    internal static void ResetBlock(std.BclBlock* c) { }
    internal static void DestroyValue(std.ValueDestructor* c) { }
    internal static void DestroyMapValue(std.MapValue* c) { }
    internal static void ConstructKeyValue(std.ValueDestructor* c, AtlObject* key, AtlObject* value) { }
    internal static void ConstructValueFromPair(std.ValueDestructor* c, AtlObject* key, AtlObject* value) { }
    internal static void ConstructMapValue(std.ValueAllocator* allocator, std.MapValue* dest, std.MapValue* src) { }
    internal static void ResetSetIteratorBase(std.SetIteratorBase* c) { }
    internal static void ResetSetNodeIteratorBase(std.SetNodeIterator* c) { }
    internal static void ClearSetIteratorState(std.SetIteratorBase* c) { }
    internal static void ClearSetNodeIteratorState(std.SetNodeIterator* c) { }
    internal static std.TreeAllocator2._Node* BuildTreeNode(std.NodeListLink* c, std.DequeValue* value) { return null; }
    internal static void InsertTreeNode(std.BclBlock* c, std.StdStringTarget* result, std.ListIterator where, std.TreeAllocator2._Node* node) { }
    internal static std.DequeBase._Node* BuildMapNode(std.ListHead* c, std.MapValue* value) { return null; }
    internal static void InsertMapNode(std.BczBlock* c, std.MapIterator* result, std.TreeIterator where, std.DequeBase._Node* node) { }
    internal static void* AllocateSegmentPointers(uint count, int hint) { return AllocateMemory(count * (uint)sizeof(void*)); }
    internal static void* AllocateSegmentPointerArrays(uint count, int hint) { return AllocateMemory(count * (uint)sizeof(void*)); }
    internal static void* AllocateTreeNodes(uint count, int hint) { return AllocateMemory(count * 24u); }
    internal static void* AllocateDequeNodes(uint count, int hint) { return AllocateMemory(count * 24u); }
    internal static void* GetDequeMapCursorSlot(std.DequeMapCursor* c) { return null; }
    internal static DWFMarkupObject** AllocateMarkupArray(uint count, void* hint) { return (DWFMarkupObject**)AllocateMemory(count * (uint)sizeof(void*)); }
    internal static void ReserveMarkupCapacity(std.MarkupObjectVector* c, uint count) { }
    internal static CViewData** AllocateViewDataArray(uint count, void* hint) { return (CViewData**)AllocateMemory(count * (uint)sizeof(void*)); }
    internal static void ReserveViewDataCapacity(std.ViewDataVector* c, uint count) { }
    internal static void ReserveNodeListCapacity(std.bgf* c, uint count) { }
    internal static void ClearNameStorage(std.bgl* c) { }
    internal static std.bgl* GetNameStorage(std.bgl* c) { return c; }
    internal static void PushBackName(std.bgl* c, std.oq* name) { }

    // DWFCore strings
    internal static void AssignDWFString(DWFString* dest, DWFString* src) { *dest = *src; }
    internal static void ConstructDwfString(DWFString* dest, DWFString* src, int flag) { *dest = *src; }
    internal static char* GetDwfStringBuffer(DWFString* c) { return c->buffer; }
    internal static int GetDwfStringLength(DWFString* c) { string text = c->ToString(); return text == null ? 0 : text.Length; }
    internal static void ReleaseDwfString(DWFString* c) { }

    // DWF toolkit
    internal static void DestroyXmlSerializableBase(DWFXMLSerializableBase* c) { }
    internal static void DestroyXmlCallback(DWFXMLCallback* c) { }
    internal static void DestroyDwfModelScene(DWFToolkit.DWFModelScene* c) { }
    internal static DWFToolkit.DWFModelScene._W3DInstance* CopyInstance(DWFToolkit.DWFModelScene._W3DInstance* c, DWFToolkit.DWFModelScene._W3DInstance* src) { return c; }
    internal static DWFToolkit.DWFModelScene._W3DInstanceOptions* CopyInstanceOptions(DWFToolkit.DWFModelScene._W3DInstanceOptions* c, DWFToolkit.DWFModelScene._W3DInstanceOptions* src) { return c; }
    internal static DWFToolkit.DWFModelScene._W3DAttributeLock* CopyAttributeLock(DWFToolkit.DWFModelScene._W3DAttributeLock* c, DWFToolkit.DWFModelScene._W3DAttributeLock* src) { return c; }
    internal static DWFToolkit.DWFModelScene._W3DCamera* CopyCamera(DWFToolkit.DWFModelScene._W3DCamera* c, DWFToolkit.DWFModelScene._W3DCamera* src) { return c; }
    internal static DWFToolkit.DWFModelScene._W3DDisplayMode* CopyDisplayMode(DWFToolkit.DWFModelScene._W3DDisplayMode* c, DWFToolkit.DWFModelScene._W3DDisplayMode* src) { return c; }

    // HOOPS stream toolkit: handler construction and the opcode table
    internal static Dictionary<int, IntPtr> OpcodeHandlers = new Dictionary<int, IntPtr>();
    /// <summary>
    /// Ignores tk and stores the handler in the one process-wide OpcodeHandlers table, so all
    /// toolkits share it and a later handler for an opcode replaces the earlier entry; the HOOPS
    /// toolkit keeps a table per toolkit.
    /// </summary>
    internal static void setOpcodeHandler(BStreamFileToolkit* tk, int opcode, BBaseOpcodeHandler* handler) { OpcodeHandlers[opcode] = (IntPtr)handler; }
    internal static void RegisterSegmentKey(BStreamFileToolkit* tk, int key) { if (tk != null) tk->m_currentKey = key; }
    internal static int GetCurrentKey(BStreamFileToolkit* tk) { return tk == null ? 0 : tk->m_currentKey; }
    internal static int GetOpcode(BBaseOpcodeHandler* c) { return c->m_opcode; }
    /// <summary>
    /// Reads nothing from tk and reports TK_Normal at once, where a HOOPS handler's read consumes
    /// the record's bytes from the stream and can return TK_Pending until they have all arrived.
    /// </summary>
    internal static TK_Status ImportBase(BBaseOpcodeHandler* c, BStreamFileToolkit* tk) { return TK_Status.TK_Normal; }
    internal static TK_Status ImportCompressionBase(TK_Compression* c, BStreamFileToolkit* tk) { return TK_Status.TK_Normal; }
    internal static TK_Status kpa(BBaseOpcodeHandler* c, BStreamFileToolkit* tk) { return TK_Status.TK_Normal; }
    static T* Opcode<T>(T* c, int opcode) where T : unmanaged { ((BBaseOpcodeHandler*)c)->m_opcode = opcode; return c; }
    /// <summary>
    /// Each constructor below sets only the handler's opcode and leaves every other field as the
    /// memory held, where the HOOPS constructors initialise their whole handler.
    /// </summary>
    internal static CHoopsTKShellHandler* constructShellHandler(CHoopsTKShellHandler* c) { return Opcode(c, 83); }
    internal static CHoopsTKOpenSegmentHandler* constructOpenSegmentHandler(CHoopsTKOpenSegmentHandler* c) { return Opcode(c, 40); }
    internal static CHoopsTKCloseSegmentHandler* constructCloseSegmentHandler(CHoopsTKCloseSegmentHandler* c) { return Opcode(c, 41); }
    internal static CHoopsTKMatrixHandler* constructMatrixHandler(CHoopsTKMatrixHandler* c, int opcode) { return Opcode(c, opcode); }
    internal static CHoopsTKIncludeSegmentHandler* constructIncludeSegmentHandler(CHoopsTKIncludeSegmentHandler* c) { return Opcode(c, 60); }
    internal static CHoopsTKHeuristicsHandler* constructHeuristicsHandler(CHoopsTKHeuristicsHandler* c) { return Opcode(c, 72); }
    internal static CHoopsTKColorHandler* constructColorHandler(CHoopsTKColorHandler* c) { return Opcode(c, 34); }
    internal static CHoopsTKColorRGBHandler* constructColorRGBHandler(CHoopsTKColorRGBHandler* c) { return Opcode(c, 126); }
    internal static CHoopsTKTextureHandler* constructTextureHandler(CHoopsTKTextureHandler* c) { return Opcode(c, 116); }
    internal static CHoopsTKVisibilityHandler* constructVisibilityHandler(CHoopsTKVisibilityHandler* c) { return Opcode(c, 86); }
    internal static CHoopsTKCameraHandler* constructCameraHandler(CHoopsTKCameraHandler* c) { return Opcode(c, 125); }
    internal static CHoopsW3DImageHandler* constructW3DImageHandler(CHoopsW3DImageHandler* c) { return Opcode(c, 224); }
    internal static CHoopsTKCompressionHandler* constructCompressionHandler(CHoopsTKCompressionHandler* c, int opcode) { return Opcode(c, opcode); }
    internal static CHoopsTKRenderingOptionsHandler* constructRenderingOptionsHandler(CHoopsTKRenderingOptionsHandler* c) { return Opcode(c, 82); }
    internal static CHoopsTKLineHandler* constructLineHandler(CHoopsTKLineHandler* c) { return Opcode(c, 108); }
    internal static CHoopsTKPolygonHandler* constructPolygonHandler(CHoopsTKPolygonHandler* c, int opcode) { return Opcode(c, opcode); }
    internal static CHoopsTKNURBSCurveHandler* constructNURBSCurveHandler(CHoopsTKNURBSCurveHandler* c) { return Opcode(c, 78); }
    internal static CHoopsTKCircleHandler* constructCircleHandler(CHoopsTKCircleHandler* c, int opcode) { return Opcode(c, opcode); }
    internal static CHoopsTKEllipseHandler* constructEllipseHandler(CHoopsTKEllipseHandler* c, int opcode) { return Opcode(c, opcode); }

    // HOOPS stream toolkit: record accessors
    internal static float* GetLinePoints(TK_Line* c) { return c->m_points; }
    internal static float* GetCircleStart(TK_Circle* c) { return c->m_start; }
    internal static float* GetCircleMiddle(TK_Circle* c) { return c->m_middle; }
    internal static float* GetCircleEnd(TK_Circle* c) { return c->m_end; }
    internal static float* GetCircleCenter(TK_Circle* c) { return (c->m_flags & 1) != 0 ? c->m_center : null; }
    internal static float* GetEllipseCenter(TK_Ellipse* c) { return c->m_center; }
    internal static float* GetEllipseMajor(TK_Ellipse* c) { return c->m_major; }
    internal static float* GetEllipseMinor(TK_Ellipse* c) { return c->m_minor; }
    internal static float* GetEllipseLimits(TK_Ellipse* c) { return c->m_limits; }
    internal static int GetCurveDegree(TK_NURBS_Curve* c) { return c->m_degree; }
    internal static int GetControlPointCount(TK_NURBS_Curve* c) { return c->m_control_point_count; }
    internal static int GetCurveOptions(TK_NURBS_Curve* c) { return c->m_options; }
    internal static float* GetControlPoints(TK_NURBS_Curve* c) { return c->m_control_points; }
    internal static float* GetWeights(TK_NURBS_Curve* c) { return c->m_weights; }
    internal static float* GetKnots(TK_NURBS_Curve* c) { return c->m_knots; }
    internal static float GetCurveStart(TK_NURBS_Curve* c) { return c->m_start; }
    internal static float GetCurveEnd(TK_NURBS_Curve* c) { return c->m_end; }
    internal static float* GetMatrixValues(TK_Matrix* c) { return c->m_matrix; }
    internal static sbyte* GetSegmentName(TK_Open_Segment* c) { return c->m_string; }
    internal static int getVisibilityGeometry(TK_Visibility* c) { return c->m_mask; }
    internal static int getVisibilityValue(TK_Visibility* c) { return c->m_value; }
    internal static int GetColorMask(TK_Color* c) { return c->m_mask; }
    internal static float* GetDiffuseColor(TK_Color* c) { return c->m_diffuse; }
    internal static float* GetAmbientColor(TK_Color* c) { return c->m_ambient; }
    internal static float* GetSpecularColor(TK_Color* c) { return c->m_specular; }
    internal static float* GetEmissiveColor(TK_Color* c) { return c->m_emission; }
    internal static float* GetTransmission(TK_Color* c) { return c->m_transmission; }
    internal static float GetShininess(TK_Color* c) { return c->m_gloss; }
    internal static sbyte* GetTextureName(TK_Color* c) { return c->m_texture; }
}

internal unsafe partial class Module1
{
    /// <summary>HOOPS stream toolkit: the records written, as (opcode, geometry) pairs, kept so a test can read them.</summary>
    internal static List<KeyValuePair<int, object>> WrittenRecords = new List<KeyValuePair<int, object>>();
    internal static void WriteGeometry(CHoopsExporter* c, int opcode, object geometry) { WrittenRecords.Add(new KeyValuePair<int, object>(opcode, geometry)); }
}
