using System.IO;

namespace Talvenia.FileHandling
{
    public static class FileHandling
    {
        /// <summary>
        /// The file's bytes; the file may be open in another program (e.g. a CSV open in a spreadsheet).
        /// </summary>
        public static byte[] OpenBinaryFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
