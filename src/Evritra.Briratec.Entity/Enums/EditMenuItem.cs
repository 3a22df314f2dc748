namespace Evritra.Briratec.Entity.Enums
{
    /// <summary>
    /// The items of the edit menu.
    /// </summary>
    public enum EditMenuItem
    {
        Undo,
        Redo,
        Cut,
        Copy,
        Paste,
        Delete
    }
}
