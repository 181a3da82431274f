// Stand-in for the platform functions the module calls and has no body of: the OGS renderer, the
// C++ library (std, ATL, msclr, comutil), the CRT and Win32. Plain: defaults, or what was set.
using System;
using ATL;
using AutoCam;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.OGSLink;
using OGS;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;
using OGS.RapidRT;
using OGS.RapidRTShaderInterface;
using OGS.Text;
using msclr;
using rti;
using std;
using GeometryNode = Autodesk.Catalyst.Components.OGSLink.GeometryNode;

internal unsafe partial class Module1
{

    // Parameter values of an effect instance. The table is given as a pointer, or as the 32-bit
    // value the module keeps at byte 76 of an instance; each slot keeps the last value set in it.
    private static ParameterValues* ParameterValuesAt(int table) { return (ParameterValues*)table; }

    internal static ParameterValues* GetParameterValues(EffectInstance* instance) { return instance->parameterId; }
    internal static bool IsParameterSet(ParameterValues* values, int slot) { return values->IsSet(slot); }
    internal static int IntParameter(int table, int slot) { return ParameterValuesAt(table)->GetInt(slot); }
    internal static void IntParameter(int table, int slot, int value) { ParameterValuesAt(table)->SetInt(slot, value); }
    internal static bool BoolParameter(int table, int slot) { return ParameterValuesAt(table)->GetInt(slot) != 0; }
    internal static void BoolParameter(int table, int slot, bool value) { ParameterValuesAt(table)->SetInt(slot, value ? 1 : 0); }
    internal static float FloatParameter(int table, int slot) { return ParameterValuesAt(table)->GetFloat(slot); }
    internal static void FloatParameter(int table, int slot, float value) { ParameterValuesAt(table)->SetFloat(slot, value); }
    internal static TextureInstance* TextureParameter(int table, int slot) { return (TextureInstance*)ParameterValuesAt(table)->GetPointer(slot); }
    internal static void TextureParameter(int table, int slot, TextureInstance* value) { ParameterValuesAt(table)->SetPointer(slot, value); }
    internal static ASamplerState* SamplerParameter(int table, int slot) { return (ASamplerState*)ParameterValuesAt(table)->GetPointer(slot); }
    internal static void SamplerParameter(int table, int slot, ASamplerState* value) { ParameterValuesAt(table)->SetPointer(slot, value); }
    internal static ak* Vector3Parameter(int table, int slot) { return (ak*)ParameterValuesAt(table)->GetPointer(slot); }
    internal static void Vector3Parameter(int table, int slot, ak* value) { ParameterValuesAt(table)->SetPointer(slot, value); }
    internal static ex* Vector2Parameter(int table, int slot) { return (ex*)ParameterValuesAt(table)->GetPointer(slot); }
    internal static void Vector2Parameter(int table, int slot, ex* value) { ParameterValuesAt(table)->SetPointer(slot, value); }
    internal static void Vector2Parameter(ParameterValues* values, int slot, ex* value) { values->SetPointer(slot, value); }
    internal static ey* Vector4Parameter(int table, int slot) { return (ey*)ParameterValuesAt(table)->GetPointer(slot); }
    internal static void Vector4Parameter(int table, int slot, ey* value) { ParameterValuesAt(table)->SetPointer(slot, value); }
    internal static void Vector4Parameter(ParameterValues* values, int slot, ey* value) { values->SetPointer(slot, value); }
    internal static float FloatParameter(ParameterValues* values, int slot) { return values->GetFloat(slot); }
    internal static void FloatParameter(ParameterValues* values, int slot, float value) { values->SetFloat(slot, value); }
    internal static int IntParameter(ParameterValues* values, int slot) { return values->GetInt(slot); }
    internal static void IntParameter(ParameterValues* values, int slot, int value) { values->SetInt(slot, value); }
    internal static bool BoolParameter(ParameterValues* values, int slot) { return values->GetInt(slot) != 0; }
    internal static void BoolParameter(ParameterValues* values, int slot, bool value) { values->SetInt(slot, value ? 1 : 0); }
    internal static TextureInstance* TextureParameter(ParameterValues* values, int slot) { return (TextureInstance*)values->GetPointer(slot); }
    internal static void TextureParameter(ParameterValues* values, int slot, TextureInstance* value) { values->SetPointer(slot, value); }
    internal static ASamplerState* SamplerParameter(ParameterValues* values, int slot) { return (ASamplerState*)values->GetPointer(slot); }
    internal static void SamplerParameter(ParameterValues* values, int slot, ASamplerState* value) { values->SetPointer(slot, value); }
    internal static OGS.Color* ColorParameter(ParameterValues* values, int slot) { return (OGS.Color*)values->GetPointer(slot); }
    internal static void ColorParameter(ParameterValues* values, int slot, OGS.Color* value) { values->SetPointer(slot, value); }

    // Elements of a shared matrix, one accessor pair per element; each getter returns what its
    // setter stored.
    internal static float MatrixElement0(SharedMatrix* matrix) { return matrix->Elements[0]; }
    internal static void MatrixElement0(SharedMatrix* matrix, float value) { matrix->Elements[0] = value; }
    internal static float MatrixElement2(SharedMatrix* matrix) { return matrix->Elements[2]; }
    internal static void MatrixElement2(SharedMatrix* matrix, float value) { matrix->Elements[2] = value; }
    internal static float MatrixElement3(SharedMatrix* matrix) { return matrix->Elements[3]; }
    internal static float MatrixElement5(SharedMatrix* matrix) { return matrix->Elements[5]; }
    internal static void MatrixElement5(SharedMatrix* matrix, float value) { matrix->Elements[5] = value; }
    internal static void MatrixElement6(SharedMatrix* matrix, float value) { matrix->Elements[6] = value; }
    internal static float MatrixElement10(SharedMatrix* matrix) { return matrix->Elements[10]; }
    internal static float MatrixElement11(SharedMatrix* matrix) { return matrix->Elements[11]; }
    internal static float MatrixElement12(SharedMatrix* matrix) { return matrix->Elements[12]; }
    internal static void MatrixElement12(SharedMatrix* matrix, float value) { matrix->Elements[12] = value; }
    internal static void MatrixElement13(SharedMatrix* matrix, float value) { matrix->Elements[13] = value; }
    internal static float MatrixElement14(SharedMatrix* matrix) { return matrix->Elements[14]; }
    internal static float MatrixElement15(SharedMatrix* matrix) { return matrix->Elements[15]; }

