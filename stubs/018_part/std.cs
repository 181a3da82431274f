// Stands in for the C++ standard library shapes (Visual C++ std) that the bridge's native half uses.
// Layout: a vector is three element pointers (first, last, end); a wide string is 28 bytes, a 16-byte
// buffer holding up to 7 characters inline or a heap pointer, the size at 16 and the capacity at 20;
// a codec entry is two such strings (name, extension).
using System;
using System.Runtime.InteropServices;

namespace std
{
	internal struct _Container_base0
	{
	}

	internal struct _Nonscalar_ptr_iterator_tag
	{
	}

	internal struct exception
	{
	}

	/// <summary>std::wstring.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct ae
	{
	}

	/// <summary>std::vector&lt;std::wstring&gt;.</summary>
	internal unsafe struct ai
	{
		public ae* first;
		public ae* last;
		public ae* end;
	}

	/// <summary>std::vector&lt;unsigned int&gt;.</summary>
	internal unsafe struct aj
	{
		public UInt32* first;
		public UInt32* last;
		public UInt32* end;
	}

	/// <summary>std::vector&lt;unsigned __int64&gt;.</summary>
	internal unsafe struct ak
	{
		public UInt64* first;
		public UInt64* last;
		public UInt64* end;
	}

	/// <summary>std::vector&lt;double&gt;.</summary>
	internal unsafe struct al
	{
		public Double* first;
		public Double* last;
		public Double* end;
	}

	/// <summary>A codec entry: name and extension.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	internal struct am
	{
	}

	/// <summary>The codec entry as its destructor sees it.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	internal struct an
	{
	}

	/// <summary>std::vector of codec entries.</summary>
	internal unsafe struct w
	{
		public am* first;
		public am* last;
		public am* end;
	}

	/// <summary>A vector iterator over unsigned ints.</summary>
	internal unsafe struct ad
	{
		public UInt32* pointer;
	}

	internal struct ac
	{
	}

	internal struct af
	{
	}

	internal struct ag
	{
	}

	internal struct ah
	{
	}

	internal struct ao
	{
	}

	internal struct aq
	{
	}

	internal struct at
	{
	}

	internal struct av
	{
	}

	internal struct aw
	{
		internal struct _Node
		{
		}
	}

	internal struct ax
	{
	}

	internal struct ay
	{
	}

	internal struct ba
	{
	}

	internal struct bb
	{
	}

	internal struct bc
	{
	}

	internal struct bf
	{
	}
}

namespace ATL
{
	internal struct be
	{
	}
}
