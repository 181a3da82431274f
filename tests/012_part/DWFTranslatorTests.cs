/*
 * Tests the DWF translator: importing W3D records into geometry, exporting a model document and
 * its storyboards, parsing animation XML, and formatting markup. Each importer test makes a fresh
 * context and activates it, so the Import calls, given only a handler, act on that context's
 * segment chain and geometry list. Segments nest by open and close calls, and a matrix set inside
 * a segment applies only until its close. Export tests clear Module1's static record lists first,
 * so only their own output is counted.
 */
extern alias DWFTranslator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits;
using DWFTranslator::DWFCore;
using Xunit;
using AnimationDataNode = DWFTranslator::AnimationDataNode;
using BBaseOpcodeHandler = DWFTranslator::BBaseOpcodeHandler;
using BStreamFileToolkit = DWFTranslator::BStreamFileToolkit;
using CDWFAnimationExporter = DWFTranslator::CDWFAnimationExporter;
using CDWFAnimationImporter = DWFTranslator::CDWFAnimationImporter;
using CHoopsExporterContext = DWFTranslator::CHoopsExporterContext;
using CHoopsImporter = DWFTranslator::CHoopsImporter;
using CHoopsImporterContext = DWFTranslator::CHoopsImporterContext;
using CHoopsTKCircleHandler = DWFTranslator::CHoopsTKCircleHandler;
using CHoopsTKCloseSegmentHandler = DWFTranslator::CHoopsTKCloseSegmentHandler;
using CHoopsTKEllipseHandler = DWFTranslator::CHoopsTKEllipseHandler;
using CHoopsTKHeuristicsHandler = DWFTranslator::CHoopsTKHeuristicsHandler;
using CHoopsTKLineHandler = DWFTranslator::CHoopsTKLineHandler;
using CHoopsTKMatrixHandler = DWFTranslator::CHoopsTKMatrixHandler;
using CHoopsTKNURBSCurveHandler = DWFTranslator::CHoopsTKNURBSCurveHandler;
using CHoopsTKOpenSegmentHandler = DWFTranslator::CHoopsTKOpenSegmentHandler;
using CInstanceInfo = DWFTranslator::CInstanceInfo;
using CViewData = DWFTranslator::CViewData;
using Callout3DTag = DWFTranslator::Callout3DTag;
using DWFAnimationXMLParser = DWFTranslator::DWFAnimationXMLParser;
using Module1 = DWFTranslator::Module1;
using NodeListHandle = DWFTranslator::NodeListHandle;
using SegmentEntry = DWFTranslator::SegmentEntry;
using TextTag = DWFTranslator::TextTag;

namespace Tests.DWFTranslator
{
    public unsafe class W3DImportTests
    {
        /// <summary>
        /// Allocates an importer context for a new model document and activates it, which is how
        /// the later Import calls find it.
        /// </summary>
        static CHoopsImporterContext* NewContext()
        {
            CHoopsImporterContext* c = (CHoopsImporterContext*)Module1.AllocateMemory((uint)sizeof(CHoopsImporterContext));
            Module1.initImporterContext(c, new ModelDocument());
            Module1.setActiveImporterContext(c);
            return c;
        }

        /// <summary>
        /// Gets a T-sized block from the translator's allocator.
        /// </summary>
        static T* New<T>() where T : unmanaged { return (T*)Module1.AllocateMemory((uint)sizeof(T)); }

        /// <summary>
        /// Writes values into consecutive floats from dest, so the caller must provide room for all
        /// of them.
        /// </summary>
        static void Set(float* dest, params float[] values) { for (int i = 0; i < values.Length; i++) dest[i] = values[i]; }

        /// <summary>
        /// Imports a 4 by 4 identity matrix with x in element 12, the first slot of the last row,
        /// so geometry imported after it shifts by x along X.
        /// </summary>
        static void Translate(float x)
        {
            CHoopsTKMatrixHandler* m = Module1.constructMatrixHandler(New<CHoopsTKMatrixHandler>(), 37);
            Set(m->m_record.m_matrix, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, 0, 0, 1);
            Module1.ImportMatrix(m, null);
        }

