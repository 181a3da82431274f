/*
 * Turns a selected sketch ellipse or elliptical arc into measure output. ComputeTag casts the
 * shared sketch geometry to SketchEllipArc and, if that works, builds a curve tag from its
 * EllipArc3d; ComputeEntityInformation then appends three entries to mInfoList. That method reads
 * mEllipseArc without a check, so it depends on ComputeTag having already run on an elliptical
 * sketch. Tag lookup failures are traced and yield a null tag.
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

    public class FreewaySimpleMeasureEllipseSketch : FreewaySimpleMeasureSketchGeometry
    {
        #region Private Member Variables
        private SketchEllipArc mEllipseArc;
        #endregion Private Member Variables

        public FreewaySimpleMeasureEllipseSketch(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(skGeom, tagDataBase)
        {
        }

        protected override void ComputeTag(ref TagIdType tagId)
        {
            this.mEllipseArc = this.mSketch as SketchEllipArc;
            if (this.mEllipseArc != null)
            {
                // Stored in the mTagId field; the ref parameter is left untouched.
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
                EllipArc3d ellipse = this.mEllipseArc.EllipArc3d;
                tagId = FIBodyUtility.GetCurveTag(this.mTagDataBase, ellipse);
            }
            catch (Exception ex)
            {
                // Exceptions from the tag lookup are swallowed here after tracing, so callers see
                // a null tag.
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }

        protected override void ComputeEntityInformation()
        {
            EllipArc3d ellipse = this.mEllipseArc.EllipArc3d;

            // Each axis value is the length of the axis vector held by the sketch entity, rounded
            // to three decimals below.
            var majorLength = this.mEllipseArc.MajorAxis.length();
            var minorLength = this.mEllipseArc.MinorAxis.length();

            EntityInformation radius_info = new EntityInformation(MeasureResources.Ellipse,
                MeasureResources.MajAxis,
                Math.Round(majorLength, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(radius_info);

            radius_info = new EntityInformation(MeasureResources.Ellipse,
                MeasureResources.MinAxis,
                Math.Round(minorLength, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(radius_info);

            // Arc length comes from the shared curve utility rather than the ellipse itself, and
            // is listed under the generic Curve group, after the major and minor axis entries
            // under the Ellipse group.
            double curveLength = FICurveUtil.GetCurveLength(ellipse);

            EntityInformation length_info = new EntityInformation(MeasureResources.Curve,
                MeasureResources.Length,
                Math.Round(curveLength, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(length_info);
        }
    }
}
