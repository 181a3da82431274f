// Stand-in for the platform's camera events (Autodesk.Catalyst.Components.Model.Events): a view operation
// begins or ends, or the camera changes; registered with the event manager as "Catalyst-Events-Camera" by
// whoever creates it, and raised through the Fire methods. Not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    public delegate void CameraEventContextHandler(CameraEventContext context);

    public partial class CameraEventContext : Framework.Events.EventContext
    {
        public CameraEventContext(Application application, Camera camera) : base(application, camera)
        {
            Camera = camera;
        }

        public Camera Camera { get; private set; }
    }

    public partial class CameraEvents : Framework.Events.Events
    {
        public CameraEvents(Application application) : base(application) { }

        public override string UniqueIdentifier { get { return "Catalyst-Events-Camera"; } }

        public event CameraEventContextHandler OnCameraEventOperationBegin;
        public event CameraEventContextHandler OnCameraEventOperationEnd;
        public event CameraEventContextHandler OnCameraEventChange;

    }
}
