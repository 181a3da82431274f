/*
 * Unit tests that pin down the model layer's behaviour through public calls and asserted results.
 * The tests cover section planes and their transactions, parts-list data rows, rendering-style
 * favorites, camera traits, work axes, display-node graphics factories and parts-list events. Most
 * section-plane tests start from a ModelScene, which wires a document, an active 3D sheet, a top
 * instance, its definition, a section-plane set and a storyboard into one chain. Save/load tests
 * write into a StorageStream and read the same stream back through an object built from
 * Activation, so references resolve against the global storage provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.Components.Model.Traits.CameraTraits;
using Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits;
using Autodesk.Catalyst.Components.Model.Transactions;
using Autodesk.Catalyst.Components.Model.Utils;
using Xunit;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Tests.ComponentsModel
{
    /// <summary>
    /// Activation context for objects created empty before Load; it always hands out the global
    /// storage provider, the same provider the saved objects were built with, which lets a loaded
    /// row find its saved parent again.
    /// </summary>
    class Activation : IRegisteredTypeActivationContext { public IStorageProvider StorageProvider { get { return GlobalStorageProvider.Instance; } } }

    /// <summary>A model document with an active 3D sheet, its top instance and definition, and a storyboard.</summary>
    class ModelScene
    {
        /// <summary>
        /// The document whose ActiveModelSheet is Sheet; path building and selection results read
        /// it, so tests that swap the active sheet change every path built afterwards.
        /// </summary>
        public ModelDocument Document = new ModelDocument();
        public ModelSheet3D Sheet;
        /// <summary>
        /// Created visible because the clipping test expects a hidden instance not to be clipped.
        /// </summary>
        public ComponentInstance Instance = new ComponentInstance { Visible = true };
        public ComponentDefinition Definition = new ComponentDefinition();
        /// <summary>
        /// The same SectionPlanes object that the constructor assigns to Definition.SectionPlanes,
        /// so groups added here sit in the definition's path.
        /// </summary>
        public SectionPlanes Planes;

        /// <summary>
        /// Builds the chain from scene top node through sheet, instance and definition to the
        /// planes, and the expected plane path asserts exactly that order.
        /// </summary>
        public ModelScene()
        {
            Sheet = new ModelSheet3D { ModelDocument = Document, Scene = new Scene { TopNode = new Group(GlobalStorageProvider.Instance) } };
            Sheet.Model = new Autodesk.Catalyst.Components.Model.Objects.Model { ComponentInstance = Instance, ComponentDefinition = Definition };
            Sheet.StoryboardSequenceEntry = new StoryboardSequenceEntry { Storyboard = new Storyboard() };
            // Without this the sheet is not the active one, and BuildPathedObject then yields a
            // path holding only the plane itself.
            Document.ActiveModelSheet = Sheet;
            // Links the instance to its definition so the definition follows the instance in built
            // paths.
            Instance.Child = Definition;
            Planes = Definition.SectionPlanes = new SectionPlanes(Document);
        }

        /// <summary>
        /// Creates a named plane in the scene's document and adds it to the given group, with no
        /// check of the name against other planes.
        /// </summary>
        public SectionPlane AddPlane(SectionGroup group, string name)
        {
            var plane = new SectionPlane(Document, name);
            group.Add(plane);
            return plane;
        }

        /// <summary>
        /// Wraps the given traits in a new snapshot and appends it to the sheet's top storyboard,
        /// so snapshot collection walks over it.
        /// </summary>
        public Snapshot AddSnapshot(params ITrait[] traits)
        {
            var snapshot = new Snapshot();
            foreach (var trait in traits)
                snapshot.Add(trait);
            // Entries are appended, so snapshots come back in the order they were added.
            Sheet.StoryboardSequenceEntry.Storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = snapshot });
            return snapshot;
        }
    }

    public class SectionPlaneTests
    {
        [Fact]
        public void DefaultNamesSkipTakenNamesInAnyCaseAcrossGroups()
        {
            // The taken names differ in case and sit in two groups: "plane" in the first and
            // "PLANE 0" in the second.
            var scene = new ModelScene();
            var first = new SectionGroup(scene.Document, "Group");
            var second = new SectionGroup(scene.Document, "group 0");
            scene.Planes.Add(first);
            scene.Planes.Add(second);
            scene.AddPlane(first, "plane");
            scene.AddPlane(second, "PLANE 0");

            // Both "plane" and "plane 0" are taken, ignoring case and across groups, so the first
            // free suffix is 1; "cut" is unused and comes back unchanged.
            Assert.Equal("plane 1", SectionPlaneUtility.GetDefaultName(scene.Planes, "plane"));
            Assert.Equal("cut", SectionPlaneUtility.GetDefaultName(scene.Planes, "cut"));
            // Group names follow the same rule: "Group" and "group 0" are taken, so the result is
            // "group 1".
            Assert.Equal("group 1", SectionPlaneUtility.GetDefaultGroupName(scene.Planes, "group"));
            // A null plane list gives back the base name as it is.
            Assert.Equal("x", SectionPlaneUtility.GetDefaultName((IEnumerable<SectionPlane>)null, "x"));
        }

        [Fact]
        public void InstanceIsClippedByVisibleGroupsThatIncludeItsPath()
        {
            var scene = new ModelScene();
            var group = new SectionGroup(scene.Document, "Group");
            scene.Planes.Add(group);
            var path = new PathedObject(scene.Sheet, scene.Instance);

            // A group whose IncludedInstances was never set clips every instance.
            Assert.True(SectionPlaneUtility.IsClippedBySectionPlane(scene.Planes, path));
            group.IncludedInstances = new SavedSelection();
            // An empty saved selection clips nothing.
            Assert.False(SectionPlaneUtility.IsClippedBySectionPlane(scene.Planes, path));
            group.IncludedInstances.Add(new TypedPathedStorageObject<IStorageObjectIdentified>(scene.Instance));
            // A set clips if any path in it is included: the definition-only path is not, but the
            // instance path is.
            Assert.True(SectionPlaneUtility.IsClippedBySectionPlane(scene.Planes, new PathedObjectSet { new PathedObject(scene.Definition), path }));

            // An invisible group no longer clips, and a hidden instance is not clipped either.
            group.Visibility = false;
            Assert.False(SectionPlaneUtility.IsClippedBySectionPlane(scene.Planes, path));
            group.Visibility = true;
            scene.Instance.Visible = false;
            Assert.False(SectionPlaneUtility.IsClippedBySectionPlane(scene.Planes, path));
        }

        [Fact]
        public void PathsRunFromTheSceneTopToThePlaneOrStandAloneWithoutA3DSheet()
        {
            var scene = new ModelScene();
            var group = new SectionGroup(scene.Document, "Group");
            scene.Planes.Add(group);
            var plane = scene.AddPlane(group, "plane");

            // Path order runs top node, sheet, instance, definition, section-plane set, group,
            // plane: seven entries. A group's path stops one level higher, giving six.
            var path = SectionPlaneUtility.BuildPathedObject(plane).Path;
            Assert.Equal(new object[] { scene.Sheet.Scene.TopNode, scene.Sheet, scene.Instance, scene.Definition, scene.Planes, group, plane }, path);
            Assert.Equal(6, SectionPlaneUtility.BuildPathedObject(group).Path.Length);

            // A plain ModelSheet rather than a ModelSheet3D as the active sheet makes the plane
            // stand alone in its path.
            scene.Document.ActiveModelSheet = new ModelSheet { ModelDocument = scene.Document };
            Assert.Equal(new object[] { plane }, SectionPlaneUtility.BuildPathedObject(plane).Path);
        }

        [Fact]
        public void SnapshotsShowingThePlaneAreCollectedOnceUntilUpdated()
        {
            var scene = new ModelScene();
            var plane = new SectionPlane(scene.Document, "plane");
            // The plane itself is visible, and only snapshots with a matching true visibility
            // trait count as showing it.
            var visible = new VisibilityTrait(plane, true);
            plane.Traits.Add(visible);
            var shown = scene.AddSnapshot(new VisibilityTrait(plane, true));
            // This snapshot hides the plane, so it is not collected.
            scene.AddSnapshot(new VisibilityTrait(plane, false));
            // A snapshot inside a nested storyboard entry is found too, after the top-level one,
            // so the search walks into inner storyboards.
            var nested = new Snapshot();
            nested.Add(new VisibilityTrait(plane, true));
            var inner = new StoryboardSequenceEntry { Storyboard = new Storyboard() };
            inner.Storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = nested });
            scene.Sheet.StoryboardSequenceEntry.Storyboard.Entries.Add(inner);

            var snapshots = SectionPlaneUtility.CollectSnapshots(plane, scene.Document);
            Assert.Equal(new[] { shown, nested }, snapshots);
            // Once the collected snapshots are updated the same query finds nothing, and a plane
            // with no traits never matches any snapshot.
            SectionPlaneUtility.UpdateSnapshots(snapshots);
            Assert.Empty(SectionPlaneUtility.CollectSnapshots(plane, scene.Document));
            Assert.Empty(SectionPlaneUtility.CollectSnapshots(new SectionPlane(scene.Document, "bare"), scene.Document));
        }
    }

    public class SectionPlaneTransactionTests
    {
        [Fact]
        public void CreationRedoAttachesGroupAndPlaneAndUndoOrAbortTakesThemBack()
        {
            var scene = new ModelScene();
            var group = new SectionGroup(scene.Document, "Group");
            var plane = new SectionPlane(scene.Document, "plane");
            var manager = new TransactionManager();
            // The transaction receives the target set, the new group and plane, and a final flag
            // set to true.
            var transaction = new TransactionForCreateSectionPlane(manager, scene.Planes, group, plane, true);

            // Redo attaches the group as the set's only member, parents the plane to it, makes the
            // group Visible and selects the plane's full path.
            transaction.Redo();
            Assert.Same(group, scene.Planes.Single());
            Assert.Same(group, plane.Parent);
            Assert.Equal(StorageObjectStates.Visible, group._StorageState);
            Assert.Equal(SectionPlaneUtility.BuildPathedObject(plane), scene.Document.SelectionSet.Single());

            // Abort takes both objects back to TransientLoading and clears the selection; Commit
            // called afterwards still records this transaction as the manager's only committed
            // one.
            transaction.Abort();
            Assert.Equal(StorageObjectStates.TransientLoading, plane._StorageState);
            Assert.Equal(StorageObjectStates.TransientLoading, group._StorageState);
            Assert.Empty(scene.Document.SelectionSet);
            transaction.Commit();
            Assert.Same(transaction, manager.Committed.Single());
        }

        [Fact]
        public void DeletionRedoDetachesAndMarksSnapshotsAndUndoRestores()
        {
            var scene = new ModelScene();
            var group = new SectionGroup(scene.Document, "Group");
            var plane = new SectionPlane(scene.Document, "plane");
            plane.Traits.Add(new VisibilityTrait(plane, true));
            var snapshot = scene.AddSnapshot(new VisibilityTrait(plane, true));
            // Undo is called on a fresh transaction with no Redo before it, so it alone must put
            // the plane back under the group.
            var transaction = new TransactionForDeleteSectionPlane(new TransactionManager(), scene.Planes, group, plane, true);

            // Undo restores the plane as the only child of the only group, leaves the group
            // Unattached, marks the snapshot showing the plane dirty and selects one path.
            transaction.Undo();
            Assert.Same(plane, scene.Planes.Single().Single());
            Assert.Equal(StorageObjectStates.Unattached, group._StorageState);
            Assert.True(snapshot.Dirty);
            Assert.Single(scene.Document.SelectionSet);

            // The flag is reset so the next assert proves that Redo marks the snapshot dirty on
            // its own.
            snapshot.Dirty = false;
            // Redo leaves plane and group Attached, marks the snapshot dirty again and empties the
            // selection.
            transaction.Redo();
            Assert.Equal(StorageObjectStates.Attached, plane._StorageState);
            Assert.Equal(StorageObjectStates.Attached, group._StorageState);
            Assert.True(snapshot.Dirty);
            Assert.Empty(scene.Document.SelectionSet);
        }
    }

    public class DataRowTests
    {
        /// <summary>
        /// Puts one property under the given key into a new property set, appends the set and
        /// returns the property so the test can override its value.
        /// </summary>
        static Property AddProperty(List<PropertySet> sets, string key, object value)
        {
            var set = new PropertySet();
            var property = new Property { Value = value };
            set.Properties.Add(key, property);
            sets.Add(set);
            return property;
        }

        [Fact]
        public void ChildRowsAreFoundDepthFirst()
        {
            var root = new DataRow(GlobalStorageProvider.Instance, 1);
            var child = new DataRow(GlobalStorageProvider.Instance, 1) { RowID = 1 };
            var grandChild = new DataRow(GlobalStorageProvider.Instance, 1) { RowID = 2 };
            // AddChildRow sets the child's Parent, as the last assert shows.
            root.AddChildRow(child);
            child.AddChildRow(grandChild);

            // A recursive search finds the grandchild under the child; a direct-only search does
            // not.
            Assert.Same(grandChild, root.GetChildRow(2, true));
            Assert.Null(root.GetChildRow(2, false));
            Assert.Same(root, child.Parent);
        }

        [Fact]
        public void CellsComeFromColumnDataThenFromTheFirstDefinitionsProperties()
        {
            var row = new DataRow(GlobalStorageProvider.Instance, 1);
            // Two column values fill indexes 0 and 1; index 2 lies past them, so it is read from
            // properties by key instead.
            row.SetColumnData(new List<string> { "a", "b" });
            var definition = new ComponentDefinition();
            var material = AddProperty(definition.PropertySets, "Material", "Steel");
            row.AddReferencedComponentDefinition(definition);
            var instance = new ComponentInstance();
            AddProperty(instance.PropertySets, "Material", "Wood");
            row.AddReferencedComponentInstance(instance);

            // Index 1 is inside the column data and returns "b" whatever key is asked for.
            Assert.Equal("b", row.GetCellValue(1, "Material"));
            // Index 2 takes the first referenced definition's property, so "Steel" wins over the
            // instance's "Wood"; a key no property set holds gives null.
            Assert.Equal("Steel", row.GetCellValue(2, "Material"));
            Assert.Null(row.GetCellValue(2, "Mass"));

            // Setting OverrideValue on the definition property makes the row report an override
            // and return "Brass"; passing true as the last argument returns the underlying
            // "Steel".
            material.OverrideValue = "Brass";
            Assert.True(row.HasOverride("Material"));
            Assert.Equal("Brass", row.GetCellValue(2, "Material"));
            Assert.Equal("Steel", row.GetCellValue(2, "Material", true));
            // RemoveOverride clears the override so HasOverride is false again.
            row.RemoveOverride(2, "Material");
            Assert.False(row.HasOverride("Material"));

            // With no definitions left the lookup falls back to the referenced instance's
            // property, giving "Wood".
            row.ClearReferencedComponentDefinitions();
            Assert.Equal("Wood", row.GetCellValue(2, "Material"));
        }

        [Fact]
        public void CleaningDropsLostDefinitionsAndMarksRowsLeftWithNone()
        {
            var row = new DataRow(GlobalStorageProvider.Instance, 1);
            var definition = new ComponentDefinition();
            // Null entries placed around a real definition are dropped by cleaning, which keeps
            // only the definition and leaves the row unmarked.
            row.AddReferencedComponentDefinition(null);
            row.AddReferencedComponentDefinition(definition);
            row.AddReferencedComponentDefinition(null);
            row.CleanImportedData();
            Assert.Equal(new[] { definition }, row.GetReferencedComponentDefinitions());
            Assert.False(row.MarkedForDelete);

            // A row left with no definitions is marked for delete when cleaned.
            row.ClearReferencedComponentDefinitions();
            row.CleanImportedData();
            Assert.True(row.MarkedForDelete);
        }

        [Fact]
        public void RowsLoadBackAndOlderVersionsHaveNoParentOrKeys()
        {
            var parent = new DataRow(GlobalStorageProvider.Instance, 4);
            // Rows built with 4 are saved and read with a context built with 2; the parent is
            // added first so the saved row refers to it.
            var row = new DataRow(GlobalStorageProvider.Instance, 4) { RowID = 7 };
            parent.AddChildRow(row);
            row.SetColumnData(new List<string> { "x" });
            row.AddReferenceKey("key");
            var stream = new StorageStream();
            row.Save(new StorageContext(stream, 2));

            var loaded = new DataRow(new Activation());
            // Column data, row id, reference keys and the very same parent object all come back.
            loaded.Load(new StorageContext(stream, 2));
            Assert.Equal(7, loaded.RowID);
            Assert.Equal("x", loaded.GetCellValue(0, "any"));
            Assert.Equal(new[] { "key" }, loaded.ReferenceKeys);
            Assert.Same(parent, loaded.Parent);

            // Reading the same stream with a context built with 0 yields a row with no reference
            // keys and no parent.
            var old = new DataRow(new Activation());
            old.Load(new StorageContext(stream, 0));
            Assert.Empty(old.ReferenceKeys);
            Assert.Null(old.Parent);
        }
    }

    public class RenderingStyleSettingsTests
    {
        /// <summary>
        /// Builds a document whose style handles wrap styles named S0, S1 and so on, in index
        /// order.
        /// </summary>
        static Document NewDocument(int styles)
        {
            var document = new Document();
            document.RenderingStyleHandles = Enumerable.Range(0, styles).Select(i => new RenderingStyleHandle(new RenderingStyle("S" + i))).ToList();
            return document;
        }

        [Fact]
        public void FavoritesStartWithTheFirstFiveAndTheLatestComesFirst()
        {
            var document = NewDocument(7);
            // GetFor hands back the same settings object on each call for one document.
            var settings = RenderingStyleSettings.GetFor(document);
            Assert.Same(settings, RenderingStyleSettings.GetFor(document));
            var styles = document.RenderingStyleHandles;
            // With seven styles the favorites start as the first five in document order.
            Assert.Equal(styles.Take(5), settings.FavoriteStyles);

            // A style not yet in favorites goes to the front and the last favorite drops out: [6,
            // 0, 1, 2, 3].
            settings.LatestSetStyle = styles[6];
            Assert.Equal(new[] { styles[6], styles[0], styles[1], styles[2], styles[3] }, settings.FavoriteStyles);
            // A style already in favorites moves to the front with no drop: [6, 0, 1, 2, 3]
            // becomes [2, 6, 0, 1, 3].
            settings.LatestSetStyle = styles[2];
            Assert.Equal(new[] { styles[2], styles[6], styles[0], styles[1], styles[3] }, settings.FavoriteStyles);
            Assert.Same(styles[2], settings.LatestSetStyle);
        }

        [Fact]
        public void DirtyFavoritesDropRemovedStylesAndRefillInDocumentOrder()
        {
            var document = NewDocument(7);
            var settings = RenderingStyleSettings.GetFor(document);
            var styles = new List<RenderingStyleHandle>(document.RenderingStyleHandles);
            Assert.Equal(5, settings.FavoriteStyles.Count);
            // Removing a style from the document alone leaves the favorites unchanged.
            document.RenderingStyleHandles.Remove(styles[1]);
            Assert.Contains(styles[1], settings.FavoriteStyles);

            // After SetDirty the removed style is gone and the next document style, S5, fills the
            // fifth place.
            settings.SetDirty();
            Assert.Equal(new[] { styles[0], styles[2], styles[3], styles[4], styles[5] }, settings.FavoriteStyles);
        }

        [Fact]
        public void HandlesWithoutAStyleAreNeverFavoritesSoSettingsStillSave()
        {
            var document = NewDocument(6);
            var styles = document.RenderingStyleHandles;
            // The list becomes S0, null-style handle, S1 through S5; favorites skip the empty
            // handle and Save succeeds.
            styles.Insert(1, new RenderingStyleHandle(null));
            var settings = RenderingStyleSettings.GetFor(document);
            Assert.Equal(new[] { "S0", "S1", "S2", "S3", "S4" }, settings.FavoriteStyles.Select(h => h.Style.Name));
            settings.Save(new StorageContext(new StorageStream(), 0));

            // Index 3 of that list is S2, so refilling gives S0, S1, S3, S4, S5 and saving works
            // again.
            styles.RemoveAt(3);
            settings.SetDirty();
            Assert.Equal(new[] { "S0", "S1", "S3", "S4", "S5" }, settings.FavoriteStyles.Select(h => h.Style.Name));
            settings.Save(new StorageContext(new StorageStream(), 0));
        }

        [Fact]
        public void FavoritesLoadBackByNameAndOldSettingsAreReused()
        {
            var document = NewDocument(7);
            var settings = RenderingStyleSettings.GetFor(document);
            settings.LatestSetStyle = document.RenderingStyleHandles[6];
            var stream = new StorageStream();
            settings.Save(new StorageContext(stream, 0));

            // The loaded settings get only the activation context, yet favorites come back in
            // saved order with their style names.
            var loaded = new RenderingStyleSettings(new Activation());
            loaded.Load(new StorageContext(stream, 0));
            Assert.Equal(new[] { "S6", "S0", "S1", "S2", "S3" }, loaded.FavoriteStyles.Select(h => h.Style.Name));

            var other = NewDocument(2);
            var old = new RenderingStyleSettings(other);
            // Settings stored only under the old identifier are returned by GetFor and are then
            // also held under their current identifier.
            other.Settings[Autodesk.Catalyst.Components.Interfaces.Names.Settings.RenderingSettings.UniqueIdentifierOld] = old;
            Assert.Same(old, RenderingStyleSettings.GetFor(other));
            Assert.True(other.Settings.Contains(old.UniqueIdentifier));
        }
    }

    public class CameraTraitTests
    {
        [Fact]
        public void CameraTraitsCopyAsTheirOwnTypes()
        {
            var camera = new Camera();
            var traits = new ITrait[]
            {
                new FarTrait(camera, 9), new NearTrait(camera, 1), new HeightTrait(camera, 2), new WidthTrait(camera, 3),
                new ZoomOutFactorTrait(camera, 4), new PositionTrait(camera, new Point3d(1, 2, 3)), new TargetTrait(camera, Point3d.kOrigin),
                new UpTrait(camera, new Vector3d(0, 0, 1)), new ProjectionTrait(camera, CameraProjection.Perspective),
            };
            foreach (ITrait trait in traits)
            {
                // Copy is looked up by name on each trait's runtime type and invoked with
                // reflection; GetMethod throws if several public Copy overloads exist.
                var copy = (ITrait)trait.GetType().GetMethod("Copy").Invoke(trait, null);
                // Each copy keeps the trait type, value and owning camera of its source.
                Assert.Same(trait.Type, copy.Type);
                Assert.Equal(trait.Value, copy.Value);
                Assert.Same(camera, copy.Owner);
            }
            // The nine traits have nine distinct types, and the width type is styleable.
            Assert.Equal(9, traits.Select(t => t.Type).Distinct().Count());
            Assert.True(WidthTraitType.Instance.Styleable);
        }

        [Fact]
        public void PositionSwingsAroundATargetLyingBetweenTheTwoPositions()
        {
            // The target is at the origin with start one unit behind it and end two units ahead
            // along x, up along z.
            var camera = new Camera { Target = Point3d.kOrigin, Up = new Vector3d(0, 0, 1) };
            var start = new PositionTrait(camera, new Point3d(-1, 0, 0));
            var end = new PositionTrait(camera, new Point3d(2, 0, 0));

            // At 0.5 the result is x 0.5, the straight-line midpoint of -1 and 2, but y 1.5, so
            // the path bends off the line through the target; at 1 it lands on the end position.
            var half = (Point3d)PositionTraitType.Instance.Interpolate(start, end, 0.5).Value;
            Assert.Equal(0.5, half.x, 9);
            Assert.Equal(1.5, half.y, 9);
            var whole = (Point3d)PositionTraitType.Instance.Interpolate(start, end, 1).Value;
            Assert.Equal(2, whole.x, 9);
            Assert.Equal(0, whole.y, 9);
        }
    }

    public class WorkAxisTests
    {
        [Fact]
        public void AxisDescribesItsLineAndLoadsBack()
        {
            var definition = new ComponentDefinition();
            var axis = new WorkAxis(definition, new Point3d(1, 2, 3), new Vector3d(0, 0, 1)) { Text = "Axis1" };
            // ToString with an argument of 2 prints the text label, point and direction with two
            // decimals each.
            Assert.Equal("WorkAxis Axis1 point:(1.00, 2.00, 3.00) direction:(0.00, 0.00, 1.00)", axis.ToString(2));

            var stream = new StorageStream();
            axis.Save(new StorageContext(stream, 0));
            var loaded = new WorkAxis(new Activation());
            loaded.Load(new StorageContext(stream, 0));
            // A saved axis read back matches in its ToString text and in its origin.
            Assert.Equal(axis.ToString(), loaded.ToString());
            Assert.Equal(axis.Origin, loaded.Origin);
        }
    }

    public class ModelGraphicsTests
    {
        /// <summary>
        /// Test factory that gives each created node a new empty group.
        /// </summary>
        class Recorder : DisplayNodeGraphicsFactory
        {
            protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request) { request.Result = new Group(GlobalStorageProvider.Instance); }
        }

        /// <summary>
        /// Runs the node's own factory and stores the result as the node's graphics cache, which
        /// the children of parent groups are compared against.
        /// </summary>
        static Group Create(IDisplayNode node)
        {
            var request = new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(node));
            node.GraphicsFactory.Create(request);
            node.GraphicsCache = request.Result;
            return (Group)request.Result;
        }

        [Fact]
        public void InstanceAndViewportGroupsHoldTheirObjects()
        {
            var instances = new ComponentInstances(GlobalStorageProvider.Instance);
            instances.Add(new ComponentInstance() { GraphicsFactory = new Recorder() });
            instances.Add(new ComponentInstance() { GraphicsFactory = new Recorder() });
            var group = Create(instances);
            Assert.Same(instances, group.UserData);
            // The collection's group holds the node as user data and the cached group of each
            // instance, in order.
            Assert.Equal(instances.Select(i => i.GraphicsCache), group.GetChildrenList());

            var viewport = new Viewport(GlobalStorageProvider.Instance) { GraphicsFactory = ViewportGraphicsFactory.Instance };
            Assert.Same(viewport, Create(viewport).UserData);
        }

        [Fact]
        public void DimensionsAreNeverPickedAndFollowOnlyAnExactVisibilityUpdate()
        {
            var dimensions = new Dimensions(GlobalStorageProvider.Instance);
            dimensions.Add(new Dimension(GlobalStorageProvider.Instance) { GraphicsFactory = new Recorder() });
            var group = Create(dimensions);
            // The dimensions group has one child per dimension and carries disabled attributes for
            // picking, selection and snapping, in that order.
            Assert.Single(group.GetChildrenList());
            Assert.Equal(new[] { Attribute.AttributeTypes.DisableNodePicking, Attribute.AttributeTypes.DisableNodeSelection, Attribute.AttributeTypes.DisableNodeSnapping },
                group.Attributes.OfType<DisabledAttribute>().Select(a => a.Disabled).ToArray());

            var path = new TypedPathedObject<IDisplayNode, IDisplayNode>(dimensions);
            dimensions.Visibility = false;
            // Visibility combined with Position adds no visibility attribute; only an update
            // flagged with Visibility alone sets one, here with Visible false.
            dimensions.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Visibility | UpdateFlags.Position));
            Assert.Null(group.Attributes.Find<VisibilityAttribute>());
            dimensions.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, UpdateFlags.Visibility));
            Assert.False(group.Attributes.Find<VisibilityAttribute>().Visible);
        }

        [Fact]
        public void PartsListEventsReachListenersOnlyWhileEnabled()
        {
            var events = new PartsListEvents(new Application());
            var heard = new List<object>();
            PartsListEventContextHandler listener = c => heard.Add(c.PartsList);
            events.OnPartsListEventAdded += listener;
            events.OnPartsListItemEventRemoved += c => heard.Add(c.Item);
            var row = new DataRow(GlobalStorageProvider.Instance, 1);

            // Of these, only the added and item-removed events have listeners; the list-removed
            // event reaches no one.
            events.FirePartsListAdded(new PartsListEventContext(null, "list"));
            events.FirePartsListItemRemoved(new PartsListItemEventContext(null, row));
            events.FirePartsListRemoved(new PartsListEventContext(null, "unheard"));
            // Events fired while disabled or after a listener unsubscribes are not delivered, so
            // only "list" and the row are recorded.
            events.Enabled = false;
            events.FirePartsListAdded(new PartsListEventContext(null, "disabled"));
            events.Enabled = true;
            events.OnPartsListEventAdded -= listener;
            events.FirePartsListAdded(new PartsListEventContext(null, "removed"));
            Assert.Equal(new object[] { "list", row }, heard);

            var path = new PathedObject(new ComponentInstance());
            // The context-menu source hands back the very path object it was built with.
            Assert.Same(path, new ContextMenuComponentInstanceSource(path).ComponentInstance);
        }
    }
}
