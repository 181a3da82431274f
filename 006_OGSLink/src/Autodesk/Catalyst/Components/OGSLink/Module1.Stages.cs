/*
 * Bridges managed render code to native stage and scene records laid out in raw memory, reading
 * and writing fields at fixed byte offsets, with pointers held as 32-bit values. Small
 * constructors pack functor and pair records; the destructor and copy helpers manage the member
 * stored at offset 4 of those pairs; several helpers return their argument unchanged. Native
 * records reach managed objects such as dictionaries, node lists and analyses through GCHandle
 * slots, which follow a Construct, Assign, Get, Destroy sequence. Stage helpers run, abort, clone
 * and search script commands, and viewport helpers turn a projection matrix into view bounds and
 * narrow it to a sub-rectangle. Paired initializers fill static fields from svt and svs results.
 */
using global::Autodesk.Catalyst.Components.Display.Scene;
using global::Autodesk.Catalyst.Components.Display.Scene.Resolve;
using global::OGS;
using global::OGS.Devices;
using global::OGS.Graphics;
using global::OGS.Objects;
using global::System;
using global::System.Collections.Generic;
using global::System.Diagnostics;
using global::System.Runtime.InteropServices;
using global::System.Security;
using static global::Module1;

namespace Autodesk.Catalyst.Components.OGSLink
{

	internal partial class Module1
	{
		/// <summary>
		/// Packs the plane-check pointer into the first 4 bytes as a 32-bit int and the
		/// normal-reversal flag into the byte at offset 4, then returns self so the caller can pass
		/// the record straight into a wider functor such as cag.
		/// </summary>
		internal static unsafe caf* Functor_Construct(caf* self, _CheckPlaneWithViewDirection* checkPlane, [MarshalAs(UnmanagedType.U1)] bool bRevertNormal)
		{
			*(int*)self = (int)checkPlane;
			*(bool*)((nint)self + 4) = bRevertNormal;
			return self;
		}

		/// <summary>
		/// Same two-slot layout as Functor_Construct: the map pointer at offset 0 and the caf record at offset 4,
		/// both stored as 32-bit values.
		/// </summary>
		internal static unsafe cag* Functor_Construct(cag* self, std.bzs* planeSetsMap, caf* createPlaneSetForStencil)
		{
			*(int*)self = (int)planeSetsMap;
			*(int*)((nint)self + 4) = (int)createPlaneSetForStencil;
			return self;
		}

		/// <summary>
		/// Chains two operations: the cag record at offset 0 runs first and the node-plane-set
		/// recorder at offset 4 second. Both are stored as 32-bit values with the same layout as
		/// the other two-slot functors.
		/// </summary>
		internal static unsafe cah* Functor_Construct(cah* self, cag* opBegin, _RecordNodePlaneSetMap* opEnd)
		{
			*(int*)self = (int)opBegin;
			*(int*)((nint)self + 4) = (int)opEnd;
			return self;
		}

		/// <summary>
		/// Same layout as Functor_Construct, built around a key-based plane check.
		/// </summary>
		internal static unsafe cai* Functor_Construct(cai* self, _CheckPlaneWithKey* checkPlane, [MarshalAs(UnmanagedType.U1)] bool bRevertNormal)
		{
			*(int*)self = (int)checkPlane;
			*(bool*)((nint)self + 4) = bRevertNormal;
			return self;
		}

		/// <summary>
		/// Same begin/end layout as the cah constructor, but the first stage is the key-based cai
		/// record instead of cag.
		/// </summary>
		internal static unsafe caj* Functor_Construct(caj* self, cai* opBegin, _RecordNodePlaneSetMap* opEnd)
		{
			*(int*)self = (int)opBegin;
			*(int*)((nint)self + 4) = (int)opEnd;
			return self;
		}

		/// <summary>
		/// Pairs the key-based cai record with a no-op end operation, so only the begin slot
		/// carries work.
		/// </summary>
		internal static unsafe cak* Functor_Construct(cak* self, cai* opBegin, _Noop* opEnd)
		{
			*(int*)self = (int)opBegin;
			*(int*)((nint)self + 4) = (int)opEnd;
			return self;
		}

