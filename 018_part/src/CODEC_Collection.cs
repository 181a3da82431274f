using System;
using System.Collections.Generic;
using PriveRo.IsdCodecAPI.Common;

// The codecs the host registered: each reads or writes one file extension, for vector or raster data,
// through the codec assembly it names.
internal static unsafe class CODEC_Collection
{
	private static List<CodecInfo> codecs = new List<CodecInfo>();

	private static Boolean Supports(CodecInfo codec, Boolean import, Boolean vector)
	{
		if (import)
		{
			return vector ? codec.VectorImport : codec.RasterImport;
		}
		return vector ? codec.VectorExport : codec.RasterExport;
	}

	internal static Boolean GetCodecInfo(Boolean import, Boolean vector, std.w* codecList)
	{
		// Each codec that does the asked direction and data type is appended as a name and
		// extension pair. False means no codec does it.
		Boolean found = false;
		Byte* entry = stackalloc Byte[56];
		foreach (CodecInfo codec in codecs)
		{
			if (Supports(codec, import, vector))
			{
				fixed (Char* name = codec.Name)
				{
					Module1.AssignString((std.ae*)entry, name, (UInt32)codec.Name.Length);
				}
				fixed (Char* extension = codec.Extension)
				{
					Module1.AssignString((std.ae*)(entry + 28), extension, (UInt32)codec.Extension.Length);
				}
				Module1.PushBackCodecEntry(codecList, (std.am*)entry);
				Module1.DestroyCodecEntry((std.am*)entry);
				found = true;
			}
		}
		return found;
	}

	internal static CodecInfo FindCodec(Boolean import, Boolean vector, Char* name, Char* ext)
	{
		// Name and extension are compared without regard to case, as Windows file names are.
		String codecName = new String(name);
		String extension = new String(ext);
		foreach (CodecInfo codec in codecs)
		{
			if (Supports(codec, import, vector) && String.Equals(codec.Name, codecName, StringComparison.OrdinalIgnoreCase) && String.Equals(codec.Extension, extension, StringComparison.OrdinalIgnoreCase))
			{
				return codec;
			}
		}
		return null;
	}

	internal static Boolean AddCodecInfo(Char* name, Char* assemblyPath, Char* ext, Boolean vecImport, Boolean vecExport, Boolean rasImport, Boolean rasExport)
	{
		String codecName = new String(name);
		String extension = new String(ext);
		// A codec is registered once for a name and extension; a second registration is refused.
		foreach (CodecInfo codec in codecs)
		{
			if (String.Equals(codec.Name, codecName, StringComparison.OrdinalIgnoreCase) && String.Equals(codec.Extension, extension, StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
		}
		CodecInfo info = new CodecInfo();
		info.Name = codecName;
		info.AssemblyPath = new String(assemblyPath);
		info.Extension = extension;
		info.VectorImport = vecImport;
		info.VectorExport = vecExport;
		info.RasterImport = rasImport;
		info.RasterExport = rasExport;
		codecs.Add(info);
		return true;
	}
}
