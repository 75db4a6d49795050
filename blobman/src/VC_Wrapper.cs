using System;
using System.Runtime.InteropServices;

// The tool memory reader that BinFileManager goes through, kept in unmanaged memory.
// Nothing in the files fixes a layout; this is the plainest one that serves every caller:
// - The image is one byte array, filled by ProcessToolReadReply(bytes, page) at page * page size.
//   The page size is 256 until SetPageSize; AdjustOffset(page, offset) = page * page size + offset.
//   Bytes not loaded yet read as 0. Numbers are little-endian.
// - MarkDirty(offset, bytes) marks every page that the range touches; MarkClean clears them all.
// - The header is the first 128 bytes, each field 4 bytes: ExtendedConfigOffset 0,
//   ExtendedConfigLength 4, SampleDataStartOffset 8, SampleDataEndOffset 12, SampleDataSize 16,
//   ChunkDirectoryOffset 20, ChunkDirectorySize 24, ChunkDataSize 28, Log24Offset 32,
//   LogEventOffset 36, LogManualOffset 40, Log24Size 44, LogEventSize 48, LogManualSize 52,
//   Log24RecSize 56, LogEventRecSize 60, LogManualRecSize 64, ToolID (float) 68,
//   ToolVersion (float) 72, SampleMode 76, SoftwareVersion 80, PSIoffset (float) 84,
//   test time seconds 88, test time milliseconds 92, SerialNumber 96-127 (16 UTF-16 characters,
//   NUL-padded). ParseValues reads it once all 128 bytes are loaded.
// - Tool time ("CS time") counts seconds since 1990-01-01 00:00.
// - Samples run from SampleDataStartOffset up to SampleDataEndOffset in 12-byte records:
//   uint CS time, int channel, float value.
// - Manual event records: CS time at +0, type at +4, block count at +5, payload from +14; record i
//   is at LogManualOffset + i * LogManualRecSize.
namespace blobman
{
	internal unsafe struct CBinfileManager
	{
		public byte* data;
		public byte* flags;		// per byte: Loaded, Dirty
		public int size;		// bytes that data and flags hold
		public int pageSize;
		public fixed byte header[128];	// the header as ParseValues read it
	}

	/// <summary>
	/// A string that the reader hands out: its characters, NUL-terminated, in the width they
	/// were read in.
	/// </summary>
	internal struct _bstr_t
	{
	}

	internal static unsafe class VC_Wrapper
	{
		const int HeaderSize = 128;
		const byte Loaded = 1, Dirty = 2;

		public static CBinfileManager* binf_Create()
		{
			CBinfileManager* b = (CBinfileManager*)Marshal.AllocHGlobal(sizeof(CBinfileManager));
			*b = default(CBinfileManager);
			b->pageSize = 256;
			return b;
		}

		public static void binf_Destroy(CBinfileManager* b)
		{
			Marshal.FreeHGlobal((IntPtr)b->data);
			Marshal.FreeHGlobal((IntPtr)b->flags);
			Marshal.FreeHGlobal((IntPtr)b);
		}

		static void Grow(CBinfileManager* b, int end)
		{
			if (end <= b->size)
				return;
			b->data = Resize(b->data, b->size, end);
			b->flags = Resize(b->flags, b->size, end);
			b->size = end;
		}

		static byte* Resize(byte* p, int size, int end)
		{
			p = (byte*)(size == 0 ? Marshal.AllocHGlobal(end) : Marshal.ReAllocHGlobal((IntPtr)p, (IntPtr)end));
			for (int i = size; i < end; i++)
				p[i] = 0;
			return p;
		}

		// n bytes at pos, little-endian; what lies outside the source reads as 0
		static ulong Read(byte* src, int size, int pos, int n)
		{
			ulong v = 0;
			for (int i = n - 1; i >= 0; i--)
				v = (v << 8) | ((uint)(pos + i) < (uint)size ? src[pos + i] : 0u);
			return v;
		}

		// at most maxChars characters of width bytes, up to a NUL, copied as they are stored
		static _bstr_t* Text(byte* src, int size, int pos, int width, int maxChars)
		{
			int n = 0;
			while (n < maxChars && Read(src, size, pos + n * width, width) != 0)
				n++;
			byte* text = (byte*)Marshal.AllocHGlobal((n + 1) * width);
			for (int i = 0; i < (n + 1) * width; i++)
				text[i] = i < n * width ? (byte)Read(src, size, pos + i, 1) : (byte)0;
			return (_bstr_t*)text;
		}

		static int Field(CBinfileManager* b, int at)
		{
			return (int)Read(b->header, HeaderSize, at, 4);
		}

		static float AsFloat(int v)
		{
			return *(float*)&v;
		}

		static float FloatField(CBinfileManager* b, int at)
		{
			return AsFloat(Field(b, at));
		}

		public static int binf_page_size(CBinfileManager* b) { return b->pageSize; }
		public static void binf_SetPageSize(CBinfileManager* b, int size) { b->pageSize = size; }
		public static int binf_AdjustOffset(CBinfileManager* b, int page, int offset) { return page * b->pageSize + offset; }

		public static bool binf_ProcessToolReadReply(CBinfileManager* b, void* bytes, int length, int page)
		{
			int pos = binf_AdjustOffset(b, page, 0);
			if (pos < 0)
				return false;
			Grow(b, pos + length);
			for (int i = 0; i < length; i++)
			{
				b->data[pos + i] = ((byte*)bytes)[i];
				b->flags[pos + i] |= Loaded;
			}
			return true;
		}