    // A colour: its constructor stores the three channels, and the accessor gives back a channel.
    internal static void Vector3_Construct(ak* color, float red, float green, float blue)
    {
        float* channels = (float*)color;
        channels[0] = red;
        channels[1] = green;
        channels[2] = blue;
    }

    internal static float* VectorElement(eq* color, int channel) { return (float*)color + channel; }

    /// <summary>Values handed to the hash combiner, in order, so that a test can read them.</summary>
    internal static readonly System.Collections.Generic.List<uint> HashedValues = new System.Collections.Generic.List<uint>();

    /// <summary>The base key's hash: the stand-in base key holds no values, so it hashes as an empty key, 0.</summary>
    internal static uint BaseBucketKey_GetHash(BaseBucketKey* key) { return 0u; }

    /// <summary>Combines the value into the hash (hash_combine's formula).</summary>
    internal static uint HashCombine(uint hash, uint value)
    {
        HashedValues.Add(value);
        return hash ^ (value + 0x9e3779b9u + (hash << 6) + (hash >> 2));
    }

    // The C++ runtime's static initializers: each gives the value a module static starts with.
    internal static int svt() { return default; }
    internal static int svs() { return default; }
    internal static int CreateStaticMember() { return default; }
    internal static int CreateBuildInit() { return default; }
    internal static int GetModuleIdentifier() { return default; }
    internal static int GetModuleRegistry() { return default; }
    internal static int CreateModuleStaticA() { return default; }
    internal static int CreateModuleStaticB() { return default; }
    internal static int CreateInitialState() { return default; }
    internal static int CreateSubsequentState() { return default; }

    // ATL: releases the class factories at exit.
    internal static void ReleaseManagedClassFactories() { }

    // ATL CString::SetString.
    internal static void CSimpleString_SetString(ur* text, char* source, int length) { }

