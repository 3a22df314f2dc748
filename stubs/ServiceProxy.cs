// Stands in for the software-store client, Evritra.Briratec.ClientProxy.ServiceProxy. There is no store server here:
// TryGetDefaultProxy gives no proxy (false, null), and a proxy knows no categories.
namespace Evritra.Briratec.ClientProxy
{
    /// <summary>
    /// Client of the software-store server.
    /// </summary>
    public class ServiceProxy
    {
        /// <summary>
        /// Gets the proxy to the default store server; there is none here.
        /// </summary>
        /// <param name="proxy">Always null.</param>
        /// <returns>Always false.</returns>
        public static bool TryGetDefaultProxy(out ServiceProxy proxy)
        {
            proxy = null;
            return false;
        }

        /// <summary>
        /// Gets the store's software categories in a language; without a server there are none.
        /// </summary>
        /// <param name="language">The language, e.g. "en-US".</param>
        /// <returns>An empty list.</returns>
        public string[] GetCategory(string language)
        {
            return new string[0];
        }
    }
}
