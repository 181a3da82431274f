// Stand-in for the platform's application settings and command registry, the part that part 019 adds: settings
// kept under their unique identifier, and removing a command; not the real API.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>A set of application settings, kept by the application under its unique identifier.</summary>
    public abstract partial class FrameworkSettings
    {
    }

    /// <summary>The application's settings by unique identifier; null for one that is not there.</summary>
    public partial class FrameworkSettingsCollection
    {
        private readonly Dictionary<string, FrameworkSettings> mSettings = new Dictionary<string, FrameworkSettings>();

        public FrameworkSettings this[string uniqueIdentifier]
        {
            get
            {
                FrameworkSettings settings;
                mSettings.TryGetValue(uniqueIdentifier, out settings);
                return settings;
            }
            set { mSettings[uniqueIdentifier] = value; }
        }
    }

    public partial class Application
    {
        public FrameworkSettingsCollection Settings { get; } = new FrameworkSettingsCollection();
    }

    public partial class CommandCollection
    {
        public void Remove(string name) { mCommands.Remove(name); }
    }
}
