namespace Evritra.Briratec.Entity
{
    /// <summary>
    /// A piece of software made with the DIY designer: the saved project and what describes it.
    /// </summary>
    public class DownloadedSoftware
    {
        /// <summary>
        /// The software name, which is also the project file name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// What the software does.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The full path of the icon on this computer.
        /// </summary>
        public string IconLocalPath { get; set; }

        /// <summary>
        /// The file name of the icon.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// The software id.
        /// </summary>
        public string SoftwareID { get; set; }

        /// <summary>
        /// Whether the software was opened from the software manager.
        /// </summary>
        public bool IsFromManager { get; set; }

        /// <summary>
        /// The full path of the project file.
        /// </summary>
        public string ProjectPath { get; set; }

        /// <summary>
        /// The id of the user who made the software.
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// The nick name of the user who made the software.
        /// </summary>
        public string Author { get; set; }
    }
}
