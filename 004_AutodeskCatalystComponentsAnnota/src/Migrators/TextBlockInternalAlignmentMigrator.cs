/*
 * Migrates a stored text block by recomputing its size without a renderer and then sending an
 * Accessor update to the block's own graphics factory. Any storage object that isn't a TextBlock
 * is ignored. The static Instance field holds one ready-made migrator for shared use.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    public class TextBlockInternalAlignmentMigrator : Migrator
    {
        public TextBlockInternalAlignmentMigrator()
        {
        }

        public override void Migrate(IStorageObject storageObject)
        {
            TextBlock textBlock = storageObject as TextBlock;
            if (textBlock == null)
            {
                return;
            }

            // Runs before the update, so the Accessor request that follows works from the
            // recomputed size.
            textBlock.RecomputeSizeWithoutRenderer();

            IDisplayNode node = textBlock;
            if (node != null)
            {
                TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(textBlock);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Accessor);
                node.GraphicsFactory.Update(request);
            }
        }

        public static TextBlockInternalAlignmentMigrator Instance = new TextBlockInternalAlignmentMigrator();
    }
}
