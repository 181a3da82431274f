/*
 * Drives a fillet radius from one linear grab handle that is dragged along a direction. In radius
 * mode the handle's dragged distance is an offset added to InitRadius. In angle mode the dragged
 * distance is converted to a radius through the fillet's angle, and the handle moves only one way.
 * CreateModifier builds and configures a new instance and SetModiferData reconfigures a live one;
 * both must set InitAngle, InitRadius and the mode before the distance, because Distance reads
 * them. Dimensions, screen area and inference solving all come from the handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Modifiers.Graphics;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    internal class FilletRadiusModifier : DistanceModifier, IDisplaysTemporaryModifierGraphics
    {
        /// <summary>
        /// Chooses how Distance maps to the handle's dragged distance and whether the handle may
        /// move both ways; change it through FilletHandleInitType to keep those two in step.
        /// </summary>
        private DataForModifier.FilletHandleInitType mInitType;
        /// <summary>
        /// Used only in angle mode, where it is halved and passed to Math.Cos, so it is in radians.
        /// </summary>
        private double mInitAngle;
        /// <summary>
        /// Base radius: in radius mode Distance is this plus the dragged offset, and in angle mode
        /// SetModiferData derives the handle's starting drag from it.
        /// </summary>
        private double mInitRadius;

        /// <summary>
        /// Declared as the base handle type but holds the FilletRadiusLinearGrabHandle made in the
        /// constructor.
        /// </summary>
        private LinearGrabHandle mDistanceGrabHandle;

        internal FilletRadiusModifier(FreewayDocument document, Point3d initialPos, Vector3d direction, DataForModifier.LeadingReference leadingReference, DataForModifier.FilletHandleInitType initType)
            : base(document)
        {
            mInitType = initType;
            mDistanceGrabHandle = new FilletRadiusLinearGrabHandle(this, initialPos, direction);
            // Angle mode allows only one-way dragging and every other mode allows both directions;
            // the FilletHandleInitType setter repeats this rule.
            if ((int)initType == (int)DataForModifier.FilletHandleInitType.Init_Using_Angle)
            {
                mDistanceGrabHandle.BiDirectionalChange = false;
            }
            else
            {
                mDistanceGrabHandle.BiDirectionalChange = true;
            }
            mDistanceGrabHandle.LeadingReference = leadingReference;

            AddModifierComponent(mDistanceGrabHandle);
            UniqueIdentifier = Components.FreewayInterfaces.Names.ModifierIdentification.FilletRadiusModifierId;
        }
        public double InitAngle
        {
            get
            {
                return mInitAngle;
            }
            set
            {
                mInitAngle = value;
            }
        }

        public double InitRadius
        {
            get
            {
                return mInitRadius;
            }
            set
            {
                mInitRadius = value;
            }
        }

        public DataForModifier.FilletHandleInitType FilletHandleInitType
        {
            get
            {
                return mInitType;
            }
            set
            {
                mInitType = value;
                if ((int)mInitType == (int)DataForModifier.FilletHandleInitType.Init_Using_Angle)
                {
                    mDistanceGrabHandle.BiDirectionalChange = false;
                }
                else
                {
                    mDistanceGrabHandle.BiDirectionalChange = true;
                }
            }
        }

        internal override double Distance
        {
            get
            {
                // Angle mode: radius = drag × cos(a/2) / (1 − cos(a/2)). With a = π/2, cos(π/4) ≈
                // 0.7071, so a drag of 4.142 gives 4.142 × 0.7071 / 0.2929 ≈ 10.
                if ((int)mInitType == (int)DataForModifier.FilletHandleInitType.Init_Using_Angle)
                {
                    return mDistanceGrabHandle.DraggedDistance * Math.Cos(mInitAngle / 2) / (1 - Math.Cos(mInitAngle / 2));
                }
                else
                {
                    // Radius mode treats the drag as an offset: InitRadius 5 with a drag of 2
                    // gives 7, and a drag of −2 gives 3.
                    return mInitRadius + mDistanceGrabHandle.DraggedDistance;
                }

            }
            set
            {
                if ((int)mInitType == (int)DataForModifier.FilletHandleInitType.Init_Using_Angle)
                {
                    // Inverse of the getter: a radius of 10 at a = π/2 becomes a drag of 10 ×
                    // 0.2929 / 0.7071 ≈ 4.142.
                    if (!(Tol.defaultTol.isEqual(mDistanceGrabHandle.DraggedDistance, value)))
                    {
                        mDistanceGrabHandle.DraggedDistance = value * (1 - Math.Cos(mInitAngle / 2)) / Math.Cos(mInitAngle / 2);
                    }
                }
                else
                {
                    // A radius of 7 with InitRadius 5 stores a drag of 2.
                    mDistanceGrabHandle.DraggedDistance = value - mInitRadius;
                }
                // Graphics are refreshed in both modes, even when no write happened.
                UpdateGraphics();
            }
        }

        internal override void SetModiferData(DataForModifier dataForModifier)
        {
            Point3d point = dataForModifier.mModifierPoint;
            Vector3d normal = dataForModifier.mModifierVector;
            // The direction is flipped before the handle receives it.
            if (dataForModifier.mReverseNormal == true)
            {
                normal = normal * -1.0;
            }

            this.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;

            this.mDistanceGrabHandle.SetPositionAndDirection(point, normal);
            // This offset from InitRadius holds only for the non-in-line types. The in-line branch below
            // overwrites it.
            this.mDistanceGrabHandle.DraggedDistance = dataForModifier.mDistance - dataForModifier.mFilletInitRadius;
            this.mDistanceGrabHandle.LeadingReference = dataForModifier.mLeadingReference;

            // Assigns the field rather than the FilletHandleInitType property, so the handle's
            // BiDirectionalChange keeps its earlier setting.
            this.mInitType = dataForModifier.mFilletHandleInitType;
            this.InitAngle = dataForModifier.mFilletInitAngle;
            this.InitRadius = dataForModifier.mFilletInitRadius;
            this.DisplayDim = dataForModifier.mEnableDimensions;
            // In angle mode the starting drag comes from InitRadius alone and mDistance is
            // ignored: InitRadius 10 at π/2 gives a drag of about 4.142, which Distance reads back
            // as 10.
            if ((int)mInitType == (int)DataForModifier.FilletHandleInitType.Init_Using_Angle)
            {
                this.mDistanceGrabHandle.DraggedDistance = this.InitRadius * (1 - Math.Cos(mInitAngle / 2)) / Math.Cos(mInitAngle / 2);
            }

            foreach (FreewayModifierComponent modifierComponent in this.ModifierComponents)
            {
                modifierComponent.DisplayColor = dataForModifier.mModifierDisplayColor;
                modifierComponent.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            FreewayHUDModifier.AddHUDPromptAndMenu(this, dataForModifier);

            // Graphics are refreshed before DistanceChangeEnd is raised.
            this.UpdateGraphics();
            FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
        }

        internal static FilletRadiusModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            Point3d point = dataForModifier.mModifierPoint;
            Vector3d normal = dataForModifier.mModifierVector;
            if (dataForModifier.mReverseNormal == true)
            {
                normal = normal * -1.0;
            }

            // The constructor already applies the mode. Position and direction always come from
            // the explicit point and vector, not from a selection.
            FilletRadiusModifier modifier = new FilletRadiusModifier(document, point, normal,
                                    dataForModifier.mLeadingReference, dataForModifier.mFilletHandleInitType);

            modifier.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            // InitAngle and InitRadius must be set before Distance is assigned below, because its
            // setter converts using them.
            modifier.InitAngle = dataForModifier.mFilletInitAngle;
            modifier.InitRadius = dataForModifier.mFilletInitRadius;
            // Reassigning the mode through the property re-applies the BiDirectionalChange rule.
            modifier.FilletHandleInitType = dataForModifier.mFilletHandleInitType;
            modifier.DisplayDim = dataForModifier.mEnableDimensions;
            modifier.Distance = dataForModifier.mDistance;

            // In radius mode the distance is then reset to InitRadius, which leaves a drag of
            // zero: with InitRadius 5 and mDistance 8 the drag goes to 3 and then back to 0. Only
            // this mode refreshes graphics and raises DistanceChangeEnd during creation.
            if (dataForModifier.mFilletHandleInitType == DataForModifier.FilletHandleInitType.Init_Using_Radius)
            {
                modifier.Distance = dataForModifier.mFilletInitRadius;
                modifier.UpdateGraphics();
                modifier.FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, null));
            }

            foreach (FreewayModifierComponent modifierComponent in modifier.ModifierComponents)
            {
                modifierComponent.DisplayColor = dataForModifier.mModifierDisplayColor;
                modifierComponent.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            // Inference settings are applied on creation but not in SetModiferData.
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            FreewayHUDModifier.AddHUDPromptAndMenu(modifier, dataForModifier);
            return modifier;
        }

        internal override List<InferenceSolver> GetUserDefinedInferenceSolvers(FreewayModelInferenceEvaluator evaluator)
        {
            // Returns a one-element list wrapping the handle as a user-defined solver, or null
            // when there is no handle.
            if (this.mDistanceGrabHandle != null)
            {
                return new List<InferenceSolver>() { new FreewayInferenceUserDefinedSolver(evaluator, mDistanceGrabHandle as IImplementsInferenceUserDefinedSolver) };
            }
            return null;
        }

        public void AddModifierTemporaryDisplay(Autodesk.Catalyst.Components.Display.Scene.Group topNode)
        {
            // The dimension is drawn only while DisplayDim is on.
            if( this.DisplayDim )
                mDistanceGrabHandle.UpdateDimension(topNode);
        }

        internal override System.Drawing.Rectangle Occupied2DArea()
        {
            return mDistanceGrabHandle.GetOccupied2DArea();
        }
    }
}
