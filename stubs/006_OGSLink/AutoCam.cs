// Stand-in for AutoCam (native camera library): empty native shapes, used only through pointers and byte offsets.

namespace AutoCam
{
    public struct CameraParameters { }
    public struct Renderer { }
    public struct Vector3 { }
}
