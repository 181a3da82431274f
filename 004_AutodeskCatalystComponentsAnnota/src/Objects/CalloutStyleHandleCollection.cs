using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Style handle collection for the callouts.
    /// </summary>
    public class CalloutStyleHandleCollection : StyleHandleCollection<Callout>
    {
        /// <summary> 
        /// Activation constructor.  
        /// </summary> 
        /// <param name="context"> Activation Context </param> 
        public CalloutStyleHandleCollection(IRegisteredTypeActivationContext context)
			: base(context)
		{ }

        /// <summary> 
        /// Constructor.  
        /// </summary> 
        /// <param name="owner">Owner Storage Object</param> 
        public CalloutStyleHandleCollection(IStorageObject owner)
            : base(owner, Properties.Resources.CalloutDefaultName)
        { }



        /// <summary>
        /// Serialize to disk
        /// </summary>
        /// <param name="context">Storage context</param>
        public override void Save(IStorageContext context)
        {
            // This uses the same base name string as the handle class. It is part of the stored
            // format and must match Load exactly.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // The collection's base state is written inside the pushed scope, and PopBase must
            // follow it on every path.
            base.Save(context);
            context.CurrentStream.PopBase();
        }



        /// <summary>
        /// Deserialize state
        /// </summary>
        /// <param name="context">Storage context</param>
        public override void Load(IStorageContext context)
        {
            // This must mirror Save exactly. A different scope name or order would misread
            // documents saved by this class.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
