using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using DWFToolkit;

internal unsafe partial class Module1
{
	// Importer context

	/// <summary>
	/// The context of the import in progress; set through setActiveImporterContext.
	/// </summary>
	internal static CHoopsImporterContext* pCurrentImporterContext;

	/// <summary>
	/// Builds a context in place: every handle slot gets its handle, the geometry list starts empty and the
	/// current matrix is the identity.
	/// </summary>
	internal static CHoopsImporterContext* initImporterContext( CHoopsImporterContext* c, ModelDocument document )
	{
		AllocateListHandle( &c->pGeometryList );
		AllocateContextStringHandle( &c->pContextString );
		AllocModelDocumentHandle( &c->pDocument );
		SetModelDocumentHandle( &c->pDocument, document );
		AllocateComponentHandle( &c->pCurrentComponentInstance );
		AllocValueTypeHandle( &c->pCurrentContextInfo.matrix );
		Matrix3d identity = default( Matrix3d );
		identity.makeIdentity();
		setCurrentMatrix( c, identity );
		AllocValueTypeHandle( &c->pCyclicGraphDetectionInfo.rootComponents );
		*(int*)&c->pCyclicGraphDetectionInfo.rootComponents = (int)GCHandle.ToIntPtr( GCHandle.Alloc( new HashSet<ComponentInstance>() ) );
		return c;
	}

	internal static void setGlobalMatrix( CContextInfo* info, Matrix3d matrix )
	{
		SetValueTypeTarget( &info->matrix, matrix );
	}

	internal static Matrix3d getGlobalMatrix( CContextInfo* info )
	{
		return (Matrix3d)GetHandleValue( &info->matrix );
	}

	internal static HashSet<ComponentInstance> getRootComponentHashSet( CCyclicGraphDetectionInfo* info )
	{
		return (HashSet<ComponentInstance>)GCHandle.FromIntPtr( new IntPtr( *(int*)&info->rootComponents ) ).Target;
	}

	/// <summary>
	/// The component instance the open segments import into; null before one is set.
	/// </summary>
	internal static ComponentInstance getCurrentComponentInstance( CHoopsImporterContext* c )
	{
		return null == c->pCurrentComponentInstance.handle ? null : GetComponentInstance( &c->pCurrentComponentInstance );
	}

	[return: MarshalAs( UnmanagedType.U1 )]
	internal static bool IsRemappingSegmentKeys( CHoopsImporterContext* c )
	{
		return c->bRemapSegmentKeys;
	}

	/// <summary>
	/// Gives the context an empty geometry list when it has none, so the geometry handlers can add to it.
	/// </summary>
	internal static void PrepareGeometry( CHoopsImporterContext* c )
	{
		if( null == GetList( &c->pGeometryList ) )
		{
			AssignList( &c->pGeometryList, new List<object>() );
		}
	}

	internal static List<object> GetGeometryList( CHoopsImporterContext* c )
	{
		return GetList( &c->pGeometryList );
	}

	/// <summary>
	/// Maps a point read from the stream into model space through the matrix in force.
	/// </summary>
	internal static Point3d TransformPoint( CHoopsImporterContext* c, Point3d point )
	{
		return TransformByContext( c, point );
	}

	/// <summary>
	/// A segment's modelling matrix applies before the matrices of the segments around it. The stream stores
	/// it for row vectors (translation in elements 12 to 14), so it is transposed for column vectors.
	/// </summary>
	internal static void ApplyModellingMatrix( CHoopsImporterContext* c, TK_Matrix* matrix )
	{
		setCurrentMatrix( c, getCurrentMatrix( c ) * ToMatrix3d( matrix ) );
	}

	/// <summary>
	/// Texture coordinates are not imported, so a texture matrix changes nothing.
	/// </summary>
	internal static void ApplyTextureMatrix( CHoopsImporterContext* c, TK_Matrix* matrix )
	{
	}

	/// <summary>
	/// Opens a segment inside the current one. It keeps the matrix in force, so that closing it restores
	/// that matrix, and it starts with no body or polygon setting of its own.
	/// </summary>
	internal static void OpenSegment( CHoopsImporterContext* c, TK_Open_Segment* segment, string name )
	{
		SegmentEntry* pSegment = (SegmentEntry*)AllocateMemory( (uint)sizeof( SegmentEntry ) );
		pSegment->collection_pointer = c->pCurrentSegment;
		pSegment->iPolygonHandedness = (int)SegmentEntry.PolygonHandednessType.Undefined;
		AllocValueTypeHandle( &pSegment->savedMatrix );
		SetValueTypeTarget( &pSegment->savedMatrix, getCurrentMatrix( c ) );
		c->pCurrentSegment = pSegment;
	}

