// Stand-in for the platform's Autodesk.Catalyst.Components.Display.Analyses namespace: only what the OGS link calls.
namespace Autodesk.Catalyst.Components.Display.Analyses
{
    public partial class Analyses
    {
    }

    public partial class AnalysisRequests
    {
    }
}
