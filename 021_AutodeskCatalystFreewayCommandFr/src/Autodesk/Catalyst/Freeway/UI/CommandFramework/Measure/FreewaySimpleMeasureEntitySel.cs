using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FIBodyUtil;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.Components.FIUtility;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.UI.CommonResources.Properties;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure
{
    /// <summary>
    ///   A class to represent the information which is valid to one entity
    ///   Contains an entity type, a desired measurement and the computed value
    ///   is the corresponding unit.
    /// </summary>
    public class EntityInformation
    {
        /// <summary>
        /// Holds one measurement row. The value is stored in internal units and converted for
        /// display only when the row is filled.
        /// </summary>
        protected string mEntityName;
        protected string mMeasurementInfo;
        protected string mDefUnit;
        protected double mValue;
        protected bool mbIsHUDCompatible = false;
        protected bool mbIsNumber = true;

        public EntityInformation(string entName, string measurementInfo, double value, string defUnit,
                                 bool bHudCompat, bool bIsNum)
        {
            mEntityName = entName;
            mMeasurementInfo = measurementInfo;
            mValue = value;
            mDefUnit = defUnit;
            mbIsHUDCompatible = bHudCompat;
            mbIsNumber = bIsNum;
        }

        ///   Called to retrieve multiple pieces of information in one 
        ///   call
        /// 
        ///   @param eName         Name of our entity we're measuring
        ///   @param measurementInfo   The composite string containing the measurement that we're taking.
        ///                                   
        ///   @param val           Actual measured value (always in internal units)
        ///   @param defUnit       The corresponding default unit for our measured value.
        ///   @param isNum         Is this really a number or is it a string
        /// 
        public void GetInformation(ref string eName, ref string measureType, ref double val, ref string defUnit, ref bool isNum)
        {
            eName = mEntityName;
            measureType = mMeasurementInfo;
            val = mValue;
            defUnit = mDefUnit;
            isNum = mbIsNumber;
        }

        public bool IsHUDCompatible()
        {
            return mbIsHUDCompatible;
        }

        public bool IsNumber()
        {
            return mbIsNumber;
        }

        public string MakeInformationString(string number)
        {
            // Builds the row label as entity name, suffix, then measurement type, with a spacer
            // between each part.
            return mEntityName + MeasureResources.SpacerString + number + MeasureResources.SpacerString + mMeasurementInfo;
        }

        /// <summary>
        ///   Returns a string representation of the measured value with the default unit
        ///   added at the end.
        /// </summary>
        /// <returns> The value with its unit. </returns>
        public string GetInformationValue()
        {
            string strval = mValue.ToString();
            //
            // add a space between value and unit for better readability
            //
            strval += MeasureResources.SpacerString;
            strval += GetInformationUnit();
            return strval;
        }

        /// <summary>
        ///   Returns the measured value as a double in internal units.
        /// </summary>
        /// <returns> The measured value as double in internal units. </returns>
        public double GetMeasuredValue()
        {
            return mValue;
        }

        /// <summary>
        ///   Returns the default unit string.
        /// </summary>
        /// <returns> The default unit string for the measured value. </returns>
        public string GetInformationUnit()
        {
            return mDefUnit;
        }

        /// <summary>
        ///   Returns type of measurement
        /// </summary>
        /// <returns> The type of measurement. </returns>
        public string MeasureType()
        {
            return mMeasurementInfo;
        }
    }

    /// <summary>
    ///   A simple class that stores information about a selected entity
    ///   be it e.g. a face, edge, vertex, body or component.
    /// </summary>
    public class FreewaySimpleMeasureEntitySel
    {
        // the type of the entity (face, edge, body ...)
        protected string mType;
        // the tag that allows to reconstruct the Object within the session
        protected TagIdType mTagId;
        protected List<EntityInformation> mInfoList;

        public FreewaySimpleMeasureEntitySel(string type, TagIdType tagId)
        {
            mType = type;
            mTagId = tagId;
            mInfoList = new List<EntityInformation>();
        }

        /// <summary> Calls the information computation for one entity. </summary>
        public void FillEntityInformation(ref FreewayMeasureDialogue rDlg, string numSuffix)
        {
            // The subclass computation runs on every call and appends to the list without clearing
            // it, so calling this twice lists each row twice.
            GetInformation();

            Document activedoc = rDlg.Application.ActiveDocument;
            // The unit text is read once and shared by every length and area row of this entity.
            string lengthUnit = activedoc.Units.GetLengthUnitSpecifier(activedoc.Units.LengthDisplayUnit);

            foreach (EntityInformation ei in mInfoList)
            {
                double value = ei.GetMeasuredValue();
                string valStr = ei.GetInformationValue();

                // re-calculate the values to the users display setting
                // Length, mm or inches
                if (ei.MeasureType().Equals(MeasureResources.Length)
                    || ei.MeasureType().Equals(MeasureResources.Perimeter)
                    || ei.MeasureType().Equals(MeasureResources.X)
                    || ei.MeasureType().Equals(MeasureResources.Y)
                    || ei.MeasureType().Equals(MeasureResources.Z)
                    || ei.MeasureType().Equals(MeasureResources.Radius))
                {
                    value = activedoc.Units.ConvertLengthUnit(
                        value, activedoc.Units.InternalLengthUnit,
                        activedoc.Units.LengthDisplayUnit);

                    // The unit appended here is the display unit, which replaces the default unit
                    // text stored in the entry.
                    valStr = value.ToString() + " " + lengthUnit;
                }
                else if (ei.MeasureType().Equals(MeasureResources.Area))
                {
                    // convert area values to display unit
                    value = activedoc.Units.ConvertAreaUnit(
                        value, activedoc.Units.InternalLengthUnit,
                        activedoc.Units.LengthDisplayUnit);

                    valStr = value.ToString() + " " + lengthUnit + "2";
                }

                rDlg.AddRowContainer(ei.MakeInformationString(numSuffix), valStr, ei.IsNumber(), ei.IsHUDCompatible());
            }
        }

        /// <summary>
        ///   Returns the tag id.
        /// </summary>
        /// <returns> The TagIdType Tag Id. </returns>
        public TagIdType GetTagId()
        {
            return mTagId;
        }

        /// <summary>
        /// The base type computes nothing, so a plain entity selection adds no rows.
        /// </summary>
        protected virtual void ComputeEntityInformation() { }

        /// <summary>
        ///   Starts to query the entity and let it put its information to the output collection
        /// </summary>
        protected void GetInformation()
        {
            ComputeEntityInformation();
        }
    }

    /// <summary>
    ///   Class representing a selected face and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureFaceSel : FreewaySimpleMeasureEntitySel
    {
        public FreewaySimpleMeasureFaceSel(TagIdType tagId)
            : base(MeasureResources.Face, tagId)
        {
        }

        protected override void ComputeEntityInformation()
        {
            double value = 0.0;
            // Values are rounded to 3 decimals in internal units, before any unit conversion. The
            // displayed value can therefore carry rounding from both steps.
            Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.ComputeFaceArea(mTagId, ref value);
            EntityInformation entInfo = new EntityInformation(MeasureResources.Face,
                MeasureResources.Area,
                Math.Round(value, 3),
                MeasureResources.DefaultAreaUnit, false, true);
            mInfoList.Add(entInfo);

            double perimeter = 0.0;
            perimeter = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.ComputeFacePerimeter(mTagId);
            // A perimeter of exactly zero, as returned by ComputeFacePerimeter, adds no perimeter
            // row.
            if (perimeter != 0.0)
            {
                perimeter = Math.Round(perimeter, 3);
                EntityInformation entInfo1 = new EntityInformation(MeasureResources.Face,
                    MeasureResources.Perimeter,
                    perimeter,
                    Resources.IDS_COMMON_CM, true, true);
                mInfoList.Add(entInfo1);
            }

            if (Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.IsFaceCylindrical(mTagId))
            {
                bool isNormalFlipped = true;
                Catalyst.Components.Core.Math.Point3d ptOrigin = Catalyst.Components.Core.Math.Point3d.kOrigin;
                Catalyst.Components.Core.Math.Vector3d vAxis = Catalyst.Components.Core.Math.Vector3d.kZeroVec;
                double dRadius = 0.0;

                bool bResult = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetCylinderInfo(mTagId, ref dRadius, ref ptOrigin, ref vAxis, ref isNormalFlipped);
                // A radius row is added only when both the cylindrical test and the lookup
                // succeed. The origin, axis and normal it also returns are not used here.
                if (bResult == true)
                {
                    EntityInformation entInfo2 = new EntityInformation(MeasureResources.Face,
                    MeasureResources.Radius,
                    Math.Round(dRadius, 3),
                    Resources.IDS_COMMON_CM, true, true);

                    mInfoList.Add(entInfo2);
                }
            }
        }
    }

    /// <summary>
    ///   Class representing a selected edge and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureEdgeSel : FreewaySimpleMeasureEntitySel
    {
        // indicates it the edge is circular
        bool mbCircular = false;
        // indicates it the edge is linear
        bool mbLinear = false;

        public FreewaySimpleMeasureEdgeSel(TagIdType tagId)
            : base(MeasureResources.Edge, tagId)
        {
        }

        protected override void ComputeEntityInformation()
        {
            double value = 0.0;

            Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.ComputeEdgeLength(mTagId, ref value);
            EntityInformation entInfo = new EntityInformation(MeasureResources.Curve,
                MeasureResources.Length,
                Math.Round(value, 3),
                Resources.IDS_COMMON_CM,
                true, true);
            mInfoList.Add(entInfo);

            // A circular edge adds a radius row. For any other edge only the linear flag is
            // recorded, and it adds no row.
            mbCircular = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.IsEdgeCircular(mTagId);
            if (mbCircular)
            {
                Catalyst.Components.Core.Math.Point3d point = default(Catalyst.Components.Core.Math.Point3d);
                Catalyst.Components.Core.Math.Vector3d vec = default(Catalyst.Components.Core.Math.Vector3d);
                double radius = 0.0;
                bool bret = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetCircularEdgeDefinition(mTagId, ref point, ref vec, ref radius);

                if (bret == true)
                {
                    EntityInformation entInfo1 = new EntityInformation(MeasureResources.Edge,
                        MeasureResources.Radius,
                        Math.Round(radius, 3),
                        Resources.IDS_COMMON_CM, true, true);
                    mInfoList.Add(entInfo1);
                }
            }
            else
            {
                mbLinear = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.IsEdgeLinear(mTagId);
            }
        }
    }

    /// <summary>
    ///   Class representing a selected vertex and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureVertexSel : FreewaySimpleMeasureEntitySel
    {
        public FreewaySimpleMeasureVertexSel(TagIdType tagId)
            : base(MeasureResources.Vertex, tagId)
        {
        }

        protected override void ComputeEntityInformation()
        {
            // A vertex gives three rows, X, Y and Z, each converted as a length in
            // FillEntityInformation.
            Catalyst.Components.Core.Math.Point3d pt = Autodesk.Catalyst.Freeway.Components.FIBodyUtil.FIBodyUtility.GetPosFromVertex(mTagId);

            EntityInformation entInfo = new EntityInformation(MeasureResources.Vertex,
                MeasureResources.X,
                Math.Round(pt.x, 3),
                Resources.IDS_COMMON_CM,
                true, true);
            mInfoList.Add(entInfo);

            EntityInformation entInfo1 = new EntityInformation(MeasureResources.Vertex,
               MeasureResources.Y,
               Math.Round(pt.y, 3),
               Resources.IDS_COMMON_CM,
               true, true);
            mInfoList.Add(entInfo1);

            EntityInformation entInfo2 = new EntityInformation(MeasureResources.Vertex,
               MeasureResources.Z,
               Math.Round(pt.z, 3),
               Resources.IDS_COMMON_CM,
               true, true);
            mInfoList.Add(entInfo2);
        }
    }

    /// <summary>
    ///   Class representing a selected body and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureBodySel : FreewaySimpleMeasureEntitySel
    {
        protected FreewayBody mBdy;

        public FreewaySimpleMeasureBodySel(FreewayBody bdy)
            : base(MeasureResources.Body, bdy.Tag)
        {
            mBdy = bdy;
        }

        protected override void ComputeEntityInformation()
        {
            double density = 0.0;

            // With no physical property the density stays 0, so the mass row shows 0 rather than
            // being left out.
            if (mBdy.PhysicalProperty != null)
            {
                density = mBdy.PhysicalProperty.Density;
            }

            double vol = mBdy.CalculateBodyVolume();
            // Mass is density times volume. For example, density 2 and volume 3.5 give 7. The
            // entry is flagged as not a number, so the dialog treats it as text.
            double massval = (density * vol);

            EntityInformation entInfo1 = new EntityInformation(MeasureResources.Body,
                MeasureResources.Mass,
                Math.Round(massval, 3),
                MeasureResources.DefaultMassUnit, false, false);
            mInfoList.Add(entInfo1);
        }
    }

    /// <summary>
    ///   Class representing a selected component instance and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureComponentInstanceSel : FreewaySimpleMeasureEntitySel
    {
        protected FreewayComponentInstance mInstance;

        public FreewaySimpleMeasureComponentInstanceSel(FreewayComponentInstance inst)
            : base(MeasureResources.CompInstance, null)
        {
            mInstance = inst;
            mTagId = ComputeDummyTag();
        }

        protected override void ComputeEntityInformation()
        {
            double density = 0.0;

            // Density is read only when the child is a FreewayComponent that has a physical
            // property; otherwise it stays 0.
            if (mInstance.Child is FreewayComponent &&
                    ((mInstance.Child as FreewayComponent).PhysicalProperty) != null)
            {
                density = (mInstance.Child as FreewayComponent).PhysicalProperty.Density;
            }

            double vol = CalculateBodyVolume();
            double massval = (density * vol);

            EntityInformation entInfo1 = new EntityInformation(MeasureResources.Component,
                MeasureResources.Mass,
                Math.Round(massval, 3),
                MeasureResources.DefaultMassUnit, false, false);
            mInfoList.Add(entInfo1);
        }

        /// <summary>
        ///   Computes the total volume of all bodies that this ComponentInstance
        ///   contains.
        ///   It call the FIBodyUtility, which computes the total volume of a FI
        ///   body but cannot deal with sets of more than one FI body.
        ///   Bypasses this by creating one union of all bodies in memory and
        ///   taking the volume of it as an approximation of the component
        ///   instance volume.
        /// </summary>
        /// <returns> The total volume of the ComponentInstance's bodies. </returns>
        public double CalculateBodyVolume()
        {
            double volume = 0.0;

            // A failed union build leaves the tag null, and then the volume, and so the mass, is
            // 0.
            if (mTagId != null)
            {
                try
                {
                    volume =
                        FIBodyUtility.GetBodyVolume(mTagId);
                }
                catch (Exception bvex)
                {
                    Trace.WriteLine(bvex.ToString());
                }
            }

            return volume;
        }

        protected TagIdType ComputeDummyTag()
        {
            TagIdType tagId = null;

            try
            {
                // If the child is not a FreewayComponent, ci is null and that null is passed on to
                // the union call. Any exception is logged and leaves the tag null.
                FreewayComponent ci = mInstance.Child as FreewayComponent;

                FreewayDocument doc = (FreewayDocument)mInstance.Application.ActiveDocument;
                FINameTagDatabase tagDatabase = doc.FINameTagDatabase;

                //
                // Must create the union FI Body for all referenced bodies,
                // since GetBodyVolume() returns a body array only.
                //
                tagId =
                   FIUtil.GetUnionedBodyTag(tagDatabase, ci);
            }
            catch (Exception bvex)
            {
                Trace.WriteLine(bvex.ToString());
            }

            return tagId;
        }
    }

    /// <summary>
    ///   Class representing a selected sketch geometry and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureSketchGeometry : FreewaySimpleMeasureEntitySel
    {
        protected SketchGeometry mSketch;
        protected FINameTagDatabase mTagDataBase;

        public FreewaySimpleMeasureSketchGeometry(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(MeasureResources.Sketch, null)
        {
            mSketch = skGeom;
            mTagDataBase = tagDataBase;
            // This is a virtual call from the constructor, so a subclass override runs before the
            // subclass constructor body and its field initializers.
            ComputeTag(ref mTagId);
        }

        protected override void ComputeEntityInformation()
        {
            FillEntityInformation();
        }

        protected virtual void ComputeTag(ref TagIdType tagId)
        {
            try
            {
                tagId = CreateEntityTag();
            }
            catch (Exception el)
            {
                // Any failure while creating the tag leaves a null tag and is only logged.
                tagId = null;
                Trace.WriteLine(el.ToString());
            }
        }

        protected virtual void FillEntityInformation()
        {

        }

        protected virtual TagIdType CreateEntityTag()
        {
            return null;
        }
    }

    /// <summary>
    ///   Class representing a selected sketch line and the corresponding measurements
    /// </summary>
    public class FreewaySimpleMeasureLineSketch : FreewaySimpleMeasureSketchGeometry
    {
        SketchLine mLine;

        public FreewaySimpleMeasureLineSketch(SketchGeometry skGeom, FINameTagDatabase tagDataBase)
            : base(skGeom, tagDataBase)
        {
        }

        /// <summary>
        /// Computes the angle formed by 2 lines.
        /// </summary>
        /// <param name="line"> the other line 
        /// </param>
        /// <returns> the measured angle in radians </returns>
        public double ComputeAngle(FreewaySimpleMeasureLineSketch line)
        {
            // The angle comes from the two line directions and is in radians. The -1 start value
            // is always overwritten.
            double resAngle = -1.0;
            Catalyst.Components.Core.Math.Vector3d dir = mLine.Line3d.direction;
            Catalyst.Components.Core.Math.Vector3d dir2 = line.mLine.Line3d.direction;
            resAngle = dir.angleTo(dir2);
            return resAngle;
        }

        protected override void ComputeTag(ref TagIdType tagId)
        {
            // Called from the base constructor, before this class's constructor body runs. mLine
            // is set here, and the tag is written straight into mTagId, not into the ref argument.
            mLine = mSketch as SketchLine;
            if (mLine != null)
            {
                // When the geometry is not a SketchLine, mLine stays null and the tag stays null.
                mTagId = CreateEntityTag();
            }
        }

        protected override void FillEntityInformation()
        {
           
        }

        protected override TagIdType CreateEntityTag()
        {
            TagIdType edgeTag = null;

            try
            {
                Catalyst.Components.Core.Math.Line3d line = mLine.Line3d;
                edgeTag = FIBodyUtility.GetCurveTag(mTagDataBase, line);
            }
            catch (Exception bvex)
            {
                Trace.WriteLine(bvex.ToString());
            }

            return edgeTag;
        }


        protected override void ComputeEntityInformation()
        {
            double value = 0.0;

            // Length is measured directly as the distance between the segment's end points,
            // without using the tag.
            Catalyst.Components.Core.Math.LineSeg3d lineSeg = mLine.LineSeg3d;
            Catalyst.Components.Core.Math.Point3d beginPoint = lineSeg.start;
            Catalyst.Components.Core.Math.Point3d endPoint = lineSeg.end;

            value = endPoint.distanceTo(beginPoint);
            {
                EntityInformation entInfo = new EntityInformation(MeasureResources.Line,
                    MeasureResources.Length,
                    Math.Round(value, 3),
                    Resources.IDS_COMMON_CM,
                    true, true);
                mInfoList.Add(entInfo);
            }
        }
    }
}
