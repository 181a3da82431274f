using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.ExpressionParser.ParserNodes;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.UI.CommonResources.Commands;
using Autodesk.Catalyst.UI.CommonResources.Commands;

using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Environments;
using Autodesk.Catalyst.Components.Environments.BodyEnvironment;
using Autodesk.Catalyst.Components.ExpressionParser;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Inferencing.Events;
using Autodesk.Catalyst.Components.Inferencing.Inferences;
using Autodesk.Catalyst.Components.Inferencing.Tracking;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles.Color;
using Autodesk.Catalyst.FreewayResources.LocalizedStrings;
using Autodesk.Catalyst.Freeway.CommandFramework.Inferencing;
using Autodesk.Catalyst.Freeway.CommandFramework.SelectionManagement;
using Autodesk.Catalyst.Freeway.CommandFramework.SketchFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.UndoRedo;
using Autodesk.Catalyst.Freeway.CommandFramework.UndoRedo.ComponentActions;
using Autodesk.Catalyst.Freeway.CommandFramework.Utility;
using Autodesk.Catalyst.Freeway.CommandFramework.Utility.Translations;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil.Graphics;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FITag.ModelObjects;
using Autodesk.Catalyst.Freeway.Components.FiModeling.Analysis;
using Autodesk.Catalyst.Freeway.Components.FiModeling.Constants;
using Autodesk.Catalyst.Freeway.Components.FiModeling.Information;
using Autodesk.Catalyst.Freeway.Components.FiModeling.Utilities.Pos;
using Autodesk.Catalyst.Freeway.Components.FIModeling.Objects;
using Autodesk.Catalyst.Freeway.Components.FIModeling.ModelingPart;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.API;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Attributes;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Evaluation;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Events;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Objects.ModelObjects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Persistence;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;
using Autodesk.Catalyst.Freeway.FreewayResources.LocalizedStrings;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects.Adorners;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Constants;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Controls;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.Extensions;
using Autodesk.Catalyst.Freeway.UI.Controls.Common.SelectOther;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu;
using Autodesk.Catalyst.Freeway.UI.Controls.MarkingMenu.ActionMapping;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.UI.CommandFramework.Properties;


namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// <summary>
    /// Command state for the equal-distance chamfer. It reuses LinearDistanceValueState unchanged
    /// and only chooses which modifier is built.
    /// </summary>
    public class ChamferEqualDistCommandState : LinearDistanceValueState
    {
        public ChamferEqualDistCommandState(Autodesk.Catalyst.Components.Framework.Objects.Application app, FreewayCmdInteractor interactor)
            : base(app, interactor)
        {

        }

        /// <summary>
        /// Factory hook called by the base state. It returns whatever
        /// ChamferEqualDistModifier.CreateModifier produces, so a null result is passed straight
        /// through to the base state.
        /// </summary>
        protected override DistanceModifier ModifierCreator(FreewayDocument freewayDocument, DataForModifier dataForModifier)
        {
            DistanceModifier mod = null;
            mod = ChamferEqualDistModifier.CreateModifier(freewayDocument, dataForModifier);
            return mod;
        }
    }
} // namespace Autodesk.Catalyst.Freeway.CommandFramework
