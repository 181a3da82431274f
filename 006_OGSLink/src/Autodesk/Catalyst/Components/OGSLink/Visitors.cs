using System;
using Autodesk.Catalyst.Components.Display.Attributes;
using OGS.Devices;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    /// <summary>
    /// Draws a viewport's background.
    /// </summary>
    internal class BackgroundVisitor
    {
    }

    /// <summary>
    /// Carries a node's occlusion group to the attribute agent, which writes it to the occlusion
    /// stage when the frame is finalized.
    /// </summary>
    internal unsafe class AttributeVisitor
    {
        private readonly ISpatialNode* mSpatialNode;
        private readonly OcclusionGroupAttribute mOcclusion;

        internal AttributeVisitor(ISpatialNode* spatialNode, OcclusionGroupAttribute occlusion)
        {
            mSpatialNode = spatialNode;
            mOcclusion = occlusion;
        }

        internal bool IsOcclusionSpecified()
        {
            return null != mOcclusion;
        }

        internal Guid GroupId()
        {
            return mOcclusion.GroupId;
        }

        internal int OcclusionType()
        {
            return mOcclusion.OcclusionType;
        }

        internal ISpatialNode* SpatialNode()
        {
            return mSpatialNode;
        }
    }

    /// <summary>
    /// Visits the attributes that make up a bucket key.
    /// </summary>
    internal class BucketKeyVisitor
    {
    }

    /// <summary>
    /// Base of the visitors a shader agent runs over its geometry.
    /// </summary>
    internal class BaseShaderVisitor
    {
    }

    /// <summary>
    /// Collects the geometry the silhouette agent outlines.
    /// </summary>
    internal class SilhouetteShaderVisitor : BaseShaderVisitor
    {
    }

    /// <summary>
    /// Draws meshes straight away on the draw context it was made for.
    /// </summary>
    internal unsafe class MeshImmediateModeVisitor
    {
        private readonly ADrawContext* mDrawContext;

        internal MeshImmediateModeVisitor(ADrawContext* drawContext)
        {
            mDrawContext = drawContext;
        }
    }
}
