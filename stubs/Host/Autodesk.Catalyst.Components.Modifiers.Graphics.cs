// Stand-in for the platform's modifier graphics (Autodesk.Catalyst.Components.Modifiers.Graphics) the command
// framework (021) draws with. Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Modifiers.Graphics
{
    /// <summary>Base of the graphics factories of modifiers.</summary>
    public abstract partial class BaseGraphicsFactory : Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactory
    {
    }
}
