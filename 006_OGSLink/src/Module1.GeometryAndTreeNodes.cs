/*
 * Gives native-layout render objects their behaviour as static functions over raw pointers: a
 * solid-texture effect and its instances, ATL-style BSTR, VARIANT, handle and registry-key
 * wrappers, map value destructors, and geometry, decal, tree and pass render nodes. Fields are
 * read and written at fixed byte offsets with 4-byte pointer slots, and managed objects are
 * reached through GCHandle values kept in those slots. Every allocating function here follows one
 * pattern: raw allocation, construction in place, and a finally block that frees the memory if
 * construction throws. Interface lookups compare identifier pointers by address and fall back to a
 * base lookup, so callers must pass the shared identifier objects.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.OGSLink;

internal partial class Module1
{
	/// <summary>
	/// Allocates 216 bytes and constructs the effect in place for the given device. A null
	/// allocation yields null rather than an exception. If the constructor throws, flag stays false
	/// and the finally block returns the block to OperatorDelete, so no half-built object is left
	/// behind; on success the caller owns the result through the returned interface pointer.
	/// </summary>
	public unsafe static OGS.Devices.IRenderEffect* SolidTexEffect_Create(SolidTexEffect* effect, OGS.Devices.AVirtualDevice* device)
	{
		SolidTexEffect* ptr = (SolidTexEffect*)OperatorNew(216u);
		bool flag = false;
		SolidTexEffect* result;
		try
		{
			if (ptr != null)
			{
				result = SolidTexEffect_Construct(ptr, device);
			}
			else
			{
				result = null;
			}
			// Set only after construction returns, so the finally block can tell a throw from a
			// normal exit.
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr);
			}
		}
		return (OGS.Devices.IRenderEffect*)result;
	}

	/// <summary>
	/// Reports transparency when the float in parameter slot 1 is below 1, or when slot 3 holds a
	/// texture and slot 2 is true. Example: 0.5 in slot 1 gives true at once; 1.0 with a texture
	/// but slot 2 false gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool SolidTexEffectInstance_IsTransparent(SolidTexEffectInstance* instance, OGS.Devices.ADrawContext* dc, OGS.WorldBoundingBoxRoot* worldBox)
	{
		// Offset 76 holds the instance's own parameter block; every instance accessor below reads
		// the same slot, so slot numbers 0 to 3 are shared with the setters and with
		// CopyParameters.
		OGS.Devices.ParameterValues* parms = (OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76));
		bool result;
		if (FloatParameter(parms, 1) < 1f)
		{
			result = true;
		}
		else if (TextureParameter(parms, 3) != null && BoolParameter(parms, 2))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Copies each of the four instance parameters into the target only when it has been set, so
	/// unset values in the destination keep what they had. Set-flags come from
	/// GetParameterValues(instance), the values from the block at offset 76, and each destination
	/// slot from the effect's stored indices at offsets 200, 204, 208 and 212.
	/// </summary>
	public unsafe static void SolidTexEffect_CopyParameters(SolidTexEffect* effect, OGS.Devices.ADrawContext* dc, OGS.Devices.EffectInstance* instance, OGS.Devices.EffectInstance* instanceFX)
	{
		OGS.Devices.ParameterValues* ptr = GetParameterValues(instance);
		OGS.Devices.ParameterValues* parms = GetParameterValues(instanceFX);
		OGS.Devices.ParameterValues* source = (OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76));
		if (IsParameterSet(ptr, 0))
		{
			OGS.Devices.ASamplerState* sampler = SamplerParameter(source, 0);
			// Source slot 0 goes to the index stored at effect offset 200 in the target block;
			// target numbering need not match the 0 to 3 used on the instance side.
			SamplerParameter(parms, *(int*)((nint)effect + 200), sampler);
		}
		if (IsParameterSet(ptr, 1))
		{
			float transparency = FloatParameter(source, 1);
			FloatParameter(parms, *(int*)((nint)effect + 204), transparency);
		}
		if (IsParameterSet(ptr, 2))
		{
			bool flag = BoolParameter(source, 2);
			BoolParameter(parms, *(int*)((nint)effect + 208), flag);
		}
		if (IsParameterSet(ptr, 3))
		{
			OGS.Devices.TextureInstance* texture = TextureParameter(source, 3);
			TextureParameter(parms, *(int*)((nint)effect + 212), texture);
		}
	}

	/// <summary>
	/// Slot 0 of the offset-76 block holds the sampler; the getter and setter pairs that follow use
	/// slots 1, 2 and 3 in the same way.
	/// </summary>
	public unsafe static OGS.Devices.ASamplerState* SolidTexEffectInstance_TextureMap(SolidTexEffectInstance* instance)
	{
		return SamplerParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 0);
	}

	public unsafe static void SolidTexEffectInstance_TextureMap(SolidTexEffectInstance* instance, OGS.Devices.ASamplerState* pVal)
	{
		SamplerParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 0, pVal);
	}

	public unsafe static float SolidTexEffectInstance_Transparency(SolidTexEffectInstance* instance)
	{
		return FloatParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 1);
	}

	/// <summary>
	/// Storing a value below 1 here makes IsTransparent return true.
	/// </summary>
	public unsafe static void SolidTexEffectInstance_Transparency(SolidTexEffectInstance* instance, float fVal)
	{
		FloatParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 1, fVal);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool SolidTexEffectInstance_ShowBump(SolidTexEffectInstance* instance)
	{
		return BoolParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 2);
	}

	/// <summary>
	/// This flag affects IsTransparent only when slot 3 also holds a texture.
	/// </summary>
	public unsafe static void SolidTexEffectInstance_ShowBump(SolidTexEffectInstance* instance, [MarshalAs(UnmanagedType.U1)] bool bVal)
	{
		BoolParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 2, bVal);
	}

	public unsafe static OGS.Devices.TextureInstance* SolidTexEffectInstance_BumpMap(SolidTexEffectInstance* instance)
	{
		return TextureParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 3);
	}

	public unsafe static void SolidTexEffectInstance_BumpMap(SolidTexEffectInstance* instance, OGS.Devices.TextureInstance* pVal)
	{
		TextureParameter((OGS.Devices.ParameterValues*)(*(int*)((nint)instance + 76)), 3, pVal);
	}

	/// <summary>
	/// Each Initialize function just stores a factory result in one static field; until it runs the
	/// field keeps its default.
	/// </summary>
	public static void InitializeExtrusionSubsequent()
	{
		s_extrusionSubsequent = CreateSubsequentState();
	}

	public static void InitializeExtrusionInitial()
	{
		s_extrusionInitial = CreateInitialState();
	}

	/// <summary>
	/// Reciprocal of s_pointCutDown, computed in double and narrowed to float; a cut-down of 4
	/// gives 0.25. A zero cut-down gives infinity rather than throwing, since floating-point
	/// division does not trap.
	/// </summary>
	public static void InitializePointCubeScale()
	{
		s_pointCubeScale = (float)(1d / s_pointCutDown);
	}

	/// <summary>
	/// Always returns 0, so callers cannot learn anything from the result.
	/// </summary>
	public unsafe static int CComCriticalSection_Term(ATL.CComCriticalSection* section)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
		return 0;
	}

	/// <summary>
	/// Copy constructor; the first 4 bytes of each wrapper hold the string pointer. A zero source
	/// leaves the new wrapper null with no allocation; otherwise a buffer of the source's byte
	/// length is allocated and filled from it. The pointer is stored before the check, so when
	/// allocation fails the wrapper is left null and AtlThrow raises the fixed error code.
	/// </summary>
	[SpecialName]
	public unsafe static ATL.CComBSTR* CComBSTR_Construct(ATL.CComBSTR* bstr, ATL.CComBSTR* src)
	{
		char* ptr;
		uint len = (uint)(*(int*)src);
		if (len == 0u)
		{
			ptr = null;
		}
		else
		{
			ptr = SysAllocStringByteLen(*(int*)src, SysStringByteLen(len));
		}
		*(int*)bstr = (int)ptr;
		if (*(int*)src != 0 && ptr == null)
		{
			AtlThrow(-2147024882);
		}
		return bstr;
	}

	/// <summary>
	/// Returns a fresh copy the caller owns, or null for an empty wrapper; unlike the constructor,
	/// a failed allocation comes back as null instead of throwing.
	/// </summary>
	public unsafe static char* CComBSTR_Copy(ATL.CComBSTR* bstr)
	{
		uint len = (uint)(*(int*)bstr);
		if (len == 0u)
		{
			return null;
		}
		return SysAllocStringByteLen(*(int*)bstr, SysStringByteLen(len));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool CComBSTR_IsEmpty(ATL.CComBSTR* bstr)
	{
		return *(int*)bstr == 0;
	}

	/// <summary>
	/// Sets the type tag to zero first so VariantCopy sees a valid destination. On failure the
	/// variant becomes VT_ERROR with the HRESULT stored at offset 8 before AtlThrow raises it, so
	/// the object is in a defined state even after the throw.
	/// </summary>
	[SpecialName]
	public unsafe static ATL.CComVariant* CComVariant_Construct(ATL.CComVariant* variant, ATL.CComVariant* varSrc)
	{
		*(short*)variant = 0;
		int num = VariantCopy((tagVARIANT*)variant, (tagVARIANT*)varSrc);
		if (num < 0)
		{
			*(short*)variant = (short)VarEnum.VT_ERROR;
			*(int*)((nint)variant + 8) = num;
			AtlThrow(num);
		}
		return variant;
	}

	/// <summary>
	/// Returns the VariantCopy HRESULT as is; nothing is thrown, so callers must check it.
	/// </summary>
	public unsafe static int CComVariant_Copy(ATL.CComVariant* variant, tagVARIANT* pSrc)
	{
		return VariantCopy((tagVARIANT*)variant, pSrc);
	}

	/// <summary>
	/// Same error handling as the constructor but without resetting the tag, so the destination
	/// must already hold a valid variant.
	/// </summary>
	public unsafe static void CComVariant_InternalCopy(ATL.CComVariant* variant, tagVARIANT* pSrc)
	{
		int num = VariantCopy((tagVARIANT*)variant, pSrc);
		if (num < 0)
		{
			*(short*)variant = (short)VarEnum.VT_ERROR;
			*(int*)((nint)variant + 8) = num;
			AtlThrow(num);
		}
	}

	/// <summary>
	/// Move assignment: the handle value moves into the target and the source slot is zeroed, so
	/// only the target keeps it afterwards.
	/// </summary>
	[SpecialName]
	public unsafe static ATL.CHandle* CHandle_Assign(ATL.CHandle* handle, ATL.CHandle* h)
	{
		int h2 = *(int*)h;
		*(int*)h = 0;
		*(int*)handle = h2;
		return handle;
	}

	/// <summary>
	/// Stores a raw handle in the first 4 bytes; Detach below reverses this.
	/// </summary>
	public unsafe static void CHandle_Attach(ATL.CHandle* handle, void* h)
	{
		*(int*)handle = (int)h;
	}

	/// <summary>
	/// Returns the handle and zeroes the slot, passing ownership to the caller.
	/// </summary>
	public unsafe static void* CHandle_Detach(ATL.CHandle* handle)
	{
		int result = *(int*)handle;
		*(int*)handle = 0;
		return (void*)result;
	}

	/// <summary>
	/// Nothing to set up; the pointer is returned unchanged.
	/// </summary>
	public unsafe static ATL.CAtlReleaseManagedClassFactories* CAtlReleaseManagedClassFactories_Construct(ATL.CAtlReleaseManagedClassFactories* factories)
	{
		return factories;
	}

	/// <summary>
	/// Registers ReleaseManagedClassFactories through _atexit_m so it runs at exit.
	/// </summary>
	public unsafe static void RegisterReleaseManagedClassFactories()
	{
		_atexit_m((delegate*<void>)(&ReleaseManagedClassFactories));
	}

	/// <summary>
	/// Moves the key handle out of key and clears all three of its 4-byte fields, then stores the
	/// handle in regKey with its two trailing fields zeroed; the source's trailing values are not
	/// carried over.
	/// </summary>
	[SpecialName]
	public unsafe static ATL.CRegKey* CRegKey_Assign(ATL.CRegKey* regKey, ATL.CRegKey* key)
	{
		HKEY__* hKey = (HKEY__*)(*(int*)key);
		*(int*)key = 0;
		*(int*)((nint)key + 4) = 0;
		*(int*)((nint)key + 8) = 0;
		*(int*)regKey = (int)hKey;
		*(int*)((nint)regKey + 4) = 0;
		*(int*)((nint)regKey + 8) = 0;
		return regKey;
	}

	/// <summary>
	/// Returns the handle and clears the same three fields that Assign clears, passing ownership to
	/// the caller.
	/// </summary>
	public unsafe static HKEY__* CRegKey_Detach(ATL.CRegKey* regKey)
	{
		int hKey = *(int*)regKey;
		*(int*)regKey = 0;
		*(int*)((nint)regKey + 4) = 0;
		*(int*)((nint)regKey + 8) = 0;
		return (HKEY__*)hKey;
	}

	/// <summary>
	/// Clears the same two trailing fields as Assign and Detach, keeping the three operations
	/// consistent.
	/// </summary>
	public unsafe static void CRegKey_Attach(ATL.CRegKey* regKey, HKEY__* hKey)
	{
		*(int*)regKey = (int)hKey;
		*(int*)((nint)regKey + 4) = 0;
		*(int*)((nint)regKey + 8) = 0;
	}

	/// <summary>
	/// Destroys the pair in place; the entry's storage itself is not freed here.
	/// </summary>
	public unsafe static void UStringPairEntry_Destroy(OGS.Objects.UStringPairEntry* entry)
	{
		DestroyUStringPair((OGS.Devices.UStringPair*)entry);
	}

	public unsafe static void ObjectMap_DestroyValues(OGS.Objects.ObjectMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.ObjectMapValues*)values);
	}

	/// <summary>
	/// The prototype starts at offset 4, past a 4-byte leading field that is left alone.
	/// </summary>
	public unsafe static void FactoryRegistration_Destroy(OGS.Objects.FactoryRegistration* registration)
	{
		DestroyFactoryPrototype((OGS.Objects.FactoryPrototype*)((nint)registration + 4));
	}

	public unsafe static void FactoryEntry_Destroy(OGS.Objects.FactoryEntry* entry)
	{
		DestroyFactoryReference((OGS.Objects.FactoryReference*)((nint)entry + 4));
	}

	/// <summary>
	/// Copies the leading 4-byte field directly, then assigns the reference at offset 4 through
	/// AssignFactoryReference rather than a raw copy.
	/// </summary>
	public unsafe static OGS.Objects.FactoryEntry* FactoryEntry_Assign(OGS.Objects.FactoryEntry* entry, OGS.Objects.FactoryEntry* r)
	{
		*(int*)entry = *(int*)r;
		AssignFactoryReference((OGS.Objects.FactoryReference*)((nint)entry + 4), (OGS.Objects.FactoryReference*)((nint)r + 4));
		return entry;
	}

	public unsafe static void EffectVariationKey_Destroy(OGS.Objects.EffectVariationKey* key)
	{
		DestroyEffectHashKey((OGS.Devices.EffectHashKey*)key);
	}

	/// <summary>
	/// Assigns the hash key part, then copies the 4-byte field at offset 16 that follows it.
	/// </summary>
	public unsafe static OGS.Objects.EffectVariationKey* EffectVariationKey_Assign(OGS.Objects.EffectVariationKey* key, OGS.Objects.EffectVariationKey* r)
	{
		AssignEffectHashKey((OGS.Devices.EffectHashKey*)key, (OGS.Devices.EffectHashKey*)r);
		*(int*)((nint)key + 16) = *(int*)((nint)r + 16);
		return key;
	}

	public unsafe static void EffectBufferVariationKey_Destroy(OGS.Objects.EffectBufferVariationKey* key)
	{
		DestroyEffectBufferHashKey((OGS.Devices.EffectBufferHashKey*)key);
	}

	/// <summary>
	/// Same as the effect key, with the trailing field at offset 24.
	/// </summary>
	public unsafe static OGS.Objects.EffectBufferVariationKey* EffectBufferVariationKey_Assign(OGS.Objects.EffectBufferVariationKey* key, OGS.Objects.EffectBufferVariationKey* r)
	{
		AssignEffectBufferHashKey((OGS.Devices.EffectBufferHashKey*)key, (OGS.Devices.EffectBufferHashKey*)r);
		*(int*)((nint)key + 24) = *(int*)((nint)r + 24);
		return key;
	}

	/// <summary>
	/// Each DestroyValues helper hands its map's value list to the matching DestroyValueList
	/// overload; only the element type differs.
	/// </summary>
	public unsafe static void SamplerStateMap_DestroyValues(OGS.Objects.SamplerStateMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.SamplerStateMapValues*)values);
	}

	public unsafe static void TextureMap_DestroyValues(OGS.Objects.TextureMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.TextureMapValues*)values);
	}

	public unsafe static void ShaderMap_DestroyValues(OGS.Objects.ShaderMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.ShaderMapValues*)values);
	}

	public unsafe static void BlendStateMap_DestroyValues(OGS.Objects.BlendStateMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.BlendStateMapValues*)values);
	}

	public unsafe static void DepthStencilStateMap_DestroyValues(OGS.Objects.DepthStencilStateMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.DepthStencilStateMapValues*)values);
	}

	public unsafe static void RasterizerStateMap_DestroyValues(OGS.Objects.RasterizerStateMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.RasterizerStateMapValues*)values);
	}

	public unsafe static void EffectMap_DestroyValues(OGS.Objects.EffectMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.EffectMapValues*)values);
	}

	public unsafe static void VertexBufferMap_DestroyValues(OGS.Objects.VertexBufferMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.VertexBufferMapValues*)values);
	}

	public unsafe static void IndexBufferMap_DestroyValues(OGS.Objects.IndexBufferMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.IndexBufferMapValues*)values);
	}

	public unsafe static void RenderTargetMap_DestroyValues(OGS.Objects.RenderTargetMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.RenderTargetMapValues*)values);
	}

	public unsafe static void TechniqueMap_DestroyValues(OGS.Objects.TechniqueMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.TechniqueMapValues*)values);
	}

	public unsafe static void ParameterMap_DestroyValues(OGS.Objects.ParameterMap.ValueList* values)
	{
		DestroyValueList((OGS.Objects.ParameterMapValues*)values);
	}

	public static void InitializeIncrementalSubsequent()
	{
		s_incrementalSubsequent = CreateSubsequentState();
	}

	public static void InitializeIncrementalInitial()
	{
		s_incrementalInitial = CreateInitialState();
	}

	public static void InitializeNonIncrementalSubsequent()
	{
		s_nonIncrementalSubsequent = CreateSubsequentState();
	}

	public static void InitializeNonIncrementalInitial()
	{
		s_nonIncrementalInitial = CreateInitialState();
	}

	/// <summary>
	/// Flag bytes at offsets 60 and 64; any non-zero byte counts as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool RenderContext_IsMeasureQuiet(RenderContext* context)
	{
		return *(byte*)((nint)context + 60) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool RenderContext_IsDisabled(RenderContext* context)
	{
		return *(byte*)((nint)context + 64) != 0;
	}

	/// <summary>
	/// Back pointer to the owning node stored at offset 72.
	/// </summary>
	public unsafe static GeometryNode* RenderItemObj_GetNode(GeometryNode.RenderItemObj* item)
	{
		return (GeometryNode*)(*(int*)((nint)item + 72));
	}

	/// <summary>
	/// Offset 76 holds a GCHandle created elsewhere; only its Target changes, so the handle must
	/// already exist and is neither allocated nor freed here.
	/// </summary>
	public unsafe static void RenderItemObj_SetMesh(GeometryNode.RenderItemObj* item, msclr.VisitableGeometryRoot* gcMesh)
	{
		Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry visitableGeometry = VisitableGeometryRoot_Value(gcMesh);
		IntPtr intPtr = new IntPtr(*(int*)((nint)item + 76));
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = visitableGeometry;
	}

	/// <summary>
	/// Retargets the handle at offset 80, then, when the new value is not null, points that
	/// object's RenderItem back at this item. Passing a null root clears the link without touching
	/// the object held before.
	/// </summary>
	public unsafe static void RenderItemObj_SetMultiPassesClipped(GeometryNode.RenderItemObj* item, msclr.MultiPassesClippedRoot* gcMPClipped)
	{
		MultiPassesClipped clipped = MultiPassesClippedRoot_Value(gcMPClipped);
		msclr.MultiPassesClippedRoot* ptr = (msclr.MultiPassesClippedRoot*)((nint)item + 80);
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = clipped;
		if (null != MultiPassesClippedRoot_Value(ptr))
		{
			MultiPassesClippedRoot_Dereference(ptr).RenderItem = (OGS.Devices.IRenderItem*)item;
		}
	}

	/// <summary>
	/// Offset 84 is the same byte CreateRenderItem sets from the mesh's TwoSided value.
	/// </summary>
	public unsafe static void RenderItemObj_SetTwoSided(GeometryNode.RenderItemObj* item, [MarshalAs(UnmanagedType.U1)] bool bTwoSided)
	{
		*(bool*)((nint)item + 84) = bTwoSided;
	}

	public unsafe static void RenderItemObj_SetMatrix(GeometryNode.RenderItemObj* item, OGS.Objects.SharedMatrix* matrix)
	{
		RenderItem_SetMatrix((OGS.Devices.RenderItem*)item, matrix);
	}

	/// <summary>
	/// Returns null for an index at or past the vector size. Example: with 2 buffers, index 2 gives
	/// null and index 1 reads the pointer stored in element 1.
	/// </summary>
	public unsafe static OGS.Devices.AVertexBuffer* DecalRenderItem_GetVertexBuffer(GeometryNode.DecalRenderItem* item, int index)
	{
		std.VertexBufferVector* ptr = (std.VertexBufferVector*)((nint)item + 88);
		if ((int)VertexBufferVector_Size(ptr) <= index)
		{
			return null;
		}
		return (OGS.Devices.AVertexBuffer*)(*(int*)VertexBufferVector_At(ptr, (uint)index));
	}

	public unsafe static void DecalRenderItem_DecalSet(GeometryNode.DecalRenderItem* item, int index)
	{
		*(int*)((nint)item + 104) = index;
	}

	public unsafe static int DecalRenderItem_DecalSet(GeometryNode.DecalRenderItem* item)
	{
		return *(int*)((nint)item + 104);
	}

	/// <summary>
	/// Identifiers are compared by address, not content, so only the shared decal identifier
	/// returns this item; any other id goes to the base render item lookup.
	/// </summary>
	public unsafe static void* DecalRenderItem_GetInterface(GeometryNode.DecalRenderItem* item, OGS.Objects.UString* id)
	{
		if ((nint)id == (nint)s_decalRenderItemInterfaceId)
		{
			return (void*)item;
		}
		return RenderItem_GetInterface((OGS.Devices.RenderItem*)item, id);
	}

	/// <summary>
	/// Allocates and constructs a change packet for the node with the same free-on-throw pattern as
	/// SolidTexEffect_Create; the caller owns the result.
	/// </summary>
	public unsafe static OGS.Graphics.IChangePacket* GeometryNode_CreateChangePacket(GeometryNode* node)
	{
		MeshGroupChangePacket* ptr = (MeshGroupChangePacket*)OperatorNew(152u);
		bool flag = false;
		MeshGroupChangePacket* result;
		try
		{
			if (ptr != null)
			{
				result = MeshGroupChangePacket_Construct(ptr, node);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr);
			}
		}
		return (OGS.Graphics.IChangePacket*)result;
	}

	/// <summary>
	/// Chooses the item type from the instance's geometry at offset 244: a triangle mesh with at
	/// least one decal coordinate set gets a 112-byte decal item and sets node flag 8, and anything
	/// else, including non-mesh geometry, gets a plain 88-byte item. Both use free-on-throw
	/// cleanup. The byte at offset 84 is then set from the mesh's TwoSided value, false with no
	/// mesh, and the item is added to the node.
	/// </summary>
	public unsafe static void GeometryNode_CreateRenderItem(GeometryNode* node)
	{
		GeometryNode.RenderItemObj* ptr;
		Autodesk.Catalyst.Components.Interfaces.Display.ITriangleMesh triangleMesh = InstanceRoot_Value((msclr.InstanceRoot*)((nint)node + 244)).Geometry as Autodesk.Catalyst.Components.Interfaces.Display.ITriangleMesh;
		if (null != triangleMesh && ((Autodesk.Catalyst.Components.Interfaces.Display.IBaseMesh)triangleMesh).DecalTextureCoordinatesSetCount > 0)
		{
			GeometryNode.DecalRenderItem* ptr2 = (GeometryNode.DecalRenderItem*)OperatorNew(112u);
			bool flag = false;
			GeometryNode.DecalRenderItem* result;
			try
			{
				if (ptr2 != null)
				{
					result = DecalRenderItem_Construct(ptr2, node);
				}
				else
				{
					result = null;
				}
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr2);
				}
			}
			// The decal item is handled through the base item type, so the offset-84 write below
			// lands in a field both layouts share.
			ptr = (GeometryNode.RenderItemObj*)result;
			ARenderNode_SetFlag((OGS.Graphics.ARenderNode*)node, 8u, true);
		}
		else
		{
			GeometryNode.RenderItemObj* ptr4 = (GeometryNode.RenderItemObj*)OperatorNew(88u);
			bool flag2 = false;
			GeometryNode.RenderItemObj* ptr3;
			try
			{
				if (ptr4 != null)
				{
					ptr3 = RenderItemObj_Construct(ptr4, node);
				}
				else
				{
					ptr3 = null;
				}
				flag2 = true;
			}
			finally
			{
				if (!flag2)
				{
					___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr4);
				}
			}
			ptr = ptr3;
		}
		// A null allocation skips both the two-sided write and registration with the node.
		if (ptr != null)
		{
			if (null != triangleMesh && triangleMesh.TwoSided)
			{
				*(byte*)((nint)ptr + 84) = 1;
			}
			else
			{
				*(byte*)((nint)ptr + 84) = 0;
			}
			GeometryNode_AddRenderItem((OGS.Graphics.GeometryNode*)node, (OGS.Devices.IRenderItem*)ptr);
		}
	}

	/// <summary>
	/// Reuses an existing node for the tree node when one is found and creates one only otherwise.
	/// </summary>
	public unsafe static GeometryNode* GeometryNode_FindOrCreate(Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode pTN, INodeContainer pNodes)
	{
		_ = pTN.GraphNode;
		GeometryNode* ptr = (GeometryNode*)GeometryNode_FindExisting(pTN, pNodes);
		if (ptr == null)
		{
			ptr = (GeometryNode*)GeometryNode_CreateNew(pTN, pNodes);
		}
		return ptr;
	}

	/// <summary>
	/// An address match on the geometry node id returns the node itself; any other id falls through
	/// to the tree-node lookup.
	/// </summary>
	public unsafe static void* GeometryNode_GetInterface(GeometryNode* node, OGS.Objects.UString* interfaceID)
	{
		if ((nint)interfaceID == (nint)s_geometryNodeInterfaceId)
		{
			return (void*)node;
		}
		return TreeNodeRenderNode_GetInterface((TreeNodeRenderNode*)node, interfaceID);
	}

	public unsafe static void GeometryNode_SetForceSingleSided(GeometryNode* node, [MarshalAs(UnmanagedType.U1)] bool bForceSingleSided)
	{
		*(bool*)((nint)node + 240) = bForceSingleSided;
	}

	/// <summary>
	/// Copies by retargeting root's existing GCHandle to r's object; no handle is allocated or
	/// freed.
	/// </summary>
	public unsafe static msclr.MultiPassesClippedRoot* MultiPassesClippedRoot_Assign(msclr.MultiPassesClippedRoot* root, msclr.MultiPassesClippedRoot* r)
	{
		MultiPassesClipped clipped = MultiPassesClippedRoot_Value(r);
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = clipped;
		return root;
	}

	/// <summary>
	/// Offset 26 is the in-world byte also read by IsVisible and the InWorld getter.
	/// </summary>
	public unsafe static void TreeNodeRenderNode_InWorld(TreeNodeRenderNode* node, [MarshalAs(UnmanagedType.U1)] bool bInWorld)
	{
		*(bool*)((nint)node + 26) = bInWorld;
	}

	/// <summary>
	/// Compares the renderer's device generation with the one cached in byte 145; on a mismatch
	/// flag 8192 is cleared, then the cache is refreshed. Example: cached 3 and renderer 4 clears
	/// the flag and stores 4; a second call sees 4 and leaves the flag alone. With no renderer
	/// nothing changes.
	/// </summary>
	public unsafe static void TreeNodeRenderNode_CheckDeviceGeneration(TreeNodeRenderNode* node)
	{
		msclr.RendererRoot* ptr = (msclr.RendererRoot*)((nint)node + 124);
		if (null != RendererRoot_Value(ptr))
		{
			if (RendererRoot_Dereference(ptr).kDeviceGeneration != *(byte*)((nint)node + 145))
			{
				ARenderNode_SetFlag((OGS.Graphics.ARenderNode*)node, 8192u, false);
			}
			*(byte*)((nint)node + 145) = RendererRoot_Dereference(ptr).kDeviceGeneration;
		}
	}

	public unsafe static void TreeNodeRenderNode_SetMultiPassesClipped(TreeNodeRenderNode* node, msclr.MultiPassesClippedRoot* gcMPClipped)
	{
	}

	/// <summary>
	/// Shuts down the renderer cache only when it is a TreeNodeCache, then clears the cache
	/// reference and the root at offset 8, so a second call finds the root null and does nothing.
	/// </summary>
	public unsafe static void TreeNodeRenderNode_Shutdown(TreeNodeRenderNode* node)
	{
		msclr.TreeNodeRoot* ptr = (msclr.TreeNodeRoot*)((nint)node + 8);
		if (TreeNodeRoot_Value(ptr) != null)
		{
			TreeNodeCache treeNodeCache = TreeNodeRoot_Dereference(ptr).RendererCache as TreeNodeCache;
			if (null != treeNodeCache)
			{
				treeNodeCache.Shutdown();
			}
			TreeNodeRoot_Dereference(ptr).RendererCache = null;
			TreeNodeRoot_Assign(ptr, null);
		}
	}

	/// <summary>
	/// Visible when either the in-world byte at 26 or the overlay byte at 27 is non-zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool TreeNodeRenderNode_IsVisible(TreeNodeRenderNode* node)
	{
		bool result;
		if (*(byte*)((nint)node + 26) == 0 && *(byte*)((nint)node + 27) == 0)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool TreeNodeRenderNode_InWorld(TreeNodeRenderNode* node)
	{
		return *(byte*)((nint)node + 26) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool TreeNodeRenderNode_IsInOverlay(TreeNodeRenderNode* node)
	{
		return *(byte*)((nint)node + 27) != 0;
	}

	/// <summary>
	/// Reads through the root at offset 8 with no null check, so it needs that root set; Shutdown
	/// clears it.
	/// </summary>
	public unsafe static byte TreeNodeRenderNode_GetDepthLayer(TreeNodeRenderNode* node)
	{
		return TreeNodeRoot_Dereference((msclr.TreeNodeRoot*)((nint)node + 8)).Attributes.DepthLayer;
	}

	/// <summary>
	/// Steps back 120 bytes from this pointer to reach the render node base.
	/// </summary>
	public unsafe static OGS.Graphics.ARenderNode* TreeNodeRenderNode_GetRenderNode(TreeNodeRenderNode* node)
	{
		return (OGS.Graphics.ARenderNode*)((nint)node - 120);
	}

	/// <summary>
	/// Retargets the existing GCHandle at offset 4 to the renderer; no handle is allocated here.
	/// </summary>
	public unsafe static void TreeNodeRenderNode_SetRenderer(TreeNodeRenderNode* node, msclr.RendererRoot* pRenderer)
	{
		Autodesk.Catalyst.Components.OGSLink.Renderer.Renderer renderer = RendererRoot_Value(pRenderer);
		IntPtr intPtr = new IntPtr(*(int*)((nint)node + 4));
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = renderer;
	}

	public unsafe static void TreeNodeRenderNode_SetDirty(TreeNodeRenderNode* node, IRenderNode.DirtyFlags dirtyFlags)
	{
	}

	public unsafe static void TreeNodeRenderNode_ApplyChange(TreeNodeRenderNode* node, IChangePacket* pChange)
	{
	}

	public unsafe static void TreeNodeRenderNode_UpdateView(TreeNodeRenderNode* node, OGS.Devices.IRenderCamera* pCam, int height, float pixelsPerPoint)
	{
	}

	/// <summary>
	/// The render node id yields the address 120 bytes in and the pass flag id the address 112
	/// bytes in, both null for a null node; other ids go to the geometry base lookup.
	/// </summary>
	public unsafe static void* TreeNodeRenderNode_GetInterface(TreeNodeRenderNode* node, OGS.Objects.UString* id)
	{
		if ((nint)id == (nint)s_renderNodeInterfaceId)
		{
			if (node != null)
			{
				return (void*)((nint)node + 120);
			}
			return null;
		}
		void* result;
		if ((nint)id == (nint)s_passFlagInterfaceId)
		{
			result = (node != null) ? (void*)((nint)node + 112) : null;
		}
		else
		{
			result = GeometryNodeBase_GetInterface((OGS.Graphics.GeometryNode*)node, id);
		}
		if (result != null)
		{
			return result;
		}
		if ((nint)id == (nint)s_passFlagInterfaceId)
		{
			if (node != null)
			{
				return (void*)((nint)node + 112);
			}
			return null;
		}
		return GeometryNodeBase_GetInterface((OGS.Graphics.GeometryNode*)node, id);
	}

	/// <summary>
	/// Same allocate, construct and free-on-throw pattern, here for a 144-byte render node change
	/// packet.
	/// </summary>
	public unsafe static OGS.Graphics.IChangePacket* TreeNodeRenderNode_CreateChangePacket(TreeNodeRenderNode* node)
	{
		RenderNodeChangePacket* ptr = (RenderNodeChangePacket*)OperatorNew(144u);
		bool flag = false;
		RenderNodeChangePacket* result;
		try
		{
			if (ptr != null)
			{
				result = RenderNodeChangePacket_Construct(ptr, node);
			}
			else
			{
				result = null;
			}
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr);
			}
		}
		return (OGS.Graphics.IChangePacket*)result;
	}

	/// <summary>
	/// Node type is a 4-byte value at offset 28, read and written as unsigned.
	/// </summary>
	public unsafe static uint TreeNodeRenderNode_NodeType(TreeNodeRenderNode* node)
	{
		return (uint)(*(int*)((nint)node + 28));
	}

	public unsafe static void TreeNodeRenderNode_NodeType(TreeNodeRenderNode* node, uint type)
	{
		*(int*)((nint)node + 28) = (int)type;
	}

	public unsafe static void TreeNodeRenderNode_SetUpdate(TreeNodeRenderNode* node, [MarshalAs(UnmanagedType.U1)] bool bUpdate)
	{
		*(bool*)((nint)node + 33) = bUpdate;
	}

	/// <summary>
	/// Composite flag is the byte at offset 104, read back by the getter below.
	/// </summary>
	public unsafe static void TreeNodeRenderNode_Composite(TreeNodeRenderNode* node, [MarshalAs(UnmanagedType.U1)] bool comp)
	{
		*(bool*)((nint)node + 104) = comp;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool TreeNodeRenderNode_Composite(TreeNodeRenderNode* node)
	{
		return *(byte*)((nint)node + 104) != 0;
	}

	/// <summary>
	/// Only the pass flag id is answered here, at 112 bytes in; every other id goes to the geometry
	/// base lookup.
	/// </summary>
	public unsafe static void* PassRenderNode_GetInterface(PassRenderNode* node, OGS.Objects.UString* id)
	{
		if ((nint)id == (nint)s_passFlagInterfaceId)
		{
			if (node != null)
			{
				return (void*)((nint)node + 112);
			}
			return null;
		}
		return GeometryNodeBase_GetInterface((OGS.Graphics.GeometryNode*)node, id);
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value in the root's 4-byte slot;
	/// later Assign and Value calls reuse that handle until Destroy frees it.
	/// </summary>
	[SpecialName]
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	public unsafe static msclr.VisitableGeometryRoot* VisitableGeometryRoot_Construct(msclr.VisitableGeometryRoot* root)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)root = (int)intPtr.ToPointer();
		return root;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot; the root must not be read or destroyed again
	/// afterwards.
	/// </summary>
	[SpecialName]
	[SecurityCritical]
	[DebuggerStepThrough]
	public unsafe static void VisitableGeometryRoot_Destroy(msclr.VisitableGeometryRoot* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Free();
		*(int*)root = 0;
	}

	public unsafe static msclr.VisitableGeometryRoot* VisitableGeometryRoot_Assign(msclr.VisitableGeometryRoot* root, msclr.VisitableGeometryRoot* r)
	{
		Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry visitableGeometry = VisitableGeometryRoot_Value(r);
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		gchandle.Target = visitableGeometry;
		return root;
	}

	/// <summary>
	/// Casts the target of the stored handle; a target of another type makes the cast throw
	/// InvalidCastException, while null passes through.
	/// </summary>
	[SecuritySafeCritical]
	public unsafe static Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry VisitableGeometryRoot_Value(msclr.VisitableGeometryRoot* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry)gchandle.Target;
	}

	/// <summary>
	/// Same lookup as VisitableGeometryRoot_Value.
	/// </summary>
	[SecuritySafeCritical]
	public unsafe static Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry VisitableGeometryRoot_ToObject(msclr.VisitableGeometryRoot* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (Autodesk.Catalyst.Components.Interfaces.Core.IVisitableGeometry)gchandle.Target;
	}

	/// <summary>
	/// Same handle lookup, cast to the scene instance type.
	/// </summary>
	[SecuritySafeCritical]
	public unsafe static Autodesk.Catalyst.Components.Display.Scene.Instance InstanceRoot_ToObject(msclr.InstanceRoot* root)
	{
		IntPtr intPtr = new IntPtr(*(int*)root);
		GCHandle gchandle = (GCHandle)intPtr;
		return (Autodesk.Catalyst.Components.Display.Scene.Instance)gchandle.Target;
	}

	/// <summary>
	/// An address match on the change packet id returns the packet itself; anything else goes to
	/// the item change packet lookup.
	/// </summary>
	public unsafe static void* MeshGroupChangePacket_GetInterface(MeshGroupChangePacket* packet, OGS.Objects.UString* interfaceID)
	{
		if ((nint)interfaceID == (nint)s_changePacketInterfaceId)
		{
			return (void*)packet;
		}
		return ItemChangePacket_GetInterface((OGS.Graphics.ItemChangePacket*)packet, interfaceID);
	}

	/// <summary>
	/// Steps back 136 bytes from this pointer to reach the change packet base.
	/// </summary>
	public unsafe static OGS.Graphics.ChangePacket* MeshGroupChangePacket_GetChangePacket(MeshGroupChangePacket* packet)
	{
		return (OGS.Graphics.ChangePacket*)((nint)packet - 136);
	}
}
