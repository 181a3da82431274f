// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS.Objects
{
    public struct AAttachable { }
    public struct AgentCloneHandle { }
    public struct AgentStageHandle { }
    public struct AttributeOcclusionStageHandle { }
    public struct AttributeProxyHandle { }
    public struct AttributeStageHandle { }
    public struct BlendStateMap
    {
        public struct ValueList { }
    }
    public struct BlendStateMapValues { }
    public struct CappingStageHandle { }
    public struct DepthStencilStateMap
    {
        public struct ValueList { }
    }
    public struct DepthStencilStateMapValues { }
    public struct DrawContextHandle { }
    public struct EffectBufferVariationKey { }
    public struct EffectMap
    {
        public struct ValueList { }
    }
    public struct EffectMapValues { }
    public struct EffectVariationKey { }
    public struct FactoryEntry { }
    public struct FactoryPrototype { }
    public struct FactoryReference { }
    public struct FactoryRegistration { }
    public struct IClone { }
    public struct IFixedBlockAllocator { }
    public struct IMemoryAllocator { }
    public struct ISpatialNode { }
    public struct IWorld { }
    public struct IWorldIterator { }
    public struct IndexBufferMap
    {
        public struct ValueList { }
    }
    public struct IndexBufferMapValues { }
    public struct ObjectMap
    {
        public struct ValueList { }
    }
    public struct ObjectMapValues { }
    public struct ParameterMap
    {
        public struct ValueList { }
    }
    public struct ParameterMapValues { }
    public struct ProxySourceHandle { }
    public struct RasterizerStateMap
    {
        public struct ValueList { }
    }
    public struct RasterizerStateMapValues { }
    public struct RefCountPtr<T> { }
    public struct RenderTargetMap
    {
        public struct ValueList { }
    }
    public struct RenderTargetMapValues { }
    public struct SamplerStateMap
    {
        public struct ValueList { }
    }
    public struct SamplerStateMapValues { }
    public struct ShaderMap
    {
        public struct ValueList { }
    }
    public struct ShaderMapValues { }
    /// <summary>A 4x4 matrix of floats.</summary>
    public unsafe struct SharedMatrix
    {
        public fixed float Elements[16];
    }
    public struct TechniqueMap
    {
        public struct ValueList { }
    }
    public struct TechniqueMapValues { }
    public struct TextureMap
    {
        public struct ValueList { }
    }
    public struct TextureMapValues { }
    public struct TwoSidedFaceStageHandle { }
    public struct UStringPairEntry { }
    public struct VertexBufferMap
    {
        public struct ValueList { }
    }
    public struct VertexBufferMapValues { }
    public struct _Box2 { }
    public struct aak { }
    public struct adn { }
    public struct ado { }
    public struct adv
    {
        public struct ValueList { }
    }
    public struct aew { }
    public struct afj { }
    public struct aj { }
    public struct am { }
    public struct ft { }
    public struct gq { }
    public struct rr { }
    public struct rz { }
    public struct uh { }
    public struct ut { }
    public struct vj { }
    public struct xc { }

    public enum ESceneFilter
    {
    }

    public enum ETextureAddress
    {
    }

    /// <summary>
    /// A renderer string. Interface ids are compared by address, as the module does, so two
    /// strings are equal only when they are the same one.
    /// </summary>
    public unsafe struct UString
    {
        private char* mText;

        public UString(string text)
        {
            mText = (char*)System.Runtime.InteropServices.Marshal.StringToHGlobalUni(text);
        }

        public static bool operator ==(UString left, UString right)
        {
            return left.mText == right.mText;
        }

        public static bool operator !=(UString left, UString right)
        {
            return left.mText != right.mText;
        }
    }

    public struct UnicodeString { }
}
