// Shapes of folder 012's own native classes (the C++ half of the assembly): GCHandle slots, the importer and
// exporter contexts, segment entries, the opcode handler subclasses and the records that the native code reaches
// through raw 32-bit offsets. Sizes are the native ones the code allocates.
using System.Runtime.InteropServices;

public unsafe struct HandleSlot { public void* handle; }
public unsafe struct ComponentDefinitionHandle { public void* handle; }
public unsafe struct ComponentHandle { public void* handle; }
public unsafe struct ListSlot { public void* handle; }
public unsafe struct MaterialHandle { public void* handle; }
public unsafe struct ContextStringSlot { public void* handle; }
public unsafe struct OpenOptionsSlot { public void* handle; }
public unsafe struct ImportOptionsSlot { public void* handle; }
public unsafe struct OpenResultsSlot { public void* handle; }
public unsafe struct AnyHandleSlot { public void* handle; }
public unsafe struct ApplicationHandle { public void* handle; }
public unsafe struct BitmapHandle { public void* handle; }
public unsafe struct ComponentMapHandle { public void* handle; }
public unsafe struct DocumentSlot { public void* handle; }
public unsafe struct ExportOptionsHandle { public void* handle; }
public unsafe struct GcHandleHolder { public void* handle; }
public unsafe struct HashtableHandle { public void* handle; }
public unsafe struct InstanceSetSlot { public void* handle; }
public unsafe struct MatrixSlot { public void* handle; }
public unsafe struct NodeListHandle { public void* handle; }
public unsafe struct NodePointer { public void* handle; }
public unsafe struct QuatArrayHandle { public void* handle; }
public unsafe struct SaveOptionsHandle { public void* handle; }
public unsafe struct StorageObjectHandle { public void* handle; }
public unsafe struct StoryboardListHandle { public void* handle; }
public unsafe struct TemporaryFileHandle { public void* handle; }
public unsafe struct TraitLayerHandle { public void* handle; }
public unsafe struct ValueArrayHandle { public void* handle; }

public struct CHoopsTKShellHandler { public TK_Shell m_record; }
public struct CHoopsTKOpenSegmentHandler { public TK_Open_Segment m_record; }
public struct CHoopsTKCloseSegmentHandler { public BBaseOpcodeHandler m_record; }
public struct CHoopsTKMatrixHandler { public TK_Matrix m_record; }
public struct CHoopsTKIncludeSegmentHandler { public TK_Referenced_Segment m_record; }
public struct CHoopsTKHeuristicsHandler { public TK_Heuristics m_record; }
public struct CHoopsTKColorHandler { public TK_Color m_record; }
public struct CHoopsTKColorRGBHandler { public TK_Color_RGB m_record; }
public struct CHoopsTKTextureHandler { public TK_Texture m_record; }
public struct CHoopsTKVisibilityHandler { public TK_Visibility m_record; }
public struct CHoopsTKCameraHandler { public TK_Camera m_record; }
public struct CHoopsW3DImageHandler { public TK_Image m_record; }
public struct CHoopsTKCompressionHandler { public TK_Compression m_record; }
public struct CHoopsTKRenderingOptionsHandler { public TK_Rendering_Options m_record; }
public struct CHoopsTKLineHandler { public TK_Line m_record; }
public struct CHoopsTKPolygonHandler { public TK_Polygon m_record; }
public struct CHoopsTKNURBSCurveHandler { public TK_NURBS_Curve m_record; }
public struct CHoopsTKCircleHandler { public TK_Circle m_record; }
public struct CHoopsTKEllipseHandler { public TK_Ellipse m_record; }
public struct CHoopsTKTextHandler { public TK_Text m_record; }

