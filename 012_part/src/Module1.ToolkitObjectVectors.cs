/*
 * Provides small per-element helpers for native containers of DWF toolkit objects, and field
 * accessors for a CDWFSectionInstance. For each element type the helpers come as a set: a routine
 * that copies one element pointer (or builds one DWFString) into a destination slot, a teardown
 * routine that for pointer slots does nothing, and a pass-through that returns its argument. Every
 * copy routine uses the same guard: a flag set after the copy tells a finally block whether to
 * free the destination, so the free happens only when the copy throws. The section-instance
 * accessors reach fields at fixed byte offsets 0, 28, 56 and 84, so they depend on that layout.
 * Each string setter takes either a std.oq or a DWFString, and a DWFString's buffer is measured up
 * to its terminator before copying.
 */
using System.Runtime.InteropServices;

unsafe internal partial class Module1 {
    /// <summary>
    /// Returns an empty tag value and reads neither argument. Only the tag's type reaches the
    /// caller.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetPropertyReferenceIterTag(std.dv* _Iter, DWFToolkit.DWFPropertyReference*** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Same empty tag as the property-reference version, for iterators over presentation-view
    /// pointers; neither argument is read.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetPresentationViewIterTag(std.dw* _Iter, DWFToolkit.DWFContentPresentationView*** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Empty tag for presentation-pointer iterators; the iterator and element arguments are
    /// ignored.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetPresentationIterTag(std.dz* _Iter, DWFToolkit.DWFContentPresentation*** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Empty tag for user-attribute pointer iterators; nothing is read from either argument.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetUserAttributeIterTag(std.ea* _Iter, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute*** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Empty tag for coordinate-system pointer iterators; both arguments are ignored.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetCoordinateSystemIterTag(std.dk* _Iter, DWFToolkit.DWFCoordinateSystem*** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Empty tag for iterators over uint slots; the arguments are not read.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag GetUintIterTag(std.eb* _Iter, uint** _Unused) {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Ignores _Iter and always returns null.
    /// </summary>
    internal static uint* NullUintPointer(uint* _Iter) {
        return null;
    }
    /// <summary>
    /// Copies the uints in [_First, _Last) to _Dest as raw bytes and returns the position just past
    /// the last copied element. _Al, _Unused and _Ucat are not read.
    /// </summary>
    internal static uint* CopyUintRange(uint* _First, uint* _Last, uint* _Dest, std.agf* _Al, uint* _Unused, std._Scalar_ptr_iterator_tag _Ucat) {
        // Byte count is the element count times 4, the size of a uint. For a 3-element range the
        // count is 12, and an empty range (_First == _Last) gives 0.
        uint count = (uint)((_Last - _First) * 4);

        // memmove allows the source and destination to overlap. Its result, the destination, is
        // advanced by count bytes, so 3 elements give _Dest + 3 uints.
        return (uint*)((byte*)memmove(_Dest, _First, count) + count);
    }
    /// <summary>
    /// Releases the string's contents through ReleaseDwfString but does not free the DWFString
    /// storage itself. The allocator argument is unused.
    /// </summary>
    internal static void DestroyAllocatedString(std.ack* _Alval, DWFCore.DWFString* _Ptr) {
        ReleaseDwfString(_Ptr);
    }
    /// <summary>
    /// Adds 4 to the 32-bit value at the start of _Left, one step for a 4-byte element. The
    /// iterator is changed in place, and the same pointer is returned.
    /// </summary>
    internal static std.dg* AdvancePointerBy4(std.dg* _Left) {
        *(int*)_Left += 4;
        return _Left;
    }
    /// <summary>
    /// True when the leading 32-bit values of the two iterators differ. Any bytes after the first
    /// four are ignored, and the result is marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool PointersNotEqual(std.dg* _Left, std.dg* _Right) {
        return *(int*)_Left != *(int*)_Right;
    }
    /// <summary>
    /// Reads the element pointer stored at the start of the iterator, which is its current
    /// position. No check against an end position is made.
    /// </summary>
    internal static DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** ReadUserAttributePointer(std.ea* _Iter) {
        return *(DWFToolkit.DWFModelSceneChangeHandler.UserAttribute***)_Iter;
    }
    /// <summary>
    /// Builds a copy of _Src in the storage at _Pdest through ConstructDwfString. A null _Pdest skips the build
    /// and still counts as success.
    /// </summary>
    internal static void ConstructStringFromSource(std.ack* _Alval, DWFCore.DWFString* _Pdest, DWFCore.DWFString* _Src) {
        // Becomes true only after the build step, so the finally block can tell a normal exit from
        // an exception.
        bool constructed = false;
        try {
            if (_Pdest != null) {
                ConstructDwfString(_Pdest, _Src, 1);
            }
            // Reached even when _Pdest is null, so a null destination never reaches the free
            // below.
            constructed = true;
        } finally {
            // Runs only when ConstructDwfString threw. The exception still propagates after the
            // free.
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Copies the element pointer, not the OPCPart it points to, so both slots then refer to the
    /// same object. A null _Pdest is skipped, and the finally block frees _Pdest only if the copy
    /// throws.
    /// </summary>
    internal static void ConstructOpcPartFromSource(std.act* _Alval, DWFToolkit.OPCPart** _Pdest, DWFToolkit.OPCPart** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Does nothing: the slot holds only a pointer, and the OPCPart it points to is neither
    /// destroyed nor freed here.
    /// </summary>
    internal static void DeallocateOpcPart(std.act* _Alval, DWFToolkit.OPCPart** _Pdest) {
    }
    /// <summary>
    /// Empty; no X509DataItem is touched through the slot.
    /// </summary>
    internal static void DeallocateX509DataItem(std.acw* _Alval, DWFToolkit.X509DataItem** _Pdest) {
    }
    /// <summary>
    /// Stores the same Reference pointer in the destination slot. The pointed-to object is shared,
    /// not copied.
    /// </summary>
    internal static void ConstructReferenceFromSource(std.acz* _Alval, DWFToolkit.DWFSignature.Reference** _Pdest, DWFToolkit.DWFSignature.Reference** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// No work is done for a Reference slot; the referenced object stays alive.
    /// </summary>
    internal static void DeallocateReference(std.acz* _Alval, DWFToolkit.DWFSignature.Reference** _Pdest) {
    }
    /// <summary>
    /// Pointer copy of an X509Data element, guarded so that _Pdest is freed only if the copy
    /// throws.
    /// </summary>
    internal static void ConstructX509DataFromSource(std.adc* _Alval, DWFToolkit.X509Data** _Pdest, DWFToolkit.X509Data** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Empty teardown: the X509Data pointed to is left as is.
    /// </summary>
    internal static void DeallocateX509Data(std.adc* _Alval, DWFToolkit.X509Data** _Pdest) {
    }
    /// <summary>
    /// Empty; DWFClass slots need no teardown here.
    /// </summary>
    internal static void DeallocateClass(std.adh* _Alval, DWFToolkit.DWFClass** _Pdest) {
    }
    /// <summary>
    /// Empty; the content element behind the slot is not released.
    /// </summary>
    internal static void DeallocateContentElement(std.adk* _Alval, DWFToolkit.DWFContentElement** _Pdest) {
    }
    /// <summary>
    /// Copies the DWFObject pointer into the slot, so both slots refer to one object. A null
    /// destination is ignored.
    /// </summary>
    internal static void ConstructObjectFromSource(std.adn* _Alval, DWFToolkit.DWFObject** _Pdest, DWFToolkit.DWFObject** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Does nothing for a DWFObject slot.
    /// </summary>
    internal static void DeallocateObject(std.adn* _Alval, DWFToolkit.DWFObject** _Pdest) {
    }
    /// <summary>
    /// Does nothing for a DWFFeature slot.
    /// </summary>
    internal static void DeallocateFeature(std.adq* _Alval, DWFToolkit.DWFFeature** _Pdest) {
    }
    /// <summary>
    /// Shares the DWFEntity pointer with the destination slot, using the same flag-and-finally
    /// guard as the other copy routines.
    /// </summary>
    internal static void ConstructEntityFromSource(std.afb* _Alval, DWFToolkit.DWFEntity** _Pdest, DWFToolkit.DWFEntity** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Empty teardown for DWFEntity slots.
    /// </summary>
    internal static void DeallocateEntity(std.afb* _Alval, DWFToolkit.DWFEntity** _Pdest) {
    }
    /// <summary>
    /// Copies a relationship pointer. The relationship object is shared, not duplicated.
    /// </summary>
    internal static void ConstructRelationshipFromSource(std.adu* _Alval, DWFToolkit.DWFResourceRelationship** _Pdest, DWFToolkit.DWFResourceRelationship** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Leaves the relationship object untouched.
    /// </summary>
    internal static void DeallocateRelationship(std.adu* _Alval, DWFToolkit.DWFResourceRelationship** _Pdest) {
    }
    /// <summary>
    /// Pointer copy for presentation-node slots, skipped when _Pdest is null.
    /// </summary>
    internal static void ConstructPresentationNodeFromSource(std.adx* _Alval, DWFToolkit.DWFContentPresentationNode** _Pdest, DWFToolkit.DWFContentPresentationNode** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Empty teardown for presentation-node slots.
    /// </summary>
    internal static void DeallocatePresentationNode(std.adx* _Alval, DWFToolkit.DWFContentPresentationNode** _Pdest) {
    }
    /// <summary>
    /// Copies the property-reference pointer into the slot.
    /// </summary>
    internal static void ConstructPropertyReferenceFromSource(std.aea* _Alval, DWFToolkit.DWFPropertyReference** _Pdest, DWFToolkit.DWFPropertyReference** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Does nothing; the property reference is not released.
    /// </summary>
    internal static void DeallocatePropertyReference(std.aea* _Alval, DWFToolkit.DWFPropertyReference** _Pdest) {
    }
    /// <summary>
    /// Shares the presentation-view pointer with the destination slot.
    /// </summary>
    internal static void ConstructPresentationViewFromSource(std.aed* _Alval, DWFToolkit.DWFContentPresentationView** _Pdest, DWFToolkit.DWFContentPresentationView** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Empty teardown for presentation-view slots.
    /// </summary>
    internal static void DeallocatePresentationView(std.aed* _Alval, DWFToolkit.DWFContentPresentationView** _Pdest) {
    }
    /// <summary>
    /// Copies the presentation pointer, leaving both slots pointing at one presentation.
    /// </summary>
    internal static void ConstructPresentationFromSource(std.aeg* _Alval, DWFToolkit.DWFContentPresentation** _Pdest, DWFToolkit.DWFContentPresentation** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Does nothing for presentation slots.
    /// </summary>
    internal static void DeallocatePresentation(std.aeg* _Alval, DWFToolkit.DWFContentPresentation** _Pdest) {
    }
    /// <summary>
    /// Copies the user-attribute pointer into the slot. The attribute itself is not copied.
    /// </summary>
    internal static void ConstructUserAttributeFromSource(std.aej* _Alval, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Pdest, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Src) {
        bool constructed = false;
        try {
            if (_Pdest != null) {
                *_Pdest = *_Src;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Pdest, _Pdest);
        }
    }
    /// <summary>
    /// Empty teardown for user-attribute slots.
    /// </summary>
    internal static void DeallocateUserAttribute(std.aej* _Alval, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Pdest) {
    }
    /// <summary>
    /// Empty teardown for coordinate-system slots.
    /// </summary>
    internal static void DeallocateCoordinateSystem(std.aem* _Alval, DWFToolkit.DWFCoordinateSystem** _Pdest) {
    }
    /// <summary>
    /// Does nothing; a uint slot holds plain data.
    /// </summary>
    internal static void DeallocateUintPointer(std.agf* _Alval, uint* _Pdest) {
    }
    /// <summary>
    /// Releases the contents only. The caller still owns the DWFString storage.
    /// </summary>
    internal static void DestroyString(DWFCore.DWFString* _Ptr) {
        ReleaseDwfString(_Ptr);
    }
    /// <summary>
    /// Bit 0 of _Flags decides whether the storage is freed as well: 1 or 3 frees it, 0 or 2 leaves
    /// it. The other bits are ignored.
    /// </summary>
    internal static void* DestroyStringOptionallyFree(DWFCore.DWFString* _Ptr, uint _Flags) {
        // Contents are always released first, before any free of the storage.
        ReleaseDwfString(_Ptr);
        if ((_Flags & 1) != 0) delete(_Ptr);
        // Returns the same address whether or not the storage was freed.
        return _Ptr;
    }
    /// <summary>
    /// Same as ConstructStringFromSource: a null _Ptr is skipped, and _Ptr is freed only if ConstructDwfString
    /// throws.
    /// </summary>
    internal static void AssignStringWithCleanup(std.ack* _Alval, DWFCore.DWFString* _Ptr, DWFCore.DWFString* _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                // Uses the same builder and the same third argument, 1, as
                // ConstructStringFromSource.
                ConstructDwfString(_Ptr, _Val, 1);
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    /// <summary>
    /// Shares *_Val with *_Ptr. When _Ptr is null nothing is written and nothing is freed.
    /// </summary>
    internal static void AssignOpcPartWithCleanup(std.act* _Alval, DWFToolkit.OPCPart** _Ptr, DWFToolkit.OPCPart** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    /// <summary>
    /// Empty: the OPCPart behind the slot is not destroyed.
    /// </summary>
    internal static void ReleaseOpcPart(std.act* _Alval, DWFToolkit.OPCPart** _Ptr) {
    }
    internal static void ReleaseX509DataItem(std.acw* _Alval, DWFToolkit.X509DataItem** _Ptr) {
    }
    /// <summary>
    /// Pointer copy for Reference slots, with the free in the finally block reached only on an
    /// exception.
    /// </summary>
    internal static void AssignReferenceWithCleanup(std.acz* _Alval, DWFToolkit.DWFSignature.Reference** _Ptr, DWFToolkit.DWFSignature.Reference** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseReference(std.acz* _Alval, DWFToolkit.DWFSignature.Reference** _Ptr) {
    }
    /// <summary>
    /// Copies the X509Data pointer into *_Ptr, so the two slots share one object.
    /// </summary>
    internal static void AssignX509DataWithCleanup(std.adc* _Alval, DWFToolkit.X509Data** _Ptr, DWFToolkit.X509Data** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseX509Data(std.adc* _Alval, DWFToolkit.X509Data** _Ptr) {
    }
    internal static void ReleaseClass(std.adh* _Alval, DWFToolkit.DWFClass** _Ptr) {
    }
    internal static void ReleaseContentElement(std.adk* _Alval, DWFToolkit.DWFContentElement** _Ptr) {
    }
    /// <summary>
    /// Copies the DWFObject pointer. The allocator argument is not read.
    /// </summary>
    internal static void AssignObjectWithCleanup(std.adn* _Alval, DWFToolkit.DWFObject** _Ptr, DWFToolkit.DWFObject** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseObject(std.adn* _Alval, DWFToolkit.DWFObject** _Ptr) {
    }
    internal static void ReleaseFeature(std.adq* _Alval, DWFToolkit.DWFFeature** _Ptr) {
    }
    /// <summary>
    /// Copies the DWFEntity pointer under the same guard.
    /// </summary>
    internal static void AssignEntityWithCleanup(std.afb* _Alval, DWFToolkit.DWFEntity** _Ptr, DWFToolkit.DWFEntity** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseEntity(std.afb* _Alval, DWFToolkit.DWFEntity** _Ptr) {
    }
    /// <summary>
    /// Copies the relationship pointer. A null _Ptr is skipped.
    /// </summary>
    internal static void AssignRelationshipWithCleanup(std.adu* _Alval, DWFToolkit.DWFResourceRelationship** _Ptr, DWFToolkit.DWFResourceRelationship** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseRelationship(std.adu* _Alval, DWFToolkit.DWFResourceRelationship** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation-node pointer into the slot.
    /// </summary>
    internal static void AssignPresentationNodeWithCleanup(std.adx* _Alval, DWFToolkit.DWFContentPresentationNode** _Ptr, DWFToolkit.DWFContentPresentationNode** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleasePresentationNode(std.adx* _Alval, DWFToolkit.DWFContentPresentationNode** _Ptr) {
    }
    /// <summary>
    /// Copies the property-reference pointer into the slot.
    /// </summary>
    internal static void AssignPropertyReferenceWithCleanup(std.aea* _Alval, DWFToolkit.DWFPropertyReference** _Ptr, DWFToolkit.DWFPropertyReference** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleasePropertyReference(std.aea* _Alval, DWFToolkit.DWFPropertyReference** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation-view pointer into the slot.
    /// </summary>
    internal static void AssignPresentationViewWithCleanup(std.aed* _Alval, DWFToolkit.DWFContentPresentationView** _Ptr, DWFToolkit.DWFContentPresentationView** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleasePresentationView(std.aed* _Alval, DWFToolkit.DWFContentPresentationView** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation pointer into the slot.
    /// </summary>
    internal static void AssignPresentationWithCleanup(std.aeg* _Alval, DWFToolkit.DWFContentPresentation** _Ptr, DWFToolkit.DWFContentPresentation** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleasePresentation(std.aeg* _Alval, DWFToolkit.DWFContentPresentation** _Ptr) {
    }
    /// <summary>
    /// Copies the user-attribute pointer into the slot.
    /// </summary>
    internal static void AssignUserAttributeWithCleanup(std.aej* _Alval, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Ptr, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void ReleaseUserAttribute(std.aej* _Alval, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Ptr) {
    }
    internal static void ReleaseCoordinateSystem(std.aem* _Alval, DWFToolkit.DWFCoordinateSystem** _Ptr) {
    }
    /// <summary>
    /// Does nothing for uint slots.
    /// </summary>
    internal static void ReleaseUintPointer(std.agf* _Alval, uint* _Ptr) {
    }
    /// <summary>
    /// Returns _Arg unchanged, with no copy and no null check. The other pass-through helpers below
    /// work the same way for their own pointer types.
    /// </summary>
    internal static DWFCore.DWFString* PassThroughString(DWFCore.DWFString* _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.OPCPart** PassThroughOpcPart(DWFToolkit.OPCPart** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFSignature.Reference** PassThroughReference(DWFToolkit.DWFSignature.Reference** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.X509Data** PassThroughX509Data(DWFToolkit.X509Data** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFObject** PassThroughObject(DWFToolkit.DWFObject** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFEntity** PassThroughEntity(DWFToolkit.DWFEntity** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFResourceRelationship** PassThroughRelationship(DWFToolkit.DWFResourceRelationship** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFContentPresentationNode** PassThroughPresentationNode(DWFToolkit.DWFContentPresentationNode** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFPropertyReference** PassThroughPropertyReference(DWFToolkit.DWFPropertyReference** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFContentPresentationView** PassThroughPresentationView(DWFToolkit.DWFContentPresentationView** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFContentPresentation** PassThroughPresentation(DWFToolkit.DWFContentPresentation** _Arg) {
        return _Arg;
    }
    internal static DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** PassThroughUserAttribute(DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Arg) {
        return _Arg;
    }
    /// <summary>
    /// Builds a DWFString in place like AssignStringWithCleanup, but without an allocator argument.
    /// A null _Ptr is skipped, and _Ptr is freed only if ConstructDwfString throws.
    /// </summary>
    internal static void AssignString(DWFCore.DWFString* _Ptr, DWFCore.DWFString* _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                ConstructDwfString(_Ptr, _Val, 1);
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    /// <summary>
    /// Allocator-free form of the OPCPart pointer copy, with the same null skip and free-on-throw
    /// guard.
    /// </summary>
    internal static void AssignOpcPart(DWFToolkit.OPCPart** _Ptr, DWFToolkit.OPCPart** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    /// <summary>
    /// Does nothing; the OPCPart stays alive.
    /// </summary>
    internal static void FreeOpcPart(DWFToolkit.OPCPart** _Ptr) {
    }
    internal static void FreeX509DataItem(DWFToolkit.X509DataItem** _Ptr) {
    }
    /// <summary>
    /// Copies the Reference pointer with no allocator involved.
    /// </summary>
    internal static void AssignReference(DWFToolkit.DWFSignature.Reference** _Ptr, DWFToolkit.DWFSignature.Reference** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeReference(DWFToolkit.DWFSignature.Reference** _Ptr) {
    }
    /// <summary>
    /// Copies the X509Data pointer with no allocator involved.
    /// </summary>
    internal static void AssignX509Data(DWFToolkit.X509Data** _Ptr, DWFToolkit.X509Data** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeX509Data(DWFToolkit.X509Data** _Ptr) {
    }
    internal static void FreeClass(DWFToolkit.DWFClass** _Ptr) {
    }
    internal static void FreeContentElement(DWFToolkit.DWFContentElement** _Ptr) {
    }
    /// <summary>
    /// Copies the DWFObject pointer, skipping a null destination.
    /// </summary>
    internal static void AssignObject(DWFToolkit.DWFObject** _Ptr, DWFToolkit.DWFObject** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeObject(DWFToolkit.DWFObject** _Ptr) {
    }
    internal static void FreeFeature(DWFToolkit.DWFFeature** _Ptr) {
    }
    /// <summary>
    /// Copies the DWFEntity pointer, skipping a null destination.
    /// </summary>
    internal static void AssignEntity(DWFToolkit.DWFEntity** _Ptr, DWFToolkit.DWFEntity** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeEntity(DWFToolkit.DWFEntity** _Ptr) {
    }
    /// <summary>
    /// Copies the relationship pointer, skipping a null destination.
    /// </summary>
    internal static void AssignRelationship(DWFToolkit.DWFResourceRelationship** _Ptr, DWFToolkit.DWFResourceRelationship** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeRelationship(DWFToolkit.DWFResourceRelationship** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation-node pointer into *_Ptr.
    /// </summary>
    internal static void AssignPresentationNode(DWFToolkit.DWFContentPresentationNode** _Ptr, DWFToolkit.DWFContentPresentationNode** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreePresentationNode(DWFToolkit.DWFContentPresentationNode** _Ptr) {
    }
    /// <summary>
    /// Copies the property-reference pointer into *_Ptr.
    /// </summary>
    internal static void AssignPropertyReference(DWFToolkit.DWFPropertyReference** _Ptr, DWFToolkit.DWFPropertyReference** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreePropertyReference(DWFToolkit.DWFPropertyReference** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation-view pointer into *_Ptr.
    /// </summary>
    internal static void AssignPresentationView(DWFToolkit.DWFContentPresentationView** _Ptr, DWFToolkit.DWFContentPresentationView** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreePresentationView(DWFToolkit.DWFContentPresentationView** _Ptr) {
    }
    /// <summary>
    /// Copies the presentation pointer into *_Ptr.
    /// </summary>
    internal static void AssignPresentation(DWFToolkit.DWFContentPresentation** _Ptr, DWFToolkit.DWFContentPresentation** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreePresentation(DWFToolkit.DWFContentPresentation** _Ptr) {
    }
    /// <summary>
    /// Copies the user-attribute pointer into *_Ptr.
    /// </summary>
    internal static void AssignUserAttribute(DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Ptr, DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Val) {
        bool constructed = false;
        try {
            if (_Ptr != null) {
                *_Ptr = *_Val;
            }
            constructed = true;
        } finally {
            if (!constructed) delete(_Ptr, _Ptr);
        }
    }
    internal static void FreeUserAttribute(DWFToolkit.DWFModelSceneChangeHandler.UserAttribute** _Ptr) {
    }
    internal static void FreeCoordinateSystem(DWFToolkit.DWFCoordinateSystem** _Ptr) {
    }
    /// <summary>
    /// Empty; there is nothing to release for a uint.
    /// </summary>
    internal static void FreeUintPointer(uint* _Ptr) {
    }
    /// <summary>
    /// The section-id string sits at byte offset 0 of the instance, so the instance pointer itself
    /// is used as the std.oq.
    /// </summary>
    internal static void SetSectionId(CDWFSectionInstance* instance, std.oq* id) {
        // Start 0 and count uint.MaxValue hand the whole of id to AssignStringRange, with no
        // length limit of its own.
        AssignStringRange((std.oq*)instance, id, 0u, uint.MaxValue);
    }
    /// <summary>
    /// Sets the same section-id string as the std.oq overload but from a DWFString, whose character
    /// buffer is read through GetDwfStringBuffer.
    /// </summary>
    internal static void SetSectionId(CDWFSectionInstance* instance, DWFCore.DWFString* id) {
        // Scans for the terminating '\0' to get the length, not counting the terminator. For "abc"
        // the scan stops after 3 characters, giving length 3, and an empty buffer gives 0.
        char* start = GetDwfStringBuffer(id);
        char* end = start;
        while (*end != '\0') {
            end++;
        }
        uint length = (uint)(end - start);
        // The pointer-and-length form copies exactly the measured characters into the string at
        // offset 0.
        AssignStringRange((std.oq*)instance, start, length);
    }
    /// <summary>
    /// The node-id string lies 28 bytes into the instance.
    /// </summary>
    internal static void SetNodeId(CDWFSectionInstance* instance, std.oq* nodeId) {
        AssignStringRange((std.oq*)((byte*)instance + 28), nodeId, 0u, uint.MaxValue);
    }
    internal static void SetNodeId(CDWFSectionInstance* instance, DWFCore.DWFString* nodeId) {
        // Measures the buffer up to its '\0' the same way as SetSectionId, then copies that many
        // characters into the node-id string at offset 28.
        char* start = GetDwfStringBuffer(nodeId);
        char* end = start;
        while (*end != '\0') {
            end++;
        }
        uint length = (uint)(end - start);
        AssignStringRange((std.oq*)((byte*)instance + 28), start, length);
    }
    /// <summary>
    /// The render-reference string lies 56 bytes into the instance, 28 bytes past the node id.
    /// </summary>
    internal static void SetRenderRef(CDWFSectionInstance* instance, std.oq* renderRef) {
        AssignStringRange((std.oq*)((byte*)instance + 56), renderRef, 0u, uint.MaxValue);
    }
    internal static void SetRenderRef(CDWFSectionInstance* instance, DWFCore.DWFString* renderRef) {
        // Measures up to the first '\0' and copies that many characters into the string at offset
        // 56. Anything after that terminator is not copied.
        char* start = GetDwfStringBuffer(renderRef);
        char* end = start;
        while (*end != '\0') {
            end++;
        }
        uint length = (uint)(end - start);
        AssignStringRange((std.oq*)((byte*)instance + 56), start, length);
    }
    /// <summary>
    /// Reads the single byte at offset 84. Any nonzero value counts as visible, and the result is
    /// marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVisible(CDWFSectionInstance* instance) {
        return *((byte*)instance + 84) != 0;
    }
    /// <summary>
    /// Writes one byte at offset 84, which IsVisible reads back. No other field of the instance is
    /// changed.
    /// </summary>
    internal static void SetVisible(CDWFSectionInstance* instance, [MarshalAs(UnmanagedType.U1)] bool visible) {
        *(bool*)((byte*)instance + 84) = visible;
    }
}