	/// <summary>
	/// Closes the current segment: the matrix it was opened under comes back in force and its enclosing
	/// segment becomes current. With no segment open nothing happens.
	/// </summary>
	internal static void CloseSegment( CHoopsImporterContext* c )
	{
		SegmentEntry* pSegment = c->pCurrentSegment;
		if( null == pSegment )
		{
			return;
		}
		setCurrentMatrix( c, (Matrix3d)GetHandleValue( &pSegment->savedMatrix ) );
		FreeValueTypeHandle( &pSegment->savedMatrix );
		c->pCurrentSegment = (SegmentEntry*)pSegment->collection_pointer;
		delete( pSegment );
	}

	/// <summary>
	/// Double-sided geometry may form bodies: the open segment allows them.
	/// </summary>
	internal static void SetDoubleSided( CHoopsImporterContext* c )
	{
		if( null != c->pCurrentSegment )
		{
			c->pCurrentSegment->bAllowBodyIn = true;
		}
	}

	/// <summary>
	/// Handedness read from the stream belongs to the open segment, or to the whole import when no segment
	/// is open.
	/// </summary>
	internal static void SetPolygonHandedness( CHoopsImporterContext* c, SegmentEntry.PolygonHandednessType value )
	{
		if( null != c->pCurrentSegment )
		{
			SetPolygonHandedness( c->pCurrentSegment, value );
		}
		else
		{
			setPolygonHandedness( c, value );
		}
	}

	// Exporter

	/// <summary>
	/// Writes the geometry of a component definition's active body, mesh by mesh.
	/// </summary>
	internal static void ExportComponentDefinition( CHoopsExporter* c, CHoopsExporterContext* pContext, ComponentDefinition componentDefinition, [MarshalAs( UnmanagedType.U1 )] bool bRoot )
	{
		if( null == componentDefinition || null == componentDefinition.Bodies )
		{
			return;
		}
		Autodesk.Catalyst.Components.Body.Objects.Body body = componentDefinition.Bodies.ActiveBody();
		if( null == body || null == body.Meshes )
		{
			return;
		}
		foreach( Autodesk.Catalyst.Components.Body.Objects.Mesh mesh in body.Meshes )
		{
			ExportGeometry( c, pContext, mesh );
		}
	}

	/// <summary>
	/// A triangle mesh goes to the stream as a shell (opcode 83).
	/// </summary>
	internal static void ExportTriangleMesh( CHoopsExporter* c, CHoopsExporterContext* pContext, ITriangleMesh mesh )
	{
		WriteGeometry( c, 83, mesh );
	}

	/// <summary>
	/// A line mesh goes to the stream as a polyline (opcode 76).
	/// </summary>
	internal static void ExportLineMesh( CHoopsExporter* c, CHoopsExporterContext* pContext, ILineMesh linemesh )
	{
		WriteGeometry( c, 76, linemesh );
	}

	/// <summary>
	/// Text goes to the stream as a text record (opcode 84).
	/// </summary>
	internal static void ExportText( CHoopsExporter* c, CHoopsExporterContext* pContext, Text text )
	{
		WriteGeometry( c, 84, text );
	}

	// Storyboard export

	/// <summary>
	/// Builds an exporter in place: its two trait stacks and its component instance list get their handles,
	/// in the order of their offsets.
	/// </summary>
	internal static CDWFAnimationExporter* initAnimationExporter( CDWFAnimationExporter* c )
	{
		AllocateHandle( (TraitLayerHandle*)( (byte*)c + 16 ) );
		AllocateHandle( (TraitLayerHandle*)( (byte*)c + 20 ) );
		AllocateNodeListHandle( (NodeListHandle*)( (byte*)c + 24 ) );
		SetNodeListHandleTarget( (NodeListHandle*)( (byte*)c + 24 ), new cliext.bfv() );
		return c;
	}

	/// <summary>
	/// Starts an export with no component instance recorded.
	/// </summary>
	internal static void BeginExport( CDWFAnimationExporter* c )
	{
		ClearComponentInstances( c );
	}

	internal static cliext.impl.bfs GetNodeListHandleTarget( NodeListHandle* c )
	{
		return (cliext.impl.bfs)GCHandle.FromIntPtr( new IntPtr( *(int*)c ) ).Target;
	}