/// <summary>
/// Each of these structs has only its native byte size and no fields, so a new value is a zeroed
/// block of that many bytes. The native classes keep their members in those bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 136)] public struct CInstanceInfo { }
[StructLayout(LayoutKind.Sequential, Size = 84)] public struct CViewData { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct CDWFAnimationExporter { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CAnnotationsExporter { }
[StructLayout(LayoutKind.Sequential, Size = 196)] public struct CViewsImporter { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CTextureService { }
[StructLayout(LayoutKind.Sequential, Size = 40)] public struct TextureData { }
[StructLayout(LayoutKind.Sequential, Size = 88)] public struct CDWFSectionInstance { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHoopsExporter { }
[StructLayout(LayoutKind.Sequential, Size = 404)] public struct Callout3DTag { }
[StructLayout(LayoutKind.Sequential, Size = 180)] public struct AnnotationTag { }
[StructLayout(LayoutKind.Sequential, Size = 532)] public struct TextTag { }
[StructLayout(LayoutKind.Sequential, Size = 532)] public struct Dim3DTag { }
[StructLayout(LayoutKind.Sequential, Size = 964)] public struct DWFMarkupResource { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct DWFMarkupObject { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct DWFXMLParserCallback { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct ShellInfo { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct ComponentDefinitionEntry { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct W3DCamera { }

/// <summary>Context state of the matrix in force: a GCHandle slot holding a boxed Matrix3d.</summary>
public struct CContextInfo { public HandleSlot matrix; }

/// <summary>Cycle detection state of the component import: a GCHandle slot holding the root component set.</summary>
public struct CCyclicGraphDetectionInfo { public HandleSlot rootComponents; }

public unsafe struct CHoopsImporter { public BStreamFileToolkit* pToolkit; }

/// <summary>Importer context: 16, 36, 64 and 72 are the offsets the accessors in Module1.SegmentContainers.cs read.</summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
public unsafe struct CHoopsImporterContext
{
    [FieldOffset(0)] public ListSlot pGeometryList;
    [FieldOffset(8)] public SegmentEntry* pCurrentSegment;
    [FieldOffset(16)] public ContextStringSlot pContextString;
    [FieldOffset(24)] public int iPumpRefreshStep;
    [FieldOffset(28)] public int iBodyCountStep;
    [FieldOffset(32)] public int iPolygonHandedness;
    [FieldOffset(36)] public ApplicationHandle pApplication;
    [FieldOffset(44)] public bool bSaveTag;
    [FieldOffset(45)] public bool bRemapSegmentKeys;
    [FieldOffset(48)] public DocumentSlot pDocument;
    [FieldOffset(56)] public ComponentHandle pCurrentComponentInstance;
    [FieldOffset(64)] public CContextInfo pCurrentContextInfo;
    [FieldOffset(72)] public CTextureService* pTextureService;
    [FieldOffset(80)] public CCyclicGraphDetectionInfo pCyclicGraphDetectionInfo;
}

/// <summary>Exporter context; the document slot and the storyboard list are the fields the exports read by name.</summary>
[StructLayout(LayoutKind.Explicit, Size = 160)]
public struct CHoopsExporterContext
{
    /// <summary>
    /// Only the first 16 of the 160 bytes have names here. The rest stay unnamed and zero in a new
    /// value, while the native exporter context keeps its other members there.
    /// </summary>
    [FieldOffset(0)] public DocumentSlot pDocument;
    [FieldOffset(8)] public StoryboardListHandle pStoryboards;
}

/// <summary>An open W3D segment; 56 and 60 are the offsets the accessors in Module1.SegmentContainers.cs use (on 64-bit the 8-byte
/// material slot at 56 overlaps the handedness at 60).</summary>
[StructLayout(LayoutKind.Explicit, Size = 72)]
public unsafe struct SegmentEntry
{
    [FieldOffset(0)] public void* collection_pointer;
    [FieldOffset(8)] public bool bAllowBodyIn;
    [FieldOffset(56)] public MaterialHandle material;
    [FieldOffset(60)] public int iPolygonHandedness;
    [FieldOffset(64)] public HandleSlot savedMatrix;

    public enum PolygonHandednessType
    {
        Undefined,
        Clockwise,
        CounterClockwise,
    }
}
