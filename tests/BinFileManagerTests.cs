/*
 * Builds small images in memory, hands them to BinFileManager page by page, and checks page
 * addressing, header parsing, sample grouping, manual event decoding, dirty marking and string
 * reads. BitConverter writes in the machine's byte order, so these images match the reader's
 * little-endian decoding only on a little-endian machine.
 */
using System;
using System.Linq;
using System.Text;
using blobman;
using Xunit;

public class BinFileManagerTests
{
    /// <summary>
    /// Tool time zero; expected DateTimes are built from it the same way CSTime2DateTime builds
    /// them.
    /// </summary>
    static readonly DateTime Base = new DateTime(1990, 1, 1);

    static void Put(byte[] image, int at, int value) => BitConverter.GetBytes(value).CopyTo(image, at);

    static void Put(byte[] image, int at, float value) => BitConverter.GetBytes(value).CopyTo(image, at);

    // hands the image to a BinFileManager page by page, as a host does with the tool's replies
    static BinFileManager Load(byte[] image)
    {
        BinFileManager binf = new BinFileManager();
        // The last page may be short; for example, a 100-byte image gives a single 100-byte page.
        for (int page = 0; page * 256 < image.Length; page++)
            binf.ProcessToolReadReply(image.Skip(page * 256).Take(256).ToArray(), page);
        return binf;
    }

    [Fact]
    public void PagesLandAtPageTimesPageSize()
    {
        // The value i * 7 wraps at 256, so each byte differs from its neighbours and a misplaced
        // read shows.
        byte[] image = Enumerable.Range(0, 512).Select(i => (byte)(i * 7)).ToArray();
        using (BinFileManager binf = Load(image))
        {
            Assert.Equal(image[256 + 3], binf.GetChar(1, 3));
            // Bytes 254 to 257 straddle pages 0 and 1, which the reader keeps in one array.
            Assert.Equal(BitConverter.ToUInt32(image, 254), binf.GetLong(0, 254));
            Assert.Equal(0, binf.GetChar(2, 0));
            Assert.Equal(260, binf.AdjustOffset(1, 4));
            // Changing the page size moves no data. Page 1, offset 4 now means absolute 132, which
            // was loaded as part of the first 256-byte page.
            binf.SetPageSize(128);
            Assert.Equal(132, binf.AdjustOffset(1, 4));
            Assert.Equal(image[132], binf.GetChar(1, 4));
        }
    }

    [Fact]
    public void HeaderIsParsedAndReadBack()
    {
        byte[] image = new byte[256];
        // Fields 0 to 16 sit at offsets 0 to 64 and get 1000 to 1016 in order.
        for (int field = 0; field < 17; field++)
            Put(image, field * 4, 1000 + field);
        Put(image, 68, 12.5f);
        Put(image, 72, 3.25f);
        Put(image, 76, 2);
        Put(image, 80, 407);
        Put(image, 84, -0.75f);
        Put(image, 88, 1100000000);
        // The 123 milliseconds at 92 are added to the 1100000000 seconds at 88 to form TestTime.
        Put(image, 92, 123);
        Encoding.Unicode.GetBytes("SN-0042").CopyTo(image, 96);
        using (BinFileManager binf = Load(image))
        {
            Assert.True(binf.ParseValues());
            Assert.Equal(new uint[] { 1000, 1001, 1002, 1003, 1004, 1005, 1006, 1007, 1008, 1009, 1010, 1011, 1012, 1013, 1014, 1015, 1016 },
                new[] { binf.ExtendedConfigOffset, binf.ExtendedConfigLength, binf.SampleDataStartOffset, binf.SampleDataEndOffset,
                        binf.SampleDataSize, binf.ChunkDirectoryOffset, binf.ChunkDirectorySize, binf.ChunkDataSize, binf.Log24Offset,
                        binf.LogEventOffset, binf.LogManualOffset, binf.Log24Size, binf.LogEventSize, binf.LogManualSize,
                        binf.Log24RecSize, binf.LogEventRecSize, binf.LogManualRecSize });
            Assert.Equal(12.5f, binf.ToolID);
            Assert.Equal(3.25f, binf.ToolVersion);
            Assert.Equal(2u, binf.SampleMode);
            Assert.Equal(407u, binf.SoftwareVersion);
            Assert.Equal(-0.75f, binf.PSIoffset);
            Assert.Equal(Base.AddSeconds(1100000000).AddMilliseconds(123), binf.TestTime);
            Assert.Equal("SN-0042", binf.SerialNumber);
        }
    }

    [Fact]
    public void ParseValuesWaitsForTheWholeHeader()
    {
        // Only 100 of the 128 header bytes arrive, so ParseValues refuses. The header fields keep
        // reading 0 although byte 8 of the image holds 77.
        byte[] image = new byte[100];
        Put(image, 8, 77);
        using (BinFileManager binf = Load(image))
        {
            Assert.False(binf.ParseValues());
            Assert.Equal(0u, binf.SampleDataStartOffset);
            Assert.Equal("", binf.SerialNumber);
        }
    }

