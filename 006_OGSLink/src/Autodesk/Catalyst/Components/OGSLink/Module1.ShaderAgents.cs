/*
 * Bridges native shader-agent structures and managed display objects. Native memory holds managed
 * references as 32-bit GCHandle values, which the create, set_t, reinterpret_cast, cleanup and
 * destroy helpers allocate, retarget, read and free. Each shader agent (edge composite, flat
 * shaded, floor reflection, floor shadows, grayscale, highlighting) has static initializers that
 * fill its static fields and register its agent ID from the matching shader factory's unique
 * identifier. Each agent also has a clone that allocates a fixed-size block and runs its
 * constructor, and a Setup or Render step that runs agent-specific work before the shared Agent
 * base calls. Small helpers cover point ordering, plane orientation from an up vector and
 * shader-attribute lookup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Display.Attributes;
using OGS;
using OGS.Devices;
using OGS.Graphics;
using OGS.Objects;
using Plane = Autodesk.Catalyst.Components.Core.Math.Plane;
using Point3d = Autodesk.Catalyst.Components.Core.Math.Point3d;
using Vector3d = Autodesk.Catalyst.Components.Core.Math.Vector3d;
using ADrawContext = OGS.Devices.ADrawContext;
using IWorld = OGS.Objects.IWorld;
using IClone = OGS.Objects.IClone;
using EdgeCompositeShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.EdgeComposite.ShaderFactory;
using FlatShadedShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.FlatShaded.ShaderFactory;
using FloorReflectionShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.FloorReflection.ShaderFactory;
using FloorShadowShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.FloorShadow.ShaderFactory;
using GrayscaleShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.Grayscale.ShaderFactory;
using HighlightShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.Highlight.ShaderFactory;
using SelectionShaderFactory = Autodesk.Catalyst.Components.Display.Shaders.Selection.ShaderFactory;
using static global::Module1;


namespace Autodesk.Catalyst.Components.OGSLink
{

    unsafe static partial class Module1
    {
		/// <summary>
		/// Returns the first shader attribute in attributes whose ShaderId equals id, or null when
		/// none matches.
		/// </summary>
		internal static ShaderAttribute getShaderAttribute(CappingAgent* cfdAgent, Autodesk.Catalyst.Components.Display.Attributes.Attributes attributes, ref Guid id)
		{
			// The AttributeTypes flag check skips the scan when the collection holds no shader
			// attributes at all.
			if((AttributeType.Shader & attributes.AttributeTypes) == AttributeType.Shader)
			{
				int count = attributes.Count;
				int i = 0;
				// Linear scan in index order, so when two shader attributes share the same id the
				// lower index wins.
				while(i < count)
				{
					Autodesk.Catalyst.Components.Display.Attributes.Attribute attribute = attributes[i];
					if(AttributeType.Shader == attribute.AttributeType)
					{
						// The 'as' cast yields null for a Shader-typed attribute of another class,
						// and the null check below then skips it.
						ShaderAttribute shaderAttribute = attribute as ShaderAttribute;
						// We have a shader that might be our agent
						if(null != shaderAttribute && id == shaderAttribute.ShaderId)
						{
							return shaderAttribute;
						}
					}

					i++;
				}
			}
			
			// Reached when the Shader flag is absent or no attribute with a matching id was found.
			return null;
		}

        /// <summary>
        /// This pair layout keeps a 32-bit value at offset 0 and a GCHandle slot at offset 4, so
        /// only the handle half needs freeing.
        /// </summary>
        internal static void cleanup(std.agd* obj)
        {
            cleanup((msclr.adw*)((byte*)obj + 4));
        }

        /// <summary>
        /// Same layout as the agd overload: the handle slot sits 4 bytes past the start.
        /// </summary>
        internal static void cleanup(std.bvv* obj)
        {
            cleanup((msclr.adw*)((byte*)obj + 4));
        }

        /// <summary>
        /// Free up the gc root resource by setting handler to zero
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static void cleanup(msclr.adw* x)
        {
            // The slot stores the handle as a 32-bit int and is rebuilt into a GCHandle here.
            // After the slot is zeroed, a second cleanup on it would throw, because a GCHandle
            // cannot be made from a zero pointer.
            GCHandle h = (GCHandle)new IntPtr(*(int*)x);

            h.Free();
            *(int*)x = 0;
        }

        /// <summary>
        /// Reads the boxed Plane from the handle slot and unboxes it, so callers get a copy and
        /// changes to it don't reach the stored box.
        /// </summary>
        [SecuritySafeCritical]
        internal static Plane reinterpret_cast(msclr.adw* arg)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)arg);
            return (Plane)h.Target;
        }

		/// <summary>
		/// Allocates a new normal handle to t and writes it into the slot. Any handle already in
		/// the slot is overwritten without being freed.
		/// </summary>
		internal static msclr.bvx* create(msclr.bvx* This, HatchingStyleContext t)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(t);
            *(int*)This = handle.ToInt32();
            return This;
        }

		/// <summary>
		/// Copy construction: the new slot gets its own handle to the same target, so the two slots
		/// can be freed on their own.
		/// </summary>
		[SpecialName]
		internal static msclr.bvx* create(msclr.bvx* This, msclr.bvx* _Right)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)_Right);
            IntPtr handle = (IntPtr)GCHandle.Alloc(h.Target);
            *(int*)This = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Free up the gc root resource by setting handler to zero
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static void destroy(msclr.bvx* x)
        {
            // Same as cleanup for msclr.adw: it frees the handle and zeroes the slot, so a second
            // destroy on the same slot throws.
            GCHandle h = (GCHandle)new IntPtr(*(int*)x);

            h.Free();
            *(int*)x = 0;
        }

		/// <summary>
		/// Replaces the target of the existing handle without allocating, so the slot must already
		/// hold a live handle, e.g. one made by create(msclr.bvx*).
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static msclr.bvx* set_t(msclr.bvx* This, HatchingStyleContext t)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)This);
            h.Target = t;

            return This;
        }

        /// <summary>
        /// Casts the handle target back to HatchingStyleContext. A null target, as left by
        /// create(This), comes back as null.
        /// </summary>
        [SecuritySafeCritical]
        internal static HatchingStyleContext reinterpret_cast(msclr.bvx* arg)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)arg);
            return (HatchingStyleContext)h.Target;
        }

        /// <summary>
        /// Forwards to qdr, viewing the destination as a std.bwc, and returns the destination so
        /// calls can chain.
        /// </summary>
        internal static std.bwa* copy_cast(std.bwa* _Dest, std.agd* _Val1, msclr.bvx* _Val2)
        {
            qdr((std.bwc*)_Dest, _Val1, _Val2);
            return _Dest;
        }

		/// <summary>
		/// Makes a handle with a null target so later set_t calls have a live handle to retarget.
		/// </summary>
		[SecuritySafeCritical]
		[DebuggerStepThrough]
		internal static msclr.bvx* create(msclr.bvx* This)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
            *(int*)This = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Copies the 32-bit first field as is, then gives the copy a fresh handle to the same
        /// managed target instead of sharing the source's handle value.
        /// </summary>
        [SpecialName]
        internal static std.agd* copy_construct(std.agd* This, std.agd* _Right)
        {
            *(int*)This = *(int*)_Right;
            // Source handle slot, 4 bytes past the start of the pair.
            GCHandle h = (GCHandle)new IntPtr(*(int*)((byte*)_Right + 4));
            IntPtr handle = (IntPtr)GCHandle.Alloc(h.Target);
            *(int*)((byte*)This + 4) = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Same duplicate-handle copy as the std.agd overload, for the std.bvv pair with the same
        /// layout.
        /// </summary>
        [SpecialName]
        internal static std.bvv* copy_construct(std.bvv* This, std.bvv* _Right)
        {
            *(int*)This = *(int*)_Right;
            GCHandle h = (GCHandle)new IntPtr(*(int*)((byte*)_Right + 4));
            IntPtr handle = (IntPtr)GCHandle.Alloc(h.Target);
            *(int*)((byte*)This + 4) = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Copies a plane slot by allocating a second handle to the same boxed Plane, so each slot
        /// owns its handle.
        /// </summary>
        [SpecialName]
        internal static msclr.adw* create_plane(msclr.adw* This, msclr.adw* _Right)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)_Right);
            IntPtr handle = (IntPtr)GCHandle.Alloc(h.Target);
            *(int*)This = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Orders points by x, then by y, both ascending, but on a tie in x and y the point with
        /// the larger z counts as less. For example (1,2,5) is less than (1,2,3), and (1,2,3) is
        /// not less than (1,2,5).
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool less(ref Point3d in1, ref Point3d in2)
        {
            // If any compared component is NaN, both < and == fail there and the method falls
            // through to false.
            if (in1.x < in2.x)
            {
                return true;
            }
            if (in1.x == in2.x)
            {
                if (in1.y < in2.y)
                {
                    return true;
                }
                if (in1.y == in2.y && in1.z > in2.z)
                {
                    return true;
                }
            }
            // Equal points return false both ways, so neither counts as less than the other.
            return false;
        }

        /// <summary>
        /// Same ordering as the Point3d overload: x and y ascending, and ties on both broken by
        /// descending z.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool less(ref Vector3d in1, ref Vector3d in2)
        {
            if (in1.x < in2.x)
            {
                return true;
            }
            if (in1.x == in2.x)
            {
                if (in1.y < in2.y)
                {
                    return true;
                }
                if (in1.y == in2.y && in1.z > in2.z)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the pair in place: slot 0 takes the 32-bit value uqq gives for _Val1, and slot 4
        /// takes a new handle to a boxed copy of *_Val2.
        /// </summary>
        internal static std.agd* construct_pair(std.agd* This, bvw* _Val1, Plane* _Val2)
        {
            *(int*)This = uqq(_Val1);
            // The plane is copied out of native memory before boxing, so later writes through
            // _Val2 don't change the stored value.
            Plane plane = *_Val2;
            IntPtr handle = (IntPtr)GCHandle.Alloc(plane);
            *(int*)((byte*)This + 4) = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// The forward and move overloads below return their argument unchanged, and callers use
        /// them purely as pass-throughs.
        /// </summary>
        internal static msclr.bvx* forward(msclr.bvx* _Arg)
        {
            return _Arg;
        }

        internal static bvw* forward(bvw* _Arg)
        {
            return _Arg;
        }

        internal static Plane* forward(Plane* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Same in-place pair construction as the std.agd overload: the uqq value at offset 0 and a
        /// boxed-plane handle at offset 4.
        /// </summary>
        internal static std.bvv* construct_pair(std.bvv* This, bvw* _Val1, Plane* _Val2)
        {
            *(int*)This = uqq(_Val1);
            Plane plane = *_Val2;
            IntPtr handle = (IntPtr)GCHandle.Alloc(plane);
            *(int*)((byte*)This + 4) = handle.ToInt32();
            return This;
        }

        internal static std.bwa* forward(std.bwa* _Arg)
        {
            return _Arg;
        }

        internal static std.bvz* forward(std.bvz* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Boxes t into a new handle, so the slot holds its own copy of the plane value.
        /// </summary>
        internal static msclr.adw* create_plane(msclr.adw* This, Plane t)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(t);
            *(int*)This = handle.ToInt32();
            return This;
        }

        internal static std.bvz* move(std.bvz* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Copies through vve, passing the source's leading std.agd pair and the handle slot at
        /// offset 8 as separate pieces.
        /// </summary>
        internal static std.bwa* copy_construct(std.bwa* This, std.bwa* _Right)
        {
            vve((std.bwc*)This, (std.agd*)_Right, (msclr.bvx*)((byte*)_Right + 8));
            return This;
        }

        internal static std.agd* forward(std.agd* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// The cctor_*_a and cctor_*_b pairs below each fill one static field for their agent from
        /// svt() and svs() respectively.
        /// </summary>
        internal static void cctor_edge_composite_a()
        {
            iwd = svt();
        }

        internal static void cctor_edge_composite_b()
        {
            iwb = svs();
        }

        /// <summary>
        /// Allocates a 60-byte block and constructs a new edge-composite agent in it. The returned
        /// pointer is 4 bytes in, where the IClone part sits, or null if the allocation returned
        /// null.
        /// </summary>
        internal static IClone* clone(EdgeCompositeShaderAgent* a)
        {
            EdgeCompositeShaderAgent* a_casted;
            EdgeCompositeShaderAgent* a_new = (EdgeCompositeShaderAgent*)OperatorNew(60u);
            // Set only after the constructor returns, so the finally block frees the block only
            // when construction threw.
            bool constructed = false;
            try
            {
                a_casted = (a_new != null) ? EdgeCompositeShaderAgent_Construct(a_new) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    // Frees the raw block through OperatorDelete while the exception unwinds, so a
                    // failed constructor leaves no allocation behind.
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)a_new);
                }
            }

            return (IClone*)((a_casted != null) ? ((byte*)a_casted + 4) : null);
        }

        /// <summary>
        /// Registers the agent's ID from the edge-composite factory's unique identifier, which
        /// stays fixed for all agents of this kind.
        /// </summary>
        internal static void cctor_edge_composite_id()
        {
            edgeCompositeShaderAgentId = SceneWorlds.GenShaderAgentID(ref EdgeCompositeShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Runs qfe with the draw context, releases the reference-counted member at offset 32 if it
        /// is set, and then hands off to the base Agent_OnDisplaySnapshot.
        /// </summary>
        internal static void EdgeCompositeShaderAgent_Render(EdgeCompositeShaderAgent* a, ADrawContext* dc, IWorld* world)
        {
            qfe(a, dc);

            EdgeCompositeShaderAgent* _agent = (EdgeCompositeShaderAgent*)((byte*)a + 32);

            // Assigning 0 to the reference-counted pointer drops its reference. The null check
            // skips the assignment when nothing is held.
            if (!RefCountPtr_IsNull((ahx*)_agent))
            {
                RefCountPtr_Assign((ahx*)_agent, 0);
            }

            Agent_OnDisplaySnapshot((Agent*)a, dc, world);
        }

        internal static void cctor_filter_a()
        {
            iwo = svt();
        }

        internal static void cctor_filter_b()
        {
            iwm = svs();
        }

        /// <summary>
        /// Runs the base Agent setup but drops its result. The return value is whether the draw
        /// context's attachable list at offset 8 holds an entry for lhm.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool FilterAgent_Setup(FilterAgent* a, ADrawContext* dc, IWorld* world, [MarshalAs(UnmanagedType.U1)] bool multiThreaded)
        {
            Agent_Setup((Agent*)a, dc, world, multiThreaded);
            return IntPtr.Zero != (IntPtr)FindAttachable((AAttachable*)((byte*)dc + 8), lhm);
        }

        internal static void cctor_flat_shaded_a()
        {
            ixk = svt();
        }

        internal static void cctor_flat_shaded_b()
        {
            ixi = svs();
        }

		/// <summary>
		/// Returns the address 8 bytes into the config as an ak pointer, with no allocation or
		/// check.
		/// </summary>
		internal static ak* demand(FlatShadedStage.Config* x)
		{
			return (ak*)((byte*)x + 8);
		}

        /// <summary>
        /// Same allocate-then-construct pattern as the edge-composite clone, with a 56-byte block
        /// and the IClone part at offset 4.
        /// </summary>
        internal static IClone* clone(FlatShadedAgent* a)
        {
            FlatShadedAgent* a_casted;
            FlatShadedAgent* a_new = (FlatShadedAgent*)OperatorNew(56u);
            bool constructed = false;
            try
            {
                a_casted = (a_new != null) ? FlatShadedAgent_Construct(a_new) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)a_new);
                }
            }

            return (IClone*)((a_casted != null) ? ((byte*)a_casted + 4) : null);
        }

        internal static void cctor_flat_shaded_id()
        {
            flatShadedShaderAgentId = SceneWorlds.GenShaderAgentID(ref FlatShadedShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Releases the reference-counted member at offset 32 if one is held. Render repeats the
        /// same release after qge.
        /// </summary>
        internal static void FlatShadedAgent_PrepareShader(FlatShadedAgent* a)
        {
            FlatShadedAgent* _agent = (FlatShadedAgent*)((byte*)a + 32);
            if (!RefCountPtr_IsNull((aib*)_agent))
            {
                RefCountPtr_Assign((aib*)_agent, 0);
            }
        }

        /// <summary>
        /// Order is qge, then release of the member at offset 32, then the base display snapshot.
        /// </summary>
        internal static void FlatShadedAgent_Render(FlatShadedAgent* a, ADrawContext* dc, IWorld* world)
        {
            qge(a);

            FlatShadedAgent* _agent = (FlatShadedAgent*)((byte*)a + 32);
            if (!RefCountPtr_IsNull((aib*)_agent))
            {
                RefCountPtr_Assign((aib*)_agent, 0);
            }

            Agent_OnDisplaySnapshot((Agent*)a, dc, world);
        }

        internal static void cctor_floor_reflection_a()
        {
            iyf = svt();
        }

        internal static void cctor_floor_reflection_b()
        {
            iyd = svs();
        }

        /// <summary>
        /// Same clone pattern with a 72-byte block for the floor-reflection agent.
        /// </summary>
        internal static IClone* clone(FloorReflectionShaderAgent* a)
        {
            FloorReflectionShaderAgent* a_casted;
            FloorReflectionShaderAgent* a_new = (FloorReflectionShaderAgent*)OperatorNew(72u);
            bool constructed = false;
            try
            {
                a_casted = (a_new != null) ? FloorReflectionShaderAgent_Construct(a_new) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)a_new);
                }
            }

            return (IClone*)((a_casted != null) ? ((byte*)a_casted + 4) : null);
        }

        /// <summary>
        /// Returns true for every agent, so the floor-reflection agent always reports itself
        /// active.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool is_active(FloorReflectionShaderAgent* a)
        {
            return true;
        }

        /// <summary>
        /// Maps an up vector to an axis-aligned plane orientation only when a component is exactly
        /// +1 or -1, checking z, then y, then x. For example (0,1,1) gives PositiveZ because z is
        /// checked first, and (0.6,0.8,0) matches nothing and falls back to PositiveZ.
        /// </summary>
        internal static FloorEffectsUtility.PlaneOrientation get_reflection_plane_orientation(Vector3d up)
        {
            if (up.z == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveZ;
            }
            if (up.z == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeZ;
            }
            if (up.y == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveY;
            }
            if (up.y == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeY;
            }
            if (up.x == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveX;
            }
            if (up.x == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeX;
            }
            // Fallback for vectors that are not exactly axis-aligned, including the zero vector.
            return FloorEffectsUtility.PlaneOrientation.PositiveZ;
        }

        internal static void cctor_floor_reflection_id()
        {
            floorReflectionShaderAgentId = SceneWorlds.GenShaderAgentID(ref FloorReflectionShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Runs the base Agent setup and, only when it reports a change, calls thr on the member at
        /// offset 36. The scene handle at offset 48 is refreshed on every call, changed or not.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool FloorReflectionShaderAgent_Setup(FloorReflectionShaderAgent* a, ADrawContext* dc, IWorld* world, [MarshalAs(UnmanagedType.U1)] bool multiThreaded)
        {
            bool changed = Agent_Setup((Agent*)a, dc, world, multiThreaded);
            if (changed)
            {
                thr((rr*)((byte*)a + 36), 0);
            }
            // Dereferences the scene root from the base agent and draw context and stores the
            // managed Scene in the existing handle slot. That slot must already hold a live
            // handle, such as one from create(msclr.gr*).
            set_t((msclr.gr*)((byte*)a + 48), SceneRoot_Dereference(Agent_GetSceneRoot((Agent*)a, dc)));
            return changed;
        }

        /// <summary>
        /// Creates a handle with a null target for the Scene slot, so set_t can retarget it later.
        /// </summary>
        [DebuggerStepThrough]
        [SecuritySafeCritical]
        internal static msclr.gr* create(msclr.gr* This)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
            *(int*)This = handle.ToInt32();
            return This;
        }

        [DebuggerStepThrough]
        [SecurityCritical]
        internal static msclr.gr* set_t(msclr.gr* This, Autodesk.Catalyst.Components.Display.Scene.Scene t)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)This);
            h.Target = t;

            return This;
        }

        /// <summary>
        /// Construction goes from akv through akw to utg, with each level returning its own
        /// pointer.
        /// </summary>
        internal static akv* construct(akv* This)
        {
            construct((akw*)This);
            return This;
        }

        internal static akw* construct(akw* This)
        {
            utg((akx*)This);
            return This;
        }

        internal static double abs(double _X)
        {
            return Math.Abs(_X);
        }

        internal static void cctor_floor_shadows_a()
        {
            iyz = svt();
        }

        internal static void cctor_floor_shadows_b()
        {
            iyx = svs();
        }

        /// <summary>
        /// Same clone pattern with a 72-byte block for the floor-shadows agent.
        /// </summary>
        internal static IClone* clone(FloorShadowsShaderAgent* a)
        {
            FloorShadowsShaderAgent* a_casted;
            FloorShadowsShaderAgent* a_new = (FloorShadowsShaderAgent*)OperatorNew(72u);
            bool constructed = false;
            try
            {
                a_casted = (a_new != null) ? FloorShadowsShaderAgent_Construct(a_new) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)a_new);
                }
            }

            return (IClone*)((a_casted != null) ? ((byte*)a_casted + 4) : null);
        }

        /// <summary>
        /// Returns true for every agent, like the floor-reflection version.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool is_active(FloorShadowsShaderAgent* a)
        {
            return true;
        }

        /// <summary>
        /// Same rule as get_reflection_plane_orientation: an exact ±1 check in z, y, x order, with
        /// PositiveZ as the fallback.
        /// </summary>
        internal static FloorEffectsUtility.PlaneOrientation get_shadow_plane_orientation(Vector3d up)
        {
            if (up.z == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveZ;
            }
            if (up.z == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeZ;
            }
            if (up.y == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveY;
            }
            if (up.y == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeY;
            }
            if (up.x == 1d)
            {
                return FloorEffectsUtility.PlaneOrientation.PositiveX;
            }
            if (up.x == -1d)
            {
                return FloorEffectsUtility.PlaneOrientation.NegativeX;
            }
            return FloorEffectsUtility.PlaneOrientation.PositiveZ;
        }

        internal static void cctor_floor_shadows_id()
        {
            floorShadowsShaderAgentId = SceneWorlds.GenShaderAgentID(ref FloorShadowShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Same steps as FloorReflectionShaderAgent_Setup at the same offsets (36 and 48) for the
        /// floor-shadows agent.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool FloorShadowsShaderAgent_Setup(FloorShadowsShaderAgent* a, ADrawContext* dc, IWorld* world, [MarshalAs(UnmanagedType.U1)] bool multiThreaded)
        {
            bool changed = Agent_Setup((Agent*)a, dc, world, multiThreaded);
            if (changed)
            {
                thr((rr*)((byte*)a + 36), 0);
            }
            set_t((msclr.gr*)((byte*)a + 48), SceneRoot_Dereference(Agent_GetSceneRoot((Agent*)a, dc)));
            return changed;
        }

        /// <summary>
        /// Computes in double precision and narrows the result to float.
        /// </summary>
        internal static float tanf(float _X)
        {
            return (float)Math.Tan((double)_X);
        }

        internal static void cctor_grayscale_a()
        {
            izt = svt();
        }

        internal static void cctor_grayscale_b()
        {
            izr = svs();
        }

        /// <summary>
        /// Same clone pattern with a 60-byte block for the grayscale agent.
        /// </summary>
        internal static IClone* clone(GrayscaleShaderAgent* a)
        {
            GrayscaleShaderAgent* a_casted;
            GrayscaleShaderAgent* a_new = (GrayscaleShaderAgent*)OperatorNew(60u);
            bool constructed = false;
            try
            {
                a_casted = (a_new != null) ? GrayscaleShaderAgent_Construct(a_new) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&OperatorDelete), (void*)a_new);
                }
            }

            return (IClone*)((a_casted != null) ? ((byte*)a_casted + 4) : null);
        }

        internal static void cctor_grayscale_id()
        {
            grayscaleShaderAgentId = SceneWorlds.GenShaderAgentID(ref GrayscaleShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Order is qis with the draw context, then release of the reference-counted member at
        /// offset 32, then the base display snapshot.
        /// </summary>
        internal static void GrayscaleShaderAgent_Render(GrayscaleShaderAgent* a, ADrawContext* dc, IWorld* world)
        {
            qis(a, dc);

            GrayscaleShaderAgent* _agent = (GrayscaleShaderAgent*)((byte*)a + 32);
            if (!RefCountPtr_IsNull((ahy*)_agent))
            {
                RefCountPtr_Assign((ahy*)_agent, 0);
            }

            Agent_OnDisplaySnapshot((Agent*)a, dc, world);
        }

        internal static void cctor_highlight_stage_a()
        {
            jad = svt();
        }

        internal static void cctor_highlight_stage_b()
        {
            jab = svs();
        }

		/// <summary>
		/// The two demand variants differ only in the config offset passed to snh: 140 here and 144
		/// in demand_1.
		/// </summary>
		internal static IWorld* demand(VizStandardHighlightStage.Config* x)
		{
			return snh(x, (aal*)((byte*)x + 140));
		}
		
        internal static IWorld* demand_1(VizStandardHighlightStage.Config* x)
        {
			return snh(x, (aal*)((byte*)x + 144));
        }

        /// <summary>
        /// Returns the selection shader factory's identifier whatever agent is passed.
        /// </summary>
        internal static Guid get_selection_id(HighlightingShaderAgent* a)
        {
            return SelectionShaderFactory.kUniqueIdentifier;
        }

        internal static void cctor_highlight_id()
        {
            highlightingShaderAgentId = SceneWorlds.GenShaderAgentID(ref HighlightShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Runs qjj, then calls uvk with 0 on the member at offset 32, then the base display
        /// snapshot.
        /// </summary>
        internal static void HighlightingShaderAgent_Render(HighlightingShaderAgent* a, ADrawContext* dc, IWorld* world)
        {
            qjj(a);
            uvk((agz*)((byte*)a + 32), 0);
            Agent_OnDisplaySnapshot((Agent*)a, dc, world);
        }

        /// <summary>
        /// Builds a managed sort object bound to the agent and draw context, and sets its Node
        /// after construction.
        /// </summary>
        internal static PreSelectHighlightSort HighlightingShaderAgent_CreateSort(HighlightingShaderAgent* a, IRenderNode* node, ADrawContext* ctx)
        {
            PreSelectHighlightSort sort = new PreSelectHighlightSort(a, ctx);
            sort.Node = node;
            return sort;
        }

        /// <summary>
        /// A null node always continues. Otherwise the node is reported as handled only when it
        /// already carries a shader with the selection factory's identifier.
        /// </summary>
        internal static EAgentControl HighlightingShaderAgent_Filter(HighlightingShaderAgent* a, IRenderNode* pNode)
        {
            if (pNode != null)
            {
                Guid selectionId = SelectionShaderFactory.kUniqueIdentifier;
                if (HasShaderInNode((ShaderAgent*)a, pNode, ref selectionId))
                {
                    return EAgentControl.kHandled;
                }
            }
            return EAgentControl.kContinue;
        }

        [DebuggerStepThrough]
        [SecuritySafeCritical]
        internal static msclr.agj* create(msclr.agj* This)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
            *(int*)This = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Allocates a handle to the given sort object. Any handle already in the slot is
        /// overwritten without being freed.
        /// </summary>
        internal static msclr.aha* create(msclr.aha* This, PreSelectHighlightSort t)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(t);
            *(int*)This = handle.ToInt32();
            return This;
        }

        [DebuggerStepThrough]
        [SecuritySafeCritical]
        internal static msclr.ahb* create(msclr.ahb* This)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc((object)null);
            *(int*)This = handle.ToInt32();
            return This;
        }

        /// <summary>
        /// Retargets the existing list handle in place, so the slot must already hold a live handle
        /// from create(msclr.ahb*).
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static msclr.ahb* set_t(msclr.ahb* This, List<PreSelectHighlightSort> t)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)This);

            h.Target = t;
            return This;
        }

		/// <summary>
		/// Does the same as reinterpret_cast(msclr.ahb*): it returns the list the handle points to,
		/// or null while the target is unset.
		/// </summary>
		[SecuritySafeCritical]
		internal static List<PreSelectHighlightSort> _gcroot_const_ref_to_tracking_handle_(msclr.ahb* arg)
		{
			GCHandle h = (GCHandle)new IntPtr(*(int*)arg);
            return (List<PreSelectHighlightSort>)h.Target;
		}

        [SecuritySafeCritical]
        internal static List<PreSelectHighlightSort> reinterpret_cast(msclr.ahb* arg)
        {
            GCHandle h = (GCHandle)new IntPtr(*(int*)arg);
            return (List<PreSelectHighlightSort>)h.Target;
        }

        internal static void cctor_highlight_old_a()
        {
            jaw = svt();
        }

        internal static void cctor_highlight_old_b()
        {
            jau = svs();
        }

		/// <summary>
		/// Copies the color into the start of the initialization struct through
		/// Vector4_CopyConstruct and returns the same pointer.
		/// </summary>
		internal static OverrideEffectInitialization* OverrideEffectInitialization_ctor(OverrideEffectInitialization* x, ey* color)
        {
			Vector4_CopyConstruct((ey*)x, color);
            return x;
        }

        /// <summary>
        /// Uses the same highlight factory identifier as cctor_highlight_id, so both highlighting
        /// agents register from one identifier.
        /// </summary>
        internal static void cctor_highlight_old_id()
        {
            highlightingOldShaderAgentId = SceneWorlds.GenShaderAgentID(ref HighlightShaderFactory.kUniqueIdentifier);
        }

        /// <summary>
        /// Calls uvt with 0 on the member at offset 32 and then the base display snapshot, with no
        /// agent-specific step before them.
        /// </summary>
        internal static void HighlightingShaderAgentOld_Render(HighlightingShaderAgentOld* a, ADrawContext* dc, IWorld* world)
        {
            uvt((ahu*)((byte*)a + 32), 0);
            Agent_OnDisplaySnapshot((Agent*)a, dc, world);
        }
    }
}