        [Fact]
        public void ImportsGeometryThroughTheSegmentMatrix()
        {
            CHoopsImporterContext* c = NewContext();
            // Opening a segment first makes the translation below belong to it.
            Module1.ImportOpenSegment(New<CHoopsTKOpenSegmentHandler>(), null);
            Translate(10);
            CHoopsTKLineHandler* line = New<CHoopsTKLineHandler>();
            // A line from the origin to (1,2,3), which after the shift of 10 ends at (11,2,3).
            Set(line->m_record.m_points, 0, 0, 0, 1, 2, 3);
            Module1.ImportLine(line, null);
            CHoopsTKCircleHandler* circle = New<CHoopsTKCircleHandler>();
            // Start, middle and end lie on the unit circle, so the importer finds centre (0,0,0)
            // and radius 1 and then shifts the centre to x = 10.
            Set(circle->m_record.m_start, 1, 0, 0);
            Set(circle->m_record.m_middle, 0, 1, 0);
            Set(circle->m_record.m_end, -1, 0, 0);
            Module1.ImportCircle(circle, null);
            CHoopsTKEllipseHandler* ellipse = New<CHoopsTKEllipseHandler>();
            Set(ellipse->m_record.m_major, 2, 0, 0);
            Set(ellipse->m_record.m_minor, 0, 1, 0);
            // Limits are fractions of a full turn, so 0.5 ends the arc at parameter π.
            Set(ellipse->m_record.m_limits, 0f, 0.5f);
            Module1.ImportEllipse(ellipse, null);
            // Closing the segment drops its matrix, so the same line imported again keeps its end
            // at x = 1.
            Module1.ImportCloseSegment(New<CHoopsTKCloseSegmentHandler>(), null);
            Module1.ImportLine(line, null);

            List<object> geometry = Module1.GetGeometryList(c);
            // Four entries in import order: line, arc, elliptical arc, then the unshifted line.
            Assert.Equal(4, geometry.Count);
            LineSeg3d first = (LineSeg3d)geometry[0];
            Assert.Equal(11.0, first.end.x, 6);
            Assert.Equal(3.0, first.end.z, 6);
            CircArc3d arc = (CircArc3d)geometry[1];
            Assert.Equal(10.0, arc.center.x, 6);
            Assert.Equal(1.0, arc.radius, 6);
            EllipArc3d ellipArc = (EllipArc3d)geometry[2];
            Assert.Equal(2.0, ellipArc.majorAxis.x, 6);
            Assert.Equal(Math.PI, ellipArc.endAngParam, 6);
            Assert.Equal(1.0, ((LineSeg3d)geometry[3]).end.x, 6);
        }

        /// <summary>
        /// Each row breaks one rule, with a start below 0, an end above 1, or a start after its
        /// end, and any of these leaves the geometry list empty.
        /// </summary>
        [Theory]
        [InlineData(-0.1f, 0.5f)]
        [InlineData(0.2f, 1.5f)]
        [InlineData(0.6f, 0.4f)]
        public void RejectsEllipseLimitsOutsideZeroToOneOrReversed(float start, float end)
        {
            CHoopsImporterContext* c = NewContext();
            CHoopsTKEllipseHandler* ellipse = New<CHoopsTKEllipseHandler>();
            Set(ellipse->m_record.m_limits, start, end);
            Module1.ImportEllipse(ellipse, null);
            Assert.Empty(Module1.GetGeometryList(c));
        }

