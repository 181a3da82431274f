/*
 * Describes the change-transformation action kind through one shared static instance. That
 * instance is registered under the occurrence change-transformation action name together with
 * OccurrenceTransformationTraitType. It creates CIOChangeTransformationAction objects only for
 * owners that are component instance occurrences.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;

namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    public class CIOChangeTransformationActionType : ActionType
    {
        internal CIOChangeTransformationActionType()
            : base(Interfaces.Names.ActionTypes.ComponentInstanceOccurrence.ChangeTransformationActionType,
                   "ChangeTransformation")
        {
            RegisterTraitType(OccurrenceTransformationTraitType.Instance);
        }

        public override Action NewInstance(IActionOwner owner)
        {
            // An owner of any other type, or a null owner, gets null instead of an action, so
            // callers must check the result.
            if (owner is ComponentInstanceOccurrence)
                return new CIOChangeTransformationAction(owner);
            else
                return null;
        }

        internal static CIOChangeTransformationActionType Instance = new CIOChangeTransformationActionType();
    }
}
