// Stand-in for the platform's base of the model graphics factories; not the real API.
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    public abstract partial class BaseGraphicsFactory : DisplayNodeGraphicsFactory
    {
    }
}
