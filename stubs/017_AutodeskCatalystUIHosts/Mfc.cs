// Stand-in for the Win32 and MFC native shapes the UI hosts' interop code uses (windows, messages,
// points, sizes, strings, control bars, OLE data objects, the current application); plain shapes
// with the fields and members the project calls.
using System;

public struct HWND__
{
}

public struct HBITMAP__
{
}

public struct CPoint
{
    public int x;
    public int y;
}

public struct CSize
{
    public int cx;
    public int cy;
}

public unsafe struct tagMSG
{
    public HWND__* hwnd;
    public uint message;
    public ulong wParam;
    public long lParam;
}

public unsafe struct tagWINDOWPOS
{
    public HWND__* hwnd;
    public HWND__* hwndInsertAfter;
    public int x;
    public int y;
    public int cx;
    public int cy;
    public uint flags;
}

public struct tagCREATESTRUCTW
{
}

/// <summary>
/// Keeps the identifier of the string resource last loaded into it.
/// </summary>
public struct CString
{
    public uint m_nLoadedStringId;

    public void LoadString(uint nID)
    {
        m_nLoadedStringId = nID;
    }
}

public struct CWinApp
{
}

public struct CFrameWnd
{
}

public struct CControlBar
{
    public CSize CalcDynamicLayout(int nLength, uint nMode)
    {
        return default(CSize);
    }
}

public struct CProgressCtrlEx
{
}

/// <summary>
/// Holds the COM data object pointer of a drag operation.
/// </summary>
public unsafe struct COleDataObject
{
    public void* m_lpDataObject;

    public void* GetIDataObject(int bAddRef)
    {
        return m_lpDataObject;
    }
}

internal static unsafe partial class Module1
{
    /// <summary>
    /// The running application object, as the native application sets it at start.
    /// </summary>
    internal static CWinApp* afxCurrentWinApp;

    internal static CWinApp* AfxGetApp()
    {
        return afxCurrentWinApp;
    }
}
