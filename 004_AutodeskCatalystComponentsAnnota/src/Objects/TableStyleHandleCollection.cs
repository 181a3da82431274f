using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Core;
using  Autodesk.Catalyst.Components.Annotations.Properties;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Collection of table style handles whose display name comes from the TableStyleCollectionName
    /// resource.
    /// </summary>
    public class TableStyleHandleCollection : StyleHandleCollection<TableAnnotation>
    {
        /// <summary>
        /// Initializes an instance of the TableStyleHandleCollection class.
        /// The instance does not have an owner and thus does not have a collection of handles. 
        /// This constructor is typically only used by the storage system.
        /// </summary>
        /// <param name="context"> The context to use when activating the instance. </param>
        public TableStyleHandleCollection(IRegisteredTypeActivationContext context) :
            base(context)
        {
        }

        /// <summary>
        /// Initializes an instance of the TableStyleHandleCollection class. 
        /// The instance has an owner and an initialized collection of handles.
        /// </summary>
        /// <param name="owner"> The owner object. Must not be null. </param>
        public TableStyleHandleCollection(IStorageObject owner) :
            base(owner, Components.Annotations.Properties.Resources.TableStyleCollectionName)
        {
        }

        /// <summary>
        /// The base data is written inside a base section named "GenericsStyleHanle", the same name
        /// used by TableStyleHandle; Load must push the identical string.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Must mirror Save: the same section name is pushed before the base load and popped after
        /// it.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
