namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The look of a connector stub.
    /// </summary>
    public enum ConnectorType
    {
        Null,
        Normal,
        Event,
        Output
    }
}
