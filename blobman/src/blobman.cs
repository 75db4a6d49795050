/*
 * Exposes a native binary-file manager to managed code: nearly every member hands the held native
 * pointer to the VC_Wrapper function of the same name and converts the result to a managed type.
 * Reads address the file by page and offset. Dirty tracking marks byte ranges but is queried by
 * whole pages. Read-only properties report the offsets and sizes of regions such as sample data, a
 * chunk directory and three logs. ManualEventRecord reads one record's fields through a
 * BinFileManager, and disposal and finalization both end in ReleaseNative.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Collections.Generic;
using static blobman.VC_Wrapper;

namespace blobman
{
    /// <summary>
    /// BinFileManager wraps the lower level BinFile class and provides
    /// all types of services to manipulate data and create binary files
    /// of all sorts (soon, too....)
    /// </summary>
    public partial class BinFileManager : IDisposable
    {
        protected bool	m_dst = false;	// Delete_Special Tool File on Close

        /// <summary>
        /// Native manager handle that the accessors below pass to VC_Wrapper; ProcessSamples is the
        /// one member here that checks it for null before use.
        /// </summary>
        unsafe CBinfileManager *_binf;
        /// <summary>
        /// Runs only if Dispose() was not called, because Dispose() suppresses finalization; it
        /// still releases the native side through Dispose(false).
        /// </summary>
        ~BinFileManager()
        {
            Dispose(false);
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Asks the native manager to combine a page number and an in-page offset into one offset;
        /// GetData(page, offset, bytes) passes that result to its two-argument overload.
        /// </summary>
        public int AdjustOffset(int page, int offset)
        {
	        int	res;
            unsafe 
            {
            	res = binf_AdjustOffset(_binf, page, offset);
            }
            return res;
        }

        public void MarkClean() // resets the 'dirty' markers, generally after downloading a file
        {
            unsafe
            {
                binf_MarkClean(_binf);
            }
        }

        /// <summary>
        /// IsDirty answers per page rather than per byte, so two offsets that fall in the same page
        /// always give the same answer, whatever range was marked here.
        /// </summary>
        public void MarkDirty(uint offset, uint bytes) /// Mark a range of the file as modified
        {
            unsafe
            {
                binf_MarkDirty(_binf, offset, bytes);
            }
        }

        /// Check whether a byte is 'dirty'
        public bool IsDirty(uint offset)
        {
	        bool bRes;
            int page;
            unsafe 
            {
            	// Integer division maps a byte offset to its page: with a page size of 256, offset
            	// 1000 lands on page 3. A page size of zero makes this division throw
            	// DivideByZeroException.
            	page = (int)(offset / (uint)binf_page_size(_binf));
            	bRes = binf_IsDirty(_binf, page);
            }
            return bRes;
        }

        /// <summary>
        /// Changing the size moves the page boundaries that IsDirty divides by, so the same offset
        /// can map to a different page afterwards.
        /// </summary>
        public void SetPageSize(int size)
        {
            unsafe 
            {
            	binf_SetPageSize(_binf, size);
            }
        }

        public bool ParseValues()
        {
            bool result;
            unsafe 
            {
            	result = binf_ParseValues(_binf);
            }
            return result;
        }

        /// <summary>
        /// Processes a tool read reply and updates the in-memory data
        /// for the given response page.
        /// </summary>
        /// <param name="bytes">Response data</param>
        /// <param name="page">Response page number</param>
        /// <returns>Success</returns>
        public bool ProcessToolReadReply(byte[] bytes, int page) /// Returns true if successful
        {
            bool bRes;

            unsafe 
            {   
                // The reply is copied into unmanaged memory so the native call receives a fixed
                // pointer; Marshal.SizeOf of a byte is 1, so the buffer is exactly bytes.Length
                // long.
                IntPtr data = Marshal.AllocHGlobal((bytes.Length * Marshal.SizeOf(bytes[0])));
                Marshal.Copy(bytes, 0, data, bytes.Length);

            	bRes = binf_ProcessToolReadReply(_binf, data.ToPointer(), bytes.Length, page);

            	// The buffer is freed as soon as the native call returns, so the native side may
            	// not keep the pointer past this call.
            	Marshal.FreeHGlobal(data);
            }
            return bRes;
        }

        public string GetStringW(int page, int offset, int maxChars)
        {
            unsafe 
            {
            	_bstr_t* bstrRes = VC_Wrapper.binf_GetStringW(_binf, page, offset, maxChars);
            	// The text is copied into a managed string before bstr_Destroy frees the wrapper;
            	// reversing these steps would read freed memory.
            	string strRes = new string(VC_Wrapper.bstr_AsWide(bstrRes));
            	if (bstrRes != null)
            		VC_Wrapper.bstr_Destroy(bstrRes, 1u);
            	return strRes;
            }
        }

        public string GetStringA(int page, int offset, int maxChars)
        {
            unsafe 
            {
            	_bstr_t* bstrRes = VC_Wrapper.binf_GetStringA(_binf, page, offset, maxChars);
            	// Uses the same copy-then-destroy order as GetStringW, but the wrapper is read as
            	// ANSI characters.
            	string strRes = new string(VC_Wrapper.bstr_AsAnsi(bstrRes));
            	if (bstrRes != null)
            		VC_Wrapper.bstr_Destroy(bstrRes, 1u);
            	return strRes;
            }
        }

        public byte [] GetData(int page, int offset, int bytes)
        {
	        return GetData(AdjustOffset(page,offset),bytes);
        }

        public byte GetChar(int page, int offset)
        {
	        byte bRes;
            unsafe 
            {
            	// The native result is narrowed to one byte; ManualEventRecord uses it for
            	// single-byte fields such as the type, the block count and the length prefixes.
            	bRes = (byte)binf_GetChar(_binf, page, offset);
            }
            return bRes;
        }

        public ushort GetShort(int page, int offset)
        {
	        ushort uRes;
            unsafe 
            {
            	uRes = (ushort)binf_GetShort(_binf, page, offset);
            }
            return uRes;
        }

        public uint GetLong(int page, int offset)
        {
	        uint uRes;
            unsafe 
            {
            	// ManualEventRecord reads its timestamp with this call at the record's start
            	// before converting it with CSTime2DateTime.
            	uRes = (uint)binf_GetLong(_binf, page, offset);
            }
            return uRes;
        }

        public float GetFloat(int page, int offset)
        {
	        float fRes;
            unsafe 
            {
            	fRes = binf_GetFloat(_binf, page, offset);
            }
            return fRes;
        }

        public double GetDouble(int page, int offset)
        {
            double fRes;
            unsafe
            {
                fRes = binf_GetDouble(_binf, page, offset);
            }
            return fRes;
        }

        /// <summary>
        /// Begin properties
        /// </summary>
        public uint ExtendedConfigOffset
        {
            // Like every property down to SerialNumber, this getter asks the native manager on
            // each call, and nothing is cached on the managed side.
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_ExtendedConfigOffset(_binf); }

                return uRes;
            }
        }

        public uint ExtendedConfigLength
        {
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_ExtendedConfigLength(_binf); }

                return uRes;
            }
        }

        public uint SampleDataStartOffset
        {
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_SampleDataStartOffset(_binf); }

                return uRes;
            }
        }

        public uint SampleDataEndOffset
        {
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_SampleDataEndOffset(_binf); }

                return uRes;
            }
        }

        public uint SampleDataSize
        {
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_SampleDataSize(_binf); }

                return uRes;
            }
        }

        public uint ChunkDirectoryOffset
        {
            get
            {
                uint uRes;

                unsafe { uRes = (uint)binf_ChunkDirectoryOffset(_binf); }

                return uRes;
            }
        }

        public uint ChunkDirectorySize
        {
            get
            {
                unsafe { return (uint)binf_ChunkDirectorySize(_binf); }
            }
        }

        public uint ChunkDataSize
        {
            get
            {
                unsafe { return (uint)binf_ChunkDataSize(_binf); }
            }
        }

        public uint Log24Offset
        {
            get
            {
                unsafe { return (uint)binf_Log24Offset(_binf); }
            }
        }

        public uint LogEventOffset
        {
            get
            {
                unsafe { return (uint)binf_LogEventOffset(_binf); }
            }
        }

        public uint LogManualOffset
        {
            get
            {
                unsafe { return (uint)binf_LogManualOffset(_binf); }
            }
        }

        public uint Log24Size
        {
            get
            {
                unsafe { return (uint)binf_Log24Size(_binf); }
            }
        }

        public uint LogEventSize
        {
            get
            {
                unsafe { return (uint)binf_LogEventSize(_binf); }
            }
        }

        public uint LogManualSize
        {
            get
            {
                unsafe { return (uint)binf_LogManualSize(_binf); }
            }
        }

        public uint Log24RecSize
        {
            get
            {
                unsafe { return (uint)binf_Log24RecSize(_binf); }
            }
        }

        public uint LogEventRecSize
        {
            get
            {
                unsafe { return (uint)binf_LogEventRecSize(_binf); }
            }
        }

        public uint LogManualRecSize
        {
            get
            {
                unsafe { return (uint)binf_LogManualRecSize(_binf); }
            }
        }

        public float ToolID
        {
            get
            {
                unsafe { return binf_ToolID(_binf); }
            }
        }

        public float ToolVersion
        {
            get
            {
                unsafe { return binf_ToolVersion(_binf); }
            }
        }

        public uint SampleMode
        {
            get
            {
                unsafe { return (uint)binf_SampleMode(_binf); }
            }
        }

        public uint SoftwareVersion
        {
            get
            {
                unsafe { return (uint)binf_SoftwareVersion(_binf); }
            }
        }

        public float PSIoffset
        {
            get
            {
                unsafe { return binf_PSIoffset(_binf); }
            }
        }

        public DateTime TestTime
        {
            get
            {
                // Seconds and milliseconds are added as doubles, which keep the millisecond for
                // any tool time.
                unsafe { return CSTime2DateTime(binf_TestTimeSecs(_binf) + binf_TestTimeMilsecs(_binf)); }
            }
        }

        public string SerialNumber
        {
            get
            {
                unsafe {
                	_bstr_t* bstrRes = VC_Wrapper.binf_Serialnumber(_binf);
                	// Follows the same copy-then-destroy sequence as GetStringW.
                	string strRes = new string(VC_Wrapper.bstr_AsWide(bstrRes));
                	if (bstrRes != null)
                		VC_Wrapper.bstr_Destroy(bstrRes, 1u);
                	return strRes;
                }
            }
        }
        /// <summary>
        /// End properties
        /// </summary>

        public Dictionary<DateTime, Dictionary<int, float>> ProcessSamples()
        {
            // Outer keys are sample times, and each inner map goes from an int key to a float
            // value.
            Dictionary<DateTime, Dictionary<int, float>> samples = new Dictionary<DateTime, Dictionary<int, float>>();
            unsafe
            {
                // When the native pointer is null, the empty dictionary is returned without
                // calling LoadSamples.
                if (_binf != null)
                    LoadSamples(_binf, samples);
            }

            return samples;
        }

        /// <summary>
        /// Both branches end in ReleaseNative: the disposing path goes through Destroy, and the
        /// finalizer path calls it directly.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                ReleaseNative();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Stops the finalizer from running Dispose(false) again after the native side has been
            // released.
            GC.SuppressFinalize(this);
        }
        #endregion

    }

    /// <summary>
    /// Views one manual event record at a given offset, and each property rereads the bytes on
    /// every access. As read here, the timestamp is at +0, the type at +4, the block count at +5
    /// and the payload from +14.
    /// </summary>
    public class ManualEventRecord
    {
        protected uint recordOffset;
        protected BinFileManager binf;


        public ManualEventRecord(BinFileManager binFile, int offset)
        {
            // The offset is stored as uint and cast back to int on each read, so values from zero
            // to int.MaxValue round-trip unchanged.
            recordOffset = (uint)offset;
            binf = binFile;
        }


        public DateTime TimeStamp
        {
            // Field reads use page 0 with the record offset as the in-page offset.
            get { return binf.CSTime2DateTime( binf.GetLong(0, (int)recordOffset) ); }
        }

        public byte Type
        {
            get { return binf.GetChar(0, (int)recordOffset + 4 ); }
        }

        public byte[] Data
        {
            get
            {
                byte n = binf.GetChar(0, (int)recordOffset + 5);

                // Payload length grows by 32 bytes per block count beyond the first: a count of 1
                // gives 18 bytes, a count of 3 gives 82. A count of 0 has no payload.
                int numBytes = n == 0 ? 0 : ((n - 1) * 32) + 18 ;

                // Unlike the other fields, the payload goes straight to GetData's two-argument
                // overload at recordOffset + 14, without page adjustment.
                return binf.GetData((int)recordOffset + 14, numBytes);
            }
        }

        public string DataAsString
        {
            get
            {
                string retval = null;

                // A nonzero type renders the whole payload as uppercase hex, two digits per byte:
                // bytes 0x0A and 0xFF give "0AFF".
                if (Type != 0)
                {
                    byte[] data = Data;

                    System.Text.StringBuilder  sb = new System.Text.StringBuilder();

                    for (int i = 0; i < data.Length; i++)
                        sb.AppendFormat("{0:X2}", data[i]);

                    retval = sb.ToString();
                }
                else
                {
                    // For type 0, the first payload byte selects the text encoding, and the text
                    // follows it.
                    byte n = binf.GetChar(0, (int)recordOffset + 14);

                    byte m = binf.GetChar(0, (int)recordOffset +  5);

                    // Repeats the payload length formula used by Data.
                    int numBytes = m == 0 ? 0 : ((m - 1) * 32) + 18 ; 

                    switch (n)
                    {
                        case 0:
                            // Encoding 0 reads ANSI text from the byte after the selector, up to
                            // the full payload length.
                            retval = binf.GetStringA(0, (int)recordOffset + 15, numBytes);
                            break;

                        case 1:
                            {
                                // Encoding 1 stores a length byte next, clamped to the payload
                                // length: a stored 40 with an 18-byte payload reads 18 characters.
                                byte nl = binf.GetChar(0, (int)recordOffset + 15);
                                int intNl = (nl >= numBytes ? numBytes : nl);
                                retval = binf.GetStringA(0, (int)recordOffset + 16, intNl);
                                break;
                            }

                        case 2:
                            {
                                byte nl = binf.GetChar(0, (int)recordOffset + 15);
                                // Wide characters take two bytes each, so the clamp is half the
                                // payload: with 18 bytes, a stored length of 12 reads 9
                                // characters.
                                int intNl = (nl >= (numBytes/2) ?  (numBytes/2) : nl);
                                retval = binf.GetStringW(0, (int)recordOffset + 16, intNl);
                                break;
                            }

                        default:
                            // Any other selector value is treated as the first byte of ANSI text,
                            // so the selector byte itself is included in the string.
                            retval = binf.GetStringA(0, (int)recordOffset + 14, numBytes);
                            break;
                    }
                }

                return retval;
            }
        }
    }
}
