// Stand-in for the platform's model camera: its view direction, as set; not the real API.
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public partial class Camera
    {
        public Vector3d Direction { get; set; }
    }
}
