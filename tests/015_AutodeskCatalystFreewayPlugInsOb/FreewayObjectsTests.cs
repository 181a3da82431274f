/*
 * Tests plug-in objects in isolation. Status codes decide the overall state and the status text,
 * preview faces get numbers and are marked for refaceting, a special surface group and the
 * keywords keep their data through a storage stream, and two constraint transactions set and
 * restore flags on undo and redo.
 */
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Xunit;

namespace Tests.FreewayObjects
{
    public class FreewayStatusTests
    {
        [Fact]
        public void LatestCodeDecidesAndStringsIndentMostRecentFirst()
        {
            var status = new FreewayStatus();
            // A status with no codes is OK.
            Assert.True(status.IsOK());
            status.AddStatusCode(new FreewayStatusCode(-1, "failed"));
            status.AddStatusCode(new FreewayStatusCode(2, "careful"));
            // The newest code decides: the warning 2 added after the error -1 makes the status a
            // warning and not an error.
            Assert.True(status.IsWarning());
            Assert.False(status.IsError());
            // The newest message comes first; each older one is indented by three spaces, and
            // every line ends in a newline.
            Assert.Equal("careful\n   failed\n", status.StatusString());
            Assert.Equal("careful", status.TopStatusString());

            status.ClearStatus();
            Assert.True(status.IsOK());
            // A cleared status gives an empty top string, not null.
            Assert.Equal(string.Empty, status.TopStatusString());
        }
    }

    public class FreewayPreviewFacesTests
    {
        [Fact]
        public void FacesAreNumberedInAddOrderAndUglyFacesComeBackNewestFirst()
        {
            var faces = new FreewayPreviewFaces(new FreewayPreviewBody());
            var first = new FreewayPreviewFace();
            var second = new FreewayPreviewFace();
            var third = new FreewayPreviewFace();
            faces.Add(first);
            faces.Add(second);
            faces.Add(third);
            // Faces are numbered from 1 in the order they are added.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { first.PreviewFaceId, second.PreviewFaceId, third.PreviewFaceId });

            faces.RemoveLast();
            faces.SetUglyForRefaceting();
            Assert.Same(second, faces.GetNextUglyFaceForRefaceting());
            // RemoveLast drops the third face before marking, so only the first and second are
            // marked and the newest of them, second, comes back first.
            Assert.False(third.UglyForRefaceting);

            faces.RemoveAll();
            Assert.Equal(0, faces.Count);
            // With no faces left, there is no next ugly face.
            Assert.Null(faces.GetNextUglyFaceForRefaceting());
        }
    }

    public class FreewayStorageTests
    {
        /// <summary>
        /// A minimal activation context so a group can be built through its load constructor, with
        /// no data of its own.
        /// </summary>
        class Activation : IRegisteredTypeActivationContext { public IStorageProvider StorageProvider { get; set; } }

        [Fact]
        public void SpecialSurfaceGroupKeepsItsKindThroughSaveAndLoad()
        {
            var group = new FreewaySpecialSurfaceGroup(new FreewayComponent(), SurfaceGroupType.Defective);
            // A special group's name cannot be edited.
            Assert.False(group.IsNameEditable());
            var stream = new StorageStream();
            group.Save(new StorageContext(stream, 0));
            // The loaded group gets its kind only from the stream saved just before.
            var loaded = new FreewaySpecialSurfaceGroup(new Activation());
            loaded.Load(new StorageContext(stream, 0));
            Assert.Equal(SurfaceGroupType.Defective, loaded.SurfaceGroupType);
        }

        [Fact]
        public void KeywordsSaveTheirDocumentHandle()
        {
            var document = new FreewayDocument(null);
            var keywords = new FreewayKeywords(document);
            var stream = new StorageStream();
            keywords.Save(new StorageContext(stream, 0));
            StorageObjectHandle<FreewayDocument> handle;
            // The document handle is saved under the key "FreewayDocument" and resolves to the
            // same instance.
            stream.LoadHandle("FreewayDocument", out handle);
            Assert.Same(document, (FreewayDocument)handle);
        }
    }

    public class AssyConstraintTransactionTests
    {
        [Fact]
        public void ValidityAndSuppressionFollowUndoAndRedo()
        {
            var constraint = new FreewayAssyConstraint(new FreewayComponent());
            var validity = new AssyConstraintValidityTransaction(null, null, constraint, false, true, false);
            // Redo sets Valid, Undo clears it, and UndoForDiscard after a redo clears it as well.
            validity.Redo();
            Assert.True(constraint.Valid);
            validity.Undo();
            Assert.False(constraint.Valid);
            validity.Redo();
            validity.UndoForDiscard();
            Assert.False(constraint.Valid);

            var suppress = new AssySuppressConstraintTransaction(null, null, constraint, false, true, false);
            // The suppress transaction sets Suppressed on Redo and clears it on Undo.
            suppress.Redo();
            Assert.True(constraint.Suppressed);
            suppress.Undo();
            Assert.False(constraint.Suppressed);
        }
    }
}
