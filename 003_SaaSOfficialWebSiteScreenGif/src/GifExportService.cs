using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace SaaS.OfficialWebSite.ScreenGif
{
    /// <summary>
    /// Writes frames as one looping animated GIF89a. System.Drawing only encodes single-frame
    /// GIFs, so each frame is encoded on its own and its image block, with its own colour table
    /// made local, is copied into the animation behind a graphic control extension.
    /// </summary>
    internal static class GifExportService
    {
        public static void SaveFrames(IList<Bitmap> frames, string path, int frameDelayMs, Action<int> progress)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);

            progress(0);
            int width = 0, height = 0;
            foreach (var frame in frames)
            {
                width = Math.Max(width, frame.Width);
                height = Math.Max(height, frame.Height);
            }

            // The delay is stored in hundredths of a second.
            var delay = (ushort)Math.Max(1, (frameDelayMs + 5) / 10);
            using (var output = new BinaryWriter(File.Create(path)))
            {
                output.Write(Encoding.ASCII.GetBytes("GIF89a"));
                output.Write((ushort)width);
                output.Write((ushort)height);
                output.Write(new byte[] { 0, 0, 0 }); // no global colour table, background, aspect
                // NETSCAPE2.0 application extension: loop count 0 plays forever.
                output.Write(new byte[] { 0x21, 0xFF, 11 });
                output.Write(Encoding.ASCII.GetBytes("NETSCAPE2.0"));
                output.Write(new byte[] { 3, 1, 0, 0, 0 });

                for (var i = 0; i < frames.Count; i++)
                {
                    // Graphic control extension: disposal "leave in place", the delay, no transparency.
                    output.Write(new byte[] { 0x21, 0xF9, 4, 0x04 });
                    output.Write(delay);
                    output.Write(new byte[] { 0, 0 });
                    WriteImageBlock(output, EncodeSingleFrame(frames[i]));
                    progress((i + 1) * 100 / frames.Count);
                }

                output.Write((byte)0x3B);
            }
        }

        private static byte[] EncodeSingleFrame(Bitmap frame)
        {
            using (var ms = new MemoryStream())
            {
                frame.Save(ms, ImageFormat.Gif);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Copies the first image of a single-frame GIF (descriptor, colour table, LZW data) and
        /// moves the file's global colour table into the image as its local one.
        /// </summary>
        private static void WriteImageBlock(BinaryWriter output, byte[] gif)
        {
            var screenFlags = gif[10];
            var pos = 13;
            byte[] globalTable = Array.Empty<byte>();
            if ((screenFlags & 0x80) != 0)
            {
                globalTable = new byte[3 << ((screenFlags & 7) + 1)];
                Array.Copy(gif, pos, globalTable, 0, globalTable.Length);
                pos += globalTable.Length;
            }

            // Extensions the encoder wrote (comments, its own control block) are skipped.
            while (gif[pos] == 0x21)
            {
                pos = SkipSubBlocks(gif, pos + 2);
            }
            if (gif[pos] != 0x2C) throw new InvalidDataException("No image in the encoded GIF frame.");

            var imageFlags = gif[pos + 9];
            var localTable = (imageFlags & 0x80) != 0;
            output.Write(gif, pos, 9);
            pos += 10;
            if (localTable)
            {
                output.Write(imageFlags);
            }
            else
            {
                output.Write((byte)((imageFlags & 0x40) | 0x80 | (screenFlags & 7)));
                output.Write(globalTable);
            }

            var dataStart = pos;
            if (localTable) pos += 3 << ((imageFlags & 7) + 1);
            pos = SkipSubBlocks(gif, pos + 1); // LZW minimum code size, then the data sub-blocks
            output.Write(gif, dataStart, pos - dataStart);
        }

        private static int SkipSubBlocks(byte[] gif, int pos)
        {
            while (gif[pos] != 0)
            {
                pos += gif[pos] + 1;
            }
            return pos + 1;
        }
    }
}
