using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Base of the link's managed render nodes: the tree node a node draws, the attributes it last
    /// drew with, its render item, the renderer whose device holds its resources, and its flags.
    /// </summary>
    public abstract class RenderNodeBase
    {
        private uint mFlags;

        /// <summary>
        /// The renderer whose device the node's resources were made on.
        /// </summary>
        internal Renderer.Renderer DeviceResource;

        internal TreeNode TreeNode;

        /// <summary>
        /// The attributes the render item was built with.
        /// </summary>
        internal Attributes CachedAttributes;

        /// <summary>
        /// The item drawn for the node; null until it is built, and again after a change drops it.
        /// </summary>
        internal object RenderItem;

        /// <summary>
        /// Sets the flag bits when value is true and clears them when it is false.
        /// </summary>
        internal void SetFlag(uint flag, bool value)
        {
            if (value)
            {
                mFlags |= flag;
            }
            else
            {
                mFlags &= ~flag;
            }
        }

        internal bool HasFlag(uint flag)
        {
            return (mFlags & flag) == flag;
        }

        /// <summary>
        /// A node answers no interface of its own here; nodes that do override this.
        /// </summary>
        internal virtual object QueryInterface(UString interfaceID)
        {
            return null;
        }

        /// <summary>
        /// Records what changed as flags on the node.
        /// </summary>
        internal virtual void Dirty(IRenderNode.DirtyFlags dirtyFlags)
        {
            SetFlag((uint)dirtyFlags, true);
        }

        internal virtual void Draw(ADrawContext dc, TraversalState objectState, ref IWorldIterator iterator)
        {
        }

        internal virtual ChangePacketBase CreateChangePacket()
        {
            return null;
        }
    }

    partial class TextureRenderNode : RenderNodeBase { }

    partial class GeometryRenderNode : RenderNodeBase { }

    partial class GridRenderNode : RenderNodeBase { }

    partial class AreaRenderNode : RenderNodeBase { }

    partial class PolyLineRenderNode : RenderNodeBase { }

    partial class GlyphRenderNode : RenderNodeBase { }

    partial class ReferenceRenderNode : RenderNodeBase { }

    partial class WireFrameGridRenderNode : RenderNodeBase { }
}
