// Stand-in for the DWFCore library shapes folder 012's native code names. DWFString keeps its text through a
// 4-byte GCHandle at offset 0 and a native copy at offset 8, in the 32-byte block the code's offsets assume.
using System;
using System.Runtime.InteropServices;

namespace DWFCore
{
    [StructLayout(LayoutKind.Explicit, Size = 32)]
    public unsafe struct DWFString
    {
        [FieldOffset(0)] public int handle;
        [FieldOffset(8)] public char* buffer;

        public DWFString(string text)
        {
            handle = 0;
            buffer = null;
            if (text != null)
            {
                handle = (int)GCHandle.ToIntPtr(GCHandle.Alloc(text));
                buffer = (char*)Marshal.StringToHGlobalUni(text);
            }
        }

        public override string ToString()
        {
            return handle == 0 ? null : (string)GCHandle.FromIntPtr(new IntPtr(handle)).Target;
        }
    }

    public struct DWFInputStream { }
    public struct DWFInputStreamHolder { }
    public struct DWFXMLCallback { }
    public struct InstancePointerLess { }
    public struct DWFMIME { public struct _Iterator { } }
}