    /// <summary>
    /// Returns 0, the result that reports success, but never registers or calls the function, so it
    /// does not run at exit. The CRT's _atexit_m keeps the function and calls it when the module
    /// unloads.
    /// </summary>
    internal static int _atexit_m(delegate*<void> function) { return default; }
    /// <summary>
    /// Returns without doing anything. In comutil, _com_issue_error throws a _com_error carrying
    /// the HRESULT, so code after a call here keeps running where the library would have left it.
    /// </summary>
    internal static void _com_issue_error(int arg0) { }
    internal static void* AAgent_GetInterface(AAgent* agent, UString* id) { return default; }
    internal static void AdoptIterator(_Iterator_base0* result, AnalysisStageList* list) { }
    internal static void AdoptIterator(_Iterator_base0* iterator, AnalysisStageListValue* list) { }
    internal static void AdoptIterator(_Iterator_base0* result, void* set) { }
    internal static bool Agent_PrepareForRender(Agent* agent, ADrawContext* dc, IWorld* world, bool multiThreaded) { return default; }
    internal static void Agent_PrepareStage(Agent* agent, IStage* arg1, ADrawContext* dc) { }
    internal static AmbientOcclusionShaderAgent* AllocateMemory(uint arg0) { return default; }
    internal static AmbientOcclusionShaderAgent* AmbientOcclusionShaderAgent_Construct(AmbientOcclusionShaderAgent* memory) { return default; }
    internal static uint AnalysisStageAllocator_MaxSize(AnalysisStageAllocator* arg0) { return default; }
    internal static void AnalysisStageList_Tidy(AnalysisStageList* list) { }
    internal static void AnalysisStageNodeAllocator_Deallocate(AnalysisStageNodeAllocator* arg0, AnalysisStageListNodes._Node* value, uint arg2) { }
    internal static void ARenderNode_SetFlag(ARenderNode* node, uint arg1, bool arg2) { }
    internal static void AssignColor(Color4d* arg0, Color4d* color) { }
    internal static void AssignEffectBufferHashKey(EffectBufferHashKey* key, EffectBufferHashKey* r) { }
    internal static void AssignEffectHashKey(EffectHashKey* key, EffectHashKey* r) { }
    internal static void AssignEffectInstance(RefCountPtr<SolidEffectInstance>* arg0, SolidEffectInstance* pEffectInstance) { }
    internal static void AssignEffectInstance(RefCountPtr<SolidEffectInstance>* arg0, RefCountPtr<SolidEffectInstance>* arg1) { }
    internal static void AssignFactoryReference(FactoryReference* arg0, FactoryReference* arg1) { }
    internal static void AssignIllustrationData(RefCountPtr<IllustrationAttachedData>* pointer, IllustrationAttachedData* data) { }
    internal static void AssignPositioningData(RefCountPtr<PositioningAttachedData>* pointer, PositioningAttachedData* data) { }
    internal static void AssignSilhouetteData(RefCountPtr<SilhouetteAttachedData>* pointer, SilhouetteAttachedData* data) { }
    internal static void AssignViewportData(RefCountPtr<ViewportAttachedData>* pointer, ViewportAttachedData* data) { }
    /// <summary>
    /// Returns normally. ATL's AtlThrow throws a CAtlException holding the HRESULT and never
    /// returns.
    /// </summary>
    internal static void AtlThrow(int arg0) { }
    internal static AttributeAgent* AttributeAgent_Construct(AttributeAgent* memory) { return default; }
    internal static AttributeProxyRenderItem* AttributeProxyRenderItem_Construct(AttributeProxyRenderItem* memory, void* source) { return memory; }
    internal static void CapDetails_dtor(CapDetails* content) { }
    internal static CappingAgent* CappingAgent_Construct(CappingAgent* memory) { return default; }
    internal static void ClearHatchingStages(HatchingStageMap* arg0) { }
    internal static void ConstructAllocator(AnalysisStageAllocator* arg0, AnalysisStageAllocator* allocator) { }
    internal static void ConstructIdNodePairNodeAllocator(IdNodePairNodeAllocator* arg0, IdNodePairNodeAllocator* al) { }
    internal static void ConstructIdNodePairValueAllocator(IdNodePairAllocator* arg0, IdNodePairNodeAllocator* al) { }
    internal static IllustrationShaderAgent* ConstructIllustrationShaderAgent(IllustrationShaderAgent* memory) { return default; }
    internal static void ConstructNodeAllocator(AnalysisStageNodeAllocator* arg0, AnalysisStageAllocator* allocator) { }
    internal static IdentificationProxyRenderItem* ConstructProxyRenderItem(IdentificationProxyRenderItem* memory, RenderItemInstanceData* data) { return memory; }
    internal static SilhouetteShaderAgent* ConstructSilhouetteShaderAgent(SilhouetteShaderAgent* memory) { return default; }
    internal static WorldIntersectAgent* ConstructWorldIntersectAgent(WorldIntersectAgent* memory) { return default; }
    internal static bool ContainsPlane(Plane* plane, PlaneSet* planes) { return default; }
    internal static void CopyBox(_Box2* arg0, _Box2* clippingRectangle) { }
    internal static GeometryNode.DecalRenderItem* DecalRenderItem_Construct(GeometryNode.DecalRenderItem* ptr2, GeometryNode* node) { return default; }
    /// <summary>
    /// Does nothing. Win32's DeleteCriticalSection releases the resources the section holds.
    /// </summary>
    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section) { }
    internal static void DestroyCameraParameters(CameraParameters* arg0) { }
    internal static void DestroyEffectBufferHashKey(EffectBufferHashKey* key) { }
    internal static void DestroyEffectHashKey(EffectHashKey* key) { }
    internal static void DestroyFactoryPrototype(FactoryPrototype* arg0) { }
    internal static void DestroyFactoryReference(FactoryReference* arg0) { }
    internal static void DestroyUStringPair(UStringPair* entry) { }
    internal static void DestroyValueList(ObjectMapValues* values) { }
    internal static void DestroyValueList(SamplerStateMapValues* values) { }
    internal static void DestroyValueList(TextureMapValues* values) { }
    internal static void DestroyValueList(ShaderMapValues* values) { }
    internal static void DestroyValueList(BlendStateMapValues* values) { }
    internal static void DestroyValueList(DepthStencilStateMapValues* values) { }
    internal static void DestroyValueList(RasterizerStateMapValues* values) { }
    internal static void DestroyValueList(EffectMapValues* values) { }
    internal static void DestroyValueList(VertexBufferMapValues* values) { }
    internal static void DestroyValueList(IndexBufferMapValues* values) { }
    internal static void DestroyValueList(RenderTargetMapValues* values) { }
    internal static void DestroyValueList(TechniqueMapValues* values) { }
    internal static void DestroyValueList(ParameterMapValues* values) { }
    internal static void DetachRenderContext(AAttachable* arg0) { }
    internal static void* FindAttachable(AAttachable* attachable, UString* typeId) { return default; }
    /// <summary>
    /// Always gives null, which Win32 FindResourceExW uses to mean no such resource. The real call
    /// returns the resource's handle when the module holds one of that type, name and language.
    /// </summary>
    internal static HRSRC__* FindResourceExW(HINSTANCE__* hInstance, ushort arg1, ushort arg2, ushort wLanguage) { return default; }
    /// <summary>
    /// Always null, as if no module held the resource. Win32 FindResourceW returns a handle when it
    /// finds a match.
    /// </summary>
    internal static HRSRC__* FindResourceW(HINSTANCE__* hInstance, ushort arg1, ushort arg2) { return default; }
    internal static bool FragmentStage_RecursiveRun(FragmentStage* a, double time, void* user, bool trulyRun) { return default; }
    internal static void GeometryNode_AddRenderItem(OGS.Graphics.GeometryNode* node, IRenderItem* ptr) { }
    internal static GeometryNode* GeometryNode_CreateNew(TreeNode pTN, INodeContainer pNodes) { return default; }
    internal static GeometryNode* GeometryNode_FindExisting(TreeNode pTN, INodeContainer pNodes) { return default; }
    internal static void* GeometryNodeBase_GetInterface(OGS.Graphics.GeometryNode* node, UString* id) { return default; }
    internal static void* GetAgentInterface(AAgent* arg0, UString* interfaceID) { return default; }
    internal static void* GetAttachment(StageLinks* links, UString* key) { return default; }
    internal static UString* GetBucketKeyTypeId() { return default; }
    /// <summary>
    /// Always null, which is the value Win32 GetDC returns on failure. The real call gives a device
    /// context for the window, or for the screen when the window is null.
    /// </summary>
    internal static HDC__* GetDC(void* window) { return default; }
    /// <summary>
    /// Always 0 for every index. Win32 GetDeviceCaps returns the device's value for the requested
    /// capability, such as a size or a pixel density.
    /// </summary>
    internal static int GetDeviceCaps(HDC__* dc, int arg1) { return default; }
    internal static byte* GetDrawContext(DrawContextHandle* arg0) { return default; }
    internal static PositioningIntersectEffect* GetEffect(EffectInstance* a) { return default; }
    /// <summary>
    /// Returns 0 and fills nothing. Win32 GetFontUnicodeRanges returns the size the GLYPHSET needs,
    /// writes the ranges when the pointer is not null, and gives 0 only on failure.
    /// </summary>
    internal static uint GetFontUnicodeRanges(HDC__* hdc, tagGLYPHSET* glyphset) { return default; }
    internal static uint GetIdNodePairAllocatorMaxSize(IdNodePairNodeAllocator* arg0) { return default; }
    internal static IStage* GetOcclusionStage(AttributeAgent* agent) { return default; }
    internal static PlaneSet* GetPlanes(PlaneSet* key) { return default; }
    internal static RenderItemInstanceData* GetRenderItemData(RefCountPtr<RenderItemInstanceData>* pointer) { return default; }
    internal static StageView* GetView(StageLinks* links) { return default; }
    internal static uint GetViewportNodeAllocatorMaxSize(ViewportNodeAllocator* arg0) { return default; }
    internal static bool IllustrationAttachedData_IsNull(RefCountPtr<IllustrationAttachedData>* material) { return default; }
    /// <summary>
    /// Neither changes the counter nor returns its new value; it always gives 0. Win32
    /// InterlockedDecrement subtracts one atomically and returns the result.
    /// </summary>
    internal static uint InterlockedDecrement(int* arg0) { return default; }
    internal static void InterlockedIncrement(int arg0) { }
    internal static void InterlockedIncrement(uint arg0) { }
    /// <summary>
    /// Leaves the counter unchanged. Win32 InterlockedIncrement adds one atomically and returns the
    /// new value.
    /// </summary>
    internal static void InterlockedIncrement(int* refCount) { }
    internal static void* ItemChangePacket_GetInterface(ItemChangePacket* packet, UString* interfaceID) { return default; }
    internal static void Iterator_adopt(_Iterator_base12* a, _Container_base12* pdeque) { }
    internal static void Iterator_orphan(_Iterator_base12* a) { }
    internal static double KindofPlane_get(Plane* plane) { return default; }
    internal static uint LayerAllocator_max_size(LayerAllocator* alval) { return default; }
    internal static RenderContext.LayerData* LayerDeque_front(LayerDeque* deque) { return default; }
    internal static void LayerDeque_pop_front(LayerDeque* m_visibility) { }
    internal static void LayerDeque_push_back(LayerDeque* c, RenderContext.LayerData* val) { }
    /// <summary>
    /// Copies no bytes. The CRT's memcpy_s copies the source into the destination after checking
    /// the sizes, and returns 0 on success.
    /// </summary>
    internal static void memcpy_s(char* pchDest, uint arg1, char* pchSrc, uint arg3) { }
    /// <summary>
    /// Copies nothing and returns null. The C library's memmove copies the bytes, allowing the
    /// ranges to overlap, and always returns the destination pointer.
    /// </summary>
    internal static char* memmove(void* s1, void* s2, uint arg2) { return default; }
    /// <summary>
    /// Copies no bytes. The CRT's memmove_s copies into the destination, allowing the ranges to
    /// overlap, after checking that it is large enough.
    /// </summary>
    internal static void memmove_s(char* pchDest, uint arg1, char* pchSrc, uint arg3) { }
    internal static MeshGroupChangePacket* MeshGroupChangePacket_Construct(MeshGroupChangePacket* ptr, GeometryNode* node) { return default; }
    internal static AggregateWorldIterator* AggregateWorldIterator_Construct(AggregateWorldIterator* iterator, aj* arg1, ESceneFilter filter) { return default; }
    internal static void Valarray_Grow(gd* self, uint arg1, int right, uint arg3) { }
    internal static bool mwv(CatalystLODConsolidatedWorld* self, ISpatialNode* renderNode) { return default; }
    internal static RandomSamplePattern2D* RandomSamplePattern2D_CopyConstruct(RandomSamplePattern2D* pattern, RandomSamplePattern2D* self) { return default; }
    internal static void naq(tz* pThis) { }
    internal static void CSimpleString_Reallocate(ur* pThis, int realsize) { }
    internal static void CSimpleString_Fork(ur* pThis, int arg1) { }
    internal static HINSTANCE__* AtlFindStringResourceInstance(uint nID, int arg1) { return default; }
    internal static ATLSTRINGRESOURCEIMAGE* AtlGetStringResourceImage(HINSTANCE__* hInstance, HRSRC__* hResInfo, uint id) { return default; }
    internal static int LoadStringFromInstance(wm* text, HINSTANCE__* instance, uint nID) { return default; }
    internal static void SetFromColor(ey* b, ref System.Drawing.Color identifiedColor, int arg2) { }
    internal static HLRAgent* HLRAgent_Construct(HLRAgent* memory) { return default; }
    internal static void njm(HLRAgent* agent, ADrawContext* dc) { }
    internal static void ConvertColors(ez* vDest, System.Drawing.Color[] arg1, int arg2, int arg3, int arg4) { }
    internal static LineStyleShaderAgent* LineStyleShaderAgent_Construct(LineStyleShaderAgent* memory) { return default; }
    internal static void nmo(LineStyleShaderAgent* agent, ADrawContext* dc) { }
    internal static void nnh(ux* container) { }
    internal static void NodePlaneSetMapBase_dtor(NodePlaneSetMapBase* a) { }
    internal static double NormalX_get(Plane* plane) { return default; }
    internal static double NormalY_get(Plane* plane) { return default; }
    internal static double NormalZ_get(Plane* plane) { return default; }
    internal static StateManagementAgent* StateManagementAgent_Construct(StateManagementAgent* memory) { return default; }
    internal static ObjectIDAgent* ObjectIDAgent_Construct(ObjectIDAgent* memory) { return default; }
    internal static ViewportAgent* ViewportAgent_Construct(ViewportAgent* memory) { return default; }
    internal static void ntt(ahj* self) { }
    internal static void ntu(aif* self) { }
    internal static void CameraEntryDeque_dtor(gn* self) { }
    internal static XShapeNode* XRenderNodeExtended_QueryInterface(XRenderNodeExtended* a, UString* interfaceID) { return default; }
    internal static XPolyLine3dNode* XRenderNode3dBase_QueryInterface(XRenderNode3dBase* a, UString* interfaceID) { return default; }
    internal static void OcclusionTypeContainerBase_dtor(OcclusionTypeContainerBase* a) { }
    internal static XShape3dNode* XRenderNode3dExtended_QueryInterface(XRenderNode3dExtended* a, UString* interfaceID) { return default; }
    internal static XPointsNode* XRenderNodeBase_QueryInterface(XRenderNodeBase* a, UString* interfaceID) { return default; }
    internal static void OnPreCreateWorld(Agent* agent, ADrawContext* dc, IWorld* world) { }
    internal static void OnPreReeval(PositioningShaderAgent* agent) { }
    internal static void OnPreReEvalSilhouette(SilhouetteShaderAgent* agent, ADrawContext* dc) { }
    internal static void OnPreReevalViewport(ViewportAgent* agent, ADrawContext* dc) { }
    internal static bool OnProcessDeferredRequests(Agent* arg0, ADrawContext* dc, IWorld* world, bool multiThreaded) { return default; }
    internal static bool OnProcessDeferredRequestsOld(HighlightingShaderAgentOld* arg0, ADrawContext* dc, IWorld* world, bool multiThreaded) { return default; }
    internal static void XRenderNodeExtended_OnDirty(XRenderNodeExtended* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void XRenderNode3dBase_OnDirty(XRenderNode3dBase* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void XRenderNode3dExtended_OnDirty(XRenderNode3dExtended* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void XRenderNodeBase_OnDirty(XRenderNodeBase* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void XRenderNode_OnDirty(XRenderNode* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void XRenderNode3d_OnDirty(XRenderNode3d* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void* pjo(GeometryNode* a, UString* interfaceID) { return default; }
    internal static Plane* Plane_get(PlaneSet* planes) { return default; }
    internal static void PlaneSet_dtor(PlaneSet* key) { }
    internal static void PlaneSetListBase_dtor(PlaneSetListBase* a) { }
    internal static void PlaneWorldMapBase_dtor(PlaneWorldMapBase* a) { }
    internal static void OnDirty(vb* a, IRenderNode.DirtyFlags dirtyFlags) { }
    internal static void pqj(TextNode* a) { }
    internal static uint PriorityData_count(PriorityData* m_default_priority_data) { return default; }
    internal static void* ProxySourceHandle_Get(ProxySourceHandle* handle) { return default; }
    internal static void prr(abe* b) { }
    internal static TwoSidedFaceShaderAgent* TwoSidedFaceShaderAgent_Construct(TwoSidedFaceShaderAgent* tp) { return default; }
    internal static msclr.gr* Agent_GetSceneRoot(Agent* agent, ADrawContext* dc) { return default; }
    internal static bool Agent_Setup(Agent* a, ADrawContext* dc, IWorld* world, bool multiThreaded) { return default; }
    internal static void Agent_OnDisplaySnapshot(Agent* agent, ADrawContext* dc, IWorld* world) { }
    internal static void qdr(bwc* dest, agd* val1, bvx* val2) { }
    internal static EdgeCompositeShaderAgent* EdgeCompositeShaderAgent_Construct(EdgeCompositeShaderAgent* a_new) { return default; }
    internal static void qfe(EdgeCompositeShaderAgent* a, ADrawContext* dc) { }
    internal static FlatShadedAgent* FlatShadedAgent_Construct(FlatShadedAgent* a_new) { return default; }
    internal static void qge(FlatShadedAgent* a) { }
    internal static FloorReflectionShaderAgent* FloorReflectionShaderAgent_Construct(FloorReflectionShaderAgent* a_new) { return default; }
    internal static FloorShadowsShaderAgent* FloorShadowsShaderAgent_Construct(FloorShadowsShaderAgent* a_new) { return default; }
    internal static GrayscaleShaderAgent* GrayscaleShaderAgent_Construct(GrayscaleShaderAgent* a_new) { return default; }
    internal static void qis(GrayscaleShaderAgent* a, ADrawContext* dc) { }
    internal static HighlightingShaderAgent* HighlightingShaderAgent_Construct(HighlightingShaderAgent* memory) { return default; }
    internal static void qjj(HighlightingShaderAgent* a) { }
    internal static HighlightingShaderAgentOld* HighlightingShaderAgentOld_Construct(HighlightingShaderAgentOld* memory) { return default; }
    internal static PositioningShaderAgent* PositioningShaderAgent_Construct(PositioningShaderAgent* memory) { return default; }
    internal static SelectionHighlightingShaderAgent* SelectionHighlightingShaderAgent_Construct(SelectionHighlightingShaderAgent* memory) { return default; }
    internal static SelectionHighlightingShaderAgentOld* SelectionHighlightingShaderAgentOld_Construct(SelectionHighlightingShaderAgentOld* memory) { return default; }
    internal static bool HasShaderInNode(ShaderAgent* a, IRenderNode* pNode, ref Guid selectionId) { return default; }
    internal static void CameraEntryDeque_push_back(gn* self, kf* val) { }
    internal static kf* qte(gn* self) { return default; }
    internal static void qtf(gn* self) { }
    internal static bool qva(char* name) { return default; }
    internal static bool qvd() { return default; }
    internal static bool qve() { return default; }
    internal static DrawManager* DrawManager_Construct(DrawManager* memory) { return default; }
    /// <summary>
    /// Returns 0. Win32 ReleaseDC returns 0 only when it did not release the context, and 1 when it
    /// did.
    /// </summary>
    internal static int ReleaseDC(void* window, HDC__* dc) { return default; }
    internal static void RenderItem_Draw(RenderItem* item, ADrawContext* dc, bool activateItem) { }
    internal static void* RenderItem_GetInterface(RenderItem* item, UString* id) { return default; }
    internal static void RenderItem_SetMatrix(RenderItem* item, SharedMatrix* matrix) { }
    internal static GeometryNode.RenderItemObj* RenderItemObj_Construct(GeometryNode.RenderItemObj* ptr4, GeometryNode* node) { return default; }
    internal static RenderNodeChangePacket* RenderNodeChangePacket_Construct(RenderNodeChangePacket* ptr, TreeNodeRenderNode* node) { return default; }
    internal static void ResetAgentCloneHandle(AgentCloneHandle* handle, void* value) { }
    internal static void ResetAgentStageHandle(AgentStageHandle* handle, void* value) { }
    internal static void ResetAttributeOcclusionStage(AttributeOcclusionStageHandle* handle, void* value) { }
    internal static void ResetAttributeProxy(AttributeProxyHandle* handle, void* value) { }
    internal static void ResetAttributeStage(AttributeStageHandle* handle, void* value) { }
    internal static void ResetCappingStage(CappingStageHandle* handle, void* value) { }
    internal static void ResetTwoSidedFaceStageHandle(TwoSidedFaceStageHandle* handle, void* value) { }
    internal static Autodesk.Catalyst.Components.Display.Scene.Scene SceneRoot_Dereference(msclr.gr* root) { return default; }
    internal static void* SceneNodeBase_GetInterface(SceneNodeBase* node, UString* interfaceID) { return default; }
    /// <summary>
    /// Returns null, the value Win32 SelectObject uses to report an error. On success the real call
    /// selects the font into the context and returns the font it replaced.
    /// </summary>
    internal static HFONT__* SelectObject(HDC__* hdc, HFONT__* hfont) { return default; }
    internal static bool ser(FragmentStage* self) { return default; }
    internal static bool FragmentStage_Run(FragmentStage* self, double time, void* userData, bool trulyRun) { return default; }
    internal static void SetOcclusion(IStage* arg0, ISpatialNode* arg1, Guid groupId, int arg3) { }
    internal static bool SilhouetteAttachedData_IsNull(RefCountPtr<SilhouetteAttachedData>* material) { return default; }
    internal static IWorld* snh(VizStandardHighlightStage.Config* x, aal* arg1) { return default; }
    internal static SolidDepth* SolidDepth_ctor(SolidDepth* t_ctor_CreateEffect, AVirtualDevice* device) { return default; }
    internal static SolidEffectInstance* SolidEffectInstance_ctor(SolidEffectInstance* t_ctor_CreateEffectInstance, IRenderEffect* a, uint instanceId) { return default; }
    internal static SolidTexEffect* SolidTexEffect_Construct(SolidTexEffect* ptr, AVirtualDevice* device) { return default; }
    internal static MutableSeriesStage* StageHandle_get(StageHandle* handle) { return default; }
    internal static void StageHandle_set(StageHandle* handle, MutableSeriesStage* pStage) { }
    internal static void CharAllocator_Deallocate(act* buffer, char* text, uint count) { }
    internal static void StorageBase_dtor(StorageBase* a) { }
    internal static void stq(am* arg0) { }
    internal static int str(am* arg0) { return default; }
    internal static void stx(ek* self) { }
    internal static void OperatorDeleteArray(uint errorInfo) { }
    internal static void OperatorDeleteArray(void* pglyphset) { }
    internal static void Vector3_CopyConstruct(ak* result, ak* value) { }
    internal static void Vector3_Assign(ak* arg0, ak* refPoint) { }
    internal static void suc(eq* self) { }
    internal static UString* CreateUString(sbyte* text) { return default; }
    internal static void* World_QueryInterface(IWorld* self, UString* interfaceID) { return default; }
    internal static void StageHandle_Assign(gq* arg0, gq* arg1) { }
    internal static void suy(int arg0) { }
    internal static void svb(pe* self) { }
    internal static void* BaseBucketKey_QueryInterface(BaseBucketKey* self, UString* interfaceID) { return default; }
    internal static sbyte* svl(sbyte* text, int flags) { return text; }
    internal static void FreeMemory(void* pMemory) { }
    internal static void svq(ft* self) { }
    internal static void svu(qr* self) { }
    internal static bool LODConsolidatedWorld_AddRenderNode(LODConsolidatedWorld* self, ARenderNode* renderNode) { return default; }
    internal static void RenderNodeList_Add(RenderNodeList* arg0, ARenderNode* renderNode) { }
    internal static void* LODConsolidatedWorld_QueryInterface(LODConsolidatedWorld* self, UString* interfaceID) { return default; }
    internal static Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* CatalystStageRenderer_CopyConstruct(Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* renderer, Autodesk.Catalyst.Components.OGSLink.Renderer.CatalystStageRenderer* self) { return default; }
    internal static void* SampleCollectionPtr_Get(rz* samples) { return default; }
    internal static int SampleCollection_Count(void* samples) { return default; }
    internal static nint SampleCollection_At(void* samples, int index) { return default; }
    internal static UString* sxy() { return default; }
    internal static uint syb(IBaseRaster* raster) { return default; }
    internal static uint syc(IBaseRaster* raster) { return default; }
    internal static UString* syd() { return default; }
    internal static void Vector2_Construct(ex* target, ex* source) { }
    internal static void Vector2_Construct(ex* vector, float x, float y) { }
    internal static void Vector2_Construct(ex* result, int arg1) { }
    internal static void syi(oh* result, int arg1, int arg2) { }
    internal static void syj(qn* pThis) { }
    /// <summary>
    /// Always null. OLE's SysAllocString returns a new BSTR copy of the text, and gives null only
    /// when the input is null or memory runs out.
    /// </summary>
    internal static char* SysAllocString(char* s) { return default; }
    /// <summary>
    /// Returns null. OLE's SysAllocStringByteLen allocates a BSTR of the given byte length, copying
    /// the bytes when the source is not null.
    /// </summary>
    internal static char* SysAllocStringByteLen(int text, uint length) { return default; }
    internal static void SysFreeString(uint text) { }
    /// <summary>
    /// Always 0. OLE's SysStringByteLen returns the string's length in bytes, not counting the
    /// terminator, and 0 only for a null or empty BSTR.
    /// </summary>
    internal static uint SysStringByteLen(uint text) { return default; }
    internal static void syz(int arg0) { }
    internal static void sza(gp* arg0) { }
    internal static void ConstructAllocator(vo* arg0, vo* al) { }
    internal static void NodeAllocator_Deallocate(wb* arg0, int pThis, uint arg2) { }
    internal static uint tan(vo* arg0) { return default; }
    internal static void ConstructNodeAllocator(wb* arg0, vo* al) { }
    internal static void* RapidRTProgressiveFragment_QueryInterface(RapidRTProgressiveFragment* pThis, UString* interfaceID) { return default; }
    internal static void* RapidRTSingleShotFragment_QueryInterface(RapidRTSingleShotFragment* pThis, UString* interfaceID) { return default; }
    internal static int tch(uh* right) { return default; }
    internal static void tck(uh* self) { }
    internal static void AParameter_Assign(AParameter* pThis, AParameter* pOther) { }
    internal static void UnicodeString_Assign(UnicodeString* arg0, UnicodeString* arg1) { }
    internal static int StageList_Count(int arg0) { return default; }
    internal static bool ARenderNode_TestFlag(ARenderNode* renderNode, uint arg1) { return default; }
    internal static void AParameter_SetTexture(AParameter* arg0, TextureInfo* t) { }
    internal static void tew(yc* pThis, yc* pOther) { }
    internal static IBaseRaster* TextureInstance_GetRaster(TextureInstance* texture) { return default; }
    internal static int tfd(FormatDesc* format) { return default; }
    internal static int tfe(FormatDesc* format) { return default; }
    internal static int tff(FormatDesc* format) { return default; }
    internal static int tfg(FormatDesc* format) { return default; }
    internal static uint BaseRaster_GetFormat(IBaseRaster* raster) { return default; }
    internal static FormatDesc* GetFormatDesc(uint format) { return default; }
    internal static void StringList_PushBack(hu* strings, UString* text) { }
    internal static void thg(AParameter* parameter) { }
    internal static bool thn(AParameter* arg0) { return default; }
    internal static TextureInfo* AParameter_GetTexture(AParameter* arg0) { return default; }
    internal static void thp(AParameter* arg0) { }
    internal static void thr(rr* arg0, int arg1) { }
    internal static void thz(ARenderNode* arg0, int arg1) { }
    internal static nint thz(ARenderNode* renderNode) { return default; }
    internal static void TidyHatchingStageMap(HatchingStageMap* tree) { }
    internal static UString* tig() { return default; }
    internal static void Vector4_CopyConstruct(ey* x, ey* color) { }
    internal static bool tin(BaseStage* self, bool bInitialize) { return default; }
    internal static void RefCountPtr_Assign(aak* attributeState, int arg1) { }
    internal static bool RefCountPtr_IsNull(aak* attributeState) { return default; }
    internal static void* ProxySourceHandle_Get(xc* source) { return default; }
    internal static int tkn(ADrawContext* dc) { return default; }
    internal static void* Agent_QueryInterface(AAgent* agent, UString* interfaceID) { return default; }
    internal static void tku(BaseStage* self) { }
    internal static FilterClampEffect* FilterClampEffect_Construct(FilterClampEffect* memory, AVirtualDevice* device) { return default; }
    internal static void RefCountPtr_Assign(adn* attributeState, int arg1) { }
    internal static bool RefCountPtr_IsNull(adn* attributeState) { return default; }
    internal static void RefCountPtr_Assign(ado* node, int arg1) { }
    internal static bool RefCountPtr_IsNull(ado* node) { return default; }
    internal static void ConstructAllocator(afc* arg0, afc* al) { }
    internal static void NodeAllocator_Deallocate(wh* arg0, int rectangles, uint arg2) { }
    internal static void tpz(afj* values) { }
    internal static uint Allocator_MaxSize(afc* arg0) { return default; }
    internal static void ConstructNodeAllocator(wh* arg0, afc* al) { }
    internal static void ConstructAllocator(aii* arg0, aii* al) { }
    internal static void NodeAllocator_Deallocate(aiv* arg0, int self, uint arg2) { }
    internal static void NodeAllocator_Deallocate(aiy* arg0, int self, uint arg2) { }
    internal static void ConstructNodeAllocator(aiy* arg0, aii* al) { }
    internal static EchoFragmentParamsCallback* EchoFragmentParamsCallback_Construct(EchoFragmentParamsCallback* memory) { return default; }
    internal static SetZParametersCallback* SetZParametersCallback_Construct(SetZParametersCallback* memory) { return default; }
    internal static IRenderEffect* PositioningIntersectEffect_Construct(PositioningIntersectEffect* created, AVirtualDevice* device) { return default; }
    internal static IRenderEffect* PositioningDepthEffect_Construct(PositioningDepthEffect* created, AVirtualDevice* device) { return default; }
    internal static IRenderEffect* PositioningBlendEffect_Construct(PositioningBlendEffect* created, AVirtualDevice* device) { return default; }
    internal static IRenderEffect* HighlightBlendEffect_Construct(HighlightBlendEffect* created, AVirtualDevice* device) { return default; }
    internal static IRenderEffect* HighlightBlurEffect2_Construct(HighlightBlurEffect2* created, AVirtualDevice* device) { return default; }
    internal static IRenderEffect* HighlightDownSampleEffect_Construct(HighlightDownSampleEffect* created, AVirtualDevice* device) { return default; }
    internal static ClearDepthEffect* ClearDepthEffect_Construct(ClearDepthEffect* memory, AVirtualDevice* device) { return default; }
    internal static ProxyRenderItem* ProxyRenderItem_Construct(ProxyRenderItem* memory, void* source) { return memory; }
    internal static void TwoSidedFaceShaderAgent_Finish(TwoSidedFaceShaderAgent* agent, ADrawContext* dc) { }
    internal static void AgentHolder_Construct(ut* arg0, AAgent* agent) { }
    internal static void AgentHolder_Reset(ut* arg0, int arg1) { }
    internal static void AgentHolder_Destruct(ut* arg0) { }
    internal static AAgent* AgentHolder_Get(ut* arg0) { return default; }
    internal static void ubk(uu* self) { }
    internal static void ubq(amt* self) { }
    internal static void ubw(ve* self) { }
    internal static void uca(vf* self) { }
    internal static OGS.Graphics.IChangePacket* RenderNodeChangePacket_Construct(RenderNodeChangePacket* memory, XRenderNode* a) { return default; }
    internal static OGS.Graphics.IChangePacket* RenderNodeChangePacket_Construct(RenderNodeChangePacket* memory, XRenderNode3d* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket_Construct(DrawableChangePacket* memory, XPointsDrawable* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket3d_Construct(DrawableChangePacket3d* memory, XPoints3dDrawable* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket_Construct(DrawableChangePacket* memory, XPolyLineDrawable* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket3d_Construct(DrawableChangePacket3d* memory, XPolyLine3dDrawable* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket_Construct(DrawableChangePacket* memory, XShapeDrawable* a) { return default; }
    internal static OGS.Graphics.IChangePacket* DrawableChangePacket3d_Construct(DrawableChangePacket3d* memory, XShape3dDrawable* a) { return default; }
    internal static void ueu(py* arg0, py* val2) { }
    internal static void uev(py* arg0) { }
    internal static byte* RenderNode3dTemplate_QueryInterface(RenderNode3dTemplate* a, UString* id) { return default; }
    internal static byte* RenderNodeTemplate_QueryInterface(RenderNodeTemplate* a, UString* id) { return default; }
    /// <summary>
    /// Returns null. The standard array operator new throws std::bad_alloc rather than returning
    /// null, so a caller never sees null from the real one.
    /// </summary>
    internal static tagGLYPHSET* OperatorNewArray(uint numRanges) { return default; }
    internal static int* StageList_At(int arg0, int num) { return default; }
    internal static bool AParentStage_RunChild(AParentStage* self, IStage* stage, double time, void* userData, bool trulyRun) { return default; }
    internal static char* StreamBuffer_eback(abw* a) { return default; }
    internal static char* StreamBuffer_egptr(abw* a) { return default; }
    internal static void StreamBuffer_setg(abw* a, void* first, void* next, int last) { }
    internal static char* StreamBuffer_epptr(abw* a) { return default; }
    internal static void StreamBuffer_setp(abw* a, char* begin, char* end) { }
    internal static iq* ChangePacket_Construct(iq* p, fj* a) { return default; }
    internal static void* ARenderNode_QueryInterface(ARenderNode* a, UString* id) { return default; }
    internal static void StreamBuffer_gbump(abw* a, int arg1) { }
    internal static ushort* StreamBuffer_gptr(abw* a) { return default; }
    internal static char* StreamBuffer_pptr(abw* a) { return default; }
    internal static void* ATextNode_QueryInterface(ATextNode* a, UString* id) { return default; }
    internal static void uml(ATextNode* a, ADrawContext* dc, TraversalState* objectState, IWorldIterator** iterator) { }
    internal static void umm(acg* b) { }
    internal static nint uqk(ahq* arg0) { return default; }
    internal static int uqq(bvw* val1) { return default; }
    internal static void urk(vj* arg0, int arg1) { }
    internal static void RefCountPtr_Assign(ahx* agent, int arg1) { }
    internal static bool RefCountPtr_IsNull(ahx* agent) { return default; }
    internal static void RefCountPtr_Assign(aib* agent, int arg1) { }
    internal static bool RefCountPtr_IsNull(aib* agent) { return default; }
    internal static void utg(akx* arg0) { }
    internal static void RefCountPtr_Assign(ahy* agent, int arg1) { }
    internal static bool RefCountPtr_IsNull(ahy* agent) { return default; }
    internal static void uvk(agz* arg0, int arg1) { }
    internal static void uvt(ahu* arg0, int arg1) { }
    internal static uint Allocator_MaxSize(iv* arg0) { return default; }
    internal static void CopyCameraParameters(CameraParameters* arg0, CameraParameters* val2) { }
    /// <summary>
    /// Returns 0 (S_OK) but leaves the destination unchanged. OLE's VariantChangeType converts the
    /// source to the requested type, or returns an error code.
    /// </summary>
    internal static int VariantChangeType(tagVARIANT* a, tagVARIANT* pSrc, ushort arg2, ushort vartype) { return default; }
    /// <summary>
    /// Does nothing. OLE's VariantClear releases what the variant holds and sets its type to
    /// VT_EMPTY.
    /// </summary>
    internal static void VariantClear(tagVARIANT* a) { }
    /// <summary>
    /// Reports S_OK (0) without copying. OLE's VariantCopy clears the target and then copies the
    /// source into it, including any string or interface it holds.
    /// </summary>
    internal static int VariantCopy(tagVARIANT* target, tagVARIANT* varSrc) { return default; }
    /// <summary>
    /// Leaves the variant untouched. OLE's VariantInit sets its type to VT_EMPTY.
    /// </summary>
    internal static void VariantInit(tagVARIANT* a) { }
    internal static void vau(aew* arg0, int arg1) { }
    internal static void* vbc(ScriptInterpreter* interpreter) { return default; }
    internal static int* VertexBufferVector_At(VertexBufferVector* ptr, uint index) { return default; }
    internal static int VertexBufferVector_Size(VertexBufferVector* ptr) { return default; }
    internal static CatalystScriptPipeRenderer* CatalystScriptPipeRenderer_CopyConstruct(CatalystScriptPipeRenderer* ptr2, CatalystScriptPipeRenderer* arg1) { return default; }
    internal static nint ScriptInterpreterHandle_Get(gt* ptr) { return default; }
    internal static ScriptInterpreter* ScriptInterpreterHandle_Dereference(gt* ptr) { return default; }
    internal static nint ScriptCommandArgument_GetString(SScriptCommand.Argument* arg0) { return default; }
    internal static SScriptCommand* ScriptFragment_GetCommand(ScriptFragment* pFragment, int num) { return default; }
    internal static int ScriptFragment_GetCommandCount(ScriptFragment* pFragment) { return default; }
    internal static void vkt(BaseStage* self, bool isAbort) { }
    internal static void vkw(void* interpreter, bool isAbort) { }
    internal static void vmo(cco* self) { }
    internal static void vve(bwc* arg0, agd* right, bvx* arg2) { }
    /// <summary>
    /// Returns 0, which the CRT uses for success, but copies no characters. The CRT's wmemcpy_s
    /// copies n wide characters after checking the destination's size.
    /// </summary>
    internal static int wmemcpy_s(char* s1, uint n1, char* s2, uint n) { return default; }
}
