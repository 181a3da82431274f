/*
 * Turns a selected sketch circle or arc into measure output. ComputeTag casts the shared sketch
 * geometry to SketchCircArc and, if that works, builds a curve tag from its Curve3d;
 * ComputeEntityInformation then appends a length entry and a radius entry to mInfoList. The cast
 * result is kept in mCircleArc, which ComputeEntityInformation reads without a check, so
 * ComputeTag must already have run on a circular sketch. Tag lookup failures are traced and leave
 * the tag null instead of propagating.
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

    public class FreewaySimpleMeasureCircleSketch : FreewaySimpleMeasureSketchGeometry
    {
        #region Private Member Variables
        /// <summary>
        /// Set only by ComputeTag; stays null when the sketch is not a SketchCircArc.
        /// </summary>
        private SketchCircArc mCircleArc;
        #endregion Private Member Variables

        public FreewaySimpleMeasureCircleSketch(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(skGeom, tagDataBase)
        {
        }

        protected override void ComputeTag(ref TagIdType tagId)
        {
            this.mCircleArc = this.mSketch as SketchCircArc;
            if (this.mCircleArc != null)
            {
                // The result goes to the mTagId field, not to the ref parameter, which this
                // override never writes.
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
                Curve3d sketchCurve = this.mCircleArc.Curve3d;
                tagId = FIBodyUtility.GetCurveTag(this.mTagDataBase, sketchCurve);
            }
            catch (Exception ex)
            {
                // Any failure from the curve lookup is only traced, so the method returns null
                // instead of throwing.
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }

        protected override void ComputeEntityInformation()
        {
            Curve3d geo = this.mCircleArc.Curve3d;
            double radius = this.mCircleArc.CircArc3d.radius;
            double length = this.mCircleArc.CircArc3d.length(
                this.mCircleArc.CircArc3d.interval.lower, this.mCircleArc.CircArc3d.interval.upper, 0.0);

            string geoInfo = null;
            // 
            // if the circle is closed then its a cricle, 
            // else an arc
            //
            if (geo.isClosed())
            {
                geoInfo = MeasureResources.Circle;
            }
            else
            {
                geoInfo = MeasureResources.Arc;
            }

            // Both entries share the circle-or-arc group label and are rounded to three decimals,
            // so a length of 31.41593 is stored as 31.416; length is added before radius.
            EntityInformation length_info = new EntityInformation(geoInfo,
                MeasureResources.Length,
                Math.Round(length, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(length_info);

            EntityInformation radius_info = new EntityInformation(geoInfo,
                MeasureResources.Radius,
                Math.Round(radius, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(radius_info);
        }
    }
}
