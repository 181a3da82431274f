// Stand-in for the platform's ribbon control enums (Autodesk.Catalyst.Components.Controls.Objects) that the
// command framework (021) sets. Not the real API.
namespace Autodesk.Catalyst.Components.Controls.Objects
{
    public enum RibbonControlSize
    {
        Standard,
        Small,
        Large,
    }

    public enum RibbonControlSeparatorStyle
    {
        Default,
        PanelTitle,
        BorderRight,
    }

    public enum TickPlacement
    {
        None,
        Both,
    }
}
