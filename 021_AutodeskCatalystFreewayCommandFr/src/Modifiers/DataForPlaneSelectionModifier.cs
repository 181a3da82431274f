/*
 * Holds the input for a set of selectable planes as three parallel lists, where the entries at one
 * index give one plane's origin, normal and corner points.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    public class DataForPlaneSelectionModifier : DataForModifier
    {
        /// <summary>
        /// The lists are stored, not copied, so later changes by the caller show through; Normals
        /// and Boundaries need an entry for each origin, and each boundary needs at least four
        /// corners.
        /// </summary>
        public DataForPlaneSelectionModifier(List<Point3d> origins, List<Vector3d> normals, List<Point3d[]> boundaries)
        {
            mOrigins = origins;
            mNormals = normals;
            mBoundaries = boundaries;
        }

        public List<Point3d> Origins
        {
            get { return mOrigins; }
        }

        public List<Vector3d> Normals
        {
            get { return mNormals; }
        }

        public List<Point3d[]> Boundaries
        {
            get { return mBoundaries; }
        }

        // members
        List<Point3d> mOrigins;
        List<Vector3d> mNormals;
        List<Point3d[]> mBoundaries;
    }
}
