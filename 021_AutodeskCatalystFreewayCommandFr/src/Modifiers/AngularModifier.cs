using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// How the rotational handle of an angular modifier is drawn: a head on the ring, or a tail
    /// trailing the grab point along it.
    /// </summary>
    public enum GrabHandleType
    {
        kHead,
        kTail
    }

    /// <summary>
    /// Data for an angular modifier: the axis it turns about, the point grabbed, the limits of the
    /// angle (radians) and the termination the turn has.
    /// </summary>
    public class AngularModifierData : DataForModifier
    {
        /// <summary>
        /// Where the handle is grabbed: on a curve, or on a line.
        /// </summary>
        public enum eGrabHandleType
        {
            GrabOnLine,
            CURVE
        }

        public eGrabHandleType mGrabHandleType = eGrabHandleType.GrabOnLine;
        public Point3d mAxisPoint;
        public Vector3d mAxisVector = Vector3d.kAxisZ;
        public Point3d mGrabPoint;
        public double mLowerRotationLimit = -(2 * System.Math.PI);
        public double mUpperRotationLimit = 2 * System.Math.PI;
        public TerminationType mTerminationType = TerminationType.Distance;
        public SnappedSelection.eEntityType mSnapEntityType = SnappedSelection.eEntityType.None;

        public AngularModifierData(ModelSelection selectionForModifier, bool reverseDirection)
            : base(selectionForModifier, reverseDirection)
        {
        }
    }

    /// <summary>
    /// A modifier that takes an angle: one rotational handle turning about an axis, its angle the
    /// modifier's distance.
    /// </summary>
    public class AngularModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        internal delegate void DrawToolTipHandler(object sender, AngularModifierToolTipEventsArgs args);

        /// <summary>
        /// Raised to let the handle add its tooltip nodes.
        /// </summary>
        internal event DrawToolTipHandler OnDrawToolTip;

        private RotationalGrabHandle mRotationalGrabHandle;
        private GrabHandleType mGrabHandleType = GrabHandleType.kHead;

        internal AngularModifier(FreewayDocument document, Point3d axisPoint, Vector3d axisVector, Point3d grabPoint,
            double lowerRotationLimit, double upperRotationLimit)
            : base(document)
        {
            axisVector.normalize();
            Line3d axis = new Line3d(axisPoint, axisVector);
            Point3d center = axis.closestPointTo(grabPoint);
            mRotationalGrabHandle = new RotationalGrabHandle(this, axisPoint, axisVector, center.distanceTo(grabPoint),
                (center - axisPoint).dotProduct(axisVector), lowerRotationLimit, upperRotationLimit);
            if (center.distanceTo(grabPoint) > Tol.defaultTol.equalPoint)
                mRotationalGrabHandle.grabPoint = grabPoint;
            AddModifierComponent(mRotationalGrabHandle);
        }

        internal GrabHandleType GrabHandleType
        {
            get { return mGrabHandleType; }
        }

        internal bool IsToTermination
        {
            get { return mRotationalGrabHandle.IsToTermination; }
        }

        /// <summary>
        /// The angle in radians.
        /// </summary>
        internal override double Distance
        {
            get { return mRotationalGrabHandle.DraggedRotationValue; }
            set
            {
                mRotationalGrabHandle.DraggedRotationValue = value;
                UpdateGraphics();
            }
        }

        /// <summary>
        /// Takes the axis, grab point, limits and termination of angular data; other data keeps
        /// the axis and gives the angle and display only.
        /// </summary>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            AngularModifierData angularData = dataForModifier as AngularModifierData;
            if (angularData != null)
            {
                mRotationalGrabHandle.axisOrigin = angularData.mAxisPoint;
                mRotationalGrabHandle.axisOrientation = angularData.mAxisVector;
                mRotationalGrabHandle.lowerRotationValue = angularData.mLowerRotationLimit;
                mRotationalGrabHandle.upperRotationValue = angularData.mUpperRotationLimit;
                Line3d axis = new Line3d(angularData.mAxisPoint, angularData.mAxisVector);
                double radius = axis.closestPointTo(angularData.mGrabPoint).distanceTo(angularData.mGrabPoint);
                if (radius > Tol.defaultTol.equalPoint)
                {
                    mRotationalGrabHandle.radius = radius;
                    mRotationalGrabHandle.grabPoint = angularData.mGrabPoint;
                }
                mRotationalGrabHandle.TerminationType = angularData.mTerminationType;
                if (angularData.mSnapEntityType != SnappedSelection.eEntityType.None)
                    mRotationalGrabHandle.SnapEntityType = angularData.mSnapEntityType;
                mGrabHandleType = angularData.mGrabHandleType == AngularModifierData.eGrabHandleType.CURVE ? GrabHandleType.kTail : GrabHandleType.kHead;
            }
            mRotationalGrabHandle.DraggedRotationValue = dataForModifier.mDistance;
            mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            DisplayDim = dataForModifier.mEnableDimensions;
            mbEnableDragByMove = dataForModifier.mEnableDragByMove;
            mRotationalGrabHandle.DisplayColor = dataForModifier.mModifierDisplayColor;
            mRotationalGrabHandle.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);
            UpdateGraphics();
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        /// <summary>
        /// An angular modifier from the data: angular data gives the axis and grab point, other
        /// data its point and vector as the axis.
        /// </summary>
        internal static AngularModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            AngularModifierData angularData = dataForModifier as AngularModifierData;
            Point3d axisPoint = angularData != null ? angularData.mAxisPoint : dataForModifier.mModifierPoint;
            Vector3d axisVector = angularData != null ? angularData.mAxisVector : dataForModifier.mModifierVector;
            Point3d grabPoint = angularData != null ? angularData.mGrabPoint : axisPoint;
            AngularModifier modifier = new AngularModifier(document, axisPoint, axisVector, grabPoint,
                angularData != null ? angularData.mLowerRotationLimit : -(2 * System.Math.PI),
                angularData != null ? angularData.mUpperRotationLimit : 2 * System.Math.PI);
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            modifier.SetModiferData(dataForModifier);
            return modifier;
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            if (DisplayDim)
                mRotationalGrabHandle.UpdateDimension(topNode);
        }

        internal override Rectangle Occupied2DArea()
        {
            return mRotationalGrabHandle.GetOccupied2DArea();
        }
    }
}
