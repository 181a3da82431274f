/*
 * Provides a sketch-dragging modifier with no handles of its own: each read of ModifierComponents
 * returns a new, empty collection.
 */
using Freeway_Sketch = Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Freeway = Autodesk.Catalyst.Freeway;
using fw = Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Modifiers
{
    public class DragSketchModifier : Catalyst.Components.Framework.Objects.Modifier
    {
        public DragSketchModifier(Freeway_Sketch.FreewayDocument document)
            : base(document)
        {
        }

        public override Catalyst.Components.Framework.Objects.ModifierComponents ModifierComponents
        {
            get { return new Catalyst.Components.Framework.Objects.ModifierComponents(); }
        }
    }
}
