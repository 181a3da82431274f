// Stand-in for the platform's pathed object, the part that part 019 adds: a path copied from another, its
// first and last objects and length, and pushing and popping at its end; equal paths compare equal with ==.
using System;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class PathedObject
    {
        /// <summary>A copy of the other path.</summary>
        public PathedObject(PathedObject other) { Path = other == null ? new object[0] : (object[])other.Path.Clone(); }

        public object First { get { return Path.Length == 0 ? null : Path[0]; } }
        public object Last { get { return Object; } }
        public int Count { get { return Path.Length; } }
        public object this[int index] { get { return Path[index]; } }

        public void Push(object obj)
        {
            object[] path = Path;
            Array.Resize(ref path, path.Length + 1);
            path[path.Length - 1] = obj;
            Path = path;
        }

        public void PushLast(object obj) { Push(obj); }

        public object Pop()
        {
            object last = Object;
            if (Path.Length > 0)
            {
                object[] path = Path;
                Array.Resize(ref path, path.Length - 1);
                Path = path;
            }
            return last;
        }

        public object[] ToArray() { return (object[])Path.Clone(); }

        public static bool operator ==(PathedObject left, PathedObject right) { return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right); }

        public static bool operator !=(PathedObject left, PathedObject right) { return !(left == right); }
    }
}
