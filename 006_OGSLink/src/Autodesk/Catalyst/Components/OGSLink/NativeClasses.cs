// The link's own native classes, as the module uses them: only through pointers and byte offsets,
// so each is an empty shape here, but for the fields the module reads by name.
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Each empty struct like this has no fields, so C# still gives it a size of one byte. Use it
    /// only as a pointer target or a type name, and never take its sizeof or a managed copy to
    /// learn the native object's size.
    /// </summary>
    internal struct StageHandle { }
    internal struct PriorityData { }
    internal struct SceneNodeBase { }
    internal struct ahq { }
    internal struct ahu { }
    internal struct agz { }
    internal struct ahy { }
    internal struct akx { }
    internal struct aib { }
    internal struct ahx { }
    internal struct DrawableChangePacket3d { }
    internal struct DrawableChangePacket { }
    internal struct XRenderNode3dExtended { }
    internal struct XRenderNodeExtended { }
    internal struct XRenderNode3dBase { }
    internal struct XRenderNodeBase { }
    internal struct iq { }
    internal struct _CallBegin { }
    /// <summary>
    /// No StructLayout attribute is given, so layout is sequential and key sits at offset 0.
    /// PlaneSet is empty here, so the managed size of this struct is one byte and it should be
    /// reached through a pointer.
    /// </summary>
    internal unsafe struct _CheckPlaneWithKey
    {
        internal PlaneSet key;
    }
    /// <summary>
    /// Holds only a pointer, so the CappingStage it refers to stays where it is and this struct
    /// neither copies nor frees it.
    /// </summary>
    internal unsafe struct _CheckPlaneWithViewDirection
    {
        internal CappingStage* pStage;
    }
    internal unsafe struct _CollectCappingWorld
    {
        internal PlaneSet worldVals;
    }
    internal struct _Noop { }
    /// <summary>
    /// This struct and _RestoreNodePlaneSet each hold a pointer of the same map type, so one
    /// std.NodePlaneSetMap can be handed to both. Neither owns the map.
    /// </summary>
    internal unsafe struct _RecordNodePlaneSetMap
    {
        internal std.NodePlaneSetMap* nodePlaneSetMap;
    }
    /// <summary>
    /// Holds a std.PlaneWorldMap pointer rather than the map itself, so writes through it change
    /// the map it points at.
    /// </summary>
    internal unsafe struct _RecordPlaneWorldMap
    {
        internal std.PlaneWorldMap* planeWorldMap;
    }
    internal unsafe struct _RestoreNodePlaneSet
    {
        internal std.NodePlaneSetMap* nodePlaneSetMap;
    }
    internal struct aal { }
    internal struct abi { }
    internal struct abj { }
    internal struct adt { }
    internal struct aga { }
    internal struct Agent { }
    internal struct AggregateWorld { }
    internal struct AggregateWorldIterator { }
    internal struct akv { }
    internal struct akw { }
    internal struct AmbientOcclusionShaderAgent { }
    internal struct AmbientOcclusionStage { }
    internal struct AnalysesAgent { }
    internal struct AnalysisStage { }
    internal struct AttributeAgent { }
    internal struct AttributeProxyRenderItem { }
    internal struct AutoCamRenderer { }
    internal struct bvw { }
    internal struct caf { }
    internal struct cag { }
    internal struct cah { }
    internal struct cai { }
    internal struct caj { }
    internal struct cak { }
    internal struct CapDetails { }
    /// <summary>
    /// The nested empty types are reached by qualified name, as CappingAgent.HatchingStyleKeyLess;
    /// they add nothing to the size of the outer struct.
    /// </summary>
    internal struct CappingAgent
    {
        internal struct HatchingStyleKeyLess { }
    }
    /// <summary>
    /// The nested NodeCapPair and lessPlane are empty here too, so they can only be named or
    /// pointed to.
    /// </summary>
    internal struct CappingStage
    {
        internal struct NodeCapPair { }
        internal struct lessPlane { }
    }
    /// <summary>
    /// The key render items are bucketed by: the OGS base key, then the handles of the attributes
    /// at 56, the occlusion group at 60 and the depth priority at 64, and the geometry type at 72.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 76)]
    internal struct CatalystBucketKey
    {
        /// <summary>
        /// Each handle takes 4 bytes, as 56 + 4 = 60 and 60 + 4 = 64. Bytes 0 to 55 belong to no
        /// field here, so a key made in managed code has them zeroed. Read keys through a pointer
        /// so native code keeps the base key's bytes.
        /// </summary>
        [FieldOffset(56)]
        internal msclr.fz m_attributes;
        [FieldOffset(60)]
        internal msclr.ga m_occlusion;
        /// <summary>
        /// m_depthPriority ends at 64 + 4 = 68, so bytes 68 to 71 are not declared. The geometry
        /// type at 72 then fills the struct to its Size of 76.
        /// </summary>
        [FieldOffset(64)]
        internal msclr.gb m_depthPriority;
    }
    internal struct CatalystLODConsolidatedWorld { }
    /// <summary>
    /// The scene stage that hands the frame's display list to the link's renderer: the OGS stage
    /// it derives from, then the renderer's handle at 184 and the display list's handle at 188.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 192)]
    internal struct CatalystSceneStage
    {
        /// <summary>
        /// Bytes 0 to 183 belong to no field here. m_pCatalystList at 188 is the last 4 bytes, as
        /// 188 + 4 = 192, the declared Size. Moving either offset changes which native bytes are
        /// read.
        /// </summary>
        [FieldOffset(184)]
        internal msclr.gm m_renderer;
        [FieldOffset(188)]
        internal msclr.sk m_pCatalystList;
    }
    internal struct CatalystScriptInterpreter { }
    internal struct CatalystScriptPipeRenderer { }
    internal struct ClearDepthEffect { }
    internal struct ClearDepthEffectInstance { }
    internal struct DrawManager { }
    internal struct EchoFragmentParamsCallback { }
    internal struct EdgeCompositeShaderAgent { }
    internal struct EdgeGBuffersEffect { }
    internal struct EdgeGBuffersEffectInstance { }
    internal struct FilterAgent { }
    internal struct FilterClampEffect { }
    internal struct FilterClampEffectInstance { }
    internal struct FilterEffect { }
    internal struct FilterEffectInstance { }
    internal struct FinalFragmentEffect { }
    internal struct FinalFragmentEffectInstance { }
    internal struct fj { }
    internal struct fk { }
    internal struct FlatImageBackground { }
    internal struct FlatShadedAgent { }
    internal struct FlatShadedEffectInstance { }
    internal struct FlatShadedStage
    {
        internal struct Config { }
    }
    internal struct FloorReflectionShaderAgent { }
    internal struct FloorShadowsShaderAgent { }
    internal struct FragmentStage
    {
        internal struct FragmentList { }
    }
    internal struct GeometryNode
    {
        internal struct RenderItemObj { }
        internal struct DecalRenderItem { }
    }
    internal struct GrayscaleEffect { }
    internal struct GrayscaleEffectInstance { }
    internal struct GrayscaleShaderAgent { }
    internal struct GrayscaleStage { }
    internal struct gw { }
    internal struct HighlightBlendEffect { }
    internal struct HighlightBlurEffect { }
    internal struct HighlightBlurEffect2 { }
    internal struct HighlightDownSampleEffect { }
    internal struct HighlightEffectInstance { }
    internal struct HighlightingShaderAgent { }
    internal struct HighlightingShaderAgentOld { }
    internal struct HighlightingStage { }
    internal struct HLRAgent { }
    internal struct HLRPreProcessStage { }
    internal struct IdentificationAnalysisStage { }
    internal struct IdentificationPipelineAgent { }
    internal struct IdentificationProxyRenderItem { }
    internal struct IdentifiedNode { }
    internal struct IdNodePair { }
    internal struct IllustrationAttachedData { }
    internal struct IllustrationShaderAgent { }
    internal struct LinesNode { }
    internal struct LineStyleShaderAgent { }
    internal struct LongTermWorldPreProcessStage { }
    internal struct MeshGroupChangePacket { }
    internal struct MPClippingGeometryNode { }
    internal struct MPClippingRenderItem { }
    internal struct MutableSeriesStage { }
    internal struct ObjectIDAgent { }
    internal struct OcclusionAnalysisStage { }
    internal struct OcculsionTypeList { }
    internal struct OverrideEffectInitialization { }
    internal struct PassRenderNode { }
    internal struct PlaneSet { }
    internal struct PositioningAttachedData { }
    internal struct PositioningBlendEffect { }
    internal struct PositioningBlendEffectInstance { }
    internal struct PositioningDepthEffect { }
    /// <summary>
    /// The three ints are laid out in sequence at offsets 0, 4 and 8. Their order must not change,
    /// because order alone decides where each one sits.
    /// </summary>
    internal unsafe struct PositioningIntersectEffect
    {
        internal int posSz_p;
        internal int posSize_p;
        internal int posSizeY_p;
    }
    /// <summary>
    /// No Size is given, so the size comes from the last field: 76 plus the pointer's size, which
    /// is 4 or 8 bytes depending on the process.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal unsafe struct PositioningIntersectEffectInstance
    {
        /// <summary>
        /// SilhouettePostProcessEffectInstance places its parameterId at this same offset, 76. A
        /// change to one offset does not carry over to the other.
        /// </summary>
        [FieldOffset(76)]
        internal OGS.Devices.ParameterValues* parameterId;
    }
    internal struct PositioningShaderAgent { }
    internal struct PositioningShaderStage { }
    internal struct PosterizedIllustrationStage
    {
        internal struct Config { }
    }
    internal struct ProxyRenderItem { }
    internal struct py { }
    internal struct qe { }
    internal struct qq { }
    /// <summary>
    /// The bools are one byte each in this unmanaged layout, and the empty struct fields take one
    /// byte each. Offsets computed here therefore follow C# packing, not the native object's.
    /// </summary>
    internal unsafe struct RenderContext
    {
        /// <summary>
        /// The two StageHandle fields come first, and onePixelLineMode follows them as a byte, not
        /// a bool. Any value from 0 to 255 can be stored in it.
        /// </summary>
        internal struct LayerData
        {
            internal StageHandle helperStage;
            internal StageHandle hiddenLineStage;
            internal byte onePixelLineMode;
        }

        internal bool m_capToClip;
        internal bool m_writeState;
        internal std.LayerDeque m_visibility;
        internal PriorityData m_default_priority_data;
        internal msclr.SceneRoot m_scn;
        internal msclr.MeshVisitorRoot m_meshVisitor;
    }
    /// <summary>
    /// m_originalCapToClip and m_originalWriteState have the same type and name stems as
    /// RenderContext.m_capToClip and m_writeState. m_device is only a pointer, so this struct does
    /// not hold the device itself.
    /// </summary>
    internal unsafe struct RenderContextStage
    {
        internal OGS.Graphics.StageLinks m_links;
        internal OGS.Devices.AVirtualDevice* m_device;
        internal bool m_originalCapToClip;
        internal bool m_originalWriteState;
    }
    internal struct RenderItemInstanceData { }
    internal struct RenderNodeChangePacket { }
    internal struct SelectionHighlightingShaderAgent { }
    internal struct SelectionHighlightingShaderAgentOld { }
    internal struct SetZParametersCallback { }
    internal struct ShaderAgent { }
    internal struct ShaderAgentRecord { }
    internal struct SilhouetteAttachedData { }
    /// <summary>
    /// The five int fields sit at 0, 4, 8, 12 and 16. Reordering them moves each one's offset.
    /// </summary>
    internal unsafe struct SilhouettePostProcessEffect
    {
        internal int p_Thick;
        internal int p_MatColorMap;
        internal int p_MatColorMapS;
        internal int p_MixColorMap;
        internal int p_MixColorMapS;
    }
    [StructLayout(LayoutKind.Explicit)]
    internal unsafe struct SilhouettePostProcessEffectInstance
    {
        /// <summary>
        /// The fields before offset 76 are not declared, so only parameterId can be read through
        /// this struct.
        /// </summary>
        [FieldOffset(76)]
        internal OGS.Devices.ParameterValues* parameterId;
    }
    internal struct SilhouetteShaderAgent { }
    internal struct SilhouetteStage
    {
        internal struct Config { }
    }
    /// <summary>
    /// effectInstanceId is the one field, at offset 0. The nested enum adds nothing to the struct's
    /// size.
    /// </summary>
    internal struct SolidDepth
    {
        internal int effectInstanceId;

        /// <summary>
        /// The enum declares no members, so its underlying type is int. A value of it can only come
        /// from the default, 0, or from a cast.
        /// </summary>
        internal enum TextureBlendMode
        {
        }
    }
    internal struct SolidTexEffect { }
    internal struct SolidTexEffectInstance { }
    internal struct StateManagementAgent { }
    internal struct TextNode { }
    internal struct TreeNodeRenderNode { }
    internal struct TrianglesNode { }
    internal struct TwoSidedFaceShaderAgent { }
    internal struct TwoSidedFaceStage { }
    internal struct ub { }
    internal struct uf { }
    internal struct ug { }
    internal struct uj { }
    internal struct uk { }
    internal struct ul { }
    internal struct uo { }
    internal struct uq { }
    internal struct vb { }
    internal struct ViewportAgent { }
    internal struct ViewportAttachedData { }
    internal struct ViewportNode { }
    internal struct ViewportStage { }
    internal struct VizStandardHighlightStage
    {
        internal struct Config { }
    }
    internal struct vm { }
    internal struct vn { }
    internal struct WorldIntersectAgent { }
    internal struct XPoints3dAppearance { }
    internal struct XPoints3dDrawable { }
    internal struct XPoints3dNode { }
    internal struct XPointsAppearance { }
    internal struct XPointsDrawable { }
    internal struct XPointsNode { }
    internal struct XPolyLine3dAppearance { }
    internal struct XPolyLine3dDrawable { }
    internal struct XPolyLine3dNode { }
    internal struct XPolyLineAppearance { }
    internal struct XPolyLineDrawable { }
    internal struct XPolyLineNode { }
    internal struct XRenderNode { }
    internal struct XRenderNode3d { }
    internal struct XRenderNode3dGraphics { }
    internal struct XRenderNodeGraphics { }
    internal struct XShape3dAppearance { }
    internal struct XShape3dDrawable { }
    internal struct XShape3dNode { }
    internal struct XShapeAppearance { }
    internal struct XShapeDrawable { }
    internal struct XShapeNode { }
    internal struct yh { }
    internal struct yi { }
    internal struct zr { }
}

namespace Autodesk.Catalyst.Components.OGSLink.PlugIn
{
    /// <summary>
    /// This empty shape lives in the PlugIn namespace, so code refers to it by that qualified name.
    /// </summary>
    internal struct SystemRef { }
}

namespace Autodesk.Catalyst.Components.OGSLink.Renderer
{
    /// <summary>
    /// Both empty shapes here belong to the Renderer namespace and, like the others, are reached
    /// only by pointer or by name.
    /// </summary>
    internal struct CatalystStageRenderer { }
    internal struct TextureFunction { }
}
