// Stand-in for the platform's storage layer (storage objects, handles, providers and the save/load
// streams); not the real API. The stream keeps what is saved under its name so that a load reads it back.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public partial interface IStorageObject
    {
    }

    public partial interface IStorageProvider
    {
        string UniqueIdentifier { get; }
    }

    /// <summary>The object being saved or loaded: the version its data was written with.</summary>
    public partial class StoredObjectInfo
    {
        public ulong StorageObjectVersion { get; set; }
    }

    public partial interface IStorageContext
    {
        StoredObjectInfo CurrentObject { get; }
        StorageStream CurrentStream { get; }
    }

    /// <summary>A context over one stream, as the platform hands to Save and Load.</summary>
    public partial class StorageContext : IStorageContext
    {
        public StorageContext(StorageStream stream, ulong version)
        {
            CurrentStream = stream;
            CurrentObject = new StoredObjectInfo { StorageObjectVersion = version };
        }

        public StoredObjectInfo CurrentObject { get; private set; }
        public StorageStream CurrentStream { get; private set; }
    }

    /// <summary>Values saved by name, nested under the bases pushed.</summary>
    public partial class StorageStream
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private string mBase = string.Empty;

        protected void Put(string name, object value) { mValues[mBase + name] = value; }

        protected T Get<T>(string name)
        {
            object value;
            return mValues.TryGetValue(mBase + name, out value) ? (T)value : default(T);
        }

        public void PushBase(string name) { mBase = mBase + name + "/"; }
        public void PopBase() { mBase = mBase.Substring(0, mBase.LastIndexOf('/', mBase.Length - 2) + 1); }

        public void SaveString(string name, string value) { Put(name, value); }
        public void LoadString(string name, out string value) { value = Get<string>(name); }
        public void SaveGuid(string name, Guid value) { Put(name, value); }
        public void LoadGuid(string name, out Guid value) { value = Get<Guid>(name); }
        public void SaveBitmap(string name, Bitmap value) { Put(name, value); }
        public void LoadBitmap(string name, out Bitmap value) { value = Get<Bitmap>(name); }
        public void SaveHandle<T>(string name, StorageObjectHandle<T> value) where T : class { Put(name, value); }
        public void LoadHandle<T>(string name, out StorageObjectHandle<T> value) where T : class { value = Get<StorageObjectHandle<T>>(name); }
    }

    /// <summary>A reference to a storage object.</summary>
    public partial class StorageObjectHandle<T> where T : class
    {
        public StorageObjectHandle(T target) { Target = target; }

        public T Target { get; private set; }

        public static implicit operator StorageObjectHandle<T>(T target) { return new StorageObjectHandle<T>(target); }
        public static implicit operator T(StorageObjectHandle<T> handle) { return handle == null ? null : handle.Target; }
    }

    public partial class StorageObject : IStorageObject
    {
        public StorageObject() { }
        public StorageObject(IStorageProvider provider) { _StorageProvider = provider; }
        public StorageObject(IRegisteredTypeActivationContext context) { _StorageProvider = context.StorageProvider; }

        public IStorageProvider _StorageProvider { get; set; }

        public virtual void Save(IStorageContext context) { }
        public virtual void Load(IStorageContext context) { }
    }

    /// <summary>A storage object with an identifier acquired from its provider.</summary>
    public partial class StorageObjectIdentified : StorageObject
    {
        public StorageObjectIdentified(IStorageProvider provider) : base(provider) { AcquireIdentifier(); }
        public StorageObjectIdentified(IRegisteredTypeActivationContext context) : base(context) { }

        public Guid Identifier { get; private set; }

        public void AcquireIdentifier() { Identifier = Guid.NewGuid(); }
    }

    public partial class GlobalStorageProvider
    {
        public static GlobalStorageProvider Instance { get; } = new GlobalStorageProvider();
    }

    public partial class PathedStorageObject
    {
    }
}