        /// <summary>
        /// Imports a curve of the given degree through (0,0,0), (1,1,0) and (2,0,0). Knots set
        /// option bit 2 and weights set bit 1, each only when given. Returns the first geometry, or
        /// null when the importer added none.
        /// </summary>
        static NurbCurve3d ImportNurbs(int degree, float[] knots, float[] weights)
        {
            CHoopsImporterContext* c = NewContext();
            CHoopsTKNURBSCurveHandler* h = New<CHoopsTKNURBSCurveHandler>();
            h->m_record.m_degree = degree;
            h->m_record.m_control_point_count = 3;
            float* points = (float*)Module1.AllocateMemory(9 * 4);
            Set(points, 0, 0, 0, 1, 1, 0, 2, 0, 0);
            h->m_record.m_control_points = points;
            if (knots != null)
            {
                h->m_record.m_options |= 2;
                h->m_record.m_knots = (float*)Module1.AllocateMemory((uint)knots.Length * 4);
                Set(h->m_record.m_knots, knots);
            }
            if (weights != null)
            {
                h->m_record.m_options |= 1;
                h->m_record.m_weights = (float*)Module1.AllocateMemory((uint)weights.Length * 4);
                Set(h->m_record.m_weights, weights);
            }
            Module1.ImportNurbsCurve(h, null);
            List<object> geometry = Module1.GetGeometryList(c);
            return geometry == null || geometry.Count == 0 ? null : (NurbCurve3d)geometry[0];
        }

        [Fact]
        public void NurbsKnotsAreCheckedAndWeightsApplied()
        {
            NurbCurve3d uniform = ImportNurbs(2, null, null);
            // Without knots the importer makes the uniform knots 0 to 5: six values, three control
            // points plus degree 2 plus one.
            Assert.Equal(new List<double> { 0, 1, 2, 3, 4, 5 }, uniform.knots.knots);

            NurbCurve3d weighted = ImportNurbs(2, new float[] { 0, 0, 0, 1, 1, 1 }, new float[] { 1, 2, 1 });
            // The six given knots come back as four, with one dropped from each end.
            Assert.Equal(new List<double> { 0, 0, 1, 1 }, weighted.knots.knots);
            // The middle point (1,1,0) with weight 2 is read back with y = 2, and the weights are
            // kept as given.
            Assert.Equal(2.0, weighted.controlPoints[1].y, 6);
            Assert.Equal(new List<double> { 1, 2, 1 }, weighted.weights);

            // A knot repeated more often than the degree is refused.
            Assert.Null(ImportNurbs(2, new float[] { 0, 0, 0, 0, 1, 1 }, null));
        }

        [Fact]
        public void BodyAndPolygonAllowanceClimbTheSegmentChain()
        {
            CHoopsImporterContext* c = NewContext();
            Assert.True(Module1.GetAllowBodyIn(c, null));
            Assert.False(Module1.GetAllowPolygonIn(c, null));

            Module1.ImportOpenSegment(New<CHoopsTKOpenSegmentHandler>(), null);
            SegmentEntry* outer = c->pCurrentSegment;
            CHoopsTKHeuristicsHandler* heuristics = New<CHoopsTKHeuristicsHandler>();
            // The mask selects bits 2 and 4 and the value sets only 4. Applied to the outer
            // segment, this keeps bodies allowed and lets polygons in for segments below it.
            heuristics->m_record.m_mask = 2 | 4;
            heuristics->m_record.m_value = 4;
            Module1.ImportHeuristics(heuristics, null);
            Module1.ImportOpenSegment(New<CHoopsTKOpenSegmentHandler>(), null);
            SegmentEntry* inner = c->pCurrentSegment;

            Assert.True(outer->bAllowBodyIn);
            // The inner segment's own flag is false, but the query climbs to the outer segment, so
            // bodies are allowed for it.
            Assert.False(inner->bAllowBodyIn);
            Assert.True(Module1.GetAllowBodyIn(c, inner));
            Assert.True(Module1.GetAllowPolygonIn(c, inner));
            // Polygon handedness was never set, so it stays Undefined.
            Assert.Equal(SegmentEntry.PolygonHandednessType.Undefined, Module1.getPolygonHandedness(c));

            Module1.ImportCloseSegment(New<CHoopsTKCloseSegmentHandler>(), null);
            Module1.ImportCloseSegment(New<CHoopsTKCloseSegmentHandler>(), null);
            // The two closes undo the two opens, leaving no current segment.
            Assert.True(c->pCurrentSegment == null);
        }

