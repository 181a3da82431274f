// Stand-in for the platform's registered-type activation (types created by the platform on load); not the real API.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
    public partial interface IRegisteredTypeActivationContext
    {
        IStorageProvider StorageProvider { get; }
    }

    /// <summary>The factories of the types a plug-in registers.</summary>
    public partial class RegisteredTypeFactories
    {
    }
}
