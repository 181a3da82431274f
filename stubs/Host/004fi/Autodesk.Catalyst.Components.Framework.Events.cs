// Stand-in for the platform's application events: the close of the application, raised to the listeners;
// not the real API.
namespace Autodesk.Catalyst.Components.Framework.Events
{
    public partial class ApplicationEvents
    {
        public event ApplicationEventContextHandler OnApplicationClose;

        public void FireApplicationClose(ApplicationEventContext context)
        {
            OnApplicationClose?.Invoke(context);
        }
    }
}
