/*
 * Collects table annotations during migration and builds their missing thumbnails afterwards in
 * one batch. Migrate keeps a table only when some sheet's storyboard holds a snapshot whose layout
 * trait for that table has VisualPartsList set; the search also descends into nested storyboards.
 * BuildPreviewImages then walks each kept table's thumbnail column and asks every preview
 * representor still lacking an image to build one. The pending list lives on the shared Instance.
 * Migrate must therefore run over the objects before BuildPreviewImages, which empties the list.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    public class TableAnnotationMigratorBuildDelayedThumbnails : Migrator
    {
        public static TableAnnotationMigratorBuildDelayedThumbnails Instance
            = new TableAnnotationMigratorBuildDelayedThumbnails();



        /// <summary>
        /// Tables waiting for preview images, filled by Migrate and drained by BuildPreviewImages.
        /// Entries are not checked for duplicates, so migrating the same table twice queues it
        /// twice.
        /// </summary>
        private List<TableAnnotation> mVisualPartsList = new List<TableAnnotation>();



        public TableAnnotationMigratorBuildDelayedThumbnails()
        {
        }



        public override void Migrate(IStorageObject storageObject)
        {
            // Objects that are not TableAnnotation are ignored, so one migrator can be run over
            // every stored object.
            TableAnnotation ta = storageObject as TableAnnotation;
            if (ta == null)
            {
                return;
            }


            if (IsNeedBuildPreviewImages(ta))
            {
                mVisualPartsList.Add(ta);
            }
        }



        private bool ContainsVisualPartsListKeyInTraitLayer(TraitLayer layer, TableAnnotation ta)
        {
            foreach (ITrait t in layer)
            {
                // Casting Owner to object makes this a reference comparison. Only layout traits
                // owned by this exact table count, not those of other tables in the same snapshot.
                if (t.Type == TableAnnotationTraits.TableAnnotationLayoutTraitType.Instance
                    && (object)t.Owner == ta)
                {
                    TableAnnotationTraits.TableAnnotationLayoutTrait trait = t as TableAnnotationTraits.TableAnnotationLayoutTrait;
                    if (trait != null && trait.Value.VisualPartsList == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool ContainsVisualPartsListKeyInSequence(Sequence sequence,
                                                             TableAnnotation ta)
        {
            // Snapshot entries are tested directly. Storyboard entries recurse into their own
            // sequence, so a match at any nesting depth ends the whole search with true. Other
            // entry kinds are skipped.
            foreach (SequenceEntry se in sequence)
            {
                if (se is SnapshotSequenceEntry)
                {
                    if (ContainsVisualPartsListKeyInTraitLayer((se as SnapshotSequenceEntry).Snapshot, ta))
                    {
                        return true;
                    }
                }
                else if (se is StoryboardSequenceEntry)
                {
                    if (ContainsVisualPartsListKeyInSequence((se as StoryboardSequenceEntry).Storyboard.Sequence, ta))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool IsNeedBuildPreviewImages(TableAnnotation ta)
        {
            // The table's Document is cast to Document. Each sheet supplies the sequence of its
            // top-level storyboard entry, and the first sheet that matches stops the loop.
            foreach (Sheet sheet in ((Document)ta.Document).Sheets)
            {
                Sequence sequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;

                if (ContainsVisualPartsListKeyInSequence(sequence, ta))
                {
                    return true;
                }
            }

            return false;
        }



        internal void BuildPreviewImages()
        {
            foreach (TableAnnotation ta in mVisualPartsList)
            {
                // Read once per table, then used to look up the thumbnail cell in every view row.
                int thumnailColumnID = ta.TableView.ThumbnailColumn.ColumnID;

                foreach (ViewRow row in ta.TableView.Rows)
                {
                    CanvasCell cell = ta.GetCell(row.RowID, thumnailColumnID);

                    // Rows with no cell in that column are skipped. So are cells whose representor
                    // is not a CanvasCellPreviewDetailViewRepresentor. Cells that already have a
                    // preview image are left as they are.
                    if (cell != null)
                    {
                        CanvasCellPreviewDetailViewRepresentor cr = cell.Representor as CanvasCellPreviewDetailViewRepresentor;
                        if (cr != null
                            && cr.PreviewImage == null)
                        {
                            cr.UpdatePreviewImage(true, false, false);
                        }
                    }
                }
            }

            // Clearing lets the shared Instance start empty for the next migration run.
            mVisualPartsList.Clear();
        }
    }
}
