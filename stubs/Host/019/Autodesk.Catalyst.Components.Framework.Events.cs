// Stand-in for the platform's events, the part that part 019 adds: a change of application settings raised to
// listeners, and the permission query of a selection as a selection event; not the real API.
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>The settings that changed.</summary>
    public partial class ApplicationEventSettingsContext
    {
        public ApplicationEventSettingsContext(FrameworkSettings settings) { Settings = settings; }

        public FrameworkSettings Settings { get; private set; }
    }

    public delegate void ApplicationEventSettingChangedHandler(ApplicationEventSettingsContext context);

    public partial class ApplicationEvents
    {
        public event ApplicationEventSettingChangedHandler OnApplicationEventSettingsChanged;

        public void FireApplicationSettingsChanged(ApplicationEventSettingsContext context)
        {
            OnApplicationEventSettingsChanged?.Invoke(context);
        }
    }

    public partial class SelectionEventContext
    {
        protected SelectionEventContext() { }
    }

    public partial class SelectionEventQueryContext : SelectionEventContext
    {
    }
}
