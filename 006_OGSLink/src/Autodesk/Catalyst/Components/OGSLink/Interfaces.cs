using System;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// The render-node interface of the link's nodes. Native code holds nodes through pointers to
    /// it; the managed nodes answer its id in QueryInterface.
    /// </summary>
    internal struct IRenderNode
    {
        /// <summary>
        /// What changed on a node; the values are the display's own dirty flags.
        /// </summary>
        [Flags]
        internal enum DirtyFlags
        {
        }

        internal static readonly UString InterfaceId = new UString("Autodesk.Catalyst.Components.OGSLink.IRenderNode");
    }

    /// <summary>
    /// The change-packet interface of the link. Native code holds packets through pointers to it;
    /// the managed packets answer its id in QueryInterface.
    /// </summary>
    internal struct IChangePacket
    {
        /// <summary>
        /// The kinds of change a packet carries, one bit each.
        /// </summary>
        [Flags]
        internal enum ECatChangeType
        {
        }

        internal static readonly UString InterfaceId = new UString("Autodesk.Catalyst.Components.OGSLink.IChangePacket");
    }

    /// <summary>
    /// Holds the render nodes made for one scene.
    /// </summary>
    internal interface INodeContainer
    {
    }

    /// <summary>
    /// The environment a scene is rendered in.
    /// </summary>
    internal interface IEnvironmentInfo
    {
    }

    /// <summary>
    /// The kind of geometry a bucket key groups.
    /// </summary>
    internal enum EGeometryType
    {
    }
}
