// Stand-in for the ATL shapes (strings, BSTR/VARIANT wrappers, handles, registry keys) that folder 012's native code names.
namespace ATL
{
    public struct AtlObject { }
    public unsafe struct AtlStringRef { public char* m_pszData; }
    public unsafe struct CStringData { public void* pStringMgr; public int nDataLength; public int nAllocLength; public int nRefs; }
    public struct CAtlException { }
    public struct CAtlReleaseManagedClassFactories { }
    public struct CComBSTR { }
    public struct CComVariant { }
    public struct CComCriticalSection { }
    public struct CHandle { }
    public struct CRegKey { }
}
