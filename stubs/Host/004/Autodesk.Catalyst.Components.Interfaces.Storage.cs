// Stand-in for the platform's storage layer as parts 004 and 005 use it (object states, identified
// objects, handle equality, the global provider, paths of stored objects, more save/load methods of the
// stream); not the real API. A change of state is kept; the stream keeps lists and objects under their
// names so that a load reads them back.
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    public enum StorageObjectStates
    {
        Default,
        Visible,
        Attached,
        Unattached,
        TransientLoading,
        Deleted,
    }

    public partial interface IStorageObject
    {
        IStorageProvider _StorageProvider { get; }
    }

    public partial interface IStorageObjectIdentified : IStorageObject
    {
    }

    public partial class StorageObjectIdentified : IStorageObjectIdentified
    {
    }

    public partial class StorageObject
    {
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
    }

    /// <summary>Two handles are equal when they refer to the same object.</summary>
    public partial class StorageObjectHandle<T>
    {
        public override bool Equals(object obj)
        {
            StorageObjectHandle<T> other = obj as StorageObjectHandle<T>;
            return other != null && ReferenceEquals(other.Target, Target);
        }

        public override int GetHashCode() { return Target == null ? 0 : Target.GetHashCode(); }
    }

    /// <summary>The provider of objects that belong to no document.</summary>
    public partial class GlobalStorageProvider : IStorageProvider
    {
        public string UniqueIdentifier { get { return "Global"; } }
    }

    /// <summary>A path of stored objects.</summary>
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

    public partial class TypedPathedStorageObject<T> : PathedStorageObject where T : class, IStorageObjectIdentified
    {
        public TypedPathedStorageObject(params IStorageObjectIdentified[] path) : base(path) { }
    }

    public partial class StorageStream
    {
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
}
