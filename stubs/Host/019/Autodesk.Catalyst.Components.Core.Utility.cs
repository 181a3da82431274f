// Stand-in for the platform's pathed object, the part that part 019 adds: its first and last objects and
// count, pushing at its end; equal paths compare equal with ==.

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class PathedObject
    {
        public object First { get { return Path.Length == 0 ? null : Path[0]; } }
        public object Last { get { return Object; } }
        public int Count { get { return Path.Length; } }
        public object this[int index] { get { return Path[index]; } }

        public void PushLast(object obj) { Push(obj); }

        public object[] ToArray() { return (object[])Path.Clone(); }

        public static bool operator ==(PathedObject left, PathedObject right) { return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right); }

        public static bool operator !=(PathedObject left, PathedObject right) { return !(left == right); }
    }
}
