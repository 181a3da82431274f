// Stand-in for the platform's selection sets and selection modes (Autodesk.Catalyst.Components.Framework.Selections,
// .Model.Selections, .Body.Selections): a set holds the paths added to it; a filter mode allows what its
// IsAllowed says, the element modes of the platform allow nothing of their own, and a sibling mode allows
// what one of its modes allows. Not the real API.
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;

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

namespace Autodesk.Catalyst.Components.Model.Selections
{
    using Autodesk.Catalyst.Components.Framework.Selections;

    /// <summary>A mode made of other modes.</summary>
    public partial class ModelSiblingFilterSelectionMode : FilterSelectionMode
    {
        public List<FilterSelectionMode> Modes { get; } = new List<FilterSelectionMode>();

        public void Add(FilterSelectionMode mode)
        {
            Modes.Add(mode);
        }

        public override bool IsAllowed(object pathEntry)
        {
            foreach (FilterSelectionMode mode in Modes)
            {
                if (mode.IsAllowed(pathEntry))
                    return true;
            }
            return false;
        }
    }
}

namespace Autodesk.Catalyst.Components.Body.Selections
{
    using Autodesk.Catalyst.Components.Framework.Selections;

    public partial class FaceSelectionMode : FilterSelectionMode
    {
        public static FaceSelectionMode Instance { get; } = new FaceSelectionMode();
    }

    public partial class EdgeSelectionMode : FilterSelectionMode
    {
        public static EdgeSelectionMode Instance { get; } = new EdgeSelectionMode();
    }

    public partial class FreewayVertexSelectionMode : FilterSelectionMode
    {
        public static FreewayVertexSelectionMode Instance { get; } = new FreewayVertexSelectionMode();
    }

    public partial class FreewayWorkPlaneSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkPlaneSelectionMode Instance { get; } = new FreewayWorkPlaneSelectionMode();
    }

    public partial class FreewayWorkAxisSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkAxisSelectionMode Instance { get; } = new FreewayWorkAxisSelectionMode();
    }

    public partial class FreewayWorkPointSelectionMode : FilterSelectionMode
    {
        public static FreewayWorkPointSelectionMode Instance { get; } = new FreewayWorkPointSelectionMode();
    }

    public partial class SketchCurveSelectionMode : FilterSelectionMode
    {
        public static SketchCurveSelectionMode Instance { get; } = new SketchCurveSelectionMode();
    }

    public partial class SketchPointSelectionMode : FilterSelectionMode
    {
        public static SketchPointSelectionMode Instance { get; } = new SketchPointSelectionMode();
    }
}
