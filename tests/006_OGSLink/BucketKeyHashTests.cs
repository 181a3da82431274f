// O4: bucket keys created by the link hash by what they hold.
extern alias OGSLink;
using Autodesk.Catalyst.Components.Display.Attributes;
using Xunit;
using Module1 = OGSLink::Module1;
using Link = OGSLink::Autodesk.Catalyst.Components.OGSLink;

namespace Tests.OGSLinkTests
{
    public unsafe class BucketKeyHashTests
    {
        private static uint Hash(Attributes attributes, OcclusionGroupAttribute occlusion, int geometryType)
        {
            return Module1.muu(Module1.CatalystBucketKey_Create(attributes, occlusion, null, (Link.EGeometryType)geometryType));
        }

        [Fact]
        public void EqualKeysHashEquallyAndDifferentKeysDifferently()
        {
            var attributes = new Attributes();
            var occlusion = new OcclusionGroupAttribute();
            uint hash = Hash(attributes, occlusion, 1);

            Assert.Equal(hash, Hash(attributes, occlusion, 1));
            Assert.NotEqual(hash, Hash(attributes, occlusion, 2));
            Assert.NotEqual(hash, Hash(new Attributes(), occlusion, 1));
            Assert.NotEqual(hash, Hash(attributes, null, 1));
        }
    }
}
