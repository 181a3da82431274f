// Stand-in for the marking menu of a running command (Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu): it
// keeps the command events its interactor sends it. Not the real API.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu
{
    public partial class FwCmdMarkingMenu
    {
        private readonly List<SupportMMCmdEventArgs> mCommandEvents = new List<SupportMMCmdEventArgs>();

        public void CommandEventSink(object sender, SupportMMCmdEventArgs eventArgs) { mCommandEvents.Add(eventArgs); }
    }
}
