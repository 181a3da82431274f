// Stand-in for the Win32/COM/CRT shapes (FILE, VARIANT, critical section, registry key) that folder 012's native code names.
public struct _iobuf { }
public struct tagVARIANT { }
public struct _RTL_CRITICAL_SECTION { }
public struct HKEY__ { }
namespace a
{
    public struct WideCharBuffer { }
}