    [Fact]
    public void SamplesAreGroupedByTimeAndChannel()
    {
        byte[] image = new byte[512];
        Put(image, 8, 256);
        // Start 256 and end 304 hold exactly four 12-byte records. The 999 written at 304 sits at
        // the end offset and must be left out, since a record there would need 316 <= 304.
        Put(image, 12, 256 + 4 * 12);
        int[] times = { 500, 500, 560, 560 }, channels = { 1, 2, 1, 2 };
        for (int i = 0; i < 4; i++)
        {
            Put(image, 256 + i * 12, times[i]);
            Put(image, 256 + i * 12 + 4, channels[i]);
            Put(image, 256 + i * 12 + 8, i + 0.5f);
        }
        Put(image, 256 + 4 * 12, 999);
        using (BinFileManager binf = Load(image))
        {
            // Without ParseValues the start and end offsets read 0 and no samples load.
            binf.ParseValues();
            var samples = binf.ProcessSamples();
            Assert.Equal(new[] { Base.AddSeconds(500), Base.AddSeconds(560) }, samples.Keys.OrderBy(t => t));
            Assert.Equal(0.5f, samples[Base.AddSeconds(500)][1]);
            Assert.Equal(1.5f, samples[Base.AddSeconds(500)][2]);
            Assert.Equal(2.5f, samples[Base.AddSeconds(560)][1]);
            Assert.Equal(3.5f, samples[Base.AddSeconds(560)][2]);
        }
    }

    [Fact]
    public void ManualEventRecordsAreShownBySelectorAndType()
    {
        // Five records 40 bytes apart, each with time 3600 + r and a block count of 1; the first
        // payload byte at +14 is what the records vary.
        byte[] image = new byte[512];
        // record layout: time +0, type +4, block count +5, payload from +14
        int[] at = { 0, 40, 80, 120, 160 };
        foreach (int r in at)
        {
            Put(image, 256 + r, 3600 + r);
            image[256 + r + 5] = 1;
        }
        Encoding.ASCII.GetBytes("\0plain").CopyTo(image, 256 + 14);
        Encoding.ASCII.GetBytes("\u0001\u0003abcdef").CopyTo(image, 256 + 40 + 14);
        image[256 + 80 + 14] = 2;
        image[256 + 80 + 15] = 2;
        Encoding.Unicode.GetBytes("xyz").CopyTo(image, 256 + 80 + 16);
        Encoding.ASCII.GetBytes("\u0007raw").CopyTo(image, 256 + 120 + 14);
        image[256 + 160 + 4] = 5;
        image[256 + 160 + 14] = 0xAB;
        using (BinFileManager binf = Load(image))
        {
            ManualEventRecord[] records = at.Select(r => new ManualEventRecord(binf, 256 + r)).ToArray();
            Assert.Equal(Base.AddSeconds(3640), records[1].TimeStamp);
            // The test expects 0 to give the rest as text, 1 then 3 to keep abc of abcdef, 2 then
            // 2 to keep two UTF-16 characters, and 7 to leave the payload as stored, that byte
            // included.
            Assert.Equal("plain", records[0].DataAsString);
            Assert.Equal("abc", records[1].DataAsString);
            Assert.Equal("xy", records[2].DataAsString);
            Assert.Equal("\u0007raw", records[3].DataAsString);
            Assert.Equal(5, records[4].Type);
            // Type 5 shows the payload as 36 hex digits: the 0xAB byte, then seventeen zero bytes.
            Assert.Equal("AB" + new string('0', 34), records[4].DataAsString);
        }
    }

    [Fact]
    public void DirtyPagesAreMarkedAcrossABoundaryAndCleaned()
    {
        using (BinFileManager binf = Load(new byte[1024]))
        {
            // Bytes 250 to 259 cross the 256 boundary, so dirtiness is expected on both sides of
            // it and none at 600.
            binf.MarkDirty(250, 10);
            Assert.True(binf.IsDirty(0));
            Assert.True(binf.IsDirty(300));
            Assert.False(binf.IsDirty(600));
            binf.MarkClean();
            Assert.False(binf.IsDirty(0));
            Assert.False(binf.IsDirty(300));
        }
    }

    [Fact]
    public void StringsStopAtANulOrAtMaxChars()
    {
        byte[] image = new byte[256];
        Encoding.ASCII.GetBytes("abc\0def").CopyTo(image, 10);
        Encoding.Unicode.GetBytes("wide\0text").CopyTo(image, 40);
        using (BinFileManager binf = Load(image))
        {
            // The NUL after abc stops the first read; a maxChars of 2 stops the second one
            // earlier.
            Assert.Equal("abc", binf.GetStringA(0, 10, 20));
            Assert.Equal("ab", binf.GetStringA(0, 10, 2));
            Assert.Equal("wide", binf.GetStringW(0, 40, 20));
            Assert.Equal("wi", binf.GetStringW(0, 40, 2));
        }
    }
}
