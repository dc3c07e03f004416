/*
 * Converts strings to and from Base64 text of gzip-compressed UTF-16 little-endian bytes, so
 * DecompressString accepts only text in the format CompressString produces.
 */
using System;
using System.Text;
using System.IO.Compression;
using System.IO;

namespace Evritra.Portal
{
    public static class GZipCompress
    {
        public static string CompressString(string SourceString)
        {
            UnicodeEncoding encoding = new UnicodeEncoding();
            // UTF-16 uses two bytes per character here, so "ab" becomes 4 bytes before
            // compression.
            byte[] buffer = encoding.GetBytes(SourceString);
            MemoryStream stream = new MemoryStream();
            // leaveOpen is true so the memory stream can still be read after Close, which writes
            // the final gzip block and footer; reading before Close would miss them.
            GZipStream compressStream = new GZipStream(stream, CompressionMode.Compress, true);
            compressStream.Write(buffer, 0, buffer.Length);
            compressStream.Close();
            stream.Position = 0;
            byte[] tempByte = new byte[stream.Length];
            stream.Read(tempByte, 0, tempByte.Length);
            return Convert.ToBase64String(tempByte);
        }

        public static string DecompressString(string SourceString)
        {
            byte[] buffer = Convert.FromBase64String(SourceString);
            MemoryStream ms = new MemoryStream(buffer);

            ms.Position = 0;
            GZipStream zipStream = new GZipStream(ms, CompressionMode.Decompress, false);

            UnicodeEncoding encoding = new UnicodeEncoding();
            // Disposing the reader closes the gzip stream and, because leaveOpen is false, the
            // memory stream as well.
            using (StreamReader sr = new StreamReader(zipStream, encoding))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
