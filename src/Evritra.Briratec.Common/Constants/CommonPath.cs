using System;
using System.IO;

namespace Evritra.Briratec.Common.Constants
{
    /// <summary>
    /// The files and folders the DIY designer works with.
    /// </summary>
    public static class CommonPath
    {
        /// <summary>
        /// The per-user application folder that holds the folders below.
        /// </summary>
        private static readonly string ApplicationFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Evritra", "Briratec", "DIY");

        /// <summary>
        /// The folder holding the user's saved projects (&lt;Name&gt;.project).
        /// </summary>
        public static string MyDevelopedProjectFilePath
        {
            get { return GetFolder("Projects"); }
        }

        /// <summary>
        /// The folder where project icons are written.
        /// </summary>
        public static string TempImagePath
        {
            get { return GetFolder("TempImage"); }
        }

        /// <summary>
        /// The folder where the attachments of a project are staged.
        /// </summary>
        public static string TempFilePath
        {
            get { return GetFolder("TempFile"); }
        }

        /// <summary>
        /// The component catalogue resource.
        /// </summary>
        public static string ComponentSourceFile
        {
            get { return "pack://application:,,,/Evritra.Briratec.DIY;component/Resources/Data/Components.xml"; }
        }

        /// <summary>
        /// Gets a folder under the application folder, creating it when it does not exist.
        /// </summary>
        /// <param name="name">The folder name</param>
        /// <returns>The full path of the folder</returns>
        private static string GetFolder(string name)
        {
            string path = Path.Combine(ApplicationFolder, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
