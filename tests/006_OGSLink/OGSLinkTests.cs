// Jobs O1-O5 of the OGS link, through the link's own code on the renderer's stand-ins.
extern alias OGSLink;
using System;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Xunit;
using Module1 = OGSLink::Module1;
using LinkModule1 = OGSLink::Autodesk.Catalyst.Components.OGSLink.Module1;
using Link = OGSLink::Autodesk.Catalyst.Components.OGSLink;
using Renderer = OGSLink::Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer;
using Orientation = OGSLink::Autodesk.Catalyst.Components.OGSLink.FloorEffectsUtility.PlaneOrientation;
using Devices = OGSLink::OGS.Devices;
using Objects = OGSLink::OGS.Objects;

namespace Tests.OGSLinkTests
{
    /// <summary>
    /// Each test drives the link's code through raw native layouts: blocks from
    /// Module1.OperatorNew, fields written at fixed byte offsets, and int slots holding GCHandle
    /// values. That is why the class is unsafe.
    /// </summary>
    public unsafe class OGSLinkTests
    {
        /// <summary>
        /// This is the single bit 1 &lt;&lt; 13. The tests raise it on a node and watch whether
        /// CheckDeviceGeneration clears it.
        /// </summary>
        private const uint DeviceChanged = 8192u;

        /// <summary>
        /// Allocates a GCHandle for the object and returns its value narrowed to int, the form in
        /// which the link's native structures keep a managed object in an int slot. The handle is
        /// never freed here.
        /// </summary>
        private static int Handle(object target)
        {
            return ((IntPtr)GCHandle.Alloc(target)).ToInt32();
        }

        /// <summary>
        /// Builds an effect instance whose parameterId points at a freshly allocated
        /// ParameterValues. Both pointers go back to the caller, so a test can fill the source
        /// values or read the target values directly.
        /// </summary>
        private static Devices.EffectInstance* NewInstance(out Devices.ParameterValues* values)
        {
            values = (Devices.ParameterValues*)Module1.OperatorNew((uint)sizeof(Devices.ParameterValues));
            *values = new Devices.ParameterValues(8);
            Devices.EffectInstance* instance = (Devices.EffectInstance*)Module1.OperatorNew((uint)sizeof(Devices.EffectInstance));
            instance->parameterId = values;
            return instance;
        }

        // O1 render nodes

        [Fact]
        public void AttributeChangeDropsTheRenderItemAndDeviceLossClearsTheFlagOnce()
        {
            // The same Attributes object is both the tree node's attributes and the cached copy,
            // so the first Dirty(0) sees no change and keeps the render item.
            var attributes = new Attributes { LineAppearanceAttribute = new LineAppearanceAttribute(), Opacity = 1 };
            var renderer = new Renderer();
            var node = new Link.GridRenderNode { TreeNode = new TreeNode { Attributes = attributes }, CachedAttributes = attributes, DeviceResource = renderer };
            node.RenderItem = new object();
            node.Dirty(0);
            Assert.NotNull(node.RenderItem);

            // An equal but separate line appearance counts as a change.
            node.CachedAttributes = new Attributes { LineAppearanceAttribute = new LineAppearanceAttribute(), Opacity = 1 };
            node.Dirty(0);
            Assert.Null(node.RenderItem);

            // Device loss takes a pointer to an int slot holding the renderer's handle, the same
            // shape as stage->m_renderer in the scene stage test.
            node.SetFlag(DeviceChanged, true);
            int slot = Handle(renderer);
            LinkModule1.OnDeviceLost(&slot, null);
            // The first check after a loss clears the flag. The second check, with no new loss in
            // between, leaves the re-raised flag set, so one loss clears it only once.
            node.CheckDeviceGeneration();
            Assert.False(node.HasFlag(DeviceChanged));
            node.SetFlag(DeviceChanged, true);
            node.CheckDeviceGeneration();
            Assert.True(node.HasFlag(DeviceChanged));
        }

