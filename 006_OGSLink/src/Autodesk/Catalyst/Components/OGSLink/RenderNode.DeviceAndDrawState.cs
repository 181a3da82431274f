/*
 * Gives each render node class the same device and draw-state members: node-creation counting,
 * device generation tracking, a device-reset hook and a draw-state reset. CheckDeviceGeneration
 * compares the generation number of the node's DeviceResource with the one it saw last and hands
 * DeviceChangedFlag to SetFlag when they differ, while OnDeviceReset does so unconditionally.
 * GridRenderNode also decides in Dirty whether its cached RenderItem can be kept, by comparing its
 * current attributes with the cached ones before and after running the base dirty logic.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.OGSLink;
using OGS;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;
using Autodesk.Catalyst.Components.Display.Metrics;
using Autodesk.Catalyst.Components.Core.Metrics;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Shared helpers so each node class uses the same flag bit and the same creation counter.
    /// </summary>
    internal static class RenderNodeSupport
    {
        /// <summary>
        /// 8192 is 1 &lt;&lt; 13, a single bit, so it can be combined with other node flags.
        /// </summary>
        internal const uint DeviceChangedFlag = 8192u;

        internal static void CountNodeCreated()
        {
            // The counter is touched only while performance monitoring is active; otherwise node
            // creation goes uncounted.
            if (ApplicationInformation.IsPerfMonActive)
            {
                ((PerformanceCounterValue)NumberOfNodesInMemory.Instance).Increment();
            }
        }
    }

    partial class TextureRenderNode
    {
        /// <summary>
        /// Last device generation this node saw; it starts at 0, so a device already reporting a
        /// nonzero generation is treated as changed on the first check.
        /// </summary>
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Call when the node is about to use its device resource; with a null DeviceResource it
        /// does nothing and keeps the stored generation.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                // E.g. stored 0, device reports 3: SetFlag is called and 3 is stored; a later call
                // with the device still at 3 makes no call.
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                // Stored after the comparison on every call, so each change is reported once.
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        /// <summary>
        /// Unlike CheckDeviceGeneration this skips the comparison and leaves _deviceGeneration
        /// unchanged, so a later generation check still compares against the value seen before the
        /// reset.
        /// </summary>
        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        /// <summary>
        /// Brings scale to 1, enables drawing and zeroes the counter.
        /// </summary>
        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class GeometryRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Same generation check as in TextureRenderNode.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class GridRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;
        /// <summary>
        /// Set by Dirty when a line appearance exists and a RenderItem survived dirtying while flag
        /// 256 was clear.
        /// </summary>
        private bool _lineAppearancePending;

        /// <summary>
        /// Answers the IRenderNode ID with this node; every other ID goes to the base class.
        /// </summary>
        internal override object QueryInterface(UString interfaceID)
        {
            if (interfaceID == IRenderNode.InterfaceId)
            {
                return this;
            }

            return base.QueryInterface(interfaceID);
        }

        internal override void Draw(ADrawContext dc, TraversalState objectState, ref IWorldIterator iterator)
        {
        }

        internal override ChangePacketBase CreateChangePacket()
        {
            // Changes on a grid node are packaged as UpdateAgentChange packets that wrap this
            // node.
            return new UpdateAgentChange(this);
        }

        /// <summary>
        /// Attributes are compared before base.Dirty runs, so a dropped RenderItem is already null
        /// when the base logic sees it.
        /// </summary>
        internal override void Dirty(IRenderNode.DirtyFlags dirtyFlags)
        {
            LineAppearanceAttribute lineAppearance = null;
            if (null != TreeNode.Attributes)
            {
                lineAppearance = TreeNode.Attributes.LineAppearanceAttribute;
                // Line appearance and color blend are compared by reference, so a new attribute
                // object with equal contents still counts as a change; opacity is compared by
                // value.
                bool unchanged = ReferenceEquals(lineAppearance, CachedAttributes.LineAppearanceAttribute)
                    && TreeNode.Attributes.Opacity == CachedAttributes.Opacity
                    && ReferenceEquals(TreeNode.Attributes.ColorBlendAttribute, CachedAttributes.ColorBlendAttribute);
                if (!unchanged)
                {
                    // Any difference discards the cached RenderItem; with null Attributes the item
                    // is kept and lineAppearance stays null.
                    RenderItem = null;
                }
            }

            base.Dirty(dirtyFlags);

            // RenderItem is checked after base.Dirty, which runs in between; the pending mark is
            // set only when a line appearance exists, an item still exists and flag 256 is clear.
            if (null != lineAppearance && null != RenderItem && !HasFlag(256u))
            {
                _lineAppearancePending = true;
            }
        }

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class AreaRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Same generation check as in TextureRenderNode.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class PolyLineRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal override void Draw(ADrawContext dc, TraversalState objectState, ref IWorldIterator iterator)
        {
        }

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Same generation check as in TextureRenderNode.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class GlyphRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Same generation check as in TextureRenderNode.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }

    partial class WireFrameGridRenderNode
    {
        private byte _deviceGeneration;
        private float _drawScale;
        private bool _drawEnabled;
        private int _drawCounter;

        internal void OnNodeCreated()
        {
            RenderNodeSupport.CountNodeCreated();
        }

        /// <summary>
        /// Same generation check as in TextureRenderNode.
        /// </summary>
        internal void CheckDeviceGeneration()
        {
            if (null != DeviceResource)
            {
                if (DeviceResource.kDeviceGeneration != _deviceGeneration)
                {
                    SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
                }
                _deviceGeneration = DeviceResource.kDeviceGeneration;
            }
        }

        internal void OnDeviceReset()
        {
            SetFlag(RenderNodeSupport.DeviceChangedFlag, false);
        }

        internal void ResetDrawState()
        {
            _drawScale = 1f;
            _drawEnabled = true;
            _drawCounter = 0;
        }
    }
}
