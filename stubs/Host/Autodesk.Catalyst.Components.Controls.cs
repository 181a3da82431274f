// Stand-in for the platform's control base namespace (Autodesk.Catalyst.Components.Controls) as the command
// framework (021) reaches it. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.Components.Controls
{    /// <summary>The controls a plug-in defines.</summary>
    public partial class ControlContext
    {
        public ControlContext(string uniqueIdentifier)
        {
            UniqueIdentifier = uniqueIdentifier;
        }

        public string UniqueIdentifier { get; private set; }
        public ControlDefinitions ControlDefinitions { get; } = new ControlDefinitions();
    }
}
