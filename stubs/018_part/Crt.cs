// Stands in for the C runtime, Win32 and C++/CLI startup shapes (CRT structs, the module's language
// support, load exceptions, uninitializer) that the bridge's native half declares.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal struct _iobuf
{
}

internal struct _RTL_CRITICAL_SECTION
{
}

internal struct _s__ThrowInfo
{
}

internal struct _EXCEPTION_POINTERS
{
}

internal struct HWND__
{
}

/// <summary>The Win32 GUID: a 4-byte field, two 2-byte fields, 8 bytes.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

internal unsafe struct df
{
	public void* handle;
}

internal struct LanguageSupport
{
	public df message;
}

internal enum __enative_startup_state
{
	uninitialized
}

internal static class Progress
{
	internal enum State
	{
		Uninitialized
	}
}

internal class ThisModule
{
}

internal class ModuleLoadException : Exception
{
	public ModuleLoadException(String message) : base(message)
	{
	}

	public ModuleLoadException(String message, Exception innerException) : base(message, innerException)
	{
	}
}

internal class ModuleLoadExceptionHandlerException : ModuleLoadException
{
	public ModuleLoadExceptionHandlerException(String message, Exception innerException, Exception nestedException) : base(message, innerException)
	{
	}
}

internal class ModuleUninitializer
{
	internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

	public readonly List<EventHandler> Handlers = new List<EventHandler>();

	public void AddHandler(EventHandler handler)
	{
		Handlers.Add(handler);
	}
}
