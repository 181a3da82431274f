/*
 * Stores a named list of style handles, together with a handle to the object that owns it, as one
 * storage object. Save and Load first write or read the base StorageObject part inside a pushed
 * base scope. They then handle the owner, the name and the handle list under the same keys and in
 * the same order. Enumeration yields each stored handle's target rather than the handle wrapper.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The style handles of objects of type T that an owner keeps, under the collection's name.
	/// </summary>
	public abstract class StyleHandleCollection<T> : StorageObject, IEnumerable<StyleHandle<T>>
	{
		/// <summary>
		/// The handles stay null until Load reads them.
		/// </summary>
		protected StyleHandleCollection(IRegisteredTypeActivationContext context)
			: base(context)
		{
		}

		/// <summary>
		/// Takes its storage provider from the owner, so the collection is stored with the same
		/// provider as the object that keeps it.
		/// </summary>
		protected StyleHandleCollection(IStorageObject owner, string name)
			: base(owner._StorageProvider)
		{
			mOwner = new StorageObjectHandle<IStorageObject>(owner);
			mName = name;
			mHandles = new List<StorageObjectHandle<StyleHandle<T>>>();
		}

		public string Name
		{
			get { return mName; }
		}

		public void Add(StyleHandle<T> handle)
		{
			mHandles.Add(handle);
		}

		public override void Save(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Save(context);
			context.CurrentStream.PopBase();

			context.CurrentStream.SaveHandle<IStorageObject>("Owner", mOwner);
			context.CurrentStream.SaveString("Name", mName);
			context.CurrentStream.SaveListHandles<StyleHandle<T>>("Handles", mHandles);
		}

		/// <summary>
		/// Reads each field back under the key Save wrote it with. A collection built with the
		/// activation-context constructor gets its owner, name and list only here.
		/// </summary>
		public override void Load(IStorageContext context)
		{
			context.CurrentStream.PushBase("StorageObject");
			base.Load(context);
			context.CurrentStream.PopBase();

			context.CurrentStream.LoadHandle<IStorageObject>("Owner", out mOwner);
			context.CurrentStream.LoadString("Name", out mName);
			context.CurrentStream.LoadListHandles<StyleHandle<T>>("Handles", out mHandles);
		}

		/// <summary>
		/// Yields the targets lazily, one at a time, so a handle whose target is null yields null.
		/// </summary>
		public IEnumerator<StyleHandle<T>> GetEnumerator()
		{
			foreach (StorageObjectHandle<StyleHandle<T>> handle in mHandles)
			{
				yield return handle.Target;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private StorageObjectHandle<IStorageObject> mOwner;
		private string mName;
		private List<StorageObjectHandle<StyleHandle<T>>> mHandles;
	}
}
