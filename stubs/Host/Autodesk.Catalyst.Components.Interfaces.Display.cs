// Stand-in for the platform's Autodesk.Catalyst.Components.Interfaces.Display namespace: only what the OGS link calls.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    public partial interface IBaseMesh
    {
        int DecalTextureCoordinatesSetCount { get; }

        /// <summary>A point of the mesh's tessellation.</summary>
        Point3d GetVertex(int index);
    }

    public partial interface ITriangleMesh : IBaseMesh
    {
        bool TwoSided { get; }
    }

    public partial interface ITextMesh
    {
    }

    public partial interface IScalable2DTarget
    {
    }

    [Flags]
    public enum UpdateFlags
    {
        Visibility = 1 << 0,
        Position = 1 << 1,
        Object = 1 << 2,
        Accessor = 1 << 3,
        Change = 1 << 4,
        Rebuild = 1 << 5,
        TextStyle = 1 << 6,
        ReassignElevationDepthLayer = 1 << 7,
        ReassignAnnotationDepthLayer = 1 << 8,
        DISPLAY_MODE_UPDATE = 1 << 9,
        VIEW_UPDATE = 1 << 10,
        POSITION_UPDATE = 1 << 11,
        GEOMETRY_UPDATE = 1 << 12,
        UPDATE_COLOR = 1 << 13,
        All = (1 << 14) - 1,
    }

    public enum LineFormat
    {
        Pos,
        Line,
        Polylines,
        ContinuousLines,
        Polyline,
        Segment,
        Segments,
        Strip,
        eLineSegments,
        kLine3Format,
        ePosition,
        kPositions,
        LineStrip,
        LineList,
    }

    public enum TriangleFormat
    {
        Pos,
        PosVec,
        QuadStrips,
        TriangleList,
        TriangleStrip,
        kTriangleFormatDefault,
        ePositionNormal,
        Quad,
        Triangles,
    }

    /// <summary>An object drawn in the scene through its graphics factory.</summary>
    public partial interface IDisplayNode
    {
        IDisplayNodeGraphicsFactory GraphicsFactory { get; }
        IStorageObject GraphicsCache { get; set; }
    }

    public partial interface IDisplayNodeGraphicsFactory
    {
        void Create(DisplayNodeGraphicsFactoryCreateRequest request);
        void Update(DisplayNodeGraphicsFactoryUpdateRequest request);
        void Attach(DisplayNodeGraphicsFactoryAttachRequest request);
        void Detach(DisplayNodeGraphicsFactoryDetachRequest request);
        void Delete(DisplayNodeGraphicsFactoryDeleteRequest request);
        void Dirty(DisplayNodeGraphicsFactoryDirtyRequest request);
    }

    public partial interface IView
    {
        Point2d WorldToWindow(Point3d point);
    }

    public abstract partial class DisplayNodeGraphicsFactoryRequest
    {
        protected DisplayNodeGraphicsFactoryRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) { DisplayNode = displayNode; }

        public TypedPathedObject<IDisplayNode, IDisplayNode> DisplayNode { get; private set; }
    }

    public partial class DisplayNodeGraphicsFactoryCreateRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryCreateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode) { }

        public IStorageObject Result { get; set; }
    }

    public partial class DisplayNodeGraphicsFactoryUpdateRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode, UpdateFlags flags) : base(displayNode) { Flags = flags; }

        public UpdateFlags Flags { get; private set; }

        public DisplayNodeGraphicsFactoryUpdateRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode)
            : this(displayNode, UpdateFlags.All)
        {
        }
    }

    public partial class DisplayNodeGraphicsFactoryAttachRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryAttachRequest(TypedPathedObject<IDisplayNode, IDisplayNode> parent, TypedPathedObject<IDisplayNode, IDisplayNode> child) : base(parent) { Child = child; }

        public TypedPathedObject<IDisplayNode, IDisplayNode> Child { get; private set; }
    }

    public partial class DisplayNodeGraphicsFactoryDetachRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryDetachRequest(TypedPathedObject<IDisplayNode, IDisplayNode> parent, TypedPathedObject<IDisplayNode, IDisplayNode> child) : base(parent) { Child = child; }

        public TypedPathedObject<IDisplayNode, IDisplayNode> Child { get; private set; }
    }

    public partial class DisplayNodeGraphicsFactoryDeleteRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryDeleteRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode) { }
    }

    public partial class DisplayNodeGraphicsFactoryDirtyRequest : DisplayNodeGraphicsFactoryRequest
    {
        public DisplayNodeGraphicsFactoryDirtyRequest(TypedPathedObject<IDisplayNode, IDisplayNode> displayNode) : base(displayNode) { }
    }

    /// <summary>Base of the graphics factories: each request goes to its virtual.</summary>
    public abstract partial class DisplayNodeGraphicsFactory : IDisplayNodeGraphicsFactory
    {
        public void Create(DisplayNodeGraphicsFactoryCreateRequest request) { OnCreate(request); }
        public void Update(DisplayNodeGraphicsFactoryUpdateRequest request) { OnUpdate(request); }
        public void Attach(DisplayNodeGraphicsFactoryAttachRequest request) { OnAttach(request); }
        public void Detach(DisplayNodeGraphicsFactoryDetachRequest request) { OnDetach(request); }
        public void Delete(DisplayNodeGraphicsFactoryDeleteRequest request) { OnDelete(request); }
        public void Dirty(DisplayNodeGraphicsFactoryDirtyRequest request) { OnDirty(request); }

        protected virtual void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request) { }
        protected virtual void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request) { }
        protected virtual void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request) { }
        protected virtual void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request) { }
        protected virtual void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request) { }
        protected virtual void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request) { }

        /// <summary>Creates the child's graphics if it has none and adds them to the group.</summary>
        protected void AttachChild(Group group, IDisplayNode child)
        {
            if (child.GraphicsCache == null && child.GraphicsFactory != null)
            {
                DisplayNodeGraphicsFactoryCreateRequest create = new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(child));
                child.GraphicsFactory.Create(create);
                child.GraphicsCache = create.Result;
            }
            Node node = child.GraphicsCache as Node;
            if (node != null)
                group.AddNode(node);
        }

        /// <summary>The graphics of the request's display node.</summary>
        protected Node GetNodeAndPathFromRequest(DisplayNodeGraphicsFactoryRequest request, out NodePath path)
        {
            path = new NodePath();
            return request.DisplayNode.Object.GraphicsCache as Node;
        }

        protected void ProcessAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            Group group = request.DisplayNode.Object.GraphicsCache as Group;
            if (group != null)
                AttachChild(group, request.Child.Object);
        }

        protected void ProcessDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            Group group = request.DisplayNode.Object.GraphicsCache as Group;
            Node node = request.Child.Object.GraphicsCache as Node;
            if (group != null && node != null)
                group.RemoveNode(node, true);
        }

        protected void ProcessDelete(DisplayNodeGraphicsFactoryDeleteRequest request) { }
        protected void ProcessDirty(DisplayNodeGraphicsFactoryDirtyRequest request) { }

        /// <summary>Empties the group of its children and attributes.</summary>
        protected void ResetNode(Group group) { group.Reset(); }
    }
}
