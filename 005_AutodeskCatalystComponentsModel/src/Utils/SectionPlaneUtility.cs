using System.Linq;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// contains helper method for section plane usage
    /// </summary>
    public static class SectionPlaneUtility
    {
        /// <summary>
        /// Build a PahtedObject to represent the SectionPlane that uses component instance as its path
        /// </summary>
        /// <param name="sectionPlane">The SectionPlane to represet by the returned PathedObject</param>
        /// <returns></returns>
        public static PathedObject BuildPathedObject(SectionPlane sectionPlane)
        {
            // Builds the path scene top node, sheet, component instance, definition, section plane
            // collection, group, plane. Without an active 3D sheet that has a component instance,
            // the plane is returned on its own with no path.
            List<object> resultPath = new List<object>();
            ModelDocument document = sectionPlane.Document;
            ModelSheet3D sheet = document != null ? document.ActiveModelSheet as ModelSheet3D : null;

            // Any missing link returns a bare PathedObject instead of throwing, so callers such as
            // undo and redo still get something to add to or remove from the selection.
            if (document == null || sheet == null || sheet.Model.ComponentInstance == null)
            {
                return new PathedObject(sectionPlane);
            }

            resultPath.Add(document.ActiveModelSheet.Scene.TopNode);
            resultPath.Add(sheet);
            ComponentInstance componentInstance = sheet.Model.ComponentInstance;
            ComponentDefinition componentDefinition = componentInstance.Child;
            resultPath.Add(componentInstance);
            resultPath.Add(componentDefinition);
            resultPath.Add(componentDefinition.SectionPlanes);
            // The plane's Parent sits between the collection and the plane, so a plane path is one
            // element longer than a group path.
            resultPath.Add(sectionPlane.Parent);
            resultPath.Add(sectionPlane);
            return new PathedObject(resultPath.ToArray());
        }

        /// <summary>
        /// Build a Paths Object to represent the section group that uses Component Instance as its path
        /// </summary>
        /// <param name="sectionGroup">The section group to represent by the returned pathed types</param>
        /// <returns></returns>
        public static PathedObject BuildPathedObject(SectionGroup sectionGroup)
        {
            // Same layout as the section plane overload but it stops at the group, so it ends one
            // level higher.
            List<object> resultPath = new List<object>();
            ModelDocument document = sectionGroup.Document;
            ModelSheet3D sheet = document != null ? document.ActiveModelSheet as ModelSheet3D : null;

            if (document == null || sheet == null || sheet.Model.ComponentInstance == null)
            {
                return new PathedObject(sectionGroup);
            }

            resultPath.Add(document.ActiveModelSheet.Scene.TopNode);
            resultPath.Add(sheet);
            ComponentInstance componentInstance = sheet.Model.ComponentInstance;
            ComponentDefinition componentDefinition = componentInstance.Child;
            resultPath.Add(componentInstance);
            resultPath.Add(componentDefinition);
            resultPath.Add(componentDefinition.SectionPlanes);
            resultPath.Add(sectionGroup);
            return new PathedObject(resultPath.ToArray());
        }


        /// <summary>
        /// Through all snapshots in document, retrive all snapshot that contains the given trait
        /// </summary>
        /// <typeparam name="T">trait owner</typeparam>
        /// <param name="traitOwner">target object</param>
        /// <param name="document">owner document</param>
        /// <returns>List of non-dirty snapshots containing the given type trait</returns>
        public static List<Snapshot> CollectSnapshots<T>(T traitOwner, ModelDocument document) where T : ITraitOwner
        {
            // Only the first VisibilityTrait on the owner is used. An owner without one yields an
            // empty list, never null.
            VisibilityTrait visibilityTrait = null;
            foreach (ITrait trait in traitOwner.Traits)
            {
                if (trait is VisibilityTrait)
                {
                    visibilityTrait = trait as VisibilityTrait;
                    break;
                }
            }

            if (visibilityTrait == null)
            {
                return new List<Snapshot>();
            }


            // The search starts from the active sheet's storyboard entry and goes down through
            // nested storyboards.
            return CollectSnapshots(document.ActiveModelSheet.StoryboardSequenceEntry, visibilityTrait);
        }

        /// <summary>
        /// Marks every given snapshot dirty. Later CollectSnapshots calls skip dirty snapshots, so
        /// a snapshot is returned only until it has been updated once.
        /// </summary>
        public static void UpdateSnapshots(List<Snapshot> snapshots)
        {
            foreach (Snapshot snapshot in snapshots)
            {
                snapshot.Dirty = true;
            }
        }

        /// <summary>
        /// Get a default name for the section plane to be created, by prefix an index
        /// </summary>
        /// <param name="sectionPlanes">the section planes that the sectiopn plane will be added to</param>
        /// <param name="prefix">this name will be a prefix of the default name, e.g. prefix = "plane" then default names will be "plane 0", "plane 1" ...</param>
        /// <returns></returns>
        public static string GetDefaultName(SectionPlanes sectionPlanes, string prefix)
        {
            // Planes from every group are flattened into one list, so the name is unique across
            // the whole collection and not just within one group.
            List<SectionPlane> allSectionPlanes = new List<SectionPlane>();
            foreach (SectionGroup sectionGroup in sectionPlanes)
            {
                foreach (SectionPlane sectionPlane in sectionGroup)
                {
                    allSectionPlanes.Add(sectionPlane);
                }
            }
            return GetDefaultName(allSectionPlanes, prefix);
        }

        /// <summary>
        /// Get a default name for the section plane to be created, by prefix an index
        /// </summary>
        /// <param name="container">a container holding the sectionplanes the section plane will be added to </param>
        /// <param name="prefix">this name will be a prefix of the default name, e.g. prefix = "plane" then default names will be "plane 0", "plane 1" ...</param>
        /// <returns></returns>
        public static string GetDefaultName(IEnumerable<SectionPlane> container, string prefix)
        {
            // A null container returns the bare prefix, because nothing can clash with it.
            if (container == null)
            {
                return prefix;
            }
            string defaultName = prefix;
            int index = 0;
            // The bare prefix is tried first, then "prefix 0", "prefix 1" and so on. For example,
            // with "plane" and "plane 0" already taken the result is "plane 1". Names are compared
            // without regard to case.
            while (Exist(container, defaultName))
            {
                defaultName = prefix + " " + index;
                index++;
            }
            return defaultName;
        }

        /// <summary>
        /// Get a default name for the section plane to be created, by prefix an index
        /// </summary>
        /// <param name="container">a container holding the sectionplanes the section plane will be added to </param>
        /// <param name="prefix">this name will be a prefix of the default name, e.g. prefix = "plane" then default names will be "plane 0", "plane 1" ...</param>
        /// <returns></returns>
        public static string GetDefaultGroupName(IEnumerable<SectionGroup> container, string prefix)
        {
            // Same scheme as GetDefaultName but the names are checked against group display names.
            if (container == null)
            {
                return prefix;
            }
            string defaultName = prefix;
            int index = 0;
            while (Exist(container, defaultName))
            {
                defaultName = prefix + " " + index;
                index++;
            }
            return defaultName;
        }


        /// <summary>
        /// Determins whether the comp instance is clipped by an sectionplane
        /// </summary>
        /// <param name="sectionPlanes">The sectionplanes object in definition  of comp instance</param>
        /// <param name="compInstance">the comp instance to check</param>
        /// <returns>returns true if the comp instance is clipped by an sectionplane, false otherwise</returns>
        public static bool IsClippedBySectionPlane(SectionPlanes sectionPlanes, PathedObject compInstance)
        {
            // Null inputs, a path whose object is not a ComponentInstance, and a hidden instance
            // all count as not clipped.
            if (sectionPlanes == null || null == compInstance)
            {
                return false;
            }

            ComponentInstance instance = compInstance.Object as ComponentInstance;
            if (instance == null || !instance.Visible)
            {
                return false;
            }

            foreach (SectionGroup sectionGroup in sectionPlanes)
            {
                // Hidden groups never clip. The first visible group that matches returns true, so
                // the order of the groups does not change the result.
                if (sectionGroup.Visibility)
                {
                    SavedSelection selection = sectionGroup.IncludedInstances;
                    // A null IncludedInstances means the group applies to every instance. An empty
                    // selection (Count 0) means it clips nothing.
                    if (selection == null)
                    {
                        return true;
                    }
                    else if (selection.Count > 0)
                    {
                        foreach (TypedPathedStorageObject<IStorageObjectIdentified> pso in selection)
                        {
                            // The instance path is rebuilt relative to the active sheet and then
                            // prefix-matched, so an instance is clipped when it is the included
                            // path or lies beneath it.
                            PathedStorageObject curr = PathedStorageObject.FromPathedObject((IStorageObjectIdentified)sectionPlanes.Document.ActiveModelSheet, compInstance);
                            if (curr.BeginsWith(pso))
                            {
                                return true;
                            }
                        } 
                    }
                }
            }
               

            return false;
        }

        /// <summary>
        /// Determines whether the pathed object at the end of instances is clipped by one of the section plane of parent entity
        /// </summary>
        /// <param name="sectionPlanes">The sectionplanes object of all the section planes on a model object</param>
        /// <param name="compInstances"> where the model object is used</param>
        /// <returns>returns true if the model object is clipped by an sectionplane, false otherwise</returns>
        public static bool IsClippedBySectionPlane(SectionPlanes sectionPlanes, PathedObjectSet compInstances)
        {
            // True as soon as any one path is clipped. An empty set returns false.
            if (sectionPlanes == null || compInstances == null)
            {
                return false;
            }

            foreach (PathedObject path in compInstances)
            {
                if (IsClippedBySectionPlane(sectionPlanes, path))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Get the SectionPlanes object for the application
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static SectionPlanes GetSectionPlanes(Application application)
        {
            // Walks application, active document, 3D sheet, model and definition. Any null link
            // along the way returns null and no exception is thrown.
            if (application == null)
            {
                return null;
            }
            ModelDocument document = application.ActiveDocument as ModelDocument;
            if (document == null)
            {
                return null;
            }
            ModelSheet3D sheet = document.ActiveModelSheet as ModelSheet3D;
            if (sheet == null)
            {
                return null;
            }
            Objects.Model model = sheet.Model;
            if (model == null)
            {
                return null;
            }
            ComponentDefinition componentDefinition = model.ComponentDefinition;
            if (componentDefinition == null)
            {
                return null;
            }
            return componentDefinition.SectionPlanes;
        }

        /// <summary>
        /// Recursively collecting all snapshot which contains the visibility value to the given trait value
        /// </summary>
        /// <param name="storyboardEntry">container object where to find snapshots</param>
        /// <param name="visibilityTrait"> visibility trait to evaluate</param>
        /// <returns>List of snapshot object</returns>
        private static List<Snapshot> CollectSnapshots(StoryboardSequenceEntry storyboardEntry, VisibilityTrait visibilityTrait)
        {
            List<Snapshot> snapshots = new List<Snapshot>();
            // Recurses into nested storyboard entries before checking the current entry as a
            // snapshot, so snapshots come back depth first in sequence order.
            foreach (SequenceEntry entry in storyboardEntry.Storyboard.Sequence)
            {
                StoryboardSequenceEntry storyboard = entry as StoryboardSequenceEntry;
                if(storyboard != null)
                {
                    snapshots.AddRange(CollectSnapshots(storyboard,visibilityTrait));
                }
                SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
                // Dirty snapshots and entries without a snapshot are skipped.
                if ( snapshotEntry != null && snapshotEntry.Snapshot != null && !snapshotEntry.Snapshot.Dirty)
                {
                    ITrait targetTrait;
                    
                    // A snapshot is kept only if it stores this trait and the stored visibility is
                    // true.
                    if (snapshotEntry.Snapshot.TryGetValue(visibilityTrait, out targetTrait))
                    {
                        VisibilityTrait vo = targetTrait as VisibilityTrait;
                        if (vo != null && vo.Value == true)
                        {
                            snapshots.Add(snapshotEntry.Snapshot);
                        }
                    }
                }
            }
            return snapshots;
        }

        /// <summary>
        /// check if there are any section planes with the given name. Return true if yes, false otherwise
        /// </summary>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool Exist(IEnumerable<SectionPlane> container, string name)
        {
            return container.Any((SectionPlane sectionPlane) =>
            {
                return string.Compare(sectionPlane.DisplayName, name, true) == 0;
            });
        }

        /// <summary>
        /// check if there are any section plane groups with the given name. Return true if yes, false otherwise
        /// </summary>
        /// <param name="container"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool Exist(IEnumerable<SectionGroup> container, string name)
        {
            return container.Any((SectionGroup sectionGroup) =>
            {
                return string.Compare(sectionGroup.DisplayName, name, true) == 0;
            });
        }
    }
}
