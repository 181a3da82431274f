/*
 * Defines a position modifier that adds nothing beyond its FreewayModifier base: the constructor
 * passes the document to the base class, incoming modifier component events are received and
 * ignored, and modifier data handed to it is accepted and discarded.
 */
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.FreewayObjects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.CommandFramework.HUDControls;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Inferencing;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Styles;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class FreewayPositionModifier : FreewayModifier
    {
        /// <summary>
        /// The document goes only to the base constructor, since this class keeps no state of its
        /// own.
        /// </summary>
        public FreewayPositionModifier(FreewayDocument doc)
            : base(doc)
        {

        }

        #region event handling

        /// <summary>
        /// Every modifier component event returns here at once, so no event changes anything in
        /// this class.
        /// </summary>
        internal override void ModifierComponentEventSink(object sender, ModifierComponentEventArgs modifierEventArgs)
        {
            return;
        }
        #endregion


        #region IFreewayModifier Members

        /// <summary>
        /// The passed data is not kept, so calling this has no effect on the modifier.
        /// </summary>
        internal override void SetModiferData(DataForModifier dataForModifier)
        {

        }

        #endregion

    }
}
