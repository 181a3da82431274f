// Stand-in for the platform's Freeway selection set (Autodesk.Catalyst.Components.Framework.Objects): a named
// selection set that keeps the pick each object was added by, when it was added by a model selection. Not
// the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class FreewaySelectionSet : SelectionSet
    {
        private readonly Dictionary<PathedObject, PickItem> mPickItems = new Dictionary<PathedObject, PickItem>();

        public FreewaySelectionSet(string name) { SelSetName = name; }

        public string SelSetName { get; private set; }

        /// <summary>Adds the picked object and keeps the pick of a model selection.</summary>
        public override void Add(Selection selection)
        {
            base.Add(selection);
            ModelSelection modelSelection = selection as ModelSelection;
            if (modelSelection != null && modelSelection.PickItem != null)
                mPickItems[selection.PathedObject] = modelSelection.PickItem;
        }

        /// <summary>The pick the object was added by, or null.</summary>
        public PickItem GetPickItem(PathedObject pathedObject)
        {
            PickItem pickItem;
            return pathedObject != null && mPickItems.TryGetValue(pathedObject, out pickItem) ? pickItem : null;
        }

        /// <summary>A pick on the object, for an object added without one (none here).</summary>
        public static PickItem GenerateRandomPickItemOnEntity(PathedObject pathedObject) { return null; }
    }
}
