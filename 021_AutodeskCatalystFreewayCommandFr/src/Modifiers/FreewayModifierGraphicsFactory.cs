/*
 * Builds and refreshes scene graphics for modifiers through the display node factory callbacks,
 * and offers a helper that makes a single line segment node. One shared instance is created on the
 * first read of Instance. On create, a modifier node gets a new persistent group that the modifier
 * fills. On update, a node for either a modifier or one of its components is traced to the
 * modifier, and the group cached on that modifier is refilled. Attach, detach and dirty requests
 * go to the base processing, and delete does nothing.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Modifiers.Graphics;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class FreewayModifierGraphicsFactory : BaseGraphicsFactory
    {
        static FreewayModifierGraphicsFactory mInstance;
        public static FreewayModifierGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FreewayModifierGraphicsFactory();
                }

                return mInstance;
            }
        }


        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // Nodes whose object is not a FreewayModifier get no result.
            var modifier = request.DisplayNode.Object as FreewayModifier;
            if (modifier == null)
                return;

            // A fresh group in global storage is filled by the modifier and returned as the
            // request result.
            Group group = new Group(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance);
            group.Attributes.SetLongevity(Autodesk.Catalyst.Components.Display.Attributes.LongevityAttribute.Durations.LongevityPersistent, 199);
            modifier.CreateGraphicalRepresentation(group);
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            var modifier = request.DisplayNode.Object as FreewayModifier;
            // A component's node is redirected to the modifier that owns it, so an update on any
            // component redraws the modifier's whole group.
            if (modifier == null)
            {
                var modifierComponent = request.DisplayNode.Object as FreewayModifierComponent;
                if (modifierComponent == null)
                    return;
                modifier = modifierComponent.Modifier as FreewayModifier;
            }
            // Updates reuse the group cached on the modifier; if none is cached, nothing is
            // redrawn.
            var group = modifier.GraphicsCache as Group;
            if (group == null)
                return;

            modifier.UpdateGraphicalRepresentation(group);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }


        /// <summary>
        /// Returns a new group holding one solid segment from p1 to p2. It only borrows parent's
        /// storage provider and is not added to parent, so the caller must attach it.
        /// </summary>
        public static Node CreateLine(Node parent, Point3d p1, Point3d p2, Color color)
        {
            Group group = new Group(parent._StorageProvider);

            LineAppearance lineAppearance = new LineAppearance(parent._StorageProvider);
            lineAppearance.Color = color;
            lineAppearance.Style = LineAppearance.LineStyle.LineSolid;
            lineAppearance.Space = LineAppearance.WeightSpace.WeightHardPixels;
            lineAppearance.Weight = 0.5f;
            LineAppearanceAttribute lineAppearanceAttribute = new LineAppearanceAttribute(lineAppearance);
            lineAppearanceAttribute.ClientId = FreewayModifierComponent.kLineAppearanceClientId;

            Lines lines = new Lines(parent._StorageProvider, Autodesk.Catalyst.Components.Interfaces.Display.LineFormat.Segments);
            // Coordinates are narrowed from double to float; the two vertices and indices 0 and 1
            // form the single segment that PrimitiveCount counts.
            lines.Positions = new float[] { (float)p1.x, (float)p1.y, (float)p1.z, (float)p2.x, (float)p2.y, (float)p2.z };
            lines.PrimitiveCount = 1;
            lines.Indices = new int[2] { 0, 1 };

            Instance i = new Instance(lines);
            // Appearance, depth layer and selectability are set on the group, so they apply to the
            // instance inside it, and the line cannot be picked.
            group.Attributes.Add(lineAppearanceAttribute);
            group.Attributes.SetDepthLayer(255, ModifierUtil.COMMAND_CLIENT_ID);
            group.Attributes.SetSelectability(false, ModifierUtil.COMMAND_CLIENT_ID);
            group.AddNode(i);

            return group;
        }

    }
}
