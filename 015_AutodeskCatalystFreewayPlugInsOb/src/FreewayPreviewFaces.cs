using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public class FreewayPreviewFaces : Faces
    {
        private Stack<FreewayPreviewFace> mPreviewFaces = new Stack<FreewayPreviewFace>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FreewayPreviewFaces"/> class.
        /// </summary>
        /// <param name="body">The body.</param>
        public FreewayPreviewFaces(FreewayPreviewBody body)
            : base(body)
        {
        }

        /// <summary>
        /// Adds the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override void Add(Face entity)
        {
            // A face that is not a FreewayPreviewFace becomes null here and fails on the id
            // assignment below.
            FreewayPreviewFace toPush = entity as FreewayPreviewFace;
            mPreviewFaces.Push(toPush);
            // The id is the stack count after the push, so ids run 1, 2, 3 in add order; after
            // RemoveLast the next added face reuses the freed number.
            toPush.PreviewFaceId = mPreviewFaces.Count;
            base.Add(entity);
        }

        /// <summary>
        /// Removes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void Remove(FreewayPreviewFace entity)
        {
            base.Remove(entity);
        }

        /// <summary>
        /// Removes the last.
        /// </summary>
        public void RemoveLast()
        {
            // Pop throws when no preview face is left, so callers must not call this on an empty
            // collection.
            FreewayPreviewFace previewFace = mPreviewFaces.Pop();
            Remove(previewFace);
        }

        /// <summary>
        /// Removes all.
        /// </summary>
        public void RemoveAll()
        {
            // The count is read once before the loop, since each RemoveLast pops and shrinks the
            // stack.
            for (int i = 0, max = mPreviewFaces.Count; i < max; ++i)
            {
                RemoveLast();
            }
        }

        /// <summary>
        /// Sets the ugly for refaceting.
        /// </summary>
        public void SetUglyForRefaceting()
        {
            foreach (FreewayPreviewFace previewFace in this)
            {
                previewFace.UglyForRefaceting = true;
            }
        }

        /// <summary>
        /// Gets the next ugly face for refaceting.
        /// </summary>
        /// <returns></returns>
        public FreewayPreviewFace GetNextUglyFaceForRefaceting()
        {
            // Stack enumeration runs from the top, so this returns the most recently added flagged
            // face, not the oldest one.
            foreach (FreewayPreviewFace face in mPreviewFaces)
            {
                if (face.UglyForRefaceting)
                    return face;
            }

            return null;
        }
    }
}
