// Stand-in for the platform's pathed object, the part that part 019 adds: its count and objects, cutting it
// back to the first or last object of a type; equal paths compare equal with ==.
using System;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class PathedObject
    {
        public int Count { get { return Path.Length; } }
        public object this[int index] { get { return Path[index]; } }

        /// <summary>Cuts the path after its first object of the type (or before it); empties it when there is none.</summary>
        public void PopToFirst(Type type, bool inclusive) { CutAt(Array.FindIndex(Path, o => type.IsInstanceOfType(o)), inclusive); }

        /// <summary>Cuts the path after its last object of the type (or before it); empties it when there is none.</summary>
        public void PopToLast(Type type, bool inclusive) { CutAt(Array.FindLastIndex(Path, o => type.IsInstanceOfType(o)), inclusive); }

        private void CutAt(int index, bool inclusive)
        {
            object[] path = Path;
            Array.Resize(ref path, index < 0 ? 0 : (inclusive ? index + 1 : index));
            Path = path;
        }

        public object[] ToArray() { return (object[])Path.Clone(); }

        public static bool operator ==(PathedObject left, PathedObject right) { return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right); }

        public static bool operator !=(PathedObject left, PathedObject right) { return !(left == right); }
    }
}
