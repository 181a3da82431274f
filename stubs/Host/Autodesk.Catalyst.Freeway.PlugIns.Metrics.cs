// Stand-in for the platform's performance counters (Autodesk.Catalyst.Freeway.PlugIns.Metrics): counters by
// name holding the values set, timers that record nothing, and the preview logger. Not the real API.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.PlugIns.Metrics
{
    public static partial class FusionPerfCategory
    {
        private static readonly Dictionary<string, long> mValues = new Dictionary<string, long>();

        public static void Update(string counter, long value) { mValues[counter] = value; }

        public static long GetRawValue(string counter) { long value; return mValues.TryGetValue(counter, out value) ? value : 0; }

        public static void Reset(string counter) { mValues.Remove(counter); }

        public static void StartRecordingTime(string counter, bool reset) { }

        public static void EndRecordingTime(string counter) { }

        public static void UpdateLog(string counter) { }

        public static object InitLogging(List<string> counters, object filter, string path, FusionPreviewLogger logger) { return logger; }

        public static void EndLogging(FusionPreviewLogger logger) { }
    }

    public static partial class FusionPreviewCyclePerfCategory
    {
        public const string Fusion_DocumentDrawTime = "DocumentDrawTime";
        public const string Fusion_InstantaneousPFPS = "InstantaneousPFPS";
        public const string Fusion_PFPS = "PFPS";
        public const string Fusion_PeakPFPS = "PeakPFPS";
        public const string Fusion_PostPreviewTime = "PostPreviewTime";
        public const string Fusion_PrePreviewTime = "PrePreviewTime";
        public const string Fusion_PreviewCycleTime = "PreviewCycleTime";
        public const string Fusion_PreviewTime = "PreviewTime";
        public const string Fusion_RequestExecuteTime = "RequestExecuteTime";
    }

    public static partial class FusionPreviewFacetingPerfCategory
    {
        public const string Fusion_TotalFacetingTime = "TotalFacetingTime";
    }

    public static partial class FusionPreviewUpdateUIPerfCategory
    {
        public const string Fusion_PreviewUpdateUITime = "PreviewUpdateUITime";
    }

    /// <summary>Writes the counters of the preview cycles to a file (nothing here).</summary>
    public partial class FusionPreviewLogger
    {
        public bool Begun { get; private set; }

        public void BeginLogging() { Begun = true; }
        public void ResetCounters() { }
        public void UpdateLog() { }
    }
}
