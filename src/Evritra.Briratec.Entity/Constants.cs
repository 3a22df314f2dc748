namespace Evritra.Briratec.Entity
{
    /// <summary>
    /// The settings of the desktop application.
    /// </summary>
    public static class Constants
    {
        private static readonly MainSettings mainSettings = new MainSettings { IsToolTip = true };

        public static MainSettings MainSettings
        {
            get { return mainSettings; }
        }
    }

    /// <summary>
    /// The user's main settings.
    /// </summary>
    public class MainSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether tool tips are shown.
        /// </summary>
        public bool IsToolTip { get; set; }
    }
}
