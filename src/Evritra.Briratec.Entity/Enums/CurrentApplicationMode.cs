namespace Evritra.Briratec.Entity.Enums
{
    /// <summary>
    /// The module the desktop application shows.
    /// </summary>
    public enum CurrentApplicationMode
    {
        Advance,
        Design
    }
}
