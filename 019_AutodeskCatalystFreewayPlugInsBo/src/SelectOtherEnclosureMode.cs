using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// The selection mode of the enclosure's items in the select-other menu: it lets through what the
    /// enclosure takes as a tool, solid bodies and work planes.
    /// </summary>
    class SelectOtherEnclosureMode : FilterSelectionMode
    {
        /// <summary>
        /// Shared instance handed to the select-other menu.
        /// </summary>
        public static SelectOtherEnclosureMode Instance = new SelectOtherEnclosureMode();

        public override bool IsAllowed(object pathEntry)
        {
            FreewayBody body = pathEntry as FreewayBody;
            if (body != null)
            {
                return body.BodyType == FreewayBodyType.eBodyTypeSolid;
            }
            return pathEntry is FreewayWorkPlane;
        }
    }
}
