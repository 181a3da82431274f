#region Using directives


using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

#endregion

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Contains style information for an image label style.
    /// </summary>
	public class ImageLabelStyleHandle : StyleHandle<ImageLabel>
	{
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandle"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ImageLabelStyleHandle(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandle"/> class.
        /// </summary>
        /// <param name="provider">The provider.</param>
        /// <param name="style">The style.</param>
        public ImageLabelStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Creates a new style handle instance.
        /// </summary>
        /// <param name="provider">The storage provider.</param>
        /// <param name="style">The style.</param>
        /// <returns></returns>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new ImageLabelStyleHandle(provider, style);
        }

        /// <summary>
        /// Saves the specified storage context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Save(IStorageContext context)
        {
            // The base-section name must match the one Load pushes, or stored data will not be
            // found on reading.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // The base save runs inside the pushed section so its data is grouped under that name.
            base.Save(context);
            // Pop must pair with the push above so later writes go to the right section.
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Loads the specified storage context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Load(IStorageContext context)
        {
            // Pushes the same section name Save used so the base data is read from where it was
            // written.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            // Pop must pair with the push so the stream position stays balanced for the caller.
            context.CurrentStream.PopBase();
        } 

        #endregion
	}
}
