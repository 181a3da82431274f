/*
 * Runs the base linear distance value state with a modifier built by
 * ChamferEqualDistModifier.CreateModifier, and overrides nothing else. The constructor leaves the
 * unit type as the base sets it, and the base's own value limits apply because, unlike the angle
 * state, no limit methods are overridden.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;

using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    public class ChamferEqualDistCommandState : LinearDistanceValueState
    {
        public ChamferEqualDistCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {

        }

        /// <summary>
        /// The data object is passed through unchanged and nothing is copied from it here, so the
        /// created modifier is returned exactly as the factory made it.
        /// </summary>
        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            DistanceModifier mod = null;
            mod = ChamferEqualDistModifier.CreateModifier(freewayDocument, dataForModifier);
            return mod;
        }
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework
