using System;
using System.Collections.Generic;
using static blobman.VC_Wrapper;

namespace blobman
{
	public partial class BinFileManager
	{
		public BinFileManager()
		{
			unsafe
			{
				_binf = binf_Create();
			}
		}

		/// <summary>
		/// Frees the native reader once; both Dispose paths and the finalizer end here.
		/// </summary>
		private void ReleaseNative()
		{
			unsafe
			{
				if (_binf != null)
					binf_Destroy(_binf);
				_binf = null;
			}
		}

		/// Reads bytes at an absolute offset in the image
		public byte [] GetData(int offset, int bytes)
		{
			byte[] res = new byte[bytes];
			unsafe
			{
				for (int i = 0; i < bytes; i++)
					res[i] = (byte)binf_GetChar(_binf, 0, offset + i);
			}
			return res;
		}

		/// <summary>
		/// Tool time counts seconds since 1990-01-01 00:00.
		/// </summary>
		public DateTime CSTime2DateTime(double csTime)
		{
			return new DateTime(1990, 1, 1).AddSeconds(csTime);
		}

		/// Samples are 12-byte records: CS time, channel, value
		private unsafe void LoadSamples(CBinfileManager* binf, Dictionary<DateTime, Dictionary<int, float>> samples)
		{
			for (int pos = binf_SampleDataStartOffset(binf); pos + 12 <= binf_SampleDataEndOffset(binf); pos += 12)
			{
				DateTime time = CSTime2DateTime((uint)binf_GetLong(binf, 0, pos));
				Dictionary<int, float> channels;
				if (!samples.TryGetValue(time, out channels))
					samples[time] = channels = new Dictionary<int, float>();
				channels[binf_GetLong(binf, 0, pos + 4)] = binf_GetFloat(binf, 0, pos + 8);
			}
		}
	}
}
