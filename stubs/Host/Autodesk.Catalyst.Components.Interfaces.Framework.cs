// Stand-in for the platform's application contract; not the real API.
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

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    public partial interface IApplication
    {
    }

    public partial class TranslatorOpenOptions
    { }
    public partial class TranslatorImportOptions
    { }
    public partial class TranslatorOpenResults
    { }
    public partial class TranslatorImportResults
    { }
    public partial class TranslatorExportOptions
    { }
    public partial class TranslatorSaveOptions
    { }

    /// <summary>The settings a plug-in offers.</summary>
    public partial interface IFrameworkSettings
    {
    }
}
