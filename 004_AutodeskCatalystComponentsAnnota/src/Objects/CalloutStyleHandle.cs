using Autodesk.Catalyst.Components.Interfaces.Core;

using Autodesk.Catalyst.Components.Interfaces.Storage;

using Autodesk.Catalyst.Components.Interfaces.Types;



namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Style handle for the callouts.
    /// </summary>
    public class CalloutStyleHandle : StyleHandle<Callout>
    {
        /// <summary> 
        /// Activation constructor.  
        /// </summary> 
        /// <param name="context"> Activation Context </param> 
        public CalloutStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        { }



        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="provider">Database provider.</param>
        /// <param name="style">Style the handle wraps.</param>
        public CalloutStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        { }



        /// <summary>
        /// Returns the child class instance.
        /// </summary>
        /// <param name="provider">Database provider.</param>
        /// <param name="style">Style the handle wraps.</param>
        /// <returns>IStyleHandle instance.</returns>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            // Each handle class returns its own type so copies made through the base keep the
            // callout-specific Save and Load wrapping.
            return new CalloutStyleHandle(provider, style);
        }



        /// <summary>
        /// Serialize to disk
        /// </summary>
        /// <param name="context">Storage context</param>
        public override void Save(IStorageContext context)
        {
            // The base name string is written into the stream and must match the one used in Load
            // exactly. Its spelling is part of the stored format, so changing it breaks reading
            // existing documents.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // Base state is written inside the pushed scope. Push and Pop must stay paired around
            // it, or later objects in the stream land in the wrong scope.
            base.Save(context);
            context.CurrentStream.PopBase();
        }



        /// <summary>
        /// Deserialize state
        /// </summary>
        /// <param name="context">Storage context</param>
        public override void Load(IStorageContext context)
        {
            // The same string as in Save is required. The reader must enter the same named scope
            // the writer created before base data can be found.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
