using System;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// An entity the cursor snapped to while a handle was dragged: the picked object, the geometry
    /// of the handle it was related to (the source), the geometry of the entity (the target) and
    /// how the two relate.
    /// </summary>
    public class SnappedSelection
    {
        /// <summary>
        /// The kinds of entity a handle snaps to.
        /// </summary>
        [Flags]
        public enum eEntityType
        {
            None = 0,
            Vertex = 0x1,
            Edge = 0x2,
            Face = 0x4,
            PlanarFace = 0x8,
            CylindricalFace = 0x10,
            ConicalFace = 0x20,
            SphericalFace = 0x40,
            ToroidalFace = 0x80,
            WorkPlane = 0x100,
            WorkAxis = 0x200,
            WorkPoint = 0x400,
            SketchPoint = 0x800,
            Curve = 0x1000,
            Model = 0x2000,
            Point3d = 0x4000,
            REFERENCE = 0x8000,
            VisibleSurfaces = 0x10000,
            VisibleEdges = 0x20000,
            VisibleVertices = 0x40000,
            AnyPlanarSurface = PlanarFace | WorkPlane,
            AnyCylinderSurface = CylindricalFace,
            WorldRefLine = 0x80000,
            WorldRefCrcPnt = 0x100000,
            WorldRefPerp = 0x200000,
            FreewayOccRoot = 0x400000,
            FreewayOccComponent = 0x800000,
            FreewayOccLocRef = 0x1000000,
            kEndPoint = 0x2000000,
            kStylizedEndPoint = 0x4000000,
            kStyleOffsetPoint = 0x8000000,
            kPoint = kEndPoint | kStylizedEndPoint | kStyleOffsetPoint,
            kBody = 0x10000000
        }

        /// <summary>
        /// How the target relates to the source.
        /// </summary>
        [Flags]
        public enum eSnapReferenceType
        {
            None = 0,
            Parallel = 0x1,
            Perpendicular = 0x2,
            Coplanar = 0x4,
            CoAxial = 0x8,
            MatchRadius = 0x10,
            NearestTangent = 0x20,
            FarthestTangent = 0x40,
            EndPoint = 0x80,
            PointOnSurface = 0x100,
            UserDefined = 0x200
        }

        private PathedObject mPathedObject;
        private PickItem mPickItem;
        private object mSnapSource;
        private object mSnapTarget;
        private eSnapReferenceType mSnapType;
        private eEntityType mTargetEntityType;

        public SnappedSelection(PathedObject pathedObject, PickItem pickItem, object snapSource, object snapTarget,
            eSnapReferenceType snapType, eEntityType targetEntityType)
        {
            mPathedObject = pathedObject;
            mPickItem = pickItem;
            mSnapSource = snapSource;
            mSnapTarget = snapTarget;
            mSnapType = snapType;
            mTargetEntityType = targetEntityType;
        }

        public PathedObject PathedObject
        {
            get { return mPathedObject; }
        }

        public PickItem PickItem
        {
            get { return mPickItem; }
        }

        /// <summary>
        /// The handle's geometry the snap relates to (a plane, a point...).
        /// </summary>
        public object SnapSource
        {
            get { return mSnapSource; }
        }

        /// <summary>
        /// The geometry of the snapped entity (a plane, a line, a cylinder...).
        /// </summary>
        public object SnapTarget
        {
            get { return mSnapTarget; }
        }

        public eSnapReferenceType SnapType
        {
            get { return mSnapType; }
        }

        public eEntityType TargetEntityType
        {
            get { return mTargetEntityType; }
        }
    }
}
