// Stand-in for the platform's selection modes (Autodesk.Catalyst.Components.Framework.Selections): a filter
// mode allows what its IsAllowed says, and a sibling mode allows what one of its modes allows. Not the real
// API.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    public partial class SelectionFilter
    {
    }

    public partial class FilterSelectionMode
    {
        public virtual bool IsAllowed(object pathEntry)
        {
            return false;
        }

        public virtual List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type>();
        }

        public bool IsSelectionAllowedByFilters(ModelWindow window, ModelSelection selection)
        {
            return selection != null && selection.PathedObject != null && IsAllowed(selection.PathedObject.Object);
        }
    }

    public partial class FreewayFaceSelectionMode : FilterSelectionMode
    {
        public static FreewayFaceSelectionMode Instance { get; } = new FreewayFaceSelectionMode();
    }

    public partial class FreewaySketchSelectionMode : FilterSelectionMode
    {
        public static FreewaySketchSelectionMode Instance { get; } = new FreewaySketchSelectionMode();
    }

    public partial class LeafComponentSelectionMode : FilterSelectionMode
    {
        public static LeafComponentSelectionMode Instance { get; } = new LeafComponentSelectionMode();
    }

    public partial class ModifierSelectionMode : FilterSelectionMode
    {
        public static ModifierSelectionMode Instance { get; } = new ModifierSelectionMode();
    }
}
