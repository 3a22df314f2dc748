namespace Evritra.Briratec.Entity.Enums
{
    /// <summary>
    /// The kind of a component: how it joins a chain.
    /// </summary>
    public enum ElementType
    {
        Action,
        ActionItem,
        Do,
        Merge,
        Object,
        Trigger,
        Wait
    }
}
