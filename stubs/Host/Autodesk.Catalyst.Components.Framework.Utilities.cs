// Stand-in for the platform's memory inspector and the progress bar that shows its readings.
namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    public struct MemoryInformation
    {
    }

    public partial class MemoryInspector
    {
        private readonly ProgressBarProxy mProgressBarProxy = new ProgressBarProxy();

        public ProgressBarProxy GetProgressBarProxy()
        {
            return mProgressBarProxy;
        }
    }

    public unsafe partial class ProgressBarProxy
    {
        public bool IsVisible { get; set; }
        public MemoryInformation* Tooltip { get; private set; }

        public void PopTooltip(MemoryInformation* pMemInfo)
        {
            Tooltip = pMemInfo;
        }

        public void CloseTooltip()
        {
            Tooltip = null;
        }
    }
}
