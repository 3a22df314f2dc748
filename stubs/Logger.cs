// Stands in for Enterprise Library logging, Microsoft.Practices.EnterpriseLibrary.Logging.Logger, which is not served:
// Write sends the message to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Writes log messages.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Writes a message to the trace listeners.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Write(object message)
        {
            Trace.WriteLine(message);
        }
    }
}
