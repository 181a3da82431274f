/*
 * Reads and writes the fields of solver-side dimension and geometry objects (point, line, circle,
 * ellipse, spline) at fixed byte offsets. It registers them with a dimension_system and copies
 * solved values back onto sketch objects. Every geometry kind keeps a changed byte at +16: the
 * setters, the Transform* methods and DCM_spline_changed set it to 1, and the Write* methods test
 * it before touching the sketch. The DCM_* functions receive the same objects as untyped pointers
 * and read them by the same offsets as the typed getters, so a layout change must be made in both.
 * Handles and pointers are stored as 32-bit ints throughout, so the code relies on 4-byte
 * pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static unsafe void uk(std._Bool_struct* c)
    {
    }
    
    /// <summary>
    /// Zeroes three consecutive doubles at offsets 0, 8 and 16 (24 bytes) and returns the same
    /// pointer, so the call can be used inside an expression.
    /// </summary>
    internal static unsafe Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.HelpData* InitHelpData(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.HelpData* c)
    {
        *(double*)c = 0;
        *(double*)((int)c+8) = 0;
        *(double*)((int)c+16) = 0;
        return c;
    }
    
    internal static unsafe g_node* GetDimensionFirstNode(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c)
    {
        // The first node slot at +56 holds a g_node handle. It is zero after ClearDimension, and
        // AddDimensionToSystem and DimensionMatches read it.
        return (g_node*)*(int*)((int)c+56);
    }
    
    internal static unsafe g_node* GetDimensionSecondNode(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c)
    {
        // The second node slot is at +60, the next 4-byte word after the first.
        return (g_node*)*(int*)((int)c+60);
    }
    
    [SpecialName]internal static unsafe std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* c, std._Exception_ptr* _Rhs)
    {
        // Copies _Rhs into c and returns c, in the style of an assignment operator, so the call
        // can be chained.
        __ExceptionPtrCopy(c, _Rhs);
        return c;
    }
    
    /// <summary>
    /// Walks forward to the first zero byte and returns the number of bytes before it. For "ab",
    /// current stops at index 2 and the result is 2. An empty string skips the loop and gives 0.
    /// </summary>
    internal static unsafe uint StringLength(sbyte* _First)
    {
        sbyte* current;
        
        current = _First;
        if ( *_First != 0 )
        {
            do
            {
                current =  ((current) + 1);
            }
            while ( *current != 0 );
        }
        return (uint)( ((int)current) - ((int)_First) );
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IntsEqual(int* _Left, int* _Right)
    {
        // Compares the pointed-to values, not the pointers, so two distinct ints holding 7 compare
        // equal.
        return *_Left == *_Right;
    }
    
    internal static int ut()
    {
        return -1;
    }
    
    /// <summary>
    /// Copies the first 4-byte word of the parent into the iterator's first word. A null parent
    /// leaves the iterator untouched rather than clearing it.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base12* c, std._Container_base12* _Parent)
    {
        if ( _Parent != null )
        {
            *(int*)c = *(int*)_Parent;
        }
    }
    
    [SpecialName]internal static unsafe std.ax* ux(std.ax* c, std.ax* i)
    {
        return c;
    }
    
    internal static unsafe void DestroyRuntimeError(std.runtime_error* c)
    {
        // The derived error is passed as its base exception pointer, so the layout relies on the
        // exception part starting at offset 0. The system_error and ios_base.failure destroyers
        // below do the same.
        DestroyException((std.exception*)c);
    }
    
    internal static unsafe void WriteGeometryToSketch(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
    }
    
    internal static unsafe g_node* GetGeometryNode(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c)
    {
        // The node handle at +4 is zero until AddGeometryToSystem stores one, and
        // ClearGeometryNode sets it back to zero.
        return (g_node*)*(int*)((int)c+4);
    }
    
    /// <summary>
    /// Only the implementation pointer is copied. AddLocaleReference is called on it before the copy is returned.
    /// </summary>
    [SpecialName]internal static unsafe std.locale* CopyLocale(std.locale* c, std.locale* _Right)
    {
        int localeImpl;
        
        localeImpl = *(int*)_Right;
        *(int*)c = localeImpl;
        // After the copy, c and _Right share one implementation, so a reference is added for the
        // new holder.
        AddLocaleReference(localeImpl);
        return c;
    }
    
    internal static unsafe void DestroySystemError(std.system_error* c)
    {
        DestroyException((std.exception*)c);
    }
    
    internal static unsafe void DestroyIosFailure(std.ios_base.failure* c)
    {
        DestroyException((std.exception*)c);
    }
    
    /// <summary>
    /// Clears both result handles, all four node slots and the system pointer. AddDimensionToSystem treats zero slots
    /// as unused.
    /// </summary>
    internal static unsafe void ClearDimension(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c)
    {
        *(int*)((int)c+48) = 0;
        *(int*)((int)c+52) = 0;
        *(int*)((int)c+68) = 0;
        *(int*)((int)c+64) = 0;
        *(int*)((int)c+60) = 0;
        *(int*)((int)c+56) = 0;
        *(int*)((int)c+80) = 0;
    }
    
    /// <summary>
    /// Stores pDimSys at +80 even when it is null. With a system it calls the widest
    /// AddDimensionNode overload whose leading node slots are all non-zero, trying four, three, two
    /// and then one. A zero slot ends the run. With slots A, B, 0, D, the four- and three-node
    /// checks fail at the third slot and the two-node call stores its handle at +48. If the first
    /// slot is zero, nothing is added and the handles keep their previous values.
    /// </summary>
    internal static unsafe void AddDimensionToSystem(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c, dimension_system* pDimSys)
    {
        uint secondNode;
        uint thirdNode;
        uint fourthNode;
        uint firstNode;
        
        *(int*)((int)c+80) = (int)pDimSys;
        if ( pDimSys != null )
        {
            firstNode = (uint)*(int*)((int)c+56);
            if ( firstNode != 0 )
            {
                secondNode = (uint)*(int*)((int)c+60);
                if ( secondNode != 0 )
                {
                    thirdNode = (uint)*(int*)((int)c+64);
                    if ( thirdNode != 0 )
                    {
                        fourthNode = (uint)*(int*)((int)c+68);
                        if ( fourthNode != 0 )
                        {
                            *(int*)((int)c+48) = (int)AddDimensionNode(pDimSys, c, firstNode, secondNode, thirdNode, fourthNode);
                            return;
                        }
                    }
                }
            }
            // Reached when the fourth slot, or an earlier one, is zero.
            if ( firstNode != 0 )
            {
                secondNode = (uint)*(int*)((int)c+60);
                if ( secondNode != 0 )
                {
                    thirdNode = (uint)*(int*)((int)c+64);
                    if ( thirdNode != 0 )
                    {
                        *(int*)((int)c+48) = (int)AddDimensionNode(pDimSys, c, firstNode, secondNode, thirdNode);
                        return;
                    }
                }
            }
            // Reached when the third slot, or an earlier one, is zero.
            if ( firstNode != 0 )
            {
                secondNode = (uint)*(int*)((int)c+60);
                if ( secondNode != 0 )
                {
                    *(int*)((int)c+48) = (int)AddDimensionNode(pDimSys, c, firstNode, secondNode);
                    return;
                }
            }
            // Only a single-node dimension stores its handle at +52 rather than +48, so readers of
            // the result must know which field to check.
            if ( firstNode != 0 )
            {
                *(int*)((int)c+52) = (int)AddDimensionNode(pDimSys, c, firstNode);
            }
        }
    }
    
    /// <summary>
    /// Copies the direction from +32/+40 into dir[0] and dir[1], so dir must have room for two
    /// doubles. The directed type is read from the int at +24.
    /// </summary>
    internal static unsafe DCM_directed_type GetDirectedDistance(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c, double* dir)
    {
        *(double*)dir = *(double*)((int)c+32);
        *(double*)((int)dir+8) = *(double*)((int)c+40);
        return (DCM_directed_type)(*(int*)((int)c+24));
    }
    
    /// <summary>
    /// Matches when the type equals the int at +12, {gn1, gn2} equals slots +56/+60 in either
    /// order, and {gn3, gn4} equals slots +64/+68 in either order. With slots A, B, C, D, the call
    /// (B, A, D, C) matches but (C, D, A, B) does not, because the two pairs are never swapped.
    /// Null arguments match zero slots, so a two-node dimension is found by passing null for gn3
    /// and gn4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool DimensionMatches(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c, DCM_d_type type, g_node* gn1, g_node* gn2, g_node* gn3, g_node* gn4)
    {
        g_node* firstNode;
        g_node* thirdNode;
        bool matches;
        
        matches = false;
        if ( (int)type == *(int*)((int)c+12) )
        {
            firstNode = (g_node*)*(int*)((int)c+56);
            if ( gn1 == firstNode && gn2 == (g_node*)*(int*)((int)c+60) || gn1 == (g_node*)*(int*)((int)c+60) && gn2 == firstNode )
            {
                thirdNode = (g_node*)*(int*)((int)c+64);
                if ( gn3 == thirdNode && gn4 == (g_node*)*(int*)((int)c+68) || gn3 == (g_node*)*(int*)((int)c+68) && gn4 == thirdNode )
                {
                    matches = true;
                }
            }
        }
        return matches;
    }
    
    [SpecialName]internal static unsafe std.cg* vy(std.cg* c, std.cg* i)
    {
        return c;
    }
    
    [SpecialName]internal static unsafe std.cl* wc(std.cl* c, std.cl* i)
    {
        return c;
    }
    
    /// <summary>
    /// Writes the changed byte that IsGeometryChanged and every Write* method read.
    /// </summary>
    internal static unsafe void SetGeometryChanged(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c, [MarshalAs(UnmanagedType.U1)] bool bValue)
    {
        *(bool*)((int)c+16) = bValue;
    }
    
    internal static unsafe AcGePoint2d* GetPointPosition(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint* c)
    {
        // Returns a pointer into the object, not a copy. Writing through it changes the stored
        // position without setting the changed flag. The line, circle and ellipse getters below
        // work the same way.
        return (AcGePoint2d*)((int)c+24);
    }
    
    internal static unsafe AcGePoint2d* GetLinePoint(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c)
    {
        return (AcGePoint2d*)((int)c+24);
    }
    
    internal static unsafe AcGeVector2d* GetLineDirection(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c)
    {
        // The line direction at +40/+48 is the vector that TransformLine moves without
        // translation.
        return (AcGeVector2d*)((int)c+40);
    }
    
    internal static unsafe AcGePoint2d* GetCircleCenter(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c)
    {
        return (AcGePoint2d*)((int)c+24);
    }
    
    internal static unsafe double GetCircleRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c)
    {
        // The radius at +40 is the field that SetCircleRadius compares against and
        // DCM_circle_radius reads.
        return *(double*)((int)c+40);
    }
    
    internal static unsafe AcGePoint2d* GetEllipseCenter(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c)
    {
        return (AcGePoint2d*)((int)c+24);
    }
    
    internal static unsafe AcGeVector2d* GetEllipseMajorAxis(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c)
    {
        return (AcGeVector2d*)((int)c+40);
    }
    
    internal static unsafe double GetEllipseMajorRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c)
    {
        // The major radius at +72 and the minor radius at +80 are the fields the ellipse radius
        // setters compare against.
        return *(double*)((int)c+72);
    }
    
    internal static unsafe double GetEllipseMinorRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c)
    {
        return *(double*)((int)c+80);
    }
    
    internal static unsafe double GetDimensionValue(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c)
    {
        return *(double*)((int)c+16);
    }
    
    internal static unsafe DCM_d_type GetDimensionType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension* c)
    {
        return (DCM_d_type)(*(int*)((int)c+12));
    }
    
    /// <summary>
    /// Callback form of GetPointPosition. It copies x and y from ag+24/+32 into pt, which must hold
    /// two doubles. The line, circle and ellipse point readers below use the same offsets as their
    /// typed getters.
    /// </summary>
    internal static unsafe void DCM_point_point(double* pt, void* ag)
    {
        *(double*)pt = *(double*)((int)ag+24);
        *(double*)((int)pt+8) = *(double*)((int)ag+32);
    }
    
    internal static unsafe void DCM_line_point(double* pt, void* ag)
    {
        *(double*)pt = *(double*)((int)ag+24);
        *(double*)((int)pt+8) = *(double*)((int)ag+32);
    }
    
    /// <summary>
    /// Reads +40/+48, the same direction that GetLineDirection points at.
    /// </summary>
    internal static unsafe void DCM_line_direction(double* dir, void* ag)
    {
        *(double*)dir = *(double*)((int)ag+40);
        *(double*)((int)dir+8) = *(double*)((int)ag+48);
    }
    
    internal static unsafe void DCM_circle_center(double* pt, void* ag)
    {
        *(double*)pt = *(double*)((int)ag+24);
        *(double*)((int)pt+8) = *(double*)((int)ag+32);
    }
    
    internal static unsafe double DCM_circle_radius(void* ag)
    {
        return *(double*)((int)ag+40);
    }
    
    internal static unsafe void DCM_set_radius(double rad, void* ag)
    {
        // Goes through SetCircleRadius, so a solver value within 1e-8 of the stored radius is
        // dropped and the changed flag stays as it was.
        SetCircleRadius((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle*)ag, rad);
    }
    
    internal static unsafe void DCM_ellipse_center(double* pt, void* ag)
    {
        *(double*)pt = *(double*)((int)ag+24);
        *(double*)((int)pt+8) = *(double*)((int)ag+32);
    }
    
    internal static unsafe void DCM_ellipse_direction(double* dir, void* ag)
    {
        *(double*)dir = *(double*)((int)ag+40);
        *(double*)((int)dir+8) = *(double*)((int)ag+48);
    }
    
    internal static unsafe double DCM_ellipse_major_radius(void* ag)
    {
        return *(double*)((int)ag+72);
    }
    
    internal static unsafe double DCM_ellipse_minor_radius(void* ag)
    {
        return *(double*)((int)ag+80);
    }
    
    /// <summary>
    /// The major radius goes through SetEllipseMajorRadius, and the minor radius goes through SetEllipseMinorRadius below. Both are
    /// tolerance-checked and flagged.
    /// </summary>
    internal static unsafe void DCM_set_major_radius(double rad, void* ag)
    {
        SetEllipseMajorRadius((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse*)ag, rad);
    }
    
    internal static unsafe void DCM_set_minor_radius(double rad, void* ag)
    {
        SetEllipseMinorRadius((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse*)ag, rad);
    }
    
    /// <summary>
    /// ad is the dimension object. The type is read from +12 and the value from +16, the same
    /// fields as GetDimensionType and GetDimensionValue.
    /// </summary>
    internal static unsafe DCM_d_type DCM_dimension_type(void* ad)
    {
        return (DCM_d_type)(*(int*)((int)ad+12));
    }
    
    internal static unsafe double DCM_dimension_value(void* ad)
    {
        return *(double*)((int)ad+16);
    }
    
    internal static unsafe int DCM_dimension_point(double* hpt, void* ad, void* ag)
    {
        return 0;
    }
    
    internal static unsafe double DCM_dimension_parameter(void* ad, void* ag)
    {
        // Casts ad to the dimension and ag to the geometry, and reads the help parameter for that
        // pair. DCM_dimension_parameter_update below writes t back through
        // SetDimensionHelpParameter for the same pair.
        return GetDimensionHelpParameter((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension*)ad, (Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry*)ag);
    }
    
    internal static unsafe void DCM_dimension_parameter_update(double t, void* ad, void* ag)
    {
        SetDimensionHelpParameter((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension*)ad, (Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry*)ag, t);
    }
    
    internal static unsafe void DCM_g_status(g_node_status os, g_node_status ns, void* ag)
    {
    }
    
    internal static unsafe void DCM_d_status(d_node_status os, d_node_status ns, void* ad)
    {
    }
    
    internal static unsafe void DCM_new_underdefined_status(int os, int ns, void* ag)
    {
    }
    
    internal static unsafe DCM_diamond_type DCM_resolve_zero_diamond(void* al1, void* al2, void* apt1, void* apt2, DCM_diamond_type def)
    {
        return def;
    }
    
    internal static unsafe DCM_directed_type DCM_directed_distance(void* ad, double* dir, void** gn)
    {
        // Forwards to GetDirectedDistance, which fills dir from the dimension's +32/+40 fields and
        // returns the type stored at +24.
        return GetDirectedDistance((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmDimension*)ad, dir);
    }
    
    internal static unsafe void DCM_update_offset_data(void* off_g, void* gen_g, DCM_offset_side o_side, double offset, int __unnamed004)
    {
    }
    
    internal static unsafe void DCM_erased_node(DCM_node_type type, void* node_ptr, void* app_ptr)
    {
    }
    
    internal static unsafe void DCM_spline_update(void* ag, uint i)
    {
        // Passes ag as a DcmSpline, together with the solver's index i, on to UpdateSpline.
        UpdateSpline((Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline*)ag, i);
    }
    
    internal static unsafe void DCM_spline_changed(void* ag)
    {
        *(sbyte*)((int)ag+16) = 1;
    }
    
    internal static unsafe void DCM_spline_status(void* ag)
    {
    }
    
    internal static unsafe int DCM_pattern_multiplier(void* ad, void* ag1, void* ag2)
    {
        return 1;
    }
    
    internal static double abs(double _X)
    {
        return Math.Abs(_X);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IsGeometryChanged(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c)
    {
        // Any non-zero byte counts as changed, not only 1.
        return *(byte*)((int)c+16) != 0;
    }
    
    internal static unsafe DCM_g_type GetPointGeometryType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint* c)
    {
        // The geometry type comes from which getter is called, not from any field of c. The line,
        // circle, ellipse and spline getters work the same way.
        return DCM_g_type.DCM_POINT;
    }
    
    internal static unsafe DCM_g_type GetLineGeometryType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c)
    {
        return DCM_g_type.DCM_LINE;
    }
    
    internal static unsafe DCM_g_type GetCircleGeometryType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c)
    {
        return DCM_g_type.DCM_CIRCLE;
    }
    
    internal static unsafe DCM_g_type GetEllipseGeometryType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c)
    {
        return DCM_g_type.DCM_ELLIPSE;
    }
    
    /// <summary>
    /// Clears the node handle and the owning system so that AddGeometryToSystem will register the geometry again.
    /// </summary>
    internal static unsafe void ClearGeometryNode(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c)
    {
        *(int*)((int)c+4) = 0;
        *(int*)((int)c+8) = 0;
    }
    
    internal static unsafe void AddGeometryToSystem(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmGeometry* c, dimension_system* pDimSys)
    {
        // Adds a node only when the handle at +4 is still zero, so repeated calls do not create a
        // second node. A null system leaves both +4 and +8 unchanged. The handle and the owning
        // system are stored together so that they stay paired.
        if ( *(int*)((int)c+4) == 0 && pDimSys != null )
        {
            *(int*)((int)c+4) = (int)AddGeometryNode(pDimSys, c);
            *(int*)((int)c+8) = (int)pDimSys;
        }
    }
    
    /// <summary>
    /// Applies a 2x3 affine matrix stored row-major as six doubles: x' = m0*x + m1*y + m2 and y' =
    /// m3*x + m4*y + m5. The old x and y are saved first because both new coordinates need both old
    /// values. With the matrix [1 0 5; 0 1 -2], the point (3,4) becomes (8,2). The changed flag is
    /// set even for the identity matrix.
    /// </summary>
    internal static unsafe void TransformPoint(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint* c, Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX* mat)
    {
        double x;
        double y;
        
        x = *(double*)((int)c+24);
        y = *(double*)((int)c+32);
        *(double*)((int)c+24) = *(double*)((int)mat+8) * y + *(double*)mat * x + *(double*)((int)mat+16);
        *(double*)((int)c+32) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x + *(double*)((int)mat+40);
        *(sbyte*)((int)c+16) = 1;
    }
    
    /// <summary>
    /// When the changed flag is set, writes (x, y, 0) from +24/+32 into SketchPoint.Position. It
    /// returns true even when sketchGeom is not a SketchPoint and nothing is written. The flag
    /// itself is not cleared here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool WritePointPosition(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchPoint sketchPoint;
        Autodesk.Catalyst.Components.Core.Math.Point3d position;
        
        if ( *(byte*)((int)c+16) != 0 )
        {
            sketchPoint = sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchPoint;
            if ( null != sketchPoint )
            {
                position = new Autodesk.Catalyst.Components.Core.Math.Point3d ( *(double*)((int)c+24), *(double*)((int)c+32), 0 );
                sketchPoint.Position = position;
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Same as WritePointPosition, but the position written back is read from +40/+48 instead of +24/+32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool WritePointInitialPosition(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmPoint* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchPoint sketchPoint;
        Autodesk.Catalyst.Components.Core.Math.Point3d position;
        
        if ( *(byte*)((int)c+16) != 0 )
        {
            sketchPoint = sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchPoint;
            if ( null != sketchPoint )
            {
                position = new Autodesk.Catalyst.Components.Core.Math.Point3d ( *(double*)((int)c+40), *(double*)((int)c+48), 0 );
                sketchPoint.Position = position;
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// The base point gets the full affine transform. The direction at +40/+48 gets only the linear
    /// part, because a vector does not move with translation. Translating by (5,-2) moves the point
    /// but leaves the direction (1,0) unchanged.
    /// </summary>
    internal static unsafe void TransformLine(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c, Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX* mat)
    {
        double x;
        double y;
        
        x = *(double*)((int)c+24);
        y = *(double*)((int)c+32);
        *(double*)((int)c+24) = *(double*)((int)mat+8) * y + *(double*)mat * x + *(double*)((int)mat+16);
        *(double*)((int)c+32) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x + *(double*)((int)mat+40);
        x = *(double*)((int)c+40);
        y = *(double*)((int)c+48);
        *(double*)((int)c+40) = *(double*)((int)mat+8) * y + *(double*)mat * x;
        *(double*)((int)c+48) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x;
        *(sbyte*)((int)c+16) = 1;
    }
    
    /// <summary>
    /// These only report the changed flag. The geometry is written to the sketch through WriteLineToSketch.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool xs(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        return *(byte*)((int)c+16) != 0;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool xt(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        return *(byte*)((int)c+16) != 0;
    }
    
    internal static unsafe void WriteLineToSketch(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        // A sketchGeom that is not a SketchLine reaches WriteLineToSketchLine as null through the
        // as cast.
        WriteLineToSketchLine(c, sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchLine);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IsOnLine(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmLine* c, AcGePoint2d* point, double* param, AcGeTol* tol)
    {
        // The line's embedded curve object starts at +88. The circle, ellipse and spline keep
        // theirs at +48, +184 and +20. CurveIsOn's int result is turned into a bool.
        return CurveIsOn((AcGeCurve2d*)((int)c+88), point, param, tol) != 0;
    }
    
    /// <summary>
    /// Stores the value and raises the changed flag only when it differs from the stored radius by
    /// more than 1e-8. With a stored 5.0, passing 5.000000005 (a difference of 5e-9) changes
    /// nothing, while passing 5.1 stores the value and flags the circle. The flag is never cleared
    /// here.
    /// </summary>
    internal static unsafe void SetCircleRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, double val)
    {
        if ( Math.Abs(val - *(double*)((int)c+40)) > 0.00000001 )
        {
            *(double*)((int)c+40) = val;
            *(sbyte*)((int)c+16) = 1;
        }
    }
    
    /// <summary>
    /// Only the center at +24/+32 is transformed. The radius at +40 is left as it is, so a scaling
    /// matrix does not change it here.
    /// </summary>
    internal static unsafe void TransformCircle(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX* mat)
    {
        double x;
        double y;
        
        x = *(double*)((int)c+24);
        y = *(double*)((int)c+32);
        *(double*)((int)c+24) = *(double*)((int)mat+8) * y + *(double*)mat * x + *(double*)((int)mat+16);
        *(double*)((int)c+32) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x + *(double*)((int)mat+40);
        *(sbyte*)((int)c+16) = 1;
    }
    
    /// <summary>
    /// Same rule as WritePointPosition: the method returns true when the circle is flagged, whether
    /// or not sketchGeom is a SketchCircArc.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool WriteCircleRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc arc;
        
        if ( *(byte*)((int)c+16) != 0 )
        {
            arc = sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc;
            if ( null != arc )
            {
                arc.Radius = *(double*)((int)c+40);
            }
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Takes the radius from the arc object at +48 through ArcRadius, not from the +40 field that
    /// SetCircleRadius updates.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool WriteCircleCurveRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc arc;
        
        if ( *(byte*)((int)c+16) != 0 )
        {
            arc = sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc;
            if ( null != arc )
            {
                arc.Radius = ArcRadius((AcGeCircArc2d*)((int)c+48));
            }
            return true;
        }
        return false;
    }
    
    internal static unsafe void WriteCircleToSketch(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        WriteCircleToSketchArc(c, sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchCircArc);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IsOnCircle(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmCircle* c, AcGePoint2d* point, double* param, AcGeTol* tol)
    {
        return CurveIsOn((AcGeCurve2d*)((int)c+48), point, param, tol) != 0;
    }
    
    internal static unsafe void SetEllipseMajorRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, double val)
    {
        if ( Math.Abs(val - *(double*)((int)c+72)) > 0.00000001 )
        {
            *(double*)((int)c+72) = val;
            *(sbyte*)((int)c+16) = 1;
        }
    }
    
    internal static unsafe void SetEllipseMinorRadius(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, double val)
    {
        if ( Math.Abs(val - *(double*)((int)c+80)) > 0.00000001 )
        {
            *(double*)((int)c+80) = val;
            *(sbyte*)((int)c+16) = 1;
        }
    }
    
    /// <summary>
    /// The start and end parameters at +88 and +96 follow the same 1e-8 tolerance and flagging rule
    /// as the radius setters.
    /// </summary>
    internal static unsafe void SetEllipseStartParam(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, double val)
    {
        if ( Math.Abs(val - *(double*)((int)c+88)) > 0.00000001 )
        {
            *(double*)((int)c+88) = val;
            *(sbyte*)((int)c+16) = 1;
        }
    }
    
    internal static unsafe void SetEllipseEndParam(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, double val)
    {
        if ( Math.Abs(val - *(double*)((int)c+96)) > 0.00000001 )
        {
            *(double*)((int)c+96) = val;
            *(sbyte*)((int)c+16) = 1;
        }
    }
    
    /// <summary>
    /// The center gets the full transform and the major axis at +40/+48 only the linear part. The
    /// radii and the start and end parameters are left unchanged.
    /// </summary>
    internal static unsafe void TransformEllipse(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX* mat)
    {
        double x;
        double y;
        
        x = *(double*)((int)c+24);
        y = *(double*)((int)c+32);
        *(double*)((int)c+24) = *(double*)((int)mat+8) * y + *(double*)mat * x + *(double*)((int)mat+16);
        *(double*)((int)c+32) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x + *(double*)((int)mat+40);
        x = *(double*)((int)c+40);
        y = *(double*)((int)c+48);
        *(double*)((int)c+40) = *(double*)((int)mat+8) * y + *(double*)mat * x;
        *(double*)((int)c+48) = *(double*)((int)mat+32) * y + *(double*)((int)mat+24) * x;
        *(sbyte*)((int)c+16) = 1;
    }
    
    internal static unsafe void WriteEllipseToSketch(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        WriteEllipseToSketchArc(c, sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchEllipArc);
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IsOnEllipse(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmEllipse* c, AcGePoint2d* point, double* param, AcGeTol* tol)
    {
        return CurveIsOn((AcGeCurve2d*)((int)c+184), point, param, tol) != 0;
    }
    
    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        // Allocates nothing and returns the caller's buffer. The size argument is ignored.
        return _Where;
    }
    
    internal static unsafe void delete(void* c, void* i)
    {
    }
    
    internal static unsafe void yy(std._Iterator_base0* c, void* i)
    {
    }
    
    internal static unsafe DCM_g_type GetSplineGeometryType(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c)
    {
        return DCM_g_type.DCM_SPLINE;
    }
    
    internal static unsafe double GetSplineStartParam(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c)
    {
        // The spline entity is embedded at +20. IsOnSpline and WriteSplineCurve use the same
        // address as a curve and as a NURBS curve.
        return SplineStartParam((AcGeSplineEnt2d*)((int)c+20));
    }
    
    /// <summary>
    /// Evaluates the spline at the parameter from SplineStartParam and writes the result into i, which is also
    /// returned.
    /// </summary>
    internal static unsafe AcGeVector2d* GetSplineStartTangent(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c, AcGeVector2d* i)
    {
        double parameter;
        
        parameter = SplineStartParam((AcGeSplineEnt2d*)((int)c+20));
        GetSplineDerivative(c, i, parameter);
        return i;
    }
    
    internal static unsafe double GetSplineEndParam(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c)
    {
        return SplineEndParam((AcGeSplineEnt2d*)((int)c+20));
    }
    
    /// <summary>
    /// Same as GetSplineStartTangent, but at the parameter from SplineEndParam.
    /// </summary>
    internal static unsafe AcGeVector2d* GetSplineEndTangent(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c, AcGeVector2d* i)
    {
        double parameter;
        
        parameter = SplineEndParam((AcGeSplineEnt2d*)((int)c+20));
        GetSplineDerivative(c, i, parameter);
        return i;
    }
    
    internal static unsafe void TransformSpline(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c, Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.MATRIX* mat)
    {
        *(sbyte*)((int)c+16) = 1;
    }
    
    /// <summary>
    /// When the spline is flagged, converts the 2D NURBS curve at +20 with ToNurbCurve3d and
    /// assigns it to the sketch spline. As with the other writers, it returns true even when
    /// sketchGeom is not a SketchSpline.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool WriteSplineCurve(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c, Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchGeometry sketchGeom)
    {
        Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchSpline spline;
        
        if ( *(byte*)((int)c+16) != 0 )
        {
            spline = sketchGeom as Autodesk.Catalyst.Freeway.PlugIns.Objects.SketchSpline;
            if ( null != spline )
            {
                spline.NurbCurve3d = ToNurbCurve3d((AcGeNurbCurve2d*)((int)c+20));
            }
            return true;
        }
        return false;
    }
    
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool IsOnSpline(Autodesk.Catalyst.Freeway.Components.FIDCM2Solver.DcmSpline* c, AcGePoint2d* point, double* param, AcGeTol* tol)
    {
        return CurveIsOn((AcGeCurve2d*)((int)c+20), point, param, tol) != 0;
    }
    
    internal static unsafe uint NodeVectorSize(std.ex* c)
    {
        // Treats c as a vector of 4-byte pointers: the end pointer at +4 minus the begin pointer
        // at +0, divided by 4. A begin of 1000 and an end of 1012 give 3, and an empty vector
        // (begin equals end) gives 0.
        return (uint)( ( *(int*)((int)c+4) - *(int*)c ) / 4 );
    }
    
    /// <summary>
    /// No range check is made, so _Pos must be below the count from NodeVectorSize.
    /// </summary>
    internal static unsafe g_node** NodeVectorAt(std.ex* c, uint _Pos)
    {
        // The element address is the begin pointer plus _Pos times 4, so _Pos 2 gives begin+8.
        return (g_node**)( (int)( _Pos * 4 ) + *(int*)c );
    }
    
    internal static unsafe std.ey* zs(std.ey* c)
    {
        *(int*)c = 0;
        *(int*)((int)c+4) = 0;
        *(int*)((int)c+8) = 0;
        return c;
    }
}
