// Stand-in for the HOOPS stream toolkit's opcode handlers and records (BStreamFileToolkit, BBaseOpcodeHandler,
// TK_*) that folder 012's W3D importer derives from. Each record keeps the values a stream would have read into it.
using System.Runtime.InteropServices;

public enum TK_Status
{
    TK_Normal,
    TK_Complete,
    TK_Pending,
    TK_Error,
}

/// <summary>
/// Holds only the key that RegisterSegmentKey sets and GetCurrentKey reads, where the HOOPS toolkit
/// class also keeps the stream state and the opcode handler table.
/// </summary>
public unsafe struct BStreamFileToolkit
{
    public int m_currentKey;
}

/// <summary>
/// Only the opcode and stage fields, with none of the virtual read, write or execute members the
/// HOOPS class has.
/// </summary>
public struct BBaseOpcodeHandler
{
    public int m_opcode;
    public int m_stage;
}

public unsafe struct TK_Line
{
    public BBaseOpcodeHandler m_base;
    public fixed float m_points[6];
}

public unsafe struct TK_Circle
{
    public BBaseOpcodeHandler m_base;
    public fixed float m_start[3];
    public fixed float m_middle[3];
    public fixed float m_end[3];
    public fixed float m_center[3];
    /// <summary>Bit 1 set when the record carries a centre.</summary>
    public int m_flags;
}

public unsafe struct TK_Ellipse
{
    public BBaseOpcodeHandler m_base;
    public fixed float m_center[3];
    public fixed float m_major[3];
    public fixed float m_minor[3];
    public fixed float m_limits[2];
}

public unsafe struct TK_NURBS_Curve
{
    public BBaseOpcodeHandler m_base;
    public int m_degree;
    public int m_control_point_count;
    public int m_options;
    public float m_start;
    public float m_end;
    public float* m_control_points;
    public float* m_weights;
    public float* m_knots;
}

public unsafe struct TK_Matrix
{
    public BBaseOpcodeHandler m_base;
    public fixed float m_matrix[16];
}

public unsafe struct TK_Open_Segment
{
    public BBaseOpcodeHandler m_base;
    public sbyte* m_string;
}

[StructLayout(LayoutKind.Explicit, Size = 152)]
public struct TK_Heuristics
{
    [FieldOffset(0)] public BBaseOpcodeHandler m_base;
    [FieldOffset(68)] public int m_mask;
    [FieldOffset(72)] public int m_value;
    [FieldOffset(88)] public byte m_polygon_handedness;
}

[StructLayout(LayoutKind.Sequential, Size = 660)]
public struct TK_Rendering_Options { public BBaseOpcodeHandler m_base; }

public unsafe struct TK_Color
{
    public BBaseOpcodeHandler m_base;
    public int m_mask;
    public fixed float m_diffuse[3];
    public fixed float m_ambient[3];
    public fixed float m_specular[3];
    public fixed float m_emission[3];
    public fixed float m_transmission[3];
    public float m_gloss;
    public sbyte* m_texture;
}

public struct TK_Color_RGB { public BBaseOpcodeHandler m_base; }
public struct TK_Visibility { public BBaseOpcodeHandler m_base; public int m_mask; public int m_value; }
public struct TK_Camera { public BBaseOpcodeHandler m_base; }
public struct TK_Compression { public BBaseOpcodeHandler m_base; }
public struct TK_Referenced_Segment { public BBaseOpcodeHandler m_base; }
public struct TK_Shell { public BBaseOpcodeHandler m_base; }
public struct TK_Polygon { public BBaseOpcodeHandler m_base; }
public struct TK_Text { public BBaseOpcodeHandler m_base; }
public struct TK_Texture { public BBaseOpcodeHandler m_base; }
public struct TK_Image { public BBaseOpcodeHandler m_base; }
