// Stand-in for the Freeway line highlight adorner, the part that part 019's coloured adorners override: the
// object id class, the highlight shader's configuration and the attribute group of a style; not the real API.
using System;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners
{
    public partial class FreewayLineHighlightAdorner
    {
        protected virtual Guid ObjectIdClass { get { return Guid.Empty; } }

        protected virtual void _ConfigureHighlight(ShaderAttribute shaderAtt) { }

        protected virtual Guid MapToAttributeGroup(HighlightAdornerStyles style) { return Guid.Empty; }
    }
}