        [Fact]
        public void NodesAndPacketsAnswerOnlyTheirOwnInterface()
        {
            var node = new Link.GridRenderNode();
            // QueryInterface answers with the node itself only for the render node id. For any
            // other id, including the change packet id, it returns null.
            Assert.Same(node, node.QueryInterface(Link.IRenderNode.InterfaceId));
            Assert.Null(node.QueryInterface(Link.IChangePacket.InterfaceId));

            // The packet from CreateChangePacket is an UpdateAgentChange that keeps the node it
            // came from.
            var packet = (Link.UpdateAgentChange)node.CreateChangePacket();
            Assert.Same(node, packet.Node);
            Assert.Same(packet, packet.QueryInterface(Link.IChangePacket.InterfaceId));
            Assert.Null(packet.QueryInterface(Link.IRenderNode.InterfaceId));
        }

        [Fact]
        public void ChangePacketFlagsAndPriority()
        {
            var packet = new Link.ChangePacket();
            // Trace: add 5 sets bits 0 and 2, add 4 changes nothing, removing 1 clears bit 0, and
            // removing 8 is a no-op on an unset bit, leaving 4.
            packet._add_flags((Link.IChangePacket.ECatChangeType)5);
            packet._add_flags((Link.IChangePacket.ECatChangeType)4);
            packet._remove_flags((Link.IChangePacket.ECatChangeType)1);
            packet._remove_flags((Link.IChangePacket.ECatChangeType)8);
            Assert.Equal(4u, packet._get_flags());
            // int.MinValue is bit 31 alone. Reading it back as 0x80000004 shows that flags come
            // back as an unsigned value holding every bit added.
            packet._add_flags((Link.IChangePacket.ECatChangeType)int.MinValue);
            Assert.Equal(0x80000004u, packet._get_flags());
            // A negative priority is stored and returned unchanged.
            packet._set_priority(-3);
            Assert.Equal(-3, packet._get_priority());
        }

        [Fact]
        public void NativeNodeFollowsTheRendererGenerationAndShutsItsCacheDown()
        {
            // The node is a bare 160-byte block. The test writes the renderer's handle at offset
            // 124 and then expects the renderer's generation, 7, in byte 145 after the check.
            byte* node = (byte*)Module1.OperatorNew(160u);
            var renderer = new Renderer { kDeviceGeneration = 7 };
            *(int*)(node + 124) = Handle(renderer);
            Module1.TreeNodeRenderNode_CheckDeviceGeneration((Link.TreeNodeRenderNode*)node);
            Assert.Equal(7, node[145]);

            var cache = new Link.TreeNodeCache();
            var treeNode = new TreeNode { RendererCache = cache };
            *(int*)(node + 8) = Handle(treeNode);
            // Shutdown shuts the cache down, detaches it from the tree node and empties the root
            // at offset 8.
            Module1.TreeNodeRenderNode_Shutdown((Link.TreeNodeRenderNode*)node);
            Assert.True(cache.IsShutDown);
            Assert.Null(treeNode.RendererCache);
            Assert.Null(Module1.TreeNodeRoot_Value((OGSLink::msclr.TreeNodeRoot*)(node + 8)));
            // Calling Shutdown again on the emptied root must return without throwing.
            Module1.TreeNodeRenderNode_Shutdown((Link.TreeNodeRenderNode*)node);
        }

        // O2 shader agents, stages and effects

        [Fact]
        public void EffectRunForwardsOnlySetSlotsToTheEffectsTargetSlot()
        {
            Devices.ParameterValues* source, target;
            Devices.EffectInstance* instance = NewInstance(out source);
            Devices.EffectInstance* instanceFX = NewInstance(out target);
            // The effect block's int at offset 200 is the slot index that Run writes into, here 3.
            byte* effect = (byte*)Module1.OperatorNew(216u);
            *(int*)(effect + 200) = 3;

            // With source slot 0 unset, Run writes nothing into the target.
            Module1.GrayscaleEffect_Run((Link.GrayscaleEffect*)effect, null, instance, instanceFX);
            Assert.False(target->IsSet(3));

            // The texture is a 4-byte allocation used only as a pointer identity to compare
            // against.
            Devices.TextureInstance* texture = (Devices.TextureInstance*)Module1.OperatorNew(4u);
            source->SetPointer(0, texture);
            Module1.GrayscaleEffect_Run((Link.GrayscaleEffect*)effect, null, instance, instanceFX);
            // Once source slot 0 holds a pointer, the same pointer appears in target slot 3, and
            // target slot 0 stays unset, so nothing is copied slot for slot.
            Assert.True(target->GetPointer(3) == texture);
            Assert.False(target->IsSet(0));
        }

