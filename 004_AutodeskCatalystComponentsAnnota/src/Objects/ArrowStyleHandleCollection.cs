/*
 * Specializes the generic style handle collection for Arrow styles, giving the base its owner and
 * the resource default arrow name, and brackets inherited save and load in the same named base
 * section as the arrow style handle.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class ArrowStyleHandleCollection : StyleHandleCollection<Arrow>
    {
        #region Constructor

        public ArrowStyleHandleCollection(IRegisteredTypeActivationContext context) : base(context) { }
        /// <summary>
        /// The collection's default name comes from the resources, not from the caller.
        /// </summary>
        public ArrowStyleHandleCollection(IStorageObject owner) : base(owner, Resources.ArrowDefaultName) { }
        #endregion

        #region Methods

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            // Load uses the same base name as Save, so the base data is read and written under one
            // section; the push and pop must stay paired around the base call.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }

        #endregion
    }
}