	/// <summary>
	/// Linear search of [first, last) for the instance; returns last when it is absent.
	/// </summary>
	internal static cliext.bfw FindInstance( cliext.bfw first, cliext.bfw last, ref ComponentInstance instance )
	{
		for( ; first._Myoffset != last._Myoffset; first._Myoffset++ )
		{
			if( first._Mycont.items[first._Myoffset] == instance )
			{
				break;
			}
		}
		return first;
	}

	internal static List<Storyboard> GetStoryboards( CHoopsExporterContext* c )
	{
		return GetStoryboardList( &c->pStoryboards );
	}

	/// <summary>
	/// Exports a storyboard's sequence, each entry seeing the three after it, and moves on by as many entries
	/// as each export used.
	/// </summary>
	internal static void ExportStoryboard( CDWFAnimationExporter* c, CHoopsExporterContext* pContext, Storyboard storyboard, AnimationDataNode* parent )
	{
		List<SequenceEntry> entries = storyboard.Entries;
		int i = 0;
		while( i < entries.Count )
		{
			i += ExportSequenceEntry( c, pContext, entries[i], i + 1 < entries.Count ? entries[i + 1] : null, i + 2 < entries.Count ? entries[i + 2] : null, i + 3 < entries.Count ? entries[i + 3] : null, parent );
		}
	}

	/// <summary>
	/// A storyboard inside a storyboard is exported under the same parent.
	/// </summary>
	internal static void ExportStoryboardEntry( CDWFAnimationExporter* c, CHoopsExporterContext* pContext, StoryboardSequenceEntry entry, AnimationDataNode* parent )
	{
		if( null != entry.Storyboard )
		{
			ExportStoryboard( c, pContext, entry.Storyboard, parent );
		}
	}

	/// <summary>
	/// Exports a snapshot as an animation step lasting as long as the transition after it: a view holding
	/// every component instance the snapshot sets traits on.
	/// </summary>
	internal static void ExportSnapshot( CDWFAnimationExporter* c, CHoopsExporterContext* pContext, Snapshot snapshot, Transition transition, Snapshot nextSnapshot, Transition nextTransition, AnimationDataNode* parent )
	{
		AnimationDataNode* node = (AnimationDataNode*)AllocateMemory( (uint)sizeof( AnimationDataNode ) );
		SetDuration( node, null != transition ? transition.Duration : 0.0 );
		CViewData* viewData = ConstructViewData( (CViewData*)AllocateMemory( 84u ) );
		foreach( KeyValuePair<ComponentInstance, List<ITrait>> entry in snapshot.Traits )
		{
			AddComponentInstance( c, entry.Key );
			ExportComponentInstance( c, pContext, entry.Key, entry.Value, viewData );
		}
		SetInitialView( node, viewData );
		if( null != parent )
		{
			SetParent( node, parent );
		}
		ExportedSteps.Add( (IntPtr)node );
	}

	/// <summary>
	/// The animation steps exported, in order.
	/// </summary>
	internal static List<IntPtr> ExportedSteps = new List<IntPtr>();

	// Instance records and views

	/// <summary>
	/// Builds an instance record in place: visible, with its matrix, texture matrix, material and component
	/// slots holding handles (4-byte slots at 112, 116, 120 and 124).
	/// </summary>
	internal static CInstanceInfo* ConstructInstanceInfo( CInstanceInfo* c )
	{
		SetVisibility( c, true );
		for( int offset = 112; offset <= 124; offset += 4 )
		{
			*(int*)( (byte*)c + offset ) = (int)GCHandle.ToIntPtr( GCHandle.Alloc( null ) );
		}
		return c;
	}

	internal static void DestroyInstanceInfo( CInstanceInfo* c )
	{
		for( int offset = 112; offset <= 124; offset += 4 )
		{
			GCHandle.FromIntPtr( new IntPtr( *(int*)( (byte*)c + offset ) ) ).Free();
			*(int*)( (byte*)c + offset ) = 0;
		}
	}

	/// <summary>
	/// Converts a stream matrix, stored for row vectors, to a matrix for column vectors.
	/// </summary>
	internal static Matrix3d ToMatrix3d( TK_Matrix* matrix )
	{
		float* values = GetMatrixValues( matrix );
		Matrix3d result = default( Matrix3d );
		for( int row = 0; row < 4; row++ )
		{
			for( int col = 0; col < 4; col++ )
			{
				result[row, col] = values[col * 4 + row];
			}
		}
		return result;
	}

