using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;

using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.Operands;

using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;

using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;


namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A modifier that can be used to modifier a circle.
    /// </summary>
    internal class CircleDiaModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="document">The document for the modifier.</param>
        /// <param name="center">The center of the circle.</param>
        /// <param name="axis">The axis of the circle.</param>
        internal CircleDiaModifier(FreewayDocument document, Point3d center, Vector3d axis)
            : base(document)
        {
            // Starts at radius zero; the definer is the modifier's only component, so it must be
            // added before any per-component settings are applied.
            mCircleDefiner = new CircleDiaDefiner(this, center, axis, 0.0);
            AddModifierComponent(mCircleDefiner);
            UniqueIdentifier = ModifierIdentification.CircleDiaModifierId;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="document">The document for the modifier.</param>
        /// <param name="center">The center of the circle.</param>
        /// <param name="axis">The axis of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        internal CircleDiaModifier(FreewayDocument document, Point3d center, Vector3d axis, double radius)
            : base(document)
        {
            // The radius is stored here while the public Distance reads and writes the diameter,
            // so CreateModifier halves mDistance before calling this.
            mCircleDefiner = new CircleDiaDefiner(this, center, axis, radius);
            AddModifierComponent(mCircleDefiner);
            UniqueIdentifier = ModifierIdentification.CircleDiaModifierId;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="document">The document for the modifier.</param>
        /// <param name="center">The center of the circle.</param>
        /// <param name="axis">The axis of the circle.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="minRadius">The min radius of the circle.</param>
        internal CircleDiaModifier(FreewayDocument document, Point3d center, Vector3d axis, double radius, double minRadius)
            : base(document)
        {
            mCircleDefiner = new CircleDiaDefiner(this, center, axis, radius);
            // The minimum is set before the definer is registered, so the component is already
            // bounded when first added.
            mCircleDefiner.MinRadius = minRadius;
            AddModifierComponent(mCircleDefiner);

            UniqueIdentifier = ModifierIdentification.CircleDiaModifierId;
        }

        #region DistanceModifier overrides
        /// <summary>
        /// Gets/sets the diameter of the circle.
        /// </summary>
        internal override double Distance
        {
            get
            {
                return mCircleDefiner.Diameter;
            }

            set
            {
                // Only a real change moves the segment point, but graphics refresh and the end
                // event fire on every set, even an equal value.
                if (false == Tol.defaultTol.isEqual(mCircleDefiner.Diameter, value))
                {
                    mCircleDefiner.Diameter = value;
                    // Keeps the drag segment's end on the new circle; without it the handle would
                    // stay at the old size.
                    mCircleDefiner.RecalculateSegmentPoint();
                }

                UpdateGraphics();
                FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
            }
        }

        internal Point3d Center
        {
            get { return mCircleDefiner.Center; }
        }

        /// <summary>
        /// Apply the supplied data to the modifier.
        /// </summary>
        /// <param name="dataForModifier">The data to apply.</param>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            Point3d center;
            Vector3d axis;
            //if we should initialize from a selection
            if (dataForModifier.mInitializeFromSelection && dataForModifier.mSelectionForModifier != null)
            {
                center = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                axis = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;
            }
            else //assume all data is passed in
            {
                center = dataForModifier.mModifierPoint;
                axis = dataForModifier.mModifierVector;
            }

            // Axis is set before Center, matching the selection branch where both come from the
            // same pick normal and point.
            mCircleDefiner.Axis = axis;
            mCircleDefiner.Center = center;

            // Zero or negative means no diameter was supplied, so the current diameter is kept.
            if (dataForModifier.mDistance > 0)
            {
                //set the diameter
                mCircleDefiner.Diameter = dataForModifier.mDistance;
            }

            // mMinDistance is a diameter like mDistance, so it is halved to a radius, e.g. 10
            // becomes 5.
            if (dataForModifier.mMinDistance > 0)
            {
                //set the radius
                mCircleDefiner.MinRadius = dataForModifier.mMinDistance / 2;
            }

            //tell all of the sub-components to use the desired parameters
            foreach (FreewayModifierComponent component in ModifierComponents)
            {
                component.DisplayColor = dataForModifier.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            // Prompt and menu are added only after colours and tooltips are set on every
            // component.
            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);
            UpdateGraphics();
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        /// <summary>
        /// Static method to create a CircleDiaModifier using the passed in data.
        /// </summary>
        /// <param name="document">The document for the modifier.</param>
        /// <param name="dataForModifier">The data to create the modifier from.</param>
        internal static CircleDiaModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            Point3d center;
            Vector3d axis;
            //if we should initialize from a selection
            if (dataForModifier.mInitializeFromSelection && dataForModifier.mSelectionForModifier != null)
            {
                center = dataForModifier.mSelectionForModifier.PickItem.PointWorld;
                axis = dataForModifier.mSelectionForModifier.PickItem.NormalWorld;
            }
            else //assume all data is passed in
            {
                center = dataForModifier.mModifierPoint;
                axis = dataForModifier.mModifierVector;
            }

            CircleDiaModifier newModifier = null;

            // A minimum is applied only when a diameter is also given; with mDistance of zero or
            // less, mMinDistance is ignored and the circle starts at radius zero.
            if (dataForModifier.mDistance > 0)
            {
                if (dataForModifier.mMinDistance > 0)
                {
                    // Both values are diameters halved to radii, e.g. mDistance 20 and
                    // mMinDistance 6 give radius 10 and minimum 3.
                    newModifier = new CircleDiaModifier(document, center, axis, dataForModifier.mDistance / 2, dataForModifier.mMinDistance / 2);
                }
                else
                {
                    newModifier = new CircleDiaModifier(document, center, axis, dataForModifier.mDistance / 2);
                }
            }
            else
            {
                newModifier = new CircleDiaModifier(document, center, axis);
            }
            //set the reference bounds
            if (dataForModifier.mReferenceBounds != null)
            {
                newModifier.ReferenceBounds = dataForModifier.mReferenceBounds;
            }
            //tell all of the sub-components to use the desired parameters
            foreach (FreewayModifierComponent component in newModifier.ModifierComponents)
            {
                component.DisplayColor = dataForModifier.mModifierDisplayColor;
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            // Unlike SetModiferData, creation also applies inferencing, dimension display and
            // component inference types.
            newModifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            newModifier.DisplayDim = dataForModifier.mEnableDimensions;
            newModifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            FreewayHUDModifier.AddHUDPromptAndMenu(newModifier, dataForModifier);
            return newModifier;
        }
        #endregion
        internal override List<InferenceSolver> GetUserDefinedInferenceSolvers(FreewayModelInferenceEvaluator evaluator)
        {
            // Returns null rather than an empty list when there is no definer.
            if (mCircleDefiner != null)
            {
                return new List<InferenceSolver>()
                {
                    new FreewayInferenceUserDefinedSolver(evaluator, mCircleDefiner)
                };
            }
            return null; 
        }

        internal override Rectangle Occupied2DArea()
        {
            return mCircleDefiner.GetOccupied2DArea();
        }

        public void AddModifierTemporaryDisplay(Group topNode)
        {
            // The dimension graphics are added to topNode only while dimension display is on.
            if (DisplayDim)
            {
                mCircleDefiner.UpdateDimension(topNode);
            }
        }

        private CircleDiaDefiner mCircleDefiner;
    }
}
