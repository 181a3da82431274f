// Stand-in for the platform's paths to model objects (Autodesk.Catalyst.Components.Core.Utility), the
// members the command framework (021) adds: copying a path, growing and shrinking it, and the extent of
// objects; the color blend of resources (not computed: the empty color). Not the real API.
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public partial class PathedObject
    {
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
    }

    /// <summary>An extent in the model.</summary>
    public partial class Bounds
    {
        public Point3d MinPoint { get; set; }
        public Point3d MaxPoint { get; set; }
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
