/*
 * Turns a selected sketch spline into a single measure entry. ComputeTag casts the shared sketch
 * geometry to SketchSpline and, if that works, builds a curve tag from its Curve3d.
 * ComputeEntityInformation adds the spline's length, rounded to three decimals, under the Curve
 * group. It reads mSplineCurve without a check, so ComputeTag must already have run on a spline
 * sketch.
 */
namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure
{
    #region Using Directives

    using System;
    using System.Diagnostics;

    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
    using Autodesk.Catalyst.Freeway.Components.FITag;
    using Autodesk.Catalyst.Freeway.Components.FIUtility;
    using Autodesk.Catalyst.Freeway.PlugIns.Objects;
    using Autodesk.Catalyst.UI.CommonResources.Properties;

    #endregion Using Directives

    public class FreewaySimpleMeasureSplineCurveSketch : FreewaySimpleMeasureSketchGeometry
    {
        /// <summary>
        /// Null until ComputeTag finds that the sketch is a SketchSpline.
        /// </summary>
        private SketchSpline mSplineCurve;

        public FreewaySimpleMeasureSplineCurveSketch(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(skGeom, tagDataBase)
        {
        }

        protected override void ComputeTag(ref TagIdType tagId)
        {
            this.mSplineCurve = this.mSketch as SketchSpline;
            if (this.mSplineCurve != null)
            {
                // The tag lands in mTagId; the ref parameter is ignored.
                this.mTagId = this.CreateEntityTag();
            }
        }

        protected override void FillEntityInformation()
        {
        }

        protected override TagIdType CreateEntityTag()
        {
            TagIdType tagId = null;
            try
            {
                Curve3d sketchCurve = this.mSplineCurve.Curve3d;
                tagId = FIBodyUtility.GetCurveTag(this.mTagDataBase, sketchCurve);
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed, so a failed lookup yields a null tag.
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }

        protected override void ComputeEntityInformation()
        {
            Curve3d spline = this.mSplineCurve.Curve3d;
            // Length comes from the shared curve utility, the same one the ellipse measure uses.
            double splineLength = FICurveUtil.GetCurveLength(spline);

            EntityInformation length_info = new EntityInformation(MeasureResources.Curve, 
                MeasureResources.Length, 
                Math.Round(splineLength, 3), Resources.IDS_COMMON_CM, true, true);
            this.mInfoList.Add(length_info);
        }
    }
}
