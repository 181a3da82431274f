// Stand-in for the platform's display common types (Autodesk.Catalyst.Components.Display.Common) as the
// command framework (021) uses them: the depth layer numbers of grab handles and pixel-scaled widgets,
// material and line appearance colours, the entity a pick item holds. Properties hold what was set; not the
// real API.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public static partial class DepthLayer
    {
        public const byte GrabHandles = 250;
        public const byte WidgetScaleToPixel = 128;
    }

    public partial class StdMaterial
    {
        public Color AmbientColor { get; set; }
        public Color SpecularColor { get; set; }
        public float Opacity { get; set; } = 1f;
    }

    public partial class LineAppearance
    {
        public LineAppearance(IStorageProvider provider, Color color) : base(provider) { Color = color; }
    }

    public partial class PickItem
    {
        public Vector3d NormalWorld { get; set; }
        public PathedObject PathedObjectFull { get; set; }
        public PathedObject PathedObjectScoped { get; set; }

        /// <summary>The entity picked.</summary>
        public object Evaluate(bool full)
        {
            return PathedObjectFull != null ? PathedObjectFull.Object : null;
        }
    }
}
