// Stand-in for the platform's core utilities (Autodesk.Catalyst.Components.Core.Utility): application information,
// temporary files, pathed objects and their sets, the bounds box a scene node spans (which the scene picks
// against), sets, data contracts and resources.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public static partial class ApplicationInformation
    {
        public static bool IsPerfMonActive { get; set; }
    }

    public partial class TemporaryFile
    {
    }

    public partial class PathedObject
    {
        public PathedObject(params object[] path) { Path = path; }

        public object[] Path { get; private set; }

        /// <summary>The object at the end of the path.</summary>
        public object Object { get { return Path.Length == 0 ? null : Path[Path.Length - 1]; } }

        public override bool Equals(object obj)
        {
            PathedObject other = obj as PathedObject;
            if (other == null || other.Path.Length != Path.Length)
                return false;
            for (int i = 0; i < Path.Length; i++)
                if (!Equals(Path[i], other.Path[i]))
                    return false;
            return true;
        }

        public override int GetHashCode() { return Path.Length; }

        /// <summary>The object at the start of the path.</summary>
        public object First { get { return Path.Length == 0 ? null : Path[0]; } }

        /// <summary>Shortens the path to end at its first object of the type given; a path without one is kept.</summary>
        public void PopToFirst(System.Type type)
        {
            for (int i = 0; i < Path.Length; i++)
            {
                if (type.IsInstanceOfType(Path[i]))
                {
                    object[] path = new object[i + 1];
                    System.Array.Copy(Path, path, i + 1);
                    Path = path;
                    return;
                }
            }
        }

        /// <summary>A copy of another path.</summary>
        public PathedObject(PathedObject other)
            : this(other.Path)
        {
        }

        public int Length
        {
            get { return Path.Length; }
        }

        public void Push(object obj)
        {
            List<object> path = new List<object>(Path);
            path.Add(obj);
            Path = path.ToArray();
        }

        public object Pop()
        {
            object last = Object;
            if (Path.Length > 0)
            {
                List<object> path = new List<object>(Path);
                path.RemoveAt(path.Count - 1);
                Path = path.ToArray();
            }
            return last;
        }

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

    public partial class TypedPathedObject<TPath, TObject> : PathedObject
    {
        public TypedPathedObject(TObject obj) : base(obj) { }

        public new TObject Object { get { return (TObject)base.Object; } }
    }

    public partial class PathedObjectSet : List<PathedObject>
    {
    }

    /// <summary>An extent in the model.</summary>
    public partial class Bounds
    {
        /// <summary>The box the node spans; none until set.</summary>
        public BoundBlock3d Box { get; set; }
    }

    /// <summary>A set of objects, read by position.</summary>
    public partial class Set<T> : List<T>
    {
        public T GetAt(int index) { return this[index]; }
    }

    public static partial class DataContractUtility
    {
        public const string PlugInNameSpace = "http://schemas.catalyst/plugins";
    }

    public static partial class ResourceUtilities
    {
        public static Color BlendColor(Color first, Color second, double ratio) { return Color.Empty; }
    }
}
