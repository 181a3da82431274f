// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS.RapidRTShaderInterface
{
    public struct AParameter { }
    public struct TextureInfo { }
    public struct uz { }
}
