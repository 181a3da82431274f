/*
 * Reuses the linear drag handle to edit a unitless scale factor that grows exponentially with the
 * drag: Distance is 2 raised to the dragged distance. Instances are made only through
 * CreateModifier. It uses the explicit point and vector, ignores the selection, the normal
 * reversal and mDistance, and leaves the handle at its default drag.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    internal class ScalarModifier : LinearDistanceModifier
    {
        private ScalarModifier(FreewayDocument document, Point3d initialPos, Vector3d direction, DataForModifier.LeadingReference leadingReference)
            : base(document, initialPos, direction, leadingReference)
        {
        }

        internal static ScalarModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            Point3d point = dataForModifier.mModifierPoint;
            Vector3d normal = dataForModifier.mModifierVector;
            ScalarModifier modifier = new ScalarModifier(document, point, normal, dataForModifier.mLeadingReference);

            modifier.mDisplayScaleFactor = dataForModifier.mDisplayScalingFactor;
            modifier.BiDirectionalChange = !dataForModifier.mPositiveValuesOnly;
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            modifier.DisplayDim = dataForModifier.mEnableDimensions;
            modifier.mbEnableDragByMove = dataForModifier.mEnableDragByMove;

            foreach (FreewayModifierComponent modifierComponent in modifier.ModifierComponents)
            {
                modifierComponent.DisplayColor = dataForModifier.mModifierDisplayColor;
                modifierComponent.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);

            FreewayHUDModifier.AddHUDPromptAndMenu(modifier, dataForModifier);
            return modifier;
        }

        internal override double Distance
        {
            get
            {
                // A drag of 3 gives 8, a drag of 0 gives 1, and a drag of −1 gives 0.5.
                return Math.Pow(2, mDistanceGrabHandle.DraggedDistance);
            }
            set
            {
                // Negative values are ignored and graphics are not refreshed. Any other value is
                // stored as its base-2 logarithm, so 8 stores a drag of 3.
                if (value >= 0)
                {
                    mDistanceGrabHandle.DraggedDistance = Math.Log(value, 2);
                    UpdateGraphics();
                }
            }
        }

        internal override UnitType UnType
        {
            get { return UnitType.UnitScalar; }
        }
    }
}
