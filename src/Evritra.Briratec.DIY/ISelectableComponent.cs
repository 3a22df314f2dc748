namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// A part of the workaround that can be selected: a work item or a connection.
    /// </summary>
    public interface ISelectableComponent
    {
        bool IsSelected { get; set; }
    }
}
