// Stand-in for the platform's enumerator over storage-object handles; not the real API. It hands out
// each handle's target.
using System.Collections.Generic;
using System.Collections;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Utility
{
    public partial class StorageObjectHandleEnumerator<T> : IEnumerator<T> where T : class
    {
        private IEnumerator<StorageObjectHandle<T>> mHandles;

        public StorageObjectHandleEnumerator(IEnumerator<StorageObjectHandle<T>> handles) { mHandles = handles; }

        public T Current { get { return mHandles.Current.Target; } }
        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext() { return mHandles.MoveNext(); }
        public void Reset() { mHandles.Reset(); }
        public void Dispose() { mHandles.Dispose(); }
    }
}
