using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// A handle through which a document refers to a style of objects of type T.
	/// </summary>
	public abstract class StyleHandle<T> : StorageObject, IStyleHandle
	{
		protected StyleHandle(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		protected StyleHandle(IStorageProvider provider, Style style)
			: base(provider)
		{
			mStyle = style;
		}

		public Style Style
		{
			get { return mStyle; }
		}

		/// <summary>
		/// A handle of the same class to the same style, stored with the given provider.
		/// </summary>
		public IStyleHandle Clone(IStorageProvider provider)
		{
			return NewInstance(provider, Style);
		}

		protected abstract IStyleHandle NewInstance(IStorageProvider provider, Style style);

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();

			context.CurrentStream.SaveHandle<Style>("Style", mStyle);
		}

		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Load(context);
			context.CurrentStream.PopBase();

			context.CurrentStream.LoadHandle<Style>("Style", out mStyle);
		}

		private StorageObjectHandle<Style> mStyle;
	}
}
