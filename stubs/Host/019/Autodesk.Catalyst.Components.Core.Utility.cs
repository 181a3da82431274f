// Stand-in for the platform's pathed object: the chain of objects from a scene's top down to a picked entity
// (occurrences, then the body, face or edge); not the real API. Two paths are equal when they hold the same
// objects in the same order.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class PathedObject
    {
        private readonly List<object> mObjects = new List<object>();

        public PathedObject()
        {
        }

        public PathedObject(object obj)
        {
            PathedObject path = obj as PathedObject;
            if (path != null)
                mObjects.AddRange(path.mObjects);
            else if (obj != null)
                mObjects.Add(obj);
        }

        /// <summary>The object the path leads to.</summary>
        public object Object { get { return mObjects.Count > 0 ? mObjects[mObjects.Count - 1] : null; } }

        public object First { get { return mObjects.Count > 0 ? mObjects[0] : null; } }
        public object Last { get { return Object; } }
        public int Count { get { return mObjects.Count; } }
        public object this[int index] { get { return mObjects[index]; } }

        public void Push(object obj) { mObjects.Add(obj); }

        public object Pop()
        {
            object last = Object;
            if (mObjects.Count > 0)
                mObjects.RemoveAt(mObjects.Count - 1);
            return last;
        }

        public void PushLast(object obj) { mObjects.Add(obj); }

        public object[] ToArray() { return mObjects.ToArray(); }

        public override bool Equals(object obj)
        {
            PathedObject other = obj as PathedObject;
            if (other == null || other.mObjects.Count != mObjects.Count)
                return false;
            for (int i = 0; i < mObjects.Count; i++)
            {
                if (!Equals(mObjects[i], other.mObjects[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            object last = Object;
            return last == null ? 0 : last.GetHashCode();
        }

        public static bool operator ==(PathedObject left, PathedObject right) { return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right); }

        public static bool operator !=(PathedObject left, PathedObject right) { return !(left == right); }
    }
}
