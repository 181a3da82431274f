/*
 * Connects a set of native render effects to their parameter tables through raw pointers. Create
 * methods allocate a fixed-size block, construct an effect in it, and free the block if
 * construction throws. Run methods copy values from a source effect instance into a second
 * instance (instanceFX), one slot at a time, and copy a slot only when IsParameterSet reports it
 * set on the source. Get/Set accessors read or write a single slot through the table value found
 * at byte 76 of the instance. Grayscale, Highlight and PositioningBlend use fixed slot numbers on
 * the instance side, while PositioningIntersect reads its slot numbers from the effect object.
 */
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.OGSLink;
using OGS.Devices;

internal partial class Module1
{
    // Byte offset of the parameter value table inside a native effect instance.
    private const int ParameterTableOffset = 76;

    // Reads a 32-bit value stored at the given byte offset of a native object.
    private static unsafe int ReadInt32(void* nativeObject, int offset)
    {
        // Casting to byte* first makes the offset count bytes rather than ints, so offset 200
        // reads bytes 200 to 203 of the object. There is no bounds check, so the object must be at
        // least offset + 4 bytes long.
        return *(int*)((byte*)nativeObject + offset);
    }

    /// <summary>
    /// Returns the 32-bit value stored at byte 76 of the instance. Every accessor in this file
    /// passes it as the table argument of the typed parameter functions, so this offset must match
    /// the native instance layout.
    /// </summary>
    private static unsafe int ParameterTable(void* effectInstance)
    {
        return ReadInt32(effectInstance, ParameterTableOffset);
    }

    /// <summary>
    /// Copies a slot only when IsParameterSet returns true for it; a slot that fails the check keeps whatever
    /// value instanceFX already had. Source slot 0 is fixed, and the target slot number is read
    /// from offset 200 of the effect.
    /// </summary>
    internal static unsafe void GrayscaleEffect_Run(GrayscaleEffect* effect, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
        // The source values are used only to decide whether a slot is set; the value that is
        // copied is read through ParameterTable(instance) further down.
        ParameterValues* sourceValues = GetParameterValues(instance);
        // Writes go through instanceFX's parameter values, so the source instance itself is never
        // changed by a Run method.
        ParameterValues* targetValues = GetParameterValues(instanceFX);
        if (IsParameterSet(sourceValues, 0))
        {
            // The read goes through the instance's table at byte 76, while the set check above
            // used GetParameterValues. These are two routes into the same instance, and both must
            // refer to slot 0.
            TextureInstance* target = TextureParameter(ParameterTable(instance), 0);
            TextureParameter(targetValues, ReadInt32(effect, 200), target);
        }
    }

