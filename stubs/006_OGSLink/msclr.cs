// Stand-in for msclr (C++/CLI gcroot/auto_handle slots: a GCHandle value in native memory): the
// slot shapes, with the handle field the module reads by name.

namespace msclr
{
    public unsafe struct AnalysesRoot
    {
        public void* _handle;
    }
    public unsafe struct AnalysisRequestsRoot
    {
        public void* _handle;
    }
    public struct BackgroundVisitorRoot { }
    public struct ClippingRoot { }
    public struct EnvironmentInfoRoot { }
    public struct HatchingStyleRoot { }
    public struct InstanceRoot { }
    public unsafe struct MeshVisitorRoot
    {
        public void* _handle;
    }
    public struct MultiPassesClippedRoot { }
    public struct RendererRoot { }
    public unsafe struct SceneRoot
    {
        public void* _handle;
    }
    public struct SceneWorldsRoot { }
    public struct SortListRoot { }
    public unsafe struct StringRoot
    {
        public void* _handle;
    }
    public struct TreeNodeRoot { }
    public struct ViewportRoot { }
    public struct VisitableGeometryRoot { }
    public struct VisitorListRoot { }
    public struct aam { }
    public struct aaw { }
    public struct adw { }
    public struct agj { }
    public struct aha { }
    public struct ahb { }
    public struct ahk { }
    public struct ahv { }
    public struct ahw { }
    public struct aic { }
    /// <summary>
    /// Empty here, unlike msclr's auto_handle, which holds the managed handle it owns.
    /// </summary>
    public struct auto_handle<T> { }
    public struct buz { }
    public struct bvb { }
    public struct bvg { }
    public struct bvi { }
    public struct bvx { }
    public struct bxx { }
    public struct ccg { }
    public struct cci { }
    public struct fz { }
    public struct ga { }
    public struct gb { }
    public struct gc { }
    public struct gm { }
    public struct gr { }
    public struct gu { }
    public struct gv { }
    public struct il { }
    public struct sk { }
    public struct us { }
}
