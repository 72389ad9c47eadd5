using System.IO;
using System.IO.Compression;
using System.Text;
namespace Talvenia.Compression
{
    /// <summary>
    /// Static Class with Zip and Unzip methods
    /// </summary>
    public  static class Routines 
    {
        private static void CopyTo(Stream input, Stream output)
        {
            byte[] buffer = new byte[32768]; //32k is a good buffer size to allocate space too
            while (true)
            {
                int read = input.Read(buffer, 0, buffer.Length);
                // Read returns 0 only at the end of the stream; a shorter read is written and the
                // loop continues.
                if (read <= 0) //0 represents the end of the stream so break out of while
                    return;
                output.Write(buffer, 0, read);
            }
        }
        /// <summary>
        /// Used to compress a supplied string
        /// </summary>
        /// <param name="toCompress"></param>
        /// <returns></returns>
        public static byte[] Compress(string toCompress)
        {
            //first convert string to byte array using default encoding
            Encoding enc = Encoding.Default;
            return Routines.Compress(enc.GetBytes(toCompress));
        }
        /// <summary>
        /// Used to compress a supplied byte array
        /// </summary>
        /// <param name="toCompress"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] toCompress)
        {
            MemoryStream dataToCompress = new MemoryStream(toCompress);
            MemoryStream memStream = new MemoryStream();
            GZipStream compress = new GZipStream(memStream, CompressionMode.Compress);
            //Needed to replace .Net 1.1 CopyTo method because it does not exist
            CopyTo(dataToCompress, compress);
            compress.Flush();
            // Closing the GZipStream writes the gzip footer and also closes memStream. ToArray
            // still works on a closed MemoryStream.
            compress.Close();
            return memStream.ToArray();
        }
        /// <summary>
        /// Used to decompress a supplied byte array
        /// </summary>
        /// <param name="toDecompress"></param>
        /// <returns></returns>
        public static byte[] DeCompress(byte[] toDecompress)
        {
            // Input must be valid gzip data, or reading throws an InvalidDataException.
            GZipStream gzip = new GZipStream(new MemoryStream(toDecompress), CompressionMode.Decompress);
            MemoryStream memStream = new MemoryStream();
            //Needed to replace .Net 1.1 CopyTo method because it does not exist
            CopyTo(gzip, memStream);
            gzip.Flush();
            gzip.Close();
            return memStream.ToArray();
        }
        /// <summary>
        /// Used to decompress a supplied byte array and return it as a string
        /// </summary>
        /// <param name="toDecompress"></param>
        /// <returns></returns>
        public static string DeCompressToString(byte[] toDecompress)
        {
            Encoding enc = Encoding.Default;
            return enc.GetString(Routines.DeCompress(toDecompress));
        }
    }
}
