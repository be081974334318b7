/*
 * Reads the pixel width and height of a PNG or JPEG file from its header bytes, without decoding
 * the image. GetImageSize reads the first 24 bytes and tests for PNG first, then JPEG; the
 * matching size reader reuses the open stream and seeks within it itself. Width comes back in x
 * and height in y. A file shorter than 24 bytes gives false with 0, an unrecognised one false with
 * -1, and a missing file or directory is logged and rethrown.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ImageInfo
    {
        private static bool IsJpegHeader(byte[] buf)
        {
            // A JPEG begins with the start-of-image marker FF D8, followed by the FF that opens
            // the next marker.
            return buf[0] == 0xFF && buf[1] == 0xD8 && buf[2] == 0xFF;
        }

        private static bool GetJpegSize(FileStream stream, out int x, out int y)
        {
            // Skips the two start-of-image bytes so the first read lands on the next marker.
            stream.Seek(2, SeekOrigin.Begin);
            // Dimensions of the image as stored in the file are written
            // in this order: height, width (H-W)
            // But, this is opposite to what is written in the EXIF imaging header.
            //
            // Conclusion:
            // Whenever we use EXIF to get/manipulate the dimensions of
            // the image file, we must treat the first number we find
            // as the WIDTH and NOT the height.
            bool foundSize = false; // Found the size flag
            bool corrExifSize = false; // Correct the size according to EXIF
            x = y = -1;

            int readSize = 0;
            // Ten bytes cover a marker (2), its length (2), precision (1), height (2) and width
            // (2) of a frame header.
            byte[] buf = new byte[sizeof(byte) * 10];
            readSize = stream.Read(buf, 0, buf.Length);
            // The walk goes on after a size is found, so a later frame marker overwrites x and y;
            // it stops at end of file or when the byte at the expected marker position is not FF.
            while (readSize > 0 && buf[0] == 0xFF)
            {
                // Big-endian segment length, which counts its own two bytes but not the two marker
                // bytes.
                int blockSize = (((int)buf[2]) << 8) + (int)buf[3];
                switch (buf[1])
                {
                    // Width,Height
                    case 0xC0:
                    case 0xC1:
                    case 0xC2:
                    case 0xC3:
                    case 0xC5:
                    case 0xC6:
                    case 0xC7:
                    case 0xC9:
                    case 0xCA:
                    case 0xCB:
                    case 0xCD:
                    case 0xCE:
                    case 0xCF:
                        // A frame header stores height before width, at offsets 5–6 and 7–8 from
                        // the marker.
                        y = (((int)buf[5]) << 8) + (int)buf[6];
                        x = (((int)buf[7]) << 8) + (int)buf[8];
                        foundSize = true;
                        break;

                    // EXIF
                    case 0xE1:
                        break;

                    // Skip for Huffman Table bitmap
                    case 0xC4:
                        break;

                    case 0xC8:
                        break;

                    // Skip for Arithmetic Toggling Conditioning bitmap
                    case 0xCC:
                        break;
                }
                // Jumps from the end of the 10-byte read to the next marker: a segment at offset p
                // with length 16 ends at p + 2 + 16; the stream sits at p + 10, so it seeks 16 -
                // 10 + 2 = 8.
                stream.Seek(blockSize - readSize + 0x02, SeekOrigin.Current);
                readSize = stream.Read(buf, 0, buf.Length);
            }

            // Correct the image size if it's store as w-h
            if ((foundSize) && (corrExifSize))
            {
                int tmp = x;
                x = y;
                y = tmp;
            }

            return foundSize;
        }

        private static bool IsPngHeader(byte[] buf)
        {
            // Checks the fixed eight-byte PNG signature and the type field of the first chunk at
            // offsets 12–15, the header chunk that holds the size.
            return buf[0] == 0x89
                && buf[1] == 0x50
                && buf[2] == 0x4E
                && buf[3] == 0x47
                && buf[4] == 0x0D
                && buf[5] == 0x0A
                && buf[6] == 0x1A
                && buf[7] == 0x0A
                && buf[12] == 0x49
                && buf[13] == 0x48
                && buf[14] == 0x44
                && buf[15] == 0x52;
        }

        private static bool GetPngSize(FileStream stream, out int x, out int y)
        {
            // Rewinds because GetImageSize already consumed the first 24 bytes.
            stream.Seek(0, SeekOrigin.Begin);
            byte[] buf = new byte[24];
            int readSize = stream.Read(buf, 0, buf.Length);

            if (readSize >= 24)
            {
                // Width and height are 32-bit big-endian values at offsets 16–19 and 20–23.
                x = (buf[16] << 24) + (buf[17] << 16) + (buf[18] << 8) + buf[19];
                y = (buf[20] << 24) + (buf[21] << 16) + (buf[22] << 8) + buf[23];
                return true;
            }

            x = y = -1;
            return false;
        }

        public static bool GetImageSize(String path, out int x, out int y)
        {
            y = x = 0;
            byte[] buf = new byte[24];
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    long len = stream.Length;
                    // The header checks index into the 24-byte buffer and the PNG size needs all
                    // 24 bytes, so shorter files are rejected before parsing.
                    if (len < 24)
                    {
                        FSLogger.Error(string.Format("GetImageSize strange file size, len = {0}", len));
                        return false;
                    }
                    stream.Read(buf, 0, buf.Length);
                    if (IsPngHeader(buf) && GetPngSize(stream, out x, out y))
                    {
                        FSLogger.Debug(string.Format("GetImageSize is {0}x{1} for PNG {2}", x, y, path));
                        return true;
                    }
                    if (IsJpegHeader(buf) && GetJpegSize(stream, out x, out y))
                    {
                        FSLogger.Debug(string.Format("GetImageSize is {0}x{1} for JPEG {2}", x, y, path));
                        return true;
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // Missing file or directory is rethrown so SizeManager can record it apart from
                // other failures.
                FSLogger.Error("MESSAGE:" + e.Message);
                throw;
            }
            catch (FileNotFoundException e)
            {
                FSLogger.Error("MESSAGE:" + e.Message);
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is only logged and falls through to the unsupported-format
                // result.
                FSLogger.Error(e);
            }

            FSLogger.Error("Unsupported file format for " + path);
            y = x = -1;
            return false;
        }
    }
}
