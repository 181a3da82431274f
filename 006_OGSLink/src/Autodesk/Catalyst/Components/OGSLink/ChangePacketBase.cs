using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Base of the link's managed change packets, which a render node hands to the renderer to say
    /// what changed.
    /// </summary>
    internal abstract class ChangePacketBase
    {
        /// <summary>
        /// A packet answers no interface of its own here; packets that do override this.
        /// </summary>
        internal virtual object QueryInterface(UString interfaceID)
        {
            return null;
        }
    }

    partial class ChangePacket : ChangePacketBase { }

    partial class AddAgentChange : ChangePacketBase { }

    /// <summary>
    /// The change a grid node reports: an update of the grid agent's node.
    /// </summary>
    partial class UpdateAgentChange : ChangePacketBase
    {
        internal readonly GridRenderNode Node;

        internal UpdateAgentChange(GridRenderNode node)
        {
            Node = node;
        }
    }
}
