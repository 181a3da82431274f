// Stand-in for the C++ standard library (native containers, iterators, allocators): its shapes, used
// through pointers and byte offsets, with the few fields the module reads by name.

namespace std
{
    public struct AnalysisStageAllocator { }
    public struct AnalysisStageList { }
    public struct AnalysisStageListConstIterator { }
    public struct AnalysisStageListIterator { }
    public struct AnalysisStageListNodes
    {
        public struct _Node { }
    }
    public struct AnalysisStageListUncheckedIterator { }
    public struct AnalysisStageListValue { }
    public struct AnalysisStageNodeAllocator { }
    public struct CameraEntry { }
    public struct DoubleEntry
    {
        internal Autodesk.Catalyst.Components.OGSLink.CapDetails Content;
    }
    public struct HatchingKeyPair { }
    public struct HatchingStageMap { }
    public struct HatchingStageTree { }
    public struct IdNodePairAllocator { }
    public struct IdNodePairNodeAllocator { }
    public struct IdNodePairSet { }
    public struct IdNodePairSetConstIterator { }
    public struct IdNodePairSetIterator { }
    public struct IdNodePairTreeBase { }
    public struct IdNodePairTreeValue
    {
        public struct _Node { }
    }
    public struct IdNodePairUncheckedIterator { }
    /// <summary>
    /// Only the element count and the allocator are kept here; MSVC's deque also holds the block
    /// map, the map's size and the offset of its first element.
    /// </summary>
    public struct LayerDeque
    {
        public uint _Mysize;
        public LayerAllocator _Alval;
    }
    public struct LayerAllocator { }
    public struct LayerDequeConstIterator { }
    /// <summary>
    /// MSVC's deque iterator holds a pointer to its container beside this offset; here only the
    /// offset is kept.
    /// </summary>
    public struct LayerDequeIterator
    {
        public int _Myoff;
    }
    public struct LayerQueue
    {
        public LayerDeque c;
    }
    public struct NodePlaneSetMap { }
    public struct NodePlaneSetMapBase { }
    public struct OcclusionTypeAllocator { }
    public struct OcclusionTypeBuffer { }
    public struct OcclusionTypeContainer { }
    public struct OcclusionTypeContainerBase { }
    public struct OcclusionTypeVector { }
    public struct PlaneSetList { }
    public struct PlaneSetListBase { }
    public struct PlaneWorldMap { }
    public struct PlaneWorldMapBase { }
    public struct SingleEntry
    {
        internal Autodesk.Catalyst.Components.OGSLink.CapDetails Content;
    }
    public struct StorageBase { }
    public struct VertexBufferVector { }
    public struct ViewportNodeAllocator { }
    public struct ViewportNodeSet { }
    public struct ViewportNodeSetConstIterator { }
    public struct ViewportNodeSetIterator { }
    public struct ViewportNodeTreeBase { }
    public struct ViewportNodeTreeValue
    {
        public struct _Node { }
    }
    public struct ViewportNodeUncheckedIterator { }
    public struct _Bool_struct { }
    /// <summary>
    /// Empty here, while in MSVC's library this base holds a pointer to the container proxy that
    /// tracks the container's iterators.
    /// </summary>
    public struct _Container_base12 { }
    public struct _Container_proxy { }
    public struct _Iterator_base0 { }
    public struct _Iterator_base12 { }
    public struct abe { }
    public struct abg { }
    public struct abw { }
    public struct acg { }
    public struct act { }
    public struct adj { }
    public struct adq { }
    public struct afc { }
    public struct afl { }
    public struct agd { }
    public struct ahj { }
    public struct aif { }
    public struct aii { }
    public struct aip { }
    public struct aiu { }
    public struct aiv { }
    public struct aiw
    {
        public struct _Node { }
    }
    public struct aix
    {
        public struct _Node { }
    }
    public struct aiy { }
    public struct ams { }
    public struct amt { }
    public struct bvv { }
    public struct bvz { }
    public struct bwa { }
    public struct bwc { }
    public struct bxl { }
    public struct bxm { }
    public struct bxn { }
    public struct bxp { }
    public struct bxq { }
    public struct bxr { }
    public struct bzn { }
    public struct bzo { }
    public struct bzq { }
    public struct bzs { }
    public struct bzx { }
    public struct cbu { }
    public struct ccn { }
    public struct cco { }
    public struct cct { }
    public struct ccw { }
    public struct ccz { }
    public struct cdb { }
    public struct ez { }
    public struct fi { }
    public struct gd { }
    public struct gn { }
    public struct iv { }
    public struct kf { }
    public struct lz { }
    public struct tu { }
    public struct tv { }
    public struct tw { }
    public struct uu { }
    public struct ux { }
    public struct ve { }
    public struct vf { }
    public struct vy { }
    public struct wh { }
    public struct wi
    {
        public struct _Node { }
    }
    public struct yd { }
    public struct tz { }
    public struct ua { }
    public struct va { }
    public struct vo { }
    public struct vz { }
    public struct wj { }
    public struct wa
    {
        public struct _Node { }
    }
    public struct wb { }
}