        [Fact]
        public void SilhouetteCopiesSetParametersThroughItsOwnIndices()
        {
            Devices.ParameterValues* source, target;
            Devices.EffectInstance* instance = NewInstance(out source);
            Devices.EffectInstance* instanceFX = NewInstance(out target);
            source->SetFloat3(0, new OGSLink::OGS.Float3(0.5f, 0.25f, 1f));
            target->SetInt(5, 2);

            // The effect is built with indices 4 and 5. The float3 set in source slot 0 lands in
            // target slot 4, while target slot 5 keeps the 2 already there because nothing in the
            // source was set for it. Only the two instances matter; the draw context is default.
            new Link.SilhouetteEffect(4, 5).CopyParameters(default(Devices.ADrawContext), *instance, *instanceFX);
            Assert.Equal(0.25f, target->GetFloat3(4).Y);
            Assert.Equal(2, target->GetInt(5));
            Assert.False(target->IsSet(0));
        }

        [Fact]
        public void SilhouetteColourAndWeightRejectOutOfRangeValues()
        {
            var silhouette = new Link.SilhouetteEffectInstance(new Devices.ParameterValues(2));
            silhouette.Color = new OGSLink::OGS.Float3(0f, 1f, 0.5f);
            // Components outside 0..1 (1.01, then -0.01) make the whole colour be refused, so (0,
            // 1, 0.5) from the first assignment is kept.
            silhouette.Color = new OGSLink::OGS.Float3(0.2f, 1.01f, 0.2f);
            silhouette.Color = new OGSLink::OGS.Float3(-0.01f, 0.2f, 0.2f);
            Assert.Equal(0.5f, silhouette.Color.Z);
            Assert.Equal(1f, silhouette.Color.Y);

            // Weight 2 is taken and 3 is refused, yet -4 is taken, so the check is not a plain
            // non-negative bound.
            silhouette.Weight = 2;
            silhouette.Weight = 3;
            Assert.Equal(2, silhouette.Weight);
            silhouette.Weight = -4;
            Assert.Equal(-4, silhouette.Weight);
        }

        [Fact]
        public void AttributeProxyItemCloneWithNoMemoryReturnsNullAndKeepsTheItem()
        {
            Link.AttributeProxyRenderItem* item = (Link.AttributeProxyRenderItem*)Module1.OperatorNew(56u);
            Module1.AttributeProxyRenderItem_SetDepthBias(item, 0.5f);

            // Clone yields null here. The source item is left as it was, with its depth bias still
            // a float 0.5 at byte 32.
            Assert.True(Module1.AttributeProxyRenderItem_Clone(item) == null);
            Assert.Equal(0.5f, *(float*)((byte*)item + 32));
        }

        // O3 render math

        [Fact]
        public void FloorPlaneOrientationIsTheSameFromEveryMapping()
        {
            // Axis order fixes the mapping: index 0 to 5 stands for +Z, -Z, +X, -X, +Y and -Y.
            var axes = new[] { new Vector3d(0, 0, 1), new Vector3d(0, 0, -1), new Vector3d(1, 0, 0), new Vector3d(-1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, -1, 0) };
            for (int i = 0; i < axes.Length; i++)
            {
                Assert.Equal((Orientation)i, LinkModule1.GetFloorPlaneOrientation(axes[i]));
                Assert.Equal((Orientation)i, Module1.GetFloorPlaneOrientation(axes[i]));
                // All three entry points must agree on each axis.
                Assert.Equal((Orientation)i, Module1.qzo(axes[i]));
            }

            Assert.Equal(Orientation.PositiveZ, LinkModule1.GetFloorPlaneOrientation(new Vector3d(0, 0.70710678, 0.70710678)));
            Assert.Equal(Orientation.PositiveZ, Module1.GetFloorPlaneOrientation(new Vector3d(0, 0, 2)));
        }

