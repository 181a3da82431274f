/*
 * Specializes the generic style handle for Arrow styles: overriding NewInstance returns an
 * arrow-typed handle, and the inherited save and load are wrapped in a named base section of the
 * current stream.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class ArrowStyleHandle : StyleHandle<Arrow>
    {
        public ArrowStyleHandle(IRegisteredTypeActivationContext context) : base(context) { }
        public ArrowStyleHandle(IStorageProvider provider, Style style) : base(provider, style) { }

        /// <summary>
        /// Returning the concrete ArrowStyleHandle keeps handles made through this override
        /// Arrow-specific.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new ArrowStyleHandle(provider, style);
        }

        public override void Save(Interfaces.Storage.IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");//Makes sure you use the correct base Class
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(Interfaces.Storage.IStorageContext context)
        {
            // Load pushes the same base name as Save, so the inherited data is read from the
            // section it was written under; each push is paired with a pop.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
