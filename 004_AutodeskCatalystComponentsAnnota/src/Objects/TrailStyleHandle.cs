/*
 * Supplies trail-annotation versions of the generic style handle and its collection, specialised
 * for TrailAnnotation. Each Save and Load places the base call between PushBase and PopBase on the
 * current stream, both using "GenericsStyleHanle". The base's saved data is therefore nested in a
 * named section that Load re-enters under the same name. The pairing and the name have to stay
 * matched between the two methods for stored data to be read correctly.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class TrailStyleHandle : StyleHandle<TrailAnnotation>
    {
        public TrailStyleHandle(IRegisteredTypeActivationContext    context) : base(context) { }
        public TrailStyleHandle(IStorageProvider provider, Style style) : base(provider, style) { }

        /// <summary>
        /// Builds a TrailStyleHandle from a provider and style, so new handles stay trail-specific
        /// instead of generic.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new TrailStyleHandle(provider, style);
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

    public class TrailStyleHandleCollection : StyleHandleCollection<TrailAnnotation>
    {
        public TrailStyleHandleCollection(IRegisteredTypeActivationContext context) : base(context) { }

        /// <summary>
        /// A collection created for an owner gets Resources.TrailAnnotationDefaultName as its
        /// default name argument.
        /// </summary>
        public TrailStyleHandleCollection(IStorageObject owner) : base(owner, Resources.TrailAnnotationDefaultName) { }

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