        [Fact]
        public void LogarithmPowerOfTwoAndIntegerPower()
        {
            Assert.Equal(3.0, LinkModule1.Log2(8.0), 12);
            int value = 100;
            // Rounds in place through the pointer: 100 becomes 128, and an exact power such as 64
            // is left alone.
            LinkModule1.RoundUpToPowerOfTwo(&value);
            Assert.Equal(128, value);
            value = 64;
            LinkModule1.RoundUpToPowerOfTwo(&value);
            Assert.Equal(64, value);
            // A negative exponent gives the reciprocal, 2^-2 = 0.25, and exponent 0 gives 1.
            Assert.Equal(0.25, LinkModule1.IntegerPower(2.0, -2));
            Assert.Equal(1.0, LinkModule1.IntegerPower(5.0, 0));
        }

        [Fact]
        public void TextureAddressMapsOneToSixAndEverythingElseToZero()
        {
            for (int i = 1; i <= 6; i++)
            {
                Assert.Equal(i, (int)LinkModule1.ToTextureAddress((TextureAddress)i));
            }

            // Values outside 1..6, here 0 and 7, fall back to 0.
            Assert.Equal(0, (int)LinkModule1.ToTextureAddress((TextureAddress)0));
            Assert.Equal(0, (int)LinkModule1.ToTextureAddress((TextureAddress)7));
        }

        [Fact]
        public void ColourLerpBlendsEachChannelWithoutClamping()
        {
            float* a = stackalloc float[3];
            float* b = stackalloc float[3];
            float* result = stackalloc float[3];
            a[0] = 1f; a[1] = 0.5f; a[2] = 0f;
            b[0] = 0f; b[1] = 1f; b[2] = 1f;
            // The result is a + (b - a) * t per channel. With t = 0.25 this gives 1 - 0.25 = 0.75,
            // then 0.5 + 0.125 = 0.625, then 0 + 0.25 = 0.25.
            LinkModule1.BlendColors((OGSLink::OGS.ak*)result, (OGSLink::OGS.ak*)a, (OGSLink::OGS.ak*)b, 0.25f);
            Assert.Equal(0.75f, result[0], 5);
            Assert.Equal(0.625f, result[1], 5);
            Assert.Equal(0.25f, result[2], 5);
            // With t = 2 the first channel is 1 + (0 - 1) * 2 = -1, so t is not clamped and
            // neither is the result.
            LinkModule1.BlendColors((OGSLink::OGS.ak*)result, (OGSLink::OGS.ak*)a, (OGSLink::OGS.ak*)b, 2f);
            Assert.Equal(-1f, result[0], 5);
        }

        [Fact]
        public void ViewVolumeFromTheProjectionAndNarrowedBack()
        {
            var matrix = new Objects.SharedMatrix();
            // Element 0 = 0.5 gives x from -1/0.5 to 1/0.5, that is -2 to 2. Element 5 = 0.25
            // gives y from -4 to 4.
            Module1.MatrixElement0(&matrix, 0.5f);
            Module1.MatrixElement5(&matrix, 0.25f);
            matrix.Elements[14] = -0.5f;
            // Reading element 10 as 1/(far - near) = 0.5 and element 14 as -near/(far - near) =
            // -0.5 gives near 1 and far 3.
            matrix.Elements[10] = 0.5f;
            float* volume = stackalloc float[6];
            LinkModule1.ViewportStage_GetViewVolume(null, volume, &matrix);
            Assert.Equal(new[] { -2f, 2f, -4f, 4f, 1f, 3f }, new[] { volume[0], volume[1], volume[2], volume[3], volume[4], volume[5] });

            // y runs from +y at 0 to -y at 1, so the lower half of the range is the upper half.
            LinkModule1.ViewportStage_NarrowProjection(null, 0.25f, 0.75f, 0f, 0.5f, volume, &matrix);
            Assert.Equal(1f, Module1.MatrixElement0(&matrix));
            Assert.Equal(0.5f, Module1.MatrixElement5(&matrix));
            Assert.Equal(0f, Module1.MatrixElement12(&matrix));
            Assert.Equal(-1f, matrix.Elements[13]);
        }

