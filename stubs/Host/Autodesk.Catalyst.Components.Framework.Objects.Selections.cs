// Stand-in for the platform's Freeway selection set (Autodesk.Catalyst.Components.Framework.Objects): a named
// selection set; the picks its objects were made by are not kept here. Not the real API.
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class FreewaySelectionSet : SelectionSet
    {
        public FreewaySelectionSet(string name) { SelSetName = name; }

        public string SelSetName { get; private set; }

        /// <summary>The pick the object was added by (none here).</summary>
        public PickItem GetPickItem(PathedObject pathedObject) { return null; }

        /// <summary>A pick on the object, for an object added without one (none here).</summary>
        public static PickItem GenerateRandomPickItemOnEntity(PathedObject pathedObject) { return null; }
    }
}
