using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Modifier to calculate the chamfer distance value based on the direction 
    /// to pull the modifier and the equal offset plane against which the chamfer
    /// distance value needs to be calculated.
    /// 
    /// </summary>
    class ChamferEqualDistModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">Document the modifier will be created in.</param>
        /// <param name="initialPos">Initial position of the modifier</param>
        /// <param name="direction">Pulling direction of the modifier</param>
        /// <param name="distance">Distance from initial position of the modifier</param>
        internal ChamferEqualDistModifier(FreewayDocument document, Point3d initialPos,
                                              Vector3d direction, double distance,
                                              DataForModifier.LeadingReference leadingReference)
            : base(document)
        {
            // Only one grab handle is used, and it allows only one-sided change until
            // SetModiferData reads the positive-only flag.
            mDistanceGrabHandle = new ChamferEqualDistLinearGrabHandle(this, initialPos, direction);
            mDistanceGrabHandle.BiDirectionalChange = false;
            mDistanceGrabHandle.LeadingReference = leadingReference;
            AddModifierComponent(mDistanceGrabHandle);
            UniqueIdentifier = Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names.ModifierIdentification.ChamferEqualDistModifierId;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Reference direction 1 of the equal offset plane for the chamfer
        /// grab handle.
        /// </summary>
        public Vector3d ReferenceDirection1
        {
            get { return mDistanceGrabHandle.ReferenceDirection1; }
            set { mDistanceGrabHandle.ReferenceDirection1 = value; }
        }

        /// <summary>
        /// Reference direction 2 of the equal offset plane for the chamfer
        /// grabhandle.
        /// </summary>
        public Vector3d ReferenceDirection2
        {
            get { return mDistanceGrabHandle.ReferenceDirection2; }
            set { mDistanceGrabHandle.ReferenceDirection2 = value; }
        }

        internal override double Distance
        {
            get
            {
                //find the current distance in the plane
                double currDistance = mDistanceGrabHandle.DraggedDistance;
                //Compute the component of the distance along the dragging direction
                Vector3d dragDir = mDistanceGrabHandle.DragDirection;
                Vector3d normExtnDir = dragDir.normal();
                // The handle's dragged distance is the projection along the drag direction, so
                // dividing by the cosine to reference direction 1 gives the in-plane distance. For
                // example, a drag of 0.5 at 60 degrees gives 1.0. A perpendicular drag divides by
                // zero.
                return currDistance/normExtnDir.dotProduct(ReferenceDirection1.normal());
            }
            
            set
            {
                // This is the inverse of the getter. A distance of 1.0 at 60 degrees stores a
                // dragged distance of 0.5, so reference direction 1 must already be set.
                mDistanceGrabHandle.DraggedDistance = value * mDistanceGrabHandle.DragDirection.normal().dotProduct(ReferenceDirection1.normal());
                UpdateGraphics();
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
            
            Point3d mModifierPosition = dataForModifier.mModifierPoint;
            Vector3d mModifierDirection = dataForModifier.mModifierVector;

            // Reverse the modifier direction if required.
            if (dataForModifier.mReverseNormal)
            {
                // The local names shadow no fields; the direction is flipped before it is passed
                // to the handle.
                mModifierDirection = mModifierDirection * (-1);
            }

            mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;

            // Set the position and direction values on the grab handle.
            mDistanceGrabHandle.SetPositionAndDirection(mModifierPosition, mModifierDirection);

            // Set the rederence direction values on the grab handle.
            mDistanceGrabHandle.ReferenceDirection1 = dataForModifier.mChamferRefereceDirection1;
            // The reference directions must be set before Distance, because the Distance setter
            // projects onto reference direction 1.
            mDistanceGrabHandle.ReferenceDirection2 = dataForModifier.mChamferRefereceDirection2;
            
            // Set distance and dimension values.
            Distance = dataForModifier.mDistance;
            DisplayDim = dataForModifier.mEnableDimensions;

            // Set inferencing and supporting properties.
            InferencingEnabled = dataForModifier.mEnableInferencing;
            // Allowing only positive values turns off two-way change on the handle.
            mDistanceGrabHandle.BiDirectionalChange = !dataForModifier.mPositiveValuesOnly;
            mDistanceGrabHandle.LeadingReference = dataForModifier.mLeadingReference;

            // Set graphics and tool tip info
            foreach (FreewayModifierComponent component in ModifierComponents)
            {
                component.DisplayColor = dataForModifier.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);

            UpdateGraphics();
            // The end-of-change event makes listeners read the restored value as if a drag had
            // just finished.
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        /// <summary>
        /// Used to support user defined inferences for this modifier.
        /// </summary>
        /// <param name="evaluator">Evaluator to support inferencing.</param>
        internal override List<InferenceSolver> GetUserDefinedInferenceSolvers(FreewayModelInferenceEvaluator evaluator)
        {
            if (mDistanceGrabHandle != null)
            {
                List<InferenceSolver> localSolvers = new List<InferenceSolver>
                    {new FreewayInferenceUserDefinedSolver(evaluator, mDistanceGrabHandle)};
                return localSolvers;
            }
            return null;
        }

        /// <summary>
        /// Creates an instance of the modifier in the provided document.
        /// This is the only valid way to create instances of modifiers.
        /// </summary>
        /// <param name="document">Document that the modifier will be created in.</param>
        /// <param name="dataForModifier">Cached modifier data</param>
        /// <returns>The new modifier</returns>
        internal static ChamferEqualDistModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            Point3d modifierPosition = dataForModifier.mModifierPoint;
            Vector3d modifierDirection = dataForModifier.mModifierVector;

            // Reverse the modifier direction if required.
            if (dataForModifier.mReverseNormal)
            {
                modifierDirection = modifierDirection * (-1);
            }

            // Create the modifier.
            ChamferEqualDistModifier modifier = new ChamferEqualDistModifier(document, modifierPosition,
                                                                             modifierDirection, 
                                                                             dataForModifier.mDistance,
                                                                             dataForModifier.mLeadingReference);

            modifier.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            modifier.DisplayDim = dataForModifier.mEnableDimensions;
            
            // Set the rederence direction values on the grab handle.
            modifier.ReferenceDirection1 = dataForModifier.mChamferRefereceDirection1;
            // These must come before modifier.Distance below for the same projection reason; the
            // distance given to the constructor is not applied there.
            modifier.ReferenceDirection2 = dataForModifier.mChamferRefereceDirection2;
            
            modifier.Distance = dataForModifier.mDistance;

            // Set graphics and tool tip info
            foreach (FreewayModifierComponent component in modifier.ModifierComponents)
            {
                component.DisplayColor = dataForModifier.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            // Inference types are enabled only at creation; SetModiferData does not touch them.
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);

            FreewayHUDModifier.AddHUDPromptAndMenu(modifier, dataForModifier);

            return modifier;
        }

        /// <summary>
        /// Method to call in addition to AddTempNodesToTopNode in the IDisplaysTemporaryModifierGraphics
        /// interface to create the 3D graphics for the temporary display
        /// </summary>
        /// <param name="topNode">
        /// The node in which to add the temporary display
        /// </param>
        public void AddModifierTemporaryDisplay(Group topNode)
        {
            if (DisplayDim)
                mDistanceGrabHandle.UpdateDimension(topNode);
        }

        /// <summary>
        /// This implementation is derived from the base class.
        /// </summary>
        /// <returns></returns>
        internal override Rectangle Occupied2DArea()
        {
            return mDistanceGrabHandle.GetOccupied2DArea();
        }

        /// <summary>
        /// Grab handle used to drag the chamfer distance
        /// </summary>
        private ChamferEqualDistLinearGrabHandle mDistanceGrabHandle;
        #endregion
    }
}
