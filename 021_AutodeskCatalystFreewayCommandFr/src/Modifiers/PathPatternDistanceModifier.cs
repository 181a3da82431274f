/*
 * Provides a point-on-path modifier for a path pattern's distance, whose handle is a
 * PathPatternDistanceGrabHandle made by overriding the base handle factory. CreateModifier builds
 * it from point-on-path data and treats the input curves as one composite path.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
	/// <summary>
	/// Path Distance Modifier
	/// </summary>
	public class PathPatternDistanceModifier : PointOnPathModifier, IDisplaysTemporaryModifierGraphics
	{
        internal PathPatternDistanceModifier(FreewayDocument document, List<Curve3d> inputCurves, bool fullPath)
            : base(document, inputCurves, fullPath)
		{
		}

        /// <summary>
        /// Expects dataForModifier to be a DataForPointOnPathModifier; its tooltip identifier is
        /// copied to each component.
        /// </summary>
        public static FreewayModifier CreateModifier(FreewayDocument document, DataForModifier dataForModifier)
        {
            DataForPointOnPathModifier dataForPointOnPathModifier = dataForModifier as DataForPointOnPathModifier;
            PathPatternDistanceModifier modifier = new PathPatternDistanceModifier(document, dataForPointOnPathModifier.mInputCurves, dataForPointOnPathModifier.mFullPath);
           modifier.TreatCurvesAsComposite = true;
            foreach (FreewayModifierComponent frm in modifier.ModifierComponents)
            {
                frm.ToolTipIdentifier = dataForModifier.mToolTipIdentifier;
            }
            return modifier;
        }

		public void Flip()
		{
			this.PathPatternDistanceGrabHandle.Flip();
		}

		/// <summary>
		/// Null when the base class holds a handle of another type.
		/// </summary>
		public PathPatternDistanceGrabHandle PathPatternDistanceGrabHandle
		{
			get
			{
				return mPointOnPathGrabHandle as PathPatternDistanceGrabHandle;
			}
		}

        #region IDisplaysTemporaryModifierGraphics Members

        /// <summary>
        /// Adds the base temporary graphics, then the HUD distance dimension only while DisplayDim
        /// is set.
        /// </summary>
        public void AddModifierTemporaryDisplay(Group topNode)
        {
            base.AddModifierTemporaryDisplay(topNode);
            if (DisplayDim)
            {
                PathPatternDistanceGrabHandle.UpdateDimension(topNode);
            }
        }
        #endregion

        /// <summary>
        /// Overrides the base factory so the handle is a PathPatternDistanceGrabHandle, which the
        /// PathPatternDistanceGrabHandle property casts to.
        /// </summary>
        protected override PointOnPathGrabHandle CreatePointOnPathHandle(FreewayHUDModifier modifier, List<Curve3d> inputCurves)
        {
            return (new PathPatternDistanceGrabHandle(modifier, inputCurves));
        }

	}
}
