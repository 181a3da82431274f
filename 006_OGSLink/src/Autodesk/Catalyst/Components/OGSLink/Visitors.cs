namespace Autodesk.Catalyst.Components.OGSLink
{
    internal class BackgroundVisitor
    {
    }

    internal class AttributeVisitor
    {
    }

    internal class BucketKeyVisitor
    {
    }

    internal class BaseShaderVisitor
    {
    }

    internal class SilhouetteShaderVisitor
    {
    }

    internal class MeshImmediateModeVisitor
    {
    }
}
