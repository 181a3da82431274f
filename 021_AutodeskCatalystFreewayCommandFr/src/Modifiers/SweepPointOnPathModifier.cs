using System.Collections.Generic;

using Autodesk.Catalyst.Components.Display.Scene;

using Autodesk.Catalyst.Components.Framework.Objects;
// Resharper disable RedundantUsingDirective

// ReSharper restore RedundantUsingDirective

using Autodesk.Catalyst.Freeway.PlugIns.Objects;


using Curve3d = Autodesk.Catalyst.Components.Core.Math.Curve3d;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// ***********************************************************************
    /// <summary>
    ///	This is the Point-on-path modifier used by the sweep tool. Unlike 
    /// PointOnSpineModifier, it does not allow user to rotate the input
    /// curves.  Its grab handle cannot rotate the contour -- it only shows an
    /// arrow along with the origin.
    /// </summary>
    /// ***********************************************************************
    public class SweepPointOnPathModifier : PointOnPathModifier
    {

        internal SweepPointOnPathModifier(FreewayDocument document,
                            List<Curve3d> inputCurves, bool fullPath)
            : base(document, inputCurves, fullPath)
        {
        }


        public static FreewayModifier CreateModifier
                            (FreewayDocument document, DataForModifier dataForModifier)
        {
            // The factory receives the base data type, and only the input curves, full-path flag
            // and composite flag are read from the path-specific data here.
            DataForPointOnPathModifier pathData = dataForModifier as DataForPointOnPathModifier;
            // TreatCurvesAsComposite is set in the object initializer, which runs after the base
            // constructor has finished.
            var modifier = new SweepPointOnPathModifier
                (document, pathData.mInputCurves, pathData.mFullPath)
            {
                TreatCurvesAsComposite = pathData.mConsiderCurvesAsComposite
            };

            // Every component gets the same tooltip identifier, so hovering any part of the handle
            // shows the command's single tooltip.
            foreach (FreewayModifierComponent component in modifier.ModifierComponents)
            {
                // The tooltip will be for the entire command (the same for all modifier components), so assigning
                // this way instead of adding to GlyphComponent.mToolTipMap
                component.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }

            return modifier;
        }

        /// <summary>
        /// This override is what makes the sweep variant differ from the base: it swaps in a handle
        /// that draws only an arrow and offers no contour rotation.
        /// </summary>
        protected override PointOnPathGrabHandle CreatePointOnPathHandle(FreewayHUDModifier modifier, List<Curve3d> inputCurves)
        {
            return new SweepPointOnPathGrabHandle(modifier, inputCurves);
        }
    }




    /// ***********************************************************************
    /// <summary>
    /// The UI for position and orientation of a 3D position point.  This class 
    /// lets the user start creating lines from any point along the 
    /// given path curves.
    /// </summary>
    /// ***********************************************************************
    public class SweepPointOnPathGrabHandle : PointOnPathGrabHandle
    {
        internal SweepPointOnPathGrabHandle
                    (FreewayHUDModifier modifier, List<Curve3d> inputCurves)
                    : base(modifier, inputCurves)
        {
        }


        /// <summary>
        /// Clearing first keeps redraws from stacking a second arrow on top of the old nodes for
        /// this component.
        /// </summary>
        protected override void UpdateGraphicalRepresentation()
        {
            ClearNodesForThisComponent();

            // The cache is cast with "as", so CreateGraphicalRepresentation relies on
            // GraphicsCache really being a Group.
            CreateGraphicalRepresentation(FwModifier.GraphicsCache as Group);
        }


        /// <summary>
        /// Only the arrow is built here, with no rotation geometry, so the user can move the point
        /// along the path but cannot turn it.
        /// </summary>
        protected override void CreateGraphicalRepresentation(Group topNode)
        {
            // UserData ties the scene node back to this handle, so whatever reads UserData from a
            // picked node can reach the handle.
            var axisNode = new Group(topNode._StorageProvider) { UserData = this };
            // CreateArrow takes the group by ref, so it may replace the group before it is
            // attached.
            CreateArrow(ref axisNode);
            topNode.AddNode(axisNode);
        }
    }
}