        [Fact]
        public void ASegmentNamedByADigitIsRemappedByItsLeadingNumber()
        {
            CHoopsImporterContext* c = NewContext();
            c->bRemapSegmentKeys = true;
            BStreamFileToolkit* tk = New<BStreamFileToolkit>();
            CHoopsTKOpenSegmentHandler* h = New<CHoopsTKOpenSegmentHandler>();
            // With remapping on, a name starting with digits maps to the number they form, so
            // "12abc" makes 12 the toolkit's current key.
            h->m_record.m_string = (sbyte*)Marshal.StringToHGlobalAnsi("12abc");
            Module1.ImportOpenSegment(h, tk);
            Assert.Equal(12, tk->m_currentKey);
        }

        [Fact]
        public void RegistersAHandlerForEachOpcode()
        {
            CHoopsImporter importer;
            importer.pToolkit = New<BStreamFileToolkit>();
            // The handler table is static, so it is cleared first to count only this registration.
            Module1.OpcodeHandlers.Clear();
            Module1.registerImporterHandlers(&importer);
            Assert.Equal(24, Module1.OpcodeHandlers.Count);
            // Handlers are keyed by opcode: the one under key 99 reports opcode 99.
            Assert.Equal(99, Module1.GetOpcode((BBaseOpcodeHandler*)Module1.OpcodeHandlers[99]));
        }
    }

    public unsafe class DWFExportTests
    {
        /// <summary>
        /// A bare geometry marked as a line mesh, to test the export dispatch.
        /// </summary>
        class LineMesh : Geometry, ILineMesh { }

        [Fact]
        public void ExportsTheActiveSheetAndDispatchesGeometry()
        {
            Mesh mesh = new Mesh();
            Body body = new Body { Meshes = new Meshes { mesh } };
            ComponentDefinition definition = new ComponentDefinition { Bodies = new Bodies() };
            definition.Bodies.Items.Add(body);
            ModelDocument document = new ModelDocument { ActiveModelSheet = new ModelSheet3D { Model = new Model { ComponentDefinition = definition } } };
            CHoopsExporterContext context = default(CHoopsExporterContext);
            // The exporter reaches the document through a handle in the context, so the handle is
            // allocated and then pointed at the document.
            Module1.AllocModelDocumentHandle(&context.pDocument);
            Module1.SetModelDocumentHandle(&context.pDocument, document);
            Text text = new Text();
            LineMesh lines = new LineMesh();

            Module1.WrittenRecords.Clear();
            // Exporting the active sheet follows sheet, model, definition and bodies down to the
            // mesh, which becomes the first record's value.
            Module1.ExportActiveSheet(null, &context);
            Module1.ExportGeometry(null, &context, new Points());
            Module1.ExportGeometry(null, &context, text);
            Module1.ExportGeometry(null, &context, lines);

            // Four calls write three records, keyed 83, 84 and 76, and the line mesh goes out as
            // itself in the last one.
            Assert.Equal(new[] { 83, 84, 76 }, Module1.WrittenRecords.ConvertAll(r => r.Key));
            Assert.Same(mesh, Module1.WrittenRecords[0].Value);
            Assert.Same(lines, Module1.WrittenRecords[2].Value);
        }

        [Fact]
        public void CopiesMatricesColumnMajorAndDetectsAlpha()
        {
            Matrix3d m = default(Matrix3d);
            m.makeIdentity();
            m[0, 3] = 5;
            m[1, 0] = 2;
            float* values = stackalloc float[16];
            // Column-major copy: element [row, col] lands at col * 4 + row, so [0,3] = 5 goes to
            // index 12 and [1,0] = 2 to index 1.
            Module1.CopyMatrixToFloats(null, m, values);
            Assert.Equal(5f, values[12]);
            Assert.Equal(2f, values[1]);

            // A 32-bit ARGB bitmap reports alpha even with all pixels blank, while 24-bit RGB and
            // null do not.
            Assert.True(Module1.HasAlphaChannel(null, new Bitmap(2, 2, PixelFormat.Format32bppArgb)));
            Assert.False(Module1.HasAlphaChannel(null, new Bitmap(2, 2, PixelFormat.Format24bppRgb)));
            Assert.False(Module1.HasAlphaChannel(null, null));
        }
    }

