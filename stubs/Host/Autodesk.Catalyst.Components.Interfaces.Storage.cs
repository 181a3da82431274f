// Stand-in for the platform's storage layer (storage objects, handles, providers and the save/load
// streams); not the real API. The stream keeps what is saved under its name so that a load reads it back.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public partial interface IStorageObject
    {
        IStorageProvider _StorageProvider { get; }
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

        public void SaveInt32(string name, int value) { Put(name, value); }
        public void LoadInt32(string name, out int value) { value = Get<int>(name); }
        public void SavePoint3d(string name, Point3d value) { Put(name, value); }
        public void LoadPoint3d(string name, out Point3d value) { value = Get<Point3d>(name); }
        public void SaveEntity3d(string name, Entity3d value) { Put(name, value); }
        public void LoadEntity3d(string name, out Entity3d value) { value = Get<Entity3d>(name); }
        public void SaveStorageObject<T>(string name, T value) where T : class { Put(name, value); }
        public void LoadStorageObject<T>(string name, out T value) where T : class { value = Get<object>(name) as T; }
        public void SaveList<T>(string name, List<T> value) { Put(name, value == null ? null : new List<T>(value)); }
        public void LoadList<T>(string name, out List<T> value) { value = Copy(Get<List<T>>(name)); }
        public void SaveListBase<T>(string name, List<T> value) { SaveList(name, value); }
        public void LoadListBase<T>(string name, out List<T> value) { LoadList(name, out value); }
        public void SaveListHandles<T>(string name, List<StorageObjectHandle<T>> value) where T : class { SaveList(name, value); }
        public void LoadListHandles<T>(string name, out List<StorageObjectHandle<T>> value) where T : class { LoadList(name, out value); }

        private static List<T> Copy<T>(List<T> list) { return list == null ? null : new List<T>(list); }
    }

    /// <summary>A reference to a storage object.</summary>
    public partial class StorageObjectHandle<T>where T : class
    {
        public StorageObjectHandle(T target) { Target = target; }

        public T Target { get; private set; }

        public static implicit operator StorageObjectHandle<T>(T target) { return new StorageObjectHandle<T>(target); }
        public static implicit operator T(StorageObjectHandle<T> handle) { return handle == null ? null : handle.Target; }

        public override bool Equals(object obj)
        {
            StorageObjectHandle<T> other = obj as StorageObjectHandle<T>;
            return other != null && ReferenceEquals(other.Target, Target);
        }

        public override int GetHashCode() { return Target == null ? 0 : Target.GetHashCode(); }
    }

    public partial class StorageObject : IStorageObject
    {
        public StorageObject() { }
        public StorageObject(IStorageProvider provider) { _StorageProvider = provider; }
        public StorageObject(IRegisteredTypeActivationContext context) { _StorageProvider = context.StorageProvider; }

        public IStorageProvider _StorageProvider { get; set; }

        public virtual void Save(IStorageContext context) { }
        public virtual void Load(IStorageContext context) { }

        public StorageObjectStates _StorageState { get; private set; }

        public void _StorageChangeState(StorageObjectStates state)
        {
            StorageObjectStates old = _StorageState;
            _StorageState = state;
            if (state == StorageObjectStates.Deleted && old != StorageObjectStates.Deleted)
                _StorageStateChangedToDeleted();
            else if (old == StorageObjectStates.Deleted && state != StorageObjectStates.Deleted)
                _StorageStateChangedFromDeleted();
        }

        protected virtual void _StorageStateChangedToDeleted() { }
        protected virtual void _StorageStateChangedFromDeleted() { }

        public StorageObject _StorageDocument { get; set; }
    }

    /// <summary>A storage object with an identifier acquired from its provider.</summary>
    public partial class StorageObjectIdentified : StorageObject, IStorageObjectIdentified
    {
        public StorageObjectIdentified(IStorageProvider provider) : base(provider) { AcquireIdentifier(); }
        public StorageObjectIdentified(IRegisteredTypeActivationContext context) : base(context) { }

        public Guid Identifier { get; private set; }

        public void AcquireIdentifier() { Identifier = Guid.NewGuid(); }
    }

    public partial class GlobalStorageProvider : IStorageProvider
    {
        public static GlobalStorageProvider Instance { get; } = new GlobalStorageProvider();

        public string UniqueIdentifier { get { return "Global"; } }
    }

    public partial class PathedStorageObject
    {
        public PathedStorageObject(params IStorageObjectIdentified[] path) { Path = path; }

        public IStorageObjectIdentified[] Path { get; private set; }

        /// <summary>The stored objects of the path that follow the given root.</summary>
        public static PathedStorageObject FromPathedObject(IStorageObjectIdentified root, PathedObject pathedObject)
        {
            List<IStorageObjectIdentified> path = new List<IStorageObjectIdentified>();
            foreach (object element in pathedObject.Path)
            {
                if (element == root)
                    path.Clear();
                else if (element is IStorageObjectIdentified)
                    path.Add((IStorageObjectIdentified)element);
            }
            return new PathedStorageObject(path.ToArray());
        }

        /// <summary>Whether the given path is the start of this one.</summary>
        public bool BeginsWith(PathedStorageObject prefix)
        {
            if (prefix.Path.Length > Path.Length)
                return false;
            for (int i = 0; i < prefix.Path.Length; i++)
                if (prefix.Path[i] != Path[i])
                    return false;
            return true;
        }
    }

    public enum StorageObjectStates
    {
        Default,
        Visible,
        Attached,
        Unattached,
        TransientLoading,
        Deleted,
    }

    public partial interface IStorageObjectIdentified : IStorageObject
    {
    }

    public partial class TypedPathedStorageObject<T> : PathedStorageObject where T : class, IStorageObjectIdentified
    {
        public TypedPathedStorageObject(params IStorageObjectIdentified[] path) : base(path) { }
    }
}
