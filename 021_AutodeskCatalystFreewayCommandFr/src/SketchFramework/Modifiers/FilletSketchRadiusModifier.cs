/*
 * Registers a fillet sketch radius modifier under its modifier identifier. The component event
 * sink and the modifier-data setter are overridden with empty bodies, so component events and any
 * incoming DataForModifier are ignored. Everything else, including the shared sketch inference
 * evaluator, comes from FreewaySketchModifier.
 */
using Freeway = Autodesk.Catalyst.Freeway;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework.Modifiers
{
    internal  class FilletSketchRadiusModifier : FreewaySketchModifier
    {
        public FilletSketchRadiusModifier(FreewayDocument doc)
            : base(doc)
        {
            this.UniqueIdentifier = Freeway.Components.FreewayInterfaces.Names.ModifierIdentification.FilletSketchRadiusModifierId;
        }
        #region IFreewayModifierEvenListener
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs cmdEvent)
        {
        }
        #endregion
        #region IFreewayInferenceModifier
        internal override void SetModiferData(Freeway.CommandFramework.Modifiers.DataForModifier modifierData)
        {
        }

        #endregion
    }
}
