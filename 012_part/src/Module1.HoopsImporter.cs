/*
 * Supporting helpers for an importer that turns a segmented toolkit stream into component
 * instances, materials and visibility on a model document. Most helpers read or write fields of a
 * CHoopsImporterContext, which holds per-import state: the current matrix info, the target
 * document, cyclic-graph detection data, refresh and body-count steps, polygon handedness and the
 * tag-save flag. registerImporterHandlers builds the native opcode handlers and binds each one to
 * the toolkit, so initImporter's null toolkit pointer must be replaced before it runs. The
 * Allocate/Assign/Get/Free families keep managed objects reachable from native slots by storing a
 * GCHandle as a raw pointer. Allocate must come first and Free last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;

internal unsafe partial class Module1
{
	// Supporting Methods

	internal static unsafe Vector3f transformVector( CHoopsImporterContext* c, Vector3f vector, ValueType mat )
	{
		// The vector is widened to double so the multiplication at the next line runs in Vector3d.
		// The matrix arrives boxed as ValueType and is unboxed to Matrix3d there, so a boxed value
		// of any other type throws InvalidCastException.
		Vector3d vector3d = new Vector3d( vector.x, vector.y, vector.z );
		vector3d = (Matrix3d)mat * vector3d;
		// Each component is rounded to float precision before normalising, so the result matches
		// what a float product would give. Because the vector is then normalised, only the
		// direction survives: a matrix that scales by 5 still yields a unit-length result.
		Vector3d rounded = new Vector3d( (float)vector3d.x, (float)vector3d.y, (float)vector3d.z );
		rounded.normalize();
		return (Vector3f)rounded;
	}

	/// <summary>
	/// The current matrix lives in the context's pCurrentContextInfo, so setCurrentMatrix and
	/// getCurrentMatrix share one slot per context.
	/// </summary>
	internal static unsafe void setCurrentMatrix( CHoopsImporterContext* c, Matrix3d matrix )
	{
		setGlobalMatrix( &c->pCurrentContextInfo, matrix );
	}

	internal static unsafe Matrix3d getCurrentMatrix( CHoopsImporterContext* c )
	{
		return getGlobalMatrix( &c->pCurrentContextInfo );
	}

	internal static unsafe ComponentDefinition getCurrentDesign( CHoopsImporterContext* c )
	{
		// A direct cast is used, so an active sheet that is not a ModelSheet3D throws
		// InvalidCastException instead of returning null.
		ModelSheet3D modelSheet3D = (ModelSheet3D)GetModelDocumentHandle( &c->pDocument ).ActiveModelSheet;
		// With no active model sheet there is no design, and callers receive null.
		if( (object)modelSheet3D == null )
		{
			return null;
		}
		return modelSheet3D.Model.ComponentDefinition;
	}

	/// <summary>
	/// Forces KeepMaterialAssignment on the given instance's definition and on every instance in
	/// that definition's ReferencedComponentInstances. It then recurses into each of those
	/// instances, so the whole reachable hierarchy is updated depth-first.
	/// </summary>
	internal static unsafe void setMaterialInheritanceOff( CHoopsImporterContext* c, ComponentInstance componentInstance )
	{
		// note: ComponentDefinitions have .ReferencedComponentInstances
		// note: ComponentInstances have .Child (which is their ComponentDefinition)

		ComponentDefinition componentDefinition = componentInstance.Child;
		MaterialResolution materialResolution = componentDefinition.MaterialResolution;
		// The resolution is written only when it differs, so definitions already set are left
		// untouched.
		if( materialResolution != MaterialResolution.KeepMaterialAssignment )
		{
			componentDefinition.MaterialResolution = MaterialResolution.KeepMaterialAssignment;
		}

		foreach( ComponentInstance componentInstance1 in componentDefinition.ReferencedComponentInstances )
		{
			MaterialResolution materialResolution2 = componentInstance1.MaterialResolution;
			// Instances in the root component set of the cyclic-graph detection info keep their
			// current resolution. The recursion below still visits them, so their own descendants
			// are still updated.
			if( !( materialResolution2 == MaterialResolution.KeepMaterialAssignment ) && !getRootComponentHashSet( &c->pCyclicGraphDetectionInfo ).Contains( componentInstance1 ) )
			{
				componentInstance1.MaterialResolution = MaterialResolution.KeepMaterialAssignment;
			}
			setMaterialInheritanceOff( c, componentInstance1 );
		}
	}

	/// <summary>
	/// The active context is a static field shared by all callers. markVisibility reads this static
	/// instead of its own parameter, so the active context must be set before visibility records
	/// are handled.
	/// </summary>
	internal static unsafe void setActiveImporterContext( CHoopsImporterContext* pContext )
	{
		pCurrentImporterContext = pContext;
	}

	internal static unsafe CHoopsImporterContext* getActiveImporterContext()
	{
		return pCurrentImporterContext;
	}

	/// <summary>
	/// The refresh step and body-count step are stored per context and read back unchanged; nothing
	/// here validates the range.
	/// </summary>
	internal static unsafe void setRefreshStep( CHoopsImporterContext* c, int step )
	{
		c->iPumpRefreshStep = step;
	}

	internal static unsafe int getRefreshStep( CHoopsImporterContext* c )
	{
		return c->iPumpRefreshStep;
	}

	internal static unsafe void setBodyCountStep( CHoopsImporterContext* c, int step )
	{
		c->iBodyCountStep = step;
	}

	internal static unsafe int getBodyCountStep( CHoopsImporterContext* c )
	{
		return c->iBodyCountStep;
	}

	/// <summary>
	/// Walks up the collection_pointer chain from the segment and returns true at the first segment
	/// whose bAllowBodyIn is set. For example, A(false) -&gt; B(true) returns true. If the chain
	/// ends, or the segment is null, the answer falls back to the context's handedness being 0.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool GetAllowBodyIn( CHoopsImporterContext* c, SegmentEntry* pSegment )
	{
		if( pSegment != null )
		{
			while( !pSegment->bAllowBodyIn )
			{
				pSegment = (SegmentEntry*)pSegment->collection_pointer;
				if( pSegment == null )
				{
					return c->iPolygonHandedness == 0;
				}
			}
			return true;
		}
		return c->iPolygonHandedness == 0;
	}

	/// <summary>
	/// Walks up the parent chain the same way and returns true at the first segment whose own
	/// iPolygonHandedness equals 2. If no ancestor matches, or the segment is null, the result is
	/// whether the context's handedness equals 2.
	/// </summary>
	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool GetAllowPolygonIn( CHoopsImporterContext* c, SegmentEntry* pSegment )
	{
		if( pSegment != null )
		{
			while( pSegment->iPolygonHandedness != 2 )
			{
				pSegment = (SegmentEntry*)pSegment->collection_pointer;
				if( pSegment == null )
				{
					return c->iPolygonHandedness == 2;
				}
			}
			return true;
		}
		return c->iPolygonHandedness == 2;
	}

	internal static unsafe void markVisibility( CHoopsImporterContext* c, TK_Visibility* visibility )
	{
		// The condition is true when bit 0 is clear in either the geometry mask or the value. With
		// geometry 1 and value 0, the AND gives 0 and the instance is made visible; with both 1,
		// nothing changes. This path only ever sets Visible to true.
		if( ( getVisibilityGeometry( visibility ) & getVisibilityValue( visibility ) & 1 ) == 0 )
		{
			// Reads the static active context rather than the parameter.
			ComponentInstance currentComponentInstance = Module1.getCurrentComponentInstance( pCurrentImporterContext );
			if( null != (object)currentComponentInstance )
			{
				currentComponentInstance.Visible = true;
			}
		}
	}

	/// <summary>
	/// The flag is stored on the context and returned as-is by saveTag, marshalled as a one-byte
	/// bool.
	/// </summary>
	internal static unsafe void setTagSave( CHoopsImporterContext* c, [MarshalAs( UnmanagedType.U1 )] bool bSaveTag )
	{
		c->bSaveTag = bSaveTag;
	}

	[return: MarshalAs( UnmanagedType.U1 )]
	internal static unsafe bool saveTag( CHoopsImporterContext* c )
	{
		return c->bSaveTag;
	}

	internal static unsafe ModelDocument getActiveModelDocument( CHoopsImporterContext* c )
	{
		// Resolves the context's document slot to its managed ModelDocument through the same
		// handle lookup used by getCurrentDesign.
		return GetModelDocumentHandle( &c->pDocument );
	}

	internal static unsafe void setPolygonHandedness( CHoopsImporterContext* c, SegmentEntry.PolygonHandednessType polygonHandedness )
	{
		// The enum is stored as a plain int; GetAllowBodyIn and GetAllowPolygonIn compare this int
		// directly against 0 and 2.
		c->iPolygonHandedness = (int)polygonHandedness;
	}

	internal static unsafe SegmentEntry.PolygonHandednessType getPolygonHandedness( CHoopsImporterContext* c )
	{
		return (SegmentEntry.PolygonHandednessType)c->iPolygonHandedness;
	}

	internal static unsafe CHoopsImporter* initImporter( CHoopsImporter* c )
	{
		// Only the toolkit pointer is cleared. registerImporterHandlers dereferences it, so a
		// toolkit must be assigned before handlers are registered.
		c->pToolkit = null;
		return c;
	}

	internal static unsafe void registerImporterHandlers( CHoopsImporter* c )
	{
		// Each handler is allocated from native memory with a fixed byte size and constructed in
		// place. The size must match that handler's native layout. If an allocation returns null,
		// the null pointer is kept and later passed to setOpcodeHandler.
		CHoopsTKShellHandler* pBodyParts = (CHoopsTKShellHandler*)allocateMemory( 1488u );
		pBodyParts = pBodyParts != null ? constructShellHandler( pBodyParts ) : null;

		CHoopsTKOpenSegmentHandler* pTKOpenSeg = (CHoopsTKOpenSegmentHandler*)allocateMemory( 80u );
		pTKOpenSeg = pTKOpenSeg != null ? constructOpenSegmentHandler( pTKOpenSeg ) : null;

		CHoopsTKCloseSegmentHandler* pTKCloseSeg = (CHoopsTKCloseSegmentHandler*)allocateMemory( 68u );
		pTKCloseSeg = pTKCloseSeg != null ? constructCloseSegmentHandler( pTKCloseSeg ) : null;

		CHoopsTKMatrixHandler* pTKMatrix = (CHoopsTKMatrixHandler*)allocateMemory( 132u );
		// The same matrix handler type serves two opcodes. Its constructor argument (37 here, 36
		// for the edit matrix) equals the opcode it is registered under below.
		pTKMatrix = pTKMatrix != null ? constructMatrixHandler( pTKMatrix, 37 ) : null;

		CHoopsTKMatrixHandler* pTKEditMatrix = (CHoopsTKMatrixHandler*)allocateMemory( 132u );
		pTKEditMatrix = pTKEditMatrix != null ? constructMatrixHandler( pTKEditMatrix, 36 ) : null;

		CHoopsTKIncludeSegmentHandler* pTKIncludeSegmentHandler = (CHoopsTKIncludeSegmentHandler*)allocateMemory( 104u );
		pTKIncludeSegmentHandler = pTKIncludeSegmentHandler != null ? constructIncludeSegmentHandler( pTKIncludeSegmentHandler ) : null;

		CHoopsTKHeuristicsHandler* pTKHeuristicsHandler = (CHoopsTKHeuristicsHandler*)allocateMemory( 152u );
		pTKHeuristicsHandler = pTKHeuristicsHandler != null ? constructHeuristicsHandler( pTKHeuristicsHandler ) : null;

		CHoopsTKColorHandler* pTKColorHandler = (CHoopsTKColorHandler*)allocateMemory( 200u );
		pTKColorHandler = pTKColorHandler != null ? constructColorHandler( pTKColorHandler ) : null;

		CHoopsTKColorRGBHandler* pTKColorRGBHandler = (CHoopsTKColorRGBHandler*)allocateMemory( 84u );
		pTKColorRGBHandler = pTKColorRGBHandler != null ? constructColorRGBHandler( pTKColorRGBHandler ) : null;

		CHoopsTKTextureHandler* pTKTextureHandler = (CHoopsTKTextureHandler*)allocateMemory( 120u );
		pTKTextureHandler = pTKTextureHandler != null ? constructTextureHandler( pTKTextureHandler ) : null;

		CHoopsTKVisibilityHandler* pTKVisibilityHandler = (CHoopsTKVisibilityHandler*)allocateMemory( 76u );
		pTKVisibilityHandler = pTKVisibilityHandler != null ? constructVisibilityHandler( pTKVisibilityHandler ) : null;

		CHoopsTKCameraHandler* pTKCameraHandler = (CHoopsTKCameraHandler*)allocateMemory( 136u );
		pTKCameraHandler = pTKCameraHandler != null ? constructCameraHandler( pTKCameraHandler ) : null;

		CHoopsW3DImageHandler* pTKW3DImageHandler = (CHoopsW3DImageHandler*)allocateMemory( 88u );
		pTKW3DImageHandler = pTKW3DImageHandler != null ? constructW3DImageHandler( pTKW3DImageHandler ) : null;

		CHoopsTKCompressionHandler* pTKCompressionHandler = (CHoopsTKCompressionHandler*)allocateMemory( 68u );
		// As with the matrix, polygon, circle and ellipse handlers, the constructor argument
		// matches the opcode used at registration (122).
		pTKCompressionHandler = pTKCompressionHandler != null ? constructCompressionHandler( pTKCompressionHandler, 122 ) : null;

		CHoopsTKRenderingOptionsHandler* pTKRenderingOptionsHandler = (CHoopsTKRenderingOptionsHandler*)allocateMemory( 660u );
		pTKRenderingOptionsHandler = pTKRenderingOptionsHandler != null ? constructRenderingOptionsHandler( pTKRenderingOptionsHandler ) : null;

		CHoopsTKLineHandler* pTKLineHandler = (CHoopsTKLineHandler*)allocateMemory( 92u );
		pTKLineHandler = pTKLineHandler != null ? constructLineHandler( pTKLineHandler ) : null;

		CHoopsTKPolygonHandler* pTKPolygonHandler = (CHoopsTKPolygonHandler*)allocateMemory( 80u );
		// One polygon handler type is built twice, with 76 and 71, matching the two opcodes it is
		// bound to.
		pTKPolygonHandler = pTKPolygonHandler != null ? constructPolygonHandler( pTKPolygonHandler, 76 ) : null;

		CHoopsTKPolygonHandler* pTKTriMeshHandler = (CHoopsTKPolygonHandler*)allocateMemory( 80u );
		pTKTriMeshHandler = pTKTriMeshHandler != null ? constructPolygonHandler( pTKTriMeshHandler, 71 ) : null;

		CHoopsTKNURBSCurveHandler* pTKNURBSCurveHandler = (CHoopsTKNURBSCurveHandler*)allocateMemory( 100u );
		pTKNURBSCurveHandler = pTKNURBSCurveHandler != null ? constructNURBSCurveHandler( pTKNURBSCurveHandler ) : null;

		CHoopsTKCircleHandler* pTKCircleHandler = (CHoopsTKCircleHandler*)allocateMemory( 120u );
		// Three circle handlers are built with 67, 99 and 92, and the two ellipse handlers with 69
		// and 101. Each value pairs with the same opcode in the registrations below.
		pTKCircleHandler = pTKCircleHandler != null ? constructCircleHandler( pTKCircleHandler, 67 ) : null;

		CHoopsTKCircleHandler* pTKCircularArcHandler = (CHoopsTKCircleHandler*)allocateMemory( 120u );
		pTKCircularArcHandler = pTKCircularArcHandler != null ? constructCircleHandler( pTKCircularArcHandler, 99 ) : null;

		CHoopsTKCircleHandler* pTKArcHandler = (CHoopsTKCircleHandler*)allocateMemory( 120u );
		pTKArcHandler = pTKArcHandler != null ? constructCircleHandler( pTKArcHandler, 92 ) : null;

		CHoopsTKEllipseHandler* pTKEllipseHandler = (CHoopsTKEllipseHandler*)allocateMemory( 112u );
		pTKEllipseHandler = pTKEllipseHandler != null ? constructEllipseHandler( pTKEllipseHandler, 69 ) : null;

		CHoopsTKEllipseHandler* pTKEllipticalArcHandler = (CHoopsTKEllipseHandler*)allocateMemory( 112u );
		pTKEllipticalArcHandler = pTKEllipticalArcHandler != null ? constructEllipseHandler( pTKEllipticalArcHandler, 101 ) : null;

		// Every opcode is bound to exactly one of the handlers built above. If two handlers were
		// given the same opcode, the later setOpcodeHandler call would decide which one stays
		// registered.
		setOpcodeHandler( c->pToolkit, 83, (BBaseOpcodeHandler*)pBodyParts );
		setOpcodeHandler( c->pToolkit, 40, (BBaseOpcodeHandler*)pTKOpenSeg );
		setOpcodeHandler( c->pToolkit, 41, (BBaseOpcodeHandler*)pTKCloseSeg );
		setOpcodeHandler( c->pToolkit, 37, (BBaseOpcodeHandler*)pTKMatrix );
		setOpcodeHandler( c->pToolkit, 36, (BBaseOpcodeHandler*)pTKEditMatrix );
		setOpcodeHandler( c->pToolkit, 60, (BBaseOpcodeHandler*)pTKIncludeSegmentHandler );
		setOpcodeHandler( c->pToolkit, 72, (BBaseOpcodeHandler*)pTKHeuristicsHandler );
		setOpcodeHandler( c->pToolkit, 34, (BBaseOpcodeHandler*)pTKColorHandler );
		setOpcodeHandler( c->pToolkit, 126, (BBaseOpcodeHandler*)pTKColorRGBHandler );
		setOpcodeHandler( c->pToolkit, 116, (BBaseOpcodeHandler*)pTKTextureHandler );
		setOpcodeHandler( c->pToolkit, 86, (BBaseOpcodeHandler*)pTKVisibilityHandler );
		setOpcodeHandler( c->pToolkit, 125, (BBaseOpcodeHandler*)pTKCameraHandler );
		setOpcodeHandler( c->pToolkit, 224, (BBaseOpcodeHandler*)pTKW3DImageHandler );
		setOpcodeHandler( c->pToolkit, 122, (BBaseOpcodeHandler*)pTKCompressionHandler );
		setOpcodeHandler( c->pToolkit, 82, (BBaseOpcodeHandler*)pTKRenderingOptionsHandler );
		setOpcodeHandler( c->pToolkit, 108, (BBaseOpcodeHandler*)pTKLineHandler );
		setOpcodeHandler( c->pToolkit, 76, (BBaseOpcodeHandler*)pTKPolygonHandler );
		setOpcodeHandler( c->pToolkit, 71, (BBaseOpcodeHandler*)pTKTriMeshHandler );
		setOpcodeHandler( c->pToolkit, 78, (BBaseOpcodeHandler*)pTKNURBSCurveHandler );
		setOpcodeHandler( c->pToolkit, 67, (BBaseOpcodeHandler*)pTKCircleHandler );
		setOpcodeHandler( c->pToolkit, 99, (BBaseOpcodeHandler*)pTKCircularArcHandler );
		setOpcodeHandler( c->pToolkit, 92, (BBaseOpcodeHandler*)pTKArcHandler );
		setOpcodeHandler( c->pToolkit, 69, (BBaseOpcodeHandler*)pTKEllipseHandler );
		setOpcodeHandler( c->pToolkit, 101, (BBaseOpcodeHandler*)pTKEllipticalArcHandler );
	}

	internal static unsafe char* getStringBuffer( ATL.AtlStringRef* c )
	{
		// An ATL string keeps its CStringData header 16 bytes before the character data, where the
		// reference count and length are read.
		ATL.CStringData* data = (ATL.CStringData*)( (byte*)c->m_pszData - 16 );
		// When other strings share the buffer (nRefs > 1), forkString gives this string its own
		// copy first. Writes through the returned pointer then cannot change the other strings.
		if( data->nRefs > 1 )
		{
			forkString( c, data->nDataLength );
		}
		return c->m_pszData;
	}

	internal static unsafe std.StdStringTarget* getBlockPosition( std.BclBlock* c, std.StdStringTarget* e )
	{
		// Copies the block's current position into the target and returns the target, so the call
		// can be chained.
		e->pointer = c->position;
		return e;
	}

	[SecuritySafeCritical]
	internal static unsafe ValueType GetHandleValue( HandleSlot* c )
	{
		// The slot stores a GCHandle as a raw pointer; converting back through IntPtr recovers the
		// handle. GetHandleValue and ToHandleValue do the same thing.
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (ValueType)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe ValueType ToHandleValue( HandleSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (ValueType)handle.Target;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ComponentHandle* AllocateComponentHandle( ComponentHandle* c )
	{
		// GCHandle.Alloc(null) creates a normal handle with no target. The native slot keeps this
		// handle for its lifetime, and AssignComponentInstance fills in the object later.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeComponentHandle( ComponentHandle* c )
	{
		// Free releases the handle so the target can be collected, and nulling the slot marks it
		// empty. Converting a zero IntPtr back to a GCHandle throws InvalidOperationException, so
		// Get or Assign after Free fails loudly.
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ComponentHandle* AssignComponentInstance( ComponentHandle* c, ComponentInstance t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		// Setting Target swaps the referenced object while the handle value stays the same, so the
		// native slot needs no update when the instance changes.
		handle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	internal static unsafe ComponentInstance GetComponentInstance( ComponentHandle* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		// Returns null until an instance has been assigned. The direct cast throws if the handle
		// holds anything other than a ComponentInstance. ToComponentInstance behaves identically.
		return (ComponentInstance)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe ComponentInstance ToComponentInstance( ComponentHandle* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (ComponentInstance)handle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ListSlot* AllocateListHandle( ListSlot* c )
	{
		// The list slot follows the same lifecycle as the component slot: allocate an empty
		// handle, assign a List<object>, read it with GetList, free it.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeListHandle( ListSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ListSlot* AssignList( ListSlot* c, List<object> t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	internal static unsafe List<object> GetList( ListSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (List<object>)handle.Target;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe MaterialHandle* AllocateMaterialHandle( MaterialHandle* c )
	{
		// Material slots use the same empty-handle pattern; GetMaterial returns null until
		// AssignMaterial has run.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeMaterialHandle( MaterialHandle* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe MaterialHandle* AssignMaterial( MaterialHandle* c, Material t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	internal static unsafe Material GetMaterial( MaterialHandle* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (Material)handle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe ContextStringSlot* AllocateContextStringHandle( ContextStringSlot* c )
	{
		// Context string slots start with a null target, so GetContextString returns null until a
		// string is stored in the handle.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeContextStringHandle( ContextStringSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[SecuritySafeCritical]
	internal static unsafe string GetContextString( ContextStringSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (string)handle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe OpenOptionsSlot* AllocateOpenOptionsHandle( OpenOptionsSlot* c )
	{
		// Open and import option slots hold translator options through their handles; each Assign
		// replaces the target without changing the stored pointer.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeOpenOptionsHandle( OpenOptionsSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe OpenOptionsSlot* AssignOpenOptions( OpenOptionsSlot* c, TranslatorOpenOptions t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ImportOptionsSlot* AllocateImportOptionsHandle( ImportOptionsSlot* c )
	{
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeImportOptionsHandle( ImportOptionsSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ImportOptionsSlot* AssignImportOptions( ImportOptionsSlot* c, TranslatorImportOptions t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return c;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe OpenResultsSlot* AllocateOpenResultsHandle( OpenResultsSlot* c )
	{
		// Open result slots have two identical readers, GetOpenResults and ToOpenResults. Both
		// cast the target directly and return null before anything is assigned.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeOpenResultsHandle( OpenResultsSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Free();
		c->handle = null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe OpenResultsSlot* AssignOpenResults( OpenResultsSlot* c, TranslatorOpenResults t )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		handle.Target = t;
		return c;
	}

	[SecuritySafeCritical]
	internal static unsafe TranslatorOpenResults GetOpenResults( OpenResultsSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (TranslatorOpenResults)handle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe TranslatorOpenResults ToOpenResults( OpenResultsSlot* c )
	{
		IntPtr pointer = new IntPtr( c->handle );
		GCHandle handle = (GCHandle)pointer;
		return (TranslatorOpenResults)handle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe AnyHandleSlot* AllocateAnyHandle( AnyHandleSlot* c )
	{
		// Allocates an empty handle for a general-purpose slot, following the same pattern as the
		// typed slots above.
		IntPtr pointer = (IntPtr)GCHandle.Alloc( null );
		c->handle = pointer.ToPointer();
		return c;
	}
}
