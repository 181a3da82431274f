// Stand-in for the platform's base of the model graphics factories; not the real API.
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    public abstract partial class BaseGraphicsFactory : DisplayNodeGraphicsFactory
    {
    }

    public partial class ModelSheetGraphicsFactory : DisplayNodeGraphicsFactory
    {
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ModelSheet sheet = request.DisplayNode.Object as ModelSheet;
            AttachChild(sheet.Scene.TopNode, request.Child.Object);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ModelSheet sheet = request.DisplayNode.Object as ModelSheet;
            Autodesk.Catalyst.Components.Display.Scene.Node node = request.Child.Object.GraphicsCache as Autodesk.Catalyst.Components.Display.Scene.Node;
            if (node != null)
                sheet.Scene.TopNode.RemoveNode(node, true);
        }
    }
}