        [Fact]
        public void VectorConversionsReadThreeComponentsFromTheOffset()
        {
            var point = new Point3d(1.5, 2.5, 3.5);
            OGSLink::OGS.Float3 value = Link.VectorConversions.ToFloat3(ref point, 0);
            Assert.Equal(new[] { 1.5f, 2.5f, 3.5f }, new[] { value.X, value.Y, value.Z });
            // Offset 1 would read the components at 1, 2 and 3, one past the point's three values,
            // so it throws.
            Assert.Throws<IndexOutOfRangeException>(() => Link.VectorConversions.ToDouble3(ref point, 1));
        }

        // O4 bucket keys

        [Fact]
        public void BucketKeyHashMixesAttributesOcclusionThenGeometryType()
        {
            var attributes = new Attributes();
            var occlusion = new OcclusionGroupAttribute();
            // The third argument is null, and the geometry type is 9.
            Link.CatalystBucketKey* key = Module1.CatalystBucketKey_Create(attributes, occlusion, null, (Link.EGeometryType)9);

            Module1.HashedValues.Clear();
            Module1.CatalystBucketKey_GetHash(key);
            // The hash feeds values in this order: the attributes' hash, the occlusion group's
            // hash, then the geometry type.
            Assert.Equal(new[] { (uint)attributes.GetHashCode(), (uint)occlusion.GetHashCode(), 9u }, Module1.HashedValues);

            Module1.OcclusionGroupRoot_Assign(&key->m_occlusion, (OcclusionGroupAttribute)null);
            Module1.HashedValues.Clear();
            Module1.CatalystBucketKey_GetHash(key);
            // A null occlusion group is skipped while the rest are still hashed.
            Assert.Equal(new[] { (uint)attributes.GetHashCode(), 9u }, Module1.HashedValues);

            Module1.AttributesRoot_Assign(&key->m_attributes, (Attributes)null);
            Module1.HashedValues.Clear();
            Module1.CatalystBucketKey_GetHash(key);
            // With the attributes null, nothing is hashed at all, not even the geometry type, so
            // null attributes end the hash early.
            Assert.Empty(Module1.HashedValues);
        }

        [Fact]
        public void OcclusionGroupsAreEqualByTypeAndGroup()
        {
            var group = Guid.NewGuid();
            var left = new OcclusionGroupAttribute { OcclusionType = 1, GroupId = group };
            // Two nulls are equal, and a reference equals itself. One null against a group is
            // unequal. Otherwise both OcclusionType and GroupId must match.
            Assert.True(Module1.OcclusionGroupsEqual(null, null));
            Assert.True(Module1.OcclusionGroupsEqual(left, left));
            Assert.False(Module1.OcclusionGroupsEqual(left, null));
            Assert.True(Module1.OcclusionGroupsEqual(left, new OcclusionGroupAttribute { OcclusionType = 1, GroupId = group }));
            Assert.False(Module1.OcclusionGroupsEqual(left, new OcclusionGroupAttribute { OcclusionType = 2, GroupId = group }));
            Assert.False(Module1.OcclusionGroupsEqual(left, new OcclusionGroupAttribute { OcclusionType = 1, GroupId = Guid.NewGuid() }));
        }

        // O5 scene render bridge

        [Fact]
        public void SceneStageRunReachesTheRendererWithItsDisplayList()
        {
            var renderer = new Renderer();
            var list = new DisplayList();
            Link.CatalystSceneStage* stage = Module1.CatalystSceneStage_Create(renderer);

            // Without a display list, Run returns false even when its last argument is true.
            Assert.False(LinkModule1.CatalystSceneStage_Run(stage, 0, null, true));
            LinkModule1.CatalystSceneStage_SetDisplayList(stage, list);
            // With a list but a false last argument, Run returns false and the renderer gets no
            // list. Only both together return true and hand the list over.
            Assert.False(LinkModule1.CatalystSceneStage_Run(stage, 0, null, false));
            Assert.Null(renderer.DisplayList);
            Assert.True(LinkModule1.CatalystSceneStage_Run(stage, 0, null, true));
            Assert.Same(list, renderer.DisplayList);

            // Device loss through the stage's renderer slot raises the renderer's generation from
            // 0 to 1.
            LinkModule1.OnDeviceLost(&stage->m_renderer, null);
            Assert.Equal(1, renderer.kDeviceGeneration);
        }
    }
}
