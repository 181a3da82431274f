// Stand-in for the platform's pill, the part that part 019 calls: redrawing it after its slots changed (it
// draws nothing here); not the real API.
namespace Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls
{
    public partial class Pill
    {
        public void Update() { }
    }
}
