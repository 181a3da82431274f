// Stand-in for the platform's control contracts (Autodesk.Catalyst.Components.Interfaces.Controls.Objects
// and .Handlers): a ribbon control advises its handler and calls it back when the user acts on it. Not the
// real API.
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

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

    public partial interface IControlHandler
    {
        void Advise(IControl control);
        void OnPreCreate(IControl control);
        void UnAdvise(IControl control);
    }

    public partial interface IRibbonControlHandler : IControlHandler
    {
    }

    public partial interface IRibbonControlButtonHandler : IRibbonControlHandler
    {
        void OnClick(IRibbonControlButton button);
    }

    public partial interface IRibbonControlComboBoxHandler : IRibbonControlHandler
    {
    }

    public partial interface IRibbonControlGalleryHandler : IRibbonControlHandler
    {
        void OnPreview(IRibbonControlGalleryItem galleryItem);
        void OnPreviewAbort(IRibbonControlGalleryItem galleryItem);
        void OnPreviewCommit();
    }

    public partial interface IRibbonControlSliderHandler : IRibbonControlHandler
    {
        void OnValueChanged(IRibbonControlSlider slider);
    }

    public partial interface IRibbonControlSpinnerHandler : IRibbonControlHandler
    {
        void OnValueChanged(IRibbonControlSpinner spinner);
    }
}
