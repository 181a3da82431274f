// Stands in for the platform's pick results (Autodesk.Catalyst.Components.Display.Common): a list of pick
// items, each with its world point.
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
    public partial class PickList : LinkedList<PickItem>
    {
    }

    public partial class PickItem
    {
        public Point3d PointWorld { get; set; }

        public Vector3d NormalWorld { get; set; }
        public PathedObject PathedObjectFull { get; set; }
        public PathedObject PathedObjectScoped { get; set; }

        /// <summary>The entity picked.</summary>
        public object Evaluate(bool full)
        {
            return PathedObjectFull != null ? PathedObjectFull.Object : null;
        }
    }

    public partial class RealisticOptions
    {
        public FilterType ActiveFilterType { get; set; }

        public LightingMode ActiveLightingMode { get; set; }
    }

    public partial class StdMaterial : StorageObject
    {
        public StdMaterial(IStorageProvider provider) : base(provider) { }

        public Color DiffuseColor { get; set; }
        public Color EmissiveColor { get; set; }
        public Texture DiffuseTexture { get; set; }

        public Color AmbientColor { get; set; }
        public Color SpecularColor { get; set; }
        public float Opacity { get; set; } = 1f;
    }

    public partial class Texture
    {
        public Texture(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; private set; }
    }

    public partial class LineAppearance : StorageObject
    {
        public enum LineStyle
        {
            SOLID,
            Dash,
            Invisible,
            Dashed,
            LINE_HIDDEN,
            LineSolid,
            LongDash,
            Solid,
            kDashed,
            kLineStyle_Default,
            kSolid,
            kContinuous,
        }

        public enum WeightSpace
        {
            Paper,
            Object,
            Pixel,
            PixelSpace,
            Screen,
            WEIGHT_WORLD,
            WeightHardPixels,
            World,
            kDevice,
            kScreen,
            kSpace_Screen,
            ModelSpace,
        }

        public LineAppearance(IStorageProvider provider) : base(provider) { }

        public Color Color { get; set; }
        public float Weight { get; set; }
        public LineStyle Style { get; set; }
        public WeightSpace Space { get; set; }

        public LineAppearance(IStorageProvider provider, Color color) : base(provider) { Color = color; }
    }

    public partial class Background
    {
    }

    /// <summary>The background a sheet shows.</summary>
    public partial class BackgroundValue
    {
        public Background ActiveValue { get; set; }
    }

    public partial class SolidBackground : Background
    {
        public SolidBackground(Color color) { Color = color; }

        public Color Color { get; private set; }
    }

    public static partial class DepthLayer
    {
        public const byte GrabHandles = 250;
        public const byte WidgetScaleToPixel = 128;
    }
}
