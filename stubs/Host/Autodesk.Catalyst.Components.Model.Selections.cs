// Stand-in for the platform's model selection modes (Autodesk.Catalyst.Components.Model.Selections): element
// modes allow nothing of their own. Not the real API.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Model.Selections
{    /// <summary>A mode made of other modes.</summary>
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
