using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// A linear distance modifier whose handle also ends a feature up to an entity or through
    /// all.
    /// </summary>
    internal class TerminationsModifier : LinearDistanceModifier
    {
        internal TerminationsModifier(FreewayDocument document, Point3d initialPos, Vector3d direction, DataForModifier.LeadingReference leadingReference)
            : base(document, initialPos, direction, leadingReference)
        {
        }

        internal override LinearGrabHandle CreateLinearGrabHandle(Point3d initialPos, Vector3d direction)
        {
            return new TerminationsGrabHandle(this, initialPos, direction);
        }

        internal TerminationType TerminationType
        {
            get { return (mDistanceGrabHandle as TerminationsGrabHandle).TerminationType; }
            set
            {
                (mDistanceGrabHandle as TerminationsGrabHandle).TerminationType = value;
                UpdateGraphics();
            }
        }

        /// <summary>
        /// A terminations modifier set up from the data as a linear distance modifier is.
        /// </summary>
        internal static new TerminationsModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            TerminationsModifier modifier = new TerminationsModifier(document, dataForModifier.mModifierPoint,
                dataForModifier.mModifierVector, dataForModifier.mLeadingReference);
            modifier.InferencingEnabled = dataForModifier.mEnableInferencing;
            modifier.EnableModifierComponentInferenceTypes(dataForModifier.mModifierComponentInferenceType);
            modifier.SetModiferData(dataForModifier);
            return modifier;
        }
    }
}
