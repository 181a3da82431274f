// The link's own native classes, as the module uses them: only through pointers and byte offsets,
// so each is an empty shape here.

namespace Autodesk.Catalyst.Components.OGSLink
{
    internal struct _CallBegin { }
    internal struct _CheckPlaneWithKey { }
    internal struct _CheckPlaneWithViewDirection { }
    internal struct _CollectCappingWorld { }
    internal struct _Noop { }
    internal struct _RecordNodePlaneSetMap { }
    internal struct _RecordPlaneWorldMap { }
    internal struct _RestoreNodePlaneSet { }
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
    internal struct CappingAgent
    {
        internal struct HatchingStyleKeyLess { }
    }
    internal struct CappingStage
    {
        internal struct NodeCapPair { }
        internal struct lessPlane { }
    }
    internal struct CatalystBucketKey { }
    internal struct CatalystLODConsolidatedWorld { }
    internal struct CatalystSceneStage { }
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
    internal struct HatchingStyleContext { }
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
    internal struct PositioningIntersectEffect { }
    internal struct PositioningIntersectEffectInstance { }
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
    internal struct RenderContext
    {
        internal struct LayerData { }
    }
    internal struct RenderContextStage { }
    internal struct RenderItemInstanceData { }
    internal struct RenderNodeChangePacket { }
    internal struct SelectionHighlightingShaderAgent { }
    internal struct SelectionHighlightingShaderAgentOld { }
    internal struct SetZParametersCallback { }
    internal struct ShaderAgent { }
    internal struct ShaderAgentRecord { }
    internal struct SilhouetteAttachedData { }
    internal struct SilhouettePostProcessEffect { }
    internal struct SilhouettePostProcessEffectInstance { }
    internal struct SilhouetteShaderAgent { }
    internal struct SilhouetteStage
    {
        internal struct Config { }
    }
    internal struct SolidDepth
    {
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
    internal struct SystemRef { }
}

namespace Autodesk.Catalyst.Components.OGSLink.Renderer
{
    internal struct CatalystStageRenderer { }
    internal struct TextureFunction { }
}
