using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Utility
{
  static class AnnotationUtility
  {
    /// <summary>
    /// Marks dirty every snapshot, in the storyboards of all sheets of the annotation's document,
    /// that keeps a trait of the annotation, so that the snapshot takes the annotation's state again.
    /// </summary>
    public static void UpdateSnapshotsForAnnotation(Annotation annotation)
    {
      foreach (Sheet sheet in annotation.Document.Sheets)
      {
        if (sheet.StoryboardSequenceEntry != null)
          UpdateSnapshots(sheet.StoryboardSequenceEntry.Storyboard.Sequence, annotation);
      }
    }

    /// <summary>
    /// Goes down into nested storyboards.
    /// </summary>
    private static void UpdateSnapshots(Sequence sequence, Annotation annotation)
    {
      foreach (SequenceEntry entry in sequence)
      {
        StoryboardSequenceEntry storyboard = entry as StoryboardSequenceEntry;
        if (storyboard != null)
          UpdateSnapshots(storyboard.Storyboard.Sequence, annotation);

        SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
        if (snapshotEntry != null && snapshotEntry.Snapshot != null)
        {
          foreach (ITrait trait in snapshotEntry.Snapshot)
          {
            if (trait.Owner == annotation)
            {
              snapshotEntry.Snapshot.Dirty = true;
              break;
            }
          }
        }
      }
    }
  }
}
