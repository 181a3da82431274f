// Stand-in for the freeform kernel's topology tags (tag ids, the tag database, the lookups from a tag to the
// solid kernel's body, face, edge or vertex); not the real API. The lookups return what was registered: the
// tag manager registers a body it is handed, the solid-kernel stand-in the faces, edges and vertices of each
// body it makes, and a test the entities it lays out itself.
using System.Collections.Generic;

namespace Autodesk.Catalyst.Freeway.Components.FITag
{
    /// <summary>The identifier of a tagged body, face, edge or vertex.</summary>
    public partial class TagIdType
    {
        public static readonly TagIdType kNull = null;

        public TagIdType(uint id) { Id = id; }

        public uint Id { get; private set; }

        public override bool Equals(object obj) { TagIdType other = obj as TagIdType; return other != null && other.Id == Id; }

        public override int GetHashCode() { return (int)Id; }

        public static bool operator ==(TagIdType left, TagIdType right) { return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right); }

        public static bool operator !=(TagIdType left, TagIdType right) { return !(left == right); }
    }

    public partial class TagIdTypeComparer : IEqualityComparer<TagIdType>
    {
        public bool Equals(TagIdType x, TagIdType y) { return x == y; }

        public int GetHashCode(TagIdType obj) { return obj == null ? 0 : obj.GetHashCode(); }
    }

    /// <summary>The kinds of entity a tag can stand for.</summary>
    public enum TagEntityKind
    {
        Body,
        Face,
        Edge,
        Vertex,
    }

    /// <summary>The tags of one document.</summary>
    public partial class FINameTagDatabase
    {
    }

    /// <summary>A solid-kernel body handed to the tag manager.</summary>
    public unsafe partial class FIBody
    {
        public FIBody(void* body) { Body = body; }

        public void* Body { get; private set; }
    }

    public static partial class FINameTagManager
    {
        /// <summary>Gives the body a tag in the database (the stand-in tags the body alone).</summary>
        public static unsafe void TagSatInBody(FINameTagDatabase tagDatabase, FIBody body)
        {
            FITagUtil.Register(TagEntityKind.Body, body.Body);
        }
    }

    public static unsafe partial class FITagUtil
    {
        private static readonly Dictionary<TagIdType, KeyValuePair<TagEntityKind, long>> mEntities = new Dictionary<TagIdType, KeyValuePair<TagEntityKind, long>>();
        private static readonly Dictionary<long, TagIdType> mTags = new Dictionary<long, TagIdType>();
        private static uint mNextId = 1;

        /// <summary>Registers an entity of a kind and returns its tag (the same tag if it already has one).</summary>
        public static TagIdType Register(TagEntityKind kind, void* entity)
        {
            lock (mEntities)
            {
                TagIdType tag;
                if (!mTags.TryGetValue((long)entity, out tag))
                {
                    tag = new TagIdType(mNextId++);
                    mTags[(long)entity] = tag;
                }
                mEntities[tag] = new KeyValuePair<TagEntityKind, long>(kind, (long)entity);
                return tag;
            }
        }

        public static TagIdType FIGetEntityTag(void* entity)
        {
            lock (mEntities)
            {
                TagIdType tag;
                return mTags.TryGetValue((long)entity, out tag) ? tag : null;
            }
        }

        public static void* FIGetBodyFromTag(TagIdType tag) { return Find(tag, TagEntityKind.Body); }

        public static void* FIGetFaceFromTag(TagIdType tag) { return Find(tag, TagEntityKind.Face); }

        public static void* FIGetEdgeFromTag(TagIdType tag) { return Find(tag, TagEntityKind.Edge); }

        public static void* FIGetVertexFromTag(TagIdType tag) { return Find(tag, TagEntityKind.Vertex); }

        private static void* Find(TagIdType tag, TagEntityKind kind)
        {
            lock (mEntities)
            {
                KeyValuePair<TagEntityKind, long> entry;
                if (tag != null && mEntities.TryGetValue(tag, out entry) && entry.Key == kind)
                {
                    return (void*)entry.Value;
                }
                return null;
            }
        }
    }
}
