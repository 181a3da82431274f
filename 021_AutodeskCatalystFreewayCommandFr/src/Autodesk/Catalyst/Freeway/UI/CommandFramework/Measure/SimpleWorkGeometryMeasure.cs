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
    using Autodesk.Catalyst.UI.CommonResources.Properties;

    #endregion

    ///<summary>
    /// WorkGeometry measure
    ///</summary>
    public class FreewaySimpleMeasureWorkGeometry : FreewaySimpleMeasureEntitySel
    {
        #region Variables

        protected WorkGeometry mWorkGeom;
        protected FINameTagDatabase mTagDataBase;

        #endregion

        #region Constructor

        /// <summary>
        /// ComputeTag is virtual and is called from this constructor, so a subclass override runs
        /// before the subclass constructor body. Subclasses therefore set their typed field inside
        /// ComputeTag instead of in their own constructors.
        /// </summary>
        public FreewaySimpleMeasureWorkGeometry(WorkGeometry wGeom, FINameTagDatabase tagDataBase)
            : base(MeasureResources.WorkGeometry, null)
        {
            this.mWorkGeom = wGeom;
            this.mTagDataBase = tagDataBase;
            this.ComputeTag(ref this.mTagId);
        }

        #endregion

        #region ComputeEntityInformation

        ///<summary>
        /// Compute the entity Information
        ///</summary>
        protected override void ComputeEntityInformation()
        {
            // fill in information for each geometry
            this.FillEntityInformation();
        }

        #endregion

        #region ComputeTag
        ///<summary>
        /// Compute Body Tag for picked entity
        ///</summary>
        ///<param name="tagId">Tempraroy body tag created for intermediate processing</param>
        protected virtual void ComputeTag(ref TagIdType tagId)
        {
            // The base version guards against failure by tracing the exception and clearing the
            // tag to null.
            try
            {
                tagId = this.CreateEntityTag();
            }
            catch (Exception ex)
            {
                tagId = null;
                Trace.WriteLine(ex.ToString());
            }
        }
        #endregion

        #region FillEntityInformation
        ///<summary>
        /// Fill Entity Information
        ///</summary>
        protected virtual void FillEntityInformation()
        {
        }
        #endregion

        #region CreateEntityTag
        ///<summary>
        /// Find the Body Tag to mark the entity
        ///</summary>
        protected virtual TagIdType CreateEntityTag()
        {
            return null;
        }
        #endregion

    }

    ///<summary>
    /// WorkPlane measure
    ///</summary>
    public class FreewaySimpleMeasureWorkPlane : FreewaySimpleMeasureWorkGeometry
    {
        #region Variables

        protected WorkPlane mWorkPlane;

        #endregion

        #region Constructor
        public FreewaySimpleMeasureWorkPlane(WorkGeometry wGeom, FINameTagDatabase tagDataBase)
            : base(wGeom, tagDataBase)
        {
        }
        #endregion

        #region ComputeTag
        ///<summary>
        /// Compute Body Tag for picked entity
        ///</summary>
        ///<param name="tagId">Tempraroy body tag created for intermediate processing</param>
        protected override void ComputeTag(ref TagIdType tagId)
        {
            // Non-plane work geometry leaves mWorkPlane null and mTagId unset.
            this.mWorkPlane = this.mWorkGeom as WorkPlane;
            if (this.mWorkPlane != null)
            {
                this.mTagId = this.CreateEntityTag();
            }
        }
        #endregion

        #region FillEntityInformation
        ///<summary>
        /// Fill Entity Information
        ///</summary>
        protected override void FillEntityInformation()
        {
        }
        #endregion

        #region CreateEntityTag
        ///<summary>
        /// Find the Body Tag to mark the entity
        ///</summary>
        protected override TagIdType CreateEntityTag()
        {
            TagIdType tagId = null;
            try
            {
                BoundedPlane plane = this.mWorkPlane.Location;
                Point3d center = plane.Center;
                Vector3d normal = plane.normal;
                // The plane tag is built as a fixed 100 by 100 patch rather than sized from the
                // plane's own bounds.
                tagId = FIBodyUtility.MakePlaneTag(this.mTagDataBase, plane, 100d, 100d);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }
        #endregion

        #region ComputeEntityInformation

        ///<summary>
        /// Compute the entity Information for the Work Plane
        ///</summary>
        protected override void ComputeEntityInformation()
        {
            // fill in information for each geometry
            BoundedPlane geo = this.mWorkPlane.Location;
            Point3d center = geo.Center;
            Vector3d normal = geo.normal;

            EntityInformation pX_info = new EntityInformation(MeasureResources.WorkPlanePoint,
                MeasureResources.X,
                Math.Round(center.x, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(pX_info);

            EntityInformation pY_info = new EntityInformation(MeasureResources.WorkPlanePoint,
                MeasureResources.Y,
                Math.Round(center.y, 3), Resources.IDS_COMMON_CM, true, true);
            this.mInfoList.Add(pY_info);

            EntityInformation pZ_info = new EntityInformation(MeasureResources.WorkPlanePoint,
                MeasureResources.Z,
               Math.Round(center.z, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(pZ_info);

            // The normal components go into the same kind of entries as the position coordinates,
            // with the same 3-decimal rounding and centimetre label.
            EntityInformation nX_info = new EntityInformation(MeasureResources.WorkPlaneNormal,
                MeasureResources.X,
                Math.Round(normal.x, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(nX_info);

            EntityInformation nY_info = new EntityInformation(MeasureResources.WorkPlaneNormal,
                MeasureResources.Y,
                Math.Round(normal.y, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(nY_info);

            EntityInformation nZ_info = new EntityInformation(MeasureResources.WorkPlaneNormal,
                MeasureResources.Z,
                Math.Round(normal.z, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(nZ_info);
        }
        #endregion
    }

    ///<summary>
    /// WorkPoint measure
    ///</summary>
    public class FreewaySimpleMeasureWorkPoint : FreewaySimpleMeasureWorkGeometry
    {
        #region Variables

        protected WorkPoint mWorkPoint;

        #endregion

        #region Constructor
        public FreewaySimpleMeasureWorkPoint(WorkGeometry wGeom, FINameTagDatabase tagDataBase)
            : base(wGeom, tagDataBase)
        {
        }
        #endregion

        #region ComputeTag
        ///<summary>
        /// Compute Body Tag for picked entity
        ///</summary>
        ///<param name="tagId">Tempraroy body tag created for intermediate processing</param>
        protected override void ComputeTag(ref TagIdType tagId)
        {
            // Non-point work geometry leaves mWorkPoint null, which makes GetPointInfo return
            // false.
            this.mWorkPoint = this.mWorkGeom as WorkPoint;
            if (this.mWorkPoint != null)
            {
                this.mTagId = this.CreateEntityTag();
            }
        }
        #endregion

        #region FillEntityInformation
        ///<summary>
        /// Fill Entity Information
        ///</summary>
        protected override void FillEntityInformation()
        {
        }
        #endregion

        #region CreateEntityTag
        ///<summary>
        /// Find the Body Tag to mark the entity
        ///</summary>
        protected override TagIdType CreateEntityTag()
        {
            TagIdType tagId = null;
            try
            {
                Point3d pnt = this.mWorkPoint.Location;
                tagId = FIBodyUtility.MakeVertexTag(this.mTagDataBase, pnt);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }
        #endregion

        #region GetPointInfo
        ///<summary>
        /// Get the Point Information for this point
        ///</summary>
        ///<param name="rPos">The user passed referance for returning the point information</param>
        ///<returns>Success Fail</returns>
        public bool GetPointInfo(ref Point3d rPos)
        {
            bool ret = false;

            if (this.mWorkPoint != null)
            {
                rPos = this.mWorkPoint.Location;
                ret = true;
            }

            return ret;
        }
        #endregion

        #region ComputeEntityInformation

        ///<summary>
        /// Compute the entity Information for the Work Point
        ///</summary>
        protected override void ComputeEntityInformation()
        {
            // fill in information for each geometry
            Point3d geo = this.mWorkPoint.Location;

            EntityInformation x_info = new EntityInformation(MeasureResources.WorkPoint,
                MeasureResources.X,
                Math.Round(geo.x, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(x_info);

            EntityInformation y_info = new EntityInformation(MeasureResources.WorkPoint,
                MeasureResources.Y,
                Math.Round(geo.y, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(y_info);

            EntityInformation z_info = new EntityInformation(MeasureResources.WorkPoint,
                MeasureResources.Z,
                Math.Round(geo.z, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(z_info);
        }
        #endregion
    }

    ///<summary>
    /// WorkAxis measure
    ///</summary>
    public class FreewaySimpleMeasureWorkAxis : FreewaySimpleMeasureWorkGeometry
    {
        #region Variables

        protected WorkAxis mWorkAxis;

        #endregion

        #region Constructor
        public FreewaySimpleMeasureWorkAxis(WorkGeometry wGeom, FINameTagDatabase tagDataBase)
            : base(wGeom, tagDataBase)
        {
        }
        #endregion

        #region ComputeTag
        ///<summary>
        /// Compute Body Tag for picked entity
        ///</summary>
        ///<param name="tagId">Tempraroy body tag created for intermediate processing</param>
        protected override void ComputeTag(ref TagIdType tagId)
        {
            // Non-axis work geometry leaves mWorkAxis null and mTagId unset.
            this.mWorkAxis = this.mWorkGeom as WorkAxis;
            if (this.mWorkAxis != null)
            {
                this.mTagId = this.CreateEntityTag();
            }
        }
        #endregion

        #region FillEntityInformation
        ///<summary>
        /// Fill Entity Information
        ///</summary>
        protected override void FillEntityInformation()
        {
        }
        #endregion

        #region CreateEntityTag
        ///<summary>
        /// Find the Body Tag to mark the entity
        ///</summary>
        protected override TagIdType CreateEntityTag()
        {
            TagIdType tagId = null;
            try
            {
                Line3d axis = this.mWorkAxis.Location;
                tagId = FIBodyUtility.GetCurveTag(this.mTagDataBase, axis);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return tagId;
        }
        #endregion

        #region ComputeEntityInformation

        ///<summary>
        /// Compute the entity Information for the Work Axis
        ///</summary>
        protected override void ComputeEntityInformation()
        {
            double length = 0.0;
            // fill in information for each geometry
            Line3d geo = this.mWorkAxis.Location;
            // The reported length is the distance from the point on the line to that point plus
            // the direction vector, which is the magnitude of the direction vector. A unit
            // direction gives 1.0.
            Point3d pOnLine = geo.pointOnLine;
            Vector3d dir = geo.direction;
            Point3d rPoint = pOnLine + dir;
            length = rPoint.distanceTo(pOnLine);

            EntityInformation length_info = new EntityInformation(MeasureResources.Axis,
                MeasureResources.Length,
                Math.Round(length, 3), Resources.IDS_COMMON_CM, true, true);

            this.mInfoList.Add(length_info);
        }
        #endregion
    }
}
