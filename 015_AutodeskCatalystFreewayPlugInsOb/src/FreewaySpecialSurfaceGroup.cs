namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    using System;
    using Autodesk.Catalyst;
    using Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Freeway.Components.FITag;

    /// <summary>
    /// FreewaySpecialSurfaceGroup class.
    /// </summary>
    public class FreewaySpecialSurfaceGroup : FreewaySurfaceGroup
    {
        // ---------------------------------------------------------------------
        // Protected Attributes
        // ---------------------------------------------------------------------

        /// <summary>
        /// Surface Group Type
        /// </summary>
        protected SurfaceGroupType mSurfaceGroupType;

        // ---------------------------------------------------------------------
        // Public Methods
        // ---------------------------------------------------------------------

        /// <summary>
        /// Initializes a new instance of the <see cref="FreewaySpecialSurfaceGroup"/> class.
        /// </summary>
        /// <param name="context">Registered type activation context.</param>
        public FreewaySpecialSurfaceGroup(IRegisteredTypeActivationContext context) : base(context)
        {
            // Objects created through type activation start as Defective until Load replaces the
            // kind with the stored one.
            this.mSurfaceGroupType = SurfaceGroupType.Defective;
        }

        /// <summary>
        /// Creates a group of the given fixed kind. The kind cannot be changed after construction
        /// because the class exposes no setter.
        /// </summary>
        public FreewaySpecialSurfaceGroup(FreewayComponent freewayComponent, SurfaceGroupType surfaceGroupType) : base(freewayComponent)
        {
            this.mSurfaceGroupType = surfaceGroupType;
        }

        /// <summary>
        /// Gets the type of the surface group.
        /// </summary>
        /// <value>The type of the surface group.</value>
        public override SurfaceGroupType SurfaceGroupType
        {
            get
            {
                return this.mSurfaceGroupType;
            }
        }

        /// <summary>
        /// Determines whether the surface group name can be edited.
        /// </summary>
        /// <returns>True if the name can be updated.  False otherwise.</returns>
        public override bool IsNameEditable()
        {
            // A special group's name is tied to its fixed kind, so users are never allowed to
            // rename it.
            return false;
        }

        /// <summary>
        /// Saves the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Save(IStorageContext context)
        {
            // The base class data is written inside its own "FreewaySurfaceGroup" section. Load
            // must push the same name in the same order, or the base fields will not be found.
            context.CurrentStream.PushBase("FreewaySurfaceGroup");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The kind is stored by its enum member name, not its number. Renaming a
            // SurfaceGroupType member will make older saved files fail to parse in Load.
            string surfaceGroupTypeString = this.mSurfaceGroupType.ToString();

            context.CurrentStream.SaveString("SurfaceGroupType", surfaceGroupTypeString);
        }

        /// <summary>
        /// Loads the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            if (version > 0)
            {
                return;
            }
            // This mirrors Save: the base section is read first, then the kind, using the same
            // section name.
            context.CurrentStream.PushBase("FreewaySurfaceGroup");
            base.Load(context);
            context.CurrentStream.PopBase();

            string surfaceGroupTypeString;

            context.CurrentStream.LoadString("SurfaceGroupType", out surfaceGroupTypeString);

            // Enum.Parse is case-sensitive here, so the name must match exactly what Save wrote.
            // An unknown or missing name throws instead of falling back to a default kind.
            this.mSurfaceGroupType = (SurfaceGroupType)Enum.Parse(typeof(SurfaceGroupType), surfaceGroupTypeString);
        }
    }
}
