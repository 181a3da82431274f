using System;
using System.Linq;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System.Drawing.Drawing2D;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Input bundle for ChamferAngleValueModifier.CreateModifier. ChamferAngleValueCommandState
    /// also reads mLowerLimit and mUpperLimit from it to bound typed values.
    /// </summary>
    public class DataForChamferAngleValueModifier : DataForModifier
    {
        public Plane mStationaryPlane; // Transformation plane
        /// <summary>
        /// mChamferAngle is the current angle. mAngleModifierInitPos is only the starting angle
        /// used for drag and drop.
        /// </summary>
        public double mChamferAngle;
        public double mModifierOffsetFromPlane; // Nonzero value implies non-flush
        public Vector3d mModifierDirection; // The modifier direction
        public Vector3d mOtherModifierDirection; // the another mod direction...
        /// <summary>
        /// mLowerLimit and mUpperLimit bound the angle, and they are read back by the command state
        /// when the modifier is created.
        /// </summary>
        public double mLowerLimit;
        public double mAngleModifierInitPos; // For drag and drop command
        /// <summary>
        /// The upper limit defaults to a full turn of 2 pi. The only constructor always overwrites
        /// it, as it does every other field here.
        /// </summary>
        public double mUpperLimit = Math.PI * 2;
        /// <summary>
        /// This defaults to selectable, but the constructor always sets it from isSelectable.
        /// </summary>
        public bool mIsSelectable = true;
        public Point3d mRefPoint = Point3d.kOrigin;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="refPoint"> Ref Point the plane passes through </param>
        /// <param name="stationaryPlane"> Reference plane </param>
        /// <param name="angle"> Angle of the modifier in the reference plane </param>
        /// <param name="modifierOffsetFromPlane"> Offset along reference normal away from refPoint </param>
        /// <param name="modifierDirection"> Direction of modifier relative to the reference plane </param>
        /// <param name="otherModDir"> Direction of the other modifier used in the chamfer </param>
        /// <param name="lowerLimit"> Lower angular limit </param>
        /// <param name="upperLimit"> Upper angular limit </param>
        /// <param name="isSelectable"> Flag to let the modifier be selected by the user </param>
        /// <param name="angleModInitPos"> Only used when drag and drop is performed. Angle the mod should be set at initially. </param>
        public DataForChamferAngleValueModifier(Point3d refPoint, Plane stationaryPlane, double angle, double modifierOffsetFromPlane, Vector3d modifierDirection, Vector3d otherModDir, double lowerLimit, double upperLimit, bool isSelectable, double angleModInitPos)
            : base(null)
        {
            mRefPoint = refPoint;
            mStationaryPlane = stationaryPlane;
            mChamferAngle = angle;
            mModifierOffsetFromPlane = modifierOffsetFromPlane;
            mModifierDirection = modifierDirection;
            mLowerLimit = lowerLimit;
            mUpperLimit = upperLimit;
            mIsSelectable = isSelectable;
            mOtherModifierDirection = otherModDir;
            mAngleModifierInitPos = angleModInitPos;
        }
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