		/// <summary>
		/// Returns its argument unchanged. The helpers of this shape below (rzv, rzw, rzx, rzz,
		/// sai, sat, sav, the Tile ones, sji, sjl, sjn, sjo) behave the same way.
		/// </summary>
		internal static unsafe GeometryNode** rzt(GeometryNode** _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// The first slot copies the node pointer value read from _Val1, not the address of _Val1.
		/// The second member at offset 4 is built by ueu from _Val2, and ScalarDeletingDestructor
		/// later tears it down with uev.
		/// </summary>
		internal static unsafe std.bzn* construct_pair(std.bzn* self, GeometryNode** _Val1, py* _Val2)
		{
			*(int*)self = *(int*)_Val1;
			ueu((py*)((nint)self + 4), _Val2);
			return self;
		}

		internal static unsafe std.bzn* rzv(std.bzn* _Arg)
		{
			return _Arg;
		}

		internal static unsafe adt* rzw(adt* _Arg)
		{
			return _Arg;
		}

		internal static unsafe aal* rzx(aal* _Arg)
		{
			return _Arg;
		}

		internal static unsafe std.bzq* rzz(std.bzq* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Tears down the member at offset 4 through uev first, then frees the record only when bit
		/// 0 of flags is set. For example, flags 1 destroys and deletes, while flags 0 only
		/// destroys, for records whose memory the caller still owns. The returned pointer must not
		/// be used after a delete.
		/// </summary>
		internal static unsafe void* ScalarDeletingDestructor(std.bzx* self, uint flags)
		{
			uev((py*)((nint)self + 4));
			if ((flags & 1U) != 0)
			{
				delete((void*)self);
			}
			return (void*)self;
		}

		internal static unsafe py* sai(py* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Same layout and steps as the bzn construct_pair: the node pointer value goes at offset 0
		/// and ueu builds the member at offset 4.
		/// </summary>
		internal static unsafe std.bzo* construct_pair(std.bzo* self, GeometryNode** _Val1, py* _Val2)
		{
			*(int*)self = *(int*)_Val1;
			ueu((py*)((nint)self + 4), _Val2);
			return self;
		}

		/// <summary>
		/// Ignores self and reads the flag from the managed tree node's attributes, so the cah, caj
		/// and cak overloads give the same answer for the same node.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool HasUnionClippingPlanes(cah* self, msclr.gu* aTreeNode)
		{
			return TreeNodeRoot_Value(aTreeNode).Attributes.HasUnionClippingPlanes;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool HasUnionClippingPlanes(caj* self, msclr.gu* aTreeNode)
		{
			return TreeNodeRoot_Value(aTreeNode).Attributes.HasUnionClippingPlanes;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool HasUnionClippingPlanes(cak* self, msclr.gu* aTreeNode)
		{
			return TreeNodeRoot_Value(aTreeNode).Attributes.HasUnionClippingPlanes;
		}

		internal static unsafe py* sat(py* _Arg)
		{
			return _Arg;
		}

		internal static unsafe std.cbu* sav(std.cbu* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Builds a bzx from a bzn by copying the node pointer slot and passing both offset-4
		/// members to ueu. This gives the bzx the layout that its ScalarDeletingDestructor expects.
		/// </summary>
		internal static unsafe std.bzx* copy_construct(std.bzx* self, std.bzn* _Right)
		{
			*(int*)self = *(int*)_Right;
			ueu((py*)((nint)self + 4), (py*)((nint)_Right + 4));
			return self;
		}

		/// <summary>
		/// Stores the svt result in a static field. Each sbb/sbc-style pair below fills one field
		/// from svt and its partner from svs.
		/// </summary>
		internal static void sbb()
		{
			lod = svt();
		}

		internal static void sbc()
		{
			lob = svs();
		}

		/// <summary>
		/// Ignores both self and argument, fills result through syi with the values 2 and 2, and
		/// returns the same result pointer.
		/// </summary>
		internal static unsafe oh* sbg(CatalystSceneStage* self, oh* result, oh* argument)
		{
			syi(result, 2, 2);
			return result;
		}

		/// <summary>
		/// Returns false without touching the renderer when trulyRun is false. Otherwise it
		/// dereferences the renderer handle at offset 184, hands it the display list held at offset
		/// 188, and returns whatever _Render reports.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool CatalystSceneStage_Run(CatalystSceneStage* self, double time, void* userData, [MarshalAs(UnmanagedType.U1)] bool trulyRun)
		{
			bool rendered;
			if (trulyRun)
			{
				rendered = RendererRoot_Dereference((msclr.gm*)((nint)self + 184))._Render(DisplayListRoot_Get((msclr.sk*)((nint)self + 188)));
			}
			else
			{
				rendered = false;
			}
			return rendered;
		}

		internal static void sbj()
		{
			lpo = svt();
		}

		internal static void sbk()
		{
			lpm = svs();
		}

		internal static unsafe Tile* sbz(Tile* _Arg)
		{
			return _Arg;
		}

		internal static unsafe Tile* sca(Tile* _Arg)
		{
			return _Arg;
		}

		internal static unsafe Tile* scb(Tile* _Arg)
		{
			return _Arg;
		}

		internal static unsafe Tile* scc(Tile* _Arg)
		{
			return _Arg;
		}

		internal static void scd()
		{
			lqf = svt();
		}

		internal static void sce()
		{
			lqd = svs();
		}

		/// <summary>
		/// Reads the 32-bit handle stored in the native slot and returns its target cast to
		/// Analyses. A zeroed slot makes the GCHandle conversion throw, and a target of another
		/// type makes the cast throw.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe Autodesk.Catalyst.Components.Display.Analyses.Analyses AnalysesRoot_Get(msclr.bvi* root)
		{
			IntPtr handle = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)handle;
			return (Autodesk.Catalyst.Components.Display.Analyses.Analyses)gCHandle.Target;
		}

		internal static void sco()
		{
			lrb = svt();
		}

		internal static void scp()
		{
			lqz = svs();
		}

		internal static void scz()
		{
			ltd = svt();
		}

		internal static void sda()
		{
			ltb = svs();
		}

		/// <summary>
		/// Ignores self and returns the shared static class id, so every config of this type
		/// reports the same value.
		/// </summary>
		internal static unsafe int FlatShadedStageConfig_ClassId(FlatShadedStage.Config* self)
		{
			return flatShadedStageConfigClassId;
		}

		/// <summary>
		/// Treats the stage as its FragmentStage base and returns what ser reports for it.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool sdl(FlatShadedStage* self)
		{
			return ser((FragmentStage*)self);
		}

		internal static void sej()
		{
			lvz = svt();
		}

		internal static void sek()
		{
			lvx = svs();
		}

		/// <summary>
		/// Writes the multithreading flag as one byte at offset 560. The getter below reads the
		/// same byte.
		/// </summary>
		internal static unsafe void CatalystScriptInterpreter_MultiThreaded(CatalystScriptInterpreter* self, [MarshalAs(UnmanagedType.U1)] bool bMultiThreaded)
		{
			*(bool*)((nint)self + 560) = bMultiThreaded;
		}

		/// <summary>
		/// Any nonzero byte at offset 560 counts as true, not only 1.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool CatalystScriptInterpreter_MultiThreaded(CatalystScriptInterpreter* self)
		{
			return *(byte*)((nint)self + 560) != 0;
		}

		/// <summary>
		/// self points 16 bytes into the renderer, at its IClone part. The code steps back 16 bytes
		/// to reach the whole object, copy-constructs it into a new 52-byte block, and steps
		/// forward 16 again to return the clone's IClone part.
		/// </summary>
		internal static unsafe IClone* CatalystScriptPipeRenderer_Clone(CatalystScriptPipeRenderer* self)
		{
			CatalystScriptPipeRenderer* ptr;
			nint intPtr;
			CatalystScriptPipeRenderer* ptr2 = (CatalystScriptPipeRenderer*)(void*)OperatorNew(52u);
			bool flag = false;
			try
			{
				if (ptr2 != null)
				{
					ptr = CatalystScriptPipeRenderer_CopyConstruct(ptr2, (CatalystScriptPipeRenderer*)((nint)self - 16));
				}
				else
				{
					ptr = null;
				}
				// The flag is set only after the copy constructor returns. If the constructor
				// throws, the finally block sees false and frees the 52-byte block, so a failed
				// copy does not leak.
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)ptr2);
				}
			}
			// A null allocation leaves ptr null, and the method then returns null instead of a
			// pointer 16 bytes past null.
			if (ptr != null)
			{
				intPtr = (nint)ptr + 16;
			}
			else
			{
				intPtr = 0;
			}
			return (IClone*)intPtr;
		}

		/// <summary>
		/// Runs the base stage's handling first through vkt, then forwards the same isAbort value
		/// to the script interpreter whose handle is at offset 188, but only when that handle is
		/// nonzero.
		/// </summary>
		internal static unsafe void seu(FragmentStage* self, [MarshalAs(UnmanagedType.U1)] bool isAbort)
		{
			vkt((BaseStage*)self, isAbort);
			FragmentStage* ptr = (FragmentStage*)((nint)self + 188);
			if ((nint)ScriptInterpreterHandle_Get((gt*)ptr) != 0)
			{
				vkw(vbc((ScriptInterpreter*)ScriptInterpreterHandle_Dereference((gt*)ptr)), isAbort);
			}
		}

		/// <summary>
		/// Matches by pointer identity, not by string contents. The command name is compared with
		/// the command's first 32-bit field, and the six arguments are read 24 bytes apart, from
		/// offset 8 to offset 128. All seven must match.
		/// </summary>
		internal static unsafe int FragmentStage_FindCommand(FragmentStage* self, ScriptFragment* pFragment, UString* cmdName, int* count, UString* arg0, UString* arg1, UString* arg2, UString* arg3, UString* arg4, UString* arg5)
		{
			int num;
			int result = -1;
			*count = 0;
			// A null fragment, or one with no commands, leaves the result at -1 and the count at
			// 0.
			if (pFragment != null)
			{
				num = 0;
				if (num < ScriptFragment_GetCommandCount(pFragment))
				{
					do
					{
						SScriptCommand* ptr = ScriptFragment_GetCommand(pFragment, num);
						if ((nint)cmdName == (nint)(nuint)(uint)(*(int*)ptr)
							&& (nint)arg0 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 8))
							&& (nint)arg1 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 32))
							&& (nint)arg2 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 56))
							&& (nint)arg3 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 80))
							&& (nint)arg4 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 104))
							&& (nint)arg5 == (nint)ScriptCommandArgument_GetString((SScriptCommand.Argument*)((nint)ScriptFragment_GetCommand(pFragment, num) + 128)))
						{
							*count += 1;
							// Only the first match sets the result, while count keeps rising for
							// every match. For example, matches at indices 2 and 5 return 2 with
							// count set to 2.
							if (result == -1)
							{
								result = num;
							}
						}
						num++;
					}
					while (num < ScriptFragment_GetCommandCount(pFragment));
				}
			}
			return result;
		}

		internal static void sfa()
		{
			lwu = svt();
		}

		internal static void sfb()
		{
			lws = svs();
		}

		/// <summary>
		/// Uses the FragmentStage run logic unchanged, so the same trulyRun and return rules apply.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool GrayscaleStage_Run(GrayscaleStage* self, double time, void* userData, [MarshalAs(UnmanagedType.U1)] bool trulyRun)
		{
			return FragmentStage_Run((FragmentStage*)self, time, userData, trulyRun);
		}

		internal static void sfl()
		{
			lxo = svt();
		}

		internal static void sfm()
		{
			lxm = svs();
		}

		/// <summary>
		/// Adds the three strings from sxy, tig and syd to the exclusion list only for the argument
		/// pass, and only when the child is one of the two stages reached through the slots at
		/// offsets 132 and 136.
		/// </summary>
		internal static unsafe void HighlightingStage_ExcludeFromChild(HighlightingStage* self, [MarshalAs(UnmanagedType.U1)] bool isArguments, IStage* childStage, ListOfPUStrings* excludeFromChild)
		{
			if (isArguments)
			{
				if ((nint)uqk((ahq*)((nint)self + 132)) == (nint)childStage || (nint)uqk((ahq*)((nint)self + 136)) == (nint)childStage)
				{
					StringList_PushBack((hu*)excludeFromChild, sxy());
					StringList_PushBack((hu*)excludeFromChild, tig());
					StringList_PushBack((hu*)excludeFromChild, syd());
				}
			}
		}

		internal static void sga()
		{
			lym = svt();
		}

		internal static void sgb()
		{
			lyk = svs();
		}

		/// <summary>
		/// Runs tku on the base stage and reports success without checking any result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool sgh(IdentificationAnalysisStage* self)
		{
			tku((BaseStage*)self);
			return true;
		}

		[DebuggerStepThrough]
		[SecuritySafeCritical]
		internal static unsafe msclr.ccg* TreeNodesByColorRoot_Construct(msclr.ccg* root)
		{
			// Allocates the handle with a null target; the target is set later through TreeNodesByColorRoot_Assign. Each
			// handle must be released once through TreeNodesByColorRoot_Destroy, or the handle leaks.
			IntPtr value = (IntPtr)GCHandle.Alloc(null);
			*(int*)root = (int)value.ToPointer();
			return root;
		}

		/// <summary>
		/// Frees the GCHandle and zeroes the slot. A later Get on this slot, or a second Destroy,
		/// then converts a zero handle, which makes GCHandle throw.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe void TreeNodesByColorRoot_Destroy(msclr.ccg* root)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)intPtr;
			gCHandle.Free();
			*(int*)root = 0;
		}

		/// <summary>
		/// Replaces the handle's target in place; the previously assigned dictionary is no longer
		/// kept alive through this slot.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal static unsafe msclr.ccg* TreeNodesByColorRoot_Assign(msclr.ccg* root, Dictionary<System.Drawing.Color, TreeNode> t)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle obj = (GCHandle)intPtr;
			obj.Target = t;
			return root;
		}

		/// <summary>
		/// Returns null until TreeNodesByColorRoot_Assign has set a target, because the handle
		/// starts empty.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe Dictionary<System.Drawing.Color, TreeNode> TreeNodesByColorRoot_Get(msclr.ccg* root)
		{
			IntPtr value = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)value;
			return (Dictionary<System.Drawing.Color, TreeNode>)gCHandle.Target;
		}

		internal static void sgp()
		{
			lyx = svt();
		}

		internal static void sgq()
		{
			lyv = svs();
		}

		/// <summary>
		/// Runs the children in list order and stops after the first child that fails. For example,
		/// with three children where the second fails, the first two run, the third is skipped and
		/// the result is false. An empty list runs nothing and returns true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool MutableSeriesStage_Run(MutableSeriesStage* self, double time, void* userData, [MarshalAs(UnmanagedType.U1)] bool trulyRun)
		{
			int num;
			bool result = true;
			num = 0;
			if (num < StageList_Count(*(int*)((nint)self + 128)))
			{
				while (result)
				{
					*(int*)((nint)self + 160) = num;
					IStage* stage = (IStage*)*(int*)StageList_At(*(int*)((nint)self + 128), num);
					if (!AParentStage_RunChild((AParentStage*)self, stage, time, userData, trulyRun))
					{
						result = false;
					}
					num = num + 1;
					// The count is read again after each child, so the loop stops at the current
					// list length.
					if (num >= StageList_Count(*(int*)((nint)self + 128)))
					{
						break;
					}
				}
			}
			*(int*)((nint)self + 160) = -1;
			return result;
		}

		internal static void shg()
		{
			mal = svt();
		}

		internal static void shh()
		{
			maj = svs();
		}

		/// <summary>
		/// Same as sgh: runs tku on the base stage and returns true unconditionally.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool shn(OcclusionAnalysisStage* self)
		{
			tku((BaseStage*)self);
			return true;
		}

		[SecuritySafeCritical]
		[DebuggerStepThrough]
		internal static unsafe msclr.cci* NodeListRoot_Construct(msclr.cci* root)
		{
			// Same lifecycle as TreeNodesByColorRoot_Construct: the handle starts empty and is freed exactly once through
			// NodeListRoot_Destroy.
			IntPtr value = (IntPtr)GCHandle.Alloc(null);
			*(int*)root = (int)value.ToPointer();
			return root;
		}

		[SecurityCritical]
		[DebuggerStepThrough]
		internal static unsafe void NodeListRoot_Destroy(msclr.cci* root)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)intPtr;
			gCHandle.Free();
			*(int*)root = 0;
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe msclr.cci* NodeListRoot_Assign(msclr.cci* root, List<Node> t)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle obj = (GCHandle)intPtr;
			obj.Target = t;
			return root;
		}

		/// <summary>
		/// Returns null until NodeListRoot_Assign has set a target.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe List<Node> NodeListRoot_Get(msclr.cci* root)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)intPtr;
			return (List<Node>)gCHandle.Target;
		}

		/// <summary>
		/// Reads the slot exactly as NodeListRoot_Get does, so the two return the same list.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe List<Node> NodeListRoot_Dereference(msclr.cci* root)
		{
			IntPtr intPtr = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)intPtr;
			return (List<Node>)gCHandle.Target;
		}

		internal static void shw()
		{
			mbc = svt();
		}

		internal static void shx()
		{
			mba = svs();
		}

		internal static void sid()
		{
			mgx = svt();
		}

		internal static void sie()
		{
			mgv = svs();
		}

		/// <summary>
		/// Passes the initialize flag to tin on the base stage and returns its result.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool siw(PositioningShaderStage* self, [MarshalAs(UnmanagedType.U1)] bool bInitialize)
		{
			return tin((BaseStage*)self, bInitialize);
		}

		/// <summary>
		/// Reinterprets the ccn record as cco and hands it to vmo.
		/// </summary>
		internal static unsafe void sjf(std.ccn* self)
		{
			vmo((std.cco*)self);
		}

		/// <summary>
		/// Copies the two pointer values from _Val1 and _Val2 into slots 0 and 4. Neither
		/// pointed-to object is copied or owned.
		/// </summary>
		internal static unsafe std.ccz* construct_pair(std.ccz* self, UString** _Val1, char** _Val2)
		{
			*(int*)self = *(int*)_Val1;
			*(int*)((nint)self + 4) = *(int*)_Val2;
			return self;
		}

		internal static unsafe std.cdb* construct_pair(std.cdb* self, UString** _Val1, char** _Val2)
		{
			*(int*)self = *(int*)_Val1;
			*(int*)((nint)self + 4) = *(int*)_Val2;
			return self;
		}

		internal static unsafe char** sji(char** _Arg)
		{
			return _Arg;
		}

		internal static unsafe std.ccz* sjl(std.ccz* _Arg)
		{
			return _Arg;
		}

		internal static unsafe std.cct* sjn(std.cct* _Arg)
		{
			return _Arg;
		}

		internal static unsafe std.cct* sjo(std.cct* _Arg)
		{
			return _Arg;
		}

		/// <summary>
		/// Converts a ccz pair into a ccw by copying both 32-bit slots as they are.
		/// </summary>
		internal static unsafe std.ccw* copy_construct(std.ccw* self, std.ccz* _Right)
		{
			*(int*)self = *(int*)_Right;
			*(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
			return self;
		}

		internal static unsafe int PosterizedIllustrationStageConfig_ClassId(PosterizedIllustrationStage.Config* self)
		{
			return posterizedIllustrationStageConfigClassId;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool ska(PosterizedIllustrationStage* self)
		{
			return ser((FragmentStage*)self);
		}

		internal static void skf()
		{
			mjt = svt();
		}

		internal static void skg()
		{
			mjr = svs();
		}

		internal static unsafe int SilhouetteStageConfig_ClassId(SilhouetteStage.Config* self)
		{
			return silhouetteStageConfigClassId;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool sko(SilhouetteStage* self)
		{
			return ser((FragmentStage*)self);
		}

		internal static void sle()
		{
			mlv = svt();
		}

		internal static void slf()
		{
			mlt = svs();
		}

		/// <summary>
		/// Ignores self and returns the static viewport class id.
		/// </summary>
		internal static unsafe int ViewportStage_ClassId(ViewportStage* self)
		{
			return viewportStageClassId;
		}

		internal static unsafe DrawManager* GetDrawManager()
		{
			return drawManager;
		}

		/// <summary>
		/// Turns the projection matrix into six bounds, stored as [-x, +x, -y, +y, a, b]. The x and
		/// y bounds are always symmetric about zero. The branch is chosen by whether MatrixElement11 is
		/// nonzero.
		/// </summary>
		internal static unsafe void ViewportStage_GetViewVolume(ViewportStage* self, float* viewVolume, SharedMatrix* projMat)
		{
			float num;
			float num2;
			float num3;
			float num4;
			float num5;
			float num6;
			if (MatrixElement11(projMat) != 0f)
			{
				// Here a = -MatrixElement14/MatrixElement10 and b = MatrixElement10*a/(MatrixElement10-1). The x and y extents are a divided by
				// MatrixElement0 and by MatrixElement5. For example, MatrixElement14 = -2 and MatrixElement10 = 2 give a = 1 and b = 2. Then MatrixElement0
				// = 0.5 gives x bounds of ±2.
				double num7 = -MatrixElement14(projMat);
				// A MatrixElement10 of zero yields an infinite or NaN bound instead of an
				// exception, because the division is in floating point.
				float num8 = (float)(num7 / MatrixElement10(projMat));
				double num9 = (double)MatrixElement10(projMat) * (double)num8;
				// A MatrixElement10 of exactly 1 makes this divisor zero, so b becomes infinite.
				float num10 = (float)(num9 / (MatrixElement10(projMat) - 1d));
				num5 = (float)((double)num8 / (double)MatrixElement0(projMat));
				num6 = -num5;
				num3 = (float)((double)num8 / (double)MatrixElement5(projMat));
				num4 = -num3;
				num = num8;
				num2 = num10;
			}
			else
			{
				// Here a = -MatrixElement14/MatrixElement10 and b = a + 1/MatrixElement10. The extents are 1/MatrixElement0 and 1/MatrixElement5. For
				// example, MatrixElement14 = -0.5 and MatrixElement10 = 0.5 give a = 1 and b = 3. Then MatrixElement0 = 0.5 gives x
				// bounds of ±2.
				double negOffset = -MatrixElement14(projMat);
				float num11 = (float)(negOffset / MatrixElement10(projMat));
				float num12 = (float)(1d / MatrixElement10(projMat) + num11);
				float num13 = (float)(1d / MatrixElement0(projMat));
				num6 = -num13;
				float num14 = (float)(1d / MatrixElement5(projMat));
				num4 = -num14;
				num = num11;
				num2 = num12;
				num5 = num13;
				num3 = num14;
			}
			viewVolume[0] = num6;
			viewVolume[1] = num5;
			viewVolume[2] = num4;
			viewVolume[3] = num3;
			viewVolume[4] = num;
			viewVolume[5] = num2;
		}

		/// <summary>
		/// x0 and x1 are fractions across the stored x range, where 0 gives viewVolume[0] and 1
		/// gives viewVolume[1]. The y fractions run from the top bound viewVolume[3] toward
		/// viewVolume[2]. For example, bounds of ±2 with x0 0.25 and x1 0.75 give -1 and 1.
		/// </summary>
		internal static unsafe void ViewportStage_NarrowProjection(ViewportStage* self, float x0, float x1, float y0, float y1, float* viewVolume, SharedMatrix* pProjMatrix)
		{
			float num3;
			float num4;
			float num5;
			float num6 = (float)((1d - x0) * viewVolume[0] + (double)viewVolume[1] * (double)x0);
			num5 = (float)((1d - x1) * viewVolume[0] + (double)viewVolume[1] * (double)x1);
			num4 = (float)((1d - y0) * viewVolume[3] + (double)viewVolume[2] * (double)y0);
			num3 = (float)((1d - y1) * viewVolume[3] + (double)viewVolume[2] * (double)y1);
			// viewVolume[4] is used only by the MatrixElement11 branch, as the scale factor.
			float num7 = viewVolume[4];
			// The MatrixElement11 branch scales by 2 times viewVolume[4], and the other branch by 2. The two
			// branches write the offset terms through different setters. x0 equal to x1, or y0
			// equal to y1, gives a zero width. The double division then gives infinity or NaN
			// rather than throwing.
			if (MatrixElement11(pProjMatrix) != 0f)
			{
				double num8 = num7 * 2.0;
				double num9 = (double)num5 - (double)num6;
				MatrixElement0(pProjMatrix, (float)(num8 / num9));
				double value = (double)num4 - (double)num3;
				MatrixElement5(pProjMatrix, (float)(num8 / value));
				MatrixElement2(pProjMatrix, (float)(-(((double)num5 + (double)num6) / num9)));
				MatrixElement6(pProjMatrix, (float)(-(((double)num3 + (double)num4) / value)));
			}
			else
			{
				// Continuing the example, a width of 2 sets MatrixElement0 to 2/2 = 1, and
				// MatrixElement12 to -(1 + -1)/2 = 0, because the narrowed range is centred on
				// zero.
				double num10 = (double)num5 - (double)num6;
				MatrixElement0(pProjMatrix, (float)(2.0 / num10));
				double value2 = (double)num4 - (double)num3;
				MatrixElement5(pProjMatrix, (float)(2.0 / value2));
				MatrixElement12(pProjMatrix, (float)(-(((double)num5 + (double)num6) / num10)));
				MatrixElement13(pProjMatrix, (float)(-(((double)num3 + (double)num4) / value2)));
			}
		}

		[SecuritySafeCritical]
		internal static unsafe SceneWorlds SceneWorldsRoot_Get(msclr.aic* root)
		{
			IntPtr value = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)value;
			return (SceneWorlds)gCHandle.Target;
		}

		[SecuritySafeCritical]
		internal static unsafe IEnvironmentInfo EnvironmentInfoRoot_Get(msclr.bvg* root)
		{
			IntPtr value = new IntPtr(*(int*)root);
			GCHandle gCHandle = (GCHandle)value;
			return (IEnvironmentInfo)gCHandle.Target;
		}

		/// <summary>
		/// Reads the quality value as a raw float at offset 48 of the render context.
		/// </summary>
		internal static unsafe float RenderContext_Quality(RenderContext* self)
		{
			return *(float*)((nint)self + 48);
		}

		internal static unsafe int VizStandardHighlightStageConfig_ClassId(VizStandardHighlightStage.Config* self)
		{
			return vizStandardHighlightStageConfigClassId;
		}

		/// <summary>
		/// The config accessors that follow read fixed offsets. Vectors are copied out from offsets
		/// 8, 24, 40, 60, 80 and 96, ints are read at 56, 76 and 112, single-byte flags sit at 116
		/// through 121, and a Guid sits at 124.
		/// </summary>
		internal static unsafe ey* smh(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 8));
			return result;
		}

		internal static unsafe ey* smi(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 24));
			return result;
		}

		internal static unsafe ey* smj(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 40));
			return result;
		}

		internal static unsafe int smk(VizStandardHighlightStage.Config* self)
		{
			return *(int*)((nint)self + 56);
		}

		internal static unsafe ey* sml(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 60));
			return result;
		}

		internal static unsafe int smm(VizStandardHighlightStage.Config* self)
		{
			return *(int*)((nint)self + 76);
		}

		internal static unsafe ey* smn(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 80));
			return result;
		}

		internal static unsafe ey* smo(VizStandardHighlightStage.Config* self, ey* result)
		{
			Vector4_CopyConstruct(result, (ey*)((nint)self + 96));
			return result;
		}

		internal static unsafe int smp(VizStandardHighlightStage.Config* self)
		{
			return *(int*)((nint)self + 112);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool smq(VizStandardHighlightStage.Config* self)
		{
			// Each flag accessor treats any nonzero byte as true.
			return *(byte*)((nint)self + 116) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool smr(VizStandardHighlightStage.Config* self)
		{
			return *(byte*)((nint)self + 117) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool sms(VizStandardHighlightStage.Config* self)
		{
			return *(byte*)((nint)self + 118) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool smt(VizStandardHighlightStage.Config* self)
		{
			return *(byte*)((nint)self + 119) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool smu(VizStandardHighlightStage.Config* self)
		{
			return *(byte*)((nint)self + 120) != 0;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool smv(VizStandardHighlightStage.Config* self)
		{
			return *(byte*)((nint)self + 121) != 0;
		}

		internal static unsafe Guid smw(VizStandardHighlightStage.Config* self)
		{
			return *(Guid*)((nint)self + 124);
		}

		internal static void sna()
		{
			mob = svt();
		}

		internal static void snb()
		{
			mnz = svs();
		}

		/// <summary>
		/// Checks the four bytes in order and stops at the first zero. For example, bytes 1, 1, 0,
		/// 1 give false, and only four nonzero bytes give true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static unsafe bool AllTrue(_bvec4* @in)
		{
			int result;
			if (*(byte*)@in != 0 && *(byte*)((nint)@in + 1) != 0 && *(byte*)((nint)@in + 2) != 0 && *(byte*)((nint)@in + 3) != 0)
			{
				result = 1;
			}
			else
			{
				result = 0;
			}
			return (byte)result != 0;
		}
	}
}
