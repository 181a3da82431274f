/*
 * Turns storyboards, sequence entries and component instances from an export context into
 * animation export data, using helpers that read and write native structures as raw memory at
 * fixed byte offsets. ExportStoryboards resets the exporter's two trait layer stacks, exports each
 * storyboard, then clears the name storage. ExportSequenceEntry exports the entry at the front of
 * a sequence and reports how many entries it used, while ExportComponentInstance folds an
 * instance's traits into a new instance record added to a view. The exporter keeps shared state in
 * managed objects held through GC handles at offsets 16, 20 and 24, and in name storage at offset
 * 28, so those handles must be allocated before they are targeted or read. The vector-style
 * helpers assume a layout of three words (begin, end and capacity addresses) with 4-byte element
 * slots.
 */
using DWFCore;
using DWFToolkit;
using std;
using System;
using System.Collections.Generic;

internal partial class Module1
{
    /// <summary>
    /// Copies the pointer in _Val into the slot at _Ptr when that slot is not null. The flag is set
    /// only after the copy, so the finally block deletes the slot memory only if the copy threw
    /// before completing. The c argument is never read.
    /// </summary>
    internal static unsafe void AssignWithRollback(std.bff* c, DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
        DWFMarkupObject** target = _Ptr;
        void* memory = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *_Ptr = *_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, memory);
            }
        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe DWFMarkupObject** Identity(DWFMarkupObject** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Behaves like AssignWithRollback, except that the rollback deletes through _Ptr directly
    /// instead of a saved copy; both refer to the same slot.
    /// </summary>
    internal static unsafe void AssignWithRollbackAlt(std.bff* c, DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
        DWFMarkupObject** target = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *_Ptr = *_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, _Ptr);
            }
        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe DWFMarkupObject** IdentityPointer(DWFMarkupObject** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Moves the pointer range [_First, _Last) to _Dest with memmove, so overlapping ranges are
    /// handled, and returns the address just past the last moved slot. The byte count is the
    /// distance rounded down to whole 4-byte slots. For three slots the distance is 12, 12 &gt;&gt;
    /// 2 is 3, and 3 * 4 is 12, so the result is _Dest + 12. The allocator argument is unused.
    /// </summary>
    internal static unsafe DWFMarkupObject** MoveRange(DWFMarkupObject** _First, DWFMarkupObject** _Last, DWFMarkupObject** _Dest, std.bff* _Al)
    {
        uint num = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        return (DWFMarkupObject**)((byte*)memmove(_Dest, _First, num) + num);
    }

    /// <summary>
    /// Returns a default tag and ignores both pointers; the tag only selects the overloads that
    /// accept it.
    /// </summary>
    internal static unsafe std._Scalar_ptr_iterator_tag CreateScalarIteratorTag(DWFMarkupObject** c, DWFMarkupObject** e)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Has no body, so a range passed here is left as it is, both the slots and whatever they point
    /// to.
    /// </summary>
    internal static unsafe void ReleaseRange(DWFMarkupObject** _First, DWFMarkupObject** _Last, std.bff* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Uses the same rollback pattern as AssignWithRollback, without the unused allocator argument.
    /// </summary>
    internal static unsafe void AssignWithRollbackSimple(DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
        DWFMarkupObject** target = _Ptr;
        void* memory = _Ptr;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *_Ptr = *_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, memory);
            }
        }
    }

    /// <summary>
    /// Ignores its argument and always returns null.
    /// </summary>
    internal static unsafe DWFMarkupObject** NullPointer(DWFMarkupObject** c)
    {
        return null;
    }

    /// <summary>
    /// Matches MoveRange apart from the extra unused pointer and tag arguments. The byte count is
    /// rounded down to whole 4-byte slots, and the returned address is _Dest plus that count.
    /// </summary>
    internal static unsafe DWFMarkupObject** MoveRangeTagged(DWFMarkupObject** _First, DWFMarkupObject** _Last, DWFMarkupObject** _Dest, std.bff* _Al, DWFMarkupObject** _Unused, std._Scalar_ptr_iterator_tag tag)
    {
        uint num = (uint)((((byte*)_Last - (byte*)_First) >> 2) * 4);
        return (DWFMarkupObject**)((byte*)memmove(_Dest, _First, num) + num);
    }

    /// <summary>
    /// Releases the string whose handle is stored in the wrapper's first word; that word is not
    /// cleared afterwards.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* c)
    {
        SysFreeString(*(int*)c);
    }

    /// <summary>
    /// A null source stores 0, which leaves the wrapper empty. Otherwise a copy of the source is
    /// allocated and stored before it is checked. A null allocation result is raised as an error
    /// through ThrowAtlError with the given code. Returns the same wrapper so calls can be chained.
    /// </summary>
    internal static unsafe ATL.CComBSTR* SetBstrFromString(ATL.CComBSTR* c, char* pSrc)
    {
        if (pSrc == null)
            *(int*)c = 0;
        else
        {
            char* ptr = SysAllocString(pSrc);
            *(char**)c = ptr;
            if (ptr == null)
            {
                ThrowAtlError(unchecked((int)2147024882u));
            }
        }
        return c;
    }

    /// <summary>
    /// Zeroes all three words so the container starts with no buffer and no elements.
    /// </summary>
    internal static unsafe std.bfd* ResetContainer(std.bfd* c)
    {
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
        return c;
    }

    /// <summary>
    /// A non-zero first word means a buffer is owned, so only then is the base released and the
    /// buffer deleted. The words are zeroed afterwards, so a second call or a later reuse sees an
    /// empty container instead of a freed buffer.
    /// </summary>
    internal static unsafe void ReleaseContainer(std.bfd* c)
    {
        if (*(int*)c != 0)
        {
            ReleaseContainerBase((std._Container_base0*)c);
            delete(*(void**)c);
        }
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
    }

    /// <summary>
    /// Copies the begin address (first word) into the iterator e and returns e.
    /// </summary>
    internal static unsafe std.bfk* GetFirstIterator(std.bfd* c, std.bfk* e)
    {
        *(int*)e = *(int*)c;
        return e;
    }

    /// <summary>
    /// Copies the end address (second word) into e and returns e.
    /// </summary>
    internal static unsafe std.bfk* GetLastIterator(std.bfd* c, std.bfk* e)
    {
        *(int*)e = *(int*)((byte*)c + 4);
        return e;
    }

    /// <summary>
    /// Reads the stream pointer held at byte offset 8; GetBufferOutputStream reads the same word.
    /// </summary>
    internal unsafe static DWFBufferOutputStream* GetOutputStream(bfl* c)
    {
        return *(DWFBufferOutputStream**)((byte*)c + 8);
    }

    /// <summary>
    /// Returns true when the word at offset 8 is zero, meaning no stream pointer is held.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsOutputStreamNull(bfl* c)
    {
        return *(int*)((byte*)c + 8) == 0;
    }

    internal unsafe static DWFBufferOutputStream* GetBufferOutputStream(bfl* c)
    {
        return *(DWFBufferOutputStream**)((byte*)c + 8);
    }

    /// <summary>
    /// Reads the serializer pointer held at byte offset 8; GetXmlSerializerAlt returns the same
    /// word.
    /// </summary>
    internal unsafe static DWFXMLSerializer* GetXmlSerializer(bfm* c)
    {
        return *(DWFXMLSerializer**)((byte*)c + 8);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsXmlSerializerNull(bfm* c)
    {
        return *(int*)((byte*)c + 8) == 0;
    }

    internal unsafe static DWFXMLSerializer* GetXmlSerializerAlt(bfm* c)
    {
        return *(DWFXMLSerializer**)((byte*)c + 8);
    }

    /// <summary>
    /// Returns the address the iterator currently holds.
    /// </summary>
    internal unsafe static DWFMarkupObject** GetFirstPointer(std.bfn* c)
    {
        return *(DWFMarkupObject***)c;
    }

    /// <summary>
    /// Compares the two iterators' stored addresses.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotEqualIterator(std.bfn* c, std.bfn* _Right)
    {
        return *(int*)c != *(int*)_Right;
    }

    /// <summary>
    /// Does the same work as ReleaseContainer: it frees the buffer only when one is held, then
    /// zeroes all three words.
    /// </summary>
    internal unsafe static void ReleaseContainerAlt(std.bfd* c)
    {
        if (*(int*)c != 0)
        {
            ReleaseContainerBase((std._Container_base0*)c);
            delete(*(void**)c);
        }
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
    }

    /// <summary>
    /// Zeroes begin, end and capacity; the allocator argument is not used.
    /// </summary>
    internal unsafe static std.bfo* InitContainer(std.bfo* c, std.bff* _Al)
    {
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
        return c;
    }

    /// <summary>
    /// Has no body, so the container's words are left unchanged.
    /// </summary>
    internal unsafe static void NoOpRelease(std.bfo* c)
    {
    }

    internal unsafe static std.bff* GetAllocator(std.bff* c)
    {
        return c;
    }

    /// <summary>
    /// Returns c unchanged; the source e is ignored.
    /// </summary>
    internal unsafe static std.bff* AssignAllocator(std.bff* c, std.bff* e)
    {
        return c;
    }

    /// <summary>
    /// Moves the iterator forward by one 4-byte pointer slot.
    /// </summary>
    internal unsafe static std.bfn* AdvanceIterator(std.bfn* c)
    {
        *(int*)c += 4;
        return c;
    }

    /// <summary>
    /// Returns true when both iterators hold the same address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsEqualIterator(std.bfn* c, std.bfn* _Right)
    {
        return *(int*)c == *(int*)_Right;
    }

    /// <summary>
    /// Stores _Parg as the iterator's position; the container argument is ignored.
    /// </summary>
    internal unsafe static std.bfk* InitIteratorFromPointer(std.bfk* c, DWFMarkupObject** _Parg, std._Container_base0* _Pvector)
    {
        *(DWFMarkupObject***)c = _Parg;
        return c;
    }

    internal unsafe static std.bfn* InitIteratorFromPointerAlt(std.bfn* c, DWFMarkupObject** _Parg, std._Container_base0* _Pvector)
    {
        *(DWFMarkupObject***)c = _Parg;
        return c;
    }

    /// <summary>
    /// Has no body; neither iterator is changed.
    /// </summary>
    internal unsafe static void ClearIterator(std.bfn* c, std.bfn* e)
    {
    }

    /// <summary>
    /// Returns the address of the string embedded at byte offset 264, not a copy, so writes through
    /// it change the container.
    /// </summary>
    internal unsafe static DWFString* GetPropertyContainerString(DWFPropertyContainer* c)
    {
        return (DWFString*)((byte*)c + 264);
    }

    /// <summary>
    /// The node accessors use this layout: index at 0, name at 8, description at 72, title at 104,
    /// child list at 232, initial view at 248, resource at 252, instruction resource at 256, parent
    /// at 260, ticks per second at 264 and tick count at 268. Returns the embedded name's address.
    /// </summary>
    internal unsafe static DWFString* GetNameString(AnimationDataNode* c)
    {
        return (DWFString*)((byte*)c + 8);
    }

    /// <summary>
    /// Returns the stored view pointer, which may be null; HasInitialView checks for that.
    /// </summary>
    internal unsafe static CViewData* GetInitialView(AnimationDataNode* c)
    {
        return *(CViewData**)((byte*)c + 248);
    }

    internal unsafe static DWFString* GetDescriptionString(AnimationDataNode* c)
    {
        return (DWFString*)((byte*)c + 72);
    }

    /// <summary>
    /// Assigns through AssignDWFString into the embedded title instead of overwriting raw bytes, so
    /// the string's own assignment handling applies.
    /// </summary>
    internal unsafe static void SetTitleString(AnimationDataNode* c, DWFString* text)
    {
        AssignDWFString((DWFString*)((byte*)c + 104), text);
    }

    internal unsafe static DWFString* GetTitleString(AnimationDataNode* c)
    {
        return (DWFString*)((byte*)c + 104);
    }

    /// <summary>
    /// Returns the address of the embedded child list, which InsertNode, GetNodeCount and the other
    /// list helpers below operate on.
    /// </summary>
    internal unsafe static std.bgf* GetChildCollection(AnimationDataNode* c)
    {
        return (std.bgf*)((byte*)c + 232);
    }

    internal unsafe static DWFResource* GetResource(AnimationDataNode* c)
    {
        return *(DWFResource**)((byte*)c + 252);
    }

    /// <summary>
    /// The index occupies the node's first word.
    /// </summary>
    internal unsafe static void SetIndex(AnimationDataNode* c, int index)
    {
        *(int*)c = index;
    }

    internal unsafe static void SetInitialView(AnimationDataNode* c, CViewData* pInitialView)
    {
        *(CViewData**)((byte*)c + 248) = pInitialView;
    }

    internal unsafe static void SetResource(AnimationDataNode* c, DWFResource* resource)
    {
        *(DWFResource**)((byte*)c + 252) = resource;
    }

    /// <summary>
    /// Stores only the pointer; the parent's own child list is not updated here.
    /// </summary>
    internal unsafe static void SetParent(AnimationDataNode* c, AnimationDataNode* parent)
    {
        *(AnimationDataNode**)((byte*)c + 260) = parent;
    }

    internal unsafe static DWFResource* GetInstructionResource(AnimationDataNode* c)
    {
        return *(DWFResource**)((byte*)c + 256);
    }

    internal unsafe static void SetInstructionResource(AnimationDataNode* c, DWFResource* instructionResource)
    {
        *(DWFResource**)((byte*)c + 256) = instructionResource;
    }

    /// <summary>
    /// SetDuration reads this field, so set it before SetDuration to control the tick rate.
    /// </summary>
    internal unsafe static void SetTicksPerSecond(AnimationDataNode* c, int ticksPerSecond)
    {
        *(int*)((byte*)c + 264) = ticksPerSecond;
    }

    internal unsafe static int GetTicksPerSecond(AnimationDataNode* c)
    {
        return *(int*)((byte*)c + 264);
    }

    internal unsafe static void SetTickCount(AnimationDataNode* c, int tickCount)
    {
        *(int*)((byte*)c + 268) = tickCount;
    }

    internal unsafe static int GetTickCount(AnimationDataNode* c)
    {
        return *(int*)((byte*)c + 268);
    }

    /// <summary>
    /// Converts a duration into a tick count using the ticks-per-second field, first replacing a
    /// zero or negative rate with 10. For example, rate 0 and duration 2.5 become rate 10 and 25
    /// ticks, while rate 30 and duration 1.5 give 45. The int cast truncates toward zero.
    /// </summary>
    internal unsafe static void SetDuration(AnimationDataNode* c, double duration)
    {
        if (*(int*)((byte*)c + 264) <= 0)
        {
            *(int*)((byte*)c + 264) = 10;
        }
        *(int*)((byte*)c + 268) = (int)(*(int*)((byte*)c + 264) * duration);
    }

    /// <summary>
    /// Reads the view word at offset 248. If it is zero, the method returns false without calling
    /// IsViewSet; otherwise IsViewSet decides.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool HasInitialView(AnimationDataNode* c)
    {
        uint num = (uint)(*(int*)((byte*)c + 248));
        if (0U == num)
        {
            return false;
        }
        return IsViewSet(num);
    }

    /// <summary>
    /// Destroys the node's contents, then frees its memory only when bit 0 of e is set. With e = 0
    /// the storage stays with the caller; with e = 1 it is released. Returns the node's address
    /// either way.
    /// </summary>
    internal unsafe static void* DisposeNode(AnimationDataNode* c, uint e)
    {
        DestroyAnimationDataNode(c);
        if ((e & 1U) != 0U)
        {
            delete(c);
        }
        return c;
    }

    /// <summary>
    /// A null context does nothing. BeginExport runs first. The trait layer stacks behind the
    /// handles at offsets 16 and 20 are then replaced with new ones, so both handles must already
    /// be allocated. Each storyboard is exported with a null parent, and the name storage at offset
    /// 28 is cleared once all of them are done.
    /// </summary>
    internal unsafe static void ExportStoryboards(CDWFAnimationExporter* c, CHoopsExporterContext* pContext)
    {
        if (null != pContext)
        {
            BeginExport(c);
            SetHandleTarget((TraitLayerHandle*)((byte*)c + 16), new Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance));
            SetHandleTarget((TraitLayerHandle*)((byte*)c + 20), new Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance));
            List<Autodesk.Catalyst.Components.Framework.Objects.Storyboard>.Enumerator enumerator = GetStoryboards(pContext).GetEnumerator();
            while (enumerator.MoveNext())
            {
                Autodesk.Catalyst.Components.Framework.Objects.Storyboard current = enumerator.Current;
                ExportStoryboard(c, pContext, current, null);
            }
            ClearNameStorage((std.bgl*)((byte*)c + 28));
        }
    }

    /// <summary>
    /// Returns how many leading entries were consumed, so the caller can advance by that amount. A
    /// storyboard entry is exported and counts as 1. A snapshot entry whose snapshot exists but is
    /// hidden is skipped and counts as 1. A snapshot followed by a non-null second entry is
    /// exported with its look-ahead, returning 2 when the second entry is a transition and 1
    /// otherwise. A snapshot with no second entry, or any other entry type, is not exported and
    /// returns 1.
    /// </summary>
    internal unsafe static int ExportSequenceEntry(CDWFAnimationExporter* c, CHoopsExporterContext* pContext, Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry firstSequenceEntry, Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry secondSequenceEntry, Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry thirdSequenceEntry, Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry fourthSequenceEntry, AnimationDataNode* parent)
    {
        Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry storyboardSequenceEntry = firstSequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
        if (null != storyboardSequenceEntry)
        {
            ExportStoryboardEntry(c, pContext, storyboardSequenceEntry, parent);
            return 1;
        }
        Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry snapshotSequenceEntry = firstSequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry;
        if (null != snapshotSequenceEntry)
        {
            if (null != snapshotSequenceEntry.Snapshot && !snapshotSequenceEntry.Snapshot.Visible)
            {
                return 1;
            }
            if (null != firstSequenceEntry && null != secondSequenceEntry)
            {
                Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry transitionSequenceEntry = secondSequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry;
                Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry snapshotSequenceEntry2 = null;
                // The third and fourth entries are optional look-ahead. A missing entry, or one of
                // the wrong type, becomes null through the as casts.
                if (null != thirdSequenceEntry)
                {
                    snapshotSequenceEntry2 = (thirdSequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry);
                }
                Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry transitionSequenceEntry2 = null;
                if (null != fourthSequenceEntry)
                {
                    transitionSequenceEntry2 = (fourthSequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry);
                }
                ExportSnapshotEntry(c, pContext, snapshotSequenceEntry, transitionSequenceEntry, snapshotSequenceEntry2, transitionSequenceEntry2, parent);
                return (transitionSequenceEntry == null) ? 1 : 2;
            }
        }
        return 1;
    }

    /// <summary>
    /// Takes the incoming transition when one is present. The next snapshot and its transition are
    /// used only when both entries are present, so a next snapshot with no transition after it is
    /// dropped. Nothing is exported when the current entry has no snapshot.
    /// </summary>
    internal unsafe static void ExportSnapshotEntry(CDWFAnimationExporter* c, CHoopsExporterContext* pContext, Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry currentSnapshotEntry, Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry currentTransitionEntry, Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry nextSnapshotEntry, Autodesk.Catalyst.Components.Framework.Objects.TransitionSequenceEntry nextTransitionEntry, AnimationDataNode* parent)
    {
        Autodesk.Catalyst.Components.Framework.Objects.Transition transition = null;
        Autodesk.Catalyst.Components.Framework.Objects.Snapshot snapshot = null;
        Autodesk.Catalyst.Components.Framework.Objects.Transition transition2 = null;
        Autodesk.Catalyst.Components.Framework.Objects.Snapshot snapshot2 = currentSnapshotEntry.Snapshot;
        if (null != currentTransitionEntry)
        {
            transition = currentTransitionEntry.Transition;
        }
        if (null != nextSnapshotEntry && null != nextTransitionEntry)
        {
            snapshot = nextSnapshotEntry.Snapshot;
            transition2 = nextTransitionEntry.Transition;
        }
        if (null != snapshot2)
        {
            ExportSnapshot(c, pContext, snapshot2, transition, snapshot, transition2, parent);
        }
    }

    /// <summary>
    /// Builds an instance record for compInst from its traits and adds it to viewData. A null
    /// context, instance or view does nothing.
    /// </summary>
    internal unsafe static void ExportComponentInstance(CDWFAnimationExporter* c, CHoopsExporterContext* pContext, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance compInst, List<Autodesk.Catalyst.Components.Interfaces.Traits.ITrait> traits, CViewData* viewData)
    {
        if (null != pContext)
        {
            if (null != compInst)
            {
                if (null != viewData)
                {
                    // Allocates 136 bytes and constructs the record in place. The flag makes the
                    // finally block free the raw memory only when construction throws.
                    CInstanceInfo* memory = (CInstanceInfo*)@new(136u);
                    CInstanceInfo* ptr;
                    bool constructed = false;
                    try
                    {
                        if (memory != null)
                        {
                            ptr = ConstructInstanceInfo(memory);
                        }
                        else
                        {
                            ptr = null;
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete(memory);
                        }
                    }
                    SetComponentInstance(ptr, compInst);
                    Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait transformationTrait = null;
                    Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait scalingTrait = null;
                    Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait materialTrait = null;
                    Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait visibleTrait = null;
                    Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait opacityTrait = null;
                    bool flag = false;
                    // A single pass sorts the traits by type; when a type appears more than once,
                    // the last occurrence wins. Only the visibility trait raises the flag, which
                    // records that visibility was given explicitly.
                    List<Autodesk.Catalyst.Components.Interfaces.Traits.ITrait>.Enumerator enumerator = traits.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        Autodesk.Catalyst.Components.Interfaces.Traits.ITrait current = enumerator.Current;
                        Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait transformationTrait2 = current as Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.TransformationTrait;
                        if (null != transformationTrait2)
                        {
                            transformationTrait = transformationTrait2;
                            continue;
                        }
                        Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait scalingTrait2 = current as Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.ScalingTrait;
                        if (null != scalingTrait2)
                        {
                            scalingTrait = scalingTrait2;
                            continue;
                        }
                        Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait materialTrait2 = current as Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.MaterialTrait;
                        if (null != materialTrait2)
                        {
                            materialTrait = materialTrait2;
                            continue;
                        }
                        Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait opacityTrait2 = current as Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.OpacityTrait;
                        if (null != opacityTrait2)
                        {
                            opacityTrait = opacityTrait2;
                            continue;
                        }
                        Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait visibleTrait2 = current as Autodesk.Catalyst.Components.Model.Traits.ComponentInstanceTraits.VisibleTrait;
                        if (null != visibleTrait2)
                        {
                            visibleTrait = visibleTrait2;
                            flag = true;
                        }
                    }
                    // The stored matrix is the transformation multiplied by the scaling, with
                    // identity used when there is no scaling. A scaling trait without a
                    // transformation trait sets no matrix.
                    if (null != transformationTrait)
                    {
                        Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix3d = default(Autodesk.Catalyst.Components.Core.Math.Matrix3d);
                        matrix3d.makeIdentity();
                        Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix3d2 = default(Autodesk.Catalyst.Components.Core.Math.Matrix3d);
                        matrix3d2.makeIdentity();
                        matrix3d = transformationTrait.Value;
                        if (null != scalingTrait)
                        {
                            matrix3d2 = scalingTrait.Value;
                        }
                        Autodesk.Catalyst.Components.Core.Math.Matrix3d matrix3d3 = matrix3d * matrix3d2;
                        SetMatrix(ptr, matrix3d3);
                    }
                    // A material is written when there is a material trait, or when an opacity
                    // trait is below 1. An opacity of 1 or more with no material trait writes
                    // none.
                    if (null != materialTrait || (null != opacityTrait && opacityTrait.Value < 1f))
                    {
                        Autodesk.Catalyst.Components.Interfaces.Core.Material material = null;
                        if (null != materialTrait)
                        {
                            material = materialTrait.Value;
                        }
                        else
                        {
                            // Without a material trait, the code falls back to the first non-null
                            // mesh material in the definition's active body. Any missing link in
                            // that chain leaves material null, and nothing is written.
                            Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition child = compInst.Child;
                            if (null != child)
                            {
                                Autodesk.Catalyst.Components.Body.Objects.Bodies bodies = child.Bodies;
                                if (null != bodies)
                                {
                                    Autodesk.Catalyst.Components.Body.Objects.Body body = bodies.ActiveBody();
                                    if (null != body)
                                    {
                                        Autodesk.Catalyst.Components.Body.Objects.Meshes meshes = body.Meshes;
                                        if (null != meshes)
                                        {
                                            IEnumerator<Autodesk.Catalyst.Components.Body.Objects.Mesh> enumerator2 = ((IEnumerable<Autodesk.Catalyst.Components.Body.Objects.Mesh>)meshes).GetEnumerator();
                                            try
                                            {
                                                while (enumerator2.MoveNext())
                                                {
                                                    Autodesk.Catalyst.Components.Body.Objects.Mesh current2 = enumerator2.Current;
                                                    material = current2.Material;
                                                    if (null != material)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                if (enumerator2 != null)
                                                {
                                                    enumerator2.Dispose();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The opacity trait's value is passed when present; otherwise 1 is used.
                        // For example, opacity 0.4 with a mesh material calls
                        // SetInstanceMaterial(ptr, material, 0.4).
                        if (null != material)
                        {
                            if (null != opacityTrait)
                            {
                                SetInstanceMaterial(ptr, material, opacityTrait.Value);
                            }
                            else
                            {
                                SetInstanceMaterial(ptr, material, 1f);
                            }
                        }
                    }
                    if (flag)
                    {
                        // visibleTrait is non-null here, because flag is set only together with
                        // it.
                        SetVisibility(ptr, visibleTrait.Value);
                    }
                    // The record is added even when no trait applied, so every instance that gets
                    // this far has a record in the view.
                    AddViewInstance(viewData, ptr);
                }
            }
        }
    }

    /// <summary>
    /// Appends instance to the list behind the handle at offset 24 only when IsComponentInstanceNew
    /// returns false, which happens when the instance is not already in the list. The list
    /// therefore holds no duplicates.
    /// </summary>
    internal unsafe static void AddComponentInstance(CDWFAnimationExporter* c, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance)
    {
        if (!IsComponentInstanceNew(c, instance))
        {
            GetNodeListHandleTarget((NodeListHandle*)((byte*)c + 24)).push_back(instance);
        }
    }

    /// <summary>
    /// Returns true when instance is already in the list. FindInstance searches from offset 0 up to
    /// the current size, and any result other than the end position counts as found. In a list of
    /// 3, a returned offset of 1 gives true, while a returned offset of 3 equals end and gives
    /// false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsComponentInstanceNew(CDWFAnimationExporter* c, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance)
    {
        CDWFAnimationExporter* ptr = (CDWFAnimationExporter*)((byte*)c + 24);
        cliext.impl.bfs container = GetNodeListHandleTarget((NodeListHandle*)ptr);
        cliext.bfw end = default(cliext.bfw);
        end._Mycont = container;
        end._Myoffset = container._Mysize;
        cliext.impl.bfs rangeContainer = GetNodeListHandleTarget((NodeListHandle*)ptr);
        cliext.bfw last = default(cliext.bfw);
        last._Mycont = rangeContainer;
        last._Myoffset = rangeContainer._Mysize;
        cliext.bfw first = default(cliext.bfw);
        first._Mycont = GetNodeListHandleTarget((NodeListHandle*)ptr);
        first._Myoffset = 0;
        cliext.bfw found = FindInstance(first, last, ref instance);
        return !found.equal_to(ref end);
    }

    /// <summary>
    /// Erases from offset 0 for the full size, emptying the tracked instance list.
    /// </summary>
    internal unsafe static void ClearComponentInstances(CDWFAnimationExporter* c)
    {
        cliext.impl.bfs container = GetNodeListHandleTarget((NodeListHandle*)((byte*)c + 24));
        container.erase_n(0, container._Mysize);
    }

    /// <summary>
    /// Clears the same name storage that ExportStoryboards clears at the end of a run.
    /// </summary>
    internal unsafe static void ClearStorage(CDWFAnimationExporter* c)
    {
        ClearNameStorage((std.bgl*)((byte*)c + 28));
    }

    /// <summary>
    /// Appends name to the storage at offset 28.
    /// </summary>
    internal unsafe static void AddName(CDWFAnimationExporter* c, std.oq* name)
    {
        PushBackName(GetNameStorage((std.bgl*)((byte*)c + 28)), name);
    }

    /// <summary>
    /// Converts the matrix to a quaternion and returns true if any component differs from (0, 0, 0,
    /// 1) beyond the default tolerance. The boxed value must be a Matrix3d, or the unboxing cast
    /// throws.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool HasNonDefaultTransform(CDWFAnimationExporter* c, System.ValueType matrix)
    {
        Autodesk.Catalyst.Components.Core.Math.Quatd left = new Autodesk.Catalyst.Components.Core.Math.Quatd((Autodesk.Catalyst.Components.Core.Math.Matrix3d)matrix);
        return !Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(left.X, 0.0) || !Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(left.Y, 0.0) || !Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(left.Z, 0.0) || !Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol.isEqual(left.W, 1.0);
    }

    /// <summary>
    /// Delegates to AssignString and returns its result.
    /// </summary>
    internal unsafe static std.oq* ForwardAssign(std.oq* c, std.oq* _Right)
    {
        return AssignString(c, _Right);
    }

    /// <summary>
    /// Counts 16-bit characters up to the terminating zero and assigns exactly that many. "abc"
    /// gives length 3, and an empty string skips the loop and assigns length 0.
    /// </summary>
    internal unsafe static std.oq* AssignFromCString(std.oq* c, char* _Ptr)
    {
        char* ptr = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                ptr++;
            }
            while (*(short*)ptr != 0);
        }
        uint length = (uint)(ptr - _Ptr);
        return AssignChars(c, _Ptr, length);
    }

    /// <summary>
    /// Returns true when the word at byte offset 16 is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsEmptyBuffer(std.oq* c)
    {
        return *(int*)((byte*)c + 16) == 0;
    }

    /// <summary>
    /// Zeroes begin, end and capacity so the node list starts empty.
    /// </summary>
    internal unsafe static std.bgf* InitNodeList(std.bgf* c)
    {
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
        return c;
    }

    /// <summary>
    /// Frees the buffer only when the begin word is non-zero, then zeroes all three words so
    /// repeated calls do no further freeing.
    /// </summary>
    internal unsafe static void ReleaseNodeList(std.bgf* c)
    {
        if (*(int*)c != 0)
        {
            ReleaseContainerBase((std._Container_base0*)c);
            delete(*(void**)c);
        }
        *(int*)c = 0;
        *(int*)((byte*)c + 4) = 0;
        *(int*)((byte*)c + 8) = 0;
    }

    /// <summary>
    /// Each begin or end helper copies the first or second word into the caller's iterator and
    /// returns it; the Alt versions differ only in the iterator type.
    /// </summary>
    internal unsafe static std.bgh* GetBeginIterator(std.bgf* c, std.bgh* e)
    {
        *(int*)e = *(int*)c;
        return e;
    }

    internal unsafe static std.bgd* GetBeginIteratorAlt(std.bgf* c, std.bgd* e)
    {
        *(int*)e = *(int*)c;
        return e;
    }

    internal unsafe static std.bgh* GetEndIterator(std.bgf* c, std.bgh* e)
    {
        *(int*)e = *(int*)((byte*)c + 4);
        return e;
    }

    internal unsafe static std.bgd* GetEndIteratorAlt(std.bgf* c, std.bgd* e)
    {
        *(int*)e = *(int*)((byte*)c + 4);
        return e;
    }

    /// <summary>
    /// The element count is the byte distance divided by 4. With begin at 0x100 and end at 0x10C,
    /// the distance is 12 bytes, which is 3 nodes.
    /// </summary>
    internal unsafe static uint GetNodeCount(std.bgf* c)
    {
        return (uint)((*(int*)((byte*)c + 4) - *(int*)c) >> 2);
    }

    /// <summary>
    /// Equal begin and end words mean the list has no nodes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNodeListEmpty(std.bgf* c)
    {
        return *(int*)c == *(int*)((byte*)c + 4);
    }

    /// <summary>
    /// Appends the node pointer found at _Val, growing capacity first when the end word equals the
    /// capacity word.
    /// </summary>
    internal unsafe static void InsertNode(std.bgf* c, AnimationDataNode** _Val)
    {
        uint num = (uint)(*(int*)((byte*)c + 4));
        // Checks whether _Val points inside the list's own storage [begin, end). If it does,
        // growing the list could move the buffer and leave _Val pointing at old memory.
        byte b = ((uint)_Val < num && (uint)(*(int*)c) <= (uint)_Val) ? ((byte)1) : ((byte)0);
        if (b != 0)
        {
            // Saves the position as an index before ReserveNodeListCapacity may change begin. For
            // example, _Val at begin + 8 gives index 2.
            int index = ((int)_Val - *(int*)c) >> 2;
            if (*(int*)((byte*)c + 8) == (int)num)
            {
                ReserveNodeListCapacity(c, 1u);
            }
            // Begin is read again after the reserve call, so the saved index is applied to the
            // current buffer.
            AnimationDataNode** ptr2 = *(AnimationDataNode***)c + index;
            AnimationDataNode** target = *(AnimationDataNode***)((byte*)c + 4);
            AnimationDataNode** ptr3 = target;
            bool flag = false;
            try
            {
                if (target != null)
                {
                    *target = *ptr2;
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    delete(ptr3, target);
                }
            }
            *(int*)((byte*)c + 4) += 4;
        }
        else
        {
            // The value lies outside the list, so it can be read directly after growing.
            if (*(int*)((byte*)c + 8) == (int)num)
            {
                ReserveNodeListCapacity(c, 1u);
            }
            void* memory = *(void**)((byte*)c + 4);
            AnimationDataNode** ptr3 = (AnimationDataNode**)memory;
            bool flag = false;
            try
            {
                if (memory != null)
                {
                    *(AnimationDataNode**)memory = *_Val;
                }
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    delete(ptr3, memory);
                }
            }
            *(int*)((byte*)c + 4) += 4;
        }
    }

    /// <summary>
    /// Returns the node address the iterator holds.
    /// </summary>
    internal unsafe static AnimationDataNode** GetNodeBegin(std.bgd* c)
    {
        return *(AnimationDataNode***)c;
    }

    /// <summary>
    /// Compares the two iterators' stored addresses.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal unsafe static bool IsNotEqualNodeIterator(std.bgd* c, std.bgd* _Right)
    {
        return *(int*)c != *(int*)_Right;
    }

    /// <summary>
    /// Creates a GC handle with no target and stores its value in the handle word, so
    /// SetHandleTarget can later point it at a trait layer stack. Pair each call with FreeHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static TraitLayerHandle* AllocateHandle(TraitLayerHandle* c)
    {
        IntPtr value = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(void**)c = value.ToPointer();
        return c;
    }

    /// <summary>
    /// Frees the GC handle and zeroes the word; the handle must not be targeted or read again until
    /// AllocateHandle runs.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeHandle(TraitLayerHandle* c)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)c);
        handle.Free();
        *(int*)c = 0;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored word and retargets it to t, which keeps t reachable
    /// for as long as the handle lives.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static TraitLayerHandle* SetHandleTarget(TraitLayerHandle* c, Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack t)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)c);
        handle.Target = t;
        return c;
    }

    /// <summary>
    /// Returns the handle's current target cast to a trait layer stack; it is null before any
    /// SetHandleTarget call.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack GetHandleTarget(TraitLayerHandle* c)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)c);
        return (Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack)handle.Target;
    }

    /// <summary>
    /// Follows the same allocation pattern for the node list handle that the exporter keeps at
    /// offset 24.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static NodeListHandle* AllocateNodeListHandle(NodeListHandle* c)
    {
        IntPtr value = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(void**)c = value.ToPointer();
        return c;
    }

    /// <summary>
    /// Frees the node list handle and zeroes its word.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreeNodeListHandle(NodeListHandle* c)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)c);
        handle.Free();
        *(int*)c = 0;
    }

    /// <summary>
    /// Retargets the node list handle to t, keeping t reachable while the handle lives.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static NodeListHandle* SetNodeListHandleTarget(NodeListHandle* c, cliext.bfv t)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new IntPtr(*(int*)c);
        handle.Target = t;
        return c;
    }
}
