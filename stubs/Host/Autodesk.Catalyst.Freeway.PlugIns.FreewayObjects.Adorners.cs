// Stand-in for the Freeway adorners (Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners): the
// highlight of a line (an edge or curve) in a highlight style. Not the real API.
using System;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects.Adorners
{
    public partial class FreewayLineHighlightAdorner : HighlightAdorner
    {
        public FreewayLineHighlightAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {
        }

        public HighlightAdornerStyles HighlightStyle { get { return Style; } }

        protected virtual Guid ObjectIdClass { get { return Guid.Empty; } }

        protected virtual void _ConfigureHighlight(ShaderAttribute shaderAtt) { }

        protected virtual Guid MapToAttributeGroup(HighlightAdornerStyles style) { return Guid.Empty; }
    }
}
