/*
 * Checks the annotation components against a small in-memory application. The areas covered are
 * label, image and RTF conversion; display graphics built and updated for callouts, arrowheads,
 * masks, previews and tables; leader bookkeeping; style handle storage; migrators; transactions;
 * detail-view lookup; a move action; events; and trait copies. World sets up the application, a
 * document and a 3D sheet whose view shifts by (100, 50), and installs the application as the
 * static ApplicationInstance. Graphics tests attach Recorder factories, build a node's group with
 * World.Create, and send flags with World.Update, which Recorder logs. Each test class is placed
 * in the "ApplicationInstance" collection, so xUnit does not run them in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Actions;
using Autodesk.Catalyst.Components.Annotations.Convertor;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Migrators;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceOccurrenceTraits;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Xunit;
using Path = Autodesk.Catalyst.Components.Profiles.Objects.Path;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;

namespace Tests.Annotations
{
    /// <summary>
    /// Supplies the global storage provider to the constructors used for loading objects back from
    /// a stream.
    /// </summary>
    class Activation : IRegisteredTypeActivationContext { public IStorageProvider StorageProvider { get { return GlobalStorageProvider.Instance; } } }

    /// <summary>
    /// An Entity2d with nothing added, used only so converted paths have entities to count.
    /// </summary>
    class Segment : Entity2d { }

    /// <summary>Stands for the platform's own graphics factories: creates a group, keeps the updates it is sent.</summary>
    class Recorder : DisplayNodeGraphicsFactory
    {
        /// <summary>
        /// Holds the flags of each Update request in arrival order, so tests can check which flags
        /// reached a child node.
        /// </summary>
        public List<UpdateFlags> Updates = new List<UpdateFlags>();
        /// <summary>
        /// Create answers with an empty Group, which World.Create stores as the node's
        /// GraphicsCache.
        /// </summary>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request) { request.Result = new Group(GlobalStorageProvider.Instance); }
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request) { Updates.Add(request.Flags); }
        /// <summary>
        /// Attach and detach go to the base class's processing unchanged.
        /// </summary>
        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request) { ProcessAttach(request); }
        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request) { ProcessDetach(request); }
    }

    /// <summary>
    /// A minimal display node holding a factory and a cache, used as a parent graphics group and as
    /// a trait owner.
    /// </summary>
    class Node : IDisplayNode
    {
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
    }

    /// <summary>An application with a model document whose 3D sheet has a view shifting by (100, 50).</summary>
    class World
    {
        public Autodesk.Catalyst.Components.Framework.Objects.Application App = new Autodesk.Catalyst.Components.Framework.Objects.Application();
        public ModelDocument Document = new ModelDocument();
        public ModelSheet3D Sheet;

        public World()
        {
            // PixelsPerPoint 2 and a window transform translating by (100, 50) fix the numbers the
            // conversions are checked against. For example, a label at (1, 2) lands at (101, 52).
            var view = new View { PixelsPerPoint = 2 };
            view.WorldToWindowTransform = new Matrix3d(new Vector3d(100, 50, 0));
            Sheet = new ModelSheet3D { ModelDocument = Document, Application = App, Scene = new Scene { View = view } };
            Sheet.Model = new Autodesk.Catalyst.Components.Model.Objects.Model { ComponentDefinition = new ComponentDefinition() };
            Sheet.StoryboardSequenceEntry = new StoryboardSequenceEntry { Storyboard = new Storyboard() };
            Document.ActiveModelSheet = Sheet;
            Document.ActiveSheet = Sheet;
            Document.Sheets.Add(Sheet);
            App.ActiveDocument = Document;
            // This replaces the process-wide application instance, which is why every test class
            // here shares one non-parallel collection.
            Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance = App;
        }

        public Callout NewCallout()
        {
            // The callout's shape gets a Recorder, so updates the callout passes on to its shape
            // can be read back.
            return new Callout(Document, App) { Shape = new Shape { GraphicsFactory = new Recorder() } };
        }

        public Leader NewLeader(Callout callout)
        {
            // Each leader runs from the origin to (8, 0, 0) with an empty Guid and has its own
            // Recorder.
            return new Leader(callout, new Point3d(0, 0, 0), new Point3d(8, 0, 0), Guid.Empty) { GraphicsFactory = new Recorder() };
        }

        /// <summary>
        /// Runs the node's factory and stores the result as GraphicsCache before returning it. A
        /// parent group's child list and later comparisons can then find the group on the node.
        /// </summary>
        public static Group Create(IDisplayNode node)
        {
            var request = new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(node));
            node.GraphicsFactory.Create(request);
            node.GraphicsCache = request.Result;
            return (Group)request.Result;
        }

        public static void Update(IDisplayNode node, UpdateFlags flags)
        {
            node.GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(node), flags));
        }

        /// <summary>
        /// A 4 by 4 square. Its one loop closes back on point 0, giving four edges, and its six
        /// indices give two triangles, which are the counts the mask test expects.
        /// </summary>
        public static Profile Square()
        {
            return new Profile
            {
                Points = new List<Point2d> { new Point2d(0, 0), new Point2d(4, 0), new Point2d(4, 4), new Point2d(0, 4) },
                Loops = new List<List<int>> { new List<int> { 0, 1, 2, 3, 0 } },
                TriangleIndices = new List<int> { 0, 1, 2, 0, 2, 3 },
            };
        }
    }

    [Collection("ApplicationInstance")]
    public class LabelConvertorTests
    {
        [Fact]
        public void LabelBecomesItsPathsPlacedAtItsWindowPositionWithItsTextFormat()
        {
            var world = new World();
            var profile = new Profile();
            profile.Paths.Add(new Path());
            profile.Paths.Add(new Path());
            // Two paths holding one and two segments give the three entities expected in the
            // single converted container.
            profile.Paths[0].Entities.Add(new Segment());
            profile.Paths[1].Entities.AddRange(new Entity2d[] { new Segment(), new Segment() });
            var text = new TextBlock(GlobalStorageProvider.Instance) { Size = new Size(200, 100) };
            // The RTF sets size 24 half-points, read back as 12, font Arial, and colour 1, which
            // is red after the empty first table entry. Bold is on for the first run; the later
            // \b0 does not clear it.
            text.Text.Message = @"{\rtf1{\fonttbl{\f0\fswiss Arial;}}{\colortbl;\red255\green0\blue0;}\f0\fs24\cf1\b Hello\b0\par world}";
            var label = new Label(world.Document) { Shape = new Shape { Profile = profile, TextBlock = text }, Position = new Point3d(1, 2, 0), FillColor = Color.Yellow, LineWeight = 3, NoBorder = true };

            var container = new LabelConvertor().Convert(label).Single();
            Assert.Equal(3, container.Entities.Count);
            // The translation (101, 52) is the label position (1, 2) plus the view's shift (100,
            // 50).
            Assert.Equal(new[] { 101.0, 52.0 }, new[] { container.Matrix.m02, container.Matrix.m12 });
            Assert.Equal(Color.Yellow, container.FillColor);
            Assert.Equal(3, container.LineWidth);
            // NoBorder leaves LineColor empty, while LineWeight 3 still becomes LineWidth 3.
            Assert.Equal(Color.Empty, container.LineColor);
            var info = container.TextInformation;
            Assert.Equal(12f, info.FontSize);
            Assert.Equal("Arial", info.Font);
            Assert.Equal(Color.FromArgb(255, 0, 0), info.TextColor);
            Assert.True(info.Bold);
            Assert.False(info.Italic);
        }

        [Fact]
        public void ImageIsCentredOnItsBlockAndClippedToTheShapeOutline()
        {
            var world = new World();
            var outline = new Profile();
            outline.Paths.Add(new Path());
            outline.Paths[0].Entities.Add(new Segment());
            var image = new Bitmap(2, 2);
            var block = new ImageBlock { Texture = new Texture(image), Position = new Point3d(10, 10, 0), Profile = new Profile { CircumscribedBoundingBox = new Size(41, 20) }, Shape = new Shape { Profile = outline } };
            var container = new EntityContainer(new List<Entity2d>());

            // Expected y 50 is the block's y of 10 plus the view's 50, less half of the height 20.
            // x is 10 + 100 = 110 less half of the odd width 41, landing on the whole number 90.
            // The single path geometry comes from the shape's one-entity outline.
            new ShapeConvertor().UpdateImageInformation(block, container);
            Assert.Same(image, container.ImageInformation.Image);
            Assert.Equal(new Point2d(90, 50), container.ImageInformation.Position);
            Assert.Single(container.ImageInformation.PathGeometry);
        }

        [Fact]
        public void RtfIsReadForItsTextAndFirstFormat()
        {
            string rtf = @"{\rtf1\ansi{\fonttbl{\f0\fnil\fcharset0 Courier New;}{\f1 Arial;}}{\colortbl ;\red0\green128\blue255;}\f0\fs30\cf1\i\ul caf\'e9 \{x\}\par next\ulnone}";
            Assert.Equal("caf\u00e9 {x}\r\nnext", RTFConvertor.GetText(rtf));
            Assert.Equal(15f, RTFConvertor.GetFontSize(rtf));
            Assert.Equal("Courier New", RTFConvertor.GetFontName(rtf));
            Assert.Equal(Color.FromArgb(0, 128, 255), RTFConvertor.GetFontColor(rtf));
            Assert.Equal(FontStyle.Italic | FontStyle.Underline, RTFConvertor.GetFontStyle(rtf));
            // With no colour table the colour defaults to black, and \b0 alone gives Regular.
            Assert.Equal(Color.Black, RTFConvertor.GetFontColor(@"{\rtf1 plain}"));
            Assert.Equal(FontStyle.Regular, RTFConvertor.GetFontStyle(@"{\rtf1\b0 plain}"));
        }
    }

    [Collection("ApplicationInstance")]
    public class AnnotationGraphicsTests
    {
        [Fact]
        public void CalloutGroupHoldsLeadersThenShapeAndPassesUpdatesOnByFlag()
        {
            var world = new World();
            var callout = world.NewCallout();
            var leaders = new[] { world.NewLeader(callout), world.NewLeader(callout) };
            // Both leaders are added before Create, so the leaders group is built with two
            // children.
            foreach (var leader in leaders)
                callout.Leaders.AddLeader(leader);
            var group = World.Create(callout);
            // The callout group's children are, in order, the Leaders collection's cache and then
            // the shape's cache.
            Assert.Equal(new[] { callout.Leaders.GraphicsCache, callout.Shape.GraphicsCache }, group.GetChildrenList());
            Assert.Equal(2, ((Group)callout.Leaders.GraphicsCache).GetChildrenList().Count);

            // Across the three updates, the shape records exactly one Position and one Visibility
            // request, and each leader records one Position request.
            World.Update(callout, UpdateFlags.Position);
            // AlwaysOnTop and a false Visibility appear as a depth-layer attribute and a hidden
            // visibility attribute on the callout group.
            callout.AlwaysOnTop = true;
            callout.Visibility = false;
            World.Update(callout, UpdateFlags.Visibility);
            World.Update(callout, UpdateFlags.Visibility | UpdateFlags.Position);
            Assert.Equal(new[] { UpdateFlags.Position, UpdateFlags.Visibility }, ((Recorder)callout.Shape.GraphicsFactory).Updates.ToArray());
            Assert.All(leaders, l => Assert.Equal(new[] { UpdateFlags.Position }, ((Recorder)l.GraphicsFactory).Updates.ToArray()));
            Assert.NotNull(group.Attributes.DepthLayerAttribute);
            Assert.False(group.Attributes.Find<VisibilityAttribute>().Visible);
        }

        [Fact]
        public void ArrowheadHaloSpansLineWeightAndBothGapsOnlyOverASolidBackground()
        {
            var world = new World();
            var callout = world.NewCallout();
            // The halo weight is the line weight plus the gap on each side, 2 + 1.5 + 1.5 = 5,
            // drawn in the white of the solid background.
            callout.LineWeight = 2;
            callout.HaloGap = 1.5f;
            callout.Halo = true;
            world.Sheet.Background.ActiveValue = new SolidBackground(Color.White);
            var arrowhead = new Arrowhead(world.NewLeader(callout));
            var group = World.Create(arrowhead);
            var tip = ((Instance)group.GetChildrenList().Single()).Geometry as Triangles;
            // The tip's first vertex is the origin, which is the leader's start point.
            Assert.Equal(new float[] { 0, 0, 0 }, tip.Positions.Take(3));

            World.Update(arrowhead, UpdateFlags.Object);
            // The halo child is found as the first child carrying a line appearance attribute.
            var halo = group.GetChildrenList().Select(n => n.Attributes.Find<LineAppearanceAttribute>()).First(a => a != null).Appearance;
            Assert.Equal(5f, halo.Weight);
            Assert.Equal(Color.White, halo.Color);

            // With a plain Background the halo is dropped on the next object update, and only the
            // tip remains.
            world.Sheet.Background.ActiveValue = new Background();
            World.Update(arrowhead, UpdateFlags.Object);
            Assert.Single(group.GetChildrenList());
        }

        [Fact]
        public void MaskCoversTheClientWindowAroundItsOutlinedVisibleWindow()
        {
            var world = new World();
            // The client rectangle (10, 20, 800, 600) gives backdrop corners (10, 20), (810, 20),
            // (810, 620) and (10, 620).
            world.Document.MDIChild = new MDIChild { ClientWindowRectangle = new Rectangle(10, 20, 800, 600) };
            var window = new DetailViewVisibleWindow { Profile = World.Square(), Position = new Point2d(5, 5), MaskOcclusionGUID = Guid.NewGuid() };
            var mask = new DetailViewMask(world.Document, window);
            var group = World.Create(mask);

            var backdrop = (Instance)group.GetChildrenList()[0];
            Assert.Equal(new float[] { 10, 20, 0, 810, 20, 0, 810, 620, 0, 10, 620, 0 }, ((Triangles)backdrop.Geometry).Positions);
            Assert.Equal(0.3f, backdrop.Attributes.Find<OpacityAttribute>().Opacity);
            Assert.Equal(100, backdrop.Attributes.Find<SelectabilityAttribute>().Priority);

            // The second child holds the visible window: a fill made of the square's two
            // triangles, and a lines group with its four edges.
            var windowGroup = (Group)group.GetChildrenList()[1];
            var fill = (Instance)windowGroup.GetChildrenList()[0];
            var lines = (Group)windowGroup.GetChildrenList()[1];
            Assert.Equal(new float[] { 0, 0, 0, 4, 0, 0, 4, 4, 0, 0, 4, 0 }, ((Triangles)fill.Geometry).Positions);
            Assert.Equal(2, ((Triangles)fill.Geometry).PrimitiveCount);
            Assert.Equal(4, ((Lines)((Instance)lines.GetChildrenList().Single()).Geometry).PrimitiveCount);
            Assert.Equal(2, fill.Attributes.Find<OcclusionGroupAttribute>().OcclusionType);
            Assert.Equal(0, lines.Attributes.Find<OcclusionGroupAttribute>().OcclusionType);

            // Hiding the mask and sending a visibility update sets the group's visibility
            // attribute to false but keeps both children.
            mask.Visible = false;
            World.Update(mask, UpdateFlags.Visibility);
            Assert.False(group.Attributes.Find<VisibilityAttribute>().Visible);
            Assert.Equal(2, group.GetChildrenList().Count);
        }

        [Fact]
        public void PreviewWindowMaskIsUnselectableUnderInvisibleBorders()
        {
            var world = new World();
            var window = new PreviewDetailViewVisibleWindow { Profile = World.Square(), Position = new Point2d(2, 3) };
            var group = World.Create(window);
            var mask = (Instance)group.GetChildrenList()[0];
            var borders = (Group)group.GetChildrenList()[1];
            Assert.Equal(Selectability.Disabled, mask.Attributes.Find<SelectabilityAttribute>().Selectability);
            Assert.Equal(LineAppearance.LineStyle.Invisible, borders.Attributes.Find<LineAppearanceAttribute>().Appearance.Style);
            // Position (2, 3) becomes the group's translation, so row 1, column 3 of its transform
            // is 3.
            Assert.Equal(3, group.Attributes.Find<TransformAttribute>().Matrix[1, 3]);
        }

        [Fact]
        public void DetailViewPreviewIsACentredPlaneTexturedFromTheThumbnailWhenItHasNoImage()
        {
            var world = new World();
            var thumbnail = new Bitmap(3, 3);
            var table = new TableAnnotation(world.Document);
            var cell = new CanvasCell(table, 1, 1) { CanvasRow = new CanvasRow(table, 1) { ViewRow = new ViewRow { Thumbnail = thumbnail } } };
            // Size 101 by 51 gives a plane centred on the origin, from -50 to 50 and -25 to 25.
            // With no preview image set, the texture is the row's thumbnail.
            var representor = new CanvasCellPreviewDetailViewRepresentor(cell, world.Document) { Size = new Size(101, 51) };
            var group = World.Create(representor);

            var plane = (Triangles)((Instance)group.GetChildrenList().Single()).Geometry;
            Assert.Equal(new float[] { -50, -25, 0, 50, -25, 0, 50, 25, 0, -50, 25, 0 }, plane.Positions);
            Assert.Same(thumbnail, group.Attributes.Find<AppearanceAttribute>().Material.DiffuseTexture.Bitmap);

            representor.Position = new Point3d(7, 0, 0);
            // After the position update the single transform attribute carries x 7. The expected
            // pixel scaling of 0.5 is 1 over the view's PixelsPerPoint of 2.
            World.Update(representor, UpdateFlags.POSITION_UPDATE);
            World.Update(representor, UpdateFlags.VIEW_UPDATE);
            Assert.Equal(7, group.Attributes.OfType<TransformAttribute>().Single().Matrix[0, 3]);
            Assert.Equal(0.5f, group.Attributes.Find<PixelScalingAttribute>().Scale);
        }

        [Fact]
        public void TableColumnsAreGroupedAndAHiddenColumnStartsInvisible()
        {
            var world = new World();
            var table = new TableAnnotation(world.Document);
            var shown = new CanvasColumn(table, new TextBlock(GlobalStorageProvider.Instance) { GraphicsFactory = new Recorder() });
            var hidden = new CanvasColumn(table, new TextBlock(GlobalStorageProvider.Instance) { GraphicsFactory = new Recorder() });
            // Hiding a column before Create makes its group start with a visibility attribute set
            // to false, while the shown column gets no visibility attribute at all.
            table.Hide(hidden);
            var columns = new CanvasColumns(GlobalStorageProvider.Instance);
            columns.Children.AddRange(new[] { shown, hidden });

            var group = World.Create(columns);
            Assert.Equal(new[] { shown.GraphicsCache, hidden.GraphicsCache }, group.GetChildrenList());
            Assert.Null(((Group)shown.GraphicsCache).Attributes.Find<VisibilityAttribute>());
            Assert.False(((Group)hidden.GraphicsCache).Attributes.Find<VisibilityAttribute>().Visible);
            // The column's text block group gets a view placement attribute.
            Assert.NotNull(((Group)shown.TextBlock.GraphicsCache).Attributes.ViewPlacementAttribute);

            // A TextStyle update on a column is passed unchanged to its text block's factory.
            World.Update(shown, UpdateFlags.TextStyle);
            Assert.Equal(new[] { UpdateFlags.TextStyle }, ((Recorder)shown.TextBlock.GraphicsFactory).Updates.ToArray());
        }
    }

    [Collection("ApplicationInstance")]
    public class LeadersTests
    {
        [Fact]
        public void APrimaryLeaderGoesFirstAndItsChangesAreAnnounced()
        {
            var world = new World();
            var callout = world.NewCallout();
            var changes = new List<Tuple<Leader, Leader>>();
            // Records the (old, new) primary leader pair from each change event.
            callout.CalloutEvents.OnPrimaryLeaderChanged += c => changes.Add(Tuple.Create(((PrimaryLeaderChangedEventContext)c).OldPrimaryLeader, ((PrimaryLeaderChangedEventContext)c).NewPrimaryLeader));
            var first = world.NewLeader(callout);
            var primary = world.NewLeader(callout);
            // The first leader added becomes primary without an event, since the expected list
            // starts with (first, primary). The point overload makes an Elbow leader. Adding with
            // true makes primary the primary leader without placing it last, so Last() is still
            // the Elbow one.
            callout.Leaders.AddLeader(first);
            callout.Leaders.AddLeader(new Point3d(1, 1, 1), new Point3d(2, 2, 2), LeaderType.Elbow, Guid.Empty);
            callout.Leaders.AddLeader(primary, true);
            Assert.Same(primary, callout.Leaders.PrimaryLeader);
            Assert.Equal(3, callout.Leaders.Count);
            Assert.Equal(LeaderType.Elbow, callout.Leaders.Last().LeaderType);

            // UpdateEndPosition moves the end point of every leader in the collection.
            callout.Leaders.UpdateEndPosition(new Point3d(9, 9, 9));
            Assert.All(callout.Leaders, l => Assert.Equal(new Point3d(9, 9, 9), l.EndPoint));

            // Removing the non-primary first leader raises no event. Removing primary marks it
            // Deleted and hands the primary role to the one leader left, and removing that one
            // raises a change to null.
            callout.Leaders.RemoveLeader(first);
            callout.Leaders.RemoveLeader(primary);
            Assert.Equal(StorageObjectStates.Deleted, primary._StorageState);
            var last = callout.Leaders.PrimaryLeader;
            callout.Leaders.RemoveLeader(last);
            Assert.Equal(new[] { Tuple.Create(first, primary), Tuple.Create(primary, last), Tuple.Create(last, (Leader)null) }, changes.ToArray());
        }

        [Fact]
        public void LeadersFollowTheCollectionsDeletionAndLoadBackInBothVersions()
        {
            var world = new World();
            var callout = world.NewCallout();
            var leader = world.NewLeader(callout);
            callout.Leaders.AddLeader(leader);
            // Setting the collection's storage state to Deleted and back to Default carries over
            // to each leader it holds.
            callout.Leaders._StorageChangeState(StorageObjectStates.Deleted);
            Assert.Equal(StorageObjectStates.Deleted, leader._StorageState);
            callout.Leaders._StorageChangeState(StorageObjectStates.Default);
            Assert.Equal(StorageObjectStates.Default, leader._StorageState);

            var node = new Group(GlobalStorageProvider.Instance);
            callout.Leaders.GraphicsCache = node;
            var stream = new StorageStream();
            // Version 1 saves the graphics cache along with the collection, so loading restores
            // the same leader and the same node objects.
            callout.Leaders.Save(new StorageContext(stream, 1));
            var loaded = new Leaders(new Activation());
            loaded.Load(new StorageContext(stream, 1));
            Assert.Same(leader, loaded.PrimaryLeader);
            Assert.Same(node, loaded.GraphicsCache);

            // For version 0, Load reads the cache from a "GraphicsCache" entry that holds a handle
            // to the node.
            stream.SaveStorageObject("GraphicsCache", new DisplayNodeGraphicsCache(GlobalStorageProvider.Instance) { NodeHandle = new StorageObjectHandle<IStorageObject>(node) });
            var old = new Leaders(new Activation());
            old.Load(new StorageContext(stream, 0));
            Assert.Same(node, old.GraphicsCache);
        }
    }

    [Collection("ApplicationInstance")]
    public class ShapePreviewTests
    {
        [Fact]
        public void PreviewIsDrawnUnderTheAnnotationsAndHiddenWhileAnImageIsDrawn()
        {
            var world = new World();
            // A shape service holding the square under a new Guid is registered, and
            // ModelWindowEvents is added to the event manager so draw-image events can be fired.
            var shapes = new ShapeService();
            var shape = Guid.NewGuid();
            shapes.AddShape(shape, World.Square());
            world.App.ServiceManager.AddService(ShapeService.gShapeServiceType, shapes);
            var windowEvents = new ModelWindowEvents(world.App);
            world.App.EventManager.Add(windowEvents);
            var annotations = new Node { GraphicsFactory = new Recorder(), GraphicsCache = new Group(GlobalStorageProvider.Instance) };
            world.Sheet.Model.ComponentDefinition.Annotations = annotations;

            // AddVisualization puts one group under the annotations' cache. The group holds an
            // Instance whose UserData is the preview, uses dashed lines, and has x translation 3
            // from the position.
            var preview = new ShapePreview(world.Sheet, new Size(4, 4), shape, new Point2d(3, 3));
            preview.AddVisualization();
            var group = (Group)((Group)annotations.GraphicsCache).GetChildrenList().Single();
            Assert.Same(preview, ((Instance)group.GetChildrenList().Single()).UserData);
            Assert.Equal(LineAppearance.LineStyle.Dash, group.Attributes.Find<LineAppearanceAttribute>().Appearance.Style);
            Assert.Equal(3, group.Attributes.Find<TransformAttribute>().Matrix[0, 3]);

            // A Before event for the sheet's document hides the group. An After event for another
            // document leaves it hidden, and an After event for its own document shows it again.
            windowEvents.FireDrawImage(new DrawImageEventContext(world.Document, EventContextTiming.Before));
            Assert.False(group.Attributes.Find<VisibilityAttribute>().Visible);
            windowEvents.FireDrawImage(new DrawImageEventContext(new ModelDocument(), EventContextTiming.After));
            Assert.False(preview.Visible);
            windowEvents.FireDrawImage(new DrawImageEventContext(world.Document, EventContextTiming.After));
            Assert.True(group.Attributes.Find<VisibilityAttribute>().Visible);

            // After removal the group is gone, and a later Before event no longer hides the
            // preview.
            preview.RemoveVisualization();
            Assert.Empty(((Group)annotations.GraphicsCache).GetChildrenList());
            windowEvents.FireDrawImage(new DrawImageEventContext(world.Document, EventContextTiming.Before));
            Assert.True(preview.Visible);
        }
    }

    [Collection("ApplicationInstance")]
    public class StyleHandleTests
    {
        class Asset : IStyleAsset { public IStorageProvider StyleProvider { get { return GlobalStorageProvider.Instance; } } }
        class TestStyle : Style
        {
            public TestStyle() : base(new Asset(), "Bold", "") { }
            public override bool HasAttribute(ITraitType type) { return false; }
            public override bool GetAttributeValue<T>(ITrait referenceTrait, out Trait<T> result) { result = null; return false; }
            public override string CollectionName { get { return "Test"; } }
            public override IStyleHandle CreateStyleHandle(IStorageProvider provider) { return null; }
            protected override Style NewInstance(IStyleAsset asset) { return new TestStyle(); }
        }

        [Fact]
        public void HandlesCopyAsTheirOwnClassAndLoadBackTheirStyle()
        {
            var style = new TestStyle();
            // Each factory builds a handle from a provider and a style when given no activation
            // context, or an empty handle for loading when given one.
            var handles = new Func<IRegisteredTypeActivationContext, IStorageProvider, Style, StorageObject>[]
            {
                (c, p, s) => c != null ? new ArrowStyleHandle(c) : new ArrowStyleHandle(p, s),
                (c, p, s) => c != null ? new CalloutStyleHandle(c) : new CalloutStyleHandle(p, s),
                (c, p, s) => c != null ? new ImageLabelStyleHandle(c) : new ImageLabelStyleHandle(p, s),
                (c, p, s) => c != null ? new LabelStyleHandle(c) : new LabelStyleHandle(p, s),
                (c, p, s) => c != null ? new TableStyleHandle(c) : new TableStyleHandle(p, s),
                (c, p, s) => c != null ? new TrailStyleHandle(c) : new TrailStyleHandle(p, s),
            };
            foreach (var make in handles)
            {
                // dynamic lets the same calls reach each handle type's Clone, Save, Load and Style
                // members. Clone must keep the runtime type, and loading must give back the same
                // style object.
                dynamic handle = make(null, GlobalStorageProvider.Instance, style);
                Assert.Equal(handle.GetType(), ((object)handle.Clone(GlobalStorageProvider.Instance)).GetType());
                var stream = new StorageStream();
                handle.Save(new StorageContext(stream, 0));
                dynamic loaded = make(new Activation(), null, null);
                loaded.Load(new StorageContext(stream, 0));
                Assert.Same(style, loaded.Style);
            }
        }

        [Fact]
        public void CollectionsAreNamedFromTheResourcesAndLoadBackTheirHandles()
        {
            var owner = new ModelDocument();
            var handle = new ArrowStyleHandle(GlobalStorageProvider.Instance, new TestStyle());
            // A collection saved with one handle and loaded into an empty collection yields that
            // same handle and the Name "Arrow".
            var collection = new ArrowStyleHandleCollection(owner);
            collection.Add(handle);
            var stream = new StorageStream();
            collection.Save(new StorageContext(stream, 0));
            var loaded = new ArrowStyleHandleCollection(new Activation());
            loaded.Load(new StorageContext(stream, 0));
            Assert.Equal("Arrow", loaded.Name);
            Assert.Same(handle, loaded.Single());

            // The expected Names of the other five collection types, in the order they are
            // created.
            Assert.Equal(new[] { "Callout", "Image Label", "Label", "Table Styles", "Trail" }, new StorageObject[]
            {
                new CalloutStyleHandleCollection(owner), new ImageLabelStyleHandleCollection(owner), new LabelStyleHandleCollection(owner),
                new TableStyleHandleCollection(owner), new TrailStyleHandleCollection(owner),
            }.Select(c => (string)((dynamic)c).Name));
        }
    }

    [Collection("ApplicationInstance")]
    public class MigratorTests
    {
        [Fact]
        public void WildRowsAndCellsThatLoseTheTableLookupAreDeleted()
        {
            var table = new TableAnnotation(new ModelDocument());
            var kept = new CanvasCell(table, 1, 2);
            // Only kept is registered with SetCell, and only row is added to CanvasRows. Their
            // twins at the same coordinates are not in the table's lookup.
            table.SetCell(1, 2, kept);
            var wild = new CanvasCell(table, 1, 2);
            var row = new CanvasRow(table, 4);
            table.CanvasRows.Add(row);
            var wildRow = new CanvasRow(table, 4);

            // Migration marks the unregistered cell and row Deleted and leaves the registered ones
            // in Default.
            foreach (IStorageObject o in new IStorageObject[] { kept, wild })
                RemoveWildCanvasCellMigrator.Instance.Migrate(o);
            foreach (IStorageObject o in new IStorageObject[] { row, wildRow })
                RemoveWildCanvasRowMigrator.Instance.Migrate(o);
            Assert.Equal(StorageObjectStates.Default, kept._StorageState);
            Assert.Equal(StorageObjectStates.Deleted, wild._StorageState);
            Assert.Equal(StorageObjectStates.Default, row._StorageState);
            Assert.Equal(StorageObjectStates.Deleted, wildRow._StorageState);
        }

        [Fact]
        public void TableGraphicsChildrenGetTheirDepthPriorityAndOneViewPlacement()
        {
            var table = new TableAnnotation(new ModelDocument());
            var cache = new Group(GlobalStorageProvider.Instance);
            var loose = new Group(GlobalStorageProvider.Instance);
            var own = new Group(GlobalStorageProvider.Instance) { UserData = table };
            var other = new Group(GlobalStorageProvider.Instance) { UserData = "other" };
            // The cache gets three children: one with no user data, one whose UserData is the
            // table, and one whose UserData is another object.
            cache.AddNode(loose);
            cache.AddNode(own);
            cache.AddNode(other);
            table.GraphicsCache = cache;

            // After running twice, own must hold exactly two attributes, one of them the depth
            // priority. The child whose user data is not the table gets none.
            TableAnnotationMigratorResolveDepthPriorityAttribute.Instance.Migrate(table);
            TableAnnotationMigratorResolveDepthPriorityAttribute.Instance.Migrate(table);
            Assert.Equal(32, loose.Attributes.DepthPriorityAttribute.DepthPriority);
            Assert.Equal(14, own.Attributes.DepthPriorityAttribute.DepthPriority);
            Assert.Equal(2, own.Attributes.Count());
            Assert.Empty(other.Attributes);
        }

        [Fact]
        public void TextBlocksAreResizedAndRedrawn()
        {
            var text = new TextBlock(GlobalStorageProvider.Instance) { GraphicsFactory = new Recorder() };
            // Migrating a text block must cause one size recomputation and one Accessor update to
            // its factory.
            TextBlockInternalAlignmentMigrator.Instance.Migrate(text);
            Assert.Equal(1, text.SizeRecomputations);
            Assert.Equal(new[] { UpdateFlags.Accessor }, ((Recorder)text.GraphicsFactory).Updates.ToArray());
        }

        [Fact]
        public void VisualPartsListsAreQueuedAndTheirMissingThumbnailsBuiltOnce()
        {
            var world = new World();
            var table = new TableAnnotation(world.Document);
            var other = new TableAnnotation(world.Document);
            // Rows 1 and 2 get cells in column 0, the thumbnail column, and only the cell in row 1
            // lacks a preview image.
            table.TableView.ThumbnailColumn = new ViewColumn { ColumnID = 0 };
            table.TableView.Rows.AddRange(new[] { new ViewRow { RowID = 1 }, new ViewRow { RowID = 2 }, new ViewRow { RowID = 3 } });
            var missing = new CanvasCellPreviewDetailViewRepresentor(null, world.Document);
            var present = new CanvasCellPreviewDetailViewRepresentor(null, world.Document) { PreviewImage = new Bitmap(1, 1) };
            table.SetCell(1, 0, new CanvasCell(table, 1, 0) { Representor = missing });
            table.SetCell(2, 0, new CanvasCell(table, 2, 0) { Representor = present });
            var snapshot = new Snapshot();
            // The layout trait with VisualPartsList sits in a snapshot held by a storyboard nested
            // inside the sheet's storyboard.
            snapshot.Add(new TableAnnotationTraits.TableAnnotationLayoutTrait(table, new TableAnnotationTraits.TableAnnotationLayout { VisualPartsList = true }));
            var nested = new StoryboardSequenceEntry { Storyboard = new Storyboard() };
            nested.Storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = snapshot });
            world.Sheet.StoryboardSequenceEntry.Storyboard.Entries.Add(nested);

            var migrator = new TableAnnotationMigratorBuildDelayedThumbnails();
            migrator.Migrate(table);
            migrator.Migrate(other);
            // Building twice still gives one update for the missing image and none for the present
            // one, so the second build does not rebuild it.
            migrator.BuildPreviewImages();
            migrator.BuildPreviewImages();
            Assert.Equal(1, missing.PreviewImageUpdates);
            Assert.Equal(0, present.PreviewImageUpdates);
        }
    }

    [Collection("ApplicationInstance")]
    public class AnnotationTransactionTests
    {
        [Fact]
        public void CalloutFlagsUndoAndRedoAndTheirSnapshotsAreTakenAgain()
        {
            var world = new World();
            var callout = world.NewCallout();
            World.Create(callout);
            callout.AutoFit = true;
            callout.LockPosition = true;
            var snapshot = new Snapshot();
            // A snapshot holding a trait of the callout is placed in the sheet storyboard, so undo
            // can be checked for marking that snapshot dirty.
            snapshot.Add(new LabelTraits.HaloGapTrait(callout, 1));
            world.Sheet.StoryboardSequenceEntry.Storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = snapshot });
            var manager = new TransactionManager();
            // The transaction is created while AutoFit and LockPosition are true. The changes made
            // before Commit are what Redo puts back.
            var transaction = new TransactionForCallout(manager, callout);
            callout.AutoFit = false;
            callout.LockPosition = false;
            transaction.Commit();

            // Undo restores both flags and leaves the snapshot dirty, and Redo sets them false
            // again. The manager holds the transaction once in Committed.
            transaction.Undo();
            Assert.True(callout.AutoFit);
            Assert.True(callout.LockPosition);
            Assert.True(snapshot.Dirty);
            transaction.Redo();
            Assert.False(callout.AutoFit);
            Assert.False(callout.LockPosition);
            Assert.Same(transaction, manager.Committed.Single());
        }

        [Fact]
        public void TableWindowPositionUndoesRedoesAndAborts()
        {
            var table = new TableAnnotation(new ModelDocument()) { WindowPosition = new Point2d(1, 1) };
            // The transaction is made while the position is (1, 1). After setting (5, 5) and
            // committing, Undo and Redo switch between the two.
            var transaction = new TransactionForTableAnnotation(new TransactionManager(), table);
            table.WindowPosition = new Point2d(5, 5);
            transaction.Commit();
            transaction.Undo();
            Assert.Equal(new Point2d(1, 1), table.WindowPosition);
            transaction.Redo();
            Assert.Equal(new Point2d(5, 5), table.WindowPosition);

            var aborted = new TransactionForTableAnnotation(new TransactionManager(), table);
            table.WindowPosition = new Point2d(9, 9);
            // Abort restores (5, 5), the position when the aborted transaction was made, and drops
            // the (9, 9) edit.
            aborted.Abort();
            Assert.Equal(new Point2d(5, 5), table.WindowPosition);
        }
    }

    [Collection("ApplicationInstance")]
    public class DetailViewUtilityTests
    {
        /// <summary>
        /// Subclasses that add IAuxiliaryView to a callout and to a label.
        /// </summary>
        class DetailCallout : Callout, IAuxiliaryView { public DetailCallout(World world) : base(world.Document, world.App) { } }
        class DetailLabel : Label, IAuxiliaryView { public DetailLabel(World world) : base(world.Document) { } }

        [Fact]
        public void TheDetailViewIsFoundThroughTheTraitsOwner()
        {
            var world = new World();
            var callout = new DetailCallout(world);
            var label = new DetailLabel(world);
            var shape = new Shape { Annotation = label };
            // The detail view is found as the trait owner itself, a leader's callout, a shape's
            // annotation, or an image block's shape's annotation. None is found for an image block
            // without a shape or for a leader of a plain callout.
            Assert.Same(callout, DetailViewUtility.GetDetailView(new LabelTraits.HaloGapTrait(callout, 1)));
            Assert.Same(callout, DetailViewUtility.GetDetailView(new LeaderTraits.StartPointTrait(world.NewLeader(callout), Point3d.kOrigin)));
            Assert.Same(label, DetailViewUtility.GetDetailView(new ShapeTraits.PositionTrait(shape, Point3d.kOrigin)));
            Assert.Same(label, DetailViewUtility.GetDetailView(new ImageBlockTraits.PositionTrait(new ImageBlock { Shape = shape }, Point3d.kOrigin)));
            Assert.False(DetailViewUtility.IsDetailViewTrait(new ImageBlockTraits.PositionTrait(new ImageBlock(), Point3d.kOrigin)));
            Assert.False(DetailViewUtility.IsDetailViewTrait(new LeaderTraits.StartPointTrait(world.NewLeader(world.NewCallout()), Point3d.kOrigin)));
        }
    }

    [Collection("ApplicationInstance")]
    public class MoveActionTests
    {
        [Fact]
        public void MoveIsOfferedOnOccurrencesAndValidOnlyWithTheirTransformation()
        {
            var manager = new ActionTypeManager();
            // Registering the type makes the manager recognise an occurrence transformation trait
            // and return that type from Query.
            manager.RegisterType(CIOChangeTransformationActionType.Instance);
            var occurrence = new ComponentInstanceOccurrence();
            var transformation = new OccurrenceTransformationTrait(occurrence, Matrix3d.Identity);
            Assert.True(manager.IsRecognizedTrait(transformation));

            var type = manager.Query(transformation);
            // NewInstance gives null for a callout owner and an action for the occurrence.
            Assert.Null(type.NewInstance(new Callout(new ModelDocument(), null) as IActionOwner));
            var action = type.NewInstance(occurrence);
            Assert.NotNull(action.DisplayImage);
            Assert.False(action.Valid);
            // An action trait wrapping an unrelated trait leaves the action invalid. It becomes
            // valid once an action trait wraps the transformation.
            action.ActionTraits.Add(new ActionTrait(new LabelTraits.HaloGapTrait(null, 1)));
            Assert.False(action.Valid);
            action.ActionTraits.Add(new ActionTrait(transformation));
            Assert.True(action.Valid);
        }
    }

    [Collection("ApplicationInstance")]
    public class AnnotationEventAndTraitTests
    {
        [Fact]
        public void CalloutAndNavigationEventsReachTheirListeners()
        {
            var world = new World();
            var callout = world.NewCallout();
            var heard = new List<Callout>();
            // Both listeners add to heard. With Enabled false the bounding-box fire reaches
            // nobody, so only the callout from the position event remains.
            callout.CalloutEvents.OnPositionUpdated += c => heard.Add(c.Callout);
            callout.CalloutEvents.OnCircumscribedBoundingBoxUpdated += c => heard.Add(null);
            callout.CalloutEvents.FirePositionUpdated(new CalloutEventContext(world.App, callout));
            callout.CalloutEvents.Enabled = false;
            callout.CalloutEvents.FireCircumscribedBoundingBoxUpdated(new CalloutEventContext(world.App, callout));
            Assert.Equal(new[] { callout }, heard);

            var navigation = new NavigationChangedEvents(world.App);
            var states = new List<NavigationChangedEventsAgrs>();
            navigation.OnNavigationChanged += (sender, e) => states.Add(e);
            var args = new NavigationChangedEventsAgrs(NavigationChangedState.OnAnnotationChanged, 3);
            // The navigation listener must receive the very args instance that was fired.
            navigation.FireNavigationChanged(this, args);
            Assert.Same(args, states.Single());
        }

        [Fact]
        public void AnnotationTraitsCopyAsTheirOwnTypes()
        {
            // A Node serves as the owner for every trait in the list.
            var owner = new Node() as ITraitOwner;
            var traits = new ITrait[]
            {
                new LabelTraits.LabelFillColorTrait(owner, Color.Red), new LabelTraits.LabelLineColorTrait(owner, Color.Blue),
                new LabelTraits.LabelLineWeightTrait(owner, 2), new LabelTraits.LabelShapeGuidTrait(owner, Guid.NewGuid()),
                new LabelTraits.LabelAutoFitTrait(owner, true), new LabelTraits.LabelRTFStringTrait(owner, "{\\rtf1}"),
                new LabelTraits.LabelInscribedBoundingBoxTrait(owner, new Size(1, 2)), new LabelTraits.LabelCircumscribedBoundingBoxTrait(owner, new Size(3, 4)),
                new LabelTraits.LabelNoBorderTrait(owner, true), new LabelTraits.ImageLabelLockAspectRatioTrait(owner, false),
                new LabelTraits.LabelAlwaysOnTopTrait(owner, true), new LabelTraits.PositionTrait(owner, Point3d.kOrigin), new LabelTraits.HaloGapTrait(owner, 1),
                new LeaderTraits.StartPointTrait(owner, Point3d.kOrigin), new LeaderTraits.MiddlePointTrait(owner, Point3d.kOrigin), new LeaderTraits.EndPointTrait(owner, Point3d.kOrigin),
                new ShapeTraits.PositionTrait(owner, Point3d.kOrigin), new ImageBlockTraits.PositionTrait(owner, Point3d.kOrigin),
            };
            foreach (ITrait trait in traits)
            {
                // Copy is looked up by name on each trait's runtime type and invoked through
                // reflection. The copy must keep that type, the same Type instance and an equal
                // Value.
                var copy = (ITrait)trait.GetType().GetMethod("Copy").Invoke(trait, null);
                Assert.Equal(trait.GetType(), copy.GetType());
                Assert.Same(trait.Type, copy.Type);
                Assert.Equal(trait.Value, copy.Value);
            }
            // Every trait type's UniqueIdentifier must differ, so the 18 traits give 18 distinct
            // identifiers.
            Assert.Equal(traits.Length, traits.Select(t => ((TraitType)t.Type).UniqueIdentifier).Distinct().Count());
        }
    }
}
