using System;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// Base of the work geometry (axes, planes, points) of a component definition: the origin it
    /// was placed at and the text it is shown with.
    /// </summary>
    public abstract class WorkGeometry : StorageObjectIdentified
    {
        private Point3d mOrigin = Point3d.kOrigin;
        private string mText = String.Empty;
        private bool mFixed;
        private bool mVisible;

        protected WorkGeometry(ComponentDefinition provider, Point3d origin)
            : base(provider._StorageProvider)
        {
            mOrigin = origin;
        }

        protected WorkGeometry(ComponentDefinition provider)
            : base(provider._StorageProvider)
        {
        }

        protected WorkGeometry(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        #region Member Access

        public Point3d Origin { get { return mOrigin; } set { mOrigin = value; } }

        public string Text { get { return mText; } set { mText = value; } }

        /// <summary>
        /// A fixed work feature keeps its place: the commands that move geometry leave it out.
        /// </summary>
        public bool Fixed { get { return mFixed; } set { mFixed = value; } }

        public bool Visible { get { return mVisible; } set { mVisible = value; } }

        #endregion

        /// <summary>
        /// Describes the geometry with its coordinates written to the given number of decimals.
        /// </summary>
        public abstract string ToString(int precision);

        #region IStorageObject

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SavePoint3d("Origin", mOrigin);
            context.CurrentStream.SaveString("Text", mText);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadPoint3d("Origin", out mOrigin);
            context.CurrentStream.LoadString("Text", out mText);
        }

        #endregion
    }
}
