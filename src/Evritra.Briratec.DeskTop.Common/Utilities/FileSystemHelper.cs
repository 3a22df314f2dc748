using System.IO;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// File operations used by the designer.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// The largest file the user may attach: 10 MB.
        /// </summary>
        private const long MaxFileLength = 10 * 1024 * 1024;

        /// <summary>
        /// Checks that a file is not larger than 10 MB.
        /// </summary>
        /// <param name="path">The file path</param>
        /// <returns>true if the file is within the limit</returns>
        public static bool CheckFileSize(string path)
        {
            return new FileInfo(path).Length <= MaxFileLength;
        }

        /// <summary>
        /// Copies a file, replacing the destination file if it exists.
        /// </summary>
        /// <param name="src">The source file</param>
        /// <param name="dest">The destination file</param>
        public static void CopyFile(string src, string dest)
        {
            File.Copy(src, dest, true);
        }
    }
}
