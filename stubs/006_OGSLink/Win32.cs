// Stand-in for the Win32 API, COM (comutil) and MLang shapes the module uses: empty native shapes,
// used only through pointers.

public struct HDC__ { }
public struct HFONT__ { }
public struct HINSTANCE__ { }
public struct HKEY__ { }
public struct HRSRC__ { }
public struct _RTL_CRITICAL_SECTION { }
public struct tagGLYPHSET { }
public struct tagVARIANT { }
public struct IMLangFontLink2 { }
public struct _variant_t { }
public struct _bstr_t
{
    public struct Data_t { }
}
