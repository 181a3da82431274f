using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public partial class FreewayTriadModifier
    {
        /// <summary>
        /// The frame the triad takes when reoriented to what was picked: its origin at the pick, its
        /// Z axis along the normal there, and its X axis the current one turned into the new XY
        /// plane (or any perpendicular when the current X lies along the new Z). False when the
        /// pick gives no point and normal.
        /// </summary>
        private bool GetReorientedTriadTransform(Selection sel, ref Matrix3d matX)
        {
            ModelSelection modelSelection = sel as ModelSelection;
            if (modelSelection == null || modelSelection.PickItem == null)
                return false;
            Vector3d zAxis = modelSelection.PickItem.NormalWorld;
            if (zAxis.isZeroLength(Tol.defaultTol))
                return false;
            zAxis.normalize();
            Vector3d xAxis = mTransformation.CurrentDirection(0);
            xAxis = xAxis - xAxis.dotProduct(zAxis) * zAxis;
            if (xAxis.isZeroLength(Tol.defaultTol))
                xAxis = zAxis.perpVector();
            xAxis.normalize();
            Vector3d yAxis = zAxis.crossProduct(xAxis);
            matX = new Matrix3d(true);
            matX.setCoordinateSystem(modelSelection.PickItem.PointWorld, xAxis, yAxis, zAxis);
            return true;
        }
    }
}
