// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS.Devices
{
    public struct ARenderTexture { }
    public struct ASamplerState { }
    public struct ATarget { }
    public struct AVertexBuffer { }
    public struct AVirtualDevice { }
    public struct EffectBufferHashKey { }
    public struct EffectHashKey { }
    public struct IRenderCamera { }
    public struct IRenderEffect { }
    public struct IRenderItem { }
    public struct RandomSamplePattern2D { }
    public struct RenderItem { }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public unsafe struct SolidEffectInstance
    {
        [System.Runtime.InteropServices.FieldOffset(76)]
        public ParameterValues* parameterId;
    }
    public struct StaticSamplePattern2D { }
    public struct TextureInstance { }
    public struct UStringPair { }

    public struct ADrawContext { }

    public enum EJitterMode
    {
        Random
    }

    /// <summary>
    /// An effect instance's parameter values: a table of slots, each keeping the last value set in
    /// it. Copies share the table.
    /// </summary>
    public unsafe struct ParameterValues
    {
        private struct Slot
        {
            public bool IsSet;
            public Float3 Float3Value;
            public int IntValue;
            public float FloatValue;
            public void* PointerValue;
        }

        private Slot* mSlots;

        public ParameterValues(int count)
        {
            mSlots = (Slot*)System.Runtime.InteropServices.Marshal.AllocHGlobal(count * sizeof(Slot));
            for (int i = 0; i < count; i++)
            {
                mSlots[i] = default(Slot);
            }
        }

        public bool IsSet(int index) { return mSlots[index].IsSet; }

        public Float3 GetFloat3(int index) { return mSlots[index].Float3Value; }

        public void SetFloat3(int index, Float3 value) { mSlots[index].Float3Value = value; mSlots[index].IsSet = true; }

        public int GetInt(int index) { return mSlots[index].IntValue; }

        public void SetInt(int index, int value) { mSlots[index].IntValue = value; mSlots[index].IsSet = true; }

        public float GetFloat(int index) { return mSlots[index].FloatValue; }

        public void SetFloat(int index, float value) { mSlots[index].FloatValue = value; mSlots[index].IsSet = true; }

        public void* GetPointer(int index) { return mSlots[index].PointerValue; }

        public void SetPointer(int index, void* value) { mSlots[index].PointerValue = value; mSlots[index].IsSet = true; }
    }

    /// <summary>
    /// An effect instance. Its parameter table is held at byte 76, where the module reads it as a
    /// 32-bit value.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public unsafe struct EffectInstance
    {
        [System.Runtime.InteropServices.FieldOffset(76)]
        public ParameterValues* parameterId;

        public ParameterValues Parameters
        {
            get { return *parameterId; }
        }

        public ParameterValues GetParameterValues()
        {
            return *parameterId;
        }
    }
}
