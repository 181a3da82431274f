/*
 * Resets depth priority on the direct children of a table annotation's graphics cache group.
 * Children with no user data get a new DepthPriorityAttribute of 32. Children whose user data is a
 * TableAnnotation get 14. Either kind also gains a default ViewPlacementAttribute if it lacks one.
 * Children with any other user data are left untouched.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    public class TableAnnotationMigratorResolveDepthPriorityAttribute : Migrator
    {
        public static TableAnnotationMigratorResolveDepthPriorityAttribute Instance
            = new TableAnnotationMigratorResolveDepthPriorityAttribute();



        public TableAnnotationMigratorResolveDepthPriorityAttribute()
        {
        }



        public override void Migrate(IStorageObject storageObject)
        {
            TableAnnotation ta = storageObject as TableAnnotation;
            if (ta == null)
            {
                return;
            }

            // Only the group's immediate children are visited. Deeper descendants keep their
            // attributes.
            Group graphicsCache = ta.GraphicsCache as Group;

            foreach (Node n in graphicsCache.GetChildrenList())
            {
                if (n.UserData == null)
                {
                    // Any existing priority is removed before the new one is added, so the node
                    // ends with the new value in place of the old one.
                    if (n.Attributes.DepthPriorityAttribute != null)
                    {
                        n.Attributes.Remove(n.Attributes.DepthPriorityAttribute);
                    }
                    n.Attributes.Add(new DepthPriorityAttribute((byte)32));

                    // A view placement the node already has is kept. One is added only when none
                    // is present.
                    if (n.Attributes.ViewPlacementAttribute == null)
                    {
                        n.Attributes.Add(new ViewPlacementAttribute());
                    }
                }
                else if (n.UserData is TableAnnotation)
                {
                    if (n.Attributes.DepthPriorityAttribute != null)
                    {
                        n.Attributes.Remove(n.Attributes.DepthPriorityAttribute);
                    }
                    n.Attributes.Add(new DepthPriorityAttribute((byte)14));

                    if (n.Attributes.ViewPlacementAttribute == null)
                    {
                        n.Attributes.Add(new ViewPlacementAttribute());
                    }
                }
            }
        }
    }
}
