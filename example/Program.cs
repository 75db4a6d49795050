/*
 * Feeds an image file to BinFileManager in 256-byte pages and parses the header. It then prints
 * every public property, each sample by time and channel, and each manual event record. Nothing is
 * read from the image before ParseValues succeeds.
 */
using System;
using System.IO;
using blobman;

// Example.exe IMAGE reads a tool memory image; with no argument it shows the licence status dialog.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            System.Windows.Forms.Application.Run(new LicenseTool.LicenseStatus());
            return;
        }

        byte[] image = File.ReadAllBytes(args[0]);
        using (BinFileManager binf = new BinFileManager())
        {
            // A 600-byte image gives pages 0, 1 and 2 of 256, 256 and 88 bytes. The 256 matches
            // the reader's default page size, so page p lands at p * 256.
            for (int page = 0; page * 256 < image.Length; page++)
            {
                byte[] bytes = new byte[Math.Min(256, image.Length - page * 256)];
                Array.Copy(image, page * 256, bytes, 0, bytes.Length);
                binf.ProcessToolReadReply(bytes, page);
            }
            if (!binf.ParseValues())
            {
                Console.WriteLine("The image is shorter than its header.");
                return;
            }

            foreach (var property in typeof(BinFileManager).GetProperties())
                Console.WriteLine("{0}: {1}", property.Name, property.GetValue(binf));

            foreach (var time in binf.ProcessSamples())
                foreach (var channel in time.Value)
                    Console.WriteLine("sample {0:yyyy-MM-dd HH:mm:ss} channel {1}: {2}", time.Key, channel.Key, channel.Value);

            // A zero record size would never advance, so it ends the loop. Otherwise only whole
            // records are read; for example, size 100 and record size 40 give offsets 0 and 40.
            for (uint offset = 0; binf.LogManualRecSize > 0 && offset + binf.LogManualRecSize <= binf.LogManualSize; offset += binf.LogManualRecSize)
            {
                ManualEventRecord record = new ManualEventRecord(binf, (int)(binf.LogManualOffset + offset));
                Console.WriteLine("event {0:yyyy-MM-dd HH:mm:ss} type {1}: {2}", record.TimeStamp, record.Type, record.DataAsString);
            }
        }
    }
}
