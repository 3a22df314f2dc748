namespace Evritra.Briratec.Entity
{
    /// <summary>
    /// Gives the texts of the module by key, from its string resources (Properties/Resources.resx).
    /// </summary>
    public static class LanguageResourceHelper
    {
        /// <summary>
        /// Retrieves the text stored under the key, in the current UI culture.
        /// </summary>
        /// <param name="key">The resource key</param>
        /// <returns>The text</returns>
        public static string RetrieveValue(string key)
        {
            return Evritra.Briratec.DIY.Properties.Resources.ResourceManager.GetString(key, Evritra.Briratec.DIY.Properties.Resources.Culture);
        }
    }
}
