/*
 * Reads the width and height of a JPEG or PNG image from its header bytes without decoding pixels.
 * GetImageSize reads the first 24 bytes and tries the PNG check and reader before the JPEG ones,
 * each reader reseeking the same open stream. Missing files and directories are logged and
 * rethrown; other exceptions and unrecognised headers give false with both sizes -1, while a file
 * under 24 bytes gives false with 0.
 */
using System;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Common.Manager {
	class ImageInfo
	{
		private static bool IsJpegHeader(byte[] buf) {
			return buf[0] == (byte)0xFF
				&& buf[1] == (byte)0xD8
				&& buf[2] == (byte)0xFF;
		}

		/// <summary>
		/// Walks the marker segments after the start-of-image marker, reading 10 bytes at each
		/// boundary: byte 0 must be 0xFF, byte 1 is the marker, bytes 2 and 3 the big-endian
		/// segment length. For the frame markers listed, height sits at bytes 5 and 6 and width at
		/// 7 and 8. Scanning continues after a match, so a later frame marker overwrites x and y.
		/// </summary>
		private static bool GetJpegSize(FileStream stream, out int x, out int y) {
			// Skip the start-of-image marker.
			stream.Seek(2, SeekOrigin.Begin);

			// JFIF
			bool found = false;
			bool swapped = false;
			x = y = -1;

			int read = 0;
			byte[] tmp = new byte[10];
			for (read = stream.Read(tmp, 0, tmp.Length);
					read > 0;
					read = stream.Read(tmp, 0, tmp.Length)) {
				if (tmp[0] != (byte)0xFF)
				{
					break;;
				}
				// The length counts itself but not the two marker bytes, so the later seek of
				// length + 2 - read lands on the next marker: a segment with length 16 spans 18
				// bytes, and after reading 10 the stream skips 8.
				int length = (tmp[2] << 8) | tmp[3];
				switch (tmp[1]) {
					case (byte)0xC0:
					case (byte)0xC1:
					case (byte)0xC2:
					case (byte)0xC3:
					case (byte)0xC5:
					case (byte)0xC6:
					case (byte)0xC7:
					case (byte)0xC9:
					case (byte)0xCA:
					case (byte)0xCB:
					case (byte)0xCD:
					case (byte)0xCE:
					case (byte)0xCF:
						y = (tmp[5] << 8) | tmp[6];
						x = (tmp[7] << 8) | tmp[8];
						found = true;
						break;

					case (byte)0xE1:
						break;

					case (byte)0xC4:
						// C4 is Huffman table
						break;

					case (byte)0xC8:
						break;

					case (byte)0xCC:
						break;
				} // switch

				// Seek the rest of block.
				stream.Seek(length - read + 2, SeekOrigin.Current);
			} // for

			if (found && swapped) {
				int temp = x;
				x = y;
				y = temp;
			}
			return found;
		}

		private static bool IsPngHeader(byte[] buf) {
			return buf[0] == (byte)0x89
				&& buf[1] == (byte)0x50
				&& buf[2] == (byte)0x4E
				&& buf[3] == (byte)0x47
				&& buf[4] == (byte)0x0D
				&& buf[5] == (byte)0x0A
				&& buf[6] == (byte)0x1A
				&& buf[7] == (byte)0x0A
				&& buf[12] == (byte)0x49
				&& buf[13] == (byte)0x48
				&& buf[14] == (byte)0x44
				&& buf[15] == (byte)0x52;
		}

		/// <summary>
		/// Width and height are big-endian 32-bit values at offsets 16 and 20, so the first 24
		/// bytes are reread from the start.
		/// </summary>
		private static bool GetPngSize(FileStream stream, out int x, out int y) {
			stream.Seek(0, SeekOrigin.Begin);

			byte[] newBuf = new byte[24];
			int read = stream.Read(newBuf, 0, newBuf.Length);
			if (read >= 24) {
				x = (newBuf[16] << 24) + (newBuf[17] << 16) + (newBuf[18] << 8) + (newBuf[19]);
				y = (newBuf[20] << 24) + (newBuf[21] << 16) + (newBuf[22] << 8) + (newBuf[23]);
				return true;
			} else {
				x = y = -1;
				return false;
			}
		}

		/// <summary>
		/// Reads only header to check the result.
		///
		/// The following formats are supported: JPG, PNG
		/// </summary>
		/// <param name="path">Path to image.</param>
		public static bool GetImageSize(string path, out int x, out int y) {
			y = x = 0;
			byte[] buf = new byte[24];
			try {
				using (FileStream stream = File.OpenRead(path)) {
					long length = stream.Length;
					// Too short for the 24 bytes both format checks index into; returns false with
					// the sizes left at 0.
					if (length < 24) {
						Logger.Error($"GetImageSize strange file size, len = {length}");
						return false;
					}

					stream.Read(buf, 0, 24);
					if (IsPngHeader(buf) && GetPngSize(stream, out x, out y)) {
						Logger.Debug($"GetImageSize is {x}x{y} for PNG {path}");
						return true;
					} else if (IsJpegHeader(buf) && GetJpegSize(stream, out x, out y)) {
						Logger.Debug($"GetImageSize is {x}x{y} for JPEG {path}");
						return true;
					}
				}
			} catch (DirectoryNotFoundException e) {
				Logger.Error($"MESSAGE:{e.Message}");
				throw;
			} catch (FileNotFoundException e) {
				Logger.Error($"MESSAGE:{e.Message}");
				throw;
			} catch (Exception e) {
				Logger.Error(e);
			}

			Logger.Error($"Unsupported file format for {path}");
			x = y = -1;
			return false;
		}

	} // ImageInfo
} // Common.Manager
