using System.Globalization;

namespace Evritra.Briratec.Entity
{
    /// <summary>
    /// The language the user interface runs in.
    /// </summary>
    public static class LocalCodeInfo
    {
        /// <summary>
        /// The culture name of the user interface, e.g. "en-US".
        /// </summary>
        public static string LocalLanguage
        {
            get { return CultureInfo.CurrentUICulture.Name; }
        }
    }
}
