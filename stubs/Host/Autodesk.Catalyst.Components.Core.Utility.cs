// Stand-in for the platform's application information (whether performance monitoring runs).
using System.Collections.Generic;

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
    }

    public partial class TypedPathedObject<TPath, TObject> : PathedObject
    {
        public TypedPathedObject(TObject obj) : base(obj) { }

        public new TObject Object { get { return (TObject)base.Object; } }
    }

    public partial class PathedObjectSet : List<PathedObject>
    {
    }
}
