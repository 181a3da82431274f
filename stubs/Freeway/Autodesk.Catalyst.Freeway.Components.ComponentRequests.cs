// Stand-in for the platform's component requests that part 019 hands to the document (new component, new
// surface group, move of mesh bodies, visibility toggle); not the real API. A new-component request makes an
// empty component and its instance when processed, a new-group request an empty group; the rest keep what they
// are handed so a caller can read it back.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.ComponentRequests
{
    public partial class NewComponentRequest : FreewayChangeRequest
    {
        public NewComponentRequest(FreewayDocument document, PathedObject parentPath) { Document = document; ParentPath = parentPath; }

        public FreewayDocument Document { get; private set; }
        public PathedObject ParentPath { get; private set; }
        public ComponentInstance CreatedComponentInstance { get; private set; }

        public override void Execute(ref FreewayStatus status)
        {
            CreatedComponentInstance = new ComponentInstance { Child = new FreewayComponent() };
        }
    }

    public partial class NewGroupRequest : FreewayChangeRequest
    {
        public NewGroupRequest(FreewayDocument document, PathedObject groupsPath) { GroupsPath = groupsPath; }

        public PathedObject GroupsPath { get; private set; }
        public bool Preview { get; set; }
        public FreewaySurfaceGroup NewGroup { get; private set; }

        public override void Execute(ref FreewayStatus status)
        {
            NewGroup = new FreewaySurfaceGroup(new FreewayComponent());
        }
    }

    public partial class MoveMeshBodyRequest : FreewayChangeRequest
    {
        public MoveMeshBodyRequest(FreewayDocument document, List<FreewayMeshBody> meshBodies) { MeshBodies = meshBodies; }

        public List<FreewayMeshBody> MeshBodies { get; private set; }
        public bool Preview { get; set; }
        public Matrix3d Transformation { get; private set; }

        public void SetTransformationMatrix(Matrix3d matrix, bool local) { Transformation = matrix; }

        public override void Execute(ref FreewayStatus status) { }
    }

    public partial class ToggleVisibilityRequest : FreewayChangeRequest
    {
        public ToggleVisibilityRequest(FreewayDocument document, PathedObject path) { Path = path; }

        public PathedObject Path { get; private set; }

        public override void Execute(ref FreewayStatus status) { }
    }
}
