using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework
{ 
    /// <summary>
    /// The implementation of command states for commands that modify a Freeform CircleBody
    /// </summary>
    public class CircleDiaValueCommandState : LinearDistanceValueState
    {
        /// <summary>
        /// Adds nothing beyond the base. Units and limits come from LinearDistanceValueState.
        /// </summary>
        public CircleDiaValueCommandState(Application app, FreewayCmdInteractor interactor) : base(app, interactor)
        {
        }

        //---- Begin Modifiers.DistanceModifier Virtual Override Method Polymorphism

        override protected Modifiers.DistanceModifier ModifierCreator(FreewayDocument freewayDocument, Modifiers.DataForModifier dataForModifier)
        {
            Modifiers.DistanceModifier result = null;
            // Only the modifier differs from LinearDistanceValueState. The circle diameter handle
            // is created here.
            result = CircleDiaModifier.CreateModifier(freewayDocument, dataForModifier);
            return result;
        }
        //---- End Modifiers.DistanceModifier Virtual Override Method Polymorphism

    }
}
