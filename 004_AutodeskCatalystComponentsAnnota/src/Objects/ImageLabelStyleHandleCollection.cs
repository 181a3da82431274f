#region Using directives


using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

#endregion

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Represents a collection of image label styles.
    /// </summary>
    public class ImageLabelStyleHandleCollection : StyleHandleCollection<ImageLabel>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandleCollection"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ImageLabelStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandleCollection"/> class.
        /// </summary>
        /// <param name="owner">The owner of the collection.</param>
        public ImageLabelStyleHandleCollection(IStorageObject owner)
            : base(owner, Resources.ImageLabelDefaultName)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Saves the specified storage context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Save(IStorageContext context)
        {
            // The section name matches the one used by ImageLabelStyleHandle and by Load; Save and
            // Load must use the same string.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Loads the specified storage context.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Load(IStorageContext context)
        {
            // Load must push the same name Save wrote, or the base load will not find its data.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            // Keeps push and pop balanced for the caller.
            context.CurrentStream.PopBase();
        } 

        #endregion
    }
}
