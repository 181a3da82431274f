// Stand-in for the platform's registered type factories (Autodesk.Catalyst.Components.Interfaces.Types) a
// plug-in hands the host. Not the real API.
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

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
    /// <summary>The factories of the types a plug-in registers.</summary>
    public partial class RegisteredTypeFactories
    {
    }
}
