/*
 * Static helpers that let native-layout structs hold managed objects and that read or write fields
 * of those structs at fixed byte offsets. Managed objects are reached through a GCHandle whose
 * IntPtr is stored as an int in the first word of a handle struct. The handle life cycle is Alloc
 * (an empty handle, or one already holding its target), then Set, then Get or Peek, which read the
 * same way, then Free, which releases the handle and zeroes the slot. Context accessors use fixed
 * offsets: the component map handle at 80, which FindComponentId reads, the views at 88 and 112,
 * and the URI string at 116. ExportGeometry routes each geometry by runtime type, and
 * ExportActiveSheet starts an export from the active sheet's root component definition. All
 * address arithmetic casts pointers to uint and stores handles as int, so the layout relies on
 * 32-bit pointers.
 */
using DWFToolkit;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1 {

#region CHoopsExporterContext member function implementations.
/// <summary>
/// Looks up the instance in the dictionary held by the handle 80 bytes into the context and returns
/// its int id, or -1 when the instance has no entry. Dictionary.TryGetValue throws
/// ArgumentNullException for a null key.
/// </summary>
internal static unsafe int FindComponentId(
    CHoopsExporterContext*          c,
    ComponentInstance               compInst)
{
    int value;
    // A failed TryGetValue leaves value at 0, which is also a valid id, so the explicit -1 is what
    // lets callers tell "absent" from id 0.
    if (!PeekComponentMap((ComponentMapHandle*)((uint)c + 80))
        .TryGetValue(compInst, out value))
        value = (-1);
    return value;
}

/// <summary>
/// Only the pointer is written into the slot 88 bytes into the context; the view is neither copied
/// nor released, so its lifetime stays with the caller.
/// </summary>
internal static unsafe void SetPresentationView(
    CHoopsExporterContext*          c,
    DWFContentPresentationView*     cpNode)
{
    *(DWFContentPresentationView**)((uint)c + 88) = cpNode;
}

/// <summary>
/// Reads back the slot SetPresentationView writes, and is null-or-garbage only in the same way that
/// slot is.
/// </summary>
internal static unsafe DWFContentPresentationView* GetPresentationView(
    CHoopsExporterContext*          c)
{
    return *(DWFContentPresentationView**)((uint)c + 88);
}

/// <summary>
/// Stores the resource pointer 92 bytes into the context, next to the presentation view; ownership
/// is unchanged, as with the view.
/// </summary>
internal static unsafe void SetPresentationResource(
    CHoopsExporterContext*          c,
    DWFContentPresentationResource* cpResource)
{
    *(DWFContentPresentationResource**)((uint)c + 92) = cpResource;
}

/// <summary>
/// Returns whatever SetPresentationResource last stored at offset 92.
/// </summary>
internal static unsafe DWFContentPresentationResource* GetPresentationResource(
    CHoopsExporterContext*          c)
{
    return *(DWFContentPresentationResource**)((uint)c + 92);
}

/// <summary>
/// Returns the address of the vector embedded in the context at offset 96, not a copy, so changes
/// made through it change the context itself.
/// </summary>
internal static unsafe std.SegmentVector* GetPathBuffer(
    CHoopsExporterContext*          c)
{
    return (std.SegmentVector*)((uint)c + 96);
}

/// <summary>
/// The active view has its own slot at offset 112, separate from the presentation view at 88, so
/// setting one never changes the other.
/// </summary>
internal static unsafe void SetActiveView(
    CHoopsExporterContext*          c,
    DWFContentPresentationView*     view)
{
    *(DWFContentPresentationView**)((uint)c + 112) = view;
}

/// <summary>
/// Reads the offset-112 slot written by SetActiveView.
/// </summary>
internal static unsafe DWFContentPresentationView* GetActiveView(
    CHoopsExporterContext*          c)
{
    return *(DWFContentPresentationView**)((uint)c + 112);
}

/// <summary>
/// The string lives inside the context at offset 116, and AssignDWFString assigns into it rather
/// than storing the argument's pointer.
/// </summary>
internal static unsafe void SetInitialUri(
    CHoopsExporterContext*          c,
    DWFCore.DWFString*              initialURI)
{
    AssignDWFString((DWFCore.DWFString*)((uint)c + 116), initialURI);
}

/// <summary>
/// True only when the embedded string has nonzero length, so a URI assigned with length zero reads
/// as not set.
/// </summary>
internal static unsafe bool HasInitialUri(
    CHoopsExporterContext*          c)
{
    return (GetDwfStringLength((DWFCore.DWFString*)((uint)c + 116)) != 0);
}
#endregion

#region CHoopsExporter member function implementations.
/// <summary>
/// Reports alpha from the pixel format alone; the context argument is not read.
/// </summary>
internal static unsafe bool HasAlphaChannel(
    CHoopsExporterContext*          c,
    Bitmap                          bitmap)
{
    // A null bitmap reports no alpha instead of throwing.
    if (bitmap == null)
        return false;
    bool value = false;
    // Only these five ARGB and premultiplied-ARGB formats count. For example, Format32bppRgb or
    // any indexed format returns false even if its data or palette is partly transparent.
    if (bitmap.PixelFormat == PixelFormat.Format16bppArgb1555||
        bitmap.PixelFormat == PixelFormat.Format32bppArgb||
        bitmap.PixelFormat == PixelFormat.Format32bppPArgb||
        bitmap.PixelFormat == PixelFormat.Format64bppArgb||
        bitmap.PixelFormat == PixelFormat.Format64bppPArgb)
    {
        value = true;
    }
    return value;
}

/// <summary>
/// Forwards to ClearTree, reinterpreting the map pointer as the tree type ClearTree accepts.
/// </summary>
internal static unsafe void ClearBuffer(
    std.ShellInfoMap*               c)
{
    ClearTree((std.MaxSizeProvider*)c);
}

/// <summary>
/// Always tears down the service's contents, and also frees its storage when bit 0 of _Flags is
/// set. A call with 1 both destroys and deletes; a call with 0 only destroys, leaving storage the
/// caller still owns.
/// </summary>
internal static unsafe void* ReleaseTextureService(
    CTextureService*                c,
    uint                            _Flags)
{
    DestroyTextureService(c);
    if ((_Flags & 1) != 0)
        delete(c);
    // The returned pointer is the argument itself; after a delete it no longer refers to live
    // memory and must not be dereferenced.
    return c;
}

/// <summary>
/// Routes a geometry to the exporter for its kind.
/// </summary>
internal static unsafe void ExportGeometry(
    CHoopsExporter*                 c,
    CHoopsExporterContext*          pContext,
    Geometry                        geometry)
{
    // All four casts are attempted up front; `as` yields null rather than throwing, so exactly one
    // or none is non-null for a plain object of one kind.
    ILineMesh linemesh = geometry as ILineMesh;
    Points points      = geometry as Points;
    Text text          = geometry as Text;
    ITriangleMesh mesh = geometry as ITriangleMesh;
    // Order matters: an object that is both an ILineMesh and an ITriangleMesh goes to
    // ExportLineMesh. A null geometry or an unknown kind reaches Debug.Assert, which does nothing
    // in release builds, so such input is skipped silently there.
    if (linemesh != null)
        ExportLineMesh(c, pContext, linemesh);
    else
    if (points != null)
        ExportPoints(c, pContext, points);
    else
    if (text != null)
        ExportText(c, pContext, text);
    else
    if (mesh != null)
        ExportTriangleMesh(c, pContext, mesh);
    else
        Debug.Assert(false);
}

/// <summary>
/// Points reach here from ExportGeometry but produce no output.
/// </summary>
internal static unsafe void ExportPoints(
    CHoopsExporter*                 c,
    CHoopsExporterContext*          pContext,
    Points                          points)
{
    /* This function is empty */
}

/// <summary>
/// Same flag rule as ReleaseTextureService: DestroyTree always runs, and bit 0 of _Flags also
/// deletes the list's own storage.
/// </summary>
internal static unsafe void* ReleaseNodeList(
    std.NodeList*                   c,
    uint                            _Flags)
{
    DestroyTree((std.SizeLimit*)c);
    if ((_Flags & 1) != 0)
        delete(c);
    return c;
}

/// <summary>
/// Destroys the tree contents without freeing the list itself, matching ReleaseNodeList called with
/// flag 0.
/// </summary>
internal static unsafe void ReleaseNodes(
    std.NodeList*                   c)
{
    DestroyTree((std.SizeLimit*)c);
}

/// <summary>
/// Exports only the active sheet, through its model's root component definition.
/// </summary>
internal static unsafe void ExportActiveSheet(
    CHoopsExporter*                 c,
    CHoopsExporterContext*          pContext)
{
    // The direct cast throws InvalidCastException if the active sheet is non-null but not a
    // ModelSheet3D; a null active sheet passes the cast and is handled below.
    ModelSheet3D modelSheet = (ModelSheet3D)GetModelDocumentHandle(&pContext->pDocument).ActiveModelSheet;
    // With no active sheet nothing is exported and no error is raised.
    if (modelSheet != null)
    {
        ComponentDefinition rootComponentDefinition =
            modelSheet.Model.ComponentDefinition;
        ExportComponentDefinition(c, pContext, rootComponentDefinition, true);
    }
}
#endregion

#region Miscellaneous helper function implementations.
/// <summary>
/// Narrows a 4x4 matrix to floats in column-major order, so destination[i] holds column i / 4, row
/// i % 4. For example, destination[4] is the first entry of the second column.
/// </summary>
internal static unsafe void CopyMatrixToFloats(
    CHoopsExporter*                 c,
    Matrix3d                        source,
    float*                          destination)
{
    // getColMajor must supply at least 16 values, and destination must have room for 16 floats;
    // only the pointer bound protects the writes.
    double[] data = source.getColMajor();
    // Each double is cast to float, keeping about 7 significant digits; magnitudes beyond float
    // range become infinity.
    destination[0]  = (float)data[0];   destination[1]  = (float)data[1];
    destination[2]  = (float)data[2];   destination[3]  = (float)data[3];
    destination[4]  = (float)data[4];   destination[5]  = (float)data[5];
    destination[6]  = (float)data[6];   destination[7]  = (float)data[7];
    destination[8]  = (float)data[8];   destination[9]  = (float)data[9];
    destination[10] = (float)data[10];  destination[11] = (float)data[11];
    destination[12] = (float)data[12];  destination[13] = (float)data[13];
    destination[14] = (float)data[14];  destination[15] = (float)data[15];
}

/// <summary>
/// Assigns the source string into c and returns c, so calls can be chained like an assignment
/// operator.
/// </summary>
internal static unsafe ATL.AtlObject* CopyString(
    ATL.AtlObject*                  c,
    ATL.AtlObject*                  strSrc)
{
    AssignString((ATL.AtlStringRef*)c, (ATL.AtlStringRef*)strSrc);
    return c;
}
#endregion

#region STL function object helper function implementations.
/// <summary>
/// Orders instances by pointer address, not by content, so containers keyed with this comparer sort
/// by memory location and treat two distinct instances as different keys even when their contents
/// match.
/// </summary>
internal static unsafe bool IsLessThan(
    DWFCore.InstancePointerLess*    c,
    DWFInstance**                   rLHS,
    DWFInstance**                   rRHS)
{
    return (*((DWFInstance**)rLHS) < *((DWFInstance**)rRHS));
}
#endregion

#region CBridgeComponentDefinition functions implementations
/// <summary>
/// Allocates a normal GCHandle with no target and stores its IntPtr, truncated to int, in the slot.
/// SetComponentDefinition fills the target later. Every Alloc needs a matching Free, or the handle
/// table entry is never released.
/// </summary>
[DebuggerStepThrough]
[SecuritySafeCritical]
internal static unsafe ComponentDefinitionHandle*
AllocComponentDefinitionHandle(
    ComponentDefinitionHandle*      c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Rebuilds the GCHandle from the stored int, frees it and zeroes the slot. A second Free sees 0,
/// and the IntPtr-to-GCHandle conversion throws InvalidOperationException for zero, so double frees
/// fail loudly.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeComponentDefinitionHandle(
    ComponentDefinitionHandle*      c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Requires a live handle from AllocComponentDefinitionHandle. Replacing the target keeps the new
/// definition reachable through the handle until it is replaced again or freed.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe ComponentDefinitionHandle*
SetComponentDefinition(
    ComponentDefinitionHandle*      c,
    Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Returns the current target, which is null if Set has not been called since Alloc.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition
GetComponentDefinition(
    ComponentDefinitionHandle*      c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition)target.Target;
}
#endregion

#region CBridgeTranslatorExportOptions functions implementations
/// <summary>
/// Same life cycle as the component-definition handle, here holding export options.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe ExportOptionsHandle*
AllocExportOptionsHandle(
    ExportOptionsHandle*            c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Frees the export-options handle and zeroes the slot; a zero slot makes a later Get, Set or Free
/// throw.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeExportOptionsHandle(
    ExportOptionsHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Replaces the handle's target; the slot must already hold a handle from AllocExportOptionsHandle.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe ExportOptionsHandle*
SetExportOptions(
    ExportOptionsHandle*            c,
    Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Casts the target back to TranslatorExportOptions; a target of another type throws
/// InvalidCastException.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions
GetExportOptions(
    ExportOptionsHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions)target.Target;
}
#endregion

#region CSCTranslatorExportOptions functions implementations
/// <summary>
/// Reads exactly as GetExportOptions does; neither frees nor clears the handle.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions
PeekExportOptions(
    ExportOptionsHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorExportOptions)target.Target;
}
#endregion

#region CBridgeTranslatorSaveOptions functions implementations
/// <summary>
/// Empty handle for save options, filled by SetSaveOptions and released by FreeSaveOptionsHandle.
/// </summary>
[DebuggerStepThrough]
[SecuritySafeCritical]
internal static unsafe SaveOptionsHandle*
AllocSaveOptionsHandle(
    SaveOptionsHandle*              c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// After this the slot is 0, so any later use of it throws instead of reaching a stale handle.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe void
FreeSaveOptionsHandle(
    SaveOptionsHandle*              c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Stores the save options as the handle's target; the object is referenced, not copied.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe SaveOptionsHandle*
SetSaveOptions(
    SaveOptionsHandle*              c,
    Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Returns null if no options were set since Alloc.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions
GetSaveOptions(
    SaveOptionsHandle*              c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions)target.Target;
}
#endregion

#region CSCTranslatorSaveOptions functions implementations
/// <summary>
/// Identical read to GetSaveOptions, leaving the handle unchanged.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions
PeekSaveOptions(
    SaveOptionsHandle*              c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorSaveOptions)target.Target;
}
#endregion

#region CBridgeApplication functions implementations
/// <summary>
/// Empty handle for the application object; it follows the same Alloc, Set, Free order as the
/// others.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe ApplicationHandle*
AllocApplicationHandle(
    ApplicationHandle*              c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Releases the application handle and zeroes the slot.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeApplicationHandle(
    ApplicationHandle*              c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Replaces the application target of an existing handle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe ApplicationHandle*
SetApplication(
    ApplicationHandle*              c,
    Autodesk.Catalyst.Components.Framework.Objects.Application t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}
#endregion

#region std::vector<ComponentDefinitionEntry, Alloc> helper function implementations
/// <summary>
/// Treats the word 16 bytes into the list as its element count, so the list is empty exactly when
/// that word is 0.
/// </summary>
internal static unsafe bool IsComponentDefinitionListEmpty(
    std.ComponentDefinitionEntryList* c)
{
    return ((*(int*)((uint)c + 16)) == 0);
}

internal static unsafe void
AppendComponentDefinitionEntry(
    std.ComponentDefinitionEntryList* c,
    ComponentDefinitionEntry**      _Val)
{
    // Delegates to PushBackEntry, reinterpreting the list as the store type that function takes.
    PushBackEntry((std.ComponentDefinitionEntryStore*)c, _Val);
}

/// <summary>
/// Lowers the count at offset 16 without going below zero, and clears the word at offset 12 when
/// the count reaches zero. For example, count 3 becomes 2 with offset 12 untouched; count 1 becomes
/// 0 and offset 12 is zeroed; count 0 stays 0 instead of wrapping to 0xFFFFFFFF.
/// </summary>
internal static unsafe void
DecrementComponentDefinitionCount(
    std.ComponentDefinitionEntryList* c)
{
    uint n;
    uint count = (uint)(*(int*)((uint)c + 16));
    if (count != 0)
        {
        n = count - 1;
        *(int*)((uint)c + 16) = (int)n;
        if (n == 0)
            *(int*)((uint)c + 12) = 0;
        }
}
#endregion

#region std::vector<DWFSegment*, Alloc> helper function implementations
/// <summary>
/// Same count-at-offset-16 layout as the component-definition list.
/// </summary>
internal static unsafe bool IsSegmentListEmpty(
    std.DWFSegmentList*             c)
{
    return ((*(int*)((uint)c + 16)) == 0);
}

/// <summary>
/// Returns the raw count word unsigned, so it is never negative.
/// </summary>
internal static unsafe uint
GetSegmentCount(
    std.DWFSegmentList*             c)
{
    return (*(uint*)((uint)c + 16));
}

internal static unsafe void
AppendSegment(
    std.DWFSegmentList*             c,
    DWFSegment**                    _Val)
{
    // Delegates to PushBackSegment on the reinterpreted store.
    PushBackSegment((std.DWFSegmentStore*)c, _Val);
}

/// <summary>
/// Same rule as DecrementComponentDefinitionCount: guarded against zero, and clears offset 12 when
/// the count hits zero.
/// </summary>
internal static unsafe void
DecrementSegmentCount(
    std.DWFSegmentList*             c)
{
    uint n;
    uint count = (*(uint*)((uint)c + 16));
    if (count != 0)
        {
        n = count - 1;
        *(int*)((uint)c + 16) = (int)n;
        if (n == 0)
            *(int*)((uint)c + 12) = 0;
        }
}
#endregion

#region CDictionaryInt functions implementations
/// <summary>
/// Empty handle for the instance-to-id dictionary that FindComponentId reads through the context.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe ComponentMapHandle*
AllocComponentMapHandle(
    ComponentMapHandle*             c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Freeing this handle makes later FindComponentId calls on the same context throw, since the slot
/// then reads 0.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeComponentMapHandle(
    ComponentMapHandle*             c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Stores the dictionary by reference, so later additions to it are visible to FindComponentId
/// without calling Set again.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe ComponentMapHandle*
SetComponentMap(
    ComponentMapHandle*             c,
    Dictionary<ComponentInstance, int> t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Returns the dictionary, or null if none was set.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Dictionary<ComponentInstance, int>
GetComponentMap(
    ComponentMapHandle*             c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Dictionary<ComponentInstance, int>)target.Target;
}

/// <summary>
/// Same read as GetComponentMap; this is the one FindComponentId uses.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Dictionary<ComponentInstance, int>
PeekComponentMap(
    ComponentMapHandle*             c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Dictionary<ComponentInstance, int>)target.Target;
}
#endregion

#region CBridgePathedStorageObject functions implementations
/// <summary>
/// Empty handle for a pathed storage object, with the standard life cycle.
/// </summary>
[DebuggerStepThrough]
[SecuritySafeCritical]
internal static unsafe StorageObjectHandle*
AllocStorageObjectHandle(
    StorageObjectHandle*            c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Releases the storage-object handle and zeroes the slot.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe void
FreeStorageObjectHandle(
    StorageObjectHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Replaces the storage object referenced by an existing handle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe StorageObjectHandle*
SetStorageObject(
    StorageObjectHandle*            c,
    Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Casts the target back to PathedStorageObject; a null target yields null.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject
GetStorageObject(
    StorageObjectHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject)target.Target;
}

/// <summary>
/// Same read as GetStorageObject, with no change to the handle.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject
PeekStorageObject(
    StorageObjectHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject)target.Target;
}
#endregion

#region std::vector helper function implementations
/// <summary>
/// Zeroes the three words, leaving a vector with no buffer, which ClearSegmentVector recognizes by
/// word 0 being 0.
/// </summary>
internal static unsafe std.SegmentVector*
InitSegmentVector(
    std.SegmentVector*              c)
{
    *(int*)((uint)c + 0) = 0;
    *(int*)((uint)c + 4) = 0;
    *(int*)((uint)c + 8) = 0;
    return c;
}

/// <summary>
/// Frees the buffer only when word 0 is nonzero, then always zeroes all three words, so clearing an
/// already cleared or freshly initialized vector does nothing harmful.
/// </summary>
internal static unsafe void
ClearSegmentVector(
    std.SegmentVector*              c)
{
    if (*(int*)((uint)c + 0) != 0)
        {
        ReleaseContainerBase((std._Container_base0*)c);
        delete((void*)*(int*)((uint)c + 0));
        }
    *(int*)((uint)c + 0) = 0;
    *(int*)((uint)c + 4) = 0;
    *(int*)((uint)c + 8) = 0;
}
#endregion

#region CBridgeValueType functions implementations
/// <summary>
/// Empty handle that will hold a boxed value type.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe HandleSlot*
AllocValueTypeHandle(
    HandleSlot*                     c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Releases the value-type handle and zeroes the slot.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeValueTypeHandle(
    HandleSlot*                     c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// The struct arrives already boxed as System.ValueType, and the handle holds that box, so later
/// changes to the caller's original struct variable are not seen through it.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe HandleSlot*
SetValueTypeTarget(
    HandleSlot*                     c,
    System.ValueType t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}
#endregion

#region std::vector<Instance*, Alloc> helper function implementations
/// <summary>
/// Zeroes the begin, end and capacity-end words at offsets 0, 4 and 8, giving an empty container
/// with no storage.
/// </summary>
internal static unsafe std.NodeContainer*
InitHandleDeque(
    std.NodeContainer*              c)
{
    *(int*)((uint)c + 0) = 0;
    *(int*)((uint)c + 4) = 0;
    *(int*)((uint)c + 8) = 0;
    return c;
}

/// <summary>
/// Delegates teardown of the stored handles and storage to DestroyNodeContainer.
/// </summary>
internal static unsafe void
ClearHandleDeque(
    std.NodeContainer*              c)
{
    DestroyNodeContainer(c);
}

/// <summary>
/// Appends a copy of the handle at _Val to the end of the 4-byte-per-element container, growing it
/// by one slot through ReserveNodeContainer when end equals capacity end.
/// </summary>
internal static unsafe void
InsertHandle(
    std.NodeContainer*              c,
    NodePointer*                    _Val)
{
    uint _Last = *(uint*)((uint)c + 4);
    // This branch handles a source element that lies inside the container's own storage, which a
    // reserve could move.
    if ((uint)_Val < _Last && *(uint*)((uint)c + 0) <= (uint)_Val)
        {
        // The element index is taken before reserving so the source can be found again in the new
        // storage. For example, base 0x1000 and _Val 0x1008 give _Off 2, and after a move the
        // source is re-read at the new base plus 8.
        uint _Off = ((uint)_Val - *(uint*)((uint)c + 0)) >> 2;
        if (_Last == *(uint*)((uint)c + 8))
            ReserveNodeContainer(c, 1);
        NodePointer* _Dest = (NodePointer*)(*(uint*)((uint)c + 0) + _Off * 4);
        NodePointer* q = *(NodePointer**)((uint)c + 4);
        try
            {
            if (q != null)
                {
                IntPtr p4 = new IntPtr(*(int*)_Dest);
                GCHandle p5 = (GCHandle)p4;
                // Copies by allocating a fresh GCHandle to the same target, so each slot owns its
                // own handle and freeing one leaves the other valid.
                IntPtr p1 = (IntPtr)GCHandle.Alloc(p5.Target);
                *(int*)q = (int)p1.ToPointer();
                }
            }
        catch
            {
            // If handle allocation throws, the end pointer is not advanced and the exception
            // propagates.
            delete(q, q);
            throw;
            }
        *(int*)((uint)c + 4) += 4;
        }
    else
        {
        // For a source outside the container, _Val stays valid across the reserve, so it is read
        // directly.
        if (_Last == *(uint*)((uint)c + 8))
            ReserveNodeContainer(c, 1);
        NodePointer* p = *(NodePointer**)((uint)c + 4);
        try
            {
            if (p != null)
                {
                IntPtr p4 = new IntPtr(*(int*)_Val);
                GCHandle p5 = (GCHandle)p4;
                IntPtr p1 = (IntPtr)GCHandle.Alloc(p5.Target);
                *(int*)p = (int)p1.ToPointer();
                }
            }
        catch
            {
            delete(p, p);
            throw;
            }
        *(int*)((uint)c + 4) += 4;
        }
}

/// <summary>
/// Unlike the empty Alloc helpers, this creates the handle already holding the scene instance;
/// FreeSceneInstanceHandle releases it.
/// </summary>
internal static unsafe NodePointer*
AllocSceneInstanceHandle(
    NodePointer*                    c,
    Autodesk.Catalyst.Components.Display.Scene.Instance t)
{
    GCHandle target = GCHandle.Alloc(t);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Releases one element's handle and zeroes it, the inverse of AllocSceneInstanceHandle and of the
/// copy made in InsertHandle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeSceneInstanceHandle(
    NodePointer*                    c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// Copies the first word of the range, its begin position, into the result and returns the result
/// for chaining.
/// </summary>
internal static unsafe std.ShellIterator*
ReadBeginIterator(
    std.ShellRange*                 c,
    std.ShellIterator*              _Result)
{
    *(int*)_Result = *(int*)((uint)c + 0);
    return _Result;
}

/// <summary>
/// Copies the word at offset 4 into the result as the end position.
/// </summary>
internal static unsafe std.CounterB*
ReadEndIterator(
    std.MaxSizeProvider*            c,
    std.CounterB*                   _Result)
{
    *(int*)_Result = *(int*)((uint)c + 4);
    return _Result;
}

/// <summary>
/// True when the word at offset 8 is zero.
/// </summary>
internal static unsafe bool IsStreamEmpty(
    std.MaxSizeProvider*            c)
{
    return (*(int*)((uint)c + 8) == 0);
}
#endregion

#region CBridgeBitmap functions implementations
/// <summary>
/// Empty handle for a bitmap, filled by SetBitmap.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe BitmapHandle*
AllocBitmapHandle(
    BitmapHandle*                   c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Frees only the GCHandle; the Bitmap itself is not disposed here.
/// </summary>
[DebuggerStepThrough]
[SecurityCritical]
internal static unsafe void
FreeBitmapHandle(
    BitmapHandle*                   c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Holds the bitmap by reference, so the GDI+ image stays alive at least until the handle is freed
/// or retargeted.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe BitmapHandle*
SetBitmap(
    BitmapHandle*                   c,
    Bitmap                          t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Returns the stored bitmap, or null if none was set.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Bitmap
GetBitmap(
    BitmapHandle*                   c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Bitmap)target.Target;
}

/// <summary>
/// Same read as GetBitmap, leaving the handle untouched.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Bitmap
PeekBitmap(
    BitmapHandle*                   c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Bitmap)target.Target;
}
#endregion

#region CTemporaryFileImpl functions implementations
/// <summary>
/// Empty handle for a temporary-file object.
/// </summary>
[SecuritySafeCritical]
[DebuggerStepThrough]
internal static unsafe TemporaryFileHandle*
AllocTemporaryFileHandle(
    TemporaryFileHandle*            c)
{
    GCHandle target = GCHandle.Alloc(null);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Frees the handle only, without touching the temporary file.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeTemporaryFileHandle(
    TemporaryFileHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Replaces the temporary-file target of an existing handle.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe TemporaryFileHandle*
SetTemporaryFile(
    TemporaryFileHandle*            c,
    Autodesk.Catalyst.Components.Core.Utility.TemporaryFile t)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Target = t;
    return c;
}

/// <summary>
/// Casts the target back to TemporaryFile; a null target yields null.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Core.Utility.TemporaryFile
GetTemporaryFile(
    TemporaryFileHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Core.Utility.TemporaryFile)target.Target;
}

/// <summary>
/// Identical to GetTemporaryFile.
/// </summary>
[SecuritySafeCritical]
internal static unsafe Autodesk.Catalyst.Components.Core.Utility.TemporaryFile
PeekTemporaryFile(
    TemporaryFileHandle*            c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (Autodesk.Catalyst.Components.Core.Utility.TemporaryFile)target.Target;
}
#endregion

#region STL iterator helper function implementations
/// <summary>
/// Copies the list's first word, the node pointer it starts from, into the iterator.
/// </summary>
internal static unsafe std.EntryIterator*
CopyNodeIterator(
    std.EntryList*                  c,
    std.EntryIterator*              _Result)
{
    *(uint**)_Result = *(uint**)c;
    return _Result;
}

/// <summary>
/// Treats the word at offset 4 as the element count, so zero means empty.
/// </summary>
internal static unsafe bool IsNodeListEmpty(
    std.EntryList*                  c)
{
    return (*(int*)((uint)c + 4) == 0);
}

/// <summary>
/// The entry value sits 8 bytes past the node the iterator points to, and this returns its address,
/// not the value.
/// </summary>
internal static unsafe ComponentDefinitionEntry**
GetFirstEntryPointer(
    std.EntryIterator*              c)
{
    return (ComponentDefinitionEntry**)(*(uint*)((uint)c + 0) + 8);
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// Compares the positions the iterators hold, not the elements they refer to.
/// </summary>
internal static unsafe bool IsNotEqualCollection(
    std.CollectionIterator*         c,
    std.CollectionIterator*         _Right)
{
    return (!(*(int*)c == *(int*)_Right));
}
#endregion

#region STL iterator helper function implementations
/// <summary>
/// Returns the address 12 bytes past the node the iterator refers to.
/// </summary>
internal static unsafe std.ValueHolder*
GetEndPointer(
    std.CounterB*                   c)
{
    return (std.ValueHolder*)(*(uint*)((uint)c + 0) + 12);
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// Advances the iterator in place through AdvanceCounter and returns the same iterator for
/// chaining.
/// </summary>
internal static unsafe std.CounterB*
ResetIteratorList(
    std.CounterB*                   c)
{
    AdvanceCounter((std.CounterC*)c);
    return c;
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// Position comparison only, as in IsNotEqualCollection.
/// </summary>
internal static unsafe bool IsNotEqualList(
    std.SizeCounter*                c,
    std.SizeCounter*                _Right)
{
    return (!(*(int*)c == *(int*)_Right));
}
#endregion

#region CVectorStoryboard functions implementations
/// <summary>
/// Creates the handle already holding the list, by reference, so later changes to the list are
/// visible through GetStoryboardList.
/// </summary>
internal static unsafe StoryboardListHandle*
AllocStoryboardList(
    StoryboardListHandle*           c,
    List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard> t)
{
    GCHandle target = GCHandle.Alloc(t);
    *(int*)c = (int)(((IntPtr)target).ToPointer());
    return c;
}

/// <summary>
/// Releases the list handle and zeroes the slot; the list itself is left as it is.
/// </summary>
[SecurityCritical]
[DebuggerStepThrough]
internal static unsafe void
FreeStoryboardList(
    StoryboardListHandle*           c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    target.Free();
    *(int*)c = 0;
}

/// <summary>
/// Returns the same List instance given to AllocStoryboardList.
/// </summary>
[SecuritySafeCritical]
internal static unsafe List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard>
GetStoryboardList(
    StoryboardListHandle*           c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard>)target.Target;
}

/// <summary>
/// Same read as GetStoryboardList.
/// </summary>
[SecuritySafeCritical]
internal static unsafe List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard>
PeekStoryboardList(
    StoryboardListHandle*           c)
{
    IntPtr p = new IntPtr((int)*(int*)c);
    GCHandle target = (GCHandle)p;
    return (List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard>)target.Target;
}
#endregion

#region STL iterator helper function implementations
/// <summary>
/// Copies the word at offset 4 into the result iterator.
/// </summary>
internal static unsafe std.CounterD*
ReadLastIterator(
    std.SizeLimit*                  c,
    std.CounterD*                   _Result)
{
    *(int*)_Result = *(int*)((uint)c + 4);
    return _Result;
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// True when the two iterators hold different positions.
/// </summary>
internal static unsafe bool IsNotEqualSet(
    std.SizeCounterB*               c,
    std.SizeCounterB*               _Right)
{
    return (!(*(int*)c == *(int*)_Right));
}
#endregion

#region STL algorithm helper function implementations
/// <summary>
/// Returns the address of the value stored 8 bytes past the node the iterator points to, as
/// GetFirstEntryPointer does.
/// </summary>
internal static unsafe ShellInfo**
GetShellInfoPointer(
    std.ShellIterator*              c)
{
    return (ShellInfo**)(*(uint*)((uint)c + 0) + 8);
}
#endregion
} /* End of class Module1 */