    public unsafe class StoryboardExportTests
    {
        [Fact]
        public void ExportsSnapshotsWithTransformsMaterialsAndDurations()
        {
            Material glass = new Material();
            ComponentInstance instance = new ComponentInstance();
            Matrix3d move = default(Matrix3d);
            move.makeIdentity();
            move[0, 3] = 4;
            Snapshot first = new Snapshot();
            first.Traits[instance] = new List<ITrait> { new TransformationTrait { Value = move }, new MaterialTrait { Value = glass }, new OpacityTrait { Value = 0.25f } };
            Snapshot hidden = new Snapshot { Visible = false };
            Snapshot last = new Snapshot();
            last.Traits[instance] = new List<ITrait>();
            Storyboard storyboard = new Storyboard();
            storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = first });
            storyboard.Entries.Add(new TransitionSequenceEntry { Transition = new Transition { Duration = 2.5 } });
            storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = hidden });
            storyboard.Entries.Add(new SnapshotSequenceEntry { Snapshot = last });
            storyboard.Entries.Add(new TransitionSequenceEntry { Transition = new Transition { Duration = 1 } });

            CDWFAnimationExporter* exporter = Module1.initAnimationExporter((CDWFAnimationExporter*)Module1.AllocateMemory(40));
            CHoopsExporterContext context = default(CHoopsExporterContext);
            Module1.AllocStoryboardList(&context.pStoryboards, new List<Storyboard> { storyboard });
            Module1.ExportedSteps.Clear();
            Module1.ExportStoryboards(exporter, &context);

            // Each snapshot uses the transition after it too; the hidden one is skipped.
            Assert.Equal(2, Module1.ExportedSteps.Count);
            AnimationDataNode* step = (AnimationDataNode*)Module1.ExportedSteps[0];
            // Ten ticks per unit of duration: the 2.5 transition after the first snapshot gives
            // 25, and the 1 after the last gives 10.
            Assert.Equal(25, Module1.GetTickCount(step));
            Assert.Equal(10, Module1.GetTickCount((AnimationDataNode*)Module1.ExportedSteps[1]));
            // The first step's initial view holds the instance, with transform, material and
            // transparency taken from its traits.
            CInstanceInfo* info = (CInstanceInfo*)Module1.GetViewInstances(Module1.GetInitialView(step))[0];
            Assert.Equal(4.0, ((Matrix3d)Module1.GetMatrix(info))[0, 3]);
            Assert.Same(glass, Module1.GetInstanceMaterial(info));
            // Transparency is one minus opacity: 1 − 0.25 = 0.75.
            Assert.Equal(0.75f, Module1.GetTransparency(info));
            // The exporter's node list sits at byte 24 of its block and holds one entry after this
            // export.
            Assert.Equal(1, Module1.GetNodeListHandleTarget((NodeListHandle*)((byte*)exporter + 24))._Mysize);
        }

        [Fact]
        public void OpacityBelowOneFallsBackToTheBodyMeshMaterial()
        {
            Material paint = new Material();
            Body body = new Body { Meshes = new Meshes { new Mesh(), new Mesh { Material = paint } } };
            ComponentInstance instance = new ComponentInstance { Child = new ComponentDefinition { Bodies = new Bodies() } };
            instance.Child.Bodies.Items.Add(body);
            CViewData* view = Module1.ConstructViewData((CViewData*)Module1.AllocateMemory(84));
            CHoopsExporterContext context = default(CHoopsExporterContext);

            // At full opacity the instance gets no material.
            Module1.ExportComponentInstance(null, &context, instance, new List<ITrait> { new OpacityTrait { Value = 1f } }, view);
            // At 0.5 opacity the instance takes the body's mesh material, here the paint on the
            // second mesh, since the first has none.
            Module1.ExportComponentInstance(null, &context, instance, new List<ITrait> { new OpacityTrait { Value = 0.5f } }, view);

            // One instance entry per export call, in call order.
            List<IntPtr> infos = Module1.GetViewInstances(view);
            Assert.Null(Module1.GetInstanceMaterial((CInstanceInfo*)infos[0]));
            Assert.Same(paint, Module1.GetInstanceMaterial((CInstanceInfo*)infos[1]));
        }
    }

    public unsafe class AnimationImportTests
    {
        [Fact]
        public void ParsesAnAnimationWithItsStepsAndProgress()
        {
            CDWFAnimationImporter importer = new CDWFAnimationImporter();
            importer.Initialize(null, null);
            AnimationDataNode* animation = (AnimationDataNode*)Module1.AllocateMemory((uint)sizeof(AnimationDataNode));
            // Four top-level steps, the first holding two nested ones; nested steps count toward
            // their parent, not toward the animation.
            animation->SetDefinitionAndExpression(new DWFString(
                "<Animation><Step name='open' viewId='v1' smoothCamera='true'><Step name='lid'/><Step name='hinge'/></Step>" +
                "<Step name='turn'/><Step name='close'/><Step name='end'/></Animation>"), new DWFString(""));
            DWFAnimationXMLParser parser = new DWFAnimationXMLParser();
            parser.InitXmlParser(null);
            parser.ParseAnimation(animation);

            Assert.Equal(4, animation->m_iStepCount);
            AnimationDataNode* first = animation->GetChildNode();
            Assert.Equal("open", Module1.GetNameString(first)->ToString());
            Assert.Equal(2, first->m_iStepCount);
            Assert.Equal("lid", Module1.GetNameString(first->GetChildNode())->ToString());
            // Progress is current step over step count: 0 of 4 at the start, then 3 of 4 = 0.75.
            Assert.Equal(0.0, animation->GetProgressFraction());
            animation->m_iCurrentStep = 3;
            Assert.Equal(0.75, animation->GetProgressFraction());
            // Parsing a null node yields 0.
            Assert.Equal(0, parser.ParseAnimationNode(null, animation));
        }
    }

    public unsafe class MarkupExportTests
    {
        [Fact]
        public void PacksColoursAndSetsMarkupFields()
        {
            // Sixteen characters hold any signed 32-bit decimal plus its terminator.
            sbyte* text = stackalloc sbyte[16];
            // Packs red into the top byte, then green, blue and alpha, and writes the signed
            // result in decimal. Red 255 at alpha 255 is 0xFF0000FF = -16776961, and blue 1 at
            // alpha 128 is 1 * 256 + 128 = 384.
            Module1.FormatColorAsInt(null, Color.FromArgb(255, 255, 0, 0), text);
            // new string(sbyte*) reads up to the terminating zero written by the formatter.
            Assert.Equal("-16776961", new string(text));
            Module1.FormatColorAsInt(null, Color.FromArgb(128, 0, 0, 1), text);
            Assert.Equal("384", new string(text));

            TextTag* tag = (TextTag*)Module1.AllocateMemory(532);
            DWFString value = new DWFString("note");
            // The setter stores the string in the tag at byte 500, and the callout setter below
            // uses byte 372.
            Module1.SetTextStringField15(tag, &value);
            Assert.Equal("note", ((DWFString*)((byte*)tag + 500))->ToString());
            Callout3DTag* callout = (Callout3DTag*)Module1.AllocateMemory(404);
            Module1.SetCalloutStringField11(callout, &value);
            Assert.Equal("note", ((DWFString*)((byte*)callout + 372))->ToString());
        }
    }
}
