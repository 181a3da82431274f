// Stand-in for ATL (native): empty native shapes, used only through pointers and byte offsets.

namespace ATL
{
    public struct CAtlReleaseManagedClassFactories { }
    public struct CComBSTR { }
    public struct CComCriticalSection { }
    public struct CComVariant { }
    public struct CHandle { }
    public struct CRegKey { }
    public struct wm { }
    public struct CStringData { }
    public struct CAtlException { }
    public struct ATLSTRINGRESOURCEIMAGE { }
    public struct ur { }
}