    /// <summary>
    /// Reads slot 0, the same slot that GrayscaleEffect_Run copies from. SetTarget below writes it,
    /// so a value set there is what Run forwards to instanceFX.
    /// </summary>
    internal static unsafe TextureInstance* GrayscaleEffectInstance_GetTarget(GrayscaleEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 0);
    }

    internal static unsafe void GrayscaleEffectInstance_SetTarget(GrayscaleEffectInstance* effectInstance, TextureInstance* pTarget)
    {
        TextureParameter(ParameterTable(effectInstance), 0, pTarget);
    }

    /// <summary>
    /// Allocates exactly 216 bytes before constructing. If OperatorNew returns null, null is returned
    /// without running the constructor. If the constructor throws, the block is released with OperatorDelete
    /// and the exception is rethrown, so a failed create does not keep the allocation. The byte
    /// count must stay equal to the native size of the created type.
    /// </summary>
    internal static unsafe IRenderEffect* HighlightBlendEffect_Create(HighlightBlendEffect* effect, AVirtualDevice* device)
    {
        HighlightBlendEffect* created = (HighlightBlendEffect*)OperatorNew(216u);
        if (created == null)
        {
            return null;
        }
        try
        {
            // The constructor's return value is handed back as the IRenderEffect pointer. The
            // catch below runs only when the constructor throws.
            return (IRenderEffect*)HighlightBlendEffect_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            // A bare throw rethrows the original exception with its stack trace intact, after the
            // block has been released.
            throw;
        }
    }

    internal static unsafe IRenderEffect* HighlightBlurEffect2_Create(HighlightBlurEffect2* effect, AVirtualDevice* device)
    {
        // Same allocate, construct and release-on-throw pattern as HighlightBlendEffect_Create,
        // but with 224 bytes. Each effect type uses its own byte count, which must equal that
        // type's native size.
        HighlightBlurEffect2* created = (HighlightBlurEffect2*)OperatorNew(224u);
        if (created == null)
        {
            return null;
        }
        try
        {
            return (IRenderEffect*)HighlightBlurEffect2_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            throw;
        }
    }

    internal static unsafe IRenderEffect* HighlightDownSampleEffect_Create(HighlightDownSampleEffect* effect, AVirtualDevice* device)
    {
        // Same pattern with 216 bytes, the same count HighlightBlendEffect_Create uses.
        HighlightDownSampleEffect* created = (HighlightDownSampleEffect*)OperatorNew(216u);
        if (created == null)
        {
            return null;
        }
        try
        {
            return (IRenderEffect*)HighlightDownSampleEffect_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            throw;
        }
    }

    /// <summary>
    /// Source slots 0 to 4 are fixed, and each target slot number is read from the effect at 200 +
    /// 4k for source slot k. For example, slot 2 reads its target slot number at 208. Each slot is
    /// checked on its own, so an unset slot leaves the matching instanceFX value as it was.
    /// </summary>
    internal static unsafe void HighlightBlurEffect_Run(HighlightBlurEffect* effect, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
        ParameterValues* sourceValues = GetParameterValues(instance);
        ParameterValues* targetValues = GetParameterValues(instanceFX);
        if (IsParameterSet(sourceValues, 0))
        {
            TextureInstance* texture = TextureParameter(ParameterTable(instance), 0);
            TextureParameter(targetValues, ReadInt32(effect, 200), texture);
        }
        // Slot 1 goes to the target slot stored at offset 204, following the 200 + 4k pattern with
        // k = 1.
        if (IsParameterSet(sourceValues, 1))
        {
            TextureInstance* texture2 = TextureParameter(ParameterTable(instance), 1);
            TextureParameter(targetValues, ReadInt32(effect, 204), texture2);
        }
        if (IsParameterSet(sourceValues, 2))
        {
            TextureInstance* texture3 = TextureParameter(ParameterTable(instance), 2);
            TextureParameter(targetValues, ReadInt32(effect, 208), texture3);
        }
        if (IsParameterSet(sourceValues, 3))
        {
            TextureInstance* texture4 = TextureParameter(ParameterTable(instance), 3);
            TextureParameter(targetValues, ReadInt32(effect, 212), texture4);
        }
        if (IsParameterSet(sourceValues, 4))
        {
            // Slot 4 is read and written with Vector2Parameter, not TextureParameter, because it holds the dimensions value
            // rather than a texture. Any accessor for slot 4 must use the same pair.
            OGS.ex* dimension = Vector2Parameter(ParameterTable(instance), 4);
            Vector2Parameter(targetValues, ReadInt32(effect, 216), dimension);
        }
    }

    /// <summary>
    /// Target0 to Target3 map to slots 0 to 3, and Dimensions maps to slot 4. These are the same
    /// fixed source slots that HighlightBlurEffect_Run copies, so a value set here reaches
    /// instanceFX on the next Run if the slot is set.
    /// </summary>
    internal static unsafe TextureInstance* HighlightEffectInstance_GetTarget0(HighlightEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 0);
    }

    internal static unsafe void HighlightEffectInstance_SetTarget0(HighlightEffectInstance* effectInstance, TextureInstance* pTarget)
    {
        TextureParameter(ParameterTable(effectInstance), 0, pTarget);
    }

    internal static unsafe TextureInstance* HighlightEffectInstance_GetTarget1(HighlightEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 1);
    }

    internal static unsafe void HighlightEffectInstance_SetTarget1(HighlightEffectInstance* effectInstance, TextureInstance* pTarget)
    {
        TextureParameter(ParameterTable(effectInstance), 1, pTarget);
    }

    internal static unsafe TextureInstance* HighlightEffectInstance_GetTarget2(HighlightEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 2);
    }

    internal static unsafe void HighlightEffectInstance_SetTarget2(HighlightEffectInstance* effectInstance, TextureInstance* pTarget)
    {
        TextureParameter(ParameterTable(effectInstance), 2, pTarget);
    }

    internal static unsafe TextureInstance* HighlightEffectInstance_GetTarget3(HighlightEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 3);
    }

    internal static unsafe void HighlightEffectInstance_SetTarget3(HighlightEffectInstance* effectInstance, TextureInstance* pTarget)
    {
        TextureParameter(ParameterTable(effectInstance), 3, pTarget);
    }

    internal static unsafe OGS.ex* HighlightEffectInstance_GetDimensions(HighlightEffectInstance* effectInstance)
    {
        // Uses Vector2Parameter to match the type that Run uses for slot 4.
        return Vector2Parameter(ParameterTable(effectInstance), 4);
    }

    internal static unsafe void HighlightEffectInstance_SetDimensions(HighlightEffectInstance* effectInstance, OGS.ex* dims)
    {
        Vector2Parameter(ParameterTable(effectInstance), 4, dims);
    }

    internal static unsafe IRenderEffect* PositioningBlendEffect_Create(PositioningBlendEffect* effect, AVirtualDevice* device)
    {
        // Same pattern with 240 bytes for the positioning blend effect.
        PositioningBlendEffect* created = (PositioningBlendEffect*)OperatorNew(240u);
        if (created == null)
        {
            return null;
        }
        try
        {
            return (IRenderEffect*)PositioningBlendEffect_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            throw;
        }
    }

    /// <summary>
    /// Each of these ten methods assigns one static field from another. The target takes the value
    /// the source holds at the moment of the call, so reassigning the source field later does not
    /// change the target. Calling one again simply repeats the assignment.
    /// </summary>
    internal static unsafe void InitializeStaticValue1()
    {
        ktv = kup;
    }

    internal static unsafe void InitializeStaticValue2()
    {
        ktt = kun;
    }

    internal static unsafe void InitializeStaticValue3()
    {
        ktr = kul;
    }

    internal static unsafe void InitializeStaticValue4()
    {
        ktp = kuj;
    }

    internal static unsafe void InitializeStaticValue5()
    {
        ktn = kuh;
    }

    internal static unsafe void InitializeStaticValue6()
    {
        ktl = kub;
    }

    internal static unsafe void InitializeStaticValue7()
    {
        ktj = ktz;
    }

    internal static unsafe void InitializeStaticValue8()
    {
        kth = ktx;
    }

    internal static unsafe void InitializeStaticValue9()
    {
        ktf = kuf;
    }

    internal static unsafe void InitializeStaticValue10()
    {
        ktd = kud;
    }

    /// <summary>
    /// Copies ten slots. Slots 0 to 4 are textures whose target slot numbers are read at offsets
    /// 200 to 216. Slots 5 and 6 are floats read at 228 and 232, and slot 7 is a bool read at 236.
    /// Slots 8 and 9 are floats read at 220 and 224. The offsets therefore do not follow slot
    /// order: slot 6, for example, uses offset 232, not 224.
    /// </summary>
    internal static unsafe void PositioningBlendEffect_Run(PositioningBlendEffect* effect, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
        ParameterValues* sourceValues = GetParameterValues(instance);
        ParameterValues* targetValues = GetParameterValues(instanceFX);
        if (IsParameterSet(sourceValues, 0))
        {
            TextureInstance* texture = TextureParameter(ParameterTable(instance), 0);
            TextureParameter(targetValues, ReadInt32(effect, 200), texture);
        }
        if (IsParameterSet(sourceValues, 1))
        {
            TextureInstance* texture2 = TextureParameter(ParameterTable(instance), 1);
            TextureParameter(targetValues, ReadInt32(effect, 204), texture2);
        }
        if (IsParameterSet(sourceValues, 2))
        {
            TextureInstance* texture3 = TextureParameter(ParameterTable(instance), 2);
            TextureParameter(targetValues, ReadInt32(effect, 208), texture3);
        }
        if (IsParameterSet(sourceValues, 3))
        {
            TextureInstance* texture4 = TextureParameter(ParameterTable(instance), 3);
            TextureParameter(targetValues, ReadInt32(effect, 212), texture4);
        }
        if (IsParameterSet(sourceValues, 4))
        {
            // Slot 4 is the fifth texture, and its target slot number is at offset 216, right
            // after the four at 200 to 212.
            TextureInstance* texture5 = TextureParameter(ParameterTable(instance), 4);
            TextureParameter(targetValues, ReadInt32(effect, 216), texture5);
        }
        if (IsParameterSet(sourceValues, 5))
        {
            // Slot 5 skips ahead to offset 228; the offsets 220 and 224 in between belong to slots
            // 8 and 9.
            float fmin = FloatParameter(ParameterTable(instance), 5);
            FloatParameter(targetValues, ReadInt32(effect, 228), fmin);
        }
        if (IsParameterSet(sourceValues, 6))
        {
            float fmax = FloatParameter(ParameterTable(instance), 6);
            FloatParameter(targetValues, ReadInt32(effect, 232), fmax);
        }
        if (IsParameterSet(sourceValues, 7))
        {
            // The bool goes through BoolParameter on both sides, so the slot keeps its bool type
            // in instanceFX.
            bool invert = BoolParameter(ParameterTable(instance), 7);
            BoolParameter(targetValues, ReadInt32(effect, 236), invert);
        }
        if (IsParameterSet(sourceValues, 8))
        {
            // GetEffect is called only for slots 8 and 9, before the table read. The matching
            // accessors below make the same call first, so both paths reach these slots the same
            // way.
            GetEffect(instance);
            float scaleIntensityHighlight = FloatParameter(ParameterTable(instance), 8);
            FloatParameter(targetValues, ReadInt32(effect, 220), scaleIntensityHighlight);
        }
        if (IsParameterSet(sourceValues, 9))
        {
            // Slot 9 repeats the slot 8 sequence, with its target slot number read at offset 224.
            GetEffect(instance);
            float scaleIntensityOpaque = FloatParameter(ParameterTable(instance), 9);
            FloatParameter(targetValues, ReadInt32(effect, 224), scaleIntensityOpaque);
        }
    }

    /// <summary>
    /// Target1 to Target5 map to slots 0 to 4, one lower than the number in the name. For example,
    /// GetTarget3 reads slot 2.
    /// </summary>
    internal static unsafe TextureInstance* PositioningBlendEffectInstance_GetTarget1(PositioningBlendEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 0);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetTarget1(PositioningBlendEffectInstance* effectInstance, TextureInstance* pTex)
    {
        TextureParameter(ParameterTable(effectInstance), 0, pTex);
    }

    internal static unsafe TextureInstance* PositioningBlendEffectInstance_GetTarget2(PositioningBlendEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 1);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetTarget2(PositioningBlendEffectInstance* effectInstance, TextureInstance* pTex)
    {
        TextureParameter(ParameterTable(effectInstance), 1, pTex);
    }

    internal static unsafe TextureInstance* PositioningBlendEffectInstance_GetTarget3(PositioningBlendEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 2);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetTarget3(PositioningBlendEffectInstance* effectInstance, TextureInstance* pTex)
    {
        TextureParameter(ParameterTable(effectInstance), 2, pTex);
    }

    internal static unsafe TextureInstance* PositioningBlendEffectInstance_GetTarget4(PositioningBlendEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 3);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetTarget4(PositioningBlendEffectInstance* effectInstance, TextureInstance* pTex)
    {
        TextureParameter(ParameterTable(effectInstance), 3, pTex);
    }

    internal static unsafe TextureInstance* PositioningBlendEffectInstance_GetTarget5(PositioningBlendEffectInstance* effectInstance)
    {
        return TextureParameter(ParameterTable(effectInstance), 4);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetTarget5(PositioningBlendEffectInstance* effectInstance, TextureInstance* pTex)
    {
        TextureParameter(ParameterTable(effectInstance), 4, pTex);
    }

    /// <summary>
    /// Fmin and Fmax use slots 5 and 6, the same slots Run copies as floats.
    /// </summary>
    internal static unsafe float PositioningBlendEffectInstance_GetFmin(PositioningBlendEffectInstance* effectInstance)
    {
        float result = FloatParameter(ParameterTable(effectInstance), 5);
        return result;
    }

    internal static unsafe void PositioningBlendEffectInstance_SetFmin(PositioningBlendEffectInstance* effectInstance, float z)
    {
        FloatParameter(ParameterTable(effectInstance), 5, z);
    }

    internal static unsafe float PositioningBlendEffectInstance_GetFmax(PositioningBlendEffectInstance* effectInstance)
    {
        float result = FloatParameter(ParameterTable(effectInstance), 6);
        return result;
    }

    internal static unsafe void PositioningBlendEffectInstance_SetFmax(PositioningBlendEffectInstance* effectInstance, float z)
    {
        FloatParameter(ParameterTable(effectInstance), 6, z);
    }

    /// <summary>
    /// U1 marshals the bool as a single byte for native callers. SetInvert applies the same to its
    /// parameter, so both directions use one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PositioningBlendEffectInstance_GetInvert(PositioningBlendEffectInstance* effectInstance)
    {
        return BoolParameter(ParameterTable(effectInstance), 7);
    }

    internal static unsafe void PositioningBlendEffectInstance_SetInvert(PositioningBlendEffectInstance* effectInstance, [MarshalAs(UnmanagedType.U1)] bool b)
    {
        BoolParameter(ParameterTable(effectInstance), 7, b);
    }

    /// <summary>
    /// The scale intensities are slots 8 and 9. These accessors call GetEffect before touching the table,
    /// as Run does for the same slots.
    /// </summary>
    internal static unsafe float PositioningBlendEffectInstance_GetScaleIntensityHighlight(PositioningBlendEffectInstance* effectInstance)
    {
        GetEffect((EffectInstance*)effectInstance);
        float result = FloatParameter(ParameterTable(effectInstance), 8);
        return result;
    }

    internal static unsafe void PositioningBlendEffectInstance_SetScaleIntensityHighlight(PositioningBlendEffectInstance* effectInstance, float Z)
    {
        GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), 8, Z);
    }

    internal static unsafe float PositioningBlendEffectInstance_GetScaleIntensityOpaque(PositioningBlendEffectInstance* effectInstance)
    {
        GetEffect((EffectInstance*)effectInstance);
        float result = FloatParameter(ParameterTable(effectInstance), 9);
        return result;
    }

    internal static unsafe void PositioningBlendEffectInstance_SetScaleIntensityOpaque(PositioningBlendEffectInstance* effectInstance, float Z)
    {
        GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), 9, Z);
    }

    internal static unsafe IRenderEffect* PositioningDepthEffect_Create(PositioningDepthEffect* effect, AVirtualDevice* device)
    {
        // Same pattern with 200 bytes, the smallest block allocated in this file.
        PositioningDepthEffect* created = (PositioningDepthEffect*)OperatorNew(200u);
        if (created == null)
        {
            return null;
        }
        try
        {
            return (IRenderEffect*)PositioningDepthEffect_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            throw;
        }
    }

    /// <summary>
    /// The body is empty, so running this effect copies nothing into instanceFX and its parameters
    /// stay as they were.
    /// </summary>
    internal static unsafe void PositioningDepthEffect_Run(PositioningDepthEffect* effect, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
    }

    /// <summary>
    /// The body is empty, so initialization leaves both the effect and renderEffect unchanged.
    /// </summary>
    internal static unsafe void PositioningDepthEffect_Initialize(PositioningDepthEffect* effect, IRenderEffect* renderEffect)
    {
    }

    internal static unsafe IRenderEffect* PositioningIntersectEffect_Create(PositioningIntersectEffect* effect, AVirtualDevice* device)
    {
        // Same pattern with 296 bytes. PositioningIntersectEffect_Run reads the effect up to
        // offset 292, whose four bytes end exactly at 296.
        PositioningIntersectEffect* created = (PositioningIntersectEffect*)OperatorNew(296u);
        if (created == null)
        {
            return null;
        }
        try
        {
            return (IRenderEffect*)PositioningIntersectEffect_Construct(created, device);
        }
        catch
        {
            OperatorDelete(created);
            throw;
        }
    }

    /// <summary>
    /// Unlike the other Run methods, both slot numbers come from memory here. The source slot is
    /// read from the effect that GetEffect returns for the instance, at offset 200 + 4k. The target slot
    /// is read from this effect at 48 bytes further on. For example, the value at 200 selects the
    /// source texture slot, and the value at 248 selects where it lands in instanceFX.
    /// </summary>
    internal static unsafe void PositioningIntersectEffect_Run(PositioningIntersectEffect* effect, ADrawContext* dc, EffectInstance* instance, EffectInstance* instanceFX)
    {
        ParameterValues* sourceValues = GetParameterValues(instance);
        ParameterValues* targetValues = GetParameterValues(instanceFX);
        // The set check uses the slot number from this effect, while the read uses the slot number
        // from the effect GetEffect returns for the instance. When both are the same object, both
        // numbers name the same slot.
        if (IsParameterSet(sourceValues, ReadInt32(effect, 200)))
        {
            // GetEffect is called again in each branch, so each copy looks up the instance's
            // effect at the moment of that copy.
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            TextureInstance* texture = TextureParameter(ParameterTable(instance), ReadInt32(sourceEffect, 200));
            TextureParameter(targetValues, ReadInt32(effect, 248), texture);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 204)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            TextureInstance* texture1 = TextureParameter(ParameterTable(instance), ReadInt32(sourceEffect, 204));
            TextureParameter(targetValues, ReadInt32(effect, 252), texture1);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 208)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            // Offsets 208 and 212 hold color slots, which are copied with Vector4Parameter on both
            // sides. Offsets 200 and 204 are textures, and the rest are floats.
            OGS.ey* color = Vector4Parameter(ParameterTable(instance), ReadInt32(sourceEffect, 208));
            Vector4Parameter(targetValues, ReadInt32(effect, 256), color);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 212)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            OGS.ey* color2 = Vector4Parameter(ParameterTable(instance), ReadInt32(sourceEffect, 212));
            Vector4Parameter(targetValues, ReadInt32(effect, 260), color2);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 216)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            // The target slot offset is always 48 past the source offset: 216 maps to 264 here,
            // and 220 maps to 268 below.
            float maxIntensity = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 216));
            FloatParameter(targetValues, ReadInt32(effect, 264), maxIntensity);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 220)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float minIntensity = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 220));
            FloatParameter(targetValues, ReadInt32(effect, 268), minIntensity);
        }
        // The entry at 228 is copied before the one at 224. If both target offsets, 276 and 272,
        // held the same slot number, the value from 224 would be the one left in instanceFX.
        if (IsParameterSet(sourceValues, ReadInt32(effect, 228)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float fmin2 = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 228));
            FloatParameter(targetValues, ReadInt32(effect, 276), fmin2);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 224)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float fmin = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 224));
            FloatParameter(targetValues, ReadInt32(effect, 272), fmin);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 232)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float fmax = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 232));
            FloatParameter(targetValues, ReadInt32(effect, 280), fmax);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 236)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float value = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 236));
            FloatParameter(targetValues, ReadInt32(effect, 284), value);
        }
        // The entry at 244 is copied before the one at 240, following the same reversed order as
        // 228 and 224 above.
        if (IsParameterSet(sourceValues, ReadInt32(effect, 244)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float value = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 244));
            FloatParameter(targetValues, ReadInt32(effect, 292), value);
        }
        if (IsParameterSet(sourceValues, ReadInt32(effect, 240)))
        {
            PositioningIntersectEffect* sourceEffect = (PositioningIntersectEffect*)GetEffect(instance);
            float value = FloatParameter(ParameterTable(instance), ReadInt32(sourceEffect, 240));
            FloatParameter(targetValues, ReadInt32(effect, 288), value);
        }
    }

    /// <summary>
    /// The slot number is not fixed: it is read from offset 200 of the effect that GetEffect returns for
    /// this instance. If that effect holds a different number, this accessor reaches a different
    /// slot. The same holds for every PositioningIntersect accessor below, each with its own
    /// offset.
    /// </summary>
    internal static unsafe TextureInstance* PositioningIntersectEffectInstance_GetTexture(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return TextureParameter(ParameterTable(effectInstance), ReadInt32(effect, 200));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetTexture(PositioningIntersectEffectInstance* effectInstance, TextureInstance* texture)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        TextureParameter(ParameterTable(effectInstance), ReadInt32(effect, 200), texture);
    }

    /// <summary>
    /// Texture1 uses the slot number stored at offset 204 of the instance's effect, the same offset
    /// that Run uses as its second source slot.
    /// </summary>
    internal static unsafe TextureInstance* PositioningIntersectEffectInstance_GetTexture1(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return TextureParameter(ParameterTable(effectInstance), ReadInt32(effect, 204));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetTexture1(PositioningIntersectEffectInstance* effectInstance, TextureInstance* texture)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        TextureParameter(ParameterTable(effectInstance), ReadInt32(effect, 204), texture);
    }

    /// <summary>
    /// The color slot number is read at offset 208 and accessed through Vector4Parameter, matching
    /// the type Run uses for that entry. Color2 below does the same with offset 212.
    /// </summary>
    internal static unsafe OGS.ey* PositioningIntersectEffectInstance_GetColor(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return Vector4Parameter(ParameterTable(effectInstance), ReadInt32(effect, 208));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetColor(PositioningIntersectEffectInstance* effectInstance, OGS.ey* color)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        Vector4Parameter(ParameterTable(effectInstance), ReadInt32(effect, 208), color);
    }

    internal static unsafe OGS.ey* PositioningIntersectEffectInstance_GetColor2(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return Vector4Parameter(ParameterTable(effectInstance), ReadInt32(effect, 212));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetColor2(PositioningIntersectEffectInstance* effectInstance, OGS.ey* color)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        Vector4Parameter(ParameterTable(effectInstance), ReadInt32(effect, 212), color);
    }

    /// <summary>
    /// MaxIntensity uses offset 216 and MinIntensity uses 220, the offsets whose values Run copies
    /// to the slots named at 264 and 268.
    /// </summary>
    internal static unsafe float PositioningIntersectEffectInstance_GetMaxIntensity(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        float result = FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 216));
        return result;
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetMaxIntensity(PositioningIntersectEffectInstance* effectInstance, float Z)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 216), Z);
    }

    internal static unsafe float PositioningIntersectEffectInstance_GetMinIntensity(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        float result = FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 220));
        return result;
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetMinIntensity(PositioningIntersectEffectInstance* effectInstance, float Z)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 220), Z);
    }

    /// <summary>
    /// Fmin uses offset 224 and Fmin2 uses 228, matching the two float entries that Run copies in
    /// reverse order.
    /// </summary>
    internal static unsafe float PositioningIntersectEffectInstance_GetFmin(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 224));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetFmin(PositioningIntersectEffectInstance* effectInstance, float sz)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 224), sz);
    }

    internal static unsafe float PositioningIntersectEffectInstance_GetFmin2(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        return FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 228));
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetFmin2(PositioningIntersectEffectInstance* effectInstance, float sz)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 228), sz);
    }

    /// <summary>
    /// Fmax uses offset 232, which Run copies to the slot named at offset 280 of the effect.
    /// </summary>
    internal static unsafe float PositioningIntersectEffectInstance_GetFmax(PositioningIntersectEffectInstance* effectInstance)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        float result = FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 232));
        return result;
    }

    internal static unsafe void PositioningIntersectEffectInstance_SetFmax(PositioningIntersectEffectInstance* effectInstance, float Z)
    {
        PositioningIntersectEffect* effect = (PositioningIntersectEffect*)GetEffect((EffectInstance*)effectInstance);
        FloatParameter(ParameterTable(effectInstance), ReadInt32(effect, 232), Z);
    }
}
