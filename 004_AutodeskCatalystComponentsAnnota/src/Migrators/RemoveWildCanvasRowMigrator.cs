using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// Removes any canvas rows that are considered to be 'wild' aka not attached to a table
    /// </summary>
    public class RemoveWildCanvasRowMigrator : Migrator
    {
        /// <summary>
        /// Gets the static instance of the migrator.
        /// </summary>
        public static RemoveWildCanvasRowMigrator Instance = new RemoveWildCanvasRowMigrator();

        /// <summary>
        /// Migrates the storage object.
        /// </summary>
        /// <param name="storageObject">StorageObject object to migrate.</param>
        public override void Migrate(IStorageObject storageObject)
        {
            // A row counts as wild when its table's row lookup for its RowID returns a different
            // object. That happens, for example, when a duplicate carries the same RowID.
            CanvasRow c = storageObject as CanvasRow;

            // Rows with no table or no row collection are left untouched. Only a mismatch against
            // an existing lookup marks the row as deleted.
            if (c != null &&
                c.TableAnnotation != null &&
                c.TableAnnotation.CanvasRows != null &&
                c.TableAnnotation.CanvasRows.GetRow(c.RowID) != c)
            {
                ((StorageObject)c)._StorageChangeState(StorageObjectStates.Deleted);
            }
        }
    }
}
