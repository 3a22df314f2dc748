namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// What a connection drag ends in.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// WorkItem resets itself to NoAction after handling any other value, so each value takes
        /// effect once.
        /// </summary>
        NoAction,
        Connect,
        Cancel,
        Reconnect
    }
}
