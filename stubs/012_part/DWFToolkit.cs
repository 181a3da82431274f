// Stand-in for the DWF toolkit shapes (package content, sections, resources, model scene, signatures) that folder
// 012's native code names; the code reaches them only through pointers and raw offsets.
namespace DWFToolkit
{
    /// <summary>
    /// Every type here is an empty struct, where the toolkit's classes hold data and virtual
    /// members, so sizeof and field layout here match none of them.
    /// </summary>
    public struct DWFClass { }
    public struct DWFContent { }
    public struct DWFContentElement { }
    public struct DWFContentPresentation { }
    public struct DWFContentPresentationNode { }
    public struct DWFContentPresentationResource { }
    public struct DWFContentPresentationView { }
    public struct DWFCoordinateSystem { }
    public struct DWFDefinedObjectInstance { }
    public struct DWFEntity { }
    public struct DWFFeature { }
    public struct DWFImageResource { }
    public struct DWFInstance { }
    public struct DWFObject { }
    public struct DWFObjectDefinition { }
    public struct DWFPropertyReference { }
    public struct DWFPublishableResource { }
    public struct DWFResourceRelationship { }
    public struct DWFSegment { }
    public struct DWFResource { }
    public struct DWFPropertyContainer { }
    public struct DWFBufferOutputStream { }
    public struct DWFXMLSerializer { }
    public struct DWFXMLSerializable { }
    public struct DWFXMLSerializableBase { }
    public struct NativeFlagSet { }
    public struct OPCPart { }
    public struct X509Data { }
    public struct X509DataItem { }
    public struct ToolkitBase { }
    public struct DWFSignature { public struct Reference { } }
    public struct DWFManifest { public struct SectionIterator { } }
    public struct DWFPublishableSection { public struct ResourceIterator { } }
    public struct DWFResourceContainer { public struct ResourceIterator { } public struct ResourceKVIterator { } }
    public struct DWFModelScene
    {
        public struct _W3DAttributeLock { }
        public struct _W3DCamera { }
        public struct _W3DColor { }
        public struct _W3DCuttingPlanes { }
        public struct _W3DDisplayMode { }
        public struct _W3DInstance { }
        public struct _W3DInstanceOptions { }
        public struct _W3DTransform { }
        public struct _W3DVisibility { }
    }
    public struct DWFModelSceneChangeHandler
    {
        public struct UserAttribute { }
        public enum teChangeType { eSceneChange, eAttributeChange }
    }
}
