/*
 * Builds and maintains the scene graph for a callout: a group node that holds the callout as user
 * data, with the callout's leaders and shape attached as children. Creation sets the group's
 * visibility for all views and adds a disabled attribute. An update either changes the group's
 * depth layer or sends a new request down to the shape's factory, and for some flags to each
 * leader's factory as well, before the base update runs. Attach, detach and dirty requests go to
 * the base helpers, and delete does nothing. One shared instance is reached through Instance.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Presentation;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Graphics;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    internal class CalloutGraphicsFactory : AnnotationGraphicsFactory
    {
        #region Instance Singleton

        /// <summary>
        /// Holds the one shared factory; Instance creates it lazily on first read and never
        /// replaces it.
        /// </summary>
        private static CalloutGraphicsFactory mInstance;

        /// <summary>
        /// The new modifier hides the inherited Instance, so code typed as this class gets the
        /// callout factory.
        /// </summary>
        public static new CalloutGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null) { mInstance = new CalloutGraphicsFactory(); }
                return mInstance;
            }
        }
        /// <summary>
        /// Protected, so instances come only from Instance or from subclasses.
        /// </summary>
        protected CalloutGraphicsFactory() { }


        #endregion

        /// <summary>
        /// Represents an attach request.
        /// </summary>
        /// <param name="request">An attach request.</param>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        /// <summary>
        /// Represents a create request.
        /// </summary>
        /// <param name="request">A create request.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // A node whose object isn't a Callout gets no result, and request.Result is left
            // unset.
            var callout = request.DisplayNode.Object as Callout;
            if (callout == null)
            {
                return;
            }

            var groupNode = new Group(callout._StorageProvider);
            groupNode.UserData = callout;
            // Visibility is copied from the callout once, at creation, for every view layer.
            groupNode.Attributes.SetVisibility(callout.Visibility, VisibilityLayers.ALLVIEWS);
            groupNode.Attributes.Add(new DisabledAttribute());
            // Leaders are attached before the shape, each through the base AttachChild, so both
            // become children of the same group.
            AttachChild(groupNode, callout.Leaders);
            AttachChild(groupNode, callout.Shape);
            request.Result = groupNode;
        }

        /// <summary>
        /// Represents an update request.
        /// </summary>
        /// <param name="request">An update request.</param>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            NodePath nodePath;
            // Both the existing group and the callout are required; if either is missing the
            // method returns without calling base.OnUpdate.
            var groupNode = GetNodeAndPathFromRequest(request, out nodePath) as Group;
            var callout = request.DisplayNode.Object as Callout;
            if ((groupNode == null) || (callout == null)) return;

            // Cases match Flags by exact value, so any other value skips the switch and only
            // base.OnUpdate runs.
            switch (request.Flags)
            {
                case UpdateFlags.Position:
                {
                    // Position is passed down as a fresh single-node request to the shape's own
                    // factory, then to the factory of each leader in turn.
                    var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Position);
                    path.Object.GraphicsFactory.Update(updateRequest);

                    foreach (var leader in callout.Leaders)
                    {
                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Position);
                        path.Object.GraphicsFactory.Update(updateRequest);
                    }

                    break;
                }
                case UpdateFlags.Visibility:
                {
                    // When AlwaysOnTop is set, the group is pinned to the ANNOTATION depth layer
                    // for all views; otherwise any existing depth layer attribute is removed. Only
                    // the shape, not the leaders, receives the forwarded request.
                    if (callout.AlwaysOnTop)
                    {
                        groupNode.Attributes.SetDepthLayer(DepthLayer.ANNOTATION, VisibilityLayers.ALLVIEWS);
                    }
                    else
                    {
                        var depthLayer = groupNode.Attributes.DepthLayerAttribute;
                        if (depthLayer != null) { groupNode.Attributes.Remove(depthLayer); }
                    }

                    var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, request.Flags);
                    path.Object.GraphicsFactory.Update(updateRequest);

                    break;
                }
                case UpdateFlags.Object:
                {
                    // Object changes are forwarded like Position, first to the shape and then to
                    // every leader, with the flag unchanged.
                    var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Object);
                    path.Object.GraphicsFactory.Update(updateRequest);

                    foreach (var leader in callout.Leaders)
                    {
                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Object);
                        path.Object.GraphicsFactory.Update(updateRequest);
                    }

                    break;
                }
                case UpdateFlags.Accessor:
                {
                    // Accessor changes follow the same shape-then-leaders order as Object and
                    // Position.
                    var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Accessor);
                    path.Object.GraphicsFactory.Update(updateRequest);

                    foreach (var leader in callout.Leaders)
                    {
                        path = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                        updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Accessor);
                        path.Object.GraphicsFactory.Update(updateRequest);
                    }
                    break;
                }
                case UpdateFlags.ReassignElevationDepthLayer:
                {
                    // Elevation reassignment only moves the group to the sheet-notes depth layer;
                    // AlwaysOnTop is ignored and nothing is forwarded to the shape or the leaders.
                    groupNode.Attributes.SetDepthLayer(DepthLayer.DRAWINGINFO_SHEETNOTES, VisibilityLayers.ALLVIEWS);
                    break;
                }
                case UpdateFlags.ReassignAnnotationDepthLayer:
                {
                    // Uses the same rule as the Visibility case with the branches swapped; the
                    // request keeps its own flag, so the shape also receives
                    // ReassignAnnotationDepthLayer.
                    if (!callout.AlwaysOnTop)
                    {
                        var depthLayer = groupNode.Attributes.DepthLayerAttribute;
                        if (depthLayer != null) { groupNode.Attributes.Remove(depthLayer); }
                    }
                    else
                    {
                        groupNode.Attributes.SetDepthLayer(DepthLayer.ANNOTATION, VisibilityLayers.ALLVIEWS);
                    }

                    var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(callout.Shape);
                    var updateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(path, request.Flags);
                    path.Object.GraphicsFactory.Update(updateRequest);

                    break;
                }
            }

            // Runs after whichever case matched, so the base sees the group already changed.
            base.OnUpdate(request);
        }

        /// <summary>
        /// Represents a delete request.
        /// </summary>
        /// <param name="request">A delete request.</param>
        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }

        /// <summary>
        /// Represents a detach request.
        /// </summary>
        /// <param name="request">A detach request.</param>
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }

        /// <summary>
        /// Represents a dirty request.
        /// </summary>
        /// <param name="request">A dirty request.</param>
        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            ProcessDirty(request);
        }
    }
}
