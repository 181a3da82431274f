/*
 * Base for persisted styles that have a display name, a description, two icons and a Guid, and are
 * tied to the storage provider of a style asset. Subclasses supply attribute lookup, a collection
 * name, handle creation and blank instances. Clone builds a copy through NewInstance and fills it
 * through CopyFrom. Save always writes the StorageObjectIdentified layout, with the base object's
 * data nested under a "StorageObject" section, while Load also reads the older Initial layout.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;
using T = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals.RegisteredTypeVersions.Style ;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Properties;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	public abstract class Style : StorageObjectIdentified
	{
		public static readonly string DEFAULT_DISPLAYNAME = Resource.StyleDefaultDisplayName;

		/// <summary>
		/// Create a style assuming the default method
		/// </summary>
		public Style(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		/// <summary>
		/// The asset only supplies the storage provider. The style's own Guid comes from the field
		/// initializer.
		/// </summary>
		public Style(IStyleAsset styleAsset, string displayName, string description) : base(styleAsset.StyleProvider)
		{
			mDisplayName = displayName;
			mDescription = description;	
		}

		public void ChangeStyleAsset(IStyleAsset styleAsset)
		{
			// A matching provider identifier means the style already belongs to that provider, so
			// its identifier is kept. Otherwise AcquireIdentifier runs after the provider is
			// swapped, so it works against the new one.
			if (_StorageProvider.UniqueIdentifier == styleAsset.StyleProvider.UniqueIdentifier)
				return;

			_StorageProvider = styleAsset.StyleProvider;
			AcquireIdentifier();
		}

		public string DisplayName
		{
			get { return mDisplayName; }
			set { mDisplayName = value; }
		}

		public Guid StyleId { get { return mUniqueId; } }

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; }
		}

		public abstract bool HasAttribute(ITraitType type);

		/// <summary>
		/// Inside this method T is the type parameter, which hides the file's T alias for style
		/// versions.
		/// </summary>
		public abstract bool GetAttributeValue<T>(ITrait referenceTrait, out Traits.Trait<T> result);

		public Style Clone(IStyleAsset styleAsset)
		{
			Style clone = NewInstance(styleAsset);
			// The base CopyFrom copies nothing, so the name, description and icons carry over only
			// if a subclass overrides it. The clone keeps its own new Guid.
			clone.CopyFrom(this);
			return clone;
		}

		public virtual void CopyFrom(Style sourceStyle)
		{
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();

			context.CurrentStream.SaveGuid("UniqueId", mUniqueId);
			context.CurrentStream.SaveString("DisplayName", mDisplayName);
			context.CurrentStream.SaveString("Description", mDescription);

			context.CurrentStream.SaveBitmap("LargeIcon", mLargeIcon);
			context.CurrentStream.SaveBitmap("SmallIcon", mSmallIcon);
		}

		public override void Load(IStorageContext context)
		{
			// A version that matches no case leaves every field at its initial value.
			switch ((T)context.CurrentObject.StorageObjectVersion)
			{
				case T.Initial:
					AcquireIdentifier();
					// Initial data has no nested base section, so AcquireIdentifier is called
					// instead. Its Owner handle is read and then dropped.
					StorageObjectHandle<IStorageObject> ownerHandle = null;
					context.CurrentStream.LoadHandle<IStorageObject>("Owner", out ownerHandle);					
					context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
					context.CurrentStream.LoadString("DisplayName", out mDisplayName);
					context.CurrentStream.LoadString("Description", out mDescription);
					context.CurrentStream.LoadBitmap("LargeIcon", out mLargeIcon);
					context.CurrentStream.LoadBitmap("SmallIcon", out mSmallIcon);
					break;

				case T.StorageObjectIdentified:
					// Mirrors Save, with the same section name and field order.
					context.CurrentStream.PushBase("StorageObject");
					base.Load(context);
					context.CurrentStream.PopBase();

					context.CurrentStream.LoadGuid("UniqueId", out mUniqueId);
					context.CurrentStream.LoadString("DisplayName", out mDisplayName);
					context.CurrentStream.LoadString("Description", out mDescription);
					context.CurrentStream.LoadBitmap("LargeIcon", out mLargeIcon);
					context.CurrentStream.LoadBitmap("SmallIcon", out mSmallIcon);
					break;
			}
		}

		public abstract string CollectionName { get; }

		public abstract IStyleHandle CreateStyleHandle(IStorageProvider provider);

		protected abstract Style NewInstance(IStyleAsset asset);

		private Guid	mUniqueId = Guid.NewGuid();
		private string mDisplayName = String.Empty;
		private string mDescription = String.Empty;
		private Bitmap mSmallIcon;
		private Bitmap mLargeIcon;
	}
}
