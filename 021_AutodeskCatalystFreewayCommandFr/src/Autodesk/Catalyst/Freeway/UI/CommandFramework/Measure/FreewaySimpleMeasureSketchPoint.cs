/*
 * Turns a selected sketch point into measure output. ComputeTag casts the shared sketch geometry
 * to SketchPoint and, if that works, builds a vertex tag at its position. ComputeEntityInformation
 * appends its X, Y and Z coordinates to mInfoList in that order. Unlike the curve measures,
 * ComputeEntityInformation repeats the cast itself instead of relying on the field set by
 * ComputeTag.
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

    public class FreewaySimpleMeasureSketchPoint : FreewaySimpleMeasureSketchGeometry
    {
        #region Private Member Variables
        private SketchPoint mSketchPoint;
        #endregion Private Member Variables

        public FreewaySimpleMeasureSketchPoint(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(skGeom, tagDataBase)
        {
        }

        protected override void ComputeTag(ref TagIdType tagId)
        {
            this.mSketchPoint = this.mSketch as SketchPoint;
            if (this.mSketchPoint != null)
            {
                // Written to mTagId; the ref argument is not assigned.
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
                Point3d pnt = this.mSketchPoint.Position;
                tagId = FIBodyUtility.MakeVertexTag(this.mTagDataBase, pnt);
            }
            catch (Exception ex)
            {
                // A failing vertex tag lookup is only traced, leaving the returned tag null.
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }

        protected override void ComputeEntityInformation()
        {
            // Because the cast is repeated here, this method does not depend on ComputeTag having
            // set the field first, but the sketch must still be a SketchPoint.
            this.mSketchPoint = this.mSketch as SketchPoint;
            Point3d pnt = this.mSketchPoint.Position;

            // Each coordinate is rounded to three decimals, so an x of 1.23449 becomes 1.234.
            EntityInformation x_info = new EntityInformation(MeasureResources.SketchPoint, 
                MeasureResources.X, 
                Math.Round(pnt.x, 3), Resources.IDS_COMMON_CM, true, true);
            this.mInfoList.Add(x_info);

            EntityInformation y_info = new EntityInformation(MeasureResources.SketchPoint, 
                MeasureResources.Y, 
                Math.Round(pnt.y, 3), Resources.IDS_COMMON_CM, true, true);
            this.mInfoList.Add(y_info);

            EntityInformation z_info = new EntityInformation(MeasureResources.SketchPoint, 
                MeasureResources.Z,
                Math.Round(pnt.z, 3), Resources.IDS_COMMON_CM, true, true);
            this.mInfoList.Add(z_info);
        }
    }
}
