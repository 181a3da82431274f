using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Annotations.Properties;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    ///   A TableStyleHandle object.
    /// </summary>
    public class TableStyleHandle : StyleHandle<TableAnnotation>
    {
        /// <summary>
        /// Initializes an instance of the TableStyleHandle class.
        /// </summary>
        /// <param name="context"> The context to use when activating the instance. </param>
        public TableStyleHandle(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Initializes an instance of the TableStyleHandle class that refers to a style.
        /// </summary>
        /// <param name="provider"> The storage provider. </param>
        /// <param name="style"> The referenced style. </param>
        public TableStyleHandle(IStorageProvider provider, Style style) :
            base(provider, style)
        {
        }

        /// <summary>
        /// Copies are made as TableStyleHandle so a duplicated handle keeps the table-specific
        /// type.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new TableStyleHandle(provider, style);
        }

        /// <summary>
        /// The base data is written inside a pushed base section named "GenericsStyleHanle"; Load
        /// pushes the same name, so the two strings must stay identical for saved data to read
        /// back.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Must mirror Save exactly: same base section name, pushed before and popped after the
        /// base load.
        /// </summary>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