	internal static void SetMatrix( CInstanceInfo* c, TK_Matrix* matrix )
	{
		SetMatrix( c, ToMatrix3d( matrix ) );
	}

	internal static void SetTextureMatrix( CInstanceInfo* c, TK_Matrix* matrix )
	{
		SetValueTypeTarget( (HandleSlot*)( (byte*)c + 116 ), ToMatrix3d( matrix ) );
	}

	internal static void SetComponentTarget( ComponentHandle* c, ComponentInstance componentInstance )
	{
		GCHandle handle = GCHandle.FromIntPtr( new IntPtr( *(int*)c ) );
		handle.Target = componentInstance;
	}

	/// <summary>
	/// Gives the instance the material's colour override with the opacity as its transparency.
	/// </summary>
	internal static void SetInstanceMaterial( CInstanceInfo* c, Material material, float opacity )
	{
		*(int*)( (byte*)c + 4 ) |= 0x10;
		*(float*)( (byte*)c + 8 ) = 1f - opacity;
		*( (byte*)c + 1 ) = 1;
		GCHandle handle = GCHandle.FromIntPtr( new IntPtr( *(int*)( (byte*)c + 120 ) ) );
		handle.Target = material;
	}

	internal static Material GetInstanceMaterial( CInstanceInfo* c )
	{
		return (Material)GCHandle.FromIntPtr( new IntPtr( *(int*)( (byte*)c + 120 ) ) ).Target;
	}

	/// <summary>
	/// Builds an empty view in place; its instance records are listed through the handle at offset 80.
	/// </summary>
	internal static CViewData* ConstructViewData( CViewData* c )
	{
		*(int*)( (byte*)c + 80 ) = (int)GCHandle.ToIntPtr( GCHandle.Alloc( new List<IntPtr>() ) );
		return c;
	}

	internal static void DestroyViewData( CViewData* c )
	{
		GCHandle.FromIntPtr( new IntPtr( *(int*)( (byte*)c + 80 ) ) ).Free();
		*(int*)( (byte*)c + 80 ) = 0;
	}

	internal static List<IntPtr> GetViewInstances( CViewData* c )
	{
		return (List<IntPtr>)GCHandle.FromIntPtr( new IntPtr( *(int*)( (byte*)c + 80 ) ) ).Target;
	}

	internal static void AddViewInstance( CViewData* c, CInstanceInfo* instance )
	{
		GetViewInstances( c ).Add( (IntPtr)instance );
	}

	// Handlers and records the jobs do not reach: they keep the shape their callers need and do no more.

	internal static W3DCamera* defaultCamera;

	internal static void ApplyColor( CHoopsImporterContext* c, TK_Color* color )
	{
	}

	internal static void ApplyColor( CHoopsImporterContext* c, TK_Color_RGB* color )
	{
	}

	internal static void ApplyRenderingOptions( CHoopsImporterContext* c )
	{
	}

	internal static void HandleCompression( CHoopsImporterContext* c )
	{
	}

	internal static void IncludeSegment( CHoopsImporterContext* c, TK_Referenced_Segment* segment )
	{
	}

	internal static CHoopsImporterContext* GetCameraHandlerOwner()
	{
		return getActiveImporterContext();
	}

	internal static void ApplyCamera( CHoopsImporterContext* c, TK_Camera* camera )
	{
	}

	internal static void DestroySegmentEntry( SegmentEntry* c )
	{
	}

	internal static void DestroyAnimationDataNode( AnimationDataNode* c )
	{
	}

	[return: MarshalAs( UnmanagedType.U1 )]
	internal static bool IsViewSet( uint view )
	{
		return 0 != view;
	}

	internal static void SetModelSceneContext( CDWFModelScene* scene, CHoopsImporterContext* hoopsImporterContext, DWFContent* pContent )
	{
		( *scene ).Initialize( hoopsImporterContext, pContent );
	}

	internal static void SetModelSceneContext( CDWFModelScene* scene, CHoopsImporterContext* hoopsImporterContext, DWFObjectDefinition* pObjectDefinition )
	{
		( *scene ).Initialize( hoopsImporterContext, null );
	}

	[return: MarshalAs( UnmanagedType.U1 )]
	internal static bool AddTexture( CTextureService* c, DWFImageResource* pTexImage )
	{
		return false;
	}

	internal static void DestroyTextureService( CTextureService* c )
	{
	}

	internal static void DestroyTextureData( TextureData* c )
	{
	}
}
