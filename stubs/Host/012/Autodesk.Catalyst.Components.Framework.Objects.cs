// Stand-in for the platform's application and storyboard types (Autodesk.Catalyst.Components.Framework.Objects)
// used by folder 012's storyboard export.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public partial class Application
    {
    }

    public partial class Storyboard
    {
        public List<SequenceEntry> Entries { get; } = new List<SequenceEntry>();
    }

    public partial class SequenceEntry
    {
    }

    public partial class StoryboardSequenceEntry : SequenceEntry
    {
        public Storyboard Storyboard { get; set; }
    }

    public partial class SnapshotSequenceEntry : SequenceEntry
    {
        public Snapshot Snapshot { get; set; }
    }

    public partial class TransitionSequenceEntry : SequenceEntry
    {
        public Transition Transition { get; set; }
    }

    public partial class Snapshot
    {
        public bool Visible { get; set; } = true;
        /// <summary>The traits the snapshot sets, per component instance.</summary>
        public Dictionary<ComponentInstance, List<ITrait>> Traits { get; } = new Dictionary<ComponentInstance, List<ITrait>>();
    }

    public partial class Transition
    {
        public double Duration { get; set; }
    }
}
