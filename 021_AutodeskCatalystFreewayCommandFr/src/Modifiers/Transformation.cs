using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// The frame a triad edits: the frame it started from and the frame it is at now, each as a
    /// matrix whose columns are the axes and whose translation is the origin.
    /// </summary>
    public class Transformation
    {
        private Matrix3d mOriginalTransformation;
        private Matrix3d mCurrentTransformation;

        public Transformation(Matrix3d transformation)
        {
            ResetTransformation(transformation);
        }

        public static Matrix3d getInverseOf(Matrix3d matrix)
        {
            return matrix.GetInverse();
        }

        /// <summary>
        /// Both frames become the one given.
        /// </summary>
        public void ResetTransformation(Matrix3d transformation)
        {
            mOriginalTransformation = transformation;
            mCurrentTransformation = transformation;
        }

        public Matrix3d OriginalTransformation
        {
            get { return mOriginalTransformation; }
        }

        public Matrix3d CurrentTransformation
        {
            get { return mCurrentTransformation; }
            set { mCurrentTransformation = value; }
        }

        /// <summary>
        /// What takes the original frame to the current one.
        /// </summary>
        public Matrix3d LocalCurrentTransform
        {
            get { return mCurrentTransformation * mOriginalTransformation.GetInverse(); }
        }

        public Point3d OriginalPosition
        {
            get { return mOriginalTransformation.getTranslation(); }
        }

        /// <summary>
        /// The origin of the current frame; setting it moves the frame without turning it.
        /// </summary>
        public Point3d CurrentPosition
        {
            get { return mCurrentTransformation.getTranslation(); }
            set { mCurrentTransformation.setTranslation(value); }
        }

        /// <summary>
        /// The unit direction of axis 0, 1 or 2 of the original frame.
        /// </summary>
        public Vector3d OriginalDirection(int axis)
        {
            return mOriginalTransformation.getAxis(axis).normal();
        }

        public Vector3d CurrentDirection(int axis)
        {
            return mCurrentTransformation.getAxis(axis).normal();
        }
    }
}
