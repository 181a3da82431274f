/*
 * Defines the action that changes a component instance occurrence's transformation, shown with the
 * move icon. It counts as valid only when one of its action traits currently holds an
 * OccurrenceTransformationTrait and the base action is valid too.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
using Resources = Autodesk.Catalyst.Components.Annotations.PlugIn.Statics;

namespace Autodesk.Catalyst.Components.Annotations.Actions
{
    public class CIOChangeTransformationAction : Action
    {
        public CIOChangeTransformationAction(IActionOwner owner) : base(owner) { }

        public override ActionType Type
        {
            get { return CIOChangeTransformationActionType.Instance; }
        }

        public override System.Drawing.Bitmap DisplayImage
        {
            get { return Resources.IconMove; }
        }

        public override bool Valid
        {
            get
            {
                bool withRequiredTrait = false;
                // The loop stops at the first matching trait. With no action traits, nothing
                // matches and Valid is false.
                foreach (ActionTrait actionTrait in ActionTraits)
                {
                    if (actionTrait.CurrentTrait is OccurrenceTransformationTrait)
                    {
                        withRequiredTrait = true;
                        break;
                    }
                }

                // The non-short-circuit & means base.Valid is still evaluated even when no trait
                // matched.
                return withRequiredTrait & base.Valid;
            }
        }
    }
}
