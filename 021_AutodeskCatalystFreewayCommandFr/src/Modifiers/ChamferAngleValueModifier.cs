using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Modifier to calculate the chamfer angle value
    /// 
    /// </summary>
    class ChamferAngleValueModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics 
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">Document the modifier will be created in.</param>
        /// <param name="refPos">The reference position about which the chamfer modifier rotates.</param>
        /// <param name="pullDirection">The modifier direction.</param>
        /// <param name="chamferAngle">The chamfer angle.</param>
        /// <param name="modifierDirection">The direction in which the grab handle needs to be pulled.</param>
        /// <param name="lowerLimit">The lower limit of the chamfer angle.</param>
        /// <param name="upperLimit">The upper limit of the chamfer angle.</param>
        /// <param name="otherModDir">The direction of the other modifier available for inferencing.</param>
        /// <param name="refPoint">The reference point where to modifier directions converge.</param>
        internal ChamferAngleValueModifier(FreewayDocument document, Point3d refPos, Vector3d pullDirection,
                                              double offset, double chamferAngle, double chamferDistForAngleMod,
                                              Vector3d modifierDirection, double lowerLimit, double upperLimit,
                                              Vector3d otherModDir, Point3d refPoint)
            : base(document)
        {
            // The arc radius and the handle's offset from the reference position are both this
            // offset, so the handle sits on the arc.
            mOffsetDistance = offset;
            mLowerAngleLimit = lowerLimit;
            mUpperAngleLimit = upperLimit;

            // The direction is normalized so the offset point lies exactly mOffsetDistance away
            // from refPos.
            pullDirection.normalize();

            //The plane is offsetted distance off the stationary circle in the pulling direction.
            Point3d refPointForGrabHandle = refPos + mOffsetDistance * pullDirection;
            
            CircArc3d modifierArc = new CircArc3d(refPos, pullDirection.crossProduct(modifierDirection),
                                                        mOffsetDistance);
                        
            mGrabHandle = new ChamferAngleValueGrabHandle(this, refPointForGrabHandle, modifierDirection,
                                                                  modifierArc, mLowerAngleLimit,
                                                                  mUpperAngleLimit);
            mGrabHandle.OtherModifierDirection = otherModDir;
            mGrabHandle.ReferencePoint = refPoint;
            // The start position is given as a dragged distance along the handle, not as an angle;
            // the chamferAngle argument is not used.
            mGrabHandle.DraggedDistance = chamferDistForAngleMod;
            mGrabHandle.BiDirectionalChange = false;
                        
            AddModifierComponent(mGrabHandle);

            this.UniqueIdentifier = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.ModifierIdentification.ChamferAngleValueModifierId;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Distance value represented by the chamfer modifier grab handle
        /// </summary>
        internal override double Distance
        {
            get
            {
                // The angle is in radians and is clamped to the limits here, so a drag past a
                // limit reports the limit.
                double angleVal = mGrabHandle.GetCurrentAngleInRad;
                //clip the calculated distance based on the lower and upper limits and
                //use it till the inferencing prevents the current distance 
                if (angleVal < mLowerAngleLimit)
                {
                    angleVal = mLowerAngleLimit;
                }
                if (angleVal > mUpperAngleLimit)
                {
                    angleVal = mUpperAngleLimit;
                }
                return angleVal;
            }
            set
            {
                //clip the distance along the angle direction based on the lower and upper limits for
                //the angle values.
                double distValue = value;
                // Angles are clamped to the limits before being turned into a dragged distance;
                // for example, 7.0 with an upper limit of 2π becomes 2π.
                if (distValue < mLowerAngleLimit)
                {
                    distValue = mLowerAngleLimit;
                }
                if (distValue > mUpperAngleLimit)
                {
                    distValue = mUpperAngleLimit;
                }
                //calculate the distance value corresponding to the angle provided.
                double distanceValue = mGrabHandle.GetDistanceFromAngleInRad(distValue);
                mGrabHandle.DraggedDistance = distanceValue;
                UpdateGraphics();
            }
        }

        /// <summary>
        /// The modifier direction which forms the referene direction 
        /// for computing the angle
        /// </summary>
        public Vector3d OtherModifierDirection
        {
            get
            {
                return mGrabHandle.OtherModifierDirection;
            }
            set
            {
                mGrabHandle.OtherModifierDirection = value;
            }
        }

        /// <summary>
        /// The reference point from which the both the modifier directions converge
        /// </summary>
        public Point3d ReferencePoint
        {
            get
            {
                return mGrabHandle.ReferencePoint;
            }
            set
            {
                mGrabHandle.ReferencePoint = value;
            }
        }

        /// <summary>
        /// Returns if the modifier can be used for inferencing or not
        /// </summary>
        private bool Selectable
        {
            get 
            { 
                // Without a grab handle the modifier counts as selectable.
                return (mGrabHandle == null)? (true) : (mGrabHandle.Selectivity); 
            }
            set 
            {
                if(mGrabHandle != null)
                    mGrabHandle.Selectivity = value;
            }
        }
        #endregion
        #region Implementation
        /// <summary>
        /// Initializes modifier state based on the modifier data stored in the dataForModifier. 
        /// </summary>
        /// <param name="dataForModifier">Cached modifier data</param>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            // The data must be a DataForChamferAngleValueModifier; any other type makes modData
            // null and the next line throws.
            DataForChamferAngleValueModifier modData = dataForModifier as DataForChamferAngleValueModifier;
            Point3d refPoint = modData.mStationaryPlane.pointOnPlane;
            Vector3d refDirection = modData.mStationaryPlane.normal;
            mOffsetDistance = modData.mModifierOffsetFromPlane;
            mLowerAngleLimit = modData.mLowerLimit;
            mUpperAngleLimit = modData.mUpperLimit;

            mDisplayScaleFactor = modData.mDisplayScalingFactor;
            DisplayDim = modData.mEnableDimensions;
            // The handle's limits are refreshed so its clamping matches the Distance property.
            mGrabHandle.LowerLimit = mLowerAngleLimit;
            mGrabHandle.UpperLimit = mUpperAngleLimit;
            mGrabHandle.Selectivity = modData.mIsSelectable;
            mGrabHandle.OtherModifierDirection = modData.mOtherModifierDirection;
            mGrabHandle.ReferencePoint = modData.mRefPoint;

            refDirection.normalize();

            // The handle is placed the offset distance from the stationary plane point along the
            // plane normal, matching the constructor's layout.
            Point3d refPointForGrabHandle = refPoint + mOffsetDistance * refDirection;

            mGrabHandle.SetPositionAndDirection(refPointForGrabHandle, modData.mModifierDirection);
            mGrabHandle.DraggedDistance = modData.mAngleModifierInitPos;
            // The dimension arc is rebuilt around the plane point with radius equal to the offset,
            // normal to both the plane normal and the modifier direction.
            mGrabHandle.DimensionPlane = new CircArc3d(refPoint, refDirection.crossProduct(modData.mModifierDirection),
                                                                 mOffsetDistance);

            // Set graphics and tool tip info
            foreach (FreewayModifierComponent component in ModifierComponents)
            {
                component.DisplayColor = dataForModifier.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);

            UpdateGraphics();
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        /// <summary>
        /// Creates an instance of the modifier in the provided document.
        /// This is the only valid way to create instances of modifiers.
        /// </summary>
        /// <param name="document">Document that the modifier will be created in.</param>
        /// <param name="dataForModifier">Cached modifier data</param>
        /// <returns>The new modifier</returns>
        internal static ChamferAngleValueModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            // As in SetModiferData, any other data type makes modData null and throws below.
            DataForChamferAngleValueModifier modData = dataForModifier as DataForChamferAngleValueModifier;

            // Create the modifier.
            ChamferAngleValueModifier modifier = new ChamferAngleValueModifier(document, modData.mStationaryPlane.pointOnPlane, 
                                                                                    modData.mStationaryPlane.normal,
                                                                                    modData.mModifierOffsetFromPlane, modData.mChamferAngle,
                                                                                    modData.mAngleModifierInitPos,
                                                                                    modData.mModifierDirection,
                                                                                    modData.mLowerLimit, modData.mUpperLimit,
                                                                                    modData.mOtherModifierDirection,modData.mRefPoint);

            modifier.mDisplayScaleFactor = modData.mDisplayScalingFactor;
            modifier.InferencingEnabled = modData.mEnableInferencing;
            modifier.DisplayDim = modData.mEnableDimensions;
            modifier.Selectable = modData.mIsSelectable;

            // Set graphics and tool tip info
            foreach (FreewayModifierComponent component in modifier.ModifierComponents)
            {
                component.DisplayColor = modData.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            modifier.EnableModifierComponentInferenceTypes(modData.mModifierComponentInferenceType);

            FreewayHUDModifier.AddHUDPromptAndMenu(modifier, modData);

            return modifier;
        }

        /// <summary>
        /// Method to call in addition to AddTempNodesToTopNode to create the 
        /// 3D graphics for the temporary display
        /// </summary>
        /// <param name="topNode">
        /// The node in which to add the temporary display
        /// </param>
        public void AddModifierTemporaryDisplay(Group topNode)
        {
            if (DisplayDim)
                mGrabHandle.UpdateDimension(topNode);
        }

        /// <summary>
        /// This implementation is derived from the base class.
        /// </summary>
        /// <returns></returns>
        internal override Rectangle Occupied2DArea()
        {
            return mGrabHandle.GetOccupied2DArea();
        }

        /// <summary>
        /// Grab handle used to drag the chamfer angle
        /// </summary>
        private ChamferAngleValueGrabHandle mGrabHandle;

        /// <summary>
        /// Offset of the grab handle from the stationary plane
        /// </summary>
        private double mOffsetDistance;

        /// <summary>
        /// Lower limit of the chamfer angle in radians
        /// </summary>
        private double mLowerAngleLimit;

        /// <summary>
        /// Upper limit of the chamfer angle in radians
        /// </summary>
        private double mUpperAngleLimit = 6.283185307179586;
        #endregion
    }
}
