using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// Removes any canvas cells that are considered to be 'wild' aka not attached to a table
    /// </summary>
    public class RemoveWildCanvasCellMigrator : Migrator
    {
        /// <summary>
        /// One shared instance is used. The class keeps no state between calls.
        /// </summary>
        public static RemoveWildCanvasCellMigrator Instance = new RemoveWildCanvasCellMigrator();

        public override void Migrate(IStorageObject storageObject)
        {
            // This mirrors the row migrator. A cell is deleted when the table's lookup at its row
            // and column returns some other cell.
            CanvasCell c = storageObject as CanvasCell;

            // A cell whose TableAnnotation is null is kept, because only a cell that loses the
            // lookup to another object is marked deleted.
            if (c != null && c.TableAnnotation != null && c.TableAnnotation.GetCell(c.RowID, c.ColumnID) != c)
            {
                ((StorageObject)c)._StorageChangeState(StorageObjectStates.Deleted);
            }
        }
    }
}
