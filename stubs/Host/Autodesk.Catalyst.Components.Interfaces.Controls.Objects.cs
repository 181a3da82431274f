// Stand-in for the platform's control interfaces (Autodesk.Catalyst.Components.Interfaces.Controls.Objects)
// the ribbon controls implement. Not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    public partial interface IControl
    {
        string UniqueIdentifier { get; }
        bool Enabled { get; set; }
    }

    public partial interface IRibbonControlButton : IControl
    {
        bool Pressed { get; set; }
    }

    public partial interface IRibbonControlCheckBox : IControl
    {
        bool CheckState { get; set; }
    }

    public partial interface IRibbonControlSlider : IControl
    {
        double Value { get; set; }
    }

    public partial interface IRibbonControlSpinner : IControl
    {
        double Value { get; set; }
    }

    public partial interface IRibbonControlGalleryItem
    {
        object Tag { get; set; }
    }
}
