/*
 * Supplies the label versions of the generic StyleHandle and StyleHandleCollection. Every Save and
 * Load here wraps the base call between PushBase and PopBase on the context's current stream,
 * using the same section name "GenericsStyleHanle". This means the base data is written into a
 * named section and read back from a matching one. Save and Load must keep using identical names,
 * or reading will not line up with what was written.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class LabelStyleHandle : StyleHandle<Label>
    {
        public LabelStyleHandle(IRegisteredTypeActivationContext context) : base(context) { }
        public LabelStyleHandle(IStorageProvider provider, Style style) : base(provider, style) { }

        /// <summary>
        /// Returns a LabelStyleHandle, so a handle built from a provider and style keeps this
        /// concrete type rather than the generic base.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new LabelStyleHandle(provider, style);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }

    public class LabelStyleHandleCollection : StyleHandleCollection<Label>
    {
        public LabelStyleHandleCollection(IRegisteredTypeActivationContext context) : base(context) { }
        /// <summary>
        /// A collection built for an owner passes Resources.LabelDefaultName to the base as its
        /// default name.
        /// </summary>
        public LabelStyleHandleCollection(IStorageObject owner) : base(owner, Resources.LabelDefaultName) { }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
