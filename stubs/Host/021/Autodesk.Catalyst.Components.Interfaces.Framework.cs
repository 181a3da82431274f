// Stand-in for the platform's framework settings interface
// (Autodesk.Catalyst.Components.Interfaces.Framework) a plug-in offers. Not the real API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>The settings a plug-in offers.</summary>
    public partial interface IFrameworkSettings
    {
    }
}