		public static void binf_MarkDirty(CBinfileManager* b, uint offset, uint bytes)
		{
			Grow(b, (int)(offset + bytes));
			for (uint i = offset; i < offset + bytes; i++)
				b->flags[i] |= Dirty;
		}

		public static void binf_MarkClean(CBinfileManager* b)
		{
			for (int i = 0; i < b->size; i++)
				b->flags[i] &= unchecked((byte)~Dirty);
		}

		public static bool binf_IsDirty(CBinfileManager* b, int page)
		{
			int start = binf_AdjustOffset(b, page, 0);
			for (int i = Math.Max(start, 0); i < start + b->pageSize && i < b->size; i++)
				if ((b->flags[i] & Dirty) != 0)
					return true;
			return false;
		}

		public static bool binf_ParseValues(CBinfileManager* b)
		{
			for (int i = 0; i < HeaderSize; i++)
				if (i >= b->size || (b->flags[i] & Loaded) == 0)
					return false;
			for (int i = 0; i < HeaderSize; i++)
				b->header[i] = b->data[i];
			return true;
		}

		public static int binf_GetChar(CBinfileManager* b, int page, int offset) { return (int)Read(b->data, b->size, binf_AdjustOffset(b, page, offset), 1); }
		public static int binf_GetShort(CBinfileManager* b, int page, int offset) { return (int)Read(b->data, b->size, binf_AdjustOffset(b, page, offset), 2); }
		public static int binf_GetLong(CBinfileManager* b, int page, int offset) { return (int)Read(b->data, b->size, binf_AdjustOffset(b, page, offset), 4); }

		public static float binf_GetFloat(CBinfileManager* b, int page, int offset)
		{
			return AsFloat(binf_GetLong(b, page, offset));
		}

		public static double binf_GetDouble(CBinfileManager* b, int page, int offset)
		{
			ulong v = Read(b->data, b->size, binf_AdjustOffset(b, page, offset), 8);
			return *(double*)&v;
		}

		public static _bstr_t* binf_GetStringA(CBinfileManager* b, int page, int offset, int maxChars) { return Text(b->data, b->size, binf_AdjustOffset(b, page, offset), 1, maxChars); }
		public static _bstr_t* binf_GetStringW(CBinfileManager* b, int page, int offset, int maxChars) { return Text(b->data, b->size, binf_AdjustOffset(b, page, offset), 2, maxChars); }
		public static _bstr_t* binf_Serialnumber(CBinfileManager* b) { return Text(b->header, HeaderSize, 96, 2, 16); }
		public static char* bstr_AsWide(_bstr_t* s) { return (char*)s; }
		public static sbyte* bstr_AsAnsi(_bstr_t* s) { return (sbyte*)s; }
		public static void bstr_Destroy(_bstr_t* s, uint flags) { Marshal.FreeHGlobal((IntPtr)s); }

		public static int binf_ExtendedConfigOffset(CBinfileManager* b) { return Field(b, 0); }
		public static int binf_ExtendedConfigLength(CBinfileManager* b) { return Field(b, 4); }
		public static int binf_SampleDataStartOffset(CBinfileManager* b) { return Field(b, 8); }
		public static int binf_SampleDataEndOffset(CBinfileManager* b) { return Field(b, 12); }
		public static int binf_SampleDataSize(CBinfileManager* b) { return Field(b, 16); }
		public static int binf_ChunkDirectoryOffset(CBinfileManager* b) { return Field(b, 20); }
		public static int binf_ChunkDirectorySize(CBinfileManager* b) { return Field(b, 24); }
		public static int binf_ChunkDataSize(CBinfileManager* b) { return Field(b, 28); }
		public static int binf_Log24Offset(CBinfileManager* b) { return Field(b, 32); }
		public static int binf_LogEventOffset(CBinfileManager* b) { return Field(b, 36); }
		public static int binf_LogManualOffset(CBinfileManager* b) { return Field(b, 40); }
		public static int binf_Log24Size(CBinfileManager* b) { return Field(b, 44); }
		public static int binf_LogEventSize(CBinfileManager* b) { return Field(b, 48); }
		public static int binf_LogManualSize(CBinfileManager* b) { return Field(b, 52); }
		public static int binf_Log24RecSize(CBinfileManager* b) { return Field(b, 56); }
		public static int binf_LogEventRecSize(CBinfileManager* b) { return Field(b, 60); }
		public static int binf_LogManualRecSize(CBinfileManager* b) { return Field(b, 64); }
		public static float binf_ToolID(CBinfileManager* b) { return FloatField(b, 68); }
		public static float binf_ToolVersion(CBinfileManager* b) { return FloatField(b, 72); }
		public static int binf_SampleMode(CBinfileManager* b) { return Field(b, 76); }
		public static int binf_SoftwareVersion(CBinfileManager* b) { return Field(b, 80); }
		public static float binf_PSIoffset(CBinfileManager* b) { return FloatField(b, 84); }
		public static uint binf_TestTimeSecs(CBinfileManager* b) { return (uint)Field(b, 88); }

		// the milliseconds as a fraction of a second
		public static double binf_TestTimeMilsecs(CBinfileManager* b) { return Field(b, 92) / 1000.0; }
	}
}
