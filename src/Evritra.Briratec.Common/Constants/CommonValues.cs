namespace Evritra.Briratec.Common.Constants
{
    /// <summary>
    /// Values shared by the parts of the DIY designer.
    /// </summary>
    public static class CommonValues
    {
        private static bool useAnimationEffect = true;

        /// <summary>
        /// Whether connections animate when they are removed; turned off while a project is opened.
        /// </summary>
        public static bool UseAnimationEffect
        {
            get { return useAnimationEffect; }
            set { useAnimationEffect = value; }
        }

        /// <summary>
        /// Whether the application was started with a file to open (file association).
        /// </summary>
        public static bool IsOpenWithArgs { get; set; }

        /// <summary>
        /// The file the application was started with.
        /// </summary>
        public static string OpenFilePath { get; set; }

        /// <summary>
        /// The sub-folder of CommonPath.TempFilePath that holds the attachments of the open project.
        /// The designer stages them in CommonPath.TempFilePath itself, so it is empty.
        /// </summary>
        public static string ProjectPath
        {
            get { return string.Empty; }
        }
    }
}
