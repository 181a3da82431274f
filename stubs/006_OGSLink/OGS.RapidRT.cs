// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS.RapidRT
{
    public struct RapidRTSingleShotFragment { }
    public struct RapidRTProgressiveFragment { }
    public struct RenderSettings
    {
        public struct FilterInfo { }

        public enum EFilterType
        {
            kRandomImpulseFilter
        }

        public enum ELightingMode
        {
            kLightPathExpression,
            kFinal
        }
    }
}
