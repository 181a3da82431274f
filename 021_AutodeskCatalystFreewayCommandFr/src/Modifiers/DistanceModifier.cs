using System.Linq;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Abstract class for a modifier which involves grabbing and dragging a grab handle
    /// to get various dimensional values
    /// </summary>
    public abstract class DistanceModifier : FreewayModelInferenceModifier
    {
        /// <summary>
        /// Backing store for subclasses; RectangularPatternCountModifier reads and writes the count
        /// through Distance instead.
        /// </summary>
        protected double mDistance;

        /// <summary>
        /// Gets or sets the Distance
        /// </summary>
        internal abstract double Distance { get; set; }

        #region Freeway Modifier Overrides
        /// <summary>
        /// Create a new instance of the Distance Modifier
        /// </summary>
        internal DistanceModifier(Autodesk.Catalyst.Freeway.PlugIns.Objects.FreewayDocument doc)
            : base(doc)
        {
        }

        /// <summary>
        /// Off by default; subclasses that can move their dimension anchor override this to return
        /// true.
        /// </summary>
        internal virtual bool SupportsReanchoring
        {
            get { return false; }
        }

        /// <summary>
        /// Get the events from the component
        /// </summary>
        /// <param name="sender">The component which the event is a part of</param>
        /// <param name="modifierEventArgs">The context for the event</param>

        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            // Only Changing and End are forwarded; any other component context raises no modifier
            // event.
            switch (modifierEventArgs.mArgContext)
            {
                case ModifierComponentEventArgs.ArgContext.Changing:
                    // The snapped selection is passed through so listeners can tell what the drag
                    // snapped to.
                    FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChanging, modifierEventArgs.mSnappedSelection));
                    break;
                case ModifierComponentEventArgs.ArgContext.End:
                    FireModifierEvent(new DistanceModifierEvents(DistanceModifierEvents.ArgContext.DistanceChangeEnd, modifierEventArgs.mSnappedSelection));
                    break;
            }
        }
        #endregion
    }
}
