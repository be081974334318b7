/*
 * Reads the pixel width and height of a PNG or JPEG file from its header bytes without decoding
 * the image. GetImageSize opens the file, reads the first 24 bytes once and tests them against the
 * PNG signature first, then the JPEG start marker. The matching helper reseeks the same stream and
 * parses the dimensions. On an unrecognised or unparsable file, both outputs are set to -1 and
 * false is returned.
 */
using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ImageInfo
    {
        static bool IsJpegHeader(byte[] buf)
        {
            // Only three bytes are tested: the start-of-image marker and the first byte of the
            // marker that follows it.
            return (buf[0] == 0xff && buf[1] == 0xd8 && buf[2] == 0xff);
        }

        static bool GetJpegSize(FileStream stream, out int x, out int y)
        {
            bool bSOF = false;
            bool bPrependSwap = false;

            // Skips the two-byte start-of-image marker so that the first read lands on the first
            // segment marker.
            stream.Seek(2, SeekOrigin.Begin);

            x = y = -1;

            int result = 0;

            const int JpegBuffSize = 10;
            byte[] jpegBuff = new byte[JpegBuffSize];
            result = stream.Read(jpegBuff, 0, jpegBuff.Length);

            // Each pass reads 10 bytes at a segment start: marker (2), length (2) and, for frame
            // headers, precision (1), height (2) and width (2). The loop ends at end of file or
            // when the current position does not start with 0xff, as with the entropy-coded data
            // after a scan header.
            while (result > 0 && (jpegBuff[0] == 0xff))
            {
                // The segment length is big-endian and counts its own two bytes but not the
                // marker.
                int segLen = (jpegBuff[2] << 8) | jpegBuff[3];
                switch (jpegBuff[1])
                {
                    case 0xe1:
                        //// EXIF APP1 section
                        // 2 bytes : PROC SOF (0xff 0xc| 10~F shouldn't be 0x04 nore 0x0c)
                        // 2 bytes : 0x0008
                        // 1 byte : Sample precision
                        // 2 bytes : Height
                        // 2 bytes : Width
                        break;
                    case 0xc0:
                    case 0xc1:
                    case 0xc2:
                    case 0xc3:
                    case 0xc5:
                    case 0xc6:
                    case 0xc7:
                    case 0xc9:
                    case 0xca:
                    case 0xcb:
                    case 0xcd:
                    case 0xce:
                    case 0xcf:
                        // These are start-of-frame markers, and a later frame header overwrites
                        // the size from an earlier one.
                        y = (jpegBuff[5] << 8) | jpegBuff[6];
                        x = (jpegBuff[7] << 8) | jpegBuff[8];
                        bSOF = true;
                        break;
                    case 0xc4: // DHT
                        break;
                    case 0xc8: // JPG (rare)
                        break;
                    case 0xcc: // DAC
                        break;
                    default:
                        break;
                }
                // After the read, the stream sits result bytes past the marker, while the next
                // marker is segLen + 2 bytes past it. For example, segLen 17 with a full read of
                // 10 moves forward 9.
                stream.Seek((segLen - result + 2), SeekOrigin.Current);
                result = stream.Read(jpegBuff, 0, jpegBuff.Length);
            }

            if (bSOF && bPrependSwap)
            {
                int tmp = x;
                x = y;
                y = tmp;
            }

            return bSOF;
        }

        static bool IsPngHeader(byte[] buf)
        {
            // Checks the eight-byte PNG signature and that bytes 12-15 hold the IHDR chunk type,
            // which PNG requires as the first chunk.
            return (buf[0] == 0x89) && (buf[1] == 0x50) && (buf[2] == 0x4E) && (buf[3] == 0x47) && (buf[4] == 0x0D) && (buf[5] == 0x0A) && (buf[6] == 0x1A) && (buf[7] == 0x0A) && (buf[12] == 0x49) && (buf[13] == 0x48) && (buf[14] == 0x44) && (buf[15] == 0x52);
        }


        //// <summary>
        //// PNG Image Size getter.
        //// 
        //// 16 bytes : PNG header
        //// 4 bytes : width
        //// 4 bytes : height
        //// </summary>
        static bool GetPngSize(FileStream stream, out int x, out int y)
        {
            // Rewinds because the caller has already consumed the first 24 bytes.
            stream.Seek(0, SeekOrigin.Begin);
            const int PngBuffSize = 24;
            byte[] buf = new byte[PngBuffSize];
            int len = stream.Read(buf, 0, buf.Length);

            if (len < PngBuffSize)
            {
                x = y = -1;
                return false;
            }

            // Width and height are big-endian 32-bit values in IHDR, directly after its type
            // field.
            x = (buf[16] << 24) + (buf[17] << 16) + (buf[18] << 8) + buf[19];
            y = (buf[20] << 24) + (buf[21] << 16) + (buf[22] << 8) + buf[23];

            return true;
        }

        public static bool GetImageSize(string path, out int x, out int y)
        {
            // The outputs are assigned before the try so that every return path leaves them
            // defined.
            x = y = 0;
            const int MaxME = 24;
            byte[] buf = new byte[MaxME];
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    long len = stream.Length;
                    // Any file shorter than 24 bytes is rejected before the format checks,
                    // including a very small JPEG.
                    if (len < buf.Length)
                    {
                        FSLogger.Error(string.Format("GetImageSize strange file size, len = {0}", len));
                        return false;
                    }

                    stream.Read(buf, 0, MaxME);

                    if (IsPngHeader(buf) && GetPngSize(stream, out x, out y))
                    {
                        FSLogger.Debug(string.Format("GetImageSize is {0}x{1} for PNG {2}", x, y, path));
                        return true;
                    }
                    else if (IsJpegHeader(buf) && (GetJpegSize(stream, out x, out y)))
                    {
                        FSLogger.Debug(string.Format("GetImageSize is {0}x{1} for JPEG {2}", x, y, path));
                        return true;
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                // A missing directory or file is logged and then rethrown to the caller.
                FSLogger.Error(string.Format("MESSAGE:{0}", e.Message));
                throw;
            }
            catch (FileNotFoundException e)
            {
                FSLogger.Error(string.Format("MESSAGE:{0}", e.Message));
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is only logged, and control falls through to the
                // unsupported-format return below.
                FSLogger.Error(e);
            }


            FSLogger.Error(string.Format("Unsupported file format for {0}", path));

            // Failure is reported as -1 by -1, which differs from the 0 set on entry.
            y = x = -1;
            return false;
        }
    }
}
