// Stand-in for the platform's control handler interfaces
// (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers) the command states implement for their ribbon
// controls. Not the real API.
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{    public partial interface IControlHandler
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
