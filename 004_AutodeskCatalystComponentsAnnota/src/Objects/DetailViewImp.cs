/*
 * Storage object that restores a detail view snapshot handle and an auxiliary view handle from a
 * stream. Load picks the read layout from the stored object version and only handles version 0;
 * any other version reads nothing and leaves both handles as they were. Only the snapshot is
 * exposed, resolved through the handle's Target on each access.
 */
#region Using Directives

using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

#endregion

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class DetailViewImp : StorageObject
    {
        #region Public Properties

        public DetailViewSnapshot DetailViewSnapShot
        {
            get { return mDetailViewSnapshot.Target; }
        }

        #endregion Public Properties

        #region Public Constructors

        public DetailViewImp(IRegisteredTypeActivationContext context)
            : base(context)
        {

        }

        #endregion Public Constructors

        #region Public Methods

        public override void Load(IStorageContext context)
        {
            // The version comes from the stored object, so the data as it was written decides
            // which read path below runs.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    {
                        // Handles are looked up by these string keys, so the keys are tied to the
                        // names the stored data was written under.
                        context.CurrentStream.LoadHandle("DetailViewSnapshot", out mDetailViewSnapshot);
                        context.CurrentStream.LoadHandle("AuxiliaryView", out mAuxiliaryView);
                    }
                    break;
            }
        }

        #endregion Public Methods

        #region Private Fields

        private StorageObjectHandle<DetailViewSnapshot> mDetailViewSnapshot;

        private StorageObjectHandle<IAuxiliaryView> mAuxiliaryView;

        #endregion Private Fields
    }
}
