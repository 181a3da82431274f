/*
 * Represents an axis of work geometry as a 3D line owned by a component definition. It can be
 * built from two points, a point and a direction vector, an existing line, or nothing at all. The
 * line is written through the stream's Entity3d support and read back by casting, and ToString
 * prints its point and direction.
 */
using System;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;


namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class WorkAxis : WorkGeometry
    {
        /// <summary>
        /// Null when built with the definition-only constructor, or by activation before Load.
        /// ToString reads its point and direction, so it needs a value.
        /// </summary>
        private Line3d mLocation;

        public WorkAxis(ComponentDefinition provider, Point3d origin, Point3d uAxisPt)
            : base(provider, origin)
        {
            // The origin also goes to the base constructor, while the line-only and
            // definition-only constructors give the base no origin.
            mLocation = new Line3d(origin, uAxisPt);
        }

        public WorkAxis(ComponentDefinition provider, Point3d origin, Vector3d uAxis)
            : base(provider, origin)
        {
            mLocation = new Line3d(origin, uAxis);
        }

        public WorkAxis(ComponentDefinition provider, Line3d line)
            : base(provider)
        {
            mLocation = line;
        }

        public WorkAxis(ComponentDefinition provider)
            : base(provider)
        {
            mLocation = null;
        }

        public WorkAxis(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        #region Member Access

        public Line3d Location { get { return mLocation; } set { mLocation = value; } }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            // Default text form uses a precision of 4.
            return ToString(4);
        }

        public override string ToString(int precision)
        {
            return "WorkAxis " + Text + " point:" + mLocation.pointOnLine.ToString(precision) + " direction:" + mLocation.direction.ToString(precision);
        }

        #endregion

        #region IStorageObject

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("WorkGeometry");
            base.Save(context);
            context.CurrentStream.PopBase();

            // Saved as a general Entity3d under the "Location" key, which Load reads back under
            // the same key.
            context.CurrentStream.SaveEntity3d("Location", mLocation);
        }


        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("WorkGeometry");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    Entity3d entity;
                    context.CurrentStream.LoadEntity3d("Location", out entity);
                    // The cast is required because the stream yields the general Entity3d. A
                    // stored entity that is not a Line3d throws InvalidCastException.
                    mLocation = (Line3d)entity;
                    break;
                // Any version other than 0 loads nothing, leaving base and location state as the
                // activation constructor left it.
                default:
                    break;
            }
        }

       
        #endregion
    }
}
